using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl;
/// <summary>
/// Impostazione su un regolatore di apertura paratoia
/// </summary>
[DataContract(Namespace = Constants.GlobalControlNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), "GlobalControlModelGateSetting")]
public class GlobalControlModelGateSetting
{
    /// <summary>
    /// Constructor
    /// </summary>
    public GlobalControlModelGateSetting()
    {
        // The reference is created here so the GateRegulator property can read and write through
        // it without a null check. It is the member serialized under the name "GateRegulator".
        GateRegulatorReference = new EntityReference<GateRegulator>();

        // Modes has a public setter, so only a newly constructed object is sure to start with an
        // empty list.
        Modes = new Collection<GlobalControlModelGateSettingMode>();
    }

    /// <summary>
    /// Regolatore di apertura paratoia
    /// </summary>
    public GateRegulator GateRegulator
    {
        get { return GateRegulatorReference.Instance; }
        set { GateRegulatorReference.Instance = value; }
    }

    /// <summary>
    /// Modalità di funzionamento di default
    /// </summary>
    [DataMember]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "DefaultMode")]
    public GateRegulatorOperatingMode DefaultMode { get; set; }
    /// <summary>
    /// Modalità di funzionamento
    /// </summary>
    [DataMember]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "Modes")]
    public Collection<GlobalControlModelGateSettingMode> Modes { get; set; }

    /// <summary>
    /// Regolatore di apertura paratoia
    /// </summary>
    [DataMember(Name = "GateRegulator")]
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(EntitiesResources), "GateRegulator")]
    private EntityReference<GateRegulator> GateRegulatorReference { get; set; }
}
