using POS.Contracts.Services;
using POS.Contracts.ViewModels;
using System;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace POS.Services
{
    /// <summary>
    /// Navigates the shell's frame to the pages that PageService maps to view-model keys, and tells
    /// the view models when they are entered and left.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private readonly IPageService _pageService;
        private Frame _frame;
        private object _lastParameterUsed;
        private bool _clearNavigation;

        public event EventHandler<string> Navigated;

        public bool CanGoBack => _frame.CanGoBack;

        public NavigationService(IPageService pageService)
        {
            _pageService = pageService;
        }

        public void Initialize(Frame shellFrame)
        {
            if (_frame == null)
            {
                _frame = shellFrame;
                _frame.Navigated += OnNavigated;
            }
        }

        public void UnsubscribeNavigation()
        {
            _frame.Navigated -= OnNavigated;
            _frame = null;
        }

        public void CleanNavigation()
            => _frame.CleanNavigation();

        public void GoBack()
        {
            if (_frame.CanGoBack)
            {
                var viewModelBefore = _frame.GetDataContext();
                _frame.GoBack();
                if (viewModelBefore is INavigationAware navigationAware)
                {
                    navigationAware.OnNavigatedFrom();
                }
            }
        }

        /// <summary>
        /// Does nothing when the frame already shows that page type with the same parameter.
        /// </summary>
        public bool NavigateTo(string pageKey, object parameter = null, bool clearNavigation = false)
        {
            var pageType = _pageService.GetPageType(pageKey);
            if (_frame.Content?.GetType() == pageType && Equals(parameter, _lastParameterUsed))
            {
                return false;
            }

            _clearNavigation = clearNavigation;
            var viewModelBefore = _frame.GetDataContext();
            var navigated = _frame.Navigate(_pageService.GetPage(pageKey), parameter);
            if (navigated)
            {
                _lastParameterUsed = parameter;
                if (viewModelBefore is INavigationAware navigationAware)
                {
                    navigationAware.OnNavigatedFrom();
                }
            }

            return navigated;
        }

        /// <summary>
        /// The back stack is emptied before the new view model is told, so it sees CanGoBack as
        /// the navigation left it.
        /// </summary>
        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            if (_clearNavigation)
            {
                _clearNavigation = false;
                _frame.CleanNavigation();
            }

            var dataContext = _frame.GetDataContext();
            if (dataContext is INavigationAware navigationAware)
            {
                navigationAware.OnNavigatedTo(e.ExtraData);
            }

            Navigated?.Invoke(sender, dataContext?.GetType().FullName);
        }
    }
}
