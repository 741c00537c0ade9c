/*
 * Maps each view model's full type name to the WPF page that shows it, and builds pages from the
 * service provider on request. The constructor registers every pair once. Configure refuses a
 * second registration of either the same view model or the same page, so the map stays one-to-one.
 * GetPage looks up the type by key and resolves an instance from the container, which is how
 * navigation keys become pages.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using POS.Contracts.Services;
using POS.ViewModels;
using POS.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace POS.Services
{
    public class PageService : IPageService
    {
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Keys are view model FullNames and values are page types; every access locks on this
        /// dictionary.
        /// </summary>
        private readonly Dictionary<string, Type> _pages = new();

        public PageService(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;

            Configure<LaunchViewModel, LaunchPage>();
            Configure<UserViewModel, UserPage>();
            Configure<BoardViewModel, BoardPage>();
            Configure<OrderViewModel, OrderPage>();
            Configure<HistoryViewModel, HistoryPage>();
            Configure<OnlineViewModel, OnlinePage>();
            Configure<SummaryViewModel, SummaryPage>();
        }

        public Type GetPageType(string key)
        {
            Type pageType;
            lock (_pages)
            {
                // An unregistered key throws ArgumentException rather than returning null, for
                // example any view model not listed in the constructor.
                if (!_pages.TryGetValue(key, out pageType))
                {
                    throw new ArgumentException($"Page not found: {key}. Did you forget to call PageService.Configure?");
                }
            }

            return pageType;
        }

        public Page GetPage(string key)
        {
            var pageType = GetPageType(key);
            // The result is null if the container has no registration for the page type.
            return _serviceProvider.GetService(pageType) as Page;
        }

        private void Configure<VM, V>()
            where VM : ObservableObject
            where V : Page
        {
            lock (_pages)
            {
                var key = typeof(VM).FullName;
                if (_pages.ContainsKey(key))
                {
                    throw new ArgumentException($"The key {key} is already configured in PageService");
                }

                var type = typeof(V);
                // For example, configuring BoardPage under a second view model throws here,
                // because that page type is already a value.
                if (_pages.Any(p => p.Value == type))
                {
                    throw new ArgumentException($"This type is already configured with key {_pages.First(p => p.Value == type).Key}");
                }

                _pages.Add(key, type);
            }
        }
    }
}
