using FendaVia.Em2s;
using System.Runtime.Serialization;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl
{
    /// <summary>
    /// Members are serialized by name through EnumMember, so renaming one breaks stored
    /// configurations. The numbers are not in declaration order, ControlUpstreamWaterLevel being
    /// 103 and ControlDownstreamWaterLevel 102, so code must go by value, not position. Gate modes
    /// use 101 to 104 and pump group modes 111 to 114, so apart from None the two sets never share
    /// a value.
    /// </summary>
    [DataContract(Namespace = Constants.GlobalControlNamespace)]
    [LocalizableDisplayName(typeof(EntitiesResources), "GateRegulatorOperatingMode")]
    public enum GateRegulatorOperatingMode
    {
        /// <summary>
        /// Aucune optimisation
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "OperatingModeNone")]
        None = 0,

        /// <summary>
        /// Ouverture partielle
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "OperatingModeControlGatePosition")]
        ControlGatePosition = 101,

        /// <summary>
        /// Consigne de niveau amont
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "OperatingModeControlUpstreamWaterLevel")]
        ControlUpstreamWaterLevel = 103,

        /// <summary>
        /// Consigne de niveau aval
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "OperatingModeControlDownstreamWaterLevel")]
        ControlDownstreamWaterLevel = 102,

        /// <summary>
        /// Consigne de debit amont
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "OperatingModeControlFlow")]
        ControlFlow = 104,
    }

    /// <summary>
    /// Type of operation that can be performed on a pump group regulator.
    /// </summary>
    [DataContract(Namespace = Constants.GlobalControlNamespace)]
    [LocalizableDisplayName(typeof(EntitiesResources), "PumpGroupRegulatorOperatingMode")]
    public enum PumpGroupRegulatorOperatingMode
    {
        /// <summary>
        /// Aucune optimisation
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "OperatingModeNone")]
        None = 0,

        /// <summary>
        /// Stratégie d'élevation selon le Pompage aval 
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "ControlPumpingScale")]
        ControlPumpingScale = 111,

        /// <summary>
        /// Stratégie d'élevation selon le niveau aval 
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "OperatingModeControlDownstreamWaterLevel")]
        ControlDownstreamWaterLevel = 112,

        /// <summary>
        /// Stratégie d'élevation selon le niveau amont 
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "OperatingModeControlUpstreamWaterLevel")]
        ControlUpstreamWaterLevel = 113,

        /// <summary>
        /// Stratégie d'élevation selon le debit 
        /// </summary>
        [EnumMember]
        [LocalizableEnumMemberDisplayName(typeof(EntitiesResources), "OperatingModeControlFlow")]
        ControlFlow = 114,
    }
}
