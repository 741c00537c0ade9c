// Stand-in for the card device: reads the sale request OrderViewModel.MadaSale sends over the
// websocket and answers with the XML result Helpers/MadaResponseHelper parses.
using System.Globalization;
using System.Net.WebSockets;
using System.Security;
using System.Text;
using System.Text.Json;

namespace PosServer;

public static class CardDevice
{
    /// <summary>
    /// APPROVED for a SALE of a positive amount, DECLINED otherwise.
    /// </summary>
    public static async Task Handle(HttpContext context)
    {
        if (!context.WebSockets.IsWebSocketRequest)
        {
            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            return;
        }
        using WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
        using var message = new MemoryStream();
        var buffer = new byte[4096];
        WebSocketReceiveResult received;
        do
        {
            received = await socket.ReceiveAsync(buffer, context.RequestAborted);
            message.Write(buffer, 0, received.Count);
        }
        while (!received.EndOfMessage);

        string kind = null, amount = null;
        try
        {
            using JsonDocument request = JsonDocument.Parse(message.ToArray());
            kind = request.RootElement.GetProperty("Item1").GetString();
            amount = request.RootElement.GetProperty("Item6").GetString();
        }
        catch (Exception ex) when (ex is JsonException or KeyNotFoundException or InvalidOperationException)
        {
        }
        bool approved = kind == "SALE" && decimal.TryParse(amount, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) && value > 0;
        string result = approved ? "APPROVED" : "DECLINED";
        Console.WriteLine($"Card device: {kind} {amount} {result}");
        string xml = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><madaTransactionResult><Result English=\"{result}\" /><Amount>{SecurityElement.Escape(amount)}</Amount></madaTransactionResult>";
        await socket.SendAsync(Encoding.UTF8.GetBytes(xml), WebSocketMessageType.Text, true, context.RequestAborted);
        try
        {
            await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
        }
        catch (WebSocketException)
        {
            // The POS drops the socket as soon as it has the answer.
        }
    }
}
