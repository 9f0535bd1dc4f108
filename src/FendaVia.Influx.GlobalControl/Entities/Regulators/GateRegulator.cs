/*
 * Describes a regulator entity that drives one rectangular gate, with its static settings and a
 * position set-point series in percent, on top of the inherited flow and water-level set-points.
 * Each public property wraps a private reference, and the references are what gets persisted and
 * serialized under the public names. The four set-point series map to operating-mode integers
 * through CreateModeValueDictionary, and GetModeValueFromTimeSeries turns a series back into its
 * mode. The controller and equipment tabs build charts that show only the groups whose control
 * series are set in StaticSettings.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Client;
using FendaVia.Influx.Entities;
using FendaVia.Influx.GlobalControl.Execution;
using FendaVia.Influx.GlobalControl.Utils;
using FendaVia.Influx.TimeSeries;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Influx.Entities.InletOutlet;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl
{
    [DataContract(Namespace = Constants.GlobalControlNamespace)]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.GateRegulator))]
    public class GateRegulator : Regulator
    {
        /// <summary>
        /// Starts with empty gate and settings references and a fresh position series backed by a
        /// model data source, named from the localized resources.
        /// </summary>
        public GateRegulator()
        {
            GateReference = new EntityReference<RectangularGate>();
            StaticSettingsReference = new EntityReference<GateRegulatorStaticSettings>();

            ControlPositionPercentTimeSeriesReference =
                new ScalarTimeSeriesReference(true);

            ControlPositionPercentTimeSeries =
                new ScalarTimeSeries
                {
                    Name = EntitiesResources.ControlPositionPercentTimeSeries,
                    Source = new ModelScalarDataSource()
                };
        }

        public RectangularGate Gate
        {
            get => GateReference.Instance;
            set => GateReference.Instance = value;
        }

        public GateRegulatorStaticSettings StaticSettings
        {
            get => StaticSettingsReference.Instance;
            set => StaticSettingsReference.Instance = value;
        }

        public ScalarTimeSeries ControlPositionPercentTimeSeries
        {
            get => ControlPositionPercentTimeSeriesReference.Instance;
            set => ControlPositionPercentTimeSeriesReference.Instance = value;
        }

        /// <summary>
        /// Required and persisted as Gate; validation also checks it together with the settings
        /// reference.
        /// </summary>
        [ConfigurationPersistable, DataMember(Name = nameof(Gate)), Required]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.Gate))]
        private EntityReference<RectangularGate> GateReference { get; set; }

        [DataMember(Name = nameof(StaticSettings)), ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.StaticSettings))]
        private EntityReference<GateRegulatorStaticSettings> StaticSettingsReference { get; set; }

        [ConfigurationPersistable, DataMember(Name = nameof(ControlPositionPercentTimeSeries))]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ControlPositionPercentTimeSeries))]
        [StandardInfluxQuantity(StandardQuantities.Percent)]
        private ScalarTimeSeriesReference ControlPositionPercentTimeSeriesReference { get; set; }

        /// <summary>
        /// Yields the set-points in a fixed order: downstream level, upstream level, flow, then
        /// position; the first three are inherited from Regulator.
        /// </summary>
        public override IEnumerable<ScalarTimeSeries> GetControlSetPointTimeSeries()
        {
            yield return ControlDownstreamWaterLevelTimeSeries;
            yield return ControlUpstreamWaterLevelTimeSeries;
            yield return ControlFlowTimeSeries;
            yield return ControlPositionPercentTimeSeries;
        }

        public override int GetModeValueFromTimeSeries(TimeSeriesBase modeTimeSeries)
        {
            base.GetModeValueFromTimeSeries(modeTimeSeries);

            // A null series or an Id absent from ModeValuesByTimeSeriesId gives the integer for
            // GateRegulatorOperatingMode.None rather than an exception.
            if (modeTimeSeries != null &&
                ModeValuesByTimeSeriesId.TryGetValue(modeTimeSeries.Id, out int modeValue))
            {
                return modeValue;
            }

            return GateRegulatorOperatingModeParser.ToInt(GateRegulatorOperatingMode.None);
        }

        public override bool TryGetControlTimeSeriesById(Guid id, out ScalarTimeSeries timeSeries)
        {
            // Inherited control series are searched first; only if none matches is the gate's own
            // position series compared, and on a miss the out value is set to null.
            if (base.TryGetControlTimeSeriesById(id, out timeSeries))
            {
                return true;
            }

            if (ControlPositionPercentTimeSeries.Id == id)
            {
                timeSeries = ControlPositionPercentTimeSeries;
                return true;
            }

            timeSeries = null;
            return false;
        }

        protected override void OnValidate(IObjectValidationContext context)
        {
            base.OnValidate(context);

            context.CheckEntityReferenceIsNotNull(this, GateReference, StaticSettingsReference);
            context.CheckEntityReferenceIsNotNull(this, ControlPositionPercentTimeSeriesReference);
        }

        protected override void PopulateControllerTab(EntityDetails details, bool hasCollectionSystemAncestor)
        {
            // Groups are added in the order position, flow, upstream level, downstream level,
            // operating, extra; each control group appears only when its series is set in
            // StaticSettings, and the flow and level groups pair it with the gate's measured
            // series.
            EntityDetailsSection section = details.CreateNewSection(EntitiesResources.ControllerTab, 0);
            Chart chart = AddControllerContent(section, hasCollectionSystemAncestor);

            if (StaticSettings.ControlPositionPercentTimeSeries != null)
            {
                CreatePositionChartGroup(chart);
            }

            if (StaticSettings.ControlFlowTimeSeries != null)
            {
                CreateFlowChartGroup(chart, Gate.FlowTimeSeries);
            }

            if (StaticSettings.ControlUpstreamWaterLevelTimeSeries != null)
            {
                CreateUpstreamLevelChartGroup(chart, Gate.UpstreamHeightTimeSeries);
            }

            if (StaticSettings.ControlDownstreamWaterLevelTimeSeries != null)
            {
                CreateDownstreamLevelChartGroup(chart, Gate.DownstreamHeightTimeSeries);
            }

            CreateOperatingChartGroup(chart);

            // The extra group depends on an optional attached property; when that property is
            // absent or its Series is null, the group is skipped.
            var additionalTimeSeries = GetAttachedProperty<ExtraDisplayOptionsTimeSeriesCollection>()?.Series;
            if (additionalTimeSeries != null)
            {
                CreateAdditionalSeriesChartGroup(chart, additionalTimeSeries);
            }
        }

        protected override void PopulateEquipmentTab(ClientCompositionContext context, EntityDetails details)
        {
            // The section title combines the localized gate label in brackets with the gate's
            // name, and the gate fills the chart itself.
            Chart chart = details.CreateNewSection($"[{EntitiesResources.Gate}] {Gate.Name}").CreateChart();
            Gate.BuildGateSection(context, chart);
        }

        protected sealed override Dictionary<Guid, int> CreateModeValueDictionary()
        {
            // Each of the four series must be set here, since its Id is read; two series sharing
            // an Id would make the initializer throw ArgumentException on the duplicate key.
            Dictionary<Guid, int> modeValues = new Dictionary<Guid, int>
            {
                { ControlFlowTimeSeries.Id, GateRegulatorOperatingModeParser.ToInt(GateRegulatorOperatingMode.ControlFlow) },
                { ControlPositionPercentTimeSeries.Id, GateRegulatorOperatingModeParser.ToInt(GateRegulatorOperatingMode.ControlGatePosition) },
                { ControlUpstreamWaterLevelTimeSeries.Id, GateRegulatorOperatingModeParser.ToInt(GateRegulatorOperatingMode.ControlUpstreamWaterLevel) },
                { ControlDownstreamWaterLevelTimeSeries.Id, GateRegulatorOperatingModeParser.ToInt(GateRegulatorOperatingMode.ControlDownstreamWaterLevel) }
            };
            return modeValues;
        }

        private void CreatePositionChartGroup(Chart chart)
        {
            // Shows the gate's measured position beside the regulator's own position series and
            // the static-settings position, the last drawn as steps.
            chart.CreateGroup(EntitiesResources.PositionChartGroup)
                .AddTimeSeries(Gate.GatePositionTimeSeries)
                .AddTimeSeries(ControlPositionPercentTimeSeries)
                .AddTimeSeries(StaticSettings.ControlPositionPercentTimeSeries, ChartDataStyleType.Step);
        }
    }
}
