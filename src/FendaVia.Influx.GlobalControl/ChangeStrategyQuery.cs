using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl;

/// <summary>
/// Allows to parse body as an object
/// </summary>
[DataContract(Namespace = Consts.DataContractNamespace)]
public class ChangeStrategyQuery
{
    /// <summary>
    /// True if the automatic strategy switch is requested, False otherwise
    /// </summary>
    [DataMember]
    public bool AutomaticSwitch { get; set; }

    /// <summary>
    /// True if the system is on, False otherwise
    /// </summary>
    [DataMember]
    public bool SystemStatus { get; set; }

    /// <summary>
    /// Strategy code
    /// </summary>
    [DataMember]
    public int StrategyCode { get; set; }
}
