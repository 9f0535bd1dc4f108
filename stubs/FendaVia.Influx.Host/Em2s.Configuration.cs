// Stand-in of the FendaVia Influx host platform (not the real one): configuration references,
// collections and validation helpers that the Global Control module calls.
using System.Runtime.Serialization;
using FendaVia.Em2s.TimeSeries;

namespace FendaVia.Em2s.Configuration
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ConfigurationPersistableAttribute : Attribute
    {
    }

    public interface IEntityReference
    {
        object Value { get; }
    }

    public class EntityReference<T> : IEntityReference
        where T : class
    {
        public T Instance { get; set; }

        object IEntityReference.Value => Instance;
    }

    public class ScalarTimeSeriesReference : EntityReference<ScalarTimeSeries>
    {
        public ScalarTimeSeriesReference(bool ownsTimeSeries = false)
        {
            OwnsTimeSeries = ownsTimeSeries;
        }

        /// <summary>True when the series belongs to the referencing entity (it is created with it).</summary>
        public bool OwnsTimeSeries { get; }

        public void CreateTimeSeriesIfNotExists(Action<ScalarTimeSeries> initialize)
        {
            if (Instance == null)
            {
                var timeSeries = new ScalarTimeSeries();
                initialize(timeSeries);
                Instance = timeSeries;
            }
        }

        public void CreateTimeSeriesWithSourceIfNotExists(Func<ScalarDataSource> createSource)
        {
            if (Instance == null)
            {
                Instance = new ScalarTimeSeries { Source = createSource() };
            }
        }
    }

    public class EntityCollection<T>
    {
        public IList<T> Collection { get; } = new List<T>();
    }

    public static class ObjectValidationContextExtensions
    {
        /// <summary>Adds one error per reference of <paramref name="owner"/> that holds no instance.</summary>
        public static void CheckEntityReferenceIsNotNull(this IObjectValidationContext context, object owner, params IEntityReference[] references)
        {
            foreach (var reference in references.Where(r => r.Value == null))
            {
                var ownerName = (owner as EntityBase)?.Name ?? owner.GetType().Name;
                context.AddError(new ObjectValidationError(ObjectValidationErrorType.Entity, $"{ownerName}: {FindPropertyName(owner, reference)} is required."));
            }
        }

        private static string FindPropertyName(object owner, IEntityReference reference)
        {
            var property = owner.GetType().GetAllInstanceProperties()
                                .FirstOrDefault(p => p.GetIndexParameters().Length == 0 && ReferenceEquals(p.GetValue(owner), reference));
            if (property == null)
            {
                return reference.GetType().Name;
            }

            return property.Name.EndsWith("Reference", StringComparison.Ordinal) ? property.Name[..^"Reference".Length] : property.Name;
        }
    }

    /// <summary>An item of the host's data-edit form.</summary>
    [DataContract]
    public abstract class DataEditFormItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ScalarTimeSeries ConditionalTimeSeries { get; set; }

        public abstract string GetTypeName();

        public abstract string GetName();

        public abstract string GetDescription();

        public abstract string GetEntityPath();

        public abstract IReadOnlyList<TimeSeriesBase> GetTimeSeries();

        public abstract IReadOnlyList<TimeSeriesBase> GetTimeSeriesToCopy();

        public abstract IReadOnlyList<(ScalarTimeSeries, int?)> GetImpactedTimeSeriesAndValues(TimeSeriesBase timeSeries);
    }
}
