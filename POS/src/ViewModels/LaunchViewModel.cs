/*
 * Checks with the server whether this app version is current when the launch view opens. A Success
 * of 1 moves on to the user view; 0 downloads the installer named in the reply, starts it silently
 * and exits; any other value shows the server's message and exits. A failed request is logged and
 * a connection message is shown, and the app stays open on this view.
 */
using System.Diagnostics;
using System.Web;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using Draveza.ClassLib;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using POS.Contracts.Services;
using POS.Contracts.ViewModels;
using POS.Helpers;
using Environment = System.Environment;

namespace POS.ViewModels;

public partial class LaunchViewModel(INavigationService navigation) : ObservableObject, INavigationAware
{
    private readonly INavigationService navigation = navigation;

    public async void OnNavigatedTo(object parameter)
    {
        App.Helper.DisplayMode = SplitViewDisplayMode.Inline;
        ResponseModel data;
        try { data = await EndPoints.AuthenticationCheckAppVersion(); }
        catch (Exception ex)
        {
            App.LogException("CheckAppVersion", ex);
            App.ShowMessage(App.ConnectionFailedMessage);
            return;
        }
        if (data.Success == 1)
        {
            navigation.NavigateTo(typeof(UserViewModel).FullName!, null, true);
            return;
        }

        if (data.Success == 0)
        {
            try
            {
                // Data is reparsed as JSON and must hold a url property; bad JSON or a missing url
                // falls to the catch below.
                var obj = JsonConvert.DeserializeObject<dynamic>(data.Data.ToString());
                string url = Convert.ToString(obj.url);
                // The installer is taken only from the API server itself, by the same scheme,
                // host and port, so a changed answer cannot point the update at another source.
                if (new Uri(url).GetLeftPart(UriPartial.Authority) != new Uri(App.ApiUrl).GetLeftPart(UriPartial.Authority))
                    throw new InvalidOperationException("The update address is not on the API server: " + url);
                // The last URL segment is decoded and then cut to a file name again, so an encoded
                // %2F cannot reach another folder; .../Setup%201.exe gives Setup 1.exe.
                string fileName = Path.GetFileName(HttpUtility.UrlDecode(Path.GetFileName(url)));
                // File.Create overwrites any file of that name in the profile folder.
                string tempPath = $@"{Environment.GetEnvironmentVariable("USERPROFILE")}\{fileName}";
                using var httpClient = new HttpClient();
                await using (Stream stream = await httpClient.GetStreamAsync(url))
                {
                    await using (FileStream fileStream = File.Create(tempPath))
                    {
                        await stream.CopyToAsync(fileStream);
                    }
                }
                // The streams are closed by this point, so the file is fully written before it
                // runs.
                ProcessStartInfo processStartInfo = new(tempPath);
                processStartInfo.UseShellExecute = true;
                processStartInfo.Arguments = "/VERYSILENT /SUPPRESSMSGBOXES /NORESTART";
                Process.Start(processStartInfo);
                // The app exits without waiting for the installer.
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                App.LogException("AutoUpdate", ex);
                Application.Current.Shutdown();
            }
        }
        else
        {
            // Any Success other than 0 or 1 lands here.
            App.ShowMessage(data.Message);
            Application.Current.Shutdown();
        }
    }

    public void OnNavigatedFrom()
    {
    }
}
