/*
 * Holds one order and whether its confirm control should show.
 */
using Api.Models;
using System.Windows;

namespace POS.ViewModels;

public class OnlineModel
{
    public OrderModel? Order { get; set; }

    public Visibility ShowConfirm { get; set; }
}
