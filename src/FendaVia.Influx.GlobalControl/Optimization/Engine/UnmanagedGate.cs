/*
 * A link for an unmanaged gate whose transfer duration is always zero.
 */
namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
    using System;

    public class UnmanagedGate : Link
    {
        public UnmanagedGate(IOptimizationModel model, FendaVia.Influx.GlobalControl.Optimization.Model.UnmanagedGate modelEntity) 
            : base(model, modelEntity)
        {
        }

        public override TimeSpan TransfertDuration
        {
            get
            {
                return TimeSpan.Zero;
            }
        }
    }
}
