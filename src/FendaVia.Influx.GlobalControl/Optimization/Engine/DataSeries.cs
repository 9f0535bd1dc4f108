/*
 * Holds a named list of time-stamped double values for the optimization engine. Values are
 * appended, copied or replaced. ResampleData then rebuilds them onto a regular grid using the
 * model's RoutingTimeStep. GetValue and GetValueOrDefault do step-wise lookup, taking the last
 * value at or before a time in collection order. They therefore return the latest sample only when
 * values were added in time order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
    [System.Diagnostics.DebuggerDisplay("{Name} Count={Values.Count}")]
    public class DataSeries
    {
        private readonly IOptimizationModel model;
        public DataSeries(IOptimizationModel model)
        {
            this.model = model;
            Values = new Collection<DataValue>();
        }

        public DataSeries(IOptimizationModel model, string name)
        {
            this.model = model;
            Name = name;
            Values = new Collection<DataValue>();
        }

        /// <summary>
        /// The name is the entity id joined to the series name, e.g. entity "N1" with "Flow" gives
        /// "N1.Flow".
        /// </summary>
        public DataSeries(IOptimizationModel model, Entity entity, string seriesName) : this(model, entity.Id + "." + seriesName)
        {
        }

        public string Name { get; private set; }

        public Collection<DataValue> Values { get; private set; }

        public DataSeries Clone()
        {
            var resultSeries = new DataSeries(this.model, Name);
            // Each value goes through Duplicate into a new collection, so the clone does not share
            // the original's list.
            resultSeries.Values = new Collection<DataValue>(Values.Select(v => v.Duplicate()).ToList());
            return resultSeries;
        }

        public void ClearValues()
        {
            Values.Clear();
        }

        public void AddValue(DataValue value)
        {
            Values.Add(value);
        }

        public void AddValue(DateTime time, double value)
        {
            Values.Add(new DataValue(time, value));
        }

        public void ReplaceValues(IEnumerable<DataValue> values)
        {
            // The list is cleared first, so the series then holds only the incoming values, each
            // passed through Duplicate.
            Values.Clear();
            values.ForEach(v => AddValue(v.Duplicate()));
        }

        public void AddDataSamples(IEnumerable<DataSample<double>> dataSamples)
        {
            foreach (DataSample<double> sample in dataSamples)
            {
                Values.Add(new DataValue(sample.Time, sample.Value));
            }
        }

        public void ResampleData(RunStartInfo startInfo)
        {
            var resampledValues = new List<DataValue>();

            double currentValue = 0;
            // Each step covers [time, time + RoutingTimeStep), starting at StartTime and stopping
            // before EndTime. The sum of the samples in a window becomes the value at the window's
            // start. An empty window repeats the previous window's sum, or 0 before any window has
            // had data. Example with a 1 h step, samples 2 at 00:10 and 3 at 00:40, and none
            // after: 00:00 gives 5 and 01:00 gives 5.
            for (DateTime time = startInfo.StartTime; time < startInfo.EndTime; time += this.model.RoutingTimeStep)
            {
                DateTime nextTime = time + this.model.RoutingTimeStep;

                List<DataValue> dataInterval = (from d in Values
                                                where d.Time >= time && d.Time < nextTime
                                                select d).ToList();
                if (dataInterval.Count > 0)
                {
                    currentValue = (from d in dataInterval select d.Value).Sum();
                }

                resampledValues.Add(new DataValue(time, currentValue));
            }

            // Values is replaced by the grid, so samples before StartTime or beyond the last
            // window are dropped.
            Values = new Collection<DataValue>(resampledValues);
        }

        public DataValue GetValue(DateTime time)
        {
            // Returns null when the series is empty or every value is later than time.
            return Values.LastOrDefault(v => v.Time <= time);
        }

        public double GetValueOrDefault(DateTime time, double defaultValue)
        {
            // Uses the same lookup as GetValue, but returns defaultValue instead of null.
            DataValue dv = Values.LastOrDefault(v => v.Time <= time);
            if (dv != null)
            {
                return dv.Value;
            }

            return defaultValue;
        }
    }
}
