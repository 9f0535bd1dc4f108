/*
 * Runs one global control computation and decides whether to write out its regulator setpoints.
 * Execute passes ExecuteTask to TaskExecutionHelper as the model body. ExecuteTask computes the
 * setpoints and dumps them when a periodic trigger fired or when they differ from the last dumped
 * set. A dump opens one compute dispatcher named after the model, advances a sequence number and
 * writes every gate and pump group setpoint to its regulator's time series. previousResultSet and
 * setPointNumber persist between calls, so change detection only works when the same instance is
 * reused.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Influx;
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Execution;
using FendaVia.Influx.Execution.TasksManagement;
using FendaVia.Influx.TimeSeries;
using Lordetro.Em2s.Application.TimeSeries;
using System.Linq;

namespace FendaVia.Influx.GlobalControl.Execution
{
	public class GlobalControlModelTask
	{
		public GlobalControlModelTask(GlobalControlModel model)
		{
			this.model = model;
		}

		public string DiagnosticFileName { get; set; }

		public void Execute(IInfluxTaskExecutionContext context)
		{
			// The lambda ignores its own argument and passes the outer context on to ExecuteTask.
			TaskExecutionHelper.ExecuteModelAndSaveExecutionAndFaultTimeSeries(
					this.model,
					context,
					(c) =>
					{
						this.ExecuteTask(context);
					});
		}

		public void ExecuteTask(IInfluxTaskExecutionContext context)
		{
			// Read once, so every sample written in this run carries the same timestamp across all
			// regulators.
			var currentTime = context.CurrentTime;

			// Appel du Calcul
			var setPoints = new GlobalControlModelCompute(this.model)
			{
				DiagnosticFileName = this.DiagnosticFileName
			}.Execute(context);

			// Condition de déversés des consignes
			bool shouldDumpSetpoints = context.Triggers.Any(t => t.IsPeriodicTrigger);
			// Without a periodic trigger, setpoints are compared by position with the last dumped
			// list, so an equal but reordered list still counts as a change. On the first run the
			// stored list is empty, so any non-empty result is dumped and an empty one is not.
			if (shouldDumpSetpoints == false)
			{
				if (this.previousResultSet.Count != setPoints.Count)
				{
					shouldDumpSetpoints = true;
				}
				else
				{
					for (int i = 0; i < setPoints.Count; i++)
					{
						if (setPoints[i].ValuesAreEquals(this.previousResultSet[i]) == false)
						{
							shouldDumpSetpoints = true;
							break;
						}
					}
				}
			}

			if (shouldDumpSetpoints)
			{
				using (var dispatcher = context.ComputeDispatcherFactory.Create(this.model.Name))
				{
					// Keeps the sequence number in range. When it has reached Int32.MaxValue - 2
					// (2147483645) it is reset to 0 and the increment below makes it 1. Otherwise
					// it just grows, for example from 5 to 6. The first dump of an instance writes
					// 1.
					Interlocked.CompareExchange(ref this.setPointNumber, 0, Int32.MaxValue - 2);
					Interlocked.Increment(ref this.setPointNumber);
					// Gates and pump groups are written under the same sequence number, so every
					// regulator in one dump shares it.
					this.SaveGateValues(dispatcher, currentTime, setPoints.OfType<GateRegulatorSetpoint>());
					this.SavePumpGroupValues(dispatcher, currentTime, setPoints.OfType<PumpGroupRegulatorSetpoint>());

					// Only a dumped list becomes the comparison baseline; a skipped run leaves the
					// earlier baseline in place.
					this.previousResultSet = setPoints;
				}
			}
		}

		private void SaveGateValues(IComputeDispatcher dispatcher, DateTime time, IEnumerable<GateRegulatorSetpoint> setpoints)
		{
			foreach (var gateSetpoint in setpoints)
			{
				// A non-empty sample array takes the place of the single flow value and is saved
				// whole and dispatched as observed and forecast; a null or empty array falls back
				// to ControlFlowValue.
				if (gateSetpoint.ControlFlowDataSamples != null && gateSetpoint.ControlFlowDataSamples.Length != 0)
				{
					gateSetpoint.Regulator.ControlFlowTimeSeries.Source.SaveDataSamples(gateSetpoint.ControlFlowDataSamples, time);
					dispatcher.AppendObservedAndForecastCompute(gateSetpoint.ControlFlowDataSamples, time, gateSetpoint.Regulator.ControlFlowTimeSeries);
				}
				else
				{
					this.SaveValueToTimeSeries(dispatcher, time, gateSetpoint.Regulator.ControlFlowTimeSeries, gateSetpoint.ControlFlowValue);
				}

				this.SaveValueToTimeSeries(dispatcher, time, gateSetpoint.Regulator.ControlPositionPercentTimeSeries, gateSetpoint.ControlPositionPercentValue);
				this.SaveValueToTimeSeries(dispatcher, time, gateSetpoint.Regulator.ControlDownstreamWaterLevelTimeSeries, gateSetpoint.ControlDownstreamWaterLevelValue);
				this.SaveValueToTimeSeries(dispatcher, time, gateSetpoint.Regulator.ControlUpstreamWaterLevelTimeSeries, gateSetpoint.ControlUpstreamWaterLevelValue);

				// The operating mode enum is stored as its numeric value.
				var operatingModeSample = InfluxDataSampleHelper.CreateRaw(time, (double)gateSetpoint.OperatingMode, true, DataSampleQuality.Unknown);
				gateSetpoint.Regulator.ControlOperatingModeTimeSeries.Source.SaveDataSample(operatingModeSample);
				dispatcher.AppendObservedAndForecastCompute(new List<DataSample<double>>() { operatingModeSample }, time, gateSetpoint.Regulator.ControlOperatingModeTimeSeries);

				// Written for every regulator on each dump, even when its other values did not
				// change.
				var sequenceNumberSample = InfluxDataSampleHelper.CreateRaw(time, this.setPointNumber, true, DataSampleQuality.Unknown);
				gateSetpoint.Regulator.SetPointSequenceNumberTimeSeries.Source.SaveDataSample(sequenceNumberSample);
				dispatcher.AppendObservedAndForecastCompute(new List<DataSample<double>>() { sequenceNumberSample }, time, gateSetpoint.Regulator.SetPointSequenceNumberTimeSeries);
			}
		}

		private void SavePumpGroupValues(IComputeDispatcher dispatcher, DateTime time, IEnumerable<PumpGroupRegulatorSetpoint> setpoints)
		{
			foreach (var pumpGroupSetpoint in setpoints)
			{
				if (pumpGroupSetpoint.ControlFlowDataSamples != null && pumpGroupSetpoint.ControlFlowDataSamples.Length != 0)
				{
					pumpGroupSetpoint.Regulator.ControlFlowTimeSeries.Source.SaveDataSamples(pumpGroupSetpoint.ControlFlowDataSamples, time);
					dispatcher.AppendObservedAndForecastCompute(pumpGroupSetpoint.ControlFlowDataSamples, time, pumpGroupSetpoint.Regulator.ControlFlowTimeSeries);
				}
				else
				{
					this.SaveValueToTimeSeries(dispatcher, time, pumpGroupSetpoint.Regulator.ControlFlowTimeSeries, pumpGroupSetpoint.ControlFlowValue);
				}
				
				this.SaveValueToTimeSeries(dispatcher, time, pumpGroupSetpoint.Regulator.ControlDownstreamWaterLevelTimeSeries, pumpGroupSetpoint.ControlDownstreamWaterLevelValue);
				this.SaveValueToTimeSeries(dispatcher, time, pumpGroupSetpoint.Regulator.ControlUpstreamWaterLevelTimeSeries, pumpGroupSetpoint.ControlUpstreamWaterLevelValue);
				// ControlPumpingScaleValue is a non-nullable double, so unlike the water levels it
				// is always written, as 0 if never set.
				this.SaveValueToTimeSeries(dispatcher, time, pumpGroupSetpoint.Regulator.ControlPumpingScaleTimeSeries, pumpGroupSetpoint.ControlPumpingScaleValue);

				var operatingModeSample = InfluxDataSampleHelper.CreateRaw(time, (double)pumpGroupSetpoint.OperatingMode, true, DataSampleQuality.Unknown);
				pumpGroupSetpoint.Regulator.ControlOperatingModeTimeSeries.Source.SaveDataSample(operatingModeSample);
				dispatcher.AppendObservedAndForecastCompute(new List<DataSample<double>>() { operatingModeSample }, time, pumpGroupSetpoint.Regulator.ControlOperatingModeTimeSeries);

				var sequenceNumberSample = InfluxDataSampleHelper.CreateRaw(time, this.setPointNumber, true, DataSampleQuality.Unknown);
				pumpGroupSetpoint.Regulator.SetPointSequenceNumberTimeSeries.Source.SaveDataSample(sequenceNumberSample);
				dispatcher.AppendObservedAndForecastCompute(new List<DataSample<double>>() { sequenceNumberSample }, time, pumpGroupSetpoint.Regulator.SetPointSequenceNumberTimeSeries);
			}
		}

		/// <summary>
		/// A value writes a raw sample at the given time and queues an observed compute for that
		/// instant. A null value writes a missing marker only when the series holds a non-missing
		/// sample at that time; if the sample is absent or already missing, nothing is saved or
		/// dispatched.
		/// </summary>
		private void SaveValueToTimeSeries(IComputeDispatcher dispatcher, DateTime time, ScalarTimeSeries timeSeries, double? value)
		{
			if (value != null)
			{
				timeSeries.Source.SaveDataSample(InfluxDataSampleHelper.CreateRaw(time, value.Value, true, DataSampleQuality.Unknown));
				dispatcher.AppendObservedCompute(time, time, timeSeries);
			}
			else
			{
				var oldSample = timeSeries.GetDataSample(time);
				if (oldSample != null && oldSample.IsNotMissing())
				{
					timeSeries.Source.SaveDataSample(InfluxDataSampleHelper.CreateMissing<double>(time));
					dispatcher.AppendObservedCompute(time, time, timeSeries);
				}
			}
		}

		/// <summary>
		/// Shared by all dumps of this instance and changed only through Interlocked in
		/// ExecuteTask.
		/// </summary>
		private int setPointNumber = 0;
		private readonly GlobalControlModel model;

		private IReadOnlyList<RegulatorSetpoint> previousResultSet = new List<RegulatorSetpoint>();
	}
}
