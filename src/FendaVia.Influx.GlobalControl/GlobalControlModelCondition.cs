/*
 * Defines a condition that is met at a given time when the valid sample of its condition series at
 * that time equals ConditionValue; derived types build on it and may extend validation.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Diagnostics;
using FendaVia.Em2s.TimeSeries;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl
{
    [DataContract(Namespace = Constants.GlobalControlNamespace, Name = DataContractName)]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.GlobalControlModelCondition))]
    public abstract class GlobalControlModelCondition : IContextualValidatableObject
    {
        /// <summary>
        /// A fixed contract name, so the serialized name does not depend on the class name.
        /// </summary>
        internal const string DataContractName = "GlobalControlModelCondition";

        public GlobalControlModelCondition()
        {
            ConditionTimeSeriesReference = new ScalarTimeSeriesReference();
        }

        [DataMember, ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ConditionValue))]
        public double ConditionValue { get; set; }

        [ShowTimeSeriesInHierarchy]
        public ScalarTimeSeries ConditionTimeSeries
        {
            get => ConditionTimeSeriesReference.Instance;
            set => ConditionTimeSeriesReference.Instance = value;
        }

        [DataMember(Name = nameof(ConditionTimeSeries)), ConfigurationPersistable]
        [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.ConditionTimeSeries))]
        private ScalarTimeSeriesReference ConditionTimeSeriesReference { get; set; }

        /// <summary>
        /// Requires the condition series reference to be set; overrides that skip this base call
        /// drop that check.
        /// </summary>
        public virtual void Validate(IObjectValidationContext context)
        {
            context.CheckEntityReferenceIsNotNull(this, ConditionTimeSeriesReference);
        }

        public bool ConditionIsVerified(DateTime time)
        {
            if (ConditionTimeSeries != null)
            {
                var value = ConditionTimeSeries.GetValidDataSample(time);
                // The comparison is exact double equality: with ConditionValue 1, a sample of 1.0
                // passes but 0.9999 fails; an unset series, no valid sample or a missing one all
                // give false.
                if (value != null && value.IsNotMissing() && value.Value == ConditionValue)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
