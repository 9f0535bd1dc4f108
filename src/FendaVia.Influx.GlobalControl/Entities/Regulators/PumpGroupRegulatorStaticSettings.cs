using System.Collections.Generic;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Influx.TimeSeries;

namespace FendaVia.Influx.GlobalControl;

/// <summary>
/// Represents the static settings of a pump group regulator.
/// </summary>
[DataContract(Namespace = "http://schemas.vendor.example/influx/GlobalControl/1.0.0")]
[LocalizableDisplayName(typeof(EntitiesResources), "PumpGroupRegulatorStaticSettings")]
public class PumpGroupRegulatorStaticSettings : InfluxEntity
{
    /// <summary>
    /// Create new instance of <see cref="PumpGroupRegulatorStaticSettings"/> class.
    /// </summary>
    public PumpGroupRegulatorStaticSettings()
    {
        // All four references exist from construction so the wrappers below can be assigned
        // through them. The DataMember names on the reference properties are the stored keys and
        // must stay stable for existing data to load.
        StaticSettingsCollection = new EntityCollection<ScalarTimeSeriesWithInitialValue>();
        ControlPumpingScaleTimeSeriesReference = new ScalarTimeSeriesReference(true);
        ControlFlowTimeSeriesReference = new ScalarTimeSeriesReference(true);
        ControlDownstreamWaterLevelTimeSeriesReference = new ScalarTimeSeriesReference(true);
        ControlUpstreamWaterLevelTimeSeriesReference = new ScalarTimeSeriesReference(true);
        // Only the pumping scale series is created here. Flow and level series stay unset until
        // assigned, so the regulator's controller tab shows those groups only once they exist.
        ControlPumpingScaleTimeSeries = new ScalarTimeSeries { Name = EntitiesResources.ControlPumpingScaleTimeSeries };
        ControlPumpingScaleTimeSeries.Source = new ModelScalarDataSource();
    }

    /// <summary>
    /// All static settings.
    /// </summary>
    public IList<ScalarTimeSeriesWithInitialValue> StaticSettings => StaticSettingsCollection.Collection;

    /// <summary>
    /// The control time series that defines the setpoint for the pumping scale.
    /// </summary>
    public ScalarTimeSeries ControlPumpingScaleTimeSeries
    {
        // Instance may be null despite the operator, which only silences the compiler. The
        // regulator tests these properties against null before charting them.
        get => ControlPumpingScaleTimeSeriesReference.Instance!;
        set => ControlPumpingScaleTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// The control flow time series.
    /// </summary>
    public ScalarTimeSeries ControlFlowTimeSeries
    {
        get => ControlFlowTimeSeriesReference.Instance!;
        set => ControlFlowTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// The control downstream water level time series.
    /// </summary>
    public ScalarTimeSeries ControlDownstreamWaterLevelTimeSeries
    {
        get => ControlDownstreamWaterLevelTimeSeriesReference.Instance!;
        set => ControlDownstreamWaterLevelTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// The control upstream water level time series.
    /// </summary>
    public ScalarTimeSeries ControlUpstreamWaterLevelTimeSeries
    {
        get => ControlUpstreamWaterLevelTimeSeriesReference.Instance!;
        set => ControlUpstreamWaterLevelTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// The static settings.
    /// </summary>
    [DataMember(Name = "StaticSettings")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "StaticSettings")]
    private EntityCollection<ScalarTimeSeriesWithInitialValue> StaticSettingsCollection { get; set; }

    /// <summary>
    /// The control pump scale time series reference.
    /// </summary>
    [DataMember(Name = "ControlPumpingScaleTimeSeries")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "ControlPumpingScaleTimeSeries")]
    private ScalarTimeSeriesReference ControlPumpingScaleTimeSeriesReference { get; set; }

    /// <summary>
    /// The control flow time series reference.
    /// </summary>
    [DataMember(Name = "ControlFlowTimeSeries")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "ControlFlowTimeSeries")]
    [StandardInfluxQuantity(StandardQuantities.FlowAverage)]
    private ScalarTimeSeriesReference ControlFlowTimeSeriesReference { get; set; }

    /// <summary>
    /// The control downstream water level time series reference.
    /// </summary>
    [DataMember(Name = "ControlDownstreamWaterLevelTimeSeries")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "ControlDownstreamWaterLevelTimeSeries")]
    [StandardInfluxQuantity(StandardQuantities.WaterLevel)]
    private ScalarTimeSeriesReference ControlDownstreamWaterLevelTimeSeriesReference { get; set; }

    /// <summary>
    /// The control upstream water level time series reference.
    /// </summary>
    [DataMember(Name = "ControlUpstreamWaterLevelTimeSeries")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "ControlUpstreamWaterLevelTimeSeries")]
    [StandardInfluxQuantity(StandardQuantities.WaterLevel)]
    private ScalarTimeSeriesReference ControlUpstreamWaterLevelTimeSeriesReference { get; set; }

    /// <inheritdoc />
    protected override void OnValidate(IObjectValidationContext context)
    {
        // Validation is left entirely to the base entity. None of these references is marked
        // Required, unlike the regulator's pump group reference.
        base.OnValidate(context);
    }
}
