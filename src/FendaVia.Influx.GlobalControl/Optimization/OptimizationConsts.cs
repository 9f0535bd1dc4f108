/*
 * Defines one shared string constant, a schema namespace URI for optimization data.
 */
namespace FendaVia.Influx.GlobalControl.Optimization
{
    public static class OptimizationConsts
    {
        public const string DataContractNamespace = "http://schemas.fendavia.com/influx/optimization/1.0.0";
    }
}
