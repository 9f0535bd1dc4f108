// Stand-in of the FendaVia Influx host platform (not the real one): entity store, module setup,
// runtime context, scheduling and authorization types that the Global Control module calls.
using FendaVia.Em2s;
using FendaVia.Influx.Entities;
using FendaVia.Influx.Hierarchies;
using Lordetro.Em2s.Application.Authorization;
using Lordetro.Em2s.Application.Configurator;
using Microsoft.Extensions.DependencyInjection;

namespace FendaVia.Em2s.Core.Common.Diagnostics
{
    /// <summary>A task that the host's scheduler triggers.</summary>
    public interface ITriggeredTask
    {
    }
}

namespace FendaVia.Em2s.Hierarchy
{
    public class InfluxSchedulerConfiguration
    {
        public TimeSpan Period { get; set; }
    }
}

namespace FendaVia.Em2s.Hierarchies
{
    public static class AuthorizationCheckerExtensions
    {
        /// <summary>Granted when the permission was granted on the object or on one of its ancestors.</summary>
        public static bool HasPermissionOnAreaChildren(this IAuthorizationChecker checker, IHierarchyService hierarchyService, Guid objectId, string permission)
        {
            return checker.HasPermission(objectId, permission)
                || hierarchyService.GetAncestors<IEntityBase>(StandardHierarchies.System, objectId).Any(a => checker.HasPermission(a.Id, permission));
        }
    }
}

namespace FendaVia.Em2s.BuildingBlocks
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NewtonsoftJsonConventionAttribute : Attribute
    {
    }
}

namespace FendaVia.Em2s.Execution
{
    public interface IEntityStore
    {
        T GetEntity<T>(Guid id) where T : class;
    }

    public class EntityStore : IEntityStore
    {
        private readonly Dictionary<Guid, EntityBase> entities = new Dictionary<Guid, EntityBase>();

        public void Add(params EntityBase[] newEntities)
        {
            foreach (var entity in newEntities)
            {
                entities[entity.Id] = entity;
            }
        }

        public T GetEntity<T>(Guid id) where T : class
        {
            if (!entities.TryGetValue(id, out var entity) || entity is not T result)
            {
                throw new KeyNotFoundException($"No {typeof(T).Name} with id {id}.");
            }

            return result;
        }
    }

    public class ExecutionApplicationModuleSetup
    {
        public ExecutionApplicationModuleSetup(IServiceCollection services)
        {
            Services = services;
        }

        public IServiceCollection Services { get; }
    }

    public interface IExecutionApplicationModuleStartingContext
    {
        T GetService<T>();
    }

    public class ExecutionApplicationModuleStartingContext : IExecutionApplicationModuleStartingContext
    {
        private readonly IServiceProvider services;

        public ExecutionApplicationModuleStartingContext(IServiceProvider services)
        {
            this.services = services;
        }

        public T GetService<T>() => services.GetRequiredService<T>();
    }
}

namespace FendaVia.Em2s.Runtime
{
    public class RuntimeInitializationContext
    {
        public RuntimeFeatures Features { get; } = new RuntimeFeatures();
    }

    public class RuntimeFeatures
    {
        public ConfiguratorOptions ConfiguratorOptions { get; } = new ConfiguratorOptions();
    }
}

namespace Lordetro.Em2s.Application.Authorization
{
    public interface IAuthorizationChecker
    {
        bool HasPermission(Guid objectId, string permission);
    }

    /// <summary>Holds the permissions granted on objects (a host setting).</summary>
    public class AuthorizationChecker : IAuthorizationChecker
    {
        private readonly HashSet<(Guid, string)> grants = new HashSet<(Guid, string)>();

        public void Grant(Guid objectId, string permission) => grants.Add((objectId, permission));

        public bool HasPermission(Guid objectId, string permission) => grants.Contains((objectId, permission));
    }
}
