// Stand-in for the POS back-end: its settings, read from the "Server" section of appsettings.json.
namespace PosServer;

public class ServerSettings
{
    public string Url { get; set; }
    public string ApiKey { get; set; }
    public string AppUser { get; set; }
    public string AppPassword { get; set; }
    public string AppVersion { get; set; }
    public string DownloadUrl { get; set; }
    public int CardDevicePort { get; set; }
    public int NetworkPrinterPort { get; set; }
    public string TawseelCompanyName { get; set; }
    public string TawseelPassword { get; set; }
}
