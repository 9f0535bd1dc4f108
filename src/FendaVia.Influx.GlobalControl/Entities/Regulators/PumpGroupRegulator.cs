/*
 * Models a regulator for a pump group, tying together a controlled pump station, a static-settings
 * entity and four control set-point time series (flow, downstream level, upstream level and
 * pumping scale). Operating modes are looked up by time-series id: CreateModeValueDictionary pairs
 * each set-point series id with a mode integer, and GetModeValueFromTimeSeries reads such pairs
 * through ModeValuesByTimeSeriesId. When the entity is saved, the pumping-scale reference is
 * restored if it is null, and its series is created if it is missing. The controller tab adds a
 * chart group only for each set point that the static settings define.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Client;
using FendaVia.Influx.Entities;
using FendaVia.Influx.TimeSeries;

namespace FendaVia.Influx.GlobalControl;

/// <summary>
/// Regulator controlling a pump station
/// </summary>
[DataContract(Namespace = "http://schemas.vendor.example/influx/GlobalControl/1.0.0")]
[LocalizableDisplayName(typeof(EntitiesResources), "PumpingStationRegulator")]
public class PumpGroupRegulator : Regulator
{
    /// <summary>
    /// Initializes a new regulator of issue <see cref="PumpGroupRegulator"/>.
    /// </summary>
    public PumpGroupRegulator()
    {
        // The references must exist before any property is set, because the
        // ControlPumpingScaleTimeSeries setter writes into its reference; without the reference,
        // the assignment below would throw a NullReferenceException.
        PumpGroupReference = new EntityReference<PumpStationEquipment>();
        StaticSettingsReference = new EntityReference<PumpGroupRegulatorStaticSettings>();
        ControlPumpingScaleTimeSeriesReference = new ScalarTimeSeriesReference(true);

        // The flow and both water-level series are assigned directly, unlike the pumping-scale
        // series, which is stored through its reference.
        ControlFlowTimeSeries = new ScalarTimeSeries { Name = EntitiesResources.ControlFlowTimeSeries };
        ControlFlowTimeSeries.Source = new ModelScalarDataSource();

        ControlDownstreamWaterLevelTimeSeries = new ScalarTimeSeries { Name = EntitiesResources.ControlDownstreamWaterLevelTimeSeries };
        ControlDownstreamWaterLevelTimeSeries.Source = new ModelScalarDataSource();

        ControlUpstreamWaterLevelTimeSeries = new ScalarTimeSeries { Name = EntitiesResources.ControlUpstreamWaterLevelTimeSeries };
        ControlUpstreamWaterLevelTimeSeries.Source = new ModelScalarDataSource();

        ControlPumpingScaleTimeSeries = new ScalarTimeSeries { Name = EntitiesResources.ControlPumpingScaleTimeSeries };
        ControlPumpingScaleTimeSeries.Source = new ModelScalarDataSource();
    }

    /// <summary>
    /// The pump group that is controlled by the regulator.
    /// </summary>
    public PumpStationEquipment PumpGroup
    {
        // The getter has no null-forgiving operator, so callers can get null when no pump group
        // has been assigned.
        get => PumpGroupReference.Instance;
        set => PumpGroupReference.Instance = value;
    }

    /// <summary>
    /// The static settings of the regulator.
    /// </summary>
    public PumpGroupRegulatorStaticSettings StaticSettings
    {
        // The null-forgiving operator only silences the compiler, and the value can still be null;
        // that is why PopulateControllerTab reads StaticSettings with the ?. operator.
        get => StaticSettingsReference.Instance!;
        set => StaticSettingsReference.Instance = value;
    }

    /// <summary>
    /// The control time series that defines the setpoint for the pumping scale.
    /// </summary>
    public ScalarTimeSeries ControlPumpingScaleTimeSeries
    {
        get => ControlPumpingScaleTimeSeriesReference.Instance!;
        set => ControlPumpingScaleTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// The reference of the pump group.
    /// </summary>
    [DataMember(Name = "PumpGroup")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "PumpingStation")]
    [Required]
    private EntityReference<PumpStationEquipment> PumpGroupReference { get; set; }

    /// <summary>
    /// Transforms a mode time series data sample into a regulator operating mode.
    /// </summary>
    /// <param name="modeTimeSeries">The mode time series.</param>
    /// <returns>The operating mode value matching the time series, or the value of <see cref="PumpGroupRegulatorOperatingMode.None"/>.</returns>
    public override int GetModeValueFromTimeSeries(TimeSeriesBase? modeTimeSeries)
    {
        // The base result is discarded, so the mode comes only from this type's lookup.
        base.GetModeValueFromTimeSeries(modeTimeSeries);
        // A series whose id is ControlFlowTimeSeries.Id yields the ControlFlow integer, while a
        // null series or an unknown id yields the None integer.
        return modeTimeSeries != null && ModeValuesByTimeSeriesId.TryGetValue(modeTimeSeries.Id, out var value)
            ? value
            : PumpGroupRegulatorOperatingModeParser.ToInt(PumpGroupRegulatorOperatingMode.None);
    }

    /// <inheritdoc />
    public override bool TryGetControlTimeSeriesById(Guid id, [NotNullWhen(returnValue: true)] out ScalarTimeSeries? timeSeries)
    {
        // The base class's control series are searched first, and the pumping-scale series added
        // by this type is checked only when none of them matches.
        if (base.TryGetControlTimeSeriesById(id, out var timeSeriesResult))
        {
            timeSeries = timeSeriesResult;
            return true;
        }

        if (ControlPumpingScaleTimeSeries.Id == id)
        {
            timeSeries = ControlPumpingScaleTimeSeries;
            return true;
        }

        timeSeries = null;
        return false;
    }

    /// <summary>
    /// The reference of the static settings.
    /// </summary>
    [DataMember(Name = "StaticSettings")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "StaticSettings")]
    private EntityReference<PumpGroupRegulatorStaticSettings> StaticSettingsReference { get; set; }

    /// <summary>
    /// This reference can be null on an instance that was built without running the constructor,
    /// which is why OnSaveInfluxEntity reassigns it with ??=.
    /// </summary>
    [DataMember(Name = "ControlPumpingScaleTimeSeries")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "ControlPumpingScaleTimeSeries")]
    private ScalarTimeSeriesReference ControlPumpingScaleTimeSeriesReference { get; set; }

    /// <inheritdoc />
    public override IEnumerable<ScalarTimeSeries> GetControlSetPointTimeSeries()
    {
        // The iterator is lazy, so each property is read when enumeration reaches it. All four
        // series are yielded every time, in the order downstream, flow, upstream and pumping
        // scale.
        yield return ControlDownstreamWaterLevelTimeSeries;
        yield return ControlFlowTimeSeries;
        yield return ControlUpstreamWaterLevelTimeSeries;
        yield return ControlPumpingScaleTimeSeries;
    }

    /// <inheritdoc />
    protected override void OnSaveInfluxEntity(IInfluxEntitySaveChangesContext context)
    {
        // The base save runs before the pumping-scale series is checked or created.
        base.OnSaveInfluxEntity(context);

        //initialize control pump scale time series if they are null
        ControlPumpingScaleTimeSeriesReference ??= new ScalarTimeSeriesReference(true);

        //create the control pump scale series if it does not exist
        ControlPumpingScaleTimeSeriesReference.CreateTimeSeriesIfNotExists(ts =>
        {
            // The name and source match the values set in the constructor, so a series created
            // here looks like one from a freshly built regulator.
            ts.Name = EntitiesResources.ControlPumpingScaleTimeSeries;
            ts.Source = new ModelScalarDataSource();
        });
    }

    /// <inheritdoc />
    protected override void PopulateEquipmentTab(ClientCompositionContext context, EntityDetails details)
    {
        // When no pump group is assigned, the equipment tab is left unpopulated.
        PumpGroup?.PopulateClientMainChart(context, details);
    }

    /// <inheritdoc />
    protected override void PopulateControllerTab(EntityDetails details, bool hasCollectionSystemAncestor)
    {
        var section = details.CreateNewSection(EntitiesResources.ControllerTab, 0);

        var chart = AddControllerContent(section, hasCollectionSystemAncestor);

        // The checks run in a fixed order: pumping scale, flow, upstream, downstream, then
        // operating and extra series. Each set-point group is added only when the static settings
        // hold that series.
        if (StaticSettings?.ControlPumpingScaleTimeSeries != null)
        {
            CreatePumpScaleChartGroup(chart);
        }

        if (StaticSettings?.ControlFlowTimeSeries != null)
        {
            // Pairs the flow set point with the pump group's flow series, so both are shown in one
            // group.
            CreateFlowChartGroup(chart, PumpGroup.FlowTimeSeries);
        }

        if (StaticSettings?.ControlUpstreamWaterLevelTimeSeries != null)
        {
            CreateUpstreamLevelChartGroup(chart, PumpGroup.UpstreamLevelTimeSeries);
        }

        if (StaticSettings?.ControlDownstreamWaterLevelTimeSeries != null)
        {
            CreateDownstreamLevelChartGroup(chart, PumpGroup.DownstreamLevelTimeSeries);
        }

        CreateOperatingChartGroup(chart);

        // Extra display series come from an attached property, and their group is added only when
        // that property exists and has a series list.
        var extraSeries = GetAttachedProperty<ExtraDisplayOptionsTimeSeriesCollection>()?.Series;
        if (extraSeries != null)
        {
            CreateAdditionalSeriesChartGroup(chart, extraSeries);
        }
    }

    /// <inheritdoc />
    protected sealed override Dictionary<Guid, int> CreateModeValueDictionary()
    {
        // The collection initializer calls Add, so two series with the same id would throw an
        // ArgumentException. Because the method is sealed, subclasses cannot change this mapping.
        return new Dictionary<Guid, int>
        {
            { ControlFlowTimeSeries.Id, PumpGroupRegulatorOperatingModeParser.ToInt(PumpGroupRegulatorOperatingMode.ControlFlow) },
            { ControlPumpingScaleTimeSeries.Id, PumpGroupRegulatorOperatingModeParser.ToInt(PumpGroupRegulatorOperatingMode.ControlPumpingScale) },
            { ControlUpstreamWaterLevelTimeSeries.Id, PumpGroupRegulatorOperatingModeParser.ToInt(PumpGroupRegulatorOperatingMode.ControlUpstreamWaterLevel) },
            { ControlDownstreamWaterLevelTimeSeries.Id, PumpGroupRegulatorOperatingModeParser.ToInt(PumpGroupRegulatorOperatingMode.ControlDownstreamWaterLevel) }
        };
    }

    /// <summary>
    /// Adds the static settings' pumping-scale series twice: first with the default styling, then
    /// as a step line of the time-series data style.
    /// </summary>
    private void CreatePumpScaleChartGroup(Chart chart)
    {
        chart
            .CreateGroup(EntitiesResources.ControlPumpingScale)
            .AddTimeSeries(StaticSettings.ControlPumpingScaleTimeSeries)
            .AddTimeSeries(StaticSettings.ControlPumpingScaleTimeSeries, dataStyleType: ChartDataStyleType.TimeSeries, seriesType: ChartSerieType.Stepline);
    }
}
