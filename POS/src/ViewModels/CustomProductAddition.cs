/*
 * Pairs a product addition with an editable quantity that raises change notifications, so bound
 * views refresh when it changes.
 */
using Api.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace POS.ViewModels;

public class CustomProductAddition : ObservableObject
{
    public ProductAdditionModel ProductAddition { get; set; }

    private decimal qty { get; set; }

    public decimal Qty
    {
        get => qty;
        set
        {
            qty = value;
            OnPropertyChanged(nameof(Qty));
        }
    }
}
