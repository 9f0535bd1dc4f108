/*
 * The domain's root node, where routed flows are compared with a target.
 */
using System.Diagnostics;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	[DebuggerDisplay("RegulationNode : {Id}")]
	public class RegulationNode : Node
	{
		public RegulationNode(IOptimizationModel model, Optimization.Model.Node entity)
			: base(model, entity)
		{
			Flow = new Flow(model, this, "CurrentFlow");
			TargetFlow = new DataSeries(model, this, "TargetFlow");
			FinalDeltaFlow = new DataSeries(model, this, "FinalDeltaFlow");
		}

		public Flow Flow { get; private set; }

		public DataSeries TargetFlow { get; private set; }
		public DataSeries FinalDeltaFlow { get; private set; }

		/// <summary>
		/// For each resampled time: target minus current flow (when present) minus the summed
		/// computed delta. For example, target 10, current 6 and delta 1 give 3. TargetFlow must
		/// have a value at or before every resampled time.
		/// </summary>
		public void CalculateFinalDeltaFlow(RunStartInfo startInfo)
		{
			FinalDeltaFlow.ClearValues();
			FinalDeltaFlow.ResampleData(startInfo);

			// Finalizes the delta series here because GetValue below throws otherwise.
			Flow.ComputedDelta.ComputeFinalData(startInfo);

			foreach (var value in FinalDeltaFlow.Values)
			{
				var time = value.Time;
				var flow = TargetFlow.GetValue(time).Value;

                var currentFlow = Flow.Current.GetValue(time);
                if (currentFlow != null) flow -= currentFlow.Value;

                var computedFlow = Flow.ComputedDelta.GetValue(time);
                flow -= computedFlow.Value;

				value.Value = flow;
			}
		}
	}
}
