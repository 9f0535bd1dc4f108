namespace FendaVia.Influx.GlobalControl.Execution
{
	internal class RegulatorSetpoint<T> : RegulatorSetPoint where T : Regulator
	{
		public RegulatorSetpoint(T regulator) : base(regulator)
		{
			this.Regulator = regulator;
		}

		public T Regulator { get; set; }
	}
}
