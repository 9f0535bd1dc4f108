/*
 * Exercises the save hook and validation of the global control entities. Saving fills in the
 * series an entity creates for itself. Validation, read through the Errors helper, reports missing
 * required references, missing or duplicated strategies, and errors in nested settings. Error
 * lists are compared as ordered arrays, so the order in which validation visits properties and
 * nested objects is part of the contract. One static save context is shared by every save in the
 * class.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.ComputeMethods.Calculator;
using FendaVia.Influx.Entities;
using FendaVia.Influx.GlobalControl.Host;
using FendaVia.Influx.TimeSeries;
using Xunit;

namespace FendaVia.Influx.GlobalControl.Tests;

/// <summary>The host saves and validates entities.</summary>
public class EntitySaveAndValidationTests
{
    private static readonly InfluxEntitySaveChangesContext SaveContext = new InfluxEntitySaveChangesContext();

    [Fact]
    public void SavingAStateCreatesItsManualSeriesAndValidationReportsMissingAndDuplicatedStrategies()
    {
        var state = new GlobalControlState { Name = "S" };
        // Before saving, each empty required series is reported as "<Name>: <property> is
        // required.", followed by the error for the empty strategy list.
        Assert.Equal(new[] { "S: ActiveStrategy is required.", "S: PurposedStrategy is required.", "S: RequestedStrategy is required.", "S: SystemOnOffTimeSeries is required.", "S: AutomaticSwitchTimeSeries is required.", "No strategy is defined" }, Errors(state));

        // Saving gives each of the five strategy and switch series a manual scalar source. That
        // clears their required-property errors and leaves only the strategy error.
        state.SaveInfluxEntity(SaveContext);

        Assert.All(new[] { state.ActiveStrategy, state.PurposedStrategy, state.RequestedStrategy, state.SystemOnOffTimeSeries, state.AutomaticSwitchTimeSeries }, s => Assert.IsType<ManualScalarDataSource>(s.Source));
        Assert.Equal(new[] { "No strategy is defined" }, Errors(state));

        state.AvailableStrategies.Add(new ManagementStrategies(1, "A", ""));
        state.AvailableStrategies.Add(new ManagementStrategies(2, "B", ""));
        // Code 1 is used by both A and C, so validation reports a reused code even though the
        // names differ. Once any strategy exists, "No strategy is defined" is no longer reported.
        state.AvailableStrategies.Add(new ManagementStrategies(1, "C", ""));
        Assert.Equal(new[] { "The strategy code is already used" }, Errors(state));
    }

    [Fact]
    public void SavingRegulatorsCreatesTheirSequenceAndScaleSeriesAndComputesTheModeFromThePlc()
    {
        var plc = Plant.Series("PLC mode", 101);
        var gate = new GateRegulator { PlcOperatingModeTimeSeries = plc };
        // Setting the scale series to null explicitly checks that saving recreates it under its
        // default name.
        var pumps = new PumpGroupRegulator { ControlPumpingScaleTimeSeries = null };
        var pumpsWithoutPlc = new PumpGroupRegulator();

        gate.SaveInfluxEntity(SaveContext);
        pumps.SaveInfluxEntity(SaveContext);
        pumpsWithoutPlc.SaveInfluxEntity(SaveContext);

        Assert.Equal("Setpoints Sequence Number", gate.SetPointSequenceNumberTimeSeries.Name);
        Assert.IsType<ModelScalarDataSource>(gate.SetPointSequenceNumberTimeSeries.Source);
        // The computed mode is an instant expression "x" whose only input is the PLC series
        // itself, so the mode follows the PLC value.
        var calculator = Assert.IsType<InstantMathematicalExpressionCalculator>(gate.OperatingModeTimeSeries.ComputeMethod);
        Assert.Equal("x", calculator.Expression);
        Assert.Same(plc, calculator.Inputs["x"]);
        Assert.NotNull(pumps.SetPointSequenceNumberTimeSeries);
        Assert.Equal("Pumping Scale Time Series", pumps.ControlPumpingScaleTimeSeries.Name);
        // A pump group saved without a PLC mode series gets no computed mode series at all.
        Assert.Null(pumpsWithoutPlc.OperatingModeTimeSeries);
    }

    [Fact]
    public void ValidationReportsMissingReferencesOfEntitiesAndOfTheirNestedSettings()
    {
        // An unnamed entity is reported by its type name. The seven errors appear in the order the
        // regulator's required properties are checked.
        Assert.Equal(new[] { "GateRegulator: PlcOperatingModeTimeSeries is required.", "GateRegulator: OperatingModeTimeSeries is required.", "GateRegulator: AutomaticControlEnabled is required.", "GateRegulator: FaultTimeSeries is required.", "GateRegulator: SetPointSequenceNumberTimeSeries is required.", "GateRegulator: Gate is required.", "GateRegulator: StaticSettings is required." }, Errors(new GateRegulator()));
        // Nested settings validate on their own. The position series, cleared here, is the only
        // missing required reference.
        Assert.Equal(new[] { "G1: ControlPositionPercentTimeSeries is required." }, Errors(new GateRegulatorStaticSettings { Name = "G1", ControlPositionPercentTimeSeries = null }));
        Assert.Equal(new[] { "CS: WeatherContext is required.", "CS: GlobalControlState is required." }, Errors(new CollectionSystem { Name = "CS" }));

        var model = new GlobalControlModel { Name = "M" };
        // Errors of nested items come after the owner's own errors and are prefixed with the
        // nested item's type name.
        model.Gates.Add(new GlobalControlModelGateSetting { Modes = { new GlobalControlModelGateSettingMode() } });
        model.Models.Add(new GlobalControlModelOptimization());
        Assert.Equal(new[] { "M: CollectionSystem is required.", "GlobalControlModelGateSettingMode: ConditionTimeSeries is required.", "GlobalControlModelOptimization: ConditionTimeSeries is required.", "GlobalControlModelOptimization: OptimizationModel is required." }, Errors(model));

        var optimization = new OptimizationModel { Name = "O" };
        optimization.Regulators.Add(new OptimizationModelRegulator { ModelIdentifier = "R" });
        // The output settings are reported even though the test never sets them. A new
        // OptimizationModel therefore already holds an Output whose flow series are empty.
        Assert.Equal(new[] { "OptimizationModelRegulator: Regulator is required.", "OptimizationModelRegulator: ModeledFlowTimeSeries is required.", "OptimizationModelFinalOutput: ModeledFlowTimeSeries is required.", "OptimizationModelFinalOutput: TargetFlowTimeSeries is required." }, Errors(optimization));

        Assert.Empty(Plant.Create().Validate());
    }

    /// <summary>
    /// Runs validation in a fresh context and returns only the messages, in the order they were
    /// added.
    /// </summary>
    private static string[] Errors(InfluxEntity entity)
    {
        var context = new ObjectValidationContext();
        entity.Validate(context);
        return context.Errors.Select(e => e.Message).ToArray();
    }
}
