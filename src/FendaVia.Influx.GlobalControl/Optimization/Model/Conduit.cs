/*
 * Serialized link that carries the transport duration the engine-side conduit reads as its
 * transfer duration.
 */
using System;
using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl.Optimization.Model
{
    [DataContract(Namespace = OptimizationConsts.DataContractNamespace)]
    public class Conduit : Link
    {
        [DataMember]
        public TimeSpan TransportDuration { get; set; }
    }
}
