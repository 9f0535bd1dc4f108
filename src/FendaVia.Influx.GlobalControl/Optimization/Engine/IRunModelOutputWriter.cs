/*
 * Writes an ExecutableModel's domain data along with caller-supplied header text.
 */
namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
    public interface IRunModelOutputWriter
    {
        void WriteDomainData(ExecutableModel model, string headerText);
    }
}
