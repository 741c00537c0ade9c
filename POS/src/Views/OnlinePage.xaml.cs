/*
 * Page whose bindings resolve against the OnlineViewModel supplied by the container.
 */
using System.Windows.Controls;


namespace POS.Views;
public partial class OnlinePage : Page
{
    public OnlinePage(ViewModels.OnlineViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
