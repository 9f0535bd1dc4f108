/*
 * Runs the strategy API end to end through an in-memory ASP.NET Core test server wired the way the
 * example host wires it. xUnit creates a new instance for each test, so InitializeAsync gives
 * every test a fresh plant and app, and DisposeAsync tears them down. The setup order matters: the
 * module is loaded into the service collection before Build, it is started against the built
 * provider, and controllers are mapped before the app starts. Each test then sends requests with
 * the test client and checks the replies or the dispatchers the plant recorded.
 */
using System.Net.Http.Json;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.GlobalControl.Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.TestHost;
using Xunit;

namespace FendaVia.Influx.GlobalControl.Tests;

/// <summary>The strategy API through MVC routing and model binding, on the example host's wiring.</summary>
public class StrategyApiTests : IAsyncLifetime
{
    private Plant plant;
    private WebApplication app;
    private HttpClient client;

    public async Task InitializeAsync()
    {
        var builder = WebApplication.CreateBuilder();
        // The test server replaces the real network server, so GetTestClient can send requests in
        // memory.
        builder.WebHost.UseTestServer();
        plant = Plant.Create();
        // Dispatcher output goes to TextWriter.Null, so nothing is printed, while the Dispatchers
        // list still records every write.
        plant.Dispatchers.Output = TextWriter.Null;
        // This has to run before Build, because the service collection cannot change after that.
        var module = HostWiring.LoadModule(builder.Services, plant);
        app = builder.Build();
        HostWiring.Start(module, app.Services);
        app.MapControllers();
        await app.StartAsync();
        client = app.GetTestClient();
    }

    public async Task DisposeAsync() => await app.DisposeAsync();

    [Fact]
    public async Task GetStrategiesReturnsTheStrategiesAndThePermissionGrantedOnAnAncestor()
    {
        // The plant's state is expected to get its change permission from an ancestor, and
        // strategy 2 is named "Rain".
        var result = await client.GetFromJsonAsync<StrategiesResult>($"api/globalcontrol/strategies?objectId={plant.State.Id}");

        Assert.Equal(new[] { 1, 2, 3 }, result.Strategies.Select(s => s.Code));
        Assert.Equal("Rain", result.Strategies[1].Name);
        Assert.True(result.EnableChangeStrategy);

        // A state added only to the store has no ancestor to inherit from, so changing the
        // strategy is expected to be disabled.
        var outsideState = new GlobalControlState();
        outsideState.AvailableStrategies.Add(new ManagementStrategies(7, "Alone", ""));
        plant.Store.Add(outsideState);
        var outside = await client.GetFromJsonAsync<StrategiesResult>($"api/globalcontrol/strategies?objectId={outsideState.Id}");

        Assert.Equal(7, Assert.Single(outside.Strategies).Code);
        Assert.False(outside.EnableChangeStrategy);
    }

    [Fact]
    public async Task GetStrategiesRefusesAnObjectIdThatIsNotAGuid()
    {
        // The test server rethrows the unhandled server exception into the client call, so the
        // refusal shows up as an ArgumentException rather than as a status code.
        await Assert.ThrowsAsync<ArgumentException>(() => client.GetAsync("api/globalcontrol/strategies?objectId=abc"));
    }

    [Fact]
    public async Task ChangeStrategyWritesEachBranchThroughOneDispatcherAndSkipsUnchangedValues()
    {
        var state = plant.State;

        // Every field differs from the empty state, so one dispatch is expected to carry on/off 1,
        // switch 0 and requested 2, in that order.
        await Post(new { systemStatus = true, automaticSwitch = false, strategyCode = 2 });
        Assert.Equal(new (string, double)[] { (state.SystemOnOffTimeSeries.Name, 1), (state.AutomaticSwitchTimeSeries.Name, 0), (state.RequestedStrategy.Name, 2) }, LastDispatch());

        // Status is unchanged and strategy code 0 produces no entry, so only the switch is
        // written.
        await Post(new { systemStatus = true, automaticSwitch = true, strategyCode = 0 });
        Assert.Equal(new (string, double)[] { (state.AutomaticSwitchTimeSeries.Name, 1) }, LastDispatch());

        // With the system switched off, the switch is expected to be written as 0 even though true
        // was sent, and no strategy is written, so requested stays 2.
        await Post(new { systemStatus = false, automaticSwitch = true, strategyCode = 3 });
        Assert.Equal(new (string, double)[] { (state.SystemOnOffTimeSeries.Name, 0), (state.AutomaticSwitchTimeSeries.Name, 0) }, LastDispatch());
        Assert.Equal(2, state.RequestedStrategy.GetDataSample(DateTimeHelper.UtcNowInSeconds).Value);
        // Three posts give three dispatchers, one for each request.
        Assert.Equal(3, plant.Dispatchers.Dispatchers.Count);
    }

    [Fact]
    public async Task ChangeStrategyRefusesAnUnknownCodeAndWritesNothing()
    {
        // Code 9 is not among the available strategies, so the request fails before anything is
        // dispatched or written.
        await Assert.ThrowsAsync<InvalidOperationException>(() => Post(new { systemStatus = true, automaticSwitch = false, strategyCode = 9 }));

        Assert.Empty(plant.Dispatchers.Dispatchers);
        Assert.Null(plant.State.SystemOnOffTimeSeries.GetDataSample(DateTimeHelper.UtcNowInSeconds));
    }

    private async Task Post(object query)
    {
        // The object id goes in the query string and the settings go in the JSON body;
        // EnsureSuccessStatusCode turns any failure status into an exception.
        var response = await client.PostAsJsonAsync($"api/globalcontrol/changeStrategy?objectId={plant.State.Id}", query);
        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// This returns the last dispatch as name and value pairs, and Assert.Single requires each
    /// entry to hold exactly one sample.
    /// </summary>
    private (string, double)[] LastDispatch()
        => plant.Dispatchers.Dispatchers.Last().Entries.Select(e => (e.TimeSeries.Name, Assert.Single(e.Samples).Value)).ToArray();
}
