/*
 * Tests the optimization engine and its network model directly. Repositories of final outputs,
 * nodes, regulators and conduits are built in memory. Some tests turn them into an
 * OptimizationModel with the Optimization helper and solve it through OptimizationModelTask via
 * Run. Others call the engine's regulator and run model, or the repository's serialization, on
 * their own. Optimization copies the repository's regulators and domains into the model, gives
 * each regulator a host gate and zero modeled flow, and adds one priority at percentage 1 for each
 * (domain, regulator) pair. FirstSetpoints reads the first flow setpoint of each engine regulator,
 * sorted by id.
 */
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Entities;
using FendaVia.Influx.Execution;
using FendaVia.Influx.GlobalControl.Execution;
using FendaVia.Influx.GlobalControl.Host;
using FendaVia.Influx.GlobalControl.Optimization.Model;
using Xunit;
using Engine = FendaVia.Influx.GlobalControl.Optimization.Engine;

namespace FendaVia.Influx.GlobalControl.Tests;

/// <summary>The optimization engine's rules and the optimization network definition.</summary>
public class OptimizationTests
{
    /// <summary>
    /// Fixed UTC start for the tests that call the engine directly, so values added at Start are
    /// read back at the same instant.
    /// </summary>
    private static readonly DateTime Start = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void SubDomainRegulatorsMeetTheSetpointOfTheirDownstreamRegulator()
    {
        var output = new FinalOutput { Id = "F" };
        var node = new Node { Id = "N1" };
        var repository = new OptimizationRepository();
        repository.AddEntity(output, node,
                             new Optimization.Model.GateRegulator { Id = "GA", MaximumFlowCapacity = 10, UpstreamNode = node, DownstreamNode = output },
                             new Optimization.Model.GateRegulator { Id = "GC", MaximumFlowCapacity = 4, DownstreamNode = node },
                             new PumpRegulator { Id = "PD", MaximumFlowCapacity = 5, DownstreamNode = node });
        // Domains are named after the node they feed: GA feeds the final output F, while GC and PD
        // feed node N1, upstream of GA.
        var model = Optimization(repository, 6, ("DOMAIN_F", "GA"), ("DOMAIN_N1", "GC"), ("DOMAIN_N1", "PD"));

        var result = Run(model);

        // The target of 6 is met by GA alone. GA's 6 then becomes the target of the N1 sub-domain,
        // which GC fills at its full capacity of 4 and PD with the remaining 2.
        Assert.Equal(new[] { ("GA", 6.0), ("GC", 4.0), ("PD", 2.0) }, FirstSetpoints(result));
        // A setpoint is produced for every step of the run, which gives 12 values here.
        Assert.Equal(12, result.Entities.OfType<Engine.Regulator>().Single(r => r.Id == "PD").FlowSetPoint.Values.Count);
    }

    [Fact]
    public void SolutionAppliesEfficiencyRatioAndDiscreteFlows()
    {
        var output = new FinalOutput { Id = "F" };
        var repository = new OptimizationRepository();
        repository.AddEntity(output, new PumpRegulator { Id = "PD", MaximumFlowCapacity = 10, DiscreteFlows = { 6, 2, 4 }, DownstreamNode = output });
        var model = Optimization(repository, 5, ("DOMAIN_F", "PD"));
        model.Regulators.Single().EfficiencyRatioTimeSeries = Plant.Series("PD ratio", 0.5);

        // 5 capped to 10 x 0.5, snapped to the discrete flow 6 in regulator units, back to 6 x 0.5.
        Assert.Equal(new[] { ("PD", 3.0) }, FirstSetpoints(Run(model)));

        // A ratio series without a valid sample at the start keeps the full capacity.
        model.Regulators.Single().EfficiencyRatioTimeSeries = Plant.Series("PD ratio without sample");
        // With no ratio sample the capacity stays at 10, and the target of 5 snaps up to the
        // discrete flow 6.
        Assert.Equal(new[] { ("PD", 6.0) }, FirstSetpoints(Run(model)));
    }

    [Fact]
    public void RegulatorCorrectsFlowToCapacityPercentageAdmissibleBoundsAndDiscreteFlows()
    {
        var output = new FinalOutput { Id = "F" };
        var repository = new OptimizationRepository();
        repository.AddEntity(output, new Optimization.Model.GateRegulator { Id = "G", MaximumFlowCapacity = 10, MinimumFlowCapacity = 1, DiscreteFlows = { 6, 2, 4 }, DownstreamNode = output });
        // Builds the executable model with a 5-minute step and takes its only regulator, so the
        // correction rules can be tested without solving.
        var regulator = new Engine.ExecutableModel(repository, TimeSpan.FromMinutes(5)).Entities.OfType<Engine.Regulator>().Single();

        // Maximum capacity 10 times the percentage 0.5 caps 8 at 5. In the next call, 0.2 is
        // raised to the minimum capacity of 1.
        Assert.Equal(5, regulator.CorrectFlowToAllowedValues(Start, 8, 0.5));
        Assert.Equal(1, regulator.CorrectFlowToAllowedValues(Start, 0.2, 1));
        regulator.EfficiencyRatio = 0.5;
        // An efficiency ratio of 0.5 halves the cap again: 10 × 0.5 × 0.5 = 2.5.
        Assert.Equal(2.5, regulator.CorrectFlowToAllowedValues(Start, 8, 0.5));
        regulator.EfficiencyRatio = 1;
        // Regulation bounds added at Start narrow the range to 2 through 3, so 8 gives 3 and 0.5
        // gives 2.
        regulator.MaximumRegulationFlow.AddValue(Start, 3);
        regulator.MinimumRegulationFlow.AddValue(Start, 2);
        Assert.Equal(3, regulator.CorrectFlowToAllowedValues(Start, 8, 1));
        Assert.Equal(2, regulator.CorrectFlowToAllowedValues(Start, 0.5, 1));

        // Discrete flows are held in ascending order, whatever order they were given in.
        Assert.Equal(new[] { 2.0, 4, 6 }, regulator.DiscreteFlows);
        // Each flow snaps to the nearest of 0 and the discrete flows: 0.9 is nearer to 0 than to
        // 2, 3.1 is nearer to 4 than to 2, and 9 falls to the largest, 6.
        Assert.Equal(new[] { 0.0, 4, 6 }, new[] { 0.9, 3.1, 9 }.Select(regulator.SnapFlowToDiscreteValues));
        // The minimum flow is the regulation minimum of 2 added at Start, which is above the
        // capacity minimum of 1.
        Assert.Equal(2, regulator.GetMinimumFlow(Start));
    }

    [Fact]
    public void EfficiencyRatioAndComputePrecisionRefuseValuesOutOfRange()
    {
        var output = new FinalOutput { Id = "F" };
        var repository = new OptimizationRepository();
        repository.AddEntity(output, new PumpRegulator { Id = "P", DownstreamNode = output });
        var executable = new Engine.ExecutableModel(repository, TimeSpan.FromMinutes(5));
        var regulator = executable.Entities.OfType<Engine.Regulator>().Single();
        var run = new Engine.RunModel(executable, new Engine.RunStartInfo(Start, Start.AddHours(1), TimeSpan.FromMinutes(5)));

        // The boundary values 2 and 0.2 are accepted. Values just outside the ranges throw and
        // leave the last accepted value in place.
        regulator.EfficiencyRatio = 2;
        run.ComputePrecision = 0.2;
        Assert.Throws<ArgumentOutOfRangeException>(() => regulator.EfficiencyRatio = 2.01);
        Assert.Throws<ArgumentOutOfRangeException>(() => regulator.EfficiencyRatio = -0.1);
        Assert.Throws<ArgumentOutOfRangeException>(() => run.ComputePrecision = 0.00001);
        Assert.Throws<ArgumentOutOfRangeException>(() => run.ComputePrecision = 0.3);
        Assert.Equal(2, regulator.EfficiencyRatio);
        Assert.Equal(0.2, run.ComputePrecision);
    }

    [Fact]
    public void RepositoryNumbersEntitiesAndRoundTripsThroughXmlWithLinksAndDomains()
    {
        var output = new FinalOutput();
        var node = new Node();
        var repository = new OptimizationRepository();
        repository.AddEntity(output, node,
                             new Optimization.Model.GateRegulator { UpstreamNode = node, DownstreamNode = output },
                             new Optimization.Model.GateRegulator { DownstreamNode = node },
                             new Conduit { Id = "C", TransportDuration = TimeSpan.FromMinutes(10), DownstreamNode = node });

        // Entities without an id are numbered per type, in insertion order, with five-digit
        // suffixes. The conduit keeps its given id C.
        Assert.Equal(new[] { "FINALOUTPUT_00001", "NODE_00001", "GATEREGULATOR_00001", "GATEREGULATOR_00002", "C" }, repository.Entities.Select(e => e.Id));

        // The round trip rebuilds the links as references to the copied nodes.
        var copy = OptimizationRepository.Deserialize(repository.Serialize());

        var nodes = copy.Entities.OfType<Node>().ToDictionary(n => n.Id);
        var gate = copy.Entities.OfType<Optimization.Model.GateRegulator>().Single(r => r.Id == "GATEREGULATOR_00001");
        Assert.Same(nodes["NODE_00001"], gate.UpstreamNode);
        Assert.Same(nodes["FINALOUTPUT_00001"], gate.DownstreamNode);
        Assert.Equal(TimeSpan.FromMinutes(10), copy.Entities.OfType<Conduit>().Single().TransportDuration);
        // Serialization also derives domains: a root for the final output and a sub-domain for the
        // node feeding it, each named DOMAIN_ followed by the id.
        var root = copy.Entities.OfType<ModelDomain>().Single();
        Assert.Equal("DOMAIN_FINALOUTPUT_00001", root.Id);
        Assert.Equal("DOMAIN_NODE_00001", Assert.Single(root.SubDomains).Id);
    }

    [Fact]
    public void SerializeRefusesForeignNodesNodesWithTwoOutputsUnreachableEntitiesAndDuplicateIds()
    {
        var output = new FinalOutput();
        var node = new Node();

        // A regulator linked to a node that was never added to the repository makes serialization
        // throw.
        var foreign = Repository(output, new PumpRegulator { DownstreamNode = new Node { Id = "FOREIGN" } });
        Assert.Throws<InvalidOperationException>(() => foreign.Serialize());

        // The node is drained by both a conduit and an unmanaged gate, which gives it two outputs.
        var twoOutputs = Repository(output, node, new Conduit { UpstreamNode = node, DownstreamNode = output }, new UnmanagedGate { UpstreamNode = node, DownstreamNode = output });
        Assert.Equal("Node \"NODE_00001\" cannot have more than one output", Assert.Throws<InvalidOperationException>(() => twoOutputs.Serialize()).Message);

        // A final output and a node with no link between them make serialization throw.
        var unreachable = Repository(new FinalOutput(), new Node());
        Assert.Throws<InvalidOperationException>(() => unreachable.Serialize());

        var duplicates = Repository(output, new PumpRegulator { Id = "R", DownstreamNode = output }, new Optimization.Model.GateRegulator { Id = "R", DownstreamNode = output });
        // Two regulators sharing the id R fail with this exact message.
        Assert.Equal("Should not be here", Assert.Throws<InvalidOperationException>(() => duplicates.Serialize()).Message);
    }

    [Fact]
    public void SavingAnOptimizationModelListsItsRegulatorsAndDomainsAndDropsStaleEntries()
    {
        var output = new FinalOutput { Id = "OUTPUT" };
        var repository = Repository(output, new Optimization.Model.GateRegulator { Id = "GATE", DownstreamNode = output }, new PumpRegulator { Id = "PUMP", DownstreamNode = output });
        var kept = new OptimizationModelRegulator { ModelIdentifier = "GATE", Regulator = new GateRegulator() };
        // Content holds the serialized repository, and saving reads it back to rebuild the
        // regulator and domain lists.
        var model = new OptimizationModel { Content = new OptimizationModelContent { Content = repository.Serialize() } };
        model.Regulators.Add(kept);
        model.Regulators.Add(new OptimizationModelRegulator { ModelIdentifier = "OLD" });
        model.Domains.Add(new OptimizationModelDomain { DomainName = "DOMAIN_OLD" });

        model.SaveInfluxEntity(new InfluxEntitySaveChangesContext());

        Assert.Equal(new[] { "GATE", "PUMP" }, model.Regulators.Select(r => r.ModelIdentifier));
        // An entry whose identifier is still in the repository is kept as the same object, so its
        // settings survive. OLD and DOMAIN_OLD are dropped, and PUMP is added.
        Assert.Same(kept, model.Regulators[0]);
        Assert.Equal(new[] { "DOMAIN_OUTPUT" }, model.Domains.Select(d => d.DomainName));
    }

    private static OptimizationRepository Repository(params Entity[] entities)
    {
        var repository = new OptimizationRepository();
        repository.AddEntity(entities);
        return repository;
    }

    private static OptimizationModel Optimization(OptimizationRepository repository, double targetFlow, params (string Domain, string Regulator)[] priorities)
    {
        // Content is left null, and the regulator and domain lists are filled from the in-memory
        // repository by UpdateEntitySettingsUsingModel below.
        var model = new OptimizationModel { Name = $"Optimization {Guid.NewGuid():N}", RunHistoryRetentionDays = 1, Content = null };
        model.Output.TargetFlowTimeSeries = Plant.Series("Target", targetFlow);
        model.Output.ModeledFlowTimeSeries = Plant.Series("Modeled", 0);
        model.UpdateEntitySettingsUsingModel(repository);
        foreach (var regulator in model.Regulators)
        {
            regulator.Regulator = new GateRegulator { Name = regulator.ModelIdentifier };
            regulator.ModeledFlowTimeSeries = Plant.Series($"{regulator.ModelIdentifier} modeled", 0);
        }

        foreach (var priority in priorities)
        {
            // Reuses a domain taken from the repository or adds a new one, so all priorities for
            // the same domain end up in one list.
            var domain = model.Domains.SingleOrDefault(d => d.DomainName == priority.Domain);
            if (domain == null)
            {
                model.Domains.Add(domain = new OptimizationModelDomain { DomainName = priority.Domain });
            }

            domain.Priorities.Add(new OptimizationModelDomainPriority { RegulatorIdentifier = priority.Regulator, Percentage = 1 });
        }

        return model;
    }

    /// <summary>
    /// Runs at the current time with a silent dispatcher and returns the engine model that holds
    /// each regulator's computed setpoints.
    /// </summary>
    private static Engine.ExecutableModel Run(OptimizationModel model)
        => new OptimizationModelTask(model).Execute(new InfluxTaskExecutionContext
        {
            CurrentTime = DateTimeHelper.UtcNowInSeconds,
            ComputeDispatcherFactory = new ComputeDispatcherFactory { Output = TextWriter.Null },
        });

    private static (string, double)[] FirstSetpoints(Engine.ExecutableModel result)
        => result.Entities.OfType<Engine.Regulator>().OrderBy(r => r.Id).Select(r => (r.Id, r.FlowSetPoint.Values[0].Value)).ToArray();
}
