/*
 * Tests what simulation initialization does to the global control state and to the model. The
 * state test writes earlier samples to some series, initializes, and then reads every series at
 * the current time to see which values were kept and which were seeded. The model test checks that
 * the static setting series of the regulators are appended to the model's time series trigger
 * after its existing entries, each one only once.
 */
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Entities;
using FendaVia.Influx.GlobalControl.Host;
using Xunit;

namespace FendaVia.Influx.GlobalControl.Tests;

/// <summary>The host starts a simulation.</summary>
public class SimulationStartTests
{
    [Fact]
    public void StateSeedsTheFirstStrategyAndSwitchesOffOnlyWhereNoValueExists()
    {
        var state = new GlobalControlState();
        state.AvailableStrategies.Add(new ManagementStrategies(4, "First", ""));
        state.AvailableStrategies.Add(new ManagementStrategies(5, "Second", ""));
        state.SaveInfluxEntity(new InfluxEntitySaveChangesContext());
        var earlier = DateTimeHelper.UtcNowInSeconds.AddHours(-1);
        state.RequestedStrategy.Source.SaveDataSample(new DataSample<double>(earlier, 5));
        state.SystemOnOffTimeSeries.Source.SaveDataSample(new DataSample<double>(earlier, 1));

        state.InitializeSimulation(new SimulationInitializationContext());

        var now = DateTimeHelper.UtcNowInSeconds;
        // Requested keeps its earlier 5, while purposed and active both take code 4 of the first
        // available strategy. On/off keeps its earlier 1, and the automatic switch, which had no
        // value, is seeded with 0.
        Assert.Equal(new double[] { 5, 4, 4, 1, 0 }, new[] { state.RequestedStrategy, state.PurposedStrategy, state.ActiveStrategy, state.SystemOnOffTimeSeries, state.AutomaticSwitchTimeSeries }.Select(s => s.GetDataSample(now).Value));
        // The requested series still holds only the earlier sample, so initialization wrote
        // nothing where a value already existed.
        Assert.Single(state.RequestedStrategy.Source.Samples);

        // A state with no available strategies has nothing to seed and throws.
        Assert.Throws<InvalidOperationException>(() => new GlobalControlState().InitializeSimulation(new SimulationInitializationContext()));
    }

    [Fact]
    public void ModelPutsEveryStaticSettingSeriesInItsTimeSeriesTriggerOnce()
    {
        var plant = Plant.Create();
        var gateSettings = plant.Gate.StaticSettings;
        var pumpSettings = plant.PumpGroup.StaticSettings;
        gateSettings.ControlFlowTimeSeries = Plant.Series("G1 flow setting");
        pumpSettings.ControlUpstreamWaterLevelTimeSeries = Plant.Series("P1 upstream setting");
        var condition = Plant.Series("Condition");
        plant.Model.TimeSeriesTrigger.TimeSeries.Add(condition);
        // The gate's percent series is already in the trigger before initialization, which tests
        // that it is not added twice.
        plant.Model.TimeSeriesTrigger.TimeSeries.Add(gateSettings.ControlPositionPercentTimeSeries);

        plant.Model.InitializeSimulation(new SimulationInitializationContext());

        // The existing entries stay first, in their order. The gate's flow setting follows, then
        // the pump group's upstream level and pumping scale settings, and the gate percent series
        // appears only once.
        Assert.Equal(new[] { condition, gateSettings.ControlPositionPercentTimeSeries, gateSettings.ControlFlowTimeSeries, pumpSettings.ControlUpstreamWaterLevelTimeSeries, pumpSettings.ControlPumpingScaleTimeSeries }, plant.Model.TimeSeriesTrigger.TimeSeries);
    }
}
