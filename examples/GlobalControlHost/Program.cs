// Example host: does the FendaVia Influx host's part for the Global Control module, and no more.
using FendaVia.Em2s.TimeSeries;
using FendaVia.Influx.Execution;
using FendaVia.Influx.GlobalControl.Host;

var builder = WebApplication.CreateBuilder(args);
var urls = builder.Configuration["urls"];
if (string.IsNullOrEmpty(urls))
{
    urls = "http://127.0.0.1:5080";
    builder.WebHost.UseUrls(urls);
}

var plant = Plant.Create();
var module = HostWiring.LoadModule(builder.Services, plant);
var app = builder.Build();
HostWiring.Start(module, app.Services);
app.MapControllers();

foreach (var error in plant.Validate())
{
    Console.WriteLine($"Validation: {error}");
}

Console.WriteLine($"GlobalControlState id: {plant.State.Id}");
Console.WriteLine($"Listening on: {urls}");

// The host's scheduler: the model at start, then every scheduler period, with a periodic trigger.
_ = Task.Run(async () =>
{
    void Run()
    {
        try
        {
            plant.Model.Execute(new InfluxTaskExecutionContext
            {
                CurrentTime = DateTimeHelper.UtcNowInSeconds,
                Triggers = new[] { new TaskTrigger(isPeriodicTrigger: true) },
                ComputeDispatcherFactory = plant.Dispatchers,
            });
        }
        catch (Exception exception)
        {
            Console.WriteLine($"{plant.Model.Name} failed: {exception.Message}");
        }
    }

    if (plant.Model.RunImmediatelyAfterStartup)
    {
        Run();
    }

    using var timer = new PeriodicTimer(plant.Model.InfluxScheduler.Period);
    while (await timer.WaitForNextTickAsync(app.Lifetime.ApplicationStopping))
    {
        Run();
    }
});

app.Run();
