using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl.Optimization.Model
{
    [DataContract(Namespace = "http://schemas.fendavia.com/influx/optimization/1.0.0")]
    public class PumpRegulator : Regulator
    {
    }
}
