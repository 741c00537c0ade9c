/*
 * Backs the main shell window: it holds the hamburger menu items, tracks which one is selected,
 * and turns menu clicks and back requests into calls on the navigation service. BuildMenuItems is
 * called after sign-in, once user privileges are known, because item enablement reads them. Loaded
 * and Unloaded attach and detach a Navigated handler. That handler keeps the selected item in step
 * with the page actually shown and refreshes the back command.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using POS.Contracts.Services;
using POS.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace POS.ViewModels
{
    public class ShellViewModel : ObservableObject
    {
        private readonly INavigationService _navigationService;

        private MenuItem _selectedMenuItem;
        private RelayCommand _goBackCommand;
        private ICommand _menuItemInvokedCommand;
        private ICommand _loadedCommand;

        private ICommand _unloadedCommand;

        public MenuItem SelectedMenuItem
        {
            get => _selectedMenuItem;
            set => SetProperty(ref _selectedMenuItem, value);
        }

        /// <summary>
        /// BuildMenuItems replaces this collection wholesale instead of editing it in place, so the
        /// setter stays private and change notification is raised by hand.
        /// </summary>
        public ObservableCollection<MenuItem> MenuItems { get; private set; } = new();

        public void BuildMenuItems()
        {
            // Reads App.UserPrivilege, so that must be set before this runs; the Orders privilege
            // gates both the orders and the online items. The sign-out item navigates to
            // UserViewModel, whose OnNavigatedTo performs the sign-out when there is history to go
            // back to.
            MenuItems = new ObservableCollection<MenuItem>
            {
                new() { Label = POS.Properties.Resources.POS, Glyph = "\uE703", TargetPageType = typeof(BoardViewModel) },
                new() { Label = POS.Properties.Resources.Orders, Glyph = "\uE81E", TargetPageType = typeof(HistoryViewModel), IsEnabled = App.UserPrivilege.Orders },
                new() { Label = POS.Properties.Resources.Online, Glyph = "\uE8EA", TargetPageType = typeof(OnlineViewModel), IsEnabled = App.UserPrivilege.Orders },
                new() { Label = POS.Properties.Resources.Summary, Glyph = "\uE9D2", TargetPageType = typeof(SummaryViewModel), IsEnabled = App.UserPrivilege.PeriodSummary },
                new() { Label = POS.Properties.Resources.SignOut, Glyph = "\uF3B1", TargetPageType = typeof(UserViewModel), CommandParameter = true }
            };
            // Without this the bound menu would keep showing the old collection.
            OnPropertyChanged(nameof(MenuItems));
        }

        /// <summary>
        /// Typed as RelayCommand rather than ICommand so OnNavigated can call
        /// NotifyCanExecuteChanged. Each command is created on first access and then reused.
        /// </summary>
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(OnGoBack, CanGoBack));

        public ICommand MenuItemInvokedCommand => _menuItemInvokedCommand ?? (_menuItemInvokedCommand = new RelayCommand(OnMenuItemInvoked));

        public ICommand LoadedCommand => _loadedCommand ?? (_loadedCommand = new RelayCommand(OnLoaded));

        public ICommand UnloadedCommand => _unloadedCommand ?? (_unloadedCommand = new RelayCommand(OnUnloaded));

        public ShellViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            // Creates a SignalRService around this instance and stores it globally; UserViewModel
            // later connects and disconnects it.
            App.SignalRService = new SignalRService(this);
        }

        private void OnLoaded()
        {
            _navigationService.Navigated += OnNavigated;
        }

        private void OnUnloaded()
        {
            _navigationService.Navigated -= OnNavigated;
        }

        private bool CanGoBack()
            => _navigationService.CanGoBack;

        private void OnGoBack()
            => _navigationService.GoBack();

        private void OnMenuItemInvoked()
        {
            // Clears the item's badge before leaving for its page.
            SelectedMenuItem.NotificationCount = "0";
            // NavigateTo ignores items that have no target page type.
            NavigateTo(SelectedMenuItem.TargetPageType);
        }

        private void NavigateTo(Type targetViewModel)
        {
            if (targetViewModel != null)
            {
                _navigationService.NavigateTo(targetViewModel.FullName!);
            }
        }

        private void OnNavigated(object sender, string viewModelName)
        {
            // Pages without a menu item, such as OrderViewModel, leave the selection unchanged.
            var selectedItem = MenuItems.FirstOrDefault(i => viewModelName == i.TargetPageType?.FullName);
            if (selectedItem != null)
            {
                SelectedMenuItem = selectedItem;
            }
            // CanGoBack depends on navigation history, so the back button state is re-queried
            // after each navigation.
            GoBackCommand.NotifyCanExecuteChanged();
        }
    }
}
