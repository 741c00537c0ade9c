using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using POS.Helpers;
using POS.Models;
using POS.ViewModels;

using Api.Models;

using Newtonsoft.Json;
using POS.Properties;
using System.Media;
using System.Windows.Resources;

public class SignalRService
{
    private HubConnection _connection;
    private readonly ShellViewModel _shellViewModel;

    public static event Action OnlineOrderReceived;

    public SignalRService(ShellViewModel shellViewModel)
    {
        _shellViewModel = shellViewModel;
    }

    /// <summary>
    /// Failures are logged, not thrown, so a caller cannot tell whether the connection started.
    /// A connection left from an earlier sign-in is stopped first, so only one ever runs.
    /// </summary>
    public async Task Connect(Guid StoreId)
    {
        try
        {
            await Disconnect();
            var hubUrl = POS.App.Config?.HubUrl;
            if (string.IsNullOrWhiteSpace(hubUrl))
            {
                // With no HubUrl configured, the hub URL comes from ApiUrl: "x/api/" becomes "x",
                // then "x/drarenoHub".
                var baseApi = (POS.App.ApiUrl ?? string.Empty).TrimEnd('/');
                if (baseApi.EndsWith("/api", StringComparison.OrdinalIgnoreCase))
                    baseApi = baseApi.Substring(0, baseApi.Length - "/api".Length);
                hubUrl = baseApi + "/drarenoHub";
            }
            // The store id goes in the query string on every connect and reconnect.
            _connection = new HubConnectionBuilder()
                .WithUrl(hubUrl + $"?StoreId={StoreId}")
                .WithAutomaticReconnect()
                .ConfigureLogging(logging =>
                {
                    logging.SetMinimumLevel(LogLevel.Information);
                })
                .Build();

            // Register listener before the connection starts, so a message pushed right after
            // the connect is not dropped
            _connection.On<string>("ReceiveMessage", (orderId) =>
            {
                // SignalR runs handlers off the UI thread, and MenuItems is bound to the UI, so
                // the update is marshalled to the dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Update the Online page count & play sound

                    var onlineItem = _shellViewModel.MenuItems
                    .FirstOrDefault(m => m.Label == Resources.Online);

                    // The sound plays only when the Online menu item exists; the event is raised
                    // either way.
                    if (onlineItem != null)
                    {
                        // Increment notification count
                        if (int.TryParse(onlineItem.NotificationCount, out int count))
                        {
                            onlineItem.NotificationCount = (count + 1).ToString();
                        }
                        else
                        {
                            onlineItem.NotificationCount = "1";
                        }

                        PlayNotificationSound();
                    }

                    // Raise event so listeners can react
                    OnlineOrderReceived?.Invoke();
                });
            });

            // Start the connection

            await _connection.StartAsync();
        }
        catch (Exception ex) { POS.App.LogException("SignalRConnect", ex); }
    }

    private static void PlayNotificationSound()
    {
        try
        {
            // The file must be built into the assembly as a WPF Resource for this pack URI to
            // resolve.
            var resource = Application.GetResourceStream(new Uri("pack://application:,,,/Assets/Sounds/Notification.wav"));

            if (resource != null)
            {
                using (Stream stream = resource.Stream)
                {
                    var player = new SoundPlayer(stream);
                    // Load reads the whole wave before the stream is disposed, so the asynchronous
                    // Play never touches the closed stream.
                    player.Load();
                    player.Play();
                }
            }
        }
        catch (Exception ex) { POS.App.LogException("NotificationSound", ex); }
    }
    /// <summary>
    /// This does nothing if no connection is running; a stopped connection is dropped, so the
    /// next call finds none.
    /// </summary>
    public async Task Disconnect()
    {
        if (_connection != null)
        {
            var connection = _connection;
            _connection = null;
            await connection.StopAsync();
            await connection.DisposeAsync();
        }
    }

}
