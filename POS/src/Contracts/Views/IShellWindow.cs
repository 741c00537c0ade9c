/*
 * Contract for the main window: exposes its navigation Frame and shows or closes it.
 */
using System.Windows.Controls;

using MahApps.Metro.Controls;

namespace POS.Contracts.Views;

public interface IShellWindow
{
    Frame GetNavigationFrame();

    void ShowWindow();

    void CloseWindow();
}
