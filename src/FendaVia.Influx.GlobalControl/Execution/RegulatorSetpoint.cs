/*
 * Holds the control values computed for one regulator and decides whether two setpoints carry the
 * same values.
 */
using FendaVia.Em2s.TimeSeries;

namespace FendaVia.Influx.GlobalControl.Execution
{
	internal class RegulatorSetpoint
	{
		public RegulatorSetpoint(Regulator regulator)
		{
			this.InnerRegulator = regulator;
		}

		public Regulator InnerRegulator { get; set; }

		public double? ControlFlowValue { get; set; }

		public DataSample<double>[] ControlFlowDataSamples { get; set; }

		public double? ControlDownstreamWaterLevelValue { get; set; }

		public double? ControlUpstreamWaterLevelValue { get; set; }

		/// <summary>
		/// The nullable values use lifted comparison, so null equals null but differs from any
		/// number. Sample arrays are equal when both are null, or when both have the same length
		/// and the same Time and Value pairs in order. Other sample fields are ignored, and an
		/// empty array differs from null.
		/// </summary>
		public virtual bool ValuesAreEquals(RegulatorSetpoint obj)
		{
			// Valeurs simples
			if (this.ControlFlowValue != obj.ControlFlowValue ||
					this.ControlDownstreamWaterLevelValue != obj.ControlDownstreamWaterLevelValue ||
					this.ControlUpstreamWaterLevelValue != obj.ControlUpstreamWaterLevelValue)
			{
				return false;
			}

			// Comparaison de scénario
			if ((this.ControlFlowDataSamples == null && obj.ControlFlowDataSamples != null) || ((this.ControlFlowDataSamples != null && obj.ControlFlowDataSamples == null)))
			{
				return false;
			}
			else if (this.ControlFlowDataSamples != null && obj.ControlFlowDataSamples != null
					&& (this.ControlFlowDataSamples.Length != obj.ControlFlowDataSamples.Length
						|| !this.ControlFlowDataSamples.Select(s => (s.Time, s.Value)).SequenceEqual(obj.ControlFlowDataSamples.Select(s => (s.Time, s.Value)))))
			{
				return false;
			}

			return true;
		}
	}
}
