/*
 * An entry node whose InjectionFlow series is the starting point of static routing.
 */
namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	public class Inlet : Node
	{
		public Inlet(IOptimizationModel model, Optimization.Model.Inlet modelEntity)
			: base(model, modelEntity)
		{
			InjectionFlow = new DataSeries(model, this, "InjectionFlow");
		}

		public DataSeries InjectionFlow { get; private set; }
	}
}
