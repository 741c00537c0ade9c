/*
 * Starts the desktop shell when the generic host starts. StartAsync runs initialization,
 * activation handling and startup in that order, then sets _isInitialized so the guarded steps are
 * skipped on any later start. HandleActivationAsync does the real work. It lets the first willing
 * activation handler run, then opens the shell window and navigates it to the launch page if no
 * shell window is open yet. The service provider, navigation service and handler list arrive by
 * constructor injection.
 */
using Microsoft.Extensions.Hosting;
using POS.Contracts.Activation;
using POS.Contracts.Services;
using POS.Contracts.Views;
using POS.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace POS.Services
{
    public class ApplicationHostService : IHostedService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly INavigationService _navigationService;
        private readonly IEnumerable<IActivationHandler> _activationHandlers;
        /// <summary>
        /// Set only when this service creates the shell window itself.
        /// </summary>
        private IShellWindow _shellWindow;
        private bool _isInitialized;
        public ApplicationHostService(IServiceProvider serviceProvider, IEnumerable<IActivationHandler> activationHandlers, INavigationService navigationService)
        {
            _serviceProvider = serviceProvider;
            _activationHandlers = activationHandlers;
            _navigationService = navigationService;
        }
        public async Task StartAsync(CancellationToken cancellationToken)
        {
            await InitializeAsync();
            await HandleActivationAsync();
            await StartupAsync();
            _isInitialized = true;
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            await Task.CompletedTask;
        }

        private async Task InitializeAsync()
        {
            if (!_isInitialized)
            {
                await Task.CompletedTask;
            }
        }

        private async Task StartupAsync()
        {
            if (!_isInitialized)
            {
                await Task.CompletedTask;
            }
        }

        private async Task HandleActivationAsync()
        {
            //Check if current activation handler can handle the incoming activation
            var activationHandler = _activationHandlers.FirstOrDefault(h => h.CanHandle());
            // Only the first handler whose CanHandle returns true runs; with none, activation
            // falls through to the shell check.
            if (activationHandler != null)
            {
                await activationHandler.HandleAsync();
            }

            await Task.CompletedTask;

            // Skips creating a second shell when a handler has already opened one.
            if (!Application.Current.Windows.OfType<IShellWindow>().Any())
            {
                _shellWindow = _serviceProvider.GetService(typeof(IShellWindow)) as IShellWindow; //Service Locator
                // The frame is handed to the navigation service before the NavigateTo call below,
                // which goes through this same service.
                _navigationService.Initialize(_shellWindow.GetNavigationFrame());
                _shellWindow.ShowWindow();
                // The key is the view model's full name, the same key format PageService registers
                // LaunchPage under.
                _navigationService.NavigateTo(typeof(LaunchViewModel).FullName);
                await Task.CompletedTask;
            }
        }
    }
}
