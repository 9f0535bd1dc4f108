/*
 * A regulator with no behavior beyond the base Regulator.
 */
using System.Diagnostics;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	[DebuggerDisplay("PumpRegulator : {Id}")]
	public class PumpRegulator : Regulator
	{
		public PumpRegulator(IOptimizationModel model, Optimization.Model.PumpRegulator modelEntity)
			: base(model, modelEntity)
		{
		}
	}
}
