/*
 * Regulator link for pumps; it adds no members to Regulator.
 */
using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl.Optimization.Model
{
    [DataContract(Namespace = OptimizationConsts.DataContractNamespace)]
    public class PumpRegulator : Regulator
    {
    }
}
