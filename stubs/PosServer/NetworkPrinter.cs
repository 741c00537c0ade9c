// Stand-in for a network receipt printer: a TCP listener that writes each received job to a file
// under prints/ in the program's output folder and logs its size.
using System.Net;
using System.Net.Sockets;

namespace PosServer;

public class NetworkPrinter(ServerSettings settings, ILogger<NetworkPrinter> logger) : BackgroundService
{
    /// <summary>
    /// Listens on both loopback addresses, ::1 and 127.0.0.1, as "localhost" may resolve to either.
    /// </summary>
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "prints");
        Directory.CreateDirectory(folder);
        logger.LogInformation("Network printer listening on port {Port}", settings.NetworkPrinterPort);
        await Task.WhenAll(Serve(IPAddress.Loopback, folder, stoppingToken), Serve(IPAddress.IPv6Loopback, folder, stoppingToken));
    }

    private async Task Serve(IPAddress address, string folder, CancellationToken stoppingToken)
    {
        var listener = new TcpListener(address, settings.NetworkPrinterPort);
        listener.Start();
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                using TcpClient client = await listener.AcceptTcpClientAsync(stoppingToken);
                using var job = new MemoryStream();
                await client.GetStream().CopyToAsync(job, stoppingToken);
                string path = Path.Combine(folder, $"job-{DateTime.Now:yyyyMMdd-HHmmss-fff}.bin");
                await File.WriteAllBytesAsync(path, job.ToArray(), stoppingToken);
                logger.LogInformation("Network printer received a job of {Size} bytes: {Path}", job.Length, path);
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            listener.Stop();
        }
    }
}
