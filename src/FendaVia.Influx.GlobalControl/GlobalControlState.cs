/*
 * Holds the global control's state as references to scalar time series (active, proposed and
 * requested strategy, system on/off, automatic switch, and an obsolete hydraulic stage) plus the
 * list of available strategies. The public properties read and write through the reference
 * objects, and those references are the serialized members. On save, five of the references get a
 * manually fed series if they lack one, and the hydraulic stage reference is not among them.
 * Validation requires those five references and a non-empty strategy list with unique codes.
 * Simulation initialization then seeds current samples: the strategy series get the first
 * strategy's code and the switches get 0.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Entities;
using FendaVia.Influx.TimeSeries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;
/// <summary>
/// Stato del GlobalControl
/// </summary>
[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), "GlobalControlState")]
public class GlobalControlState : InfluxEntity, IGlobalControlState
{
    /// <summary>
    /// Constructor
    /// </summary>
    public GlobalControlState()
    {
        // The property accessors dereference these reference objects without a null check, so each
        // one is created up front.
        ActiveStrategyReference = new ScalarTimeSeriesReference(true);

        PurposedStrategyReference = new ScalarTimeSeriesReference(true);

        RequestedStrategyReference = new ScalarTimeSeriesReference(true);

        SystemOnOffTimeSeriesReference = new ScalarTimeSeriesReference(true);

        AutomaticSwitchTimeSeriesReference = new ScalarTimeSeriesReference(true);

        HydraulicStageTimeSeriesReference = new ScalarTimeSeriesReference(true);

        // Starts empty, but OnValidate rejects an empty list, so strategies must be added before
        // this state validates.
        AvailableStrategies = new Collection<ManagementStrategies>();
    }

    /// <summary>
    /// Strategia attualmente attiva
    /// </summary>
    public ScalarTimeSeries ActiveStrategy
    {
        get => ActiveStrategyReference.Instance;
        set => ActiveStrategyReference.Instance = value;
    }
    /// <summary>
    /// Strategia proposta da salvare sul PLC
    /// </summary>
    public ScalarTimeSeries PurposedStrategy
    {
        get => PurposedStrategyReference.Instance;
        set => PurposedStrategyReference.Instance = value;
    }
    /// <summary>
    /// Strategia richiesta da forzare sul PLC
    /// </summary>
    public ScalarTimeSeries RequestedStrategy
    {
        get => RequestedStrategyReference.Instance;
        set => RequestedStrategyReference.Instance = value;
    }
    /// <summary>
    /// Time series che indica se il sistema di gestione automatica è on oppure off
    /// </summary>
    public ScalarTimeSeries SystemOnOffTimeSeries
    {
        get => SystemOnOffTimeSeriesReference.Instance;
        set => SystemOnOffTimeSeriesReference.Instance = value;
    }
    /// <summary>
    /// Commutatore in automatico
    /// </summary>
    public ScalarTimeSeries AutomaticSwitchTimeSeries
    {
        get => AutomaticSwitchTimeSeriesReference.Instance;
        set => AutomaticSwitchTimeSeriesReference.Instance = value;
    }
    /// <summary>
    /// Stadio idraulico nel quale l'impianto opera. 
    /// </summary>
    [Obsolete]
    public ScalarTimeSeries HydraulicStageTimeSeries
    {
        get => HydraulicStageTimeSeriesReference.Instance;
        set => HydraulicStageTimeSeriesReference.Instance = value;
    }
    /// <summary>
    /// Insieme delle strategie disponibili a seconda di come è implementato nell'SCADA
    /// </summary>
    [DataMember]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(AvailableStrategies))]
    public Collection<ManagementStrategies> AvailableStrategies { get; set; }

    /// <summary>
    /// Explicit interface member that exposes the same series as ActiveStrategy, so callers using
    /// IGlobalControlState and callers using this class read one series.
    /// </summary>
    ScalarTimeSeries IGlobalControlState.ActiveStrategyTimeSeries => this.ActiveStrategy;

    /// <summary>
    /// Riferimento a time series che indica la strategia attualmente attiva
    /// </summary>
    [DataMember(Name = "ActiveStrategy")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "ActiveStrategy")]
    internal ScalarTimeSeriesReference ActiveStrategyReference { get; set; }
    /// <summary>
    /// Riferimento a time series che indica la strategia proposta da salvare sul PLC
    /// </summary>
    [DataMember(Name = "PurposedStrategy")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "PurposedStrategy")]
    private ScalarTimeSeriesReference PurposedStrategyReference { get; set; }
    /// <summary>
    /// Riferimento a time series che indica la strategia richiesta da forzare sul PLC
    /// </summary>
    [DataMember(Name = "RequestedStrategy")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "RequestedStrategy")]
    private ScalarTimeSeriesReference RequestedStrategyReference { get; set; }
    /// <summary>
    /// Time series che indica se il sistema di gestione automatica è on oppure off
    /// </summary>
    [DataMember(Name = "SystemOnOffTimeSeries")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "SystemOnOffTimeSeries")]
    [StandardInfluxQuantity(StandardQuantities.SwitchOpenCloseState)]
    private ScalarTimeSeriesReference SystemOnOffTimeSeriesReference { get; set; }
    /// <summary>
    /// Commutatore in automatico
    /// </summary>
    [DataMember(Name = "AutomaticSwitchTimeSeries")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "AutomaticSwitchTimeSeries")]
    [StandardInfluxQuantity(StandardQuantities.SwitchOpenCloseState)]
    private ScalarTimeSeriesReference AutomaticSwitchTimeSeriesReference { get; set; }
    /// <summary>
    /// Stadio idraulico nel quale l'impianto opera. 
    /// </summary>
    [DataMember(Name = "HydraulicStageTimeSeries")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "HydraulicStageTimeSeries")]
    [Obsolete]
    private ScalarTimeSeriesReference HydraulicStageTimeSeriesReference { get; set; }

    /// <inheritdoc/>
    protected override void OnSaveInfluxEntity(IInfluxEntitySaveChangesContext context)
    {
        // The base save runs first, then the missing series are created for this entity's own
        // references.
        base.OnSaveInfluxEntity(context);

        // A factory is passed rather than a data source instance, so a ManualScalarDataSource is
        // built by the reference itself when it creates the series.
        SystemOnOffTimeSeriesReference.CreateTimeSeriesWithSourceIfNotExists(() => new ManualScalarDataSource());

        AutomaticSwitchTimeSeriesReference.CreateTimeSeriesWithSourceIfNotExists(() => new ManualScalarDataSource());

        RequestedStrategyReference.CreateTimeSeriesWithSourceIfNotExists(() => new ManualScalarDataSource());

        PurposedStrategyReference.CreateTimeSeriesWithSourceIfNotExists(() => new ManualScalarDataSource());

        // The hydraulic stage reference is not given a series here, in step with its omission from
        // the reference check in OnValidate.
        ActiveStrategyReference.CreateTimeSeriesWithSourceIfNotExists(() => new ManualScalarDataSource());

        // Restores an empty collection when the list is null, so code that enumerates
        // AvailableStrategies after a save does not meet null.
        if (this.AvailableStrategies == null)
            this.AvailableStrategies = new Collection<ManagementStrategies>();
    }

    /// <inheritdoc/>
    protected override void OnValidate(IObjectValidationContext context)
    {
        base.OnValidate(context);

        // Checks only these five references; HydraulicStageTimeSeriesReference is not required.
        context.CheckEntityReferenceIsNotNull(this, ActiveStrategyReference, PurposedStrategyReference, RequestedStrategyReference, SystemOnOffTimeSeriesReference, AutomaticSwitchTimeSeriesReference);

        // A null or empty list yields one error and returns early, so the duplicate check below
        // runs only on a non-empty list.
        if (this.AvailableStrategies == null || !this.AvailableStrategies.Any())
        {
            context.AddError(new ObjectValidationError(ObjectValidationErrorType.Entity, EntitiesResources.AvailableStrategiesNotDefined));
            return;
        }

        // Groups strategies by Code and keeps groups with more than one member. Example: codes 1,
        // 2, 1 named A, B, C give one group, key 1, and the error below lists the names as "A;C".
        var duplicated = this.AvailableStrategies.GroupBy(s => s.Code).ToDictionary(s => s.Key, s => s.ToList()).Where(g => g.Value.Count > 1);
        foreach (var duplicate in duplicated)
            context.AddError(new ObjectValidationError(ObjectValidationErrorType.Entity, string.Format(EntitiesResources.DuplicatedStrategyCode, duplicate.Key, string.Join(";", duplicate.Value.Select(s => s.Name)))));
    }

    /// <inheritdoc/>
    protected override void OnValidateVersionContext(ReadOnlyCollection<IEntityBase> entities, ICollection<ObjectValidationError> errors)
    {
        // Adds no checks of its own beyond the base.
        base.OnValidateVersionContext(entities, errors);
    }

    /// <summary>
    /// Gives each series a value at the current time, writing only where none exists yet.
    /// </summary>
    protected override void OnInitializeSimulation(SimulationInitializationContext context)
    {
        // Read once so all five series are checked and seeded at the same instant.
        var utcNowInSeconds = DateTimeHelper.UtcNowInSeconds;

        // Throws instead of adding a validation error, because without a strategy there is no code
        // to seed the strategy series with.
        if (this.AvailableStrategies == null || !this.AvailableStrategies.Any())
            throw new InvalidOperationException("Available strategies are not defined.");
        // The first strategy in collection order becomes the starting value for all three strategy
        // series.
        var firstStrategy = this.AvailableStrategies.First();
        foreach (var ts in new[] { RequestedStrategy, PurposedStrategy, ActiveStrategy })
        {
            // A sample already stored at this time is kept. Example: if ActiveStrategy has a
            // sample but RequestedStrategy does not, only RequestedStrategy gets the first code.
            var sample = ts.GetDataSample(utcNowInSeconds);
            if (sample == null)
            {
                // The strategy's Code is stored as the sample's double value.
                sample = new DataSample<double>(utcNowInSeconds, firstStrategy.Code);
                ts.Source.SaveDataSample(sample);
            }
        }

        //impostati a 0
        foreach (var ts in new[] { SystemOnOffTimeSeries, AutomaticSwitchTimeSeries })
        {
            var sample = ts.GetDataSample(utcNowInSeconds);
            if (sample == null)
            {
                // The on/off and automatic switch series start at 0 when they have no sample at
                // this time.
                sample = new DataSample<double>(utcNowInSeconds, 0);
                ts.Source.SaveDataSample(sample);
            }
        }        
    }
}
