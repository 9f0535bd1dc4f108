/*
 * Wraps the serialized optimization repository text as one required, persisted string;
 * OptimizationModel deserializes it and fills it from a repository when it is null or empty.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;

[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.OptimizationModelContent))]
public class OptimizationModelContent
{
    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Content))]
    [Required]
    public string Content { get; set; } = null!;
}
