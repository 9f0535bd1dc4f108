/*
 * Groups the series of one measured flow point: a Current series and two per-source computed
 * series. Names come out as "<entity id>.<series name>.<kind>", e.g. "L1.UpstreamFlow.Computed".
 * ExecutableDomain collects these through AllComputedSeries to clear and finalize them around each
 * routing pass.
 */
using System.Collections.Generic;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	public class Flow
	{
		private readonly IOptimizationModel model;

		public Flow(IOptimizationModel model, string name)
		{
			this.model = model;
			Name = name;

			Current = new DataSeries(model, Name + "." + "Current");
			ComputedDelta = new DataSeriesBySource(model, Name + "." + "ComputedDelta");
			Computed = new DataSeriesBySource(model, Name + "." + "Computed");
		}

		public Flow(IOptimizationModel model, Entity entity, string seriesName)
			: this(model, entity.Id + "." + seriesName)
		{
		}

		public string Name { get; private set; }
		public DataSeries Current { get; private set; }
		public DataSeriesBySource Computed { get; private set; }
		public DataSeriesBySource ComputedDelta { get; private set; }

		public IEnumerable<DataSeriesBySource> AllComputedSeries
		{
			get
			{
				return this.GetPropertiesInstances<DataSeriesBySource>();
			}
		}
	}
}
