/*
 * Loads the period summary from the server when its page opens and turns the payment and order
 * totals into two lists of chart slices. Each slice carries a raw value and its share of the
 * matching total as a percentage, and slices with nothing in them are dropped. The shared loading
 * overlay stays up for each request. Failures are logged and reported as a connection failure. A
 * print command repeats the summary request with its last argument set to true and ignores the
 * result.
 */
using Api.Models.HomeSummary;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Draveza.ClassLib;
using POS.Contracts.ViewModels;
using POS.Helpers;
using POS.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace POS.ViewModels
{
    public class SummaryViewModel : ObservableObject, INavigationAware
    {
        #region Prpperty

        /// <summary>
        /// These collections are get-only and filled by adding items, so bindings to them see each
        /// new slice.
        /// </summary>
        public ObservableCollection<Chart> Chart1 { get; } = new ObservableCollection<Chart>();
        public ObservableCollection<Chart> Chart2 { get; } = new ObservableCollection<Chart>();

        private HomeSummaryModel homeSummary { get; set; }
        public HomeSummaryModel HomeSummary
        {
            get { return homeSummary; }
            // Raises change notification so the bound summary figures refresh when the fetch
            // completes.
            set { homeSummary = value; OnPropertyChanged(nameof(HomeSummary)); }
        }
        #endregion

        #region Loaded
        /// <summary>
        /// Loads the summary and fills both charts, keeping the loading overlay up until the charts
        /// are filled or the request has failed.
        /// </summary>
        public async void OnNavigatedTo(object parameter)
        {
            //show loading
            App.Helper.Showloading = Visibility.Visible;
            //HomeSummary
            try { HomeSummary = await EndPoints.GetHomeSummary(App.Config.Langauge, App.User.Id, false); }
            catch (Exception ex)
            {
                // The exception is logged and the user told instead of rethrowing; the null check
                // below then ends the load.
                App.LogException("SummaryLoad", ex);
                App.ShowMessage(App.ConnectionFailedMessage);
            }
            // A failed or refused request leaves no summary; a refusal has already shown the
            // server's message.
            if (HomeSummary == null)
            {
                App.Helper.Showloading = Visibility.Hidden;
                return;
            }

            //Chart1
            new System.Collections.Generic.List<Chart>() {
                // Percentage is the part's share of Total times 100; for example, Cash 150 out of
                // a 600 total gives 0.25 × 100 = 25. What SafeDivision returns for a zero total
                // sets the value when nothing was paid. Only slices with a value above zero are
                // added, so an unused payment type leaves no empty slice.
                new() { Name = Resources.Cash, Value = HomeSummary.TotalPayment.Cash, Percentage = Extensions.SafeDivision(HomeSummary.TotalPayment.Cash, HomeSummary.TotalPayment.Total) * 100 },
                new() { Name = Resources.Visa, Value = HomeSummary.TotalPayment.Visa, Percentage = Extensions.SafeDivision(HomeSummary.TotalPayment.Visa, HomeSummary.TotalPayment.Total) * 100 },
                new() { Name = Resources.Points, Value = HomeSummary.TotalPayment.Point, Percentage = Extensions.SafeDivision(HomeSummary.TotalPayment.Point, HomeSummary.TotalPayment.Total) * 100 },
                new() { Name = Resources.Wallet, Value = HomeSummary.TotalPayment.Wallet, Percentage = Extensions.SafeDivision(HomeSummary.TotalPayment.Wallet, HomeSummary.TotalPayment.Total) * 100 }
            }.Where(x => x.Value > 0).ToList().ForEach(x => { Chart1.Add(x); });

            //chart2
            new System.Collections.Generic.List<Chart>() {
                // Same scheme over order totals by order type; for example, 3 delivery orders out
                // of 12 give 25.
                new() { Name = Resources.Hall, Value = HomeSummary.TotalOrder.Hall, Percentage = Extensions.SafeDivision(HomeSummary.TotalOrder.Hall, HomeSummary.TotalOrder.Total) * 100 },
                new() { Name = Resources.Delivery, Value = HomeSummary.TotalOrder.Delivery, Percentage = Extensions.SafeDivision(HomeSummary.TotalOrder.Delivery, HomeSummary.TotalOrder.Total) * 100 },
                new() { Name = Resources.Takaway, Value = HomeSummary.TotalOrder.Takaway, Percentage = Extensions.SafeDivision(HomeSummary.TotalOrder.Takaway, HomeSummary.TotalOrder.Total) * 100 },
                new() { Name = Resources.Outer, Value = HomeSummary.TotalOrder.Outer, Percentage = Extensions.SafeDivision(HomeSummary.TotalOrder.Outer, HomeSummary.TotalOrder.Total) * 100 },
                new() { Name = Resources.Inner, Value = HomeSummary.TotalOrder.Inner, Percentage = Extensions.SafeDivision(HomeSummary.TotalOrder.Inner, HomeSummary.TotalOrder.Total) * 100 },
                new() { Name = Resources.Comming, Value = HomeSummary.TotalOrder.Comming, Percentage = Extensions.SafeDivision(HomeSummary.TotalOrder.Comming, HomeSummary.TotalOrder.Total) * 100 }
            }.Where(x => x.Value > 0).ToList().ForEach(x => { Chart2.Add(x); });

            //hide loading
            App.Helper.Showloading = Visibility.Hidden;
        }

        public void OnNavigatedFrom()
        {
        }
        #endregion

        #region Print
        /// <summary>
        /// A new command is built each time this property is read.
        /// </summary>
        public ICommand PrintClickCommand => new AsyncRelayCommand(async o => await PrintBtn());
        async Task PrintBtn()
        {
            App.Helper.Showloading = Visibility.Visible;
            // The response is not used here.
            try { await EndPoints.GetHomeSummary(App.Config.Langauge, App.User.Id, true); }
            catch (Exception ex)
            {
                App.LogException("SummaryPrint", ex);
                App.ShowMessage(App.ConnectionFailedMessage);
            }
            finally { App.Helper.Showloading = Visibility.Hidden; }
        }
        #endregion
    }
    /// <summary>
    /// One chart slice: a label, the raw amount or count, and its percentage of the total, scaled
    /// so that 25 means a quarter.
    /// </summary>
    public class Chart
    {
        public string Name { get; set; }
        public decimal Value { get; set; }
        public decimal Percentage { get; set; }
    }
}
