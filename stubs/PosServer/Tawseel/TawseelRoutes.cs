// Stand-in for the delivery-tracking service: its routes under /tawseel/, exactly as
// TawseelEndPoints posts them.
using System.Text.Json;

namespace PosServer.Tawseel;

public static class TawseelRoutes
{
    private static readonly JsonSerializerOptions Json = new() { PropertyNamingPolicy = null };

    public static void Map(WebApplication app)
    {
        TawseelService service = app.Services.GetRequiredService<TawseelService>();
        app.MapPost("/tawseel/{area}/{action}", (string area, string action, JsonElement body) =>
        {
            object reply;
            lock (service) reply = service.Handle($"{area}/{action}", body);
            return reply == null ? Results.NotFound() : Results.Text(JsonSerializer.Serialize(reply, Json), "application/json");
        });
    }
}
