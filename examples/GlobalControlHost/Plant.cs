// The small plant the example host holds: entities saved through the host's save entry point.
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Hierarchy;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Entities;
using FendaVia.Influx.Entities.InletOutlet;
using FendaVia.Influx.Execution;
using FendaVia.Influx.GlobalControl.Optimization.Model;
using FendaVia.Influx.Security.Permissions;
using FendaVia.Influx.TimeSeries;
using Lordetro.Em2s.Application.Authorization;

namespace FendaVia.Influx.GlobalControl.Host;

/// <summary>
/// Holds an in-memory entity store, a hierarchy over that store, an authorization checker and a
/// dispatcher factory, plus the entities that Create builds. The constructor is private, so Create
/// is the only way to get an instance.
/// </summary>
public sealed class Plant
{
    private Plant()
    {
        // Property initializers run before the constructor body, so Store already holds its
        // EntityStore when it is passed to the HierarchyService here.
        Hierarchy = new HierarchyService(Store);
    }

    public EntityStore Store { get; } = new EntityStore();

    public HierarchyService Hierarchy { get; }

    public AuthorizationChecker Authorization { get; } = new AuthorizationChecker();

    public ComputeDispatcherFactory Dispatchers { get; } = new ComputeDispatcherFactory();

    /// <summary>
    /// This and the entity properties below are set only inside Create, through their private
    /// setters.
    /// </summary>
    public GlobalControlState State { get; private set; }

    public CollectionSystem CollectionSystem { get; private set; }

    public GateRegulator Gate { get; private set; }

    public PumpGroupRegulator PumpGroup { get; private set; }

    public OptimizationModel Optimization { get; private set; }

    public GlobalControlModel Model { get; private set; }

    /// <summary>
    /// Builds a series backed by a manual source, with one sample per value at hourly steps
    /// starting an hour back. For example, Series("x", 4) stores 4 at now minus 1h, and Series("x",
    /// 1, 2) stores 1 at now minus 1h and 2 at now. With no values, the series has no samples.
    /// </summary>
    public static ScalarTimeSeries Series(string name, params double[] hourlyValuesFromAnHourAgo)
    {
        var series = new ScalarTimeSeries { Name = name, Source = new ManualScalarDataSource() };
        // The start time is read once, so every sample in the series counts from the same base.
        var start = DateTimeHelper.UtcNowInSeconds.AddHours(-1);
        series.Source.SaveDataSamples(hourlyValuesFromAnHourAgo.Select((v, i) => new DataSample<double>(start.AddHours(i), v)));
        return series;
    }

    public static Plant Create()
    {
        var plant = new Plant();

        plant.State = new GlobalControlState { Name = "Global control state" };
        plant.State.AvailableStrategies.Add(new ManagementStrategies(1, "Dry weather", ""));
        plant.State.AvailableStrategies.Add(new ManagementStrategies(2, "Rain", ""));
        plant.State.AvailableStrategies.Add(new ManagementStrategies(3, "Storm", ""));

        plant.CollectionSystem = new CollectionSystem { Name = "Collection system", EnableGlobalControl = true, GlobalControlState = plant.State, WeatherContext = new WeatherContext { Name = "Weather" } };
        // The back link is set only after the collection system exists, because the collection
        // system already refers to this state object.
        plant.State.Parent = plant.CollectionSystem;
        // Grants the GlobalControlManager permission on the collection system's Id, in the checker
        // that HostWiring registers as IAuthorizationChecker.
        plant.Authorization.Grant(plant.CollectionSystem.Id, InfluxHierarchicalPermissions.GlobalControlManager);

        // Each series on the gate gets a single sample an hour back, made through Series.
        var gate = new RectangularGate { Name = "Gate G1", FlowTimeSeries = Series("G1 flow", 4), UpstreamHeightTimeSeries = Series("G1 upstream height", 1.2), DownstreamHeightTimeSeries = Series("G1 downstream height", 0.8), GatePositionTimeSeries = Series("G1 position", 40) };
        plant.Gate = new GateRegulator
        {
            Name = "Gate regulator G1",
            Parent = plant.CollectionSystem,
            Gate = gate,
            PlcOperatingModeTimeSeries = Series("G1 PLC mode", 101),
            AutomaticControlEnabled = Series("G1 automatic", 1),
            FaultTimeSeries = Series("G1 fault", 0),
            SystemAvailableTimeSeries = Series("G1 available", 1),
            MaximumAdmissibleFlow = Series("G1 max flow", 6),
            MinimumAdmissibleFlow = Series("G1 min flow", 0),
            StaticSettings = new GateRegulatorStaticSettings { Name = "G1 static settings", ControlPositionPercentTimeSeries = Series("G1 position setting", 50) },
        };

        var station = new PumpingStation { Name = "Pump station PS1", Parent = plant.CollectionSystem };
        // The pumping station is kept in no property of its own; Entities reaches it later through
        // PumpGroup.PumpGroup.Parent.
        var pumps = new PumpGroup { Name = "Pump group P1", Parent = station, FlowTimeSeries = Series("P1 flow", 3), UpstreamLevelTimeSeries = Series("P1 upstream level", 2.1), DownstreamLevelTimeSeries = Series("P1 downstream level", 4.5) };
        plant.PumpGroup = new PumpGroupRegulator
        {
            Name = "Pump group regulator P1",
            Parent = plant.CollectionSystem,
            PumpGroup = pumps,
            PlcOperatingModeTimeSeries = Series("P1 PLC mode", 111),
            AutomaticControlEnabled = Series("P1 automatic", 1),
            FaultTimeSeries = Series("P1 fault", 0),
            SystemAvailableTimeSeries = Series("P1 available", 1),
            MaximumAdmissibleFlow = Series("P1 max flow", 5),
            MinimumAdmissibleFlow = Series("P1 min flow", 0),
            StaticSettings = new PumpGroupRegulatorStaticSettings { Name = "P1 static settings" },
        };
        // Instead of assigning a new series, this writes one sample of 2, an hour back, into the
        // source of the series the static settings already hold.
        plant.PumpGroup.StaticSettings.ControlPumpingScaleTimeSeries.Source.SaveDataSample(new DataSample<double>(DateTimeHelper.UtcNowInSeconds.AddHours(-1), 2));

        // Final output fed by the gate (capacity 5) and the pumps (capacity 4).
        var repository = new OptimizationRepository();
        // The Ids given in the repository ("GATE", "PUMP") are the ModelIdentifier values that the
        // Single lookups below match on.
        var output = new FinalOutput { Id = "OUTPUT" };
        repository.AddEntity(output, new Optimization.Model.GateRegulator { Id = "GATE", MaximumFlowCapacity = 5, DownstreamNode = output }, new PumpRegulator { Id = "PUMP", MaximumFlowCapacity = 4, DownstreamNode = output });
        plant.Optimization = new OptimizationModel { Name = "Optimization", RunHistoryRetentionDays = 7, Content = null };
        plant.Optimization.Output.TargetFlowTimeSeries = Series("Target flow", 8);
        plant.Optimization.Output.ModeledFlowTimeSeries = Series("Modeled flow", 0);
        // Must run before the lookups below. They need exactly one regulator entry for each
        // identifier and exactly one domain, and Single throws otherwise.
        plant.Optimization.UpdateEntitySettingsUsingModel(repository);
        plant.Optimization.Regulators.Single(r => r.ModelIdentifier == "GATE").Regulator = plant.Gate;
        plant.Optimization.Regulators.Single(r => r.ModelIdentifier == "PUMP").Regulator = plant.PumpGroup;
        foreach (var regulator in plant.Optimization.Regulators)
        {
            // Each regulator entry gets a modeled-flow series named after its identifier, holding
            // one sample of 0.
            regulator.ModeledFlowTimeSeries = Series($"{regulator.ModelIdentifier} modeled flow", 0);
        }

        var domain = plant.Optimization.Domains.Single();
        // Both regulators are given the same Percentage of 1.
        domain.Priorities.Add(new OptimizationModelDomainPriority { RegulatorIdentifier = "GATE", Percentage = 1 });
        domain.Priorities.Add(new OptimizationModelDomainPriority { RegulatorIdentifier = "PUMP", Percentage = 1 });

        // Program.cs reads RunImmediatelyAfterStartup and the one-minute scheduler Period to
        // decide when to call Execute.
        plant.Model = new GlobalControlModel
        {
            Name = "Global control model",
            CollectionSystem = plant.CollectionSystem,
            RunImmediatelyAfterStartup = true,
            InfluxScheduler = new InfluxSchedulerConfiguration { Period = TimeSpan.FromMinutes(1) },
            TimeSeriesTrigger = new TimeSeriesTriggerConfiguration(),
        };
        plant.Model.Gates.Add(new GlobalControlModelGateSetting { GateRegulator = plant.Gate, DefaultMode = GateRegulatorOperatingMode.ControlGatePosition });
        plant.Model.PumpGroups.Add(new GlobalControlModelPumpGroupSetting { PumpGroupRegulator = plant.PumpGroup, DefaultMode = PumpGroupRegulatorOperatingMode.ControlPumpingScale });
        // The condition series holds 1, and the ConditionValue is also 1.
        plant.Model.Models.Add(new GlobalControlModelOptimization { OptimizationModel = plant.Optimization, ConditionTimeSeries = Series("Optimization enabled", 1), ConditionValue = 1 });

        // All entities share one save context. Each is saved first and then added to the store, in
        // the order that Entities lists them.
        var context = new InfluxEntitySaveChangesContext();
        foreach (var entity in plant.Entities)
        {
            entity.SaveInfluxEntity(context);
            plant.Store.Add(entity);
        }

        return plant;
    }

    /// <summary>
    /// A fresh array is built on each call, in a fixed order with the state first and the model
    /// last. The weather context and the pumping station are reached through casts with as, which
    /// give null if the object is of another type.
    /// </summary>
    public IEnumerable<InfluxEntity> Entities => new InfluxEntity[] { State, CollectionSystem.WeatherContext as WeatherContext, CollectionSystem, Gate.Gate, Gate.StaticSettings, Gate, PumpGroup.PumpGroup.Parent as PumpingStation, PumpGroup.PumpGroup, PumpGroup.StaticSettings, PumpGroup, Optimization, Model };

    /// <summary>The host's validation of every entity of the plant.</summary>
    public IReadOnlyList<ObjectValidationError> Validate()
    {
        // Every entity writes its errors into this one context, and the list the method returns is
        // that context's Errors.
        var context = new ObjectValidationContext();
        foreach (var entity in Entities)
        {
            entity.Validate(context);
        }

        return context.Errors;
    }
}
