/*
 * Page whose bindings resolve against the OrderViewModel injected by the container.
 */
using System.Windows.Controls;


namespace POS.Views;
public partial class OrderPage : Page
{
    public OrderPage(ViewModels.OrderViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
