/*
 * Records operator changes to global control state as time series samples stamped with the current
 * UTC second. Each public operation opens one compute dispatcher under a fixed label. It then
 * writes the on/off switch, the automatic switch and, when a user picks a strategy, the requested
 * strategy code; booleans are stored as 1 or 0. A write is skipped when the series already holds
 * exactly that value at the current second, so repeated calls queue no extra computes.
 */
using System;
using System.Linq;
using Influx;
using FendaVia.Em2s;
using FendaVia.Influx.Execution;
using FendaVia.Influx.TimeSeries;
using Lordetro.Em2s.Application.TimeSeries;
using FendaVia.Em2s.TimeSeries;

namespace FendaVia.Influx.GlobalControl.Execution
{
	public class GlobalControlStateManager : IGlobalControlStateManager
	{
		private const string DispatcherMessage = "[GD] Save Strategy";
		private readonly IComputeDispatcherFactory computeDispatcherFactory;

		public GlobalControlStateManager(IComputeDispatcherFactory computeDispatcherFactory)
		{
			this.computeDispatcherFactory = computeDispatcherFactory;
		}

		public void SaveUserStrategy(GlobalControlState entity, int strategy)
		{
			ValidationHelper.IsNotNull(entity);

			// The strategy must match the Code of one of the entity's AvailableStrategies. A null
			// list or no match throws InvalidOperationException before anything is written.
			if (!IsStrategyValid(entity, strategy))
			{
				throw new InvalidOperationException(EntitiesResources.UnknownStrategyCode);
			}

			using (var computeDispatcher = this.computeDispatcherFactory.Create(DispatcherMessage))
			{
				// Choosing a strategy turns the system on and the automatic switch off.
				GlobalControlStateManager.SaveSample(computeDispatcher, entity.SystemOnOffTimeSeries, true);
				GlobalControlStateManager.SaveSample(computeDispatcher, entity.AutomaticSwitchTimeSeries, false);
				GlobalControlStateManager.SaveSample(computeDispatcher, entity.RequestedStrategy, strategy);
			}
		}

		public void TurnOffGlobalControl(GlobalControlState entity)
		{
			ValidationHelper.IsNotNull(entity);

			using (var computeDispatcher = this.computeDispatcherFactory.Create(DispatcherMessage))
			{
				GlobalControlStateManager.SaveSample(computeDispatcher, entity.SystemOnOffTimeSeries, false);
				GlobalControlStateManager.SaveSample(computeDispatcher, entity.AutomaticSwitchTimeSeries, false);
			}
		}

		public void TurnOnAutomaticSwitch(GlobalControlState entity)
		{
			ValidationHelper.IsNotNull(entity);

			using (var computeDispatcher = this.computeDispatcherFactory.Create(DispatcherMessage))
			{
				GlobalControlStateManager.SaveSample(computeDispatcher, entity.SystemOnOffTimeSeries, true);
				GlobalControlStateManager.SaveSample(computeDispatcher, entity.AutomaticSwitchTimeSeries, true);
			}
		}
		private static void SaveSample(IComputeDispatcher dispatcher, ScalarTimeSeries series, double value)
		{
			ValidationHelper.IsNotNull(series);

			// The check is exact double equality against the sample at the current second; with no
			// sample, the value is always written. For example, if the series holds 1 and the call
			// passes true, nothing is saved or dispatched.
			if (GlobalControlStateManager.IsEquivalentToCurrentValue(series, value))
			{
				return;
			}

			var dataSample = InfluxDataSampleHelper.CreateRaw(DateTimeHelper.UtcNowInSeconds, value, true).ToSingleton().ToArray();
			series.SaveDataSamples(dataSample);
			dispatcher.AppendObservedCompute(dataSample, series);
		}

		private static void SaveSample(IComputeDispatcher dispatcher, ScalarTimeSeries series, bool value)
		{
			GlobalControlStateManager.SaveSample(dispatcher, series, value ? 1 : 0);
		}

		private static bool IsStrategyValid(GlobalControlState entity, int strategy)
		{
			return entity.AvailableStrategies != null && entity.AvailableStrategies.Any(s => s.Code == strategy);
		}

		private static bool IsEquivalentToCurrentValue(ScalarTimeSeries series, double value)
		{
			var sample = series.GetDataSample(DateTimeHelper.UtcNowInSeconds);

			return sample != null && sample.Value == value;
		}
	}
}
