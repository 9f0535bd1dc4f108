/*
 * Adds a rectangular gate's time series to a chart, creating one group each for flow, upstream
 * height, downstream height and position. A series that is null is skipped, so its group is never
 * created.
 */
using FendaVia.Influx.Client;
using FendaVia.Influx.Entities.InletOutlet;

namespace FendaVia.Influx.GlobalControl.Utils
{
    public static class GateSectionExtensions
    {
        public static void BuildGateSection(this RectangularGate gate, ClientCompositionContext context, Chart chart)
        {
            if (gate.FlowTimeSeries != null)
            {
                chart.CreateGroup(EntitiesResources.FlowChartGroup).AddTimeSeries(gate.FlowTimeSeries);
            }

            if (gate.UpstreamHeightTimeSeries != null)
            {
                chart.CreateGroup(EntitiesResources.UpstreamLevelChartGroup).AddTimeSeries(gate.UpstreamHeightTimeSeries);
            }

            if (gate.DownstreamHeightTimeSeries != null)
            {
                chart.CreateGroup(EntitiesResources.DownstreamLevelChartGroup).AddTimeSeries(gate.DownstreamHeightTimeSeries);
            }

            if (gate.GatePositionTimeSeries != null)
            {
                // The position series is the only one added with the Step chart style.
                chart.CreateGroup(EntitiesResources.PositionChartGroup).AddTimeSeries(gate.GatePositionTimeSeries, ChartDataStyleType.Step);
            }
        }
    }
}
