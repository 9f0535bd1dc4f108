/*
 * Adds a strongly typed Regulator that points to the same object as InnerRegulator.
 */
namespace FendaVia.Influx.GlobalControl.Execution
{
	internal class RegulatorSetpoint<T> : RegulatorSetpoint where T : Regulator
	{
		public RegulatorSetpoint(T regulator) : base(regulator)
		{
			this.Regulator = regulator;
		}

		public T Regulator { get; set; }
	}
}
