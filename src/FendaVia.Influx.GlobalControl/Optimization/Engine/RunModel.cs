/*
 * Computes flow setpoints for the regulators of an executable model over the run's time steps.
 * FindSolution first checks the root target, zeroes every used regulator's setpoint, and then
 * walks the domains from the root. In each domain, regulators are visited by priority, and each
 * one's setpoint is moved by the flow error seen at the regulation node after the regulator's
 * transfer time, then corrected to allowed values. A sub-domain's root node then receives the
 * parent's downstream regulator's current flow and setpoint as its flow and target before the
 * sub-domain is solved. Setpoints are finally snapped to discrete values, and optional log and
 * diagnostic files record the series along the way.
 */
namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
    using FendaVia.Em2s;
    using FendaVia.Influx.GlobalControl.Optimization;
    using FendaVia.Influx.GlobalControl.Optimization.Model;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Diagnostics;
    using Lordetro.Em2s.Application.Entities;
    using System.Collections.ObjectModel;

    public class RunModel
    {
        private static readonly TraceSource TraceSource = Consts.CreateTraceSource();

        private readonly ExecutableModel model;
        private readonly RunStartInfo startInfo;
        private readonly DateTime startTime;
        private readonly DateTime endTime;
        private readonly RegulationNode regulationNode;
        private IRunModelOutputWriter outputWriter;
        /// <summary>
        /// Error threshold below which a regulator's setpoint is left as it is; the setter allows
        /// 0.0001 to 0.2 with both bounds included, so 0.2 passes and 0.21 throws.
        /// </summary>
        private double computePrecision = 0.01;

        public RunModel(ExecutableModel model, RunStartInfo startInfo)
        {
            ValidationHelper.IsNotNull(model);
            ValidationHelper.IsNotNull(startInfo);

            this.model = model;
            this.startInfo = startInfo;
            this.startTime = this.startInfo.StartTime;
            this.endTime = this.startInfo.EndTime;

            // The root domain's root node is the regulation node whose target ValidateInputValues
            // checks at the start time.
            this.regulationNode = this.model.RootDomain.RootNode;
        }

        public string LogFileName
        {
            get;
            set;
        }

        public string DiagnosticFileName { get; set; }

        public double ComputePrecision
        {
            get
            {
                return this.computePrecision;
            }

            set
            {
                if (value < 0.0001 || value > 0.2)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), OptimizationResources.InvalidComputePrecision);
                }

                this.computePrecision = value;
            }
        }

        public void ExecuteStaticWaterRouting()
        {
            this.model.RootDomain.ExecuteStaticWaterRouting(this.startInfo);
        }

        public void FindSolution()
        {
            // RunModelOutputWriter only keeps the file name and appends on every write, so
            // deleting the file here makes each run's log start empty.
            if (!string.IsNullOrWhiteSpace(this.LogFileName))
            {
                this.outputWriter = new RunModelOutputWriter(this.LogFileName);
                PathHelper.DeleteFileIfExists(this.LogFileName);
            }

            ValidateInputValues();

            // Setpoints and deltas must exist for every time step before ProcessDomain runs,
            // because it reads both with .Value at each step.
            this.InitializeSetPointValues(this.model.RootDomain);

            this.ProcessDomain(this.model.RootDomain, positiveRouting: true);

            // The diagnostic row is written before snapping, so it holds the unsnapped setpoints.
            if (!string.IsNullOrEmpty(DiagnosticFileName))
            {
                WriteToDiagnosticFile(model.RootDomain);
            }

            var regulators = this.model.Entities.OfType<Regulator>();
            foreach (var regulator in regulators)
            {
                foreach (var regulatorSetPointValue in regulator.FlowSetPoint.Values)
                {
                    // Snapping works in the regulator's own flow units. The setpoint is divided by
                    // EfficiencyRatio, snapped, then multiplied back: with ratio 2, a setpoint of
                    // 7 becomes 3.5, and if that snaps to 4 the stored value is 8.
                    regulatorSetPointValue.Value = regulator.SnapFlowToDiscreteValues(regulatorSetPointValue.Value / regulator.EfficiencyRatio);
                    regulatorSetPointValue.Value *= regulator.EfficiencyRatio;
                }
            }
        }

        private void ValidateInputValues()
        {
            // Only the root regulation node's target at the start time is checked; a null there
            // stops the run before any setpoint is changed.
            if (this.regulationNode.TargetFlow.GetValue(startInfo.StartTime) == null)
            {
                throw new InvalidOperationException("Missing target value");
            }
        }

        /// <summary>
        /// Each distinct regulator named in the domain's priorities gets, at every time step, a
        /// zero setpoint and a delta equal to minus its current flow times EfficiencyRatio. For
        /// example, current flow 5 with ratio 0.8 gives a delta of -4, and a missing current flow
        /// counts as 0. The method then recurses into every sub-domain.
        /// </summary>
        private void InitializeSetPointValues(ExecutableDomain domain)
        {
            var usedRegulators = domain.RegulatorPriorities.Select(p => p.Regulator).Distinct().ToList();

            foreach (var regulator in usedRegulators)
            {
                foreach (var time in startInfo.TimeSteps)
                {
                    double currentFlow = regulator.CurrentFlow.GetValueOrDefault(time, 0.0);

                    regulator.DeltaFlow.AddValue(time, (0.0 - currentFlow) * regulator.EfficiencyRatio);

                    regulator.FlowSetPoint.AddValue(time, 0.0);
                }
            }

            domain.SubDomains.ForEach(s => this.InitializeSetPointValues(s));
        }

        private void ProcessDomain(ExecutableDomain domain, bool positiveRouting)
        {
            TraceSource.TraceInformation(OptimizationResources.StartSolveProblemOfDomain.FormatCurrentCulture(domain.Name));

            var text = positiveRouting ? OptimizationResources.InitialStateAddingFlow : OptimizationResources.InitialStateRemovingFlow;

            // With logging on, routing is computed first so that the logged initial state reflects
            // the setpoints as they stand before any adjustment.
            if (this.outputWriter != null)
            {
                domain.ExecuteRegulatorRouting(startInfo);
                domain.RootNode.CalculateFinalDeltaFlow(this.startInfo);

                this.outputWriter.WriteDomainData(this.model, text);
            }

            var regulatorPrioritiesAsList = new List<RegulatorPriority>(domain.RegulatorPriorities);

            // When flow is being removed, regulators are visited from the last priority to the
            // first.
            if (!positiveRouting)
            {
                regulatorPrioritiesAsList.Reverse();
            }

            int iterationNumber = 0;

            // Each priority entry is handled once, so a regulator listed in several entries is
            // adjusted once per entry, each time with that entry's percentage.
            while (regulatorPrioritiesAsList.Count > 0)
            {
                RegulatorPriority currentRegulatorPriority = regulatorPrioritiesAsList.First();
                regulatorPrioritiesAsList.RemoveAt(0);
                ++iterationNumber;

                Regulator regulator = currentRegulatorPriority.Regulator;

                var iterationText = OptimizationResources.IterationTraceText.FormatCurrentCulture(
                    iterationNumber,
                    regulator.Id,
                    currentRegulatorPriority.Percentage,
                    regulator.TransfertTimeToRegulationNode,
                    text);

                TraceSource.TraceVerbose(iterationText);

                // Copies are needed because the regulator's own series are cleared below and
                // rebuilt step by step from these copies.
                var flowSetPoint = regulator.FlowSetPoint.Clone();
                var deltaFlow = regulator.DeltaFlow.Clone();

                // évaluation des dérivés dûes à la dernière valeur de consigne donc à T+1
                domain.ExecuteRegulatorRouting(startInfo);
                // Routing runs with the setpoints fixed so far, so the root node's final delta
                // flow read below is the error still left for this regulator to absorb.
                domain.RootNode.CalculateFinalDeltaFlow(this.startInfo);

                // Clearing happens only after routing, so the routing above still used the old
                // values.
                regulator.DeltaFlow.ClearValues();
                regulator.FlowSetPoint.ClearValues();

                foreach (var time in startInfo.TimeSteps)
                {
                    double flow = flowSetPoint.GetValue(time).Value;
                    double deltaFlowValue = deltaFlow.GetValue(time).Value;

                    double flowSetPointValue = flow;

                    // The error is read where this regulator's change arrives: step t with a
                    // transfer time of 30 minutes reads the error at t plus 30 minutes.
                    DateTime regulationNodeTime = time + regulator.TransfertTimeToRegulationNode;
                    double error = domain.RootNode.FinalDeltaFlow.GetValue(regulationNodeTime).Value;

                    // Positive routing acts only on errors above the precision, and negative
                    // routing only on errors below minus the precision. With precision 0.01, an
                    // error of 0.005 leaves the setpoint unchanged, while an error of 2 raises a
                    // setpoint of 3 to 5 before correction.
                    if ((positiveRouting && error > this.computePrecision) || (!positiveRouting && error < -this.computePrecision))
                    {
                        flowSetPointValue = flow + error;

                        // Pour ne pas dépasser MaximumRegulationFlow or MinimumRegulationFlow, 
                        // on ajuste la variation pour que flowSetPointValue respecte les bornes.
                        flowSetPointValue = regulator.CorrectFlowToAllowedValues(time, flowSetPointValue, currentRegulatorPriority.Percentage);
                        // The delta grows by the change actually applied after correction, not by
                        // the raw error: flow 3 and error 2, corrected to 4, add 1 to the delta.
                        deltaFlowValue += (flowSetPointValue - flow);
                    }

                    regulator.DeltaFlow.AddValue(time, deltaFlowValue);
                    regulator.FlowSetPoint.AddValue(time, flowSetPointValue);
                }

                if (this.outputWriter != null)
                {
                    domain.ExecuteRegulatorRouting(startInfo);
                    domain.RootNode.CalculateFinalDeltaFlow(this.startInfo);

                    this.outputWriter.WriteDomainData(this.model, iterationText);
                }
            }

            TraceSource.TraceInformation(OptimizationResources.EndSolveProblemOfDomain.FormatCurrentCulture(domain.Name));

            // Sub-domains are solved after their parent has finished, so their targets are the
            // parent's final setpoints.
            foreach (var subDomain in domain.SubDomains)
            {
                // Single throws unless exactly one regulator in this domain has the sub-domain's
                // root node as its upstream node.
                var downstreamRegulator = domain.Entities.OfType<Regulator>()
                                                         .Where(r => r.UpstreamNode != null)
                                                         .Single(r => r.UpstreamNode.Id == subDomain.RootNode.Id);

                Collection<DataValue> upstreamFlowValues = downstreamRegulator.CurrentFlow.Values;
                Collection<DataValue> targetFlowValues = downstreamRegulator.FlowSetPoint.Values;

                subDomain.RootNode.Flow.Current.ReplaceValues(upstreamFlowValues);
                subDomain.RootNode.TargetFlow.ReplaceValues(targetFlowValues);

                this.ProcessDomain(subDomain, positiveRouting);
            }
        }

        #region Diagnostic

        /// <summary>
        /// Appends one row per call: the run start time, then the first value of each series from
        /// the domain's regulation nodes and regulators. The header row is written only when the
        /// file does not exist yet, so rows from several runs build up under one header, and the
        /// row's column order must match that header. The current culture's list separator divides
        /// the columns.
        /// </summary>
        private void WriteToDiagnosticFile(ExecutableDomain domain)
        {
            var diagnosticItems = new List<DataDiagnosticItem>();
            var entities = domain.Entities.ToList();
            foreach (var node in entities.OfType<RegulationNode>())
            {
                diagnosticItems.Add(new DataDiagnosticItem(node.TargetFlow));
                diagnosticItems.Add(new DataDiagnosticItem(node.Flow.Current));
                diagnosticItems.Add(new DataDiagnosticItem(node.FinalDeltaFlow));
            }
            foreach (var regulator in entities.OfType<Regulator>())
            {
                diagnosticItems.Add(new DataDiagnosticItem(regulator.CurrentFlow));
                diagnosticItems.Add(new DataDiagnosticItem(regulator.DeltaFlow));
                diagnosticItems.Add(new DataDiagnosticItem(regulator.FlowSetPoint));

                // Données d'entrée par régulateur
                diagnosticItems.Add(new DataDiagnosticItem(regulator.MinimumRegulationFlow));
                diagnosticItems.Add(new DataDiagnosticItem(regulator.MaximumRegulationFlow));
                diagnosticItems.Add(new DataDiagnosticItem(regulator.UpstreamFlow.Current));
                diagnosticItems.Add(new DataDiagnosticItem(regulator.DownstreamFlow.Current));
            }

            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            if (!File.Exists(this.DiagnosticFileName))
            {
                var line = diagnosticItems.Select(v => v.Name).ToList();
                line.Insert(0, OptimizationResources.Time);
                File.AppendAllLines(this.DiagnosticFileName, new[] { string.Join(separator, line) });
            }

            var newLine = diagnosticItems.Select(v => v.Value.ToString(CultureInfo.CurrentCulture)).ToList();
            newLine.Insert(0, startInfo.StartTime.ToString(CultureInfo.CurrentCulture));
            File.AppendAllLines(this.DiagnosticFileName, new[] { string.Join(separator, newLine) });
        }

        [DebuggerDisplay("{Name}")]
        private class DataDiagnosticItem
        {
            /// <summary>
            /// Takes a list of the given values at construction; a null sequence gives an empty
            /// list.
            /// </summary>
            public DataDiagnosticItem(string name, IEnumerable<DataValue> values)
            {
                this.Name = name;
                this.Values = values != null
                    ? new List<DataValue>(values)
                    : new List<DataValue>();
            }

            public DataDiagnosticItem(DataSeries dataSeries)
                : this(dataSeries.Name, dataSeries.Values)
            {
            }

            public string Name { get; private set; }

            public IReadOnlyList<DataValue> Values { get; private set; }

            /// <summary>
            /// Only the first value of the series is reported, and -999 marks a series with no
            /// values.
            /// </summary>
            public double Value
            {
                get
                {
                    if (this.Values.Count > 0)
                    {
                        return this.Values[0].Value;
                    }

                    return -999;
                }
            }
        }
        #endregion Diagnostic
    }
}
