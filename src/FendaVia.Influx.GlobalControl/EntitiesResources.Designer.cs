namespace FendaVia.Influx.GlobalControl {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EntitiesResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EntitiesResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FendaVia.Influx.GlobalControl.EntitiesResources", typeof(EntitiesResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Active Strategy.
        /// </summary>
        internal static string ActiveStrategy {
            get {
                return ResourceManager.GetString("ActiveStrategy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Active Strategy Time Series.
        /// </summary>
        internal static string ActiveStrategyTimeSeries {
            get {
                return ResourceManager.GetString("ActiveStrategyTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Automatic Control Enabled.
        /// </summary>
        internal static string AutomaticControlEnabled {
            get {
                return ResourceManager.GetString("AutomaticControlEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Automatic System Switch Time Series.
        /// </summary>
        internal static string AutomaticSwitchTimeSeries {
            get {
                return ResourceManager.GetString("AutomaticSwitchTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Available Strategies.
        /// </summary>
        internal static string AvailableStrategies {
            get {
                return ResourceManager.GetString("AvailableStrategies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à No strategy is defined.
        /// </summary>
        internal static string AvailableStrategiesNotDefined {
            get {
                return ResourceManager.GetString("AvailableStrategiesNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Collection System.
        /// </summary>
        internal static string CollectionSystem {
            get {
                return ResourceManager.GetString("CollectionSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Computed Series.
        /// </summary>
        internal static string ComputedSeries {
            get {
                return ResourceManager.GetString("ComputedSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Condition Time Series.
        /// </summary>
        internal static string ConditionTimeSeries {
            get {
                return ResourceManager.GetString("ConditionTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Required Value.
        /// </summary>
        internal static string ConditionValue {
            get {
                return ResourceManager.GetString("ConditionValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à .
        /// </summary>
        internal static string Content {
            get {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Downstream WaterLevel Time Serie.
        /// </summary>
        internal static string ControlDownstreamWaterLevelTimeSeries {
            get {
                return ResourceManager.GetString("ControlDownstreamWaterLevelTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Flow Time Series.
        /// </summary>
        internal static string ControlFlowTimeSeries {
            get {
                return ResourceManager.GetString("ControlFlowTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Controller.
        /// </summary>
        internal static string ControllerTab {
            get {
                return ResourceManager.GetString("ControllerTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Operating Mode Operating Mode TimeSerie.
        /// </summary>
        internal static string ControlOperatingModeTimeSeries {
            get {
                return ResourceManager.GetString("ControlOperatingModeTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Command position percent.
        /// </summary>
        internal static string ControlPercentPosition {
            get {
                return ResourceManager.GetString("ControlPercentPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Command Gate Position Time Serie.
        /// </summary>
        internal static string ControlPositionPercentTimeSeries {
            get {
                return ResourceManager.GetString("ControlPositionPercentTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Command Gate Position Time Serie.
        /// </summary>
        internal static string ControlPositionTimeSeries {
            get {
                return ResourceManager.GetString("ControlPositionTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pumping Scale.
        /// </summary>
        internal static string ControlPumpingScale {
            get {
                return ResourceManager.GetString("ControlPumpingScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pumping Scale Time Series.
        /// </summary>
        internal static string ControlPumpingScaleTimeSeries {
            get {
                return ResourceManager.GetString("ControlPumpingScaleTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Upstream WaterLevel Time Series.
        /// </summary>
        internal static string ControlUpstreamWaterLevelTimeSeries {
            get {
                return ResourceManager.GetString("ControlUpstreamWaterLevelTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Form item for editing regulators.
        /// </summary>
        internal static string DataEditRegulatorItem {
            get {
                return ResourceManager.GetString("DataEditRegulatorItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Default mode.
        /// </summary>
        internal static string DefaultMode {
            get {
                return ResourceManager.GetString("DefaultMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Domain name.
        /// </summary>
        internal static string DomainName {
            get {
                return ResourceManager.GetString("DomainName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Domains.
        /// </summary>
        internal static string Domains {
            get {
                return ResourceManager.GetString("Domains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Downstream Level.
        /// </summary>
        internal static string DownstreamLevelChartGroup {
            get {
                return ResourceManager.GetString("DownstreamLevelChartGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dry Weather.
        /// </summary>
        internal static string DryWeather {
            get {
                return ResourceManager.GetString("DryWeather", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The strategy code is already used.
        /// </summary>
        internal static string DuplicatedStrategyCode {
            get {
                return ResourceManager.GetString("DuplicatedStrategyCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hydraulic Stage.
        /// </summary>
        internal static string EfficiencyRatioTimeSeries {
            get {
                return ResourceManager.GetString("EfficiencyRatioTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enable Global Control.
        /// </summary>
        internal static string EnableGlobalControl {
            get {
                return ResourceManager.GetString("EnableGlobalControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A regulator cannot manage two groups.
        /// </summary>
        internal static string ErrorDuplicationMessage {
            get {
                return ResourceManager.GetString("ErrorDuplicationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Select Extra Series.
        /// </summary>
        internal static string ExtraDisplayOptionTimeSeriesCollectionGroup {
            get {
                return ResourceManager.GetString("ExtraDisplayOptionTimeSeriesCollectionGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Fault Time Serie.
        /// </summary>
        internal static string FaultTimeSeries {
            get {
                return ResourceManager.GetString("FaultTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Flood.
        /// </summary>
        internal static string FloodWeather {
            get {
                return ResourceManager.GetString("FloodWeather", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Flow.
        /// </summary>
        internal static string FlowChartGroup {
            get {
                return ResourceManager.GetString("FlowChartGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Forecast Duration.
        /// </summary>
        internal static string ForecastDuration {
            get {
                return ResourceManager.GetString("ForecastDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Regulators Group.
        /// </summary>
        internal static string FormRegulatorsGroups {
            get {
                return ResourceManager.GetString("FormRegulatorsGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gate.
        /// </summary>
        internal static string Gate {
            get {
                return ResourceManager.GetString("Gate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gate.
        /// </summary>
        internal static string GateRegulator {
            get {
                return ResourceManager.GetString("GateRegulator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Operating Mode.
        /// </summary>
        internal static string GateRegulatorOperatingMode {
            get {
                return ResourceManager.GetString("GateRegulatorOperatingMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Static Settings.
        /// </summary>
        internal static string GateRegulatorStaticSettings {
            get {
                return ResourceManager.GetString("GateRegulatorStaticSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gates.
        /// </summary>
        internal static string Gates {
            get {
                return ResourceManager.GetString("Gates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Global Control.
        /// </summary>
        internal static string GlobalControl {
            get {
                return ResourceManager.GetString("GlobalControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Global Control Model.
        /// </summary>
        internal static string GlobalControlModel {
            get {
                return ResourceManager.GetString("GlobalControlModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Global Control Model Condition.
        /// </summary>
        internal static string GlobalControlModelCondition {
            get {
                return ResourceManager.GetString("GlobalControlModelCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gate Setting.
        /// </summary>
        internal static string GlobalControlModelGateSetting {
            get {
                return ResourceManager.GetString("GlobalControlModelGateSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gate Setting Mode.
        /// </summary>
        internal static string GlobalControlModelGateSettingMode {
            get {
                return ResourceManager.GetString("GlobalControlModelGateSettingMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optimization.
        /// </summary>
        internal static string GlobalControlModelOptimization {
            get {
                return ResourceManager.GetString("GlobalControlModelOptimization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pump Group Setting.
        /// </summary>
        internal static string GlobalControlModelPumpGroupSetting {
            get {
                return ResourceManager.GetString("GlobalControlModelPumpGroupSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pump Group Setting Mode.
        /// </summary>
        internal static string GlobalControlModelPumpGroupSettingMode {
            get {
                return ResourceManager.GetString("GlobalControlModelPumpGroupSettingMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Global Control.
        /// </summary>
        internal static string GlobalControlState {
            get {
                return ResourceManager.GetString("GlobalControlState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à System.
        /// </summary>
        internal static string GlobalControlSystemChartGroup {
            get {
                return ResourceManager.GetString("GlobalControlSystemChartGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control.
        /// </summary>
        internal static string GlobalControlTab {
            get {
                return ResourceManager.GetString("GlobalControlTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Regulators.
        /// </summary>
        internal static string GroupRegulators {
            get {
                return ResourceManager.GetString("GroupRegulators", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Hydraulic Stage Time Serie.
        /// </summary>
        internal static string HydraulicStageTimeSeries {
            get {
                return ResourceManager.GetString("HydraulicStageTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Global Control.
        /// </summary>
        internal static string LabelGlobalControlStateNode {
            get {
                return ResourceManager.GetString("LabelGlobalControlStateNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Strategies.
        /// </summary>
        internal static string ManagementStrategies {
            get {
                return ResourceManager.GetString("ManagementStrategies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Maximum Admissible Flow.
        /// </summary>
        internal static string MaximumAdmissibleFlow {
            get {
                return ResourceManager.GetString("MaximumAdmissibleFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Minimum Admissible Flow.
        /// </summary>
        internal static string MinimumAdmissibleFlow {
            get {
                return ResourceManager.GetString("MinimumAdmissibleFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Missing strategy icon.
        /// </summary>
        internal static string MissingStrategyIcon {
            get {
                return ResourceManager.GetString("MissingStrategyIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Missing strategy name.
        /// </summary>
        internal static string MissingStrategyName {
            get {
                return ResourceManager.GetString("MissingStrategyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Missing strategy param.
        /// </summary>
        internal static string MissingStrategyParam {
            get {
                return ResourceManager.GetString("MissingStrategyParam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Missing strategy values.
        /// </summary>
        internal static string MissingStrategyValues {
            get {
                return ResourceManager.GetString("MissingStrategyValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mode.
        /// </summary>
        internal static string Mode {
            get {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Modeled Flow Time Series.
        /// </summary>
        internal static string ModeledFlowTimeSeries {
            get {
                return ResourceManager.GetString("ModeledFlowTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Model Identifier.
        /// </summary>
        internal static string ModelIdentifier {
            get {
                return ResourceManager.GetString("ModelIdentifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Models.
        /// </summary>
        internal static string Models {
            get {
                return ResourceManager.GetString("Models", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Modes.
        /// </summary>
        internal static string Modes {
            get {
                return ResourceManager.GetString("Modes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Operating Mode Operating Mode.
        /// </summary>
        internal static string OperatingModeChartGroup {
            get {
                return ResourceManager.GetString("OperatingModeChartGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control Downstream WaterLevel.
        /// </summary>
        internal static string OperatingModeControlDownstreamWaterLevel {
            get {
                return ResourceManager.GetString("OperatingModeControlDownstreamWaterLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control Flow.
        /// </summary>
        internal static string OperatingModeControlFlow {
            get {
                return ResourceManager.GetString("OperatingModeControlFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control Gate Position.
        /// </summary>
        internal static string OperatingModeControlGatePosition {
            get {
                return ResourceManager.GetString("OperatingModeControlGatePosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control Upstream WaterLevel.
        /// </summary>
        internal static string OperatingModeControlUpstreamWaterLevel {
            get {
                return ResourceManager.GetString("OperatingModeControlUpstreamWaterLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Waiting.
        /// </summary>
        internal static string OperatingModeNone {
            get {
                return ResourceManager.GetString("OperatingModeNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Operating Mode Operating Mode Time Series.
        /// </summary>
        internal static string OperatingModeTimeSeries {
            get {
                return ResourceManager.GetString("OperatingModeTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optimization Model.
        /// </summary>
        internal static string OptimizationModel {
            get {
                return ResourceManager.GetString("OptimizationModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Content.
        /// </summary>
        internal static string OptimizationModelContent {
            get {
                return ResourceManager.GetString("OptimizationModelContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Domain.
        /// </summary>
        internal static string OptimizationModelDomain {
            get {
                return ResourceManager.GetString("OptimizationModelDomain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Domain Priority.
        /// </summary>
        internal static string OptimizationModelDomainPriority {
            get {
                return ResourceManager.GetString("OptimizationModelDomainPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Optimization Final Output.
        /// </summary>
        internal static string OptimizationModelFinalOutput {
            get {
                return ResourceManager.GetString("OptimizationModelFinalOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Regulator.
        /// </summary>
        internal static string OptimizationModelRegulator {
            get {
                return ResourceManager.GetString("OptimizationModelRegulator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Output.
        /// </summary>
        internal static string Output {
            get {
                return ResourceManager.GetString("Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Percentage.
        /// </summary>
        internal static string Percentage {
            get {
                return ResourceManager.GetString("Percentage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plc Operating Mode.
        /// </summary>
        internal static string PlcOperatingModeTimeSeries {
            get {
                return ResourceManager.GetString("PlcOperatingModeTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Position.
        /// </summary>
        internal static string PositionChartGroup {
            get {
                return ResourceManager.GetString("PositionChartGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Preparing model input data...
        /// </summary>
        internal static string PreparingModelInputData {
            get {
                return ResourceManager.GetString("PreparingModelInputData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Priority.
        /// </summary>
        internal static string Priorities {
            get {
                return ResourceManager.GetString("Priorities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pump Group.
        /// </summary>
        internal static string PumpGroup {
            get {
                return ResourceManager.GetString("PumpGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pump Group.
        /// </summary>
        internal static string PumpGroupRegulator {
            get {
                return ResourceManager.GetString("PumpGroupRegulator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Operating Mode.
        /// </summary>
        internal static string PumpGroupRegulatorOperatingMode {
            get {
                return ResourceManager.GetString("PumpGroupRegulatorOperatingMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Static Settings.
        /// </summary>
        internal static string PumpGroupRegulatorStaticSettings {
            get {
                return ResourceManager.GetString("PumpGroupRegulatorStaticSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pumping Station.
        /// </summary>
        internal static string PumpingStation {
            get {
                return ResourceManager.GetString("PumpingStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pumping Scale.
        /// </summary>
        internal static string PumpingStationRegulator {
            get {
                return ResourceManager.GetString("PumpingStationRegulator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Purposed.
        /// </summary>
        internal static string PurposedStrategy {
            get {
                return ResourceManager.GetString("PurposedStrategy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Regulator.
        /// </summary>
        internal static string Regulator {
            get {
                return ResourceManager.GetString("Regulator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Regulator Identifier.
        /// </summary>
        internal static string RegulatorIdentifier {
            get {
                return ResourceManager.GetString("RegulatorIdentifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Reguladors.
        /// </summary>
        internal static string Regulators {
            get {
                return ResourceManager.GetString("Regulators", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à At least one regulator is needed.
        /// </summary>
        internal static string RegulatorsFormGroupErrorAtLeastOneRegulatorNeeded {
            get {
                return ResourceManager.GetString("RegulatorsFormGroupErrorAtLeastOneRegulatorNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Regulators Group.
        /// </summary>
        internal static string RegulatorsGroup {
            get {
                return ResourceManager.GetString("RegulatorsGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Regulator Group Name.
        /// </summary>
        internal static string RegulatorsGroupName {
            get {
                return ResourceManager.GetString("RegulatorsGroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Regulators Group Form.
        /// </summary>
        internal static string RegulatorsGroupsForm {
            get {
                return ResourceManager.GetString("RegulatorsGroupsForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Groups are empty. No regulator will operate automatically.
        /// </summary>
        internal static string RegulatorsGroupWarningEmpty {
            get {
                return ResourceManager.GetString("RegulatorsGroupWarningEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Requested Strategy.
        /// </summary>
        internal static string RequestedStrategy {
            get {
                return ResourceManager.GetString("RequestedStrategy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Run History Retention (days).
        /// </summary>
        internal static string RunHistoryRetentionDays {
            get {
                return ResourceManager.GetString("RunHistoryRetentionDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Run only once immediately after module startup.
        /// </summary>
        internal static string RunImmediatelyAfterStartup {
            get {
                return ResourceManager.GetString("RunImmediatelyAfterStartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Scheduler.
        /// </summary>
        internal static string Scheduler {
            get {
                return ResourceManager.GetString("Scheduler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Series.
        /// </summary>
        internal static string Series {
            get {
                return ResourceManager.GetString("Series", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Setpoints Sequence Number.
        /// </summary>
        internal static string SetPointSequenceNumber {
            get {
                return ResourceManager.GetString("SetPointSequenceNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Setpoints Sequence Number Time Serie.
        /// </summary>
        internal static string SetPointSequenceNumberTimeSeries {
            get {
                return ResourceManager.GetString("SetPointSequenceNumberTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Static Setpoints.
        /// </summary>
        internal static string StaticSetPoints {
            get {
                return ResourceManager.GetString("StaticSetPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Static Settings.
        /// </summary>
        internal static string StaticSettings {
            get {
                return ResourceManager.GetString("StaticSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à .
        /// </summary>
        internal static string Strategies {
            get {
                return ResourceManager.GetString("Strategies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Code.
        /// </summary>
        internal static string StrategiesCode {
            get {
                return ResourceManager.GetString("StrategiesCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Icon.
        /// </summary>
        internal static string StrategiesIcon {
            get {
                return ResourceManager.GetString("StrategiesIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Name.
        /// </summary>
        internal static string StrategiesName {
            get {
                return ResourceManager.GetString("StrategiesName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Strategies.
        /// </summary>
        internal static string Strategy {
            get {
                return ResourceManager.GetString("Strategy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dry Weather.
        /// </summary>
        internal static string StrategyDryWeather {
            get {
                return ResourceManager.GetString("StrategyDryWeather", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Flood.
        /// </summary>
        internal static string StrategyFlood {
            get {
                return ResourceManager.GetString("StrategyFlood", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à No strategy.
        /// </summary>
        internal static string StrategyNone {
            get {
                return ResourceManager.GetString("StrategyNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quick Emptying.
        /// </summary>
        internal static string StrategyQuickEmptying {
            get {
                return ResourceManager.GetString("StrategyQuickEmptying", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sewage.
        /// </summary>
        internal static string StrategySewage {
            get {
                return ResourceManager.GetString("StrategySewage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - System Available Time Serie.
        /// </summary>
        internal static string SystemAvailableTimeSeries {
            get {
                return ResourceManager.GetString("SystemAvailableTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - System is on Time Serie.
        /// </summary>
        internal static string SystemOnOffTimeSeries {
            get {
                return ResourceManager.GetString("SystemOnOffTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Control - Target flow Time Series - .
        /// </summary>
        internal static string TargetFlowTimeSeries {
            get {
                return ResourceManager.GetString("TargetFlowTimeSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trigger by time series value change.
        /// </summary>
        internal static string TimeSeriesTrigger {
            get {
                return ResourceManager.GetString("TimeSeriesTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Time Step.
        /// </summary>
        internal static string TimeStep {
            get {
                return ResourceManager.GetString("TimeStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Unknown strategy code &apos;{0}&apos;.
        /// </summary>
        internal static string UnknownStrategyCode {
            get {
                return ResourceManager.GetString("UnknownStrategyCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Upstream Level.
        /// </summary>
        internal static string UpstreamLevelChartGroup {
            get {
                return ResourceManager.GetString("UpstreamLevelChartGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Weather Context.
        /// </summary>
        internal static string WeatherContext {
            get {
                return ResourceManager.GetString("WeatherContext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Wet Weather.
        /// </summary>
        internal static string WetWeather {
            get {
                return ResourceManager.GetString("WetWeather", resourceCulture);
            }
        }
    }
}
