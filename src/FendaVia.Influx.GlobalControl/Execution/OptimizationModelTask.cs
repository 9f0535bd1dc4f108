/*
 * Runs one optimization pass and returns the solved engine model. Execute first prunes old
 * executions, rounds the current time to the model's time step and saves a new execution record.
 * It then builds the engine model from the model definition and loads flows, limits, efficiency
 * and availability over the forecast window. Next it attaches domain priorities and calls
 * FindSolution. Success and failure both close the execution record and update the model fault
 * time series; a failure also stores the exception text and rethrows it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FendaVia.Influx.Entities;
using FendaVia.Em2s;
using FendaVia.Em2s.Diagnostics;
using FendaVia.Influx.Execution;
using FendaVia.Influx.Execution.TasksManagement;
using FendaVia.Influx.TimeSeries;

namespace FendaVia.Influx.GlobalControl.Execution
{
	public class OptimizationModelTask
	{
		public OptimizationModelTask(OptimizationModel model)
		{
			this.model = model;
		}

		public string DiagnosticFileName { get; set; }

		public FendaVia.Influx.GlobalControl.Optimization.Engine.ExecutableModel Execute(
							IInfluxTaskExecutionContext context)
		{
			// The cutoff is the unrounded current time minus RunHistoryRetentionDays, for example
			// seven days before now for a value of 7.
			CleanupHistory(context);

			// The rounded time is used for the run start, the forecast end and the execution
			// record.
			var currentTime = context.CurrentTime.RoundDate(this.model.TimeStep);

			// Create Model Execution
			OptimizationModelExecution modelExecution = context.ModelExecutionRepository.CreateNewModelExecution<OptimizationModelExecution>(
								this.model,
								this.model.Name,
								currentTime);

			modelExecution.Forecast = this.model.ForecastDuration;
			// Saved before the run, so the record exists even if a later step throws; the catch
			// block updates it and saves it again.
			context.ModelExecutionRepository.Save(modelExecution);

            // The run directory must exist before the engine is given a log file path inside it.
            PathHelper.CreateDirectoriesIfNotExists(modelExecution.RunDirectory);

			try
			{
				using (PerformanceTimeSeriesScope scope = new PerformanceTimeSeriesScope(this.model.PerformanceTimeSeries))
				{
					var executableModel = new FendaVia.Influx.GlobalControl.Optimization.Engine.ExecutableModel(this.model.GetModelDefinition(), this.model.TimeStep);

					var startInfo = new FendaVia.Influx.GlobalControl.Optimization.Engine.RunStartInfo(currentTime, currentTime + this.model.ForecastDuration, this.model.TimeStep);

					this.PrepareInputData(executableModel, startInfo);
					this.AppendPriorities(executableModel);

					var runModel = new FendaVia.Influx.GlobalControl.Optimization.Engine.RunModel(executableModel, startInfo)
					{
						LogFileName = Path.Combine(modelExecution.RunDirectory, "Optimization.csv"),
						DiagnosticFileName = this.DiagnosticFileName
					};

					runModel.FindSolution();

					// Execution time is recorded only on success; a failed run skips it.
					scope.SaveExecutionTime();

					modelExecution.ExecutionEnd(true);
					context.ModelExecutionRepository.Save(modelExecution);
					this.model.SaveModelFaultTimeSeries(currentTime, false, context.ComputeDispatcherFactory);

					return executableModel;
				}
			}
			catch (Exception exception)
			{
				// Any failure marks the model faulted, ends the record unsuccessfully and saves it
				// before rethrowing. This includes a Single lookup that finds no match or several
				// matches.
				this.model.SaveModelFaultTimeSeries(currentTime, true, context.ComputeDispatcherFactory);
				modelExecution.Errors = exception.ToString();
				modelExecution.ExecutionEnd(false);
				context.ModelExecutionRepository.Save(modelExecution);

				throw;
			}
		}

		private void PrepareInputData(FendaVia.Influx.GlobalControl.Optimization.Engine.ExecutableModel executableModel, FendaVia.Influx.GlobalControl.Optimization.Engine.RunStartInfo startInfo)
		{
			OptimizationModelTask.TraceSource.TraceVerbose(EntitiesResources.PreparingModelInputData);

			var rootNode = executableModel.RootDomain.RootNode;

			// Data is loaded for the window from the rounded start to the start plus the forecast
			// duration. The target flow uses valid samples, while the other series here use best
			// valid ones.
			rootNode.TargetFlow.AddDataSamples(
				this.model.Output.TargetFlowTimeSeries.GetValidDataSamples(startInfo.StartTime, startInfo.EndTime, true));

			rootNode.Flow.Current.AddDataSamples(
				this.model.Output.ModeledFlowTimeSeries.GetBestValidDataSamples(startInfo.StartTime, startInfo.EndTime, true));

			foreach (var modelRegulator in this.model.Regulators)
			{
				// Each model regulator must map to exactly one engine regulator by
				// ModelIdentifier; otherwise Single throws and the run fails.
				var regulator = executableModel.Entities.OfType<FendaVia.Influx.GlobalControl.Optimization.Engine.Regulator>().Single(r => r.Id == modelRegulator.ModelIdentifier);

				regulator.CurrentFlow.AddDataSamples(
					modelRegulator.ModeledFlowTimeSeries.GetBestValidDataSamples(startInfo.StartTime, startInfo.EndTime, true));

				if (modelRegulator.Regulator.MaximumAdmissibleFlow != null)
				{
					regulator.MaximumRegulationFlow.AddDataSamples(
						modelRegulator.Regulator.MaximumAdmissibleFlow.GetBestValidDataSamples(startInfo.StartTime, startInfo.EndTime, true));
				}

				if (modelRegulator.Regulator.MinimumAdmissibleFlow != null)
				{
					regulator.MinimumRegulationFlow.AddDataSamples(
						modelRegulator.Regulator.MinimumAdmissibleFlow.GetBestValidDataSamples(startInfo.StartTime, startInfo.EndTime, true));
				}

				if (modelRegulator.EfficiencyRatioTimeSeries != null)
				{
					// Only the sample valid at the start time is used; without one, the engine
					// keeps its existing ratio.
					regulator.EfficiencyRatio = modelRegulator.EfficiencyRatioTimeSeries.GetValidDataSample(startInfo.StartTime)?.Value ?? regulator.EfficiencyRatio;
				}

				if (modelRegulator.Regulator.SystemAvailableTimeSeries != null)
				{
					var systemAvailable = modelRegulator.Regulator.SystemAvailableTimeSeries.GetValidDataSample(startInfo.StartTime);

					// Any valid availability value other than 1 disables the regulator, so 0 gives
					// IsEnabled false. A missing sample leaves the regulator as it was, and
					// nothing here sets IsEnabled back to true.
					if (systemAvailable != null && systemAvailable.Value != 1)
					{
						regulator.IsEnabled = false;
					}
				}
			}
		}

		private void AppendPriorities(FendaVia.Influx.GlobalControl.Optimization.Engine.ExecutableModel executableModel)
		{
			foreach (var domain in this.model.Domains)
			{
				// Domains are matched by name, and their priorities look up regulators only among
				// that domain's own entities.
				var executableDomain = executableModel.AllDomains.Single(d => d.Name == domain.DomainName);

				if (domain.Priorities != null)
				{
					foreach (var priority in domain.Priorities)
					{
						var regulator = executableDomain.Entities.OfType<FendaVia.Influx.GlobalControl.Optimization.Engine.Regulator>().Single(r => r.Id == priority.RegulatorIdentifier);
						executableDomain.RegulatorPriorities.Add(new FendaVia.Influx.GlobalControl.Optimization.Engine.RegulatorPriority(regulator, priority.Percentage));
					}
				}
			}
		}

		private void CleanupHistory(IInfluxTaskExecutionContext context)
		{
			context.ModelExecutionRepository.DeleteHistory<OptimizationModelExecution>(
				context.CurrentTime.AddDays(-this.model.RunHistoryRetentionDays), this.model);
		}

		private readonly OptimizationModel model;

		private static readonly TraceSource TraceSource = Consts.CreateTraceSource();
	}
}
