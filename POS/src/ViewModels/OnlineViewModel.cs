/*
 * Lists the current user's online orders and shows one selected order in a bottom sheet. The list
 * is loaded on navigation, and it reloads whenever the SignalR online-order event fires while the
 * screen is active. Each button command does nothing when given no order; otherwise it runs a
 * backend call inside RunGuarded, which shows the loader and turns exceptions into a logged
 * connection-failure message. Confirm, close order and cancel reload the list afterwards, and
 * close order and cancel also clear the sheet. Every order displayed passes through HandleOrder,
 * which decides the confirm button's visibility.
 */
using Api.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using POS.Contracts.ViewModels;
using POS.Helpers;
using POS.Models;
using POS.Views;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using static POS.App;

namespace POS.ViewModels;

public class OnlineViewModel : ObservableObject, INavigationAware
{
    private OnlineModel selectedItem;
    /// <summary>
    /// Starts collapsed, so the sheet stays hidden until ViewBtn opens it.
    /// </summary>
    private Visibility showButtomSheet = Visibility.Collapsed;

    private ICommand viewClickCommand;
    private ICommand closeClickCommand;
    private ICommand confirmClickCommand;
    private ICommand printClickCommand;
    private ICommand closeOrderClickCommand;
    private ICommand cancelClickCommand;

    public OnlineModel SelectedItem
    {
        get => selectedItem;
        set
        {
            selectedItem = value;
            OnPropertyChanged(nameof(SelectedItem));
        }
    }

    public Visibility ShowButtomSheet
    {
        get => showButtomSheet;
        set
        {
            showButtomSheet = value;
            OnPropertyChanged(nameof(ShowButtomSheet));
        }
    }

    #region Helpers
    /// <summary>
    /// Run an async online-screen operation with a uniform loader + guard:
    /// shows the loading overlay, and if the backend/network throws, logs it and
    /// shows a friendly arabic message instead of crashing the app.
    /// </summary>
    private static async Task RunGuarded(string source, Func<Task> action)
    {
        // The loader is shown before the action runs, and the finally block hides it again whether
        // the action completes, returns early or throws.
        App.Helper.Showloading = Visibility.Visible;
        try
        {
            await action();
        }
        catch (Exception ex)
        {
            // The exception is not rethrown, so the command awaiting this task sees it complete
            // normally.
            App.LogException(source, ex);
            App.ShowMessage(App.ConnectionFailedMessage);
        }
        finally
        {
            App.Helper.Showloading = Visibility.Hidden;
        }
    }
    #endregion

    #region Internet online
    /// <summary>
    /// Get-only and refreshed in place by Clear and Add, so the binding keeps the same collection
    /// instance.
    /// </summary>
    public ObservableCollection<OnlineModel> Source { get; } = new ObservableCollection<OnlineModel>();

    private async Task ReloadSource()
    {
        var ret = await EndPoints.OrderGetCurrentOnline(App.Config.Langauge, App.User.Id);

        // A null reply is treated as an empty list, so the list is cleared rather than a null
        // being iterated.
        ret ??= new List<OrderModel>();

        // Clearing waits until the fetch has returned, so old rows stay visible meanwhile and are
        // untouched if the fetch throws.
        Source.Clear();
        ret.ForEach(x => { Source.Add(HandleOrder(x)); });
    }

    /// <summary>
    /// Async void because the interface method returns void; RunGuarded keeps load failures from
    /// escaping.
    /// </summary>
    public async void OnNavigatedTo(object parameter)
    {
        // Online Screens Response
        SignalRService.OnlineOrderReceived -= OnOnlineOrderReceived;
        // Removing before adding leaves this instance subscribed once even after repeated
        // navigation to the screen.
        SignalRService.OnlineOrderReceived += OnOnlineOrderReceived;

        await RunGuarded("OnlineLoad", ReloadSource);
    }

    public void OnNavigatedFrom()
    {
        // Online Screens Response
        SignalRService.OnlineOrderReceived -= OnOnlineOrderReceived;
    }

    private async void OnOnlineOrderReceived()
    {
        // Fires for every new/changed order. Reload the list; never let an
        // exception escape the callback.
        try
        {
            // Background refreshes skip RunGuarded, so no loader or message appears; failures are
            // only logged.
            await ReloadSource();
        }
        catch (Exception ex)
        {
            App.LogException("OnlineAutoRefresh", ex);
        }
    }

    #endregion

    #region View Click

    /// <summary>
    /// Created on first access and cached in the field.
    /// </summary>
    public ICommand ViewClickCommand =>
        viewClickCommand ?? (viewClickCommand = new AsyncRelayCommand<OnlineModel>(o => ViewBtn(o)));

    private Task ViewBtn(OnlineModel? online)
    {
        // With no order there is nothing to act on, so a completed task is returned and the
        // command finishes at once.
        if (online?.Order == null)
            return Task.CompletedTask;

        return RunGuarded("OnlineView", async () =>
        {
            // Fetches the order again by id instead of showing the list row, so the sheet reflects
            // its current state.
            var ret = await EndPoints.OrderGetById(App.Config.Langauge, online.Order.Id);
            // A null result means the lookup failed; the message is shown and the sheet stays
            // closed.
            if (ret == null)
            {
                App.ShowMessage(App.ConnectionFailedMessage);
                return;
            }

            SelectedItem = HandleOrder(ret);
            ShowButtomSheet = Visibility.Visible;
        });
    }

    #endregion

    #region Close Click

    public ICommand CloseClickCommand =>
        closeClickCommand ?? (closeClickCommand = new RelayCommand<object>(o => CloseBtn()));

    private void CloseBtn()
    {
        // Synchronous UI state only (no network) — left un-guarded on purpose.
        SelectedItem = null;
        // Also called after close order and cancel to dismiss the sheet.
        ShowButtomSheet = Visibility.Collapsed;
    }
    #endregion

    #region Confirm Click

    public ICommand ConfirmClickCommand =>
        confirmClickCommand ?? (confirmClickCommand = new AsyncRelayCommand<OnlineModel>(o => ConfirmBtn(o)));

    private Task ConfirmBtn(OnlineModel? online)
    {
        if (online?.Order == null)
            return Task.CompletedTask;

        return RunGuarded("OnlineConfirm", async () =>
        {
            var order = await EndPoints.OrderSubmit(App.Config.Langauge, App.User.Id, online.Order.Id);

            // The list reloads even when submit returns null; the sheet is only updated when an
            // order comes back.
            await ReloadSource();
            if (order != null)
                SelectedItem = HandleOrder(order);
        });
    }

    #endregion

    #region Print Click

    public ICommand PrintClickCommand =>
        printClickCommand ?? (printClickCommand = new AsyncRelayCommand<OnlineModel>(o => PrintBtn(o)));

    private Task PrintBtn(OnlineModel? online)
    {
        if (online?.Order == null)
            return Task.CompletedTask;

        return RunGuarded("OnlinePrint", async () =>
        {
            // Printing does not reload the list; only the sheet's order is replaced by the
            // returned one.
            var order = await EndPoints.OrderPrint(App.Config.Langauge, online.Order.Id);

            if (order != null)
                SelectedItem = HandleOrder(order);
        });
    }

    #endregion

    #region Close Order Click

    public ICommand CloseOrderClickCommand =>
        closeOrderClickCommand ?? (closeOrderClickCommand = new AsyncRelayCommand<OnlineModel>(o => CloseOrderBtn(o)));

    private Task CloseOrderBtn(OnlineModel? online)
    {
        if (online?.Order == null)
            return Task.CompletedTask;

        return RunGuarded("OnlineCloseOrder", async () =>
        {
            await EndPoints.OrderClose(App.Config.Langauge, online.Order.Id, new Tuple<int, string>(0, ""));

            await ReloadSource();
            // Runs after the reload, so the sheet is dismissed only once the list is refreshed.
            CloseBtn();
        });
    }

    #endregion

    #region Cancel Click

    public ICommand CancelClickCommand =>
        cancelClickCommand ?? (cancelClickCommand = new AsyncRelayCommand<OnlineModel>(o => CancelBtn(o)));

    private Task CancelBtn(OnlineModel? online)
    {
        if (online?.Order == null)
            return Task.CompletedTask;

        return RunGuarded("OnlineCancel", async () =>
        {
            await EndPoints.OrderCancel(App.Config.Langauge, online.Order.Id);

            await ReloadSource();
            // Like close order, the list refreshes first and then the sheet is dismissed.
            CloseBtn();
        });
    }
    #endregion

    #region handle
    /// <summary>
    /// Confirm is shown for every status except Submitted, including when the order is null.
    /// </summary>
    private static OnlineModel HandleOrder(OrderModel? order)
    {
        // For a null order, order?.Status is null, which compares unequal to the Submitted value,
        // giving Visible; only a Submitted order yields Collapsed.
        return new OnlineModel
        {
            Order = order,
            ShowConfirm = order?.Status != (int)OrderStatus.Submitted ? Visibility.Visible : Visibility.Collapsed
        };
    }
    #endregion
}
