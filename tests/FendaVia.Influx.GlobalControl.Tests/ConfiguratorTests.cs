/*
 * Checks that the global control form builder and tree builder each register the expected form
 * layout and configuration tree structure. Each builder is run once against a fresh metadata or
 * tree service. The tests only inspect what Configure leaves in that service, so the order in
 * which fields, groups and child types are registered is part of what they assert.
 */
using FendaVia.Influx.Entities;
using Lordetro.Em2s.Configuration.Services;
using Lordetro.Em2s.Configuration.Services.ConfigurationTree;
using Xunit;

namespace FendaVia.Influx.GlobalControl.Tests;

/// <summary>The host configurator calls the registered form and tree builders.</summary>
public class ConfiguratorTests
{
    [Fact]
    public void FormBuilderDeclaresTheFieldsAndGroupsOfEachType()
    {
        var forms = new FormMetadataService();

        new GlobalControlConfigurationFormBuilder().Configure(forms);

        // The gate regulator form hides all fields by default, so only declared fields appear.
        // Take(3) checks just the first three ungrouped fields, in declaration order, and leaves
        // any later ungrouped fields unchecked.
        var gate = forms.Types[typeof(GateRegulator)];
        Assert.Equal(AllFieldsBehavior.Hide, gate.AllFieldsBehavior);
        Assert.Equal(new[] { "Gate", "StaticSettings", "ControlOperatingModeTimeSeries" }, gate.Fields.Where(f => f.Group == null).Select(f => f.Name).Take(3));
        Assert.Equal(new[] { "Series", "Computed Series" }, gate.Groups.Select(g => g.Name));
        Assert.Equal(new[] { "OperatingModeTimeSeries", "SetPointSequenceNumberTimeSeries" }, gate.Fields.Where(f => f.Group == "Computed Series").Select(f => f.Name));
        Assert.Contains(forms.Types[typeof(PumpGroupRegulator)].Fields, f => f.Name == "SystemAvailableTimeSeries" && f.Group == "Computed Series");
        // A field can be declared yet hidden: the hydraulic stage series is registered on the
        // state form with Visible set to false.
        Assert.Contains(forms.Types[typeof(GlobalControlState)].Fields, f => f.Name == "HydraulicStageTimeSeries" && !f.Visible);
        Assert.Equal(AllFieldsBehavior.Show, forms.Types[typeof(ManagementStrategies)].AllFieldsBehavior);
        // Comparing (name, required) tuples checks both the order and the Required flag, so
        // reordering these fields or making ConditionalTimeSeries required fails here.
        Assert.Equal(new[] { ("Regulator", true), ("Name", true), ("ConditionalTimeSeries", false) }, forms.Types[typeof(DataEditRegulatorItem)].Fields.Select(f => (f.Name, f.Required)));
        Assert.False(forms.Types[typeof(OptimizationModelDomainPriority)].TableModeInArray);
        // The collection system type is registered on the form service with an empty field list.
        Assert.Empty(forms.Types[typeof(CollectionSystem)].Fields);
    }

    [Fact]
    public void TreeBuilderAddsTheGlobalControlContainerUnderModelsAndTheChildTypesOfEachType()
    {
        var tree = new ConfigurationTreeService();

        new GlobalControlConfigurationTreeBuilder().Configure(tree);

        // The container must be the last node added, and its parent must be the first node already
        // in the tree, the one the test name calls Models.
        var container = Assert.IsType<EntityContainerNode>(tree.Nodes.Last());
        Assert.Equal(tree.Nodes[0].Id, container.ParentId);
        Assert.Equal("Global Control", container.Name);
        Assert.Equal("Global Control", container.DisplayName.Value);
        Assert.Equal(new[] { typeof(OptimizationModel), typeof(GlobalControlModel) }, container.EntityTypes);
        Assert.False(container.HierarchicalMode);
        // Child type lists are compared in order, so the tree offers child types in the order they
        // were registered.
        Assert.Equal(new[] { typeof(GlobalControlState), typeof(GateRegulator), typeof(PumpGroupRegulator), typeof(CollectionSystem) }, tree.ChildTypes[typeof(Folder)]);
        Assert.Equal(new[] { typeof(Folder) }, tree.ChildTypes[typeof(CollectionSystem)]);
        Assert.Equal(new[] { typeof(GateRegulatorStaticSettings) }, tree.ChildTypes[typeof(GateRegulator)]);
        Assert.Equal(new[] { typeof(PumpGroupRegulator) }, tree.ChildTypes[typeof(PumpingStation)]);
        Assert.Equal(new[] { typeof(GateRegulator) }, tree.ChildTypes[typeof(Gate)]);
    }
}
