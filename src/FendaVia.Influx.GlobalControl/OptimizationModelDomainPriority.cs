/*
 * One priority of a domain: a regulator identifier paired with a share expressed as a fraction.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;

[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.OptimizationModelDomainPriority))]
public class OptimizationModelDomainPriority
{
    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.RegulatorIdentifier))]
    [Required]
    public string RegulatorIdentifier { get; set; } = null!;

    /// <summary>
    /// The Range attribute keeps the value between 0 and 1 inclusive, so a 25 percent share is
    /// stored as 0.25.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Percentage))]
    [Required]
    [Range(0, 1)]
    public double Percentage { get; set; }
}
