/*
 * Base class for regulator plant entities. It keeps references to scalar time series for operating
 * modes, fault, admissible flows, availability, set point sequence numbers and three control
 * series fed by a model source. On validation it checks nine of those references for null. On save
 * it creates the sequence number series if it is absent, and makes the operating mode series copy
 * the PLC operating mode through an expression calculator. When client details are built, the
 * controller and equipment tabs come from subclasses, and the global control tab is added only
 * when the entity sits under a CollectionSystem in the System hierarchy.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.ComputeMethods;
using FendaVia.Em2s.ComputeMethods.Calculator;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Client;
using FendaVia.Influx.Entities;
using FendaVia.Influx.Hierarchies;
using FendaVia.Influx.TimeSeries;

namespace FendaVia.Influx.GlobalControl;

[DataContract(Name = nameof(Regulator), Namespace = Consts.DataContractNamespace)]
public abstract partial class Regulator : PlantEntity
{
    /// <summary>
    /// Creates every reference wrapper before anything else, because each public property below
    /// reads and writes through the wrapper's Instance. If the ScalarTimeSeries assignments came
    /// first, the init accessors would dereference a null reference. The four control series get
    /// default model-fed series here. Object initializers run after the constructor, so a caller
    /// can still replace them through the init accessors.
    /// </summary>
    protected Regulator()
    {
        PlcOperatingModeTimeSeriesReference = new(true);
        OperatingModeTimeSeriesReference = new(true);
        ControlOperatingModeTimeSeriesReference = new(true);
        FaultTimeSeriesReference = new(true);
        MaximumAdmissibleFlowReference = new(true);
        MinimumAdmissibleFlowReference = new(true);
        AutomaticControlEnabledReference = new(true);
        SystemAvailableTimeSeriesReference = new(true);
        SetPointSequenceNumberTimeSeriesReference = new(true);
        ControlFlowTimeSeriesReference = new(true);
        ControlDownstreamWaterLevelTimeSeriesReference = new(true);
        ControlUpstreamWaterLevelTimeSeriesReference = new(true);

        ControlFlowTimeSeries = new ScalarTimeSeries
        {
            Name = EntitiesResources.ControlFlowTimeSeries,
            Source = new ModelScalarDataSource()
        };

        ControlDownstreamWaterLevelTimeSeries = new ScalarTimeSeries
        {
            Name = EntitiesResources.ControlDownstreamWaterLevelTimeSeries,
            Source = new ModelScalarDataSource()
        };

        ControlUpstreamWaterLevelTimeSeries = new ScalarTimeSeries
        {
            Name = EntitiesResources.ControlUpstreamWaterLevelTimeSeries,
            Source = new ModelScalarDataSource()
        };

        ControlOperatingModeTimeSeries = new ScalarTimeSeries
        {
            Name = EntitiesResources.ControlOperatingModeTimeSeries,
            Source = new ModelScalarDataSource()
        };
    }
    
    #region Properties

    /// <summary>
    /// The private reference is the member that carries the persistence and serialization
    /// attributes. The public property of the same name is only a view onto its Instance.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember(Name = nameof(PlcOperatingModeTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(PlcOperatingModeTimeSeries))]
    [StandardInfluxQuantity(StandardQuantities.OperatingMode)]
    [Required]
    private ScalarTimeSeriesReference PlcOperatingModeTimeSeriesReference { get; set; }

    /// <summary>
    /// Init-only, so the PLC mode series can be replaced only in an object initializer. The
    /// constructor has already created the reference by then.
    /// </summary>
    public ScalarTimeSeries PlcOperatingModeTimeSeries
    {
        get => PlcOperatingModeTimeSeriesReference.Instance;
        init => PlcOperatingModeTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// Has no Required attribute, but OnValidate still passes this reference to
    /// CheckEntityReferenceIsNotNull. OnSaveInfluxEntity may also attach a compute method to it.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember(Name = nameof(OperatingModeTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(OperatingModeTimeSeries))]
    [StandardInfluxQuantity(StandardQuantities.OperatingMode)]
    private ScalarTimeSeriesReference OperatingModeTimeSeriesReference { get; set; }

    public ScalarTimeSeries OperatingModeTimeSeries
    {
        get => OperatingModeTimeSeriesReference.Instance;
        set => OperatingModeTimeSeriesReference.Instance = value;
    }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(ControlOperatingModeTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(ControlOperatingModeTimeSeries))]
    [StandardInfluxQuantity(StandardQuantities.OperatingMode)]
    private ScalarTimeSeriesReference ControlOperatingModeTimeSeriesReference { get; set; }

    public ScalarTimeSeries ControlOperatingModeTimeSeries
    {
        get => ControlOperatingModeTimeSeriesReference.Instance;
        init => ControlOperatingModeTimeSeriesReference.Instance = value;
    }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(AutomaticControlEnabled))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(AutomaticControlEnabled))]
    [StandardInfluxQuantity(StandardQuantities.SiNoQuantity)]
    [Required]
    private ScalarTimeSeriesReference AutomaticControlEnabledReference { get; set; }

    public ScalarTimeSeries AutomaticControlEnabled
    {
        get => AutomaticControlEnabledReference.Instance;
        set => AutomaticControlEnabledReference.Instance = value;
    }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(FaultTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(FaultTimeSeries))]
    [StandardInfluxQuantity(StandardQuantities.Fault)]
    [Required]
    private ScalarTimeSeriesReference FaultTimeSeriesReference { get; set; }

    public ScalarTimeSeries FaultTimeSeries
    {
        get => FaultTimeSeriesReference.Instance;
        set => FaultTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// The maximum and minimum flow references and SystemAvailableTimeSeriesReference are marked
    /// Required. They are not among the references that OnValidate passes to
    /// CheckEntityReferenceIsNotNull.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember(Name = nameof(MaximumAdmissibleFlow))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(MaximumAdmissibleFlow))]
    [StandardInfluxQuantity(StandardQuantities.Flow)]
    [Required]
    private ScalarTimeSeriesReference MaximumAdmissibleFlowReference { get; set; }

    public ScalarTimeSeries MaximumAdmissibleFlow
    {
        get => MaximumAdmissibleFlowReference.Instance;
        set => MaximumAdmissibleFlowReference.Instance = value;
    }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(MinimumAdmissibleFlow))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(MinimumAdmissibleFlow))]
    [StandardInfluxQuantity(StandardQuantities.Flow)]
    [Required]
    private ScalarTimeSeriesReference MinimumAdmissibleFlowReference { get; set; }

    public ScalarTimeSeries MinimumAdmissibleFlow
    {
        get => MinimumAdmissibleFlowReference.Instance;
        set => MinimumAdmissibleFlowReference.Instance = value;
    }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(SystemAvailableTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(SystemAvailableTimeSeries))]
    [StandardInfluxQuantity(StandardQuantities.SiNoQuantity)]
    [Required]
    private ScalarTimeSeriesReference SystemAvailableTimeSeriesReference { get; set; }

    public ScalarTimeSeries SystemAvailableTimeSeries
    {
        get => SystemAvailableTimeSeriesReference.Instance;
        set => SystemAvailableTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// Carries no StandardInfluxQuantity attribute. OnSaveInfluxEntity creates its series on save
    /// when the reference holds none.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember(Name = nameof(SetPointSequenceNumberTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(SetPointSequenceNumberTimeSeries))]
    [Required]
    private ScalarTimeSeriesReference SetPointSequenceNumberTimeSeriesReference { get; set; }

    public ScalarTimeSeries SetPointSequenceNumberTimeSeries
    {
        get => SetPointSequenceNumberTimeSeriesReference.Instance;
        init => SetPointSequenceNumberTimeSeriesReference.Instance = value;
    }

    /// <summary>
    /// The three control series and ControlOperatingModeTimeSeries start as the model-fed defaults
    /// built in the constructor. Of these, TryGetControlTimeSeriesById matches only flow,
    /// downstream level and upstream level.
    /// </summary>
    [ConfigurationPersistable]
    [DataMember(Name = nameof(ControlFlowTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(ControlFlowTimeSeries))]
    [StandardInfluxQuantity(StandardQuantities.Flow)]
    private ScalarTimeSeriesReference ControlFlowTimeSeriesReference { get; set; }

    public ScalarTimeSeries ControlFlowTimeSeries
    {
        get => ControlFlowTimeSeriesReference.Instance;
        init => ControlFlowTimeSeriesReference.Instance = value;
    }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(ControlDownstreamWaterLevelTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(ControlDownstreamWaterLevelTimeSeries))]
    [StandardInfluxQuantity(StandardQuantities.WaterLevel)]
    private ScalarTimeSeriesReference ControlDownstreamWaterLevelTimeSeriesReference { get; set; }

    public ScalarTimeSeries ControlDownstreamWaterLevelTimeSeries
    {
        get => ControlDownstreamWaterLevelTimeSeriesReference.Instance;
        init => ControlDownstreamWaterLevelTimeSeriesReference.Instance = value;
    }

    [ConfigurationPersistable]
    [DataMember(Name = nameof(ControlUpstreamWaterLevelTimeSeries))]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(ControlUpstreamWaterLevelTimeSeries))]
    [StandardInfluxQuantity(StandardQuantities.WaterLevel)]
    private ScalarTimeSeriesReference ControlUpstreamWaterLevelTimeSeriesReference { get; set; }

    public ScalarTimeSeries ControlUpstreamWaterLevelTimeSeries
    {
        get => ControlUpstreamWaterLevelTimeSeriesReference.Instance;
        init => ControlUpstreamWaterLevelTimeSeriesReference.Instance = value;
    }
    
    /// <summary>
    /// Starts as null despite the null! initializer. GetModeValueFromTimeSeries fills it on its
    /// first call through CreateModeValueDictionary, and the result is then kept for the life of
    /// the instance.
    /// </summary>
    protected Dictionary<Guid, int> ModeValuesByTimeSeriesId { get; private set; } = null!;

    #endregion
    
    #region Methods

    /// <summary>
    /// Returns 0 whatever series is passed. Its only effect is to build the mode dictionary once.
    /// An override that reads ModeValuesByTimeSeriesId must call this base method first, or it will
    /// find null there.
    /// </summary>
    public virtual int GetModeValueFromTimeSeries(TimeSeriesBase modeTimeSeries)
    {
        ModeValuesByTimeSeriesId ??= CreateModeValueDictionary();

        return 0;
    }

    /// <summary>
    /// Subclasses list the series they publish as control set points.
    /// </summary>
    public abstract IEnumerable<ScalarTimeSeries> GetControlSetPointTimeSeries();

    /// <summary>
    /// Called lazily, at most once per instance while it returns non-null, from
    /// GetModeValueFromTimeSeries.
    /// </summary>
    protected abstract Dictionary<Guid, int> CreateModeValueDictionary();

    /// <summary>
    /// Receives the result of the collection system ancestor check that PopulateClientEntityDetails
    /// computes. AddControllerContent takes the same flag.
    /// </summary>
    protected abstract void PopulateControllerTab(EntityDetails details, bool hasCollectionSystemAncestor);

    protected abstract void PopulateEquipmentTab(ClientCompositionContext context, EntityDetails details);

    /// <summary>
    /// Compares the id against upstream level, then downstream level, then flow, and returns the
    /// first match. If two series shared an id, the upstream one would win. Each of the three
    /// series is dereferenced directly, so all must be set. On a miss the out value is null and the
    /// result is false.
    /// </summary>
    public virtual bool TryGetControlTimeSeriesById(Guid id, out ScalarTimeSeries timeSeries)
    {
        if(ControlUpstreamWaterLevelTimeSeries.Id == id)
        {
            timeSeries = ControlUpstreamWaterLevelTimeSeries;
            return true;
        }
        if(ControlDownstreamWaterLevelTimeSeries.Id == id)
        {
            timeSeries = ControlDownstreamWaterLevelTimeSeries;
            return true;
        }
        if(ControlFlowTimeSeries.Id == id)
        {
            timeSeries = ControlFlowTimeSeries;
            return true;
        }

        timeSeries = null!;
        return false;
    }

    #endregion

    /// <summary>
    /// Runs the base checks first, then reports any of the nine listed references that is null.
    /// </summary>
    protected override void OnValidate(IObjectValidationContext context)
    {
        base.OnValidate(context);
        
        //Validate Object TimeSeries
        context.CheckEntityReferenceIsNotNull(this, PlcOperatingModeTimeSeriesReference, OperatingModeTimeSeriesReference, ControlOperatingModeTimeSeriesReference, AutomaticControlEnabledReference, FaultTimeSeriesReference, SetPointSequenceNumberTimeSeriesReference, ControlFlowTimeSeriesReference, ControlDownstreamWaterLevelTimeSeriesReference, ControlUpstreamWaterLevelTimeSeriesReference);
    }

    /// <summary>
    /// Base save logic runs first. Next, the sequence number reference gets a new series with a
    /// resource name and a model data source, but only if it has none. Then, when a PLC mode series
    /// is set, an expression calculator with expression "x" is built, with "x" bound to the PLC
    /// mode series. This makes the operating mode series equal the PLC mode at each instant.
    /// AssignComputeMethodIfNotConfigured leaves an operating mode series that is already
    /// configured untouched.
    /// </summary>
    protected override void OnSaveInfluxEntity(IInfluxEntitySaveChangesContext context)
    {
        base.OnSaveInfluxEntity(context);

        SetPointSequenceNumberTimeSeriesReference.CreateTimeSeriesIfNotExists(ts =>
        {
            ts.Name = EntitiesResources.SetPointSequenceNumber;
            ts.Source = new ModelScalarDataSource();
        });
        
        if(PlcOperatingModeTimeSeries != null)
        {
            var calculator = new InstantMathematicalExpressionCalculator
            {
                Expression = "x"
            };
            calculator.AddInput("x", PlcOperatingModeTimeSeries);

            OperatingModeTimeSeriesReference.AssignComputeMethodIfNotConfigured(EntitiesResources.OperatingModeTimeSeries, calculator);
        }
    }
    
    #region "Client Chart Creation"

    /// <summary>
    /// Same group name and series as CreateOperatingModeChartGroup. The only difference is
    /// extendLastValue: true, which carries the last step forward to the chart's end.
    /// </summary>
    protected void CreateOperatingChartGroup(Chart chart)
    {
        var operatingModeGroup = chart.CreateGroup(EntitiesResources.OperatingModeChartGroup);
        operatingModeGroup.AddTimeSeries(PlcOperatingModeTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.StepLine, color: "", legendStyleFormat: "", extendLastValue: true);
    }
    
    /// <summary>
    /// Adds the entity's own flow, the max and min admissible bounds, and the control flow twice,
    /// once as measured and once as prediction. This shows the model's past and forecast values as
    /// separate lines. Unlike the level helpers, entityFlowTimeSeries is added without a null
    /// check.
    /// </summary>
    protected void CreateFlowChartGroup(Chart chart, ScalarTimeSeries entityFlowTimeSeries)
    {
        var flowGroup = chart.CreateGroup(EntitiesResources.FlowChartGroup);
        flowGroup.AddTimeSeries(entityFlowTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "")
                   .AddTimeSeries(MaximumAdmissibleFlow, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "")
                   .AddTimeSeries(MinimumAdmissibleFlow, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "")
                   .AddTimeSeries(ControlFlowTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "")
                   .AddTimeSeries(ControlFlowTimeSeries, dataStyle: ChartDataStyleType.Prediction, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "");
    }

    /// <summary>
    /// The entity's upstream level is optional and is skipped when null. The control upstream level
    /// is always added in both measured and prediction styles.
    /// </summary>
    protected void CreateUpstreamLevelChartGroup(Chart chart, ScalarTimeSeries entityUpstreamLevelTimeSeries)
    {
        var upstreamLevelGroup = chart.CreateGroup(EntitiesResources.UpstreamLevelChartGroup);
        if(entityUpstreamLevelTimeSeries != null)
        {
            upstreamLevelGroup.AddTimeSeries(entityUpstreamLevelTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "");
        }
        upstreamLevelGroup.AddTimeSeries(ControlUpstreamWaterLevelTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "")
                          .AddTimeSeries(ControlUpstreamWaterLevelTimeSeries, dataStyle: ChartDataStyleType.Prediction, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "");
    }

    /// <summary>
    /// Mirrors CreateUpstreamLevelChartGroup for the downstream side.
    /// </summary>
    protected void CreateDownstreamLevelChartGroup(Chart chart, ScalarTimeSeries entityDownstreamLevelTimeSeries)
    {
        var downstreamLevelGroup = chart.CreateGroup(EntitiesResources.DownstreamLevelChartGroup);
        if(entityDownstreamLevelTimeSeries != null)
        {
            downstreamLevelGroup.AddTimeSeries(entityDownstreamLevelTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "");
        }
        downstreamLevelGroup.AddTimeSeries(ControlDownstreamWaterLevelTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "")
                            .AddTimeSeries(ControlDownstreamWaterLevelTimeSeries, dataStyle: ChartDataStyleType.Prediction, serieType: ChartSerieType.Line, color: "", legendStyleFormat: "");
    }

    /// <summary>
    /// Stacks availability, fault and automatic control enable as area series, each with top 0.33.
    /// SetSmallHeight shrinks the group. The loop then turns on last-value extension for every
    /// series the group holds at that point, including any added before these three.
    /// </summary>
    protected void CreateGlobalControlSystemChartGroup(Chart chart)
    {
        var globalGroup = chart.CreateGroup(EntitiesResources.GlobalControlSystemChartGroup);
        var series = globalGroup.AddTimeSeries(SystemAvailableTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Area, color: "", legendStyleFormat: "", top: 0.33)
                   .AddTimeSeries(FaultTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Area, color: "", legendStyleFormat: "", top: 0.33)
                   .AddTimeSeries(AutomaticControlEnabled, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.Area, color: "", legendStyleFormat: "", top: 0.33)
                   .SetSmallHeight()
                   .Series;
        foreach (var serie in series)
        {
            serie.ExtendLastValue(true);
        }
    }

    /// <summary>
    /// Adds the PLC mode as a step line without last-value extension. PopulateGlobalControlTab uses
    /// this one.
    /// </summary>
    protected void CreateOperatingModeChartGroup(Chart chart)
    {
        var operatingModeGroup = chart.CreateGroup(EntitiesResources.OperatingModeChartGroup);
        operatingModeGroup.AddTimeSeries(PlcOperatingModeTimeSeries, dataStyle: ChartDataStyleType.Measured, serieType: ChartSerieType.StepLine, color: "", legendStyleFormat: "");
    }

    /// <summary>
    /// Lays out a horizontal, non-scrolling row. The left half holds a text list of operating mode,
    /// PLC mode and sequence number. The full-width filled panel holds a chart, which is returned
    /// empty so the caller can add chart groups to it.
    /// </summary>
    protected Chart AddGlobalControlSectionContent(EntityDetailsSection globalControlSection)
    {
        var timeSeries = new List<ScalarTimeSeries>
        {
            OperatingModeTimeSeries,
            PlcOperatingModeTimeSeries,
            SetPointSequenceNumberTimeSeries,
        };
        
        var stackPanel = globalControlSection.CreateStackPanel()
                                              .WithHorizontalDirection()
                                              .WithScroll(false);

        stackPanel.AddPanel(WidgetDisplayConfigurationSize.Half)
                  .CreateTextListWidget(timeSeries);
        
        return stackPanel.AddPanel(WidgetDisplayConfigurationSize.FullWidth)
                  .WithFill()
                  .CreateChart();
    }

    /// <summary>
    /// Same layout as AddGlobalControlSectionContent, but the left half holds a
    /// GlobalControlWidget. The PLC mode is bound whenever it is set. Availability, operating mode
    /// and fault are bound only under a collection system ancestor, and each only when non-null, so
    /// widget properties for missing series stay unassigned.
    /// </summary>
    protected Chart AddControllerContent(EntityDetailsSection controllerSection, bool hasCollectionSystemAncestor)
    {
        var content = controllerSection.CreateStackPanel()
                                       .WithHorizontalDirection()
                                       .WithScroll(false);

        GlobalControlWidget globalControlWidget = content.AddPanel(WidgetDisplayConfigurationSize.Half).CreateGlobalControlWidget();
        if (PlcOperatingModeTimeSeries != null)
        {
            globalControlWidget.PlcOperatingModeTimeSeries = new ClientTimeSeries<double>(PlcOperatingModeTimeSeries);
        }
        
        if (hasCollectionSystemAncestor)
        {
            if(SystemAvailableTimeSeries != null)
            {
                globalControlWidget.SystemAvailableTimeSeries = new ClientTimeSeries<double>(SystemAvailableTimeSeries);
            }
            if(OperatingModeTimeSeries != null)
            {
                globalControlWidget.OperatingModeTimeSeries = new ClientTimeSeries<double>(OperatingModeTimeSeries);
            }
            if(FaultTimeSeries != null)
            {
                globalControlWidget.FaultTimeSeries = new ClientTimeSeries<double>(FaultTimeSeries);
            }
        }

        return content.AddPanel(WidgetDisplayConfigurationSize.FullWidth)
                      .WithFill()
                      .CreateChart();
    }
    
    /// <summary>
    /// True when at least one ancestor of this object in the System hierarchy is a
    /// CollectionSystem.
    /// </summary>
    protected bool HasCollectionSystemAncestor(IHierarchyService hierarchyService, Guid objectId) => hierarchyService.GetAncestors<CollectionSystem>(StandardHierarchies.System, objectId).Any();
    
    /// <summary>
    /// The ancestor check runs once and its result feeds both the controller tab and the decision
    /// to add the global control tab. Tabs are populated in this order: controller, equipment, then
    /// global control.
    /// </summary>
    protected override void PopulateClientEntityDetails(ClientCompositionContext context, EntityDetails details)
    {
        base.PopulateClientEntityDetails(context, details);

        bool hasCollectionSystemAncestor = HasCollectionSystemAncestor(context.HierarchyService, Id);

        PopulateControllerTab(details, hasCollectionSystemAncestor);
        PopulateEquipmentTab(context, details);
        if (hasCollectionSystemAncestor)
        {
            PopulateGlobalControlTab(details);
        }
    }

    /// <summary>
    /// Each extra series goes into the chart group for its quantity, so series that share a
    /// quantity share a group. The legend uses OptionalDisplayName unless it is null, empty or
    /// whitespace. In that case it falls back to the series entity's Name: an OptionalDisplayName
    /// of "  " yields the series Name.
    /// </summary>
    protected void CreateAdditionalSeriesChartGroup(Chart chart, Collection<ExtraDisplayOptionsTimeSeries> series)
    {
        foreach (ExtraDisplayOptionsTimeSeries extraDisplayOptionsTimeSeries in series)
        {
            var group = chart.GetOrCreateGroup(extraDisplayOptionsTimeSeries?.TimeSeries.Quantity);
            var optionalDisplayName = string.IsNullOrWhiteSpace(extraDisplayOptionsTimeSeries.OptionalDisplayName) ? ((EntityBase)extraDisplayOptionsTimeSeries.TimeSeries)?.Name : extraDisplayOptionsTimeSeries.OptionalDisplayName;
            
            group.AddTimeSeries(extraDisplayOptionsTimeSeries.TimeSeries, legendStyleFormat: optionalDisplayName);
        }
    }
    
    /// <summary>
    /// Creates the global control section, passing 0 along with its name. It then fills the
    /// returned chart with the system status group first and the operating mode group second.
    /// </summary>
    private void PopulateGlobalControlTab(EntityDetails details)
    {
        var globalControlSection = details.CreateNewSection(EntitiesResources.GlobalControlTab, 0);

        var chart = AddGlobalControlSectionContent(globalControlSection);
        CreateGlobalControlSystemChartGroup(chart);
        CreateOperatingModeChartGroup(chart);
    }

    #endregion
}
