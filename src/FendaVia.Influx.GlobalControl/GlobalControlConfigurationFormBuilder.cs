/*
 * Declares, type by type, which members of the global-control entities appear in the configuration
 * forms and how they are arranged. The single Configure method receives the metadata service and
 * issues one fluent chain per entity type. Each chain starts from a default for all fields, then
 * names individual members to show or hide, optionally wrapping some in named groups. The chains
 * share no state beyond the service and do not depend on one another's order.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s;
using Lordetro.Em2s.Configuration.Services;

namespace FendaVia.Influx.GlobalControl;

[ExcludeFromCodeCoverage]
public class GlobalControlConfigurationFormBuilder : IFormMetadataBuilder
{
	/// <summary>
	/// Works only through side effects on metadataService; nothing is returned.
	/// </summary>
	public void Configure(IFormMetadataService metadataService)
	{
		// The argument is checked before the first ForType call.
		ValidationHelper.IsNotNull(metadataService);

		// CollectionSystem gets the hide-all default with no exceptions, so none of its members is
		// listed.
		metadataService.ForType<CollectionSystem>(AllFieldsBehavior.Hide);

		// HydraulicStageTimeSeries is hidden explicitly on top of the hide-all default, while the
		// six strategy and switch members are shown.
		metadataService.ForType<GlobalControlState>(AllFieldsBehavior.Hide)
			.Show(e => e.AvailableStrategies)
			.Show(e => e.SystemOnOffTimeSeries)
			.Show(e => e.AutomaticSwitchTimeSeries)
			.Show(e => e.PurposedStrategy)
			.Show(e => e.RequestedStrategy)
			.Show(e => e.ActiveStrategy)
			.Hide(e => e.HydraulicStageTimeSeries);

		// Unlike every other type here, this one starts from show-all, so all of its members
		// appear; Name, Code and Icon are also named.
		metadataService.ForType<ManagementStrategies>(AllFieldsBehavior.Show)
			.Show(e => e.Name)
			.Show(e => e.Code)
			.Show(e => e.Icon);

		metadataService.ForType<GateRegulatorStaticSettings>(AllFieldsBehavior.Hide)
			.Show(e => e.StaticSettings)
			.Show(e => e.ControlFlowTimeSeries)
			.Show(e => e.ControlPositionPercentTimeSeries)
			.Show(e => e.ControlUpstreamWaterLevelTimeSeries)
			.Show(e => e.ControlDownstreamWaterLevelTimeSeries);

		// Each BeginGroup is closed by the following EndGroup, and the members between them go
		// into the group titled by the EntitiesResources string, expanded when not current.
		metadataService.ForType<GateRegulator>(AllFieldsBehavior.Hide)
			.Show(e => e.Gate)
			.Show(e => e.StaticSettings)
			.Show(e => e.ControlOperatingModeTimeSeries)
			.Show(e => e.ControlFlowTimeSeries)
			.Show(e => e.ControlPositionPercentTimeSeries)
			.Show(e => e.ControlUpstreamWaterLevelTimeSeries)
			.Show(e => e.ControlDownstreamWaterLevelTimeSeries)
			.BeginGroup(EntitiesResources.Series, expandedWhenNotCurrent: true)
			.Show(e => e.PlcOperatingModeTimeSeries)
			.Show(e => e.AutomaticControlEnabled)
			.Show(e => e.FaultTimeSeries)
			.Show(e => e.MaximumAdmissibleFlow)
			.Show(e => e.MinimumAdmissibleFlow)
			.Show(e => e.SystemAvailableTimeSeries)
			.EndGroup()
			.BeginGroup(EntitiesResources.ComputedSeries, expandedWhenNotCurrent: true)
			.Show(e => e.OperatingModeTimeSeries)
			.Show(e => e.SetPointSequenceNumberTimeSeries)
			.EndGroup();

		metadataService.ForType<PumpGroupRegulatorStaticSettings>(AllFieldsBehavior.Hide)
			.Show(e => e.StaticSettings)
			.Show(e => e.ControlFlowTimeSeries)
			.Show(e => e.ControlPumpingScaleTimeSeries)
			.Show(e => e.ControlUpstreamWaterLevelTimeSeries)
			.Show(e => e.ControlDownstreamWaterLevelTimeSeries);

		// Mirrors the gate regulator, but the second group is opened with
		// BeginComputedSeriesGroup, and SystemAvailableTimeSeries sits in that group rather than
		// in the Series group as it does for gates.
		metadataService.ForType<PumpGroupRegulator>(AllFieldsBehavior.Hide)
			.Show(e => e.PumpGroup)
			.Show(e => e.StaticSettings)
			.Show(e => e.ControlOperatingModeTimeSeries)
			.Show(e => e.ControlFlowTimeSeries)
			.Show(e => e.ControlPumpingScaleTimeSeries)
			.Show(e => e.ControlUpstreamWaterLevelTimeSeries)
			.Show(e => e.ControlDownstreamWaterLevelTimeSeries)
			.BeginGroup(EntitiesResources.Series, expandedWhenNotCurrent: true)
			.Show(e => e.PlcOperatingModeTimeSeries)
			.Show(e => e.AutomaticControlEnabled)
			.Show(e => e.FaultTimeSeries)
			.Show(e => e.MaximumAdmissibleFlow)
			.Show(e => e.MinimumAdmissibleFlow)
			.EndGroup()
			.BeginComputedSeriesGroup()
			.Show(e => e.OperatingModeTimeSeries)
			.Show(e => e.SetPointSequenceNumberTimeSeries)
			.Show(e => e.SystemAvailableTimeSeries).EndGroup();

		metadataService.ForType<GlobalControlModel>(AllFieldsBehavior.Hide)
			.Show(e => e.CollectionSystem)
			.Show(e => e.Gates)
			.Show(e => e.PumpGroups)
			.Show(e => e.Models);

		// Gate and pump-group settings take the same shape: a regulator, a default mode and a list
		// of conditional modes configured by the next call.
		metadataService.ForType<GlobalControlModelGateSetting>(AllFieldsBehavior.Hide)
			.Show(e => e.GateRegulator)
			.Show(e => e.DefaultMode)
			.Show(e => e.Modes);

		metadataService.ForType<GlobalControlModelGateSettingMode>(AllFieldsBehavior.Hide)
			.Show(e => e.ConditionTimeSeries)
			.Show(e => e.ConditionValue)
			.Show(e => e.Mode);

		metadataService.ForType<GlobalControlModelPumpGroupSetting>(AllFieldsBehavior.Hide)
			.Show(e => e.PumpGroupRegulator)
			.Show(e => e.DefaultMode)
			.Show(e => e.Modes);

		metadataService.ForType<GlobalControlModelPumpGroupSettingMode>(AllFieldsBehavior.Hide)
			.Show(e => e.ConditionTimeSeries)
			.Show(e => e.ConditionValue)
			.Show(e => e.Mode);

		metadataService.ForType<GlobalControlModelOptimization>(AllFieldsBehavior.Hide)
			.Show(e => e.ConditionTimeSeries)
			.Show(e => e.ConditionValue)
			.Show(e => e.OptimizationModel);

		metadataService.ForType<OptimizationModel>(AllFieldsBehavior.Hide)
			.Show(e => e.Content)
			.Show(e => e.Output)
			.Show(e => e.Domains)
			.Show(e => e.Regulators);

		metadataService.ForType<OptimizationModelDomain>(AllFieldsBehavior.Hide)
			.Show(e => e.DomainName)
			.Show(e => e.Priorities);

		// UseTableModeInArray(false) applies to arrays of this type, such as the Priorities member
		// shown for OptimizationModelDomain above.
		metadataService.ForType<OptimizationModelDomainPriority>(AllFieldsBehavior.Hide)
			.Show(e => e.RegulatorIdentifier)
			.Show(e => e.Percentage)
			.UseTableModeInArray(false);

		metadataService.ForType<OptimizationModelFinalOutput>(AllFieldsBehavior.Hide)
			.Show(e => e.ModeledFlowTimeSeries)
			.Show(e => e.TargetFlowTimeSeries);

		metadataService.ForType<OptimizationModelRegulator>(AllFieldsBehavior.Hide)
			.Show(e => e.ModelIdentifier)
			.Show(e => e.Regulator)
			.Show(e => e.ModeledFlowTimeSeries)
			.Show(e => e.EfficiencyRatioTimeSeries);

		// Regulator and Name use ShowRequired, whereas ConditionalTimeSeries uses plain Show.
		metadataService.ForType<DataEditRegulatorItem>(AllFieldsBehavior.Hide)
			.ShowRequired(e => e.Regulator)
			.ShowRequired(e => e.Name)
			.Show(e => e.ConditionalTimeSeries);
	}
}
