using System.Windows.Controls;


namespace POS.Views;
public partial class SummaryPage : Page
{
    /// <summary>
    /// Page whose bindings resolve against the SummaryViewModel supplied by the container.
    /// </summary>
    public SummaryPage(ViewModels.SummaryViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
