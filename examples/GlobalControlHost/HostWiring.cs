// The host's part of loading the Global Control module: its services and the module's lifecycle.
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Runtime;
using FendaVia.Influx.Em2sExtensions.Hierarchies;
using FendaVia.Influx.Entities;
using FendaVia.Influx.Execution;
using Lordetro.Em2s.Application.Authorization;

namespace FendaVia.Influx.GlobalControl.Host;

public static class HostWiring
{
    /// <summary>Registers the host services over <paramref name="plant"/>, then runs the module's Setup, OnConfigureMvc and OnInitialize.</summary>
    public static GlobalControlModule LoadModule(IServiceCollection services, Plant plant)
    {
        services.AddSingleton<IEntityStore>(plant.Store);
        services.AddSingleton<IHierarchyService>(plant.Hierarchy);
        services.AddSingleton<IAuthorizationChecker>(plant.Authorization);
        services.AddSingleton<IComputeDispatcherFactory>(plant.Dispatchers);
        services.AddSingleton<IHierarchyGroupProvider, HierarchyGroupProvider>();

        var module = new GlobalControlModule();
        module.Setup(new ExecutionApplicationModuleSetup(services));
        module.ConfigureMvc(services.AddControllers());
        module.Initialize(new RuntimeInitializationContext());
        return module;
    }

    /// <summary>The module's Starting, once the services are built.</summary>
    public static void Start(GlobalControlModule module, IServiceProvider services)
        => module.Starting(new ExecutionApplicationModuleStartingContext(services));
}
