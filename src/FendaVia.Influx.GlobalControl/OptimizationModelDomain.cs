/*
 * Per-domain settings entry, which OptimizationModel adds, keeps or removes so that DomainName
 * matches a domain Id in the repository, carrying that domain's regulator priorities.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;

[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.OptimizationModelDomain))]
public class OptimizationModelDomain
{
    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.DomainName))]
    [Required]
    public string DomainName { get; set; } = null!;

    /// <summary>
    /// Starts empty; the reconciliation only ever sets DomainName, so priorities entered here
    /// remain while the domain exists.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Priorities))]
    public Collection<OptimizationModelDomainPriority> Priorities { get; set; } = new();
}
