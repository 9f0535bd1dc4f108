// Stand-in of the FendaVia Influx host platform (not the real one): the Em2s base types that the
// Global Control module calls, written from the module's callers, with plain in-memory behaviour.
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using FendaVia.Em2s.ComputeMethods.Calculator;
using FendaVia.Em2s.TimeSeries;

namespace FendaVia.Em2s
{
    public interface IEntityBase
    {
        Guid Id { get; }

        string Name { get; }
    }

    public abstract class EntityBase : IEntityBase
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>Parent in the System hierarchy, set by the host.</summary>
        public EntityBase Parent { get; set; }
    }

    public class ScalarTimeSeries : TimeSeriesBase
    {
        public ScalarDataSource Source { get; set; }

        public CalculatorBase ComputeMethod { get; set; }

        /// <summary>The sample in force at <paramref name="time"/>: the last one at or before it.</summary>
        public DataSample<double> GetDataSample(DateTime time) => Source?.Samples.LastOrDefault(s => s.Time <= time);

        public IReadOnlyList<DataSample<double>> GetValidDataSamples(DateTime start, DateTime end, bool includePrevious)
        {
            var valid = (Source?.Samples ?? new List<DataSample<double>>()).Where(s => !s.IsMissing).ToList();
            var result = valid.Where(s => s.Time >= start && s.Time <= end).ToList();
            var previous = valid.LastOrDefault(s => s.Time < start);
            if (includePrevious && previous != null)
            {
                result.Insert(0, previous);
            }

            return result;
        }

        public void SaveDataSamples(IEnumerable<DataSample<double>> samples) => Source.SaveDataSamples(samples);
    }

    public class ScalarTimeSeriesWithInitialValue : ScalarTimeSeries
    {
    }

    public enum ObjectValidationErrorType
    {
        Entity,
    }

    public class ObjectValidationError
    {
        public ObjectValidationError(ObjectValidationErrorType type, string message)
        {
            Type = type;
            Message = message;
        }

        public ObjectValidationErrorType Type { get; }

        public string Message { get; }

        public override string ToString() => Message;
    }

    public interface IObjectValidationContext
    {
        void AddError(ObjectValidationError error);
    }

    public class ObjectValidationContext : IObjectValidationContext
    {
        public List<ObjectValidationError> Errors { get; } = new List<ObjectValidationError>();

        public void AddError(ObjectValidationError error) => Errors.Add(error);
    }

    public interface IContextualValidatableObject
    {
        void Validate(IObjectValidationContext context);
    }

    public static class ValidationHelper
    {
        public static void IsNotNull(object value, string parameterName = null)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName ?? "value");
            }
        }

        public static void IsUtcDateTime(this DateTime time)
        {
            if (time.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException($"{time:o} is not a UTC date.");
            }
        }
    }

    public static class TraceSourceExtensions
    {
        public static TraceSource Create(string name) => new TraceSource(name);

        public static void TraceVerbose(this TraceSource source, string message) => source.TraceEvent(TraceEventType.Verbose, 0, message);
    }

    public static class CollectionExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source.ToList())
            {
                action(item);
            }
        }

        public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                collection.Add(item);
            }
        }

        /// <summary>Every descendant, depth first.</summary>
        public static IEnumerable<T> RecursiveSelect<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children)
        {
            foreach (var item in source)
            {
                yield return item;
                foreach (var child in children(item).RecursiveSelect(children))
                {
                    yield return child;
                }
            }
        }

        public static IEnumerable<T> ToSingleton<T>(this T item)
        {
            yield return item;
        }
    }

    public static class DateTimeExtensions
    {
        /// <summary>Floors the date to a multiple of <paramref name="step"/>.</summary>
        public static DateTime RoundDate(this DateTime time, TimeSpan step) => new DateTime(time.Ticks - time.Ticks % step.Ticks, time.Kind);
    }

    public static class TypePropertiesExtensions
    {
        /// <summary>The instance properties of the type and of its base types, private ones included.</summary>
        public static IEnumerable<PropertyInfo> GetAllInstanceProperties(this Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return property;
                }
            }
        }
    }

    public static class StringHelper
    {
        public static string FormatCurrentCulture(string format, params object[] args) => string.Format(CultureInfo.CurrentCulture, format, args);
    }

    public static class EntityBaseExtensions
    {
        /// <summary>The entity's path in the System hierarchy, names joined by '/'.</summary>
        public static string GetInfluxFullName(this EntityBase entity)
        {
            var names = new List<string>();
            for (var current = entity; current != null; current = current.Parent)
            {
                names.Insert(0, current.Name);
            }

            return string.Join("/", names);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizableDisplayNameAttribute : Attribute
    {
        public LocalizableDisplayNameAttribute(Type resourceType, string resourceName)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
        }

        public Type ResourceType { get; }

        public string ResourceName { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LocalizableEnumMemberDisplayNameAttribute : Attribute
    {
        public LocalizableEnumMemberDisplayNameAttribute(Type resourceType, string resourceName)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
        }

        public Type ResourceType { get; }

        public string ResourceName { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PositiveValueAttribute : Attribute
    {
        public PositiveValueAttribute(bool considerNullnessAsCorrectValue)
        {
            ConsiderNullnessAsCorrectValue = considerNullnessAsCorrectValue;
        }

        public bool ConsiderNullnessAsCorrectValue { get; }
    }

    public sealed class LocalizableString
    {
        private readonly Func<string> value;

        private LocalizableString(Func<string> value)
        {
            this.value = value;
        }

        public string Value => value();

        public static LocalizableString FromResource(Func<string> resource) => new LocalizableString(resource);

        public static LocalizableString FromResource(Type resourceType, string resourceName)
        {
            var property = resourceType.GetProperty(resourceName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return new LocalizableString(() => (string)property.GetValue(null));
        }

        public override string ToString() => Value;
    }
}
