/*
 * Holds the data contract namespace that this assembly's serialized types share, and builds a
 * trace source named after this namespace.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s;

namespace FendaVia.Influx.GlobalControl;

[ExcludeFromCodeCoverage]
internal static class Consts
{
    public const string DataContractNamespace = "http://schemas.fendavia.example/influx/GlobalControl/1.0.0";

    public static TraceSource CreateTraceSource()
    {
        return TraceSourceExtensions.Create(typeof(Consts).Namespace);
    }
}
