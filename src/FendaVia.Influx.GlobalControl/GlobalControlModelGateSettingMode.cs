using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using System.Runtime.Serialization;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;
/// <summary>
/// Modalità di funzionamento
/// </summary>
[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), "GlobalControlModelGateSettingMode")]
public class GlobalControlModelGateSettingMode : GlobalControlModelCondition
{
    /// <summary>
    /// Constructor
    /// </summary>
    public GlobalControlModelGateSettingMode()
    {

    }

    /// <summary>
    /// Modalità di funzionamento
    /// </summary>
    [DataMember]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "Mode")]
    public GateRegulatorOperatingMode Mode { get; set; }
}
