/*
 * Stores an optimization model as serialized repository text in Content, together with its time
 * settings, a per-regulator list, a per-domain list and the model-wide output series. Each time
 * the entity is saved, Content is deserialized again and the Regulators and Domains lists are
 * reconciled against the repository's regulators and domains. In that reconciliation, matched
 * entries keep their other settings, missing ones are added and entries with no counterpart are
 * dropped. GetModelDefinition gives callers the deserialized repository and caches it after the
 * first call.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Entities;
using FendaVia.Influx.Execution;
using FendaVia.Influx.GlobalControl.Optimization.Model;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;

[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.OptimizationModel))]
public class OptimizationModel : Model
{
    /// <summary>
    /// Holds the repository deserialized by the first GetModelDefinition call; nothing in this
    /// class clears it, so later changes to Content are not seen through that method.
    /// </summary>
    private OptimizationRepository? cache;

    /// <summary>
    /// The defaults of a 5-minute step and a 1-hour forecast give 60 / 5 = 12 steps per forecast.
    /// </summary>
    public OptimizationModel()
    {
        TimeStep = TimeSpan.FromMinutes(5);
        ForecastDuration = TimeSpan.FromHours(1);
        Content = new OptimizationModelContent();
        Output = new OptimizationModelFinalOutput();
        Regulators = new Collection<OptimizationModelRegulator>();
        Domains = new Collection<OptimizationModelDomain>();
    }

    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Content))]
    public OptimizationModelContent Content { get; set; }

    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.TimeStep))]
    [PositiveValue(considerNullnessAsCorrectValue: false)]
    public TimeSpan TimeStep { get; set; }

    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ForecastDuration))]
    [PositiveValue(considerNullnessAsCorrectValue: false)]
    public TimeSpan ForecastDuration { get; set; }

    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.RunHistoryRetentionDays))]
    [System.ComponentModel.DataAnnotations.Range(1, 10000)]
    public int RunHistoryRetentionDays { get; set; }

    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Regulators))]
    public Collection<OptimizationModelRegulator> Regulators { get; set; }

    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Domains))]
    public Collection<OptimizationModelDomain> Domains { get; set; }

    [ConfigurationPersistable]
    [DataMember]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Output))]
    public OptimizationModelFinalOutput Output { get; set; }

    /// <summary>
    /// Only the first call parses Content.Content; every later call returns that same cached
    /// instance.
    /// </summary>
    public OptimizationRepository GetModelDefinition()
    {
        cache ??= OptimizationRepository.Deserialize(Content.Content);

        return cache;
    }

    /// <summary>
    /// Returns a new empty list on each call, so this model exposes no output series here.
    /// </summary>
    public override IReadOnlyList<ITimeSeriesBase> GetOutputTimeSeries(IExecutionEntityStore entityStore)
    {
        return new List<ITimeSeriesBase>();
    }

    protected override void OnValidate(IObjectValidationContext context)
    {
        base.OnValidate(context);
    }

    protected override void OnSaveInfluxEntity(IInfluxEntitySaveChangesContext context)
    {
        base.OnSaveInfluxEntity(context);

        // Parses Content again instead of using the cache, so the lists are rebuilt from the text
        // actually being saved.
        var repository = OptimizationRepository.Deserialize(Content.Content);

        UpdateEntitySettingsUsingModel(repository);
    }

    /// <summary>
    /// When Content is null or empty, the given repository is serialized into it first, so the
    /// stored text and the lists describe the same repository.
    /// </summary>
    public void UpdateEntitySettingsUsingModel(OptimizationRepository repository)
    {
        if (Content == null || string.IsNullOrEmpty(Content.Content))
        {
            Content = new OptimizationModelContent { Content = repository.Serialize() };
        }

        UpdateRegulatorList(repository);
        UpdateDomainList(repository);
    }

    private void UpdateRegulatorList(OptimizationRepository repository)
    {
        // Working copy of the current entries: each match is removed from it, so whatever remains
        // at the end has no regulator in the repository. For example, with entries A and B and
        // repository regulators B and C, B is kept, C is added and A is removed.
        var unusedModelRegulators = Regulators.ToList();

        foreach (var modelRegulator in repository.Entities.OfType<Optimization.Model.Regulator>())
        {
            // SingleOrDefault throws if two existing entries share an identifier. New entries are
            // never put in the working copy, so an Id repeated in the repository adds a second
            // entry.
            var r = unusedModelRegulators.SingleOrDefault(r => r.ModelIdentifier.Equals(modelRegulator.Id));
            if (r == null)
            {
                r = new OptimizationModelRegulator();
                Regulators.Add(r);
            }
            else
            {
                unusedModelRegulators.Remove(r);
            }

            // For a matched entry this leaves the identifier as it was, and its regulator and time
            // series references stay untouched.
            r.ModelIdentifier = modelRegulator.Id;
        }

        foreach (var regulator in unusedModelRegulators)
        {
            Regulators.Remove(regulator);
        }
    }

    private void UpdateDomainList(OptimizationRepository repository)
    {
        var unusedModelDomains = Domains.ToList();

        foreach (var modelDomain in repository.Entities.OfType<ModelDomain>())
        {
            // Domains are matched by DomainName against the repository domain's Id, following the
            // same rules as regulators, so the priorities of a domain that is kept survive the
            // update.
            var r = unusedModelDomains.SingleOrDefault(r => r.DomainName.Equals(modelDomain.Id));
            if (r == null)
            {
                r = new OptimizationModelDomain();
                Domains.Add(r);
            }
            else
            {
                unusedModelDomains.Remove(r);
            }

            r.DomainName = modelDomain.Id;
        }

        foreach (var domain in unusedModelDomains)
        {
            Domains.Remove(domain);
        }
    }
}
