/*
 * Pairs a regulator with a percentage; ExecutableDomain holds these in RegulatorPriorities.
 */
namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	public class RegulatorPriority
	{
		public RegulatorPriority(Regulator regulator, double percentage)
		{
			Regulator = regulator;
			Percentage = percentage;
		}

		public Regulator Regulator { get; private set; }
		public double Percentage { get; private set; }
	}
}
