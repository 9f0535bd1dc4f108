using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl;

/// <summary>
/// Strategies returned for a collection system
/// </summary>
[DataContract(Namespace = Consts.DataContractNamespace)]
public class StrategiesResult
{
    /// <summary>
    /// Strategies
    /// </summary>
    [DataMember]
    public List<ManagementStrategies> Strategies { get; set; }

    /// <summary>
    /// Enable button change strategies
    /// </summary>
    [DataMember]
    public bool EnableChangeStrategy { get; set; }
}
