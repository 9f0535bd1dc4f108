/*
 * Walks GlobalControlModule through the host lifecycle in order: Setup, MVC configuration, runtime
 * Initialize, then Starting with the built provider. Setup runs on a service collection that
 * already holds the dispatcher and hierarchy group services. The test then checks what each step
 * registered: the state manager service, the client module name, the configurator entities,
 * objects, attached properties and builders, one hierarchy group and the controller. The provider
 * is built after Setup and ConfigureMvc, so it contains what they added.
 */
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Runtime;
using FendaVia.Influx.Em2sExtensions.Hierarchies;
using FendaVia.Influx.Entities;
using FendaVia.Influx.Execution;
using FendaVia.Influx.GlobalControl.Execution;
using FendaVia.Influx.Module;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace FendaVia.Influx.GlobalControl.Tests;

public class ModuleStartTests
{
    [Fact]
    public void HostLifecycleRegistersManagerConfiguratorHierarchyGroupAndController()
    {
        var module = new GlobalControlModule();
        var services = new ServiceCollection();
        services.AddSingleton<IComputeDispatcherFactory, ComputeDispatcherFactory>();
        // Registered as the concrete HierarchyGroupProvider, so its Groups can be read back after
        // Starting.
        services.AddSingleton<IHierarchyGroupProvider, HierarchyGroupProvider>();
        var runtime = new RuntimeInitializationContext();

        module.Setup(new ExecutionApplicationModuleSetup(services));
        var mvc = services.AddControllers();
        module.ConfigureMvc(mvc);
        module.Initialize(runtime);
        var provider = services.BuildServiceProvider();
        module.Starting(new ExecutionApplicationModuleStartingContext(provider));

        Assert.IsType<GlobalControlStateManager>(provider.GetRequiredService<IGlobalControlStateManager>());
        // ModuleRegistrationMediator is read through its type, so the name registered by Starting
        // stays visible outside this module instance.
        Assert.Contains(nameof(GlobalControlModule), ModuleRegistrationMediator.ClientModuleNames);

        var options = runtime.Features.ConfiguratorOptions;
        Assert.Contains(typeof(GlobalControlModel), options.Entities);
        Assert.Contains(typeof(GateRegulator), options.Entities);
        Assert.Contains(typeof(DataEditRegulatorItem), options.Objects);
        Assert.Contains(typeof(GlobalControlModelOptimization), options.Objects);
        Assert.Contains((typeof(Regulator), typeof(ExtraDisplayOptionsTimeSeriesCollection)), options.AttachedProperties);
        Assert.Equal(new[] { typeof(GlobalControlConfigurationTreeBuilder) }, options.TreeBuilders);
        Assert.Equal(new[] { typeof(GlobalControlConfigurationFormBuilder) }, options.FormBuilders);

        // Starting adds exactly one hierarchy group, and it is for the global control model.
        var group = Assert.Single(((HierarchyGroupProvider)provider.GetRequiredService<IHierarchyGroupProvider>()).Groups);
        Assert.Equal(typeof(GlobalControlModel), group.EntityType);
        Assert.Equal("Global Control Model", group.Name.Value);

        var controllers = new ControllerFeature();
        // Controllers are found in the application parts that ConfigureMvc added to the MVC
        // builder.
        mvc.PartManager.PopulateFeature(controllers);
        Assert.Contains(typeof(GlobalControlController), controllers.Controllers.Select(c => c.AsType()));
    }
}
