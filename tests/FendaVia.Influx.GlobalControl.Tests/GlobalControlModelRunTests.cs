/*
 * Drives GlobalControlModel.Execute through the host scheduler's task context against the sample
 * plant. The tests check which operating mode and setpoints each regulator receives, when
 * setpoints are dispatched, and how an optimization started by the model succeeds or fails. Each
 * run gets a context from Context, whose single trigger marks the run as periodic or triggered.
 * The plant's dispatcher factory records every dispatch, and SetpointDispatches counts the ones
 * tagged with the model name. CreatePlant gives each plant's optimization a unique name and
 * silences dispatcher output, and PlantWithOptimizationConditionNotVerified sets the
 * optimization's condition value to 0.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Execution;
using FendaVia.Influx.GlobalControl.Execution;
using FendaVia.Influx.GlobalControl.Host;
using Xunit;

namespace FendaVia.Influx.GlobalControl.Tests;

/// <summary>The host scheduler's run of <see cref="GlobalControlModel"/> and the optimization it starts.</summary>
public class GlobalControlModelRunTests
{
    /// <summary>
    /// One current time captured for the class, so samples written and read within each test use
    /// the same reference instant.
    /// </summary>
    private static readonly DateTime Now = DateTimeHelper.UtcNowInSeconds;

    [Fact]
    public void ModeIsTheLastVerifiedConditionItsStaticSettingIsCopiedAndOtherControlsAreCleared()
    {
        var plant = PlantWithOptimizationConditionNotVerified();
        var gate = plant.Gate;
        gate.StaticSettings.ControlFlowTimeSeries = Plant.Series("G1 flow setting", 3);
        gate.StaticSettings.ControlUpstreamWaterLevelTimeSeries = Plant.Series("G1 upstream setting", 1.5);
        gate.ControlPositionPercentTimeSeries.Source.SaveDataSample(new DataSample<double>(Now.AddMinutes(-10), 30));
        var modes = plant.Model.Gates[0].Modes;
        // Rain and storm both equal their condition value 1, while drought is 0. The last verified
        // mode, upstream water level (103), therefore wins over flow (104).
        modes.Add(new GlobalControlModelGateSettingMode { Mode = GateRegulatorOperatingMode.ControlFlow, ConditionTimeSeries = Plant.Series("rain", 1), ConditionValue = 1 });
        modes.Add(new GlobalControlModelGateSettingMode { Mode = GateRegulatorOperatingMode.ControlUpstreamWaterLevel, ConditionTimeSeries = Plant.Series("storm", 1), ConditionValue = 1 });
        modes.Add(new GlobalControlModelGateSettingMode { Mode = GateRegulatorOperatingMode.ControlDownstreamWaterLevel, ConditionTimeSeries = Plant.Series("drought", 0), ConditionValue = 1 });
        var context = Context(plant, Now, periodic: true);

        plant.Model.Execute(context);

        Assert.Equal(103, Value(gate.ControlOperatingModeTimeSeries, Now));
        Assert.Equal(1.5, Value(gate.ControlUpstreamWaterLevelTimeSeries, Now));
        // Only the chosen mode's setpoint is copied from the static settings. The flow setpoint
        // and the 30 percent position saved earlier are empty at Now.
        Assert.Null(Value(gate.ControlFlowTimeSeries, Now));
        Assert.True(gate.ControlPositionPercentTimeSeries.GetDataSample(Now).IsMissing);
        // The first written set of setpoints gets sequence number 1.
        Assert.Equal(1, Value(gate.SetPointSequenceNumberTimeSeries, Now));
        // The pump group is set to its pumping scale mode (111) with a scale value of 2.
        Assert.Equal(111, Value(plant.PumpGroup.ControlOperatingModeTimeSeries, Now));
        Assert.Equal(2, Value(plant.PumpGroup.ControlPumpingScaleTimeSeries, Now));
        Assert.Equal(0, Value(plant.Model.FaultTimeSeries, Now));
        // With the optimization condition not verified, no optimization execution is recorded.
        Assert.Empty(context.ModelExecutionRepository.Executions);
    }

    [Fact]
    public void TriggeredRunWritesOnlyWhenASetpointChangedAndNumbersEachWrittenSet()
    {
        var plant = PlantWithOptimizationConditionNotVerified();
        var gate = plant.Gate;

        plant.Model.Execute(Context(plant, Now, periodic: true));
        plant.Model.Execute(Context(plant, Now.AddMinutes(1), periodic: false));

        // The periodic run dispatches the first set. The triggered run a minute later finds no
        // changed setpoint, so the count and the sequence number both stay at 1.
        Assert.Equal(1, SetpointDispatches(plant));
        Assert.Equal(1, Value(gate.SetPointSequenceNumberTimeSeries, Now.AddMinutes(1)));

        // Changing the static position setting to 60 makes the next triggered run write it and
        // dispatch again, which raises both regulators' sequence numbers to 2.
        gate.StaticSettings.ControlPositionPercentTimeSeries.Source.SaveDataSample(new DataSample<double>(Now.AddMinutes(2), 60));
        plant.Model.Execute(Context(plant, Now.AddMinutes(2), periodic: false));

        Assert.Equal(2, SetpointDispatches(plant));
        Assert.Equal(60, Value(gate.ControlPositionPercentTimeSeries, Now.AddMinutes(2)));
        Assert.Equal(2, Value(gate.SetPointSequenceNumberTimeSeries, Now.AddMinutes(2)));
        Assert.Equal(2, Value(plant.PumpGroup.SetPointSequenceNumberTimeSeries, Now.AddMinutes(2)));
    }

    [Fact]
    public void OptimizationUnderAVerifiedConditionSetsFlowSetpointsByPriorityAndCapacityInControlFlowMode()
    {
        var plant = CreatePlant();
        var context = Context(plant, Now, periodic: true);

        plant.Model.Execute(context);

        // The optimized setpoints lie on a 5-minute grid starting at Now rounded. Twelve steps of
        // 5 minutes cover the one-hour forecast asserted below.
        var start = Now.RoundDate(TimeSpan.FromMinutes(5));
        var steps = Enumerable.Range(0, 12).Select(i => start.AddMinutes(5 * i)).ToList();
        // Every step gives the gate 5 and the pump group 3.
        Assert.Equal(steps.Select(t => (t, 5.0)), plant.Gate.ControlFlowTimeSeries.Source.Samples.Select(s => (s.Time, s.Value)));
        Assert.Equal(steps.Select(t => (t, 3.0)), plant.PumpGroup.ControlFlowTimeSeries.Source.Samples.Select(s => (s.Time, s.Value)));
        // Receiving optimized flow setpoints switches both regulators to their flow mode codes,
        // 104 and 114.
        Assert.Equal(104, Value(plant.Gate.ControlOperatingModeTimeSeries, Now));
        Assert.Equal(114, Value(plant.PumpGroup.ControlOperatingModeTimeSeries, Now));

        var execution = Assert.IsType<OptimizationModelExecution>(Assert.Single(context.ModelExecutionRepository.Executions));
        Assert.True(execution.Succeeded);
        Assert.Equal(TimeSpan.FromHours(1), execution.Forecast);
        // The run leaves an Optimization.csv in its run directory that names the gate's flow
        // setpoint.
        Assert.Contains("GATE.FlowSetPoint", File.ReadAllText(Path.Combine(execution.RunDirectory, "Optimization.csv")));
        Assert.Equal(0, Value(plant.Optimization.FaultTimeSeries, start));

        // A triggered run writes flow setpoints that changed only in value.
        plant.Optimization.Output.TargetFlowTimeSeries = Plant.Series("Lower target flow", 6);
        // A lower target changes only the flow values, and the triggered run still dispatches
        // them, which raises the count from 1 to 2.
        plant.Model.Execute(Context(plant, Now, periodic: false));
        Assert.Equal(2, SetpointDispatches(plant));
    }

    [Fact]
    public void OptimizationWithoutTargetFlowFailsWithFaultsAndSavedErrorsAndRethrows()
    {
        var plant = CreatePlant();
        plant.Optimization.Output.TargetFlowTimeSeries = Plant.Series("No target");
        var context = Context(plant, Now, periodic: true);

        // A target series with no samples makes the optimization throw. The model records the
        // failure and rethrows to the caller.
        var exception = Assert.Throws<InvalidOperationException>(() => plant.Model.Execute(context));

        Assert.Equal("Missing target value", exception.Message);
        var execution = Assert.Single(context.ModelExecutionRepository.Executions);
        Assert.False(execution.Succeeded);
        Assert.Contains("Missing target value", execution.Errors);
        // Both the optimization's and the model's fault series are set to 1 at Now, and no
        // setpoints are dispatched.
        Assert.Equal(1, Value(plant.Optimization.FaultTimeSeries, Now));
        Assert.Equal(1, Value(plant.Model.FaultTimeSeries, Now));
        Assert.Equal(0, SetpointDispatches(plant));
    }

    private static Plant CreatePlant()
    {
        var plant = Plant.Create();
        plant.Dispatchers.Output = TextWriter.Null;
        // A unique name per plant means optimization runs from different tests carry different
        // names.
        plant.Optimization.Name = $"Optimization {Guid.NewGuid():N}";
        return plant;
    }

    private static Plant PlantWithOptimizationConditionNotVerified()
    {
        var plant = CreatePlant();
        // A condition value of 0 leaves the first optimization entry's condition not verified, so
        // no optimization runs.
        plant.Model.Models[0].ConditionValue = 0;
        return plant;
    }

    /// <summary>
    /// Each context carries exactly one trigger: true marks a periodic run, false a triggered one.
    /// </summary>
    private static InfluxTaskExecutionContext Context(Plant plant, DateTime time, bool periodic) => new InfluxTaskExecutionContext
    {
        CurrentTime = time,
        Triggers = new[] { new TaskTrigger(periodic) },
        ComputeDispatcherFactory = plant.Dispatchers,
    };

    /// <summary>
    /// Counts dispatches whose message equals the model name, which separates setpoint writes from
    /// any other dispatches.
    /// </summary>
    private static int SetpointDispatches(Plant plant) => plant.Dispatchers.Dispatchers.Count(d => d.Message == plant.Model.Name);

    /// <summary>
    /// Returns null both for an absent sample and for a missing-value sample, so assertions treat
    /// the two cases alike.
    /// </summary>
    private static double? Value(ScalarTimeSeries timeSeries, DateTime time)
    {
        var sample = timeSeries.GetDataSample(time);
        return sample == null || sample.IsMissing ? null : sample.Value;
    }
}
