// Stand-in for the POS back-end: one program with the API under /api, the SignalR hub, the print
// files, the card device, the network printer and the delivery-tracking service, all in memory.
// Start it with: dotnet run --project stubs/PosServer
using System.Text.Json;
using PosServer;
using PosServer.Tawseel;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
ServerSettings settings = builder.Configuration.GetSection("Server").Get<ServerSettings>();
Seed seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")),
    new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

builder.WebHost.UseUrls(settings.Url, $"http://localhost:{settings.CardDevicePort}");
builder.Services.AddSignalR();
builder.Services.AddSingleton(settings);
builder.Services.AddSingleton<Printing>();
builder.Services.AddSingleton(services => new PosData(settings, seed, services.GetRequiredService<Printing>()));
builder.Services.AddSingleton(new TawseelService(settings, seed.Tawseel));
builder.Services.AddHostedService<NetworkPrinter>();

WebApplication app = builder.Build();
app.UseWebSockets();
ApiRoutes.Map(app);
TawseelRoutes.Map(app);
app.MapHub<PosHub>("/drarenoHub");
app.Map("/intersoft_integration", CardDevice.Handle).RequireHost($"*:{settings.CardDevicePort}");
app.MapGet("/files/{name}", (string name, Printing printing) =>
{
    string path = Path.Combine(printing.Folder, Path.GetFileName(name));
    return File.Exists(path) ? Results.File(path, "application/pdf") : Results.NotFound();
});
app.Run();
