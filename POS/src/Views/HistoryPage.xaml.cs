/*
 * Page whose bindings resolve against the HistoryViewModel supplied by the container.
 */
using System.Windows.Controls;


namespace POS.Views;
public partial class HistoryPage : Page
{
    public HistoryPage(ViewModels.HistoryViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
