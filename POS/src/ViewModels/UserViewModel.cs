/*
 * Drives the sign-in page, which is also where the user lands on sign-out. The constructor
 * pre-fills the form from saved credentials. Arriving with navigation history clears the session,
 * stops the hub connection and tells the server. Signing in fetches the user, the token and the
 * privileges, saves or deletes credentials according to RememberMe, starts the hub connection and
 * a product fetch in the background, rebuilds the shell menu and opens the board. Other commands
 * toggle the login panel, request a password reset, switch language by restarting the process, and
 * open the on-screen keyboard.
 */
using Api.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Draveza.ClassLib;
using MahApps.Metro.Controls;
using POS.Contracts.Services;
using POS.Contracts.ViewModels;
using POS.Helpers;
using POS.Properties;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.ViewModels
{
    public class UserViewModel : ObservableObject, INavigationAware
    {
        #region Constructor  
        private readonly INavigationService navigation;
        public UserViewModel(INavigationService navigation)
        {
            this.navigation = navigation;
            // Saved credentials apply only when a user id was stored; otherwise the fields keep
            // their defaults and RememberMe stays false.
            var (uid, pwd) = CredentialsHelper.GetCredentials();
            if (!string.IsNullOrEmpty(uid))
            {
                Uid = uid;
                SavedPassword = pwd;
                RememberMe = true;
            }
        }
        #endregion

        #region Prpperty

        private Visibility showLogin { get; set; }
        public Visibility ShowLogin
        {
            get { return showLogin; }
            set { showLogin = value; OnPropertyChanged(nameof(ShowLogin)); }
        }

        private string uid { get; set; }
        public string Uid
        {
            get { return uid; }
            set { uid = value; OnPropertyChanged(nameof(Uid)); }
        }

        private bool rememberMe { get; set; }
        public bool RememberMe
        {
            get { return rememberMe; }
            set { rememberMe = value; OnPropertyChanged(nameof(RememberMe)); }
        }

        /// <summary>
        /// A plain property with no change notification, set once from stored credentials.
        /// </summary>
        public string SavedPassword { get; set; }
        #endregion

        #region Loaded/Unload
        public async void OnNavigatedTo(object parameter)
        {
            // Uses the inline pane while this page is shown; OnNavigatedFrom puts back
            // CompactInline.
            App.Helper.DisplayMode = SplitViewDisplayMode.Inline;
            // On the very first navigation there is no history, so nothing is cleared. Reaching
            // this page from inside the app, for example through the shell's sign-out item, has
            // history and runs the sign-out.
            if (navigation.CanGoBack) //logout
            {
                //show loading
                App.Helper.Showloading = Visibility.Visible;
                try
                {
                    // History is cleared first so Back cannot return to the signed-out user's
                    // pages.
                    navigation.CleanNavigation();
                    // The id is captured before App.User is cleared because the server logout
                    // below needs it; Guid.Empty means no user was signed in and skips that call.
                    var userId = App.User?.Id ?? Guid.Empty;
                    App.User = null;
                    App.UserToken = null;
                    EndPoints.ClearCache();
                    // The hub connection stops too, so a signed-out POS counts no online orders.
                    await App.SignalRService.Disconnect();
                    if (userId != Guid.Empty)
                    {
                        await EndPoints.UserLogOut(App.Config.Langauge, userId);
                    }
                }
                catch (Exception ex)
                {
                    // Sign-out failures are only logged, and any local state cleared before the
                    // failure stays cleared.
                    App.LogException("Logout", ex);
                }
                finally
                {
                    //hide loading
                    App.Helper.Showloading = Visibility.Hidden;
                }
            }
        }

        public void OnNavigatedFrom()
        {
            App.Helper.DisplayMode = SplitViewDisplayMode.CompactInline;
        }
        #endregion

        #region Login
        private ICommand loginClickCommand;
        /// <summary>
        /// The command takes the PasswordBox itself as its parameter because WPF does not allow
        /// binding to its Password property.
        /// </summary>
        public ICommand LoginClickCommand => loginClickCommand ?? (loginClickCommand = new AsyncRelayCommand<PasswordBox>(txtPassword => LoginBtn(txtPassword)));
        private async Task LoginBtn(PasswordBox txtPassword)
        {
            //show loading
            App.Helper.Showloading = Visibility.Visible;
            try
            {
                var Pass = txtPassword.Password;
                var res = await EndPoints.UserLogin(App.Config.Langauge, Uid, Pass);
                // Any other result, including null, leaves the user signed out, and nothing is
                // shown here.
                if (res?.Success == 1)
                {
                    App.User = res.Data.ToObject<UserModel>();
                    // Both requests start before either is awaited, so they run at the same time.
                    var TokenTask = EndPoints.UserAuthenticateToken(App.Config.Langauge, Uid, Pass);
                    var privilegeTask = EndPoints.UserPrivilegeGetByUserId(App.Config.Langauge, App.User.Id);
                    App.UserToken = await TokenTask;
                    App.UserPrivilege = await privilegeTask;
                    // Without privileges the menu cannot be built, so the half-finished sign-in is
                    // undone and no navigation happens.
                    if (App.UserPrivilege == null)
                    {
                        App.User = null;
                        App.UserToken = null;
                        App.ShowMessage(App.ConnectionFailedMessage);
                        return;
                    }
                    if (RememberMe)
                    {
                        CredentialsHelper.SaveCredentials(Uid, txtPassword.Password);
                    }
                    else
                    {
                        CredentialsHelper.DeleteCredentials();
                    }

                    // Runs on the thread pool with exceptions swallowed, so sign-in does not wait
                    // on the hub connection or, below, on the product fetch.
                    _ = System.Threading.Tasks.Task.Run(async () =>
                    {
                        try { await App.SignalRService.Connect(App.User.StoreId); } catch { }
                    });

                    _ = System.Threading.Tasks.Task.Run(async () =>
                    {
                        try { await EndPoints.ProductGetByUserId(App.Config.Langauge, App.User.Id); } catch { }
                    });

                    ((ShellViewModel)Application.Current.MainWindow.DataContext).BuildMenuItems();
                    // The menu rebuild just above reads App.UserPrivilege, which is already set by
                    // this point; only then is the board opened.
                    navigation.NavigateTo(typeof(BoardViewModel).FullName, null, true);
                }
            }
            catch (Exception ex)
            {
                App.LogException("Login", ex);
                // Clears whatever part of the session was set before the failure.
                App.User = null;
                App.UserToken = null;
                App.ShowMessage(App.ConnectionFailedMessage);
            }
            finally
            {
                //hide loading
                App.Helper.Showloading = Visibility.Hidden;
            }
        }
        #endregion

        #region Switch
        private ICommand switchClickCommand;
        public ICommand SwitchClickCommand => switchClickCommand ?? (switchClickCommand = new RelayCommand<object>(o => SwitchBtn()));
        private void SwitchBtn()
        {
            // A Visibility field starts as Visible, so the first press collapses the panel; Hidden
            // counts as not Visible and becomes Visible.
            ShowLogin = (ShowLogin == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
        }
        #endregion

        #region Forget Password
        private ICommand forgetPasswordClickCommand;
        public ICommand ForgetPasswordClickCommand => forgetPasswordClickCommand ?? (forgetPasswordClickCommand = new AsyncRelayCommand(async o => await ForgetPasswordBtn()));
        async Task ForgetPasswordBtn()
        {
            //show loading
            App.Helper.Showloading = Visibility.Visible;
            try
            {
                var res = await EndPoints.UserForgetPassword(App.Config.Langauge, Uid);
                // Only a success result reveals the login panel; otherwise the panel stays as it
                // was.
                if (res?.Success == 1)
                {
                    ShowLogin = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                App.LogException("ForgetPassword", ex);
                App.ShowMessage(App.ConnectionFailedMessage);
            }
            finally
            {
                //hide loading
                App.Helper.Showloading = Visibility.Hidden;
            }
        }
        #endregion

        #region Language
        private ICommand languageClickCommand;
        public ICommand LanguageClickCommand => languageClickCommand ?? (languageClickCommand = new RelayCommand<object>(o => LanguageBtn()));
        private static void LanguageBtn()
        {
            // Toggles between en and ar without regard to case; any stored value other than en
            // becomes en.
            App.Config.Langauge = App.Config.Langauge.ToLower() == "en" ? "ar" : "en";
            ConfigrationHelper.Write(App.Config);

            // A new instance is started before this one shuts down, so the whole UI loads again
            // under the new language setting.
            Process.Start(Environment.ProcessPath);
            Application.Current.Shutdown();
        }
        #endregion

        #region KeyBoard
        private ICommand keyBoardClickCommand;
        public ICommand KeyBoardClickCommand => keyBoardClickCommand ?? (keyBoardClickCommand = new RelayCommand<object>(o => KeyboardBtn()));
        private static void KeyboardBtn()
        {
            // UseShellExecute lets Windows find the on-screen keyboard executable by its name
            // alone.
            var startInfo = new ProcessStartInfo { UseShellExecute = true, FileName = "osk.exe" };
            new Process { StartInfo = startInfo }.Start();
        }
        #endregion
    }
}
