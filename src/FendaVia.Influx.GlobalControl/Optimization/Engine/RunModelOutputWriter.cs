/*
 * Appends one text block describing the model's current series to a log file on each
 * WriteDomainData call. A block is the header text, a row of series names, one row per value index
 * with time and value pairs side by side, and a closing blank line. GetData lists, for each
 * domain, every regulation node's target, current and final delta flows, then all regulator
 * setpoints, all regulator current flows and all regulator delta flows.
 */
namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    public class RunModelOutputWriter : IRunModelOutputWriter
    {
        private readonly string fileName;

        public RunModelOutputWriter(string fileName)
        {
            this.fileName = fileName;
        }

        public void WriteDomainData(ExecutableModel model, string headerText)
        {
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            var content = new StringBuilder();
            content.AppendLine(headerText);

            List<DataCollection> values = this.GetData(model).ToList();

            foreach (var dataItem in values)
            {
                // Each name fills two columns to sit above its time and value columns; with ';' as
                // separator, a name N is written as "N;;".
                content.AppendFormat("{1}{0}{0}", separator, dataItem.Name);
            }

            content.AppendLine(string.Empty);

            // DefaultIfEmpty makes Max return 0 when there are no series, so only the header and
            // the name row are written.
            int maxDataCollectionValues = values.Select(d => d.Values.Count).DefaultIfEmpty().Max();
            for (var dataLineIndex = 0; dataLineIndex < maxDataCollectionValues; dataLineIndex++)
            {
                foreach (var dataItem in values)
                {
                    if (dataLineIndex < dataItem.Values.Count)
                    {
                        // AppendFormat without a provider formats the time and value with the
                        // current culture.
                        content.AppendFormat("{1}{0}{2}{0}", separator, dataItem.Values[dataLineIndex].Time, dataItem.Values[dataLineIndex].Value);
                    }
                    else
                    {
                        // A shorter series is padded with two empty columns so the series after it
                        // stay aligned.
                        content.Append(separator);
                        content.Append(separator);
                    }
                }

                content.AppendLine(string.Empty);
            }

            content.AppendLine(string.Empty);

            // AppendAllText creates the file if it is absent and otherwise adds to its end, so
            // blocks from successive calls accumulate.
            File.AppendAllText(this.fileName, content.ToString());
        }

        /// <summary>
        /// The sequence is produced lazily and read when it is enumerated, which ToList in
        /// WriteDomainData does at once.
        /// </summary>
        private IEnumerable<DataCollection> GetData(ExecutableModel model)
        {
            foreach (var domain in model.AllDomains)
            {
                var entities = domain.Entities.ToList();

                foreach (var node in entities.OfType<RegulationNode>())
                {
                    yield return new DataCollection(node.TargetFlow);
                    yield return new DataCollection(node.Flow.Current);
                    yield return new DataCollection(node.FinalDeltaFlow);
                }

                foreach (var regulator in entities.OfType<Regulator>())
                {
                    yield return new DataCollection(regulator.FlowSetPoint);
                }

                foreach (var regulator in entities.OfType<Regulator>())
                {
                    yield return new DataCollection(regulator.CurrentFlow);
                }

                foreach (var regulator in entities.OfType<Regulator>())
                {
                    yield return new DataCollection(regulator.DeltaFlow);
                }
            }

            yield break;
        }

        [DebuggerDisplay("{Name}")]
        private class DataCollection
        {
            /// <summary>
            /// A null sequence gives an empty list, so Values is never null.
            /// </summary>
            public DataCollection(string name, IEnumerable<DataValue> values)
            {
                this.Name = name;
                this.Values = values != null
                    ? new List<DataValue>(values)
                    : new List<DataValue>();
            }

            public DataCollection(DataSeries dataSeries)
                : this(dataSeries.Name, dataSeries.Values)
            {
            }

            public string Name { get; private set; }

            public IReadOnlyList<DataValue> Values { get; private set; }
        }
    }
}
