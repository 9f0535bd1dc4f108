/*
 * Binds a data edit form item to one Regulator through a persisted entity reference, and takes its
 * name, description, path and series from that regulator. The editable series are the regulator's
 * control set point series, and copying also adds its operating mode series. Any edited series
 * maps to the operating mode series paired with the mode value that the regulator derives from it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.TimeSeries;

namespace FendaVia.Influx.GlobalControl;

[DataContract(Namespace = Consts.DataContractNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.DataEditRegulatorItem))]
public sealed class DataEditRegulatorItem : DataEditFormItem
{
    /// <summary></summary>
    public DataEditRegulatorItem()
    {
        // Creating the holder here gives the Regulator accessors something to read and write from
        // construction on; it starts with no instance.
        this.RegulatorReference = new EntityReference<Regulator>();
    }

    /// <summary>
    /// Regulateur
    /// </summary>
    [Required]
    public Regulator Regulator
    {
        get => this.RegulatorReference.Instance;
        set => this.RegulatorReference.Instance = value;
    }

    /// <summary>
    /// Serialized and persisted under the name "Regulator", so stored data is keyed by the public
    /// property name.
    /// </summary>
    [DataMember(Name = nameof(Regulator))]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Regulator))]
    protected EntityReference<Regulator> RegulatorReference { get; set; }


    /// <inheritdoc />
    public override string GetTypeName() => null;

    /// <inheritdoc />
    public override string GetName() => !string.IsNullOrWhiteSpace(base.Name)
        ? base.Name
        : this.Regulator?.Name;

    /// <inheritdoc />
    public override string GetDescription() => this.Regulator?.Description;

    /// <inheritdoc />
    public override string GetEntityPath()
        => this.Regulator?.GetInfluxFullName();

    /// <inheritdoc />
    public override IReadOnlyList<TimeSeriesBase> GetTimeSeries() =>
        GetSeriesForRegulator(this.Regulator);

    /// <inheritdoc />
    public override IReadOnlyList<TimeSeriesBase> GetTimeSeriesToCopy()
    {
        // GetSeriesForRegulator builds a new list, so appending here leaves GetTimeSeries
        // unaffected. Example: two set point series give three entries, with operating mode last.
        var result = GetSeriesForRegulator(this.Regulator);
        result.AddRange(this.Regulator == null ? [] : [this.Regulator.ControlOperatingModeTimeSeries]);

        return result;
    }

    /// <inheritdoc />
    public override IReadOnlyList<(ScalarTimeSeries, int?)> GetImpactedTimeSeriesAndValues(TimeSeriesBase timeSeries)
    {
        // A null series gives an empty list. Otherwise there is always one pair, and both parts
        // are null when no regulator is set.
        if (timeSeries == null)
            return new List<(ScalarTimeSeries, int?)>();

        return new List<(ScalarTimeSeries, int?)>
        {
            (this.Regulator?.ControlOperatingModeTimeSeries, this.Regulator?.GetModeValueFromTimeSeries(timeSeries))
        };
    }

    /// <summary>
    /// A null regulator yields an empty list rather than null.
    /// </summary>
    private static List<ScalarTimeSeries> GetSeriesForRegulator(Regulator regulator) =>
        regulator?.GetControlSetPointTimeSeries().ToList() ?? Enumerable.Empty<ScalarTimeSeries>().ToList();
}
