/*
 * Configures a global control model over one collection system, with gate and pump group settings,
 * optimization models, a scheduler and a time-series trigger. Execute runs the model through a
 * single GlobalControlModelTask, created on first use and reused, while a lock keeps runs from
 * overlapping. Before a simulation, OnInitializeSimulation merges the control series of every gate
 * and pump group regulator's static settings into the trigger's series. The model reports no
 * output series.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Core.Common.Diagnostics;
using FendaVia.Em2s.Hierarchy;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Entities;
using FendaVia.Influx.Execution;
using FendaVia.Influx.GlobalControl.Execution;
using FendaVia.Influx.GlobalControl.Utils;
using FendaVia.Influx.TimeSeries;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl
{
    [DataContract(Namespace = Constants.GlobalControlNamespace)]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.GlobalControlModel))]
    public class GlobalControlModel : Model, ITriggeredTask
    {
        /// <summary>
        /// Created lazily by Execute and kept for every later call.
        /// </summary>
        private GlobalControlModelTask executionTask;
        /// <summary>
        /// Guards both the lazy creation and the run itself, so concurrent Execute calls wait and
        /// share one task.
        /// </summary>
        private readonly object sync = new object();

        public GlobalControlModel()
        {
            // InfluxScheduler and TimeSeriesTrigger are not created here and stay null until
            // configured.
            CollectionSystemReference = new EntityReference<CollectionSystem>();
            Gates = new Collection<GlobalControlModelGateSetting>();
            PumpGroups = new Collection<GlobalControlModelPumpGroupSetting>();
            Models = new Collection<GlobalControlModelOptimization>();
        }

        [DataMember, ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.RunImmediatelyAfterStartup))]
        public bool RunImmediatelyAfterStartup { get; set; }

        [DataMember, ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Scheduler))]
        [Required]
        public InfluxSchedulerConfiguration InfluxScheduler { get; set; }

        [DataMember, ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.TimeSeriesTrigger))]
        public TimeSeriesTriggerConfiguration TimeSeriesTrigger { get; set; }

        [DataMember, ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Gates))]
        public Collection<GlobalControlModelGateSetting> Gates { get; set; }

        [DataMember, ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.PumpGroup))]
        public Collection<GlobalControlModelPumpGroupSetting> PumpGroups { get; set; }

        [DataMember, ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Models))]
        public Collection<GlobalControlModelOptimization> Models { get; set; }

        public CollectionSystem CollectionSystem
        {
            get => CollectionSystemReference.Instance;
            set => CollectionSystemReference.Instance = value;
        }

        [DataMember(Name = nameof(CollectionSystem)), ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.CollectionSystem))]
        private EntityReference<CollectionSystem> CollectionSystemReference { get; set; }

        public void Execute(IInfluxTaskExecutionContext context)
        {
            // Holding the lock during the whole run, not just during creation, means a second call
            // blocks until the current execution finishes.
            lock (sync)
            {
                if (executionTask == null)
                {
                    executionTask = new GlobalControlModelTask(this);
                }

                executionTask.Execute(context);
            }
        }

        public override IReadOnlyList<Em2s.TimeSeries.ITimeSeriesBase> GetOutputTimeSeries(
            IExecutionEntityStore entityStore)
        {
            // Returns a new empty list on every call; this model declares no output series.
            return new List<ITimeSeriesBase>();
        }

        protected override void OnValidate(IObjectValidationContext context)
        {
            base.OnValidate(context);

            context.CheckEntityReferenceIsNotNull(this, CollectionSystemReference);
        }

        protected override void OnInitializeSimulation(SimulationInitializationContext context)
        {
            base.OnInitializeSimulation(context);

            // The trigger's current series are copied first, because the trigger list is cleared
            // before the merged result is added back. TimeSeriesTrigger, each gate's GateRegulator
            // and StaticSettings, and each pump group's regulator and settings must be non-null,
            // as they are read directly.
            var timeSeriesCollection = new List<ScalarTimeSeries>(TimeSeriesTrigger.TimeSeries);
            // Four series per gate and four per pump group are appended; unset ones come through
            // as null and are filtered out below.
            timeSeriesCollection.AddRange(Gates.Select(g => g.GateRegulator.StaticSettings.ControlFlowTimeSeries));
            timeSeriesCollection.AddRange(Gates.Select(g => g.GateRegulator.StaticSettings.ControlPositionPercentTimeSeries));
            timeSeriesCollection.AddRange(
                Gates.Select(g => g.GateRegulator.StaticSettings.ControlDownstreamWaterLevelTimeSeries));
            timeSeriesCollection.AddRange(
                Gates.Select(g => g.GateRegulator.StaticSettings.ControlUpstreamWaterLevelTimeSeries));
            timeSeriesCollection.AddRange(
                PumpGroups.Select(g => g.PumpGroupRegulator.StaticSettings.ControlFlowTimeSeries));
            timeSeriesCollection.AddRange(
                PumpGroups.Select(g => g.PumpGroupRegulator.StaticSettings.ControlDownstreamWaterLevelTimeSeries));
            timeSeriesCollection.AddRange(
                PumpGroups.Select(g => g.PumpGroupRegulator.StaticSettings.ControlUpstreamWaterLevelTimeSeries));
            timeSeriesCollection.AddRange(
                PumpGroups.Select(g => g.PumpGroupRegulator.StaticSettings.ControlPumpingScaleTimeSeries));

            TimeSeriesTrigger.TimeSeries.Clear();
            // Null entries are dropped and repeats removed, keeping first-seen order; for example,
            // trigger series A with one gate whose flow is A and position is B, other series
            // unset, leaves A, B.
            TimeSeriesTrigger.TimeSeries.AddRange(timeSeriesCollection.Where(t => t != null).Distinct());
        }
    }
}
