/*
 * Checks the host-side helpers that link a regulator's control series to operating modes. These
 * are the data-edit item that exposes a regulator's setpoint series for editing, the parsers
 * between mode enums and their numeric codes, and the regulators' own lookups from a series to its
 * mode code. The gate codes seen here are 102, 103 and 104 for downstream level, upstream level
 * and flow. The pump group codes are 111, 113 and 114 for pumping scale, upstream level and flow.
 */
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.GlobalControl.Host;
using FendaVia.Influx.TimeSeries;
using Xunit;

namespace FendaVia.Influx.GlobalControl.Tests;

/// <summary>The host's data-edit form item of a regulator and the operating-mode conversions.</summary>
public class RegulatorModeAndDataEditTests
{
    [Fact]
    public void DataEditItemDescribesItsRegulatorItsSeriesAndTheModeAnEditedSeriesImpacts()
    {
        var plant = Plant.Create();
        var regulator = plant.Gate;
        regulator.Description = "Main gate";
        var item = new DataEditRegulatorItem { Regulator = regulator };

        Assert.Equal("Gate regulator G1", item.GetName());
        Assert.Equal("Main gate", item.GetDescription());
        // The path starts at the collection system above the regulator in the sample plant.
        Assert.Equal("Collection system/Gate regulator G1", item.GetEntityPath());
        var setpoints = new[] { regulator.ControlDownstreamWaterLevelTimeSeries, regulator.ControlUpstreamWaterLevelTimeSeries, regulator.ControlFlowTimeSeries, regulator.ControlPositionPercentTimeSeries };
        // The editable series are the four control setpoints, in this order.
        Assert.Equal(setpoints, item.GetTimeSeries());
        // Copying adds the operating mode series after the four setpoints, so a copied edit
        // carries its mode with it.
        Assert.Equal(setpoints.Append(regulator.ControlOperatingModeTimeSeries), item.GetTimeSeriesToCopy());
        // Editing the flow setpoint means the mode series must be set to 104, the gate's flow
        // mode. A null series affects nothing.
        Assert.Equal((regulator.ControlOperatingModeTimeSeries, 104), Assert.Single(item.GetImpactedTimeSeriesAndValues(regulator.ControlFlowTimeSeries)));
        Assert.Empty(item.GetImpactedTimeSeriesAndValues(null));

        item.Name = "Edited gate";
        // Setting Name replaces the generated "Gate regulator G1" name.
        Assert.Equal("Edited gate", item.GetName());
        // An item without a regulator has no series to edit.
        Assert.Empty(new DataEditRegulatorItem().GetTimeSeries());
    }

    [Fact]
    public void ParsersConvertModesBothWaysAndANullOrMissingSampleToNone()
    {
        Assert.Equal(104, GateRegulatorOperatingModeParser.ToInt(GateRegulatorOperatingMode.ControlFlow));
        Assert.Equal(GateRegulatorOperatingMode.ControlUpstreamWaterLevel, GateRegulatorOperatingModeParser.ToOperatingMode(103));
        Assert.Equal(GateRegulatorOperatingMode.ControlDownstreamWaterLevel, GateRegulatorOperatingModeParser.ToOperatingMode(new DataSample<double>(DateTime.UtcNow, 102)));
        // A null sample and a missing sample both give None rather than failing.
        Assert.Equal(GateRegulatorOperatingMode.None, GateRegulatorOperatingModeParser.ToOperatingMode((DataSample<double>)null));
        Assert.Equal(GateRegulatorOperatingMode.None, GateRegulatorOperatingModeParser.ToOperatingMode(InfluxDataSampleHelper.CreateMissing<double>(DateTime.UtcNow)));

        Assert.Equal(111, PumpGroupRegulatorOperatingModeParser.ToInt(PumpGroupRegulatorOperatingMode.ControlPumpingScale));
        Assert.Equal(PumpGroupRegulatorOperatingMode.ControlFlow, PumpGroupRegulatorOperatingModeParser.ToOperatingMode(114));
        Assert.Equal(PumpGroupRegulatorOperatingMode.ControlUpstreamWaterLevel, PumpGroupRegulatorOperatingModeParser.ToOperatingMode(new DataSample<double>(DateTime.UtcNow, 113)));
        Assert.Equal(PumpGroupRegulatorOperatingMode.None, PumpGroupRegulatorOperatingModeParser.ToOperatingMode((DataSample<double>)null));
        Assert.Equal(PumpGroupRegulatorOperatingMode.None, PumpGroupRegulatorOperatingModeParser.ToOperatingMode(InfluxDataSampleHelper.CreateMissing<double>(DateTime.UtcNow)));
    }

    [Fact]
    public void RegulatorGivesTheModeOfItsControlSeriesAndNoneForAnyOtherSeries()
    {
        var gate = new GateRegulator();
        var pumps = new PumpGroupRegulator();

        // Each control setpoint series maps to its own mode code, in the order the regulator lists
        // them.
        Assert.Equal(new[] { 102, 103, 104, 101 }, gate.GetControlSetPointTimeSeries().Select(gate.GetModeValueFromTimeSeries));
        Assert.Equal(new[] { 112, 114, 113, 111 }, pumps.GetControlSetPointTimeSeries().Select(pumps.GetModeValueFromTimeSeries));
        // A series belonging to another regulator, or null, gives 0 rather than an error.
        Assert.Equal(0, gate.GetModeValueFromTimeSeries(pumps.ControlFlowTimeSeries));
        Assert.Equal(0, gate.GetModeValueFromTimeSeries(null));
        Assert.Equal(0, pumps.GetModeValueFromTimeSeries(gate.ControlOperatingModeTimeSeries));
        Assert.True(gate.TryGetControlTimeSeriesById(gate.ControlPositionPercentTimeSeries.Id, out var position));
        Assert.Same(gate.ControlPositionPercentTimeSeries, position);
        // Lookup by id finds only the regulator's own control series.
        Assert.False(pumps.TryGetControlTimeSeriesById(gate.ControlFlowTimeSeries.Id, out _));
    }
}
