/*
 * A controllable link with capacity bounds, time-varying regulation limits and an optional set of
 * allowed discrete flows. Its transfer time is zero, so routing through it adds no delay.
 * ExecutableModel sets SubDomain, and ExecutableDomain.Initialize fills DownstreamLinks and
 * TransfertTimeToRegulationNode. Flow values are clamped with CorrectFlowToAllowedValues and then
 * snapped to the nearest allowed value, optionally with hysteresis.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	public abstract class Regulator : Link
	{
		private readonly Optimization.Model.Regulator innerRegulator;

		#region Flow values

		public Regulator(IOptimizationModel model, Optimization.Model.Regulator entity)
			: base(model, entity)
		{
			innerRegulator = entity;

			DiscreteFlows = new List<double>();
			if (innerRegulator.DiscreteFlows != null)
			{
				// Kept sorted ascending because the snapping methods walk the list as increasing
				// thresholds; empty when the model gives none.
				DiscreteFlows = innerRegulator.DiscreteFlows.OrderBy(v => v).ToList();
			}

			MaximumRegulationFlow = new DataSeries(model, this, "MaximumRegulationFlow");
			MinimumRegulationFlow = new DataSeries(model, this, "MinimumRegulationFlow");
			CurrentFlow = new DataSeries(model, this, "CurrentFlow");
			DeltaFlow = new DataSeries(model, this, "DeltaFlow");
			FlowSetPoint = new DataSeries(model, this, "FlowSetPoint");
		}

		public ExecutableDomain SubDomain { get; set; }

		public DataSeries CurrentFlow { get; private set; }
		public DataSeries MaximumRegulationFlow { get; private set; }
		public DataSeries MinimumRegulationFlow { get; private set; }
		public DataSeries DeltaFlow { get; private set; }
		public DataSeries FlowSetPoint { get; private set; }
		public TimeSpan TransfertTimeToRegulationNode { get; set; }
		public List<Link> DownstreamLinks { get; set; }

		public double MaximumFlowCapacity
		{
			get { return innerRegulator.MaximumFlowCapacity; }
		}

		public double MinimumFlowCapacity
		{
			get { return innerRegulator.MinimumFlowCapacity; }
		}

		public List<double> DiscreteFlows { get; set; }

		public bool UsesDiscreteFlows
		{
			get
			{
				return DiscreteFlows != null && DiscreteFlows.Count > 0;
			}
		}

		public bool IsEnabled { get; set; }

		public override TimeSpan TransfertDuration
		{
			get { return TimeSpan.Zero; }
		}

		/// <summary>
		/// Scales both capacity bounds; must stay within 0 to 2 inclusive.
		/// </summary>
		private double efficiencyRatio = 1.0;
		public double EfficiencyRatio
		{
			get
			{
				return efficiencyRatio;
			}
			set
			{
				if (value < 0 || value > 2.0)
				{
					throw new ArgumentOutOfRangeException(nameof(value), OptimizationResources.RatioMustBeBetweenZeroAndTwo);
				}

				efficiencyRatio = value;
			}
		}

		/// <summary>
		/// Applies the bounds in order, so later bounds win. With max capacity 10, percent 0.5,
		/// ratio 1: a flow of 8 becomes 5, a regulation max of 4 lowers it to 4, and a regulation
		/// min of 6 then raises it to 6. Last come the full-capacity ceiling and the
		/// minimum-capacity floor.
		/// </summary>
		public double CorrectFlowToAllowedValues(DateTime time, double flow, double percentCapacity)
		{
			if (flow > MaximumFlowCapacity * percentCapacity * EfficiencyRatio)
			{
				flow = MaximumFlowCapacity * percentCapacity * EfficiencyRatio;
			}
			var maximumRegulationFlow = MaximumRegulationFlow.GetValue(time);
			if (maximumRegulationFlow != null && flow > maximumRegulationFlow.Value)
			{
				flow = maximumRegulationFlow.Value;
			}
			var minimumRegulationFlow = MinimumRegulationFlow.GetValue(time);
			if (minimumRegulationFlow != null && flow < minimumRegulationFlow.Value)
			{
				flow = minimumRegulationFlow.Value;
			}
			if (flow > MaximumFlowCapacity * EfficiencyRatio)
			{
				flow = MaximumFlowCapacity * EfficiencyRatio;
			}
			if (flow < MinimumFlowCapacity * EfficiencyRatio)
			{
				flow = MinimumFlowCapacity * EfficiencyRatio;
			}
			return flow;
		}

		/// <summary>
		/// Rounds to the nearest of 0 and the discrete values, using midpoints. For example, with
		/// {2, 6} the limits are 1 and 4, so 0.8 gives 0, 3 gives 2, 5 gives 6, and anything above
		/// gives 6. Note that 0 can be returned even when it is not in the list.
		/// </summary>
		public double SnapFlowToDiscreteValues(double flow)
		{
			if (UsesDiscreteFlows)
			{
				double previousValue = 0.0;

				foreach (var value in DiscreteFlows)
				{
					double limit = (value - previousValue) / 2.0 + previousValue;

					if (flow < limit)
					{
						return previousValue;
					}

					previousValue = value;
				}

				return DiscreteFlows.Last();
			}

			return flow;
		}

		/// <summary>
		/// Moves each midpoint by MaximumFlowCapacity × hysteresisPercentage against the direction
		/// of change. With {2, 6}, capacity 10 and 5%, the shift is 0.5: rising to 4.3 gives 2
		/// (limit 4.5), while falling to 3.7 gives 6 (limit 3.5). Equal flows count as falling.
		/// </summary>
		public double SnapFlowToDiscreteValues(double flow, double previousFlow, double hysteresisPercentage)
		{
			double hysteresisValue = MaximumFlowCapacity * hysteresisPercentage;

			if (UsesDiscreteFlows)
			{
				double previousValue = 0.0;

				foreach (var value in DiscreteFlows)
				{
					double limit = (value - previousValue) / 2.0 + previousValue;

					if (flow > previousFlow)
					{
						if (flow < (limit + hysteresisValue))
						{
							return previousValue;
						}
					}
					else
					{
						if (flow < (limit - hysteresisValue))
						{
							return previousValue;
						}
					}


					previousValue = value;
				}

				return DiscreteFlows.Last();
			}

			return flow;
		}

		/// <summary>
		/// Takes the larger of the capacity minimum and the regulation minimum at time, then snaps
		/// it without hysteresis.
		/// </summary>
		public double GetMinimumFlow(DateTime time)
		{
			var minimumFlow = MinimumFlowCapacity;
			var minimumRegulationFlow = MinimumRegulationFlow.GetValue(time);
			if (minimumRegulationFlow != null && minimumFlow < minimumRegulationFlow.Value)
			{
				minimumFlow = minimumRegulationFlow.Value;
			}

			return SnapFlowToDiscreteValues(minimumFlow);
		}

		#endregion
	}
}
