/*
 * A regulator link that caps the routed flow at the gate's own flow at the same time, with no time
 * shift.
 */
using System.Diagnostics;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	[DebuggerDisplay("GateRegulator : {Id}")]
	public class GateRegulator : Regulator
	{
		public GateRegulator(IOptimizationModel model, Optimization.Model.GateRegulator modelEntity)
			: base(model, modelEntity)
		{
			ComputedFlow = new DataSeries(model, this, "ComputedFlow");
		}

		public DataSeries ComputedFlow { get; private set; }

		/// <summary>
		/// Uses ComputedFlow if it has a value at or before the time, otherwise CurrentFlow. For
		/// example, upstream 5.0 with gate flow 3.0 gives 3.0, and upstream 2.0 gives a copy of
		/// 2.0. With no gate flow found, the value passes through unchanged.
		/// </summary>
		public override DataValue ComputeDownstreamValue(DataValue upstreamValue)
		{
			var currentFlow = ComputedFlow.GetValue(upstreamValue.Time);
			if (currentFlow == null) currentFlow = CurrentFlow.GetValue(upstreamValue.Time);

			if (currentFlow != null)
			{
				if (upstreamValue.Value > currentFlow.Value)
				{
					return new DataValue(upstreamValue.Time, currentFlow.Value);
				}
				else
				{
					return upstreamValue.Duplicate();
				}
			}
			else
			{
				return upstreamValue.Duplicate();
			}
		}
	}
}
