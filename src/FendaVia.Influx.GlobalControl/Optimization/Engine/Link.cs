/*
 * Base for edges between two nodes. Model node references are kept so that ExecutableModel can
 * resolve them to engine nodes by Id.
 */
using System;
using System.Diagnostics;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	[DebuggerDisplay("Link : {Id}")]
	public abstract class Link : Entity
	{
		public Link(IOptimizationModel model, Optimization.Model.Link entity)
			: base(model, entity)
		{
			OriginalUpstreamNode = entity.UpstreamNode;
			OriginalDownstreamNode = entity.DownstreamNode;

			UpstreamFlow = new Flow(model, this, "UpstreamFlow");
			DownstreamFlow = new Flow(model, this, "DownstreamFlow");
		}

		public Optimization.Model.Node OriginalUpstreamNode { get; private set; }
		public Optimization.Model.Node OriginalDownstreamNode { get; private set; }

		/// <summary>
		/// Null until ExecutableModel resolves them; a null DownstreamNode ends routing walks at
		/// this link.
		/// </summary>
		public Node UpstreamNode { get; set; }
		public Node DownstreamNode { get; set; }
		public Flow UpstreamFlow { get; private set; }
		public Flow DownstreamFlow { get; private set; }

		public abstract TimeSpan TransfertDuration { get; }

		/// <summary>
		/// Default transfer: the same value, delayed. For example, 4.0 at 10:00 over a 15-minute
		/// link becomes 4.0 at 10:15.
		/// </summary>
		public virtual DataValue ComputeDownstreamValue(DataValue upstreamValue)
		{
			return new DataValue(upstreamValue.Time.Add(TransfertDuration), upstreamValue.Value);
		}
	}
}
