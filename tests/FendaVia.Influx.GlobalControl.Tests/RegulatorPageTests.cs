/*
 * Tests that composing a regulator's web page yields the expected sections, controller widget and
 * chart groups. Each test builds a fresh plant with Plant.Create, calls ComposeClientEntityDetails
 * with a context built on the plant hierarchy, and then takes the sections apart. The Controller
 * helper expects a section whose content is a StackPanel holding the widget in its first panel and
 * the chart in its second, and its casts throw on any other layout.
 */
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Client;
using FendaVia.Influx.Entities;
using FendaVia.Influx.GlobalControl.Host;
using Xunit;

namespace FendaVia.Influx.GlobalControl.Tests;

/// <summary>The host composes a regulator's page of the web client.</summary>
public class RegulatorPageTests
{
    [Fact]
    public void GateRegulatorUnderACollectionSystemHasControllerEquipmentAndControlTabs()
    {
        var plant = Plant.Create();
        var regulator = plant.Gate;
        // With a flow setting series on the gate, the controller chart is expected to gain a
        // "Flow" group.
        regulator.StaticSettings.ControlFlowTimeSeries = Plant.Series("G1 flow setting");
        var rain = Plant.Series("Rain gauge");
        rain.Quantity = "Rain";
        // A rain series attached as an extra display option is expected to add a fourth chart
        // group, named after its quantity "Rain", whose single series takes the series name as its
        // legend.
        regulator.SetAttachedProperty(new ExtraDisplayOptionsTimeSeriesCollection { Series = { new ExtraDisplayOptionsTimeSeries { TimeSeries = rain } } });

        var details = regulator.ComposeClientEntityDetails(new ClientCompositionContext(plant.Hierarchy));

        // The gate keeps the parent Plant.Create gave it, so it sits under a collection system;
        // Control comes first, and the equipment section carries the gate type in brackets.
        Assert.Equal(new[] { "Control", "Controller", "[Gate] Gate G1" }, details.Sections.Select(s => s.Name));
        var (widget, chart) = Controller(details.Sections[1]);
        Assert.Equal(regulator.OperatingModeTimeSeries.Id, widget.OperatingModeTimeSeries.TimeSeriesId);
        Assert.Equal(regulator.FaultTimeSeries.Id, widget.FaultTimeSeries.TimeSeriesId);
        Assert.Equal(new[] { "Position", "Flow", "Operating Mode Operating Mode", "Rain" }, chart.Groups.Select(g => g.Name));
        Assert.Equal("Rain gauge", chart.Groups[3].Series.Single().LegendStyleFormat);
        // The Position group holds, in this order, the measured gate position, the controller's
        // percent series and the static setting percent series.
        Assert.Equal(new ITimeSeriesBase[] { regulator.Gate.GatePositionTimeSeries, regulator.ControlPositionPercentTimeSeries, regulator.StaticSettings.ControlPositionPercentTimeSeries }, chart.Groups[0].Series.Select(s => s.TimeSeries));
        Assert.Equal(new[] { "Flow", "Upstream Level", "Downstream Level", "Position" }, ((Chart)details.Sections[2].Content).Groups.Select(g => g.Name));
        // The Control section uses the same two-panel layout, with its chart in the second panel.
        var controlChart = (Chart)((StackPanel)details.Sections[0].Content).Panels[1].Content;
        Assert.Equal(new[] { "System", "Operating Mode Operating Mode" }, controlChart.Groups.Select(g => g.Name));
    }

    [Fact]
    public void PumpGroupRegulatorOutsideACollectionSystemHasNoControlTab()
    {
        var plant = Plant.Create();
        var regulator = plant.PumpGroup;
        // Clearing the parent puts the regulator outside any collection system, so the Control
        // section is expected to disappear and Controller becomes the first section.
        regulator.Parent = null;

        var details = regulator.ComposeClientEntityDetails(new ClientCompositionContext(plant.Hierarchy));

        Assert.Equal(new[] { "Controller", "Pump group P1" }, details.Sections.Select(s => s.Name));
        var (widget, chart) = Controller(details.Sections[0]);
        Assert.Equal(regulator.PlcOperatingModeTimeSeries.Id, widget.PlcOperatingModeTimeSeries.TimeSeriesId);
        // A pump group fills the PLC operating mode reference, and the plain operating mode
        // reference stays null.
        Assert.Null(widget.OperatingModeTimeSeries);
        Assert.Equal(new[] { "Pumping Scale", "Operating Mode Operating Mode" }, chart.Groups.Select(g => g.Name));
        Assert.Equal(3, ((Chart)details.Sections[1].Content).Groups.Count);
    }

    private static (GlobalControlWidget, Chart) Controller(EntityDetailsSection section)
    {
        var panels = ((StackPanel)section.Content).Panels;
        return ((GlobalControlWidget)panels[0].Content, (Chart)panels[1].Content);
    }
}
