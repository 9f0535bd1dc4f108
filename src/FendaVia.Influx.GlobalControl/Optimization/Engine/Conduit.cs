/*
 * Engine-side conduit link: it reads the model conduit's transport duration once at construction
 * and reports it as the link's transfer duration.
 */
using System;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
    public class Conduit : Link
    {
        private readonly TimeSpan transportDuration;

        public Conduit(IOptimizationModel model, Model.Conduit modelEntity)
            : base(model, modelEntity)
        {
            this.transportDuration = modelEntity.TransportDuration;
        }

        public override TimeSpan TransfertDuration => this.transportDuration;
    }
}
