/*
 * Loads and saves AppConfig as appsettings.json in the application base directory. Read binds the
 * file through Microsoft.Extensions.Configuration, and Write overwrites it with indented
 * System.Text.Json output of the whole object.
 */
using System.IO;
using System.Text.Json;

using Microsoft.Extensions.Configuration;

using POS.Models;

namespace POS.Helpers;
public static class ConfigrationHelper
{
    public static AppConfig Read()
    {
        // The file is required, so a missing appsettings.json makes Build throw.
        return new ConfigurationBuilder().SetBasePath(AppDomain.CurrentDomain.BaseDirectory).AddJsonFile("appsettings.json", optional: false, reloadOnChange: false).Build().Get<AppConfig>()!;
    }
    public static void Write(AppConfig config)
    {
        var json = JsonSerializer.Serialize(config, new JsonSerializerOptions
        {
            WriteIndented = true
        });
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json"), json);
    }
}
