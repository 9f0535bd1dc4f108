/*
 * Holds the Global Control namespace URI as a compile-time constant.
 */
namespace FendaVia.Influx.GlobalControl.Resources;

internal static class Constants
{
    public const string GlobalControlNamespace = "http://schemas.fendavia.com/influx/GlobalControl/1.0.0";
}
