// Stand-in of the FendaVia Influx host platform (not the real one): the Influx entities and the
// hooks the Global Control module overrides, reached by the host through public entry methods.
using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Execution;
using FendaVia.Influx.Client;
using FendaVia.Influx.Entities;
using FendaVia.Influx.Execution;
using FendaVia.Influx.Hierarchies;
using FendaVia.Influx.TimeSeries;
using Influx;

namespace FendaVia.Influx
{
    public abstract class InfluxEntity : EntityBase
    {
        private readonly Dictionary<Type, object> attachedProperties = new Dictionary<Type, object>();

        public T GetAttachedProperty<T>() where T : class => attachedProperties.TryGetValue(typeof(T), out var value) ? (T)value : null;

        public void SetAttachedProperty<T>(T value) where T : class => attachedProperties[typeof(T)] = value;

        /// <summary>Host entry: the entity is being saved; series it created without a name get the name of their reference.</summary>
        public void SaveInfluxEntity(IInfluxEntitySaveChangesContext context)
        {
            OnSaveInfluxEntity(context);
            foreach (var property in GetType().GetAllInstanceProperties().Where(p => p.PropertyType == typeof(ScalarTimeSeriesReference)))
            {
                var timeSeries = ((ScalarTimeSeriesReference)property.GetValue(this))?.Instance;
                if (timeSeries != null && timeSeries.Name == null)
                {
                    timeSeries.Name = $"{Name} {property.Name.Replace("Reference", string.Empty)}";
                }
            }
        }

        /// <summary>Host entry: validates the entity, then every nested validatable object of its data members.</summary>
        public void Validate(IObjectValidationContext context)
        {
            OnValidate(context);
            ValidateNested(this, context);
        }

        /// <summary>Host entry: validates the entity among the entities of a version.</summary>
        public void ValidateVersionContext(ReadOnlyCollection<IEntityBase> entities, ICollection<ObjectValidationError> errors) => OnValidateVersionContext(entities, errors);

        /// <summary>Host entry: a simulation starts.</summary>
        public void InitializeSimulation(SimulationInitializationContext context) => OnInitializeSimulation(context);

        /// <summary>Host entry: composes the entity's page of the web client.</summary>
        public EntityDetails ComposeClientEntityDetails(ClientCompositionContext context)
        {
            var details = new EntityDetails(context);
            PopulateClientEntityDetails(context, details);
            return details;
        }

        protected virtual void OnSaveInfluxEntity(IInfluxEntitySaveChangesContext context)
        {
        }

        protected virtual void OnValidate(IObjectValidationContext context)
        {
        }

        protected virtual void OnValidateVersionContext(ReadOnlyCollection<IEntityBase> entities, ICollection<ObjectValidationError> errors)
        {
        }

        protected virtual void OnInitializeSimulation(SimulationInitializationContext context)
        {
        }

        protected virtual void PopulateClientEntityDetails(ClientCompositionContext context, EntityDetails details)
        {
        }

        private static void ValidateNested(object owner, IObjectValidationContext context)
        {
            var members = owner.GetType().GetAllInstanceProperties()
                               .Where(p => p.GetCustomAttribute<DataMemberAttribute>() != null && p.GetIndexParameters().Length == 0);
            foreach (var value in members.Select(p => p.GetValue(owner)))
            {
                var items = value is IEnumerable enumerable and not string ? enumerable.Cast<object>() : new[] { value };
                foreach (var item in items.Where(i => i != null && i is not EntityBase && i is not IEntityReference && !i.GetType().IsPrimitive && i is not string))
                {
                    (item as IContextualValidatableObject)?.Validate(context);
                    ValidateNested(item, context);
                }
            }
        }
    }

    public static class PathHelper
    {
        public static void CreateDirectoriesIfNotExists(string path) => Directory.CreateDirectory(path);

        public static void DeleteFileIfExists(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static string GetValidStringForFileName(string value)
        {
            var invalid = Path.GetInvalidFileNameChars();
            return new string((value ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}

namespace FendaVia.Influx.Entities
{
    public interface IInfluxEntitySaveChangesContext
    {
    }

    public class InfluxEntitySaveChangesContext : IInfluxEntitySaveChangesContext
    {
    }

    public class SimulationInitializationContext
    {
    }

    public abstract class Model : InfluxEntity
    {
        protected Model()
        {
            FaultTimeSeries = new ScalarTimeSeries { Name = "Fault", Source = new ModelScalarDataSource() };
            PerformanceTimeSeries = new ScalarTimeSeries { Name = "Performance", Source = new ModelScalarDataSource() };
        }

        public ScalarTimeSeries FaultTimeSeries { get; set; }

        public ScalarTimeSeries PerformanceTimeSeries { get; set; }

        public abstract IReadOnlyList<FendaVia.Em2s.TimeSeries.ITimeSeriesBase> GetOutputTimeSeries(IExecutionEntityStore entityStore);

        /// <summary>Writes 1 (fault) or 0 in the model's fault series.</summary>
        public void SaveModelFaultTimeSeries(DateTime time, bool fault, IComputeDispatcherFactory computeDispatcherFactory)
        {
            var sample = InfluxDataSampleHelper.CreateRaw(time, fault ? 1 : 0, true);
            FaultTimeSeries.Source.SaveDataSample(sample);
            using var dispatcher = computeDispatcherFactory.Create($"{Name} fault");
            dispatcher.AppendObservedCompute(new[] { sample }, FaultTimeSeries);
        }
    }

    public abstract class Container : InfluxEntity
    {
    }

    public class Folder : Container
    {
    }

    public abstract class PlantEntity : InfluxEntity
    {
    }

    public class Gate : PlantEntity
    {
        public ScalarTimeSeries FlowTimeSeries { get; set; }

        public ScalarTimeSeries UpstreamHeightTimeSeries { get; set; }

        public ScalarTimeSeries DownstreamHeightTimeSeries { get; set; }

        public ScalarTimeSeries GatePositionTimeSeries { get; set; }
    }

    public class PumpingStation : PlantEntity
    {
    }

    public class PumpStationEquipment : PlantEntity
    {
        public ScalarTimeSeries FlowTimeSeries { get; set; }

        public ScalarTimeSeries UpstreamLevelTimeSeries { get; set; }

        public ScalarTimeSeries DownstreamLevelTimeSeries { get; set; }

        /// <summary>Adds the equipment's section with its main chart (flow and levels).</summary>
        public void PopulateClientMainChart(ClientCompositionContext context, EntityDetails details)
        {
            var chart = details.CreateNewSection(Name).CreateChart();
            foreach (var timeSeries in new[] { FlowTimeSeries, UpstreamLevelTimeSeries, DownstreamLevelTimeSeries }.Where(t => t != null))
            {
                chart.GetOrCreateGroup(timeSeries.Quantity ?? timeSeries.Name).AddTimeSeries(timeSeries);
            }
        }
    }

    public class PumpGroup : PumpStationEquipment
    {
    }

    public interface IWeatherContext
    {
    }

    public class WeatherContext : InfluxEntity, IWeatherContext
    {
    }

    public interface IGlobalControlState
    {
        ScalarTimeSeries ActiveStrategyTimeSeries { get; }
    }

    public interface ICollectionSystem
    {
        IWeatherContext WeatherContext { get; }

        IGlobalControlState GlobalControlState { get; }
    }

    public interface IHierarchyService
    {
        IEnumerable<T> GetAncestors<T>(string hierarchy, Guid id) where T : class;
    }

    /// <summary>Answers from the parent links the host sets (<see cref="EntityBase.Parent"/>, System hierarchy).</summary>
    public class HierarchyService : IHierarchyService
    {
        private readonly IEntityStore entityStore;

        public HierarchyService(IEntityStore entityStore)
        {
            this.entityStore = entityStore;
        }

        public IEnumerable<T> GetAncestors<T>(string hierarchy, Guid id) where T : class
        {
            if (hierarchy != StandardHierarchies.System)
            {
                return Enumerable.Empty<T>();
            }

            var ancestors = new List<EntityBase>();
            for (var parent = entityStore.GetEntity<EntityBase>(id).Parent; parent != null; parent = parent.Parent)
            {
                ancestors.Add(parent);
            }

            return ancestors.OfType<T>().ToList();
        }
    }

    public class ExtraDisplayOptionsTimeSeries
    {
        public ScalarTimeSeries TimeSeries { get; set; }

        public string OptionalDisplayName { get; set; }
    }

    public class ExtraDisplayOptionsTimeSeriesCollection
    {
        public Collection<ExtraDisplayOptionsTimeSeries> Series { get; set; } = new Collection<ExtraDisplayOptionsTimeSeries>();
    }
}

namespace FendaVia.Influx.Entities.InletOutlet
{
    public class RectangularGate : Gate
    {
    }
}

namespace FendaVia.Influx.Hierarchies
{
    public static class StandardHierarchies
    {
        public const string System = "System";
    }
}

namespace FendaVia.Influx.Security
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public sealed class GrantAttribute : Attribute
    {
        public GrantAttribute(string permission)
        {
            Permission = permission;
        }

        public string Permission { get; }
    }
}

namespace FendaVia.Influx.Security.Permissions
{
    public static class InfluxHierarchicalPermissions
    {
        public const string GlobalControlManager = "GlobalControlManager";
    }
}

namespace FendaVia.Influx.Core.Model.GlobalControl
{
    public static class GuidIdExtensions
    {
        public static Guid ParseGuidId(this string value, string parameterName)
        {
            if (!Guid.TryParse(value, out var id))
            {
                throw new ArgumentException($"'{value}' is not a valid identifier.", parameterName);
            }

            return id;
        }
    }
}
