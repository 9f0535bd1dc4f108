/*
 * Per-regulator settings entry, which OptimizationModel creates and removes so that
 * ModelIdentifier matches a regulator Id in the repository. It links that repository regulator to
 * a Regulator entity and to modeled flow and efficiency ratio series, all held as private
 * persisted references behind forwarding public properties.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;

[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.OptimizationModelRegulator))]
public class OptimizationModelRegulator : IContextualValidatableObject
{
    /// <summary>
    /// The references start empty so the forwarding properties work on a new entry before anything
    /// is assigned.
    /// </summary>
    public OptimizationModelRegulator()
    {
        RegulatorReference = new EntityReference<Regulator>();
        ModeledFlowTimeSeriesReference = new ScalarTimeSeriesReference();
        EfficiencyRatioTimeSeriesReference = new ScalarTimeSeriesReference();
    }

    /// <summary>
    /// Reconciliation matches on this value with Equals, so it must equal the repository
    /// regulator's Id exactly.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ModelIdentifier))]
    [Required]
    public string ModelIdentifier { get; set; } = null!;

    /// <summary>
    /// Persisted under the name Regulator, the same name as the public property that forwards to
    /// it.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember(Name = nameof(Regulator))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Regulator))]
    private EntityReference<Regulator> RegulatorReference { get; set; }

    public Regulator Regulator
    {
        get => RegulatorReference.Instance;
        set => RegulatorReference.Instance = value;
    }

    [ShowTimeSeriesInHierarchy]
    public ScalarTimeSeries ModeledFlowTimeSeries
    {
        get => ModeledFlowTimeSeriesReference.Instance;
        set => ModeledFlowTimeSeriesReference.Instance = value;
    }

    [ShowTimeSeriesInHierarchy]
    public ScalarTimeSeries EfficiencyRatioTimeSeries
    {
        get => EfficiencyRatioTimeSeriesReference.Instance;
        set => EfficiencyRatioTimeSeriesReference.Instance = value;
    }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(ModeledFlowTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ModeledFlowTimeSeries))]
    private ScalarTimeSeriesReference ModeledFlowTimeSeriesReference { get; set; }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(EfficiencyRatioTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.EfficiencyRatioTimeSeries))]
    private ScalarTimeSeriesReference EfficiencyRatioTimeSeriesReference { get; set; }

    /// <summary>
    /// Only the regulator and modeled flow references are required; the efficiency ratio reference
    /// is not checked and may stay empty.
    /// </summary>
    public void Validate(IObjectValidationContext context)
    {
        context.CheckEntityReferenceIsNotNull(this, RegulatorReference, ModeledFlowTimeSeriesReference);
    }
}
