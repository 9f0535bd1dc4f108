using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using System.Runtime.Serialization;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;
/// <summary>
/// Modello di ottimizzazione da applicare al verificarsi di una condizione
/// </summary>
[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), "GlobalControlModelOptimization")]
public class GlobalControlModelOptimization : GlobalControlModelCondition, IContextualValidatableObject
{
    /// <summary>
    /// Constructor
    /// </summary>
    public GlobalControlModelOptimization()
    {
        // OptimizationModel keeps no state of its own; it delegates to this reference, so the
        // reference must exist before the property is used.
        OptimizationModelReference = new EntityReference<OptimizationModel>();
    }

    /// <summary>
    /// Modello di ottimizzazione da utilizzare
    /// </summary>
    public OptimizationModel OptimizationModel
    {
        get => OptimizationModelReference.Instance;
        set => OptimizationModelReference.Instance = value;
    }

    /// <summary>
    /// Modello di ottimizzazione da utilizzare
    /// </summary>
    [DataMember(Name = "OptimizationModel")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "OptimizationModel")]
    private EntityReference<OptimizationModel> OptimizationModelReference { get; set; }

    /// <inheritdoc/>
    public override void Validate(IObjectValidationContext context)
    {
        base.Validate(context);

        // The base conditions are checked first. An optimization entry is always an error unless
        // it names a model.
        context.CheckEntityReferenceIsNotNull(this, OptimizationModelReference);
    }
}
