using FendaVia.Influx.Client;
using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl;
/// <summary>
/// Widget Stato GlobalControl
/// </summary>
public class GlobalControlWidget : Widget
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="context">Contesto di composizione del client</param>
    public GlobalControlWidget(IClientCompositionContext context) : base(context)
    {
    }

    /// <summary>
    /// Modalità operativa da PLC
    /// </summary>
    [DataMember]
    public ClientTimeSeries<double> PlcOperatingModeTimeSeries { get; set; }

    /// <summary>
    /// Sistema disponibile
    /// </summary>
    [DataMember]
    public ClientTimeSeries<double> SystemAvailableTimeSeries { get; set; }

    /// <summary>
    /// Modalità operativa attiva
    /// </summary>
    [DataMember]
    public ClientTimeSeries<double> OperatingModeTimeSeries { get; set; }

    /// <summary>
    /// Anomalia rilevata
    /// </summary>
    [DataMember]
    public ClientTimeSeries<double> FaultTimeSeries { get; set; }
}
