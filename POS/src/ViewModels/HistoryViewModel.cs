/*
 * Lists the signed-in user's orders and filters them by a search term. OnNavigatedTo loads Source,
 * and FillOrdersWithSearch rebuilds Orders from it. Each change to SearchInput refilters at once.
 * Selecting an order opens it on the order screen, when the user's privilege allows.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using POS.Contracts.Services;
using POS.Contracts.ViewModels;
using POS.Models;
using POS.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace POS.ViewModels;

public class HistoryViewModel : ObservableObject, INavigationAware
{
    private readonly INavigationService navigation;

    public HistoryViewModel(INavigationService navigation)
    {
        this.navigation = navigation;
    }

    public List<Api.Models.OrderModel> Source { get; set; }
    public ObservableCollection<Api.Models.OrderModel> Orders { get; } = new ObservableCollection<Api.Models.OrderModel>();
    private String searchInput;

    public String SearchInput
    {
        get { return searchInput; }
        set
        {
            searchInput = value;
            OnPropertyChanged(nameof(SearchInput));
            // Refilters on every keystroke; before the first load, Source is null and is treated
            // as empty.
            FillOrdersWithSearch();
        }
    }

    /// <summary>
    /// An empty term matches anything, a null field never matches a non-empty term, and letter case
    /// is ignored.
    /// </summary>
    private static bool ContainsSafe(string source, string term) => string.IsNullOrEmpty(term) || (source is not null && source.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0);

    private void FillOrdersWithSearch()
    {
        Orders.Clear();
        (Source ?? new List<Api.Models.OrderModel>()).Where(x => string.IsNullOrEmpty(SearchInput) || (ContainsSafe(x.Num, SearchInput) || ContainsSafe(x.Address?.Account?.Title, SearchInput) || ContainsSafe(x.Address?.Account?.Phone, SearchInput))).ToList().ForEach(x => Orders.Add(x));
    }

    public async void OnNavigatedTo(object parameter)
    {
        App.Helper.Showloading = Visibility.Visible;

        try
        {
            Source = await Helpers.EndPoints.OrderGetByUserId(App.Config.Langauge, App.User.Id) ?? new List<Api.Models.OrderModel>();
            FillOrdersWithSearch();
        }
        catch (Exception ex)
        {
            App.LogException("OrdersLoad", ex);
            App.ShowMessage(App.ConnectionFailedMessage);
        }
        finally { App.Helper.Showloading = Visibility.Hidden; }
    }

    public void OnNavigatedFrom()
    {
    }

    private ICommand orderClickCommand;
    /// <summary>
    /// The command can run only while App.UserPrivilege.OrderUpdate is true; the order itself is
    /// passed on as the navigation parameter.
    /// </summary>
    public ICommand OrderClickCommand => orderClickCommand ?? (orderClickCommand = new RelayCommand<Api.Models.OrderModel>((o) => OrderBtn(o), (_) => App.UserPrivilege.OrderUpdate));
    private void OrderBtn(Api.Models.OrderModel order)
    {
        navigation.NavigateTo(typeof(OrderViewModel).FullName, order, false);
    }
}
