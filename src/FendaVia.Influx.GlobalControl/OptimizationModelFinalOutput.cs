/*
 * Holds the model-wide modeled flow and target flow series. Each public series property reads and
 * writes the Instance of a private reference, and those references are what gets persisted, under
 * the public property names. Validation requires both references to be set.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;

[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.OptimizationModelFinalOutput))]
public class OptimizationModelFinalOutput : IContextualValidatableObject
{
    /// <summary>
    /// Both references are created empty so the forwarding getters and setters never dereference
    /// null before data is loaded.
    /// </summary>
    public OptimizationModelFinalOutput()
    {
        ModeledFlowTimeSeriesReference = new ScalarTimeSeriesReference();
        TargetFlowTimeSeriesReference = new ScalarTimeSeriesReference();
    }

    [ShowTimeSeriesInHierarchy]
    public ScalarTimeSeries ModeledFlowTimeSeries
    {
        get => ModeledFlowTimeSeriesReference.Instance;
        set => ModeledFlowTimeSeriesReference.Instance = value;
    }

    [ShowTimeSeriesInHierarchy]
    public ScalarTimeSeries TargetFlowTimeSeries
    {
        get => TargetFlowTimeSeriesReference.Instance;
        set => TargetFlowTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// The DataMember name matches the public property, so the persisted data carries the series
    /// name while the reference object itself stays private.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember(Name = nameof(ModeledFlowTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ModeledFlowTimeSeries))]
    private ScalarTimeSeriesReference ModeledFlowTimeSeriesReference { get; set; }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(TargetFlowTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.TargetFlowTimeSeries))]
    private ScalarTimeSeriesReference TargetFlowTimeSeriesReference { get; set; }

    /// <summary>
    /// Reports through the context if either the modeled flow reference or the target flow
    /// reference has no entity.
    /// </summary>
    public void Validate(IObjectValidationContext context)
    {
        context.CheckEntityReferenceIsNotNull(this, ModeledFlowTimeSeriesReference, TargetFlowTimeSeriesReference);
    }
}
