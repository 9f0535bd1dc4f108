// Stand-in of the FendaVia Influx host platform (not the real one): module lifecycle, service and
// configurator registrations that the Global Control module calls; the host reaches the protected
// hooks through the public entry methods.
using System.Globalization;
using System.Reflection;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Configuration.Services;
using Lordetro.Em2s.Configuration.Services.ConfigurationTree;
using Microsoft.Extensions.DependencyInjection;

namespace FendaVia.Influx.Module
{
    public abstract class InfluxModule
    {
        public virtual void Setup(ExecutionApplicationModuleSetup setup)
        {
        }

        public virtual void Starting(IExecutionApplicationModuleStartingContext context)
        {
        }

        /// <summary>Host entry: the MVC application is being configured.</summary>
        public void ConfigureMvc(IMvcBuilder builder) => OnConfigureMvc(builder);

        /// <summary>Host entry: the runtime is being initialized.</summary>
        public void Initialize(RuntimeInitializationContext context) => OnInitialize(context);

        protected virtual void OnConfigureMvc(IMvcBuilder builder)
        {
        }

        protected virtual void OnInitialize(RuntimeInitializationContext context)
        {
        }
    }

    public class InfluxCoreModule : InfluxModule
    {
    }

    public static class ModuleRegistrationMediator
    {
        private static readonly HashSet<string> ClientModules = new HashSet<string>();

        public static IReadOnlyCollection<string> ClientModuleNames
        {
            get
            {
                lock (ClientModules)
                {
                    return ClientModules.ToList();
                }
            }
        }

        public static void RegisterClientModuleName(string name)
        {
            lock (ClientModules)
            {
                ClientModules.Add(name);
            }
        }
    }
}

namespace FendaVia.Influx.Solver
{
    public static class ExecutionApplicationModuleSetupExtensions
    {
        public static void RegisterEntityStoreService<TInterface, TImplementation>(this ExecutionApplicationModuleSetup setup)
            where TInterface : class
            where TImplementation : class, TInterface
            => setup.Services.AddSingleton<TInterface, TImplementation>();
    }
}

namespace FendaVia.Influx.Configuration
{
    public static class ConfigurationTreeBuilderExtensions
    {
        public const string ModelsNodeName = "Models";

        public static NodeContainerNode GetModelsNode(this IConfigurationTreeService treeService)
            => treeService.Nodes.OfType<NodeContainerNode>().Single(n => n.Name == ModelsNodeName);

        public static void RegisterConfiguratorTreeBuilder<T>(this ConfiguratorOptions options)
            where T : IConfigurationTreeServiceBuilder
            => options.TreeBuilders.Add(typeof(T));
    }
}

namespace FendaVia.Influx.Em2sExtensions.EntityAttachedProperties
{
    public static class AttachedPropertyRegistrationExtensions
    {
        public static void RegisterAttachedProperty<TOwner, TProperty>(this ConfiguratorOptions options)
            => options.AttachedProperties.Add((typeof(TOwner), typeof(TProperty)));
    }
}

namespace FendaVia.Influx.Em2sExtensions.FormVisitors
{
    public static class ObjectRegistrationExtensions
    {
        public static void RegisterObject<T>(this ConfiguratorOptions options) => options.Objects.Add(typeof(T));
    }
}

namespace FendaVia.Influx.Em2sExtensions.Hierarchies
{
    public interface IHierarchyGroupProvider
    {
        void RegisterGroup(LocalizableString name, Type entityType);
    }

    public class HierarchyGroupProvider : IHierarchyGroupProvider
    {
        public List<(LocalizableString Name, Type EntityType)> Groups { get; } = new List<(LocalizableString, Type)>();

        public void RegisterGroup(LocalizableString name, Type entityType) => Groups.Add((name, entityType));
    }
}

namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(Type moduleType)
        {
            ModuleType = moduleType;
        }

        public Type ModuleType { get; }
    }
}

namespace Lordetro.Em2s.Application.Entities
{
    public class EntityTagsAttachedProperty
    {
    }

    public static class StringFormatExtensions
    {
        public static string FormatCurrentCulture(this string format, params object[] args) => string.Format(CultureInfo.CurrentCulture, format, args);
    }
}

namespace Lordetro.Em2s.Application.Configurator
{
    /// <summary>Records what a module registers in the configurator.</summary>
    public class ConfiguratorOptions
    {
        public List<Type> Entities { get; } = new List<Type>();

        public List<Type> Objects { get; } = new List<Type>();

        public List<(Type Owner, Type Property)> AttachedProperties { get; } = new List<(Type, Type)>();

        public List<Type> TreeBuilders { get; } = new List<Type>();

        public List<Type> FormBuilders { get; } = new List<Type>();

        public void RegisterObjectEntitiesFromAssembly(Assembly assembly)
            => Entities.AddRange(assembly.GetTypes().Where(t => !t.IsAbstract && typeof(FendaVia.Influx.InfluxEntity).IsAssignableFrom(t)));
    }

    public static class ConfiguratorFeatureExtensions
    {
        public static void Configurator(this RuntimeFeatures features, Action<ConfiguratorOptions> configure) => configure(features.ConfiguratorOptions);
    }
}

namespace Lordetro.Em2s.Application.Configurator.Forms
{
    public static class FormMetadataBuilderRegistrationExtensions
    {
        public static void RegisterConfiguratorFormMetadataBuilder<T>(this ConfiguratorOptions options)
            where T : IFormMetadataBuilder
            => options.FormBuilders.Add(typeof(T));
    }
}
