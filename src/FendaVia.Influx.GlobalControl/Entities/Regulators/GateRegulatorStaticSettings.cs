/*
 * Holds the static control settings of a gate regulator: a collection of series with initial
 * values and four control series for gate position, flow, downstream and upstream water level.
 * Each public series property wraps a private persisted reference tagged with its quantity:
 * percent for position, flow for flow and height for both levels. Only the position series is
 * created up front and required by validation; GateRegulator and GlobalControlModel check the flow
 * and level series for null and skip any that are unset.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Influx.TimeSeries;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl
{
    [DataContract(Namespace = Constants.GlobalControlNamespace)]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.GateRegulatorStaticSettings))]
    public class GateRegulatorStaticSettings : InfluxEntity
    {
        public GateRegulatorStaticSettings()
        {
            // Only the position reference receives a series here; the flow and level references
            // are left for configuration to fill.
            StaticSettingsCollection = new EntityCollection<ScalarTimeSeriesWithInitialValue>();
            ControlPositionPercentTimeSeriesReference = new ScalarTimeSeriesReference(true);
            ControlFlowTimeSeriesReference = new ScalarTimeSeriesReference(true);
            ControlDownstreamWaterLevelTimeSeriesReference = new ScalarTimeSeriesReference(true);
            ControlUpstreamWaterLevelTimeSeriesReference = new ScalarTimeSeriesReference(true);

            // The new position series takes its values from a model data source and is named from
            // the localized resources.
            ControlPositionPercentTimeSeries = new ScalarTimeSeries
            {
                Name = EntitiesResources.ControlPositionPercentTimeSeries,
                Source = new ModelScalarDataSource()
            };
        }

        /// <summary>
        /// Exposes the collection's list under the name the collection is serialized with.
        /// </summary>
        public IList<ScalarTimeSeriesWithInitialValue> StaticSettings => StaticSettingsCollection.Collection;

        public ScalarTimeSeries ControlPositionPercentTimeSeries
        {
            get => ControlPositionPercentTimeSeriesReference.Instance;
            set => ControlPositionPercentTimeSeriesReference.Instance = value;
        }

        public ScalarTimeSeries ControlFlowTimeSeries
        {
            get => ControlFlowTimeSeriesReference.Instance;
            set => ControlFlowTimeSeriesReference.Instance = value;
        }

        public ScalarTimeSeries ControlDownstreamWaterLevelTimeSeries
        {
            get => ControlDownstreamWaterLevelTimeSeriesReference.Instance;
            set => ControlDownstreamWaterLevelTimeSeriesReference.Instance = value;
        }

        public ScalarTimeSeries ControlUpstreamWaterLevelTimeSeries
        {
            get => ControlUpstreamWaterLevelTimeSeriesReference.Instance;
            set => ControlUpstreamWaterLevelTimeSeriesReference.Instance = value;
        }

        /// <summary>
        /// Persisted under the name StaticSettings, so the serialized form uses the public
        /// property's name rather than this private one.
        /// </summary>
        [DataMember(Name = nameof(StaticSettings)), ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.StaticSettings))]
        private EntityCollection<ScalarTimeSeriesWithInitialValue> StaticSettingsCollection { get; set; }

        /// <summary>
        /// The four references below follow the same pattern: persisted under the public property
        /// name, with a localized label and a standard quantity for units.
        /// </summary>
        [ConfigurationPersistable, DataMember(Name = nameof(ControlPositionPercentTimeSeries))]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ControlPositionPercentTimeSeries))]
        [StandardInfluxQuantity(StandardQuantities.Percent)]
        private ScalarTimeSeriesReference ControlPositionPercentTimeSeriesReference { get; set; }

        [ConfigurationPersistable, DataMember(Name = nameof(ControlFlowTimeSeries))]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ControlFlowTimeSeries))]
        [StandardInfluxQuantity(StandardQuantities.Flow)]
        private ScalarTimeSeriesReference ControlFlowTimeSeriesReference { get; set; }

        [ConfigurationPersistable, DataMember(Name = nameof(ControlDownstreamWaterLevelTimeSeries))]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ControlDownstreamWaterLevelTimeSeries))]
        [StandardInfluxQuantity(StandardQuantities.Height)]
        private ScalarTimeSeriesReference ControlDownstreamWaterLevelTimeSeriesReference { get; set; }

        [ConfigurationPersistable, DataMember(Name = nameof(ControlUpstreamWaterLevelTimeSeries))]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ControlUpstreamWaterLevelTimeSeries))]
        [StandardInfluxQuantity(StandardQuantities.Height)]
        private ScalarTimeSeriesReference ControlUpstreamWaterLevelTimeSeriesReference { get; set; }

        /// <summary>
        /// Only the position reference is required; the flow and level series may stay unset.
        /// </summary>
        protected override void OnValidate(IObjectValidationContext context)
        {
            base.OnValidate(context);
            context.CheckEntityReferenceIsNotNull(this, ControlPositionPercentTimeSeriesReference);
        }
    }
}
