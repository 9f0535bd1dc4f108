// Stand-in of the FendaVia Influx host platform (not the real one): samples, data sources,
// compute methods and diagnostics that the Global Control module calls.
using System.Diagnostics;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.ComputeMethods.Calculator;

namespace FendaVia.Em2s.TimeSeries
{
    public interface ITimeSeriesBase : IEntityBase
    {
        string Quantity { get; }
    }

    public abstract class TimeSeriesBase : EntityBase, ITimeSeriesBase
    {
        public string Quantity { get; set; }
    }

    public enum DataSampleQuality
    {
        Unknown,
    }

    public class DataSample<T>
    {
        public DataSample(DateTime time, T value)
        {
            Time = time;
            Value = value;
        }

        public DateTime Time { get; }

        public T Value { get; }

        public bool IsMissing { get; init; }

        public bool IsValidated { get; init; }

        public DataSampleQuality Quality { get; init; }
    }

    public static class DataSampleExtensions
    {
        public static bool IsNotMissing<T>(this DataSample<T> sample) => !sample.IsMissing;
    }

    /// <summary>Stores the samples of a series, sorted by time; a sample replaces the one at the same time.</summary>
    public abstract class ScalarDataSource
    {
        private readonly List<DataSample<double>> samples = new List<DataSample<double>>();

        public IReadOnlyList<DataSample<double>> Samples => samples;

        public DateTime? LastForecastTime { get; private set; }

        public void SaveDataSample(DataSample<double> sample)
        {
            samples.RemoveAll(s => s.Time == sample.Time);
            var index = samples.FindIndex(s => s.Time > sample.Time);
            samples.Insert(index < 0 ? samples.Count : index, sample);
        }

        public void SaveDataSamples(IEnumerable<DataSample<double>> newSamples)
        {
            foreach (var sample in newSamples)
            {
                SaveDataSample(sample);
            }
        }

        public void SaveDataSamples(IEnumerable<DataSample<double>> newSamples, DateTime forecastTime)
        {
            SaveDataSamples(newSamples);
            LastForecastTime = forecastTime;
        }
    }

    public static class DateTimeHelper
    {
        public static DateTime UtcNowInSeconds
        {
            get
            {
                var now = DateTime.UtcNow;
                return new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ShowTimeSeriesInHierarchyAttribute : Attribute
    {
    }
}

namespace FendaVia.Em2s.ComputeMethods.Calculator
{
    /// <summary>A compute method attached to a series (the stand-in records it; it does not evaluate it).</summary>
    public abstract class CalculatorBase
    {
        public Dictionary<string, ScalarTimeSeries> Inputs { get; } = new Dictionary<string, ScalarTimeSeries>();

        public void AddInput(string name, ScalarTimeSeries timeSeries) => Inputs[name] = timeSeries;
    }

    public class InstantMathematicalExpressionCalculator : CalculatorBase
    {
        public string Expression { get; set; }
    }
}

namespace FendaVia.Em2s.ComputeMethods
{
    public static class ComputeMethodExtensions
    {
        public static void AssignComputeMethodIfNotConfigured(this ScalarTimeSeriesReference reference, string name, CalculatorBase calculator)
        {
            reference.Instance ??= new ScalarTimeSeries { Name = name };
            reference.Instance.ComputeMethod ??= calculator;
        }
    }
}

namespace FendaVia.Em2s.Diagnostics
{
    using FendaVia.Em2s.TimeSeries;

    public static class TimeSeriesDiagnosticsExtensions
    {
        /// <summary>The last non-missing sample at or before <paramref name="time"/>.</summary>
        public static DataSample<double> GetValidDataSample(this ScalarTimeSeries timeSeries, DateTime time)
            => timeSeries.Source?.Samples.LastOrDefault(s => s.Time <= time && !s.IsMissing);
    }

    /// <summary>Measures an execution and saves its duration (seconds) in a performance series.</summary>
    public sealed class PerformanceTimeSeriesScope : IDisposable
    {
        private readonly ScalarTimeSeries timeSeries;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public PerformanceTimeSeriesScope(ScalarTimeSeries timeSeries)
        {
            this.timeSeries = timeSeries;
        }

        public void SaveExecutionTime()
        {
            timeSeries?.Source?.SaveDataSample(new DataSample<double>(DateTimeHelper.UtcNowInSeconds, stopwatch.Elapsed.TotalSeconds));
        }

        public void Dispose() => stopwatch.Stop();
    }
}
