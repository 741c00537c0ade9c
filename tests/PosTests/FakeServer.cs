/*
 * Gives the HTTP tests a real local endpoint. The constructor reserves a free port and starts a
 * background loop. For each incoming call, the loop records the method, path, three headers and
 * body in Requests, then writes back whatever Respond returns.
 */
using System.Net;
using System.Net.Sockets;

namespace PosTests;

/// <summary>
/// A small HTTP server on 127.0.0.1 and a free port that records each request and answers with
/// whatever Respond returns for it.
/// </summary>
public sealed class FakeServer : IDisposable
{
    public record Request(string Method, string PathAndQuery, string Authorization, string DeviceId, string UserAgent, string Body);

    private readonly HttpListener listener = new();

    public FakeServer()
    {
        // Port 0 lets the operating system pick a free port; the probe is stopped so HttpListener
        // can bind the same number.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        _ = Task.Run(Serve);
    }

    public string BaseUrl { get; }

    public List<Request> Requests { get; } = new();

    public Func<Request, (int Status, string Body)> Respond { get; set; } = _ => (200, "{}");

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            // Closing the listener in Dispose makes GetContextAsync throw, which ends the loop
            // here.
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            using var reader = new StreamReader(context.Request.InputStream);
            var request = new Request(context.Request.HttpMethod, context.Request.Url.PathAndQuery, context.Request.Headers["Authorization"],
                context.Request.Headers["DeviceID"], context.Request.Headers["User-Agent"], await reader.ReadToEndAsync());
            // The request is recorded before Respond runs, so a Respond callback that counts
            // Requests already sees the current call.
            lock (Requests) Requests.Add(request);
            (int status, string body) = Respond(request);
            context.Response.StatusCode = status;
            // A null body from Respond is sent as an empty response.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body ?? "");
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
