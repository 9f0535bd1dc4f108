/*
 * Routes flow time series through one domain's graph of nodes and links and keeps the results
 * split by the entity they came from. ExecutableDomain walks links downstream from each inlet
 * (static routing) or from each regulator's downstream node (regulator routing), adding values to
 * every reached node's and link's DataSeriesBySource. Each pass first clears every computed
 * series, then adds values, then calls ComputeFinalData so the per-source series are summed into
 * one queryable series. GetValue throws until that last step has run. Static routing also recurses
 * into sub-domains after its own pass.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using FendaVia.Em2s;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	[DebuggerDisplay("{Name}")]
	public class DataSeriesBySource
	{
		/// <summary>
		/// Handed to every per-source DataSeries created on demand in AddValue.
		/// </summary>
		private readonly IOptimizationModel model;

		public DataSeriesBySource(IOptimizationModel model)
		{
			this.model = model;
		}

		public DataSeriesBySource(IOptimizationModel model, string name)
		{
			this.model = model;
			Name = name;
		}

		public string Name { get; private set; }
		public IReadOnlyList<DataValue> ComputedValues { get; private set; }

		/// <summary>
		/// One DataSeries per contributing entity. Keys are compared with the key's Equals, and
		/// Entity here does not override it, so two inlets feeding the same link get separate
		/// entries.
		/// </summary>
		private readonly Dictionary<object, DataSeries> values = new Dictionary<object, DataSeries>();

		/// <summary>
		/// Also drops ComputedValues, so GetValue throws until ComputeFinalData runs again.
		/// </summary>
		public void ClearValues()
		{
			ComputedValues = null;
			values.Clear();
		}

		public void AddValue(Entity source, DataValue value)
		{
			// Any new input invalidates the summed result; callers must add every value before
			// calling ComputeFinalData.
			ComputedValues = null;

			DataSeries data = null;
			if (!values.TryGetValue(source, out data))
			{
				data = new DataSeries(model);
				values.Add(source, data);
			}

			data.AddValue(value);
		}

		public void AddValue(Entity source, DateTime time, double value)
		{
			AddValue(source, new DataValue(time, value));
		}

		/// <summary>
		/// Resamples each source series, then sums them index by index. For example, one inlet
		/// giving 2.0 and another giving 3.0 at the same resampled slot yield 5.0 there. With no
		/// sources, the result is a resampled empty DataSeries, so the time grid is the same as in
		/// the other case.
		/// </summary>
		public void ComputeFinalData(RunStartInfo startInfo)
		{
			List<DataValue> computedValues = null;
			var data = values.Values.ToList();

			if (data.Count > 0)
			{
				data.ForEach(s => s.ResampleData(startInfo));

				// Fresh zero-valued DataValue objects are built so that summing does not change
				// the sources' own values; the first series sets the time grid.
				computedValues = data.First().Values.Select(v => new DataValue(v.Time, 0.0)).ToList();

				// Indexing sub.Values[i] requires every resampled series to have at least as many
				// values as the first one.
				for (int i = 0; i < computedValues.Count; i++)
				{
					foreach (var sub in data)
					{
						computedValues[i].Value += sub.Values[i].Value;
					}
				}
			}
			else
			{
				var zeros = new DataSeries(model);
				zeros.ResampleData(startInfo);
				computedValues = zeros.Values.ToList();
			}

			ComputedValues = computedValues;
		}

		/// <summary>
		/// Step lookup: returns the last computed value at or before time. With values at 00:00 and
		/// 00:05, a query at 00:07 gets the 00:05 entry, and a query before 00:00 gets null.
		/// </summary>
		public DataValue GetValue(DateTime time)
		{
			if (ComputedValues == null) throw new InvalidOperationException();

			return ComputedValues.LastOrDefault(v => v.Time <= time);
		}
	}

	[DebuggerDisplay("{Time}={Value}")]
	public class DataValue
	{
		public DataValue(DateTime time, double value)
		{
			time.IsUtcDateTime();

			Time = time;
			Value = value;
		}

		public DateTime Time { get; private set; }
		/// <summary>
		/// Settable so that ComputeFinalData and RegulationNode can accumulate into it in place;
		/// Duplicate exists so that a value is not shared between series.
		/// </summary>
		public double Value { get; set; }

		public DataValue Duplicate()
		{
			return new DataValue(Time, Value);
		}
	}

	[DebuggerDisplay("Entity : {Id}")]
	public abstract class Entity
	{
		public Entity(IOptimizationModel model, string id)
		{
			Model = model;
			Id = id;
		}

		/// <summary>
		/// OriginalEntity is set only through this constructor; the id-only one leaves it null.
		/// </summary>
		public Entity(IOptimizationModel model, Optimization.Model.Entity entity)
			: this(model, entity.Id)
		{
			OriginalEntity = entity;
		}

		public string Id { get; private set; }
		protected IOptimizationModel Model { get; private set; }
		protected Optimization.Model.Entity OriginalEntity { get; private set; }
	}

	public class ExecutableDomain
	{
		public ExecutableDomain(IOptimizationModel model, string name, RegulationNode rootNode)
		{
			SubDomains = new Collection<ExecutableDomain>();
			Entities = new Collection<Entity>();
			RegulatorPriorities = new Collection<RegulatorPriority>();

			Model = model;
			Name = name;
			RootNode = rootNode;
		}

		public IOptimizationModel Model { get; private set; }
		public string Name { get; private set; }
		public RegulationNode RootNode { get; private set; }
		public Collection<ExecutableDomain> SubDomains { get; private set; }
		public Collection<Entity> Entities { get; private set; }

		/// <summary>
		/// Filled on first read and cached, so entities added to Entities later are not included.
		/// </summary>
		private List<DataSeriesBySource> allDataSeriesBySource;
		public IReadOnlyList<DataSeriesBySource> AllComputedSeries
		{
			get
			{
				if (allDataSeriesBySource == null)
				{
					var flowComputedSeries = Entities.SelectMany(e => e.GetPropertiesInstances<Flow>()).SelectMany(f => f.AllComputedSeries);
					// Union merges the series found directly on entities with those held inside
					// their Flow objects and removes duplicates.
					allDataSeriesBySource = Entities.SelectMany(e => e.GetPropertiesInstances<DataSeriesBySource>()).Union(flowComputedSeries).ToList();
				}

				return allDataSeriesBySource;
			}
		}

		public Collection<RegulatorPriority> RegulatorPriorities { get; private set; }

		public IReadOnlyList<Entity> GetAllEntities()
		{
			// Recursive over sub-domains; Distinct keeps an entity listed once even if it appears
			// in more than one domain.
			return Entities.Union(SubDomains.SelectMany(d => d.GetAllEntities())).Distinct().ToList();
		}

		/// <summary>
		/// Must run after links have their UpstreamNode and DownstreamNode resolved, since the walk
		/// matches links by node reference.
		/// </summary>
		public void Initialize()
		{
			foreach (var regulator in Entities.OfType<Regulator>())
			{
				var links = new List<Link>();
				PopulateLinks(regulator.DownstreamNode, ref links);

				regulator.DownstreamLinks = links;
				// Adds the durations of every link gathered, across all branches. For example, a
				// chain of links taking 60 s and 120 s gives 180 s.
				regulator.TransfertTimeToRegulationNode = TimeSpan.FromSeconds(links.Sum(l => l.TransfertDuration.TotalSeconds));
			}
		}

		public void ExecuteStaticWaterRouting(RunStartInfo startInfo)
		{
			// Clearing before adding keeps values from a previous run from adding to the new ones.
			AllComputedSeries.ForEach(s => s.ClearValues());

			foreach (var inlet in Entities.OfType<Inlet>())
			{
				foreach (var flowValue in inlet.InjectionFlow.Values)
				{
					// The inlet is both the starting node and the source tag, so each inlet's
					// contribution stays separable downstream.
					StaticWaterRoutingAddFlow(inlet, inlet, flowValue);
				}
			}

			AllComputedSeries.ForEach(s => s.ComputeFinalData(startInfo));


			// Sub-domains are routed only after this domain's series are final.
			foreach (var sub in SubDomains)
			{
				sub.ExecuteStaticWaterRouting(startInfo);
			}
		}

		/// <summary>
		/// Unlike static routing, this fills ComputedDelta rather than Computed, and it does not
		/// visit sub-domains.
		/// </summary>
		public void ExecuteRegulatorRouting(RunStartInfo startInfo)
		{
			AllComputedSeries.ForEach(s => s.ClearValues());

			foreach (var regulator in Entities.OfType<Regulator>())
			{
				foreach (var deltaValue in regulator.DeltaFlow.Values)
				{
					// The walk starts at the downstream node, so the regulator link itself records
					// no delta.
					RegulatorRoutingAddFlow(regulator.DownstreamNode, regulator, deltaValue);
				}
			}

			AllComputedSeries.ForEach(s => s.ComputeFinalData(startInfo));
		}

		/// <summary>
		/// Depth-first collection of every link reachable downstream of node, limited to this
		/// domain's Entities.
		/// </summary>
		private void PopulateLinks(Node node, ref List<Link> links)
		{
			var downstreamLinks = Entities.OfType<Link>().Where(l => l.UpstreamNode == node);
			foreach (var link in downstreamLinks)
			{
				links.Add(link);

				if (link.DownstreamNode != null)
				{
					PopulateLinks(link.DownstreamNode, ref links);
				}
			}
		}

		/// <summary>
		/// Each link records the value on entry, transforms it with ComputeDownstreamValue (time
		/// shift, or a cap for gates), records the result at its exit, and passes that result on to
		/// the next node.
		/// </summary>
		private void StaticWaterRoutingAddFlow(Node node, Entity source, DataValue value)
		{
			if (node is RegulationNode)
			{
				((RegulationNode)node).Flow.Computed.AddValue(source, value);
			}

			var downstreamLinks = Entities.OfType<Link>().Where(l => l.UpstreamNode == node);
			foreach (var link in downstreamLinks)
			{
				link.UpstreamFlow.Computed.AddValue(source, value);
				var downstreamValue = link.ComputeDownstreamValue(value);
				link.DownstreamFlow.Computed.AddValue(source, downstreamValue);

				if (link.DownstreamNode != null)
				{
					StaticWaterRoutingAddFlow(link.DownstreamNode, source, downstreamValue);
				}
			}
		}

		/// <summary>
		/// Mirrors StaticWaterRoutingAddFlow but writes into the ComputedDelta series.
		/// </summary>
		private void RegulatorRoutingAddFlow(Node node, Entity source, DataValue deltaValue)
		{
			if (node is RegulationNode)
			{
				((RegulationNode)node).Flow.ComputedDelta.AddValue(source, deltaValue);
			}

			var downstreamLinks = Entities.OfType<Link>().Where(l => l.UpstreamNode == node);
			foreach (var link in downstreamLinks)
			{
				link.UpstreamFlow.ComputedDelta.AddValue(source, deltaValue);
				var downstreamValue = link.ComputeDownstreamValue(deltaValue);
				link.DownstreamFlow.ComputedDelta.AddValue(source, downstreamValue);

				if (link.DownstreamNode != null)
				{
					RegulatorRoutingAddFlow(link.DownstreamNode, source, downstreamValue);
				}
			}
		}
	}
}
