/*
 * Page whose bindings resolve against the BoardViewModel injected by the container.
 */
using System.Windows.Controls;


namespace POS.Views;
public partial class BoardPage : Page
{
    public BoardPage(ViewModels.BoardViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
