/*
 * Abstract controlled link, bounded by a minimum and maximum flow and optionally by a list of
 * discrete flows. Its upstream node opens a sub-domain during decomposition.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl.Optimization.Model
{
    [DataContract(Name = "Regulator", Namespace = OptimizationConsts.DataContractNamespace)]
    public abstract class Regulator : Link
    {
        protected Regulator()
        {
            // The 0 to 10 defaults apply only to new instances, because deserialization skips this
            // constructor.
            MaximumFlowCapacity = 10.0;
            MinimumFlowCapacity = 0.0;
            DiscreteFlows = new List<double>();
        }

        [DataMember]
        public double MaximumFlowCapacity { get; set; }

        [DataMember]
        public double MinimumFlowCapacity { get; set; }

        [DataMember]
        public List<double> DiscreteFlows { get; set; }
    }
}
