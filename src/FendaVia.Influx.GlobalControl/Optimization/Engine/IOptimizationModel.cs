/*
 * Exposes the time step an optimization model uses for routing.
 */
using System;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
    public interface IOptimizationModel
    {
        public TimeSpan RoutingTimeStep { get; }
    }
}
