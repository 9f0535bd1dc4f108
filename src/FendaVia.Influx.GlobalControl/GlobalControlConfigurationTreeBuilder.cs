/*
 * Builds the global-control part of the configurator tree. Configure first adds one container node
 * for GlobalControlModel entities under the models node. It then declares, through
 * HierarchyForType, which entity types may appear as children of which parents. The hierarchy
 * calls only grant parent-child placements and do not depend on one another's order.
 * GlobalControlModule registers this builder with the configurator.
 */
using FendaVia.Em2s;
using Lordetro.Em2s.Configuration.Services.ConfigurationTree;
using FendaVia.Influx.Entities;
using System.Diagnostics.CodeAnalysis;
using static FendaVia.Influx.Configuration.ConfigurationTreeBuilderExtensions;

namespace FendaVia.Influx.GlobalControl;

[ExcludeFromCodeCoverage]
#pragma warning disable CA1812 // Avoid uninstantiated internal classes
public class GlobalControlConfigurationTreeBuilder : Lordetro.Em2s.Configuration.Services.IConfigurationTreeServiceBuilder
#pragma warning restore CA1812 // Avoid uninstantiated internal classes
{
    public void Configure(Lordetro.Em2s.Configuration.Services.ConfigurationTree.IConfigurationTreeService treeService)
    {
        // The argument check runs before GetModelsNode dereferences treeService.
        ValidationHelper.IsNotNull(treeService, null);

        NodeContainerNode modelsNode = treeService.GetModelsNode();

        // The container is created for OptimizationModel but narrowed to the GlobalControlModel
        // entity type, with hierarchical mode off. Its display name is a localizable resource
        // reference, while Name takes the string the resource returns at build time.
        var globalControlContainerNode = EntityContainerNode.Create<OptimizationModel>().WithEntityType(typeof(GlobalControlModel)).WithHierarchicalMode(false)
                                                            .WithDisplayName(LocalizableString.FromResource(() => EntitiesResources.GlobalControl))
                                                            .WithName(EntitiesResources.GlobalControl)
                                                            .Build();

        // The container's parent is the models node's Id, so it sits directly under the models
        // node.
        treeService.AddNode(globalControlContainerNode, modelsNode.Id);

        // Folders may hold global-control state, both regulator kinds and collection systems.
        treeService.HierarchyForType<Folder>()
                   .AddChildInHierarchy(typeof(GlobalControlState))
                   .AddChildInHierarchy(typeof(GateRegulator))
                   .AddChildInHierarchy(typeof(PumpGroupRegulator))
                   .AddChildInHierarchy(typeof(CollectionSystem));

        // Each regulator kind gets its own static-settings child, and each settings type can hold
        // scalar time series with an initial value (see the two lines that follow).
        treeService.HierarchyForType<GateRegulator>().AddChildInHierarchy(typeof(GateRegulatorStaticSettings));
        treeService.HierarchyForType<PumpGroupRegulator>().AddChildInHierarchy(typeof(PumpGroupRegulatorStaticSettings));

        treeService.HierarchyForType<GateRegulatorStaticSettings>().AddChildInHierarchy(typeof(ScalarTimeSeriesWithInitialValue));
        treeService.HierarchyForType<PumpGroupRegulatorStaticSettings>().AddChildInHierarchy(typeof(ScalarTimeSeriesWithInitialValue));

        // Regulators can also sit under the equipment they act on: pump group regulators under
        // pump groups and pumping stations, gate regulators under gates. Collection systems may
        // contain folders, so folders and collection systems can nest inside each other.
        treeService.HierarchyForType<PumpGroup>().AddChildInHierarchy(typeof(PumpGroupRegulator));
        treeService.HierarchyForType<Gate>().AddChildInHierarchy(typeof(GateRegulator));
        treeService.HierarchyForType<CollectionSystem>().AddChildInHierarchy<Folder>();
        treeService.HierarchyForType<PumpingStation>().AddChildInHierarchy(typeof(PumpGroupRegulator));
    }
}
