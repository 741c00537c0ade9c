/*
 * Loads the signed-in user's boards and their last opened period, and shows them as tiles grouped
 * by category. OnNavigatedTo fetches both, fills Categories with an "All" entry plus one per
 * distinct category, then calls CategoryBtn to build the tiles. CategoryBtn builds Boards from
 * Source, so it relies on OnNavigatedTo having set Source first. The open and close period
 * commands replace Period with the server's reply. HandleVisibility then switches which of the two
 * period buttons is visible. Clicking a tile opens the order screen for that board.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Draveza.ClassLib;
using POS.Contracts.Services;
using POS.Contracts.ViewModels;
using POS.Models;
using POS.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace POS.ViewModels;

public class BoardViewModel : ObservableObject, INavigationAware
{
    private readonly INavigationService navigation;
    /// <summary>
    /// Display wrapper for one board tile; colours are System.Drawing colour names, such as "White"
    /// or "Red".
    /// </summary>
    public sealed class BoardTile
    {
        public Api.Models.BoardModel Board { get; init; }
        public string Title { get; init; }
        public string Background { get; init; }
        public string Foreground { get; init; }
    }


    public BoardViewModel(INavigationService navigation)
    {
        this.navigation = navigation;
    }

    private Visibility showOpen = Visibility.Collapsed;
    /// <summary>
    /// Visibility of the open-period button, set by HandleVisibility.
    /// </summary>
    public Visibility ShowOpen
    {
        get => showOpen;
        set
        {
            showOpen = value;
            OnPropertyChanged(nameof(ShowOpen));
        }
    }

    private Visibility showClose = Visibility.Collapsed;
    public Visibility ShowClose
    {
        get => showClose;
        set
        {
            showClose = value;
            OnPropertyChanged(nameof(ShowClose));
        }
    }

    private Api.Models.PeriodModel period;
    public Api.Models.PeriodModel Period
    {
        get => period;
        set
        {
            period = value;
            OnPropertyChanged(nameof(Period));
        }
    }

    /// <summary>
    /// Every board returned for the user; Boards is a filtered view of it rebuilt by CategoryBtn.
    /// </summary>
    public List<Api.Models.BoardModel> Source { get; set; }
    public ObservableCollection<Api.Models.CategoryModel> Categories { get; } = new ObservableCollection<Api.Models.CategoryModel>();
    public ObservableCollection<BoardTile> Boards { get; } = new ObservableCollection<BoardTile>();


    private ICommand boardClickCommand;
    /// <summary>
    /// Command is created on first access and cached; the clicked board is passed on as the
    /// navigation parameter.
    /// </summary>
    public ICommand BoardClickCommand => boardClickCommand ?? (boardClickCommand = new RelayCommand<Api.Models.BoardModel>((o) => BoardBtn(o)));
    private void BoardBtn(Api.Models.BoardModel board)
    {
        navigation.NavigateTo(typeof(OrderViewModel).FullName, board, false);
    }

    private void HandleVisibility()
    {
        // No period yet, or the last one has a closer recorded, means a new one can be opened;
        // otherwise only closing is offered.
        if (Period is null || Period.ClosedBy is not null)
        {
            ShowOpen = Visibility.Visible;
            ShowClose = Visibility.Hidden;
        }
        else
        {
            ShowOpen = Visibility.Hidden;
            ShowClose = Visibility.Visible;
        }
    }

    public async void OnNavigatedTo(object parameter)
    {
        App.Helper.Showloading = Visibility.Visible;

        try
        {
            // Both requests start before either is awaited, so they run at the same time.
            var periodTask = Helpers.EndPoints.PeriodGetLastOpened(App.Config.Langauge, App.User.Id);
            var boardsTask = Helpers.EndPoints.BoardGetByUserId(App.Config.Langauge, App.User.Id);
            Period = await periodTask;
            // A null board list becomes empty, so the category and tile code below never sees
            // null.
            Source = await boardsTask ?? new List<Api.Models.BoardModel>();
            HandleVisibility();
            Categories.Clear();
            // Guid.Empty marks the "All" entry; CategoryBtn treats that id as "no filter".
            Categories.Add(new Api.Models.CategoryModel() { Id = Guid.Empty, Title = Properties.Resources.All });
            // Blank categories are skipped and duplicates removed with case-sensitive string
            // equality. Each real category gets a fresh Guid, so filtering matches on Title, not
            // Id.
            Source.Select(x => x.Category).Where(x => !string.IsNullOrWhiteSpace(x)).Distinct().ToList().ForEach(x => Categories.Add(new Api.Models.CategoryModel() { Id = Guid.NewGuid(), Title = x }));
            CategoryBtn(Categories.First());
        }
        catch (Exception ex)
        {
            App.LogException("BoardLoad", ex);
            App.ShowMessage(App.ConnectionFailedMessage);
        }
        finally { App.Helper.Showloading = Visibility.Hidden; }
    }

    public void OnNavigatedFrom()
    {
    }

    private ICommand categoryClickCommand;
    public ICommand CategoryClickCommand => categoryClickCommand ?? (categoryClickCommand = new RelayCommand<Api.Models.CategoryModel>((o) => CategoryBtn(o)));
    private void CategoryBtn(Api.Models.CategoryModel category)
    {
        Boards.Clear();
        Source.Where(x => category.Id == Guid.Empty || x.Category == category.Title).ToList().ForEach(x =>
         {
             Boards.Add(new BoardTile
             {
                 Board = x,
                 Title = string.Join(" + ", Source.Where(a => a.LastOrderId is not null && a.LastOrderId == x.LastOrderId).Select(a => a.Title).ToArray()).CheckNullable() ?? x.Title,
                 Background = x.LastOrderId is null ? Color.White.Name : Color.Red.Name,
                 Foreground = x.LastOrderId is null ? Color.Black.Name : Color.White.Name,
             });
         });
    }

    private ICommand openPeriodClickCommand;
    public ICommand OpenPeriodClickCommand => openPeriodClickCommand ?? (openPeriodClickCommand = new AsyncRelayCommand((o) => OpenPeriodBtn()));
    private async Task OpenPeriodBtn()
    {
        App.Helper.Showloading = Visibility.Visible;

        try
        {
            var response = await Helpers.EndPoints.PeriodOpen(App.Config.Langauge, App.User.Id);
            // Period and buttons change only when Success is 1; a null response or other value
            // leaves them as they were.
            if (response?.Success == 1)
            {
                Period = Helpers.Json.ToObject<Api.Models.PeriodModel>(response.Data);
                HandleVisibility();
            }
        }
        catch (Exception ex)
        {
            App.LogException("PeriodOpen", ex);
            App.ShowMessage(App.ConnectionFailedMessage);
        }
        finally { App.Helper.Showloading = Visibility.Hidden; }
    }

    private ICommand closePeriodClickCommand;
    public ICommand ClosePeriodClickCommand => closePeriodClickCommand ?? (closePeriodClickCommand = new AsyncRelayCommand((o) => ClosePeriodBtn()));
    private async Task ClosePeriodBtn()
    {
        App.Helper.Showloading = Visibility.Visible;

        try
        {
            var response = await Helpers.EndPoints.PeriodClose(App.Config.Langauge, App.User.Id);
            if (response?.Success == 1)
            {
                // Period is replaced with the server's reply, which HandleVisibility then reads to
                // switch the buttons.
                Period = Helpers.Json.ToObject<Api.Models.PeriodModel>(response.Data);
                HandleVisibility();
            }
        }
        catch (Exception ex)
        {
            App.LogException("PeriodClose", ex);
            App.ShowMessage(App.ConnectionFailedMessage);
        }
        finally { App.Helper.Showloading = Visibility.Hidden; }
    }

}
