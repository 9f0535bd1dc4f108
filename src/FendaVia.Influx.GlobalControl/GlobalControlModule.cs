/*
 * Adds the global-control feature to the host as a module that depends on InfluxCoreModule. Setup
 * registers the state-manager service and the client module name. Starting registers a hierarchy
 * group for GlobalControlModel. OnConfigureMvc exposes the controllers in this assembly, and
 * OnInitialize registers configurator objects, attached properties, and the tree and form
 * builders. Setup, Starting and OnInitialize call their base implementation before adding their
 * own registrations.
 */
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Runtime;
using FendaVia.Influx.Configuration;
using FendaVia.Influx.Em2sExtensions.EntityAttachedProperties;
using FendaVia.Influx.Em2sExtensions.FormVisitors;
using FendaVia.Influx.Em2sExtensions.Hierarchies;
using FendaVia.Influx.Entities;
using FendaVia.Influx.GlobalControl.Execution;
using FendaVia.Influx.Module;
using FendaVia.Influx.Solver;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Application.Configurator.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace FendaVia.Influx.GlobalControl;

[ModuleDependency(typeof(InfluxCoreModule))]
[ExcludeFromCodeCoverage]
#pragma warning disable CA1707 // Les identificateurs ne doivent pas contenir de trous de soulignement
public class GlobalControlModule : InfluxModule
#pragma warning restore CA1707 // Les identificateurs ne doivent pas contenir de trous de soulignement
{
    public override void Setup(ExecutionApplicationModuleSetup setup)
    {
        // The base InfluxModule setup runs first, and the global-control registrations are added
        // on top of it.
        base.Setup(setup);

        // IGlobalControlStateManager is registered with GlobalControlStateManager as its
        // implementation, through the entity store service registration.
        setup.RegisterEntityStoreService<IGlobalControlStateManager, GlobalControlStateManager>();

        // nameof keeps the registered client module name in step with the class name.
        ModuleRegistrationMediator.RegisterClientModuleName(nameof(GlobalControlModule));
    }

    public override void Starting(IExecutionApplicationModuleStartingContext context)
    {
        base.Starting(context);

        // The group label is passed as a resource type plus key rather than as an already resolved
        // string, and the group covers GlobalControlModel.
        context.GetService<IHierarchyGroupProvider>()
               .RegisterGroup(LocalizableString.FromResource(typeof(EntitiesResources), nameof(EntitiesResources.GlobalControlModel)),
                              typeof(GlobalControlModel));
    }

    protected override void OnConfigureMvc(IMvcBuilder builder)
    {
        // Adds the assembly that contains GlobalControlController as an MVC application part, so
        // the controllers in it are discovered.
        builder.AddApplicationPart(typeof(GlobalControlController).Assembly);
    }

    protected override void OnInitialize(RuntimeInitializationContext context)
    {
        base.OnInitialize(context);

        context.Features.Configurator(options =>
                                      {
                                          // Scans this module's assembly for object entities; the
                                          // RegisterObject calls below name further types one by
                                          // one.
                                          options.RegisterObjectEntitiesFromAssembly(GetType().Assembly);

                                          options.RegisterObject<GlobalControlModelGateSetting>();
                                          options.RegisterObject<GlobalControlModelPumpGroupSetting>();
                                          options.RegisterObject<GlobalControlModelOptimization>();
                                          options.RegisterObject<OptimizationModelContent>();
                                          options.RegisterObject<OptimizationModelDomainPriority>();
                                          options.RegisterObject<OptimizationModelDomain>();
                                          options.RegisterObject<OptimizationModelFinalOutput>();
                                          options.RegisterObject<OptimizationModelRegulator>();
                                          options.RegisterObject<ManagementStrategies>();
                                          options.RegisterObject<GateRegulatorStaticSettings>();
                                          options.RegisterObject<DataEditRegulatorItem>();

                                          // Both attached properties target Regulator: extra
                                          // display options for time series, and entity tags.
                                          options.RegisterAttachedProperty<Regulator, ExtraDisplayOptionsTimeSeriesCollection>();

                                          options.RegisterAttachedProperty<Regulator, Lordetro.Em2s.Application.Entities.EntityTagsAttachedProperty>();

                                          // Plugs GlobalControlConfigurationTreeBuilder and the
                                          // form metadata builder into the configurator.
                                          options.RegisterConfiguratorTreeBuilder<GlobalControlConfigurationTreeBuilder>();

                                          options.RegisterConfiguratorFormMetadataBuilder<GlobalControlConfigurationFormBuilder>();
                                      });
    }
}
