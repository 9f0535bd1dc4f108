/*
 * Describes an optimization run that keeps its files on disk, in one subfolder per execution under
 * a folder for each model.
 */
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using FendaVia.Influx.Execution;
using FendaVia.Influx.GlobalControl.Resources;

namespace FendaVia.Influx.GlobalControl.Execution
{
	[DataContract(Namespace = Constants.GlobalControlNamespace)]
	public class OptimizationModelExecution : ModelExecution<OptimizationModel>
	{
		public override bool UseFileStorage => true;

		public override string RunDirectory
		{
			get
			{
				// The Id is zero-padded to eight digits, so Id 42 gives Optimization/<model
				// name>/00000042 under the data directory.
				return Path.Combine(
					InfluxEnvironment.DataDirectory,
					"Optimization",
					PathHelper.GetValidStringForFileName(this.Model.Name),
					string.Format(CultureInfo.InvariantCulture, "{0:00000000}", this.Id));
			}
		}
	}
}
