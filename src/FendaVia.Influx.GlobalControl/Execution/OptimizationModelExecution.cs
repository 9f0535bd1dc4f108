using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using FendaVia.Influx.Execution;

namespace FendaVia.Influx.GlobalControl.Execution
{
	[DataContract(Namespace = "http://schemas.fendavia.com/influx/GlobalControl/1.0.0")]
	public class OptimizationModelExecution : ModelExecution<OptimizationModel>
	{
		public override bool UseFileStorage => true;

		public override string RunDirectory
		{
			get
			{
				return Path.Combine(
					InfluxEnvironment.DataDirectory,
					"Optimization",
					PathHelper.GetValidStringForFileName(this.Model.Name),
					string.Format(CultureInfo.InvariantCulture, "{0:00000000}", this.Id));
			}
		}
	}
}
