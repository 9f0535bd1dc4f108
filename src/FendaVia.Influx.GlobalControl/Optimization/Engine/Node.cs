/*
 * A plain graph vertex with no series of its own.
 */
using System.Diagnostics;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	#region Nodes

	[DebuggerDisplay("Node : {Id}")]
	public class Node : Entity
	{
		public Node(IOptimizationModel model, Optimization.Model.Node entity)
			: base(model, entity)
		{
		}
	}

	#endregion
}
