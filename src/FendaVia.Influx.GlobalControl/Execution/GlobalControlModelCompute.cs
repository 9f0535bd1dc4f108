/*
 * Keeps one setpoint per gate and per pump group of a global control model, and refreshes them on
 * each Execute call for the context's current time. First each setpoint takes its operating mode
 * from the last mode whose condition holds, then reads that mode's static value from a time
 * series. Next, every optimization model whose condition holds is run, and its regulator flow
 * results replace the flow samples and switch those setpoints to flow control. The same setpoint
 * objects are reused and returned on every call, so values from earlier calls remain unless they
 * are overwritten.
 */
namespace FendaVia.Influx.GlobalControl.Execution
{
    using FendaVia.Em2s.TimeSeries;
    using FendaVia.Influx.GlobalControl.Optimization.Engine;
    using FendaVia.Influx.Execution;
    using System;
    using System.Collections.Generic;
    using FendaVia.Influx.TimeSeries;
    using System.Linq;
    using System.Threading;

    internal class GlobalControlModelCompute
    {
        #region Fields

        private readonly GlobalControlModel model;
        /// <summary>
        /// Call counter that Execute advances by one on each run.
        /// </summary>
        private int setPointNumber;
        /// <summary>
        /// Filled once in the constructor, gates first and then pump groups. Execute returns this
        /// same list, so later calls change what earlier callers hold.
        /// </summary>
        private readonly List<RegulatorSetpoint> regulators = new List<RegulatorSetpoint>();

        #endregion

        #region Constructor

        public GlobalControlModelCompute(GlobalControlModel model)
        {
            this.model = model;
            this.regulators.AddRange(this.model.Gates.Select(g => new GateRegulatorSetpoint(g)));
            this.regulators.AddRange(this.model.PumpGroups.Select(p => new PumpGroupRegulatorSetpoint(p)));
        }

        #endregion

        #region Members

        public string DiagnosticFileName { get;set; }

        #endregion

        /// <summary>
        /// Execute le modèle 
        /// </summary>
        public IReadOnlyList<RegulatorSetpoint> Execute(IInfluxTaskExecutionContext context)
        {
            // Resets the counter to 0 once it equals int.MaxValue - 2, and the increment below
            // then makes it 1, so the counter never goes above int.MaxValue - 2.
            Interlocked.CompareExchange(ref this.setPointNumber, 0, int.MaxValue - 2);
            Interlocked.Increment(ref this.setPointNumber);

            var currentTime = context.CurrentTime;

            // Static values are copied before any optimization model runs, so a model that runs
            // afterwards can switch its regulators to flow control over the modes chosen here.
            this.CopyGateStaticValues(currentTime);

            this.CopyPumpGroupStaticValues(currentTime);

            // Every model whose condition holds runs, in list order; when two models share a
            // regulator, the later model's flow samples are the ones kept.
            foreach (var item in this.model.Models)
            {
                if (item.ConditionIsVerified(currentTime))
                {
                    this.ExecuteOptimizationModel(context, item.OptimizationModel);
                }
            }

            return this.regulators;
        }

        #region Private

        /// <summary>
        /// When no mode condition holds, OperatingMode keeps its value from the previous call, or
        /// the default set in the constructor. Only the value field of the chosen mode is written;
        /// fields of the other modes keep whatever they held before.
        /// </summary>
        private void CopyGateStaticValues(DateTime time)
        {
            foreach (var regulator in this.regulators.OfType<GateRegulatorSetpoint>())
            {
                // the last corresponding mode wins
                foreach (var mode in regulator.Modes)
                {
                    if (mode.ConditionIsVerified(time))
                    {
                        regulator.OperatingMode = mode.Mode;
                    }
                }

                var regulatorSettings = regulator.Regulator.StaticSettings;

                switch (regulator.OperatingMode)
                {
                    case GateRegulatorOperatingMode.ControlFlow:
                        // GetSampleValue returns null for an absent or missing sample, so the
                        // value becomes null rather than keeping the previous one.
                        regulator.ControlFlowValue = this.GetSampleValue(regulatorSettings.ControlFlowTimeSeries.GetDataSample(time));
                        break;
                    case GateRegulatorOperatingMode.ControlGatePosition:
                        regulator.ControlPositionPercentValue = this.GetSampleValue(regulatorSettings.ControlPositionPercentTimeSeries.GetDataSample(time));
                        break;
                    case GateRegulatorOperatingMode.ControlDownstreamWaterLevel:
                        regulator.ControlDownstreamWaterLevelValue = this.GetSampleValue(regulatorSettings.ControlDownstreamWaterLevelTimeSeries.GetDataSample(time));
                        break;
                    case GateRegulatorOperatingMode.ControlUpstreamWaterLevel:
                        regulator.ControlUpstreamWaterLevelValue = this.GetSampleValue(regulatorSettings.ControlUpstreamWaterLevelTimeSeries.GetDataSample(time));
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the sample's value only when the sample exists and is not marked missing;
        /// otherwise it returns defaultValue, which is null unless the caller passes one.
        /// </summary>
        private double? GetSampleValue(DataSample<double> sample, double? defaultValue = null)
        {
            if (sample != null && sample.IsNotMissing())
            {
                return sample.Value;
            }

            return defaultValue;
        }

        private void CopyPumpGroupStaticValues(DateTime time)
        {
            foreach (var regulator in this.regulators.OfType<PumpGroupRegulatorSetpoint>())
            {
                // the last corresponding mode wins
                foreach (var mode in regulator.Modes)
                {
                    if (mode.ConditionIsVerified(time))
                    {
                        regulator.OperatingMode = mode.Mode;
                    }
                }

                var regulatorSettings = regulator.Regulator.StaticSettings;

                switch (regulator.OperatingMode)
                {
                    case PumpGroupRegulatorOperatingMode.ControlFlow:
                        regulator.ControlFlowValue = this.GetSampleValue(regulatorSettings.ControlFlowTimeSeries.GetDataSample(time));
                        break;
                    case PumpGroupRegulatorOperatingMode.ControlDownstreamWaterLevel:
                        regulator.ControlDownstreamWaterLevelValue = this.GetSampleValue(regulatorSettings.ControlDownstreamWaterLevelTimeSeries.GetDataSample(time));
                        break;
                    case PumpGroupRegulatorOperatingMode.ControlUpstreamWaterLevel:
                        regulator.ControlUpstreamWaterLevelValue = this.GetSampleValue(regulatorSettings.ControlUpstreamWaterLevelTimeSeries.GetDataSample(time));
                        break;
                    case PumpGroupRegulatorOperatingMode.ControlPumpingScale:
                        // Passing 0 as the default means GetSampleValue cannot return null here,
                        // so .Value does not throw; a missing pumping scale sample becomes 0.
                        regulator.ControlPumpingScaleValue = this.GetSampleValue(regulatorSettings.ControlPumpingScaleTimeSeries.GetDataSample(time), 0).Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Runs the optimization model as a task. For each regulator in the model it finds the
        /// computed regulator by model identifier and the setpoint by inner regulator, then stores
        /// the computed flow setpoint series as raw data samples.
        /// </summary>
        private void ExecuteOptimizationModel(IInfluxTaskExecutionContext context, OptimizationModel model)
        {
            var task = new OptimizationModelTask(model) { DiagnosticFileName = DiagnosticFileName };
            ExecutableModel result = task.Execute(context);

            foreach (var regulator in model.Regulators)
            {
                // Single throws unless exactly one result entity has this identifier, and the
                // lookup below likewise needs exactly one matching setpoint.
                var modelResult = result.Entities.OfType<Regulator>().Single(r => r.Id == regulator.ModelIdentifier);
                var setPoint = this.regulators.Single(g => g.InnerRegulator == regulator.Regulator);

                setPoint.ControlFlowDataSamples = modelResult.FlowSetPoint.Values
                                                             .Select(v => InfluxDataSampleHelper.CreateRaw(v.Time, v.Value)).ToArray();


                // Once a model has run, the setpoint is forced into flow control, and it stays
                // there until a mode condition in a later call picks another mode.
                if (regulator.Regulator is FendaVia.Influx.GlobalControl.GateRegulator)
                {
                    ((GateRegulatorSetpoint)setPoint).OperatingMode = GateRegulatorOperatingMode.ControlFlow;
                }
                if (regulator.Regulator is PumpGroupRegulator)
                {
                    ((PumpGroupRegulatorSetpoint)setPoint).OperatingMode = PumpGroupRegulatorOperatingMode.ControlFlow;
                }
            }
        }
        #endregion
    }

}
