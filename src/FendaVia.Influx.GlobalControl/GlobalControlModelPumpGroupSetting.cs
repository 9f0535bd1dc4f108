using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;
/// <summary>
/// Impostazione su un regolatore di gruppo di pompaggio
/// </summary>
[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), "GlobalControlModelPumpGroupSetting")]
public class GlobalControlModelPumpGroupSetting
{
    /// <summary>
    /// Constructor
    /// </summary>
    public GlobalControlModelPumpGroupSetting()
    {
        // The reference is created here so the PumpGroupRegulator property can read and write
        // through it without a null check. It is the member serialized under the name
        // "PumpGroupRegulator".
        PumpGroupRegulatorReference = new EntityReference<PumpGroupRegulator>();

        // Modes has a public setter, so only a newly constructed object is sure to start with an
        // empty list.
        Modes = new Collection<GlobalControlModelPumpGroupSettingMode>();
    }

    /// <summary>
    /// Regolatore di gruppo di pompaggio
    /// </summary>
    public PumpGroupRegulator PumpGroupRegulator
    {
        get { return PumpGroupRegulatorReference.Instance; }
        set { PumpGroupRegulatorReference.Instance = value; }
    }

    /// <summary>
    /// Modalità di funzionamento di default
    /// </summary>
    [DataMember]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "DefaultMode")]
    public PumpGroupRegulatorOperatingMode DefaultMode { get; set; }
    /// <summary>
    /// Modalità di funzionamento
    /// </summary>
    [DataMember]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "Modes")]
    public Collection<GlobalControlModelPumpGroupSettingMode> Modes { get; set; }

    /// <summary>
    /// Regolatore di gruppo di pompaggio
    /// </summary>
    [DataMember(Name = "PumpGroupRegulator")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "PumpGroupRegulator")]
    private EntityReference<PumpGroupRegulator> PumpGroupRegulatorReference { get; set; }
}
