// Stand-in of the FendaVia Influx host platform (not the real one): data sources, task execution,
// model executions and the compute dispatcher that the Global Control module calls.
using System.Globalization;
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Entities;
using FendaVia.Influx.TimeSeries;
using Lordetro.Em2s.Application.TimeSeries;

namespace FendaVia.Influx.TimeSeries
{
    public class ModelScalarDataSource : ScalarDataSource
    {
    }

    public class ManualScalarDataSource : ScalarDataSource
    {
    }

    public enum StandardQuantities
    {
        OperatingMode,
        SiNoQuantity,
        Fault,
        Flow,
        FlowAverage,
        WaterLevel,
        Height,
        Percent,
        SwitchOpenCloseState,
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class StandardInfluxQuantityAttribute : Attribute
    {
        public StandardInfluxQuantityAttribute(StandardQuantities quantity)
        {
            Quantity = quantity;
        }

        public StandardQuantities Quantity { get; }
    }

    public static class InfluxDataSampleHelper
    {
        public static DataSample<double> CreateRaw(DateTime time, double value, bool isValidated = false, DataSampleQuality quality = DataSampleQuality.Unknown)
            => new DataSample<double>(time, value) { IsValidated = isValidated, Quality = quality };

        public static DataSample<T> CreateMissing<T>(DateTime time) => new DataSample<T>(time, default) { IsMissing = true };
    }

    public class TimeSeriesTriggerConfiguration
    {
        public System.Collections.ObjectModel.Collection<ScalarTimeSeries> TimeSeries { get; set; } = new System.Collections.ObjectModel.Collection<ScalarTimeSeries>();
    }

    public static class BestValidDataSamplesExtensions
    {
        public static IReadOnlyList<DataSample<double>> GetBestValidDataSamples(this ScalarTimeSeries timeSeries, DateTime start, DateTime end, bool includePrevious)
            => timeSeries.GetValidDataSamples(start, end, includePrevious);
    }
}

namespace FendaVia.Influx.Execution
{
    public class TaskTrigger
    {
        public TaskTrigger(bool isPeriodicTrigger)
        {
            IsPeriodicTrigger = isPeriodicTrigger;
        }

        public bool IsPeriodicTrigger { get; }
    }

    public interface IInfluxTaskExecutionContext
    {
        DateTime CurrentTime { get; }

        IReadOnlyList<TaskTrigger> Triggers { get; }

        IComputeDispatcherFactory ComputeDispatcherFactory { get; }

        ModelExecutionRepository ModelExecutionRepository { get; }
    }

    public class InfluxTaskExecutionContext : IInfluxTaskExecutionContext
    {
        public DateTime CurrentTime { get; set; }

        public IReadOnlyList<TaskTrigger> Triggers { get; set; } = new List<TaskTrigger>();

        public IComputeDispatcherFactory ComputeDispatcherFactory { get; set; }

        public ModelExecutionRepository ModelExecutionRepository { get; set; } = new ModelExecutionRepository();
    }

    public interface IComputeDispatcherFactory
    {
        IComputeDispatcher Create(string message);
    }

    /// <summary>Creates dispatchers that record what is appended and write it to <see cref="Output"/> when disposed.</summary>
    public class ComputeDispatcherFactory : IComputeDispatcherFactory
    {
        public TextWriter Output { get; set; } = Console.Out;

        public List<ComputeDispatcher> Dispatchers { get; } = new List<ComputeDispatcher>();

        public IComputeDispatcher Create(string message)
        {
            var dispatcher = new ComputeDispatcher(message, Output);
            lock (Dispatchers)
            {
                Dispatchers.Add(dispatcher);
            }

            return dispatcher;
        }
    }

    public record ComputeDispatchEntry(string Kind, ScalarTimeSeries TimeSeries, DateTime Start, DateTime End, IReadOnlyList<DataSample<double>> Samples);

    public class ComputeDispatcher : IComputeDispatcher
    {
        private readonly TextWriter output;

        public ComputeDispatcher(string message, TextWriter output)
        {
            Message = message;
            this.output = output;
        }

        public string Message { get; }

        public List<ComputeDispatchEntry> Entries { get; } = new List<ComputeDispatchEntry>();

        public void Append(string kind, ScalarTimeSeries timeSeries, DateTime start, DateTime end, IReadOnlyList<DataSample<double>> samples)
            => Entries.Add(new ComputeDispatchEntry(kind, timeSeries, start, end, samples));

        public void Dispose()
        {
            foreach (var entry in Entries)
            {
                var values = string.Join(" ", entry.Samples.Select(s => s.IsMissing ? $"{s.Time:HH:mm}=missing" : string.Format(CultureInfo.InvariantCulture, "{0:HH:mm}={1:0.###}", s.Time, s.Value)));
                output?.WriteLine($"[{Message}] {entry.Kind} {entry.TimeSeries.Name}: {entry.Start:o} .. {entry.End:o} {values}");
            }
        }
    }

    public interface IExecutionEntityStore
    {
    }

    public static class InfluxEnvironment
    {
        /// <summary>The data directory: the INFLUX_DATA_DIRECTORY environment variable, else a folder under the temp directory.</summary>
        public static string DataDirectory => Environment.GetEnvironmentVariable("INFLUX_DATA_DIRECTORY") is { Length: > 0 } directory
            ? directory
            : Path.Combine(Path.GetTempPath(), "influx-data");
    }

    public abstract class ModelExecution
    {
        public long Id { get; internal set; }

        public Model ModelEntity { get; internal set; }

        public string Name { get; internal set; }

        public DateTime Time { get; internal set; }

        public TimeSpan Forecast { get; set; }

        public string Errors { get; set; }

        public bool? Succeeded { get; private set; }

        public virtual bool UseFileStorage => false;

        public virtual string RunDirectory => null;

        public void ExecutionEnd(bool success) => Succeeded = success;
    }

    public abstract class ModelExecution<T> : ModelExecution
        where T : Model
    {
        public T Model => (T)ModelEntity;
    }

    public class ModelExecutionRepository
    {
        private long lastId;

        public List<ModelExecution> Executions { get; } = new List<ModelExecution>();

        public void Save(ModelExecution execution)
        {
            if (execution.Id == 0)
            {
                execution.Id = Interlocked.Increment(ref lastId);
            }

            if (!Executions.Contains(execution))
            {
                Executions.Add(execution);
            }
        }
    }
}

namespace FendaVia.Influx.Execution.TasksManagement
{
    public static class ModelExecutionRepositoryExtensions
    {
        public static T CreateNewModelExecution<T>(this ModelExecutionRepository repository, Model model, string name, DateTime time)
            where T : ModelExecution, new()
        {
            var execution = new T { ModelEntity = model, Name = name, Time = time };
            repository.Save(execution);
            return execution;
        }

        public static void DeleteHistory<T>(this ModelExecutionRepository repository, DateTime before, Model model)
            where T : ModelExecution
        {
            repository.Executions.RemoveAll(e => e is T && e.ModelEntity == model && e.Time < before);
        }
    }

    public static class TaskExecutionHelper
    {
        /// <summary>Runs the model's action, writes its fault series (0, or 1 on failure) and rethrows a failure.</summary>
        public static void ExecuteModelAndSaveExecutionAndFaultTimeSeries(Model model, IInfluxTaskExecutionContext context, Action<IInfluxTaskExecutionContext> action)
        {
            try
            {
                action(context);
            }
            catch
            {
                model.SaveModelFaultTimeSeries(context.CurrentTime, true, context.ComputeDispatcherFactory);
                throw;
            }

            model.SaveModelFaultTimeSeries(context.CurrentTime, false, context.ComputeDispatcherFactory);
        }
    }
}

namespace Lordetro.Em2s.Application.TimeSeries
{
    public interface IComputeDispatcher : IDisposable
    {
        void Append(string kind, ScalarTimeSeries timeSeries, DateTime start, DateTime end, IReadOnlyList<DataSample<double>> samples);
    }
}

namespace Influx
{
    public static class ComputeDispatcherExtensions
    {
        public static void AppendObservedCompute(this IComputeDispatcher dispatcher, IEnumerable<DataSample<double>> samples, ScalarTimeSeries timeSeries)
        {
            var list = samples.ToList();
            dispatcher.Append("Observed", timeSeries, list.Min(s => s.Time), list.Max(s => s.Time), list);
        }

        public static void AppendObservedCompute(this IComputeDispatcher dispatcher, DateTime start, DateTime end, ScalarTimeSeries timeSeries)
            => dispatcher.Append("Observed", timeSeries, start, end, timeSeries.Source.Samples.Where(s => s.Time >= start && s.Time <= end).ToList());

        public static void AppendObservedAndForecastCompute(this IComputeDispatcher dispatcher, IEnumerable<DataSample<double>> samples, DateTime time, ScalarTimeSeries timeSeries)
        {
            var list = samples.ToList();
            dispatcher.Append("ObservedAndForecast", timeSeries, time, list.Max(s => s.Time), list);
        }
    }
}
