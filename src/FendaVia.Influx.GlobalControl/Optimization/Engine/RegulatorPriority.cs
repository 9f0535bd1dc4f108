namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	public class RegulatorPriority
	{
		public RegulatorPriority(Regulator regulator, double weight)
		{
			Regulator = regulator;
			Percentage = weight;
		}

		public Regulator Regulator { get; private set; }
		public double Percentage { get; private set; }
	}
}
