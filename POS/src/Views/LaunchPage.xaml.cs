/*
 * Page whose bindings resolve against the LaunchViewModel supplied by the container.
 */
using System.Windows.Controls;


namespace POS.Views;
public partial class LaunchPage : Page
{
    public LaunchPage(ViewModels.LaunchViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
