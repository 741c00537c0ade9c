/*
 * Sets up the POS client's process-wide state and lifetime. The constructor hooks global exception
 * logging, then reads settings, letting environment variables override the config file. It
 * configures the HTTP helper and the UI culture before any window exists. OnStartup then builds
 * and starts a generic host whose container creates the shell, pages and view models. OnExit stops
 * the SignalR connection before the host, and every failure path ends in LogException, which
 * writes a daily file under the app's logs folder.
 */
using System;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Windows;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Configuration;

using POS.Services;
using POS.Helpers;
using POS.Models;

namespace POS
{
    // For more inforation about application lifecyle events see https://docs.microsoft.com/dotnet/framework/wpf/app-development/application-management-overview

    // WPF UI elements use language en-US by default.
    // If you need to support other cultures make sure you add converters and use proper formatting.
    // To customize the application cultures use CultureInfo.DefaultThreadCurrentCulture and CultureInfo.DefaultThreadCurrentUICulture
    // https://docs.microsoft.com/dotnet/api/system.globalization.cultureinfo.defaultthreadcurrentculture#examples

    // For more information on .NET Generic Host you can see https://docs.microsoft.com/dotnet/core/extensions/generic-host

    public partial class App : Application
    {
        public const string ConnectionFailedMessage = "تعذّر الاتصال بالسيرفر. تحقّق من اتصال الإنترنت وحاول مرة أخرى.";

        // The POS server path and it is Key
        public static string ApiUrl;
        /// <summary>
        /// Read once at type initialization; the constructor falls back to the config file's key
        /// only when this is blank or whitespace.
        /// </summary>
        public static string ApiKey = Environment.GetEnvironmentVariable("TELRAVIO_POS_API_KEY") ?? string.Empty;

        public static string UserToken;
        public static string Version;

        public static Api.Models.UserModel User = new Api.Models.UserModel();
        public static Api.Models.UserPrivilegeModel UserPrivilege = new Api.Models.UserPrivilegeModel();

        public static VisibilityHelper Helper = new VisibilityHelper();

        /// <summary>
        /// Never null after the constructor, which replaces a failed read with a default AppConfig.
        /// </summary>
        public static AppConfig Config;

        /// <summary>
        /// OnExit disconnects this only when it has been set, so it may stay null for the whole
        /// run.
        /// </summary>
        public static SignalRService SignalRService;

        /// <summary>
        /// Null until OnStartup builds the host, and set back to null once OnExit has stopped and
        /// disposed it.
        /// </summary>
        private IHost _host = null;

        /// <summary>
        /// Returns null when the type is not registered, because of the "as" cast; calling it
        /// before OnStartup has built the host throws, since _host is still null.
        /// </summary>
        public T GetService<T>() 
            where T : class
            => _host.Services.GetService(typeof(T)) as T;

        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += (s, ex) => LogException("AppDomain", ex.ExceptionObject as Exception);
            // Marking the exception observed keeps a faulted, unawaited task from escalating once
            // it has been logged.
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (s, ex) =>
            {
                LogException("UnobservedTask", ex.Exception);
                ex.SetObserved();
            };
            try
            {
                Version = Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace(".0.0", "");
                Config = ConfigrationHelper.Read();

                // Env var overrides config file (safer for production deployments / CI-CD)
                var envApiUrl = Environment.GetEnvironmentVariable("TELRAVIO_POS_API_URL");
                // A non-blank environment value wins; otherwise the config value is used, or an
                // empty string when the config could not be read.
                ApiUrl = string.IsNullOrWhiteSpace(envApiUrl) ? (Config?.ApiUrl ?? string.Empty) : envApiUrl;

                if (string.IsNullOrWhiteSpace(ApiKey))
                    ApiKey = Config?.ApiKey ?? string.Empty;

                var apiUser = Environment.GetEnvironmentVariable("TELRAVIO_POS_API_USER");
                var apiPassword = Environment.GetEnvironmentVariable("TELRAVIO_POS_API_PASSWORD");

                if (string.IsNullOrWhiteSpace(apiUser))
                    apiUser = Config?.ApiUser ?? string.Empty;

                if (string.IsNullOrWhiteSpace(apiPassword))
                    apiPassword = Config?.ApiPassword ?? string.Empty;

                // Must run after the URL, key and credentials are resolved, because the helper
                // receives them by value along with the machine code and user agent.
                Draveza.ClassLib.HttpHelper.SetConfigration(ApiUrl, $"Authentication/Login?Key={ApiKey}", apiUser, apiPassword, Device.MachineCode, Device.GetUserAgent());

                // If the config or its language is missing, this throws and the catch skips both
                // the culture and the right-to-left switch. The helper above has already been
                // configured by then.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Config.Langauge.ToLower());

                if (Config.Langauge.ToLower() == "ar")
                    Helper.FlowDirection = System.Windows.FlowDirection.RightToLeft;

            }
            catch { }

            // Runs outside the try, so later code can rely on a non-null config with a language
            // even when reading the file failed.
            if (Config == null) Config = new AppConfig();
            if (string.IsNullOrWhiteSpace(Config.Langauge)) Config.Langauge = "en";
        }

        /// <summary>
        /// The host's content root is the executable's folder, so configuration files are found
        /// there whatever the working directory is. StartAsync runs the hosted services, including
        /// ApplicationHostService. A failure here is only shown in a message box, and _host may
        /// then stay null.
        /// </summary>
        private async void OnStartup(object sender, StartupEventArgs e)
        {
            try
            {
                var appLocation = AppContext.BaseDirectory;

                _host = Host.
                CreateDefaultBuilder(e.Args).ConfigureAppConfiguration(c =>
                {
                    c.SetBasePath(appLocation);
                }).
                ConfigureServices(ConfigureServices).
                Build();

                await _host.StartAsync();
            }
            catch (Exception exx)
            {
                MessageBox.Show(exx.ToString());
            }
        }

        /// <summary>
        /// The page and navigation services are singletons shared by the whole app. Every view and
        /// view model is transient, so each resolve creates a new page with a new view model.
        /// </summary>
        private void ConfigureServices(HostBuilderContext context, IServiceCollection services)
        {

            // App Host
            services.AddHostedService<ApplicationHostService>();

            // Page service
            services.AddSingleton<Contracts.Services.IPageService, PageService>();

            // Route service
            services.AddSingleton<Contracts.Services.INavigationService, NavigationService>();

            // Main window with navigation
            services.AddTransient<Contracts.Views.IShellWindow, Views.ShellWindow>();
            services.AddTransient<ViewModels.ShellViewModel>();

            #region Page
            // Regester Page
            services.AddTransient<ViewModels.UserViewModel>();
            services.AddTransient<Views.UserPage>();

            services.AddTransient<ViewModels.LaunchViewModel>();
            services.AddTransient<Views.LaunchPage>();

            services.AddTransient<ViewModels.BoardViewModel>();
            services.AddTransient<Views.BoardPage>();

            services.AddTransient<ViewModels.OrderViewModel>();
            services.AddTransient<Views.OrderPage>();

            services.AddTransient<ViewModels.HistoryViewModel>();
            services.AddTransient<Views.HistoryPage>();

            services.AddTransient<ViewModels.OnlineViewModel>();
            services.AddTransient<Views.OnlinePage>();

            services.AddTransient<ViewModels.SummaryViewModel>();
            services.AddTransient<Views.SummaryPage>();
            #endregion
        }

        /// <summary>
        /// SignalR is stopped before the host so that no order callback reaches services that are
        /// being disposed. Exit does not wait for an async handler, so each stop is waited for
        /// here, off the UI thread.
        /// </summary>
        private void OnExit(object sender, ExitEventArgs e)
        {
            try
            {
                if (SignalRService!=null)
                    Task.Run(() => SignalRService.Disconnect()).Wait();

                if (_host != null)
                {
                    // Disposal comes only after the stop has completed, and the field is cleared
                    // so nothing can reach a disposed host.
                    Task.Run(() => _host.StopAsync()).Wait();
                    _host.Dispose();
                    _host = null;
                }
            }
            catch (Exception ex)
            {
                LogException("OnExit", ex);
            }
        }

        private async void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Setting Handled keeps the application running after a UI-thread exception instead of
            // terminating it.
            e.Handled = true;
            LogException("Dispatcher", e.Exception);
            // Without a shell window there is nowhere to show the dialog, so the exception is only
            // logged.
            var shell = Current.MainWindow as Views.ShellWindow;
            if (shell == null) return;
            try
            {
                // The inner exception's message is preferred because it usually carries the
                // underlying cause rather than a wrapper. A failure of the dialog itself is logged
                // under a separate source.
                await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(shell, POS.Properties.Resources.Exception,
                    e.Exception.InnerException?.Message ?? e.Exception.Message,
                    MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                    new MahApps.Metro.Controls.Dialogs.MetroDialogSettings
                    {
                        ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme,
                        AnimateShow = true
                    });
            }
            catch (Exception dlgEx) { LogException("DispatcherDialog", dlgEx); }
        }

        /// <summary>
        /// Appends one tab-separated line per call: an ISO 8601 UTC timestamp, the source and the
        /// full exception text, or "null". The file changes each UTC day as
        /// pos-errors-yyyyMMdd.log. Any failure is swallowed, so callers in exception handlers
        /// never get a second exception.
        /// </summary>
        public static void LogException(string source, Exception ex)
        {
            try
            {
                var logDir = System.IO.Path.Combine(AppContext.BaseDirectory, "logs");
                System.IO.Directory.CreateDirectory(logDir);
                var path = System.IO.Path.Combine(logDir, $"pos-errors-{DateTime.UtcNow:yyyyMMdd}.log");
                var line = $"{DateTime.UtcNow:O}\t{source}\t{ex?.ToString() ?? "null"}{Environment.NewLine}";
                System.IO.File.AppendAllText(path, line);
            }
            catch { }
        }
        public static void ShowMessage(string message)
        {
            // The dialog is queued on the calling thread's dispatcher and the method returns
            // without waiting for it to close.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(async () =>
            {
                await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(Application.Current.MainWindow as Views.ShellWindow, POS.Properties.Resources.Warning, message,
                MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                    new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                    {
                        ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme,
                        AnimateShow = true
                    });
            });
        }
    }
}
