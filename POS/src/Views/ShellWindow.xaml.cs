/*
 * Main window hosting the navigation frame. It forwards its Loaded and Unloaded events to the view
 * model's commands and exposes the frame for navigation. It always opens maximized.
 */
using System.Windows;
using System.Windows.Controls;

using MahApps.Metro.Controls;

using POS.Contracts.Views;
using POS.ViewModels;

namespace POS.Views;

// To learn more about WPF, go to https://docs.microsoft.com/dotnet/desktop/wpf/.
public partial class ShellWindow : MetroWindow, IShellWindow
{
    public ShellWindow(ShellViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
        // The commands run with a null parameter, so the view model's load and unload logic must
        // not depend on one.
        Loaded += (sender, e) => viewModel.LoadedCommand.Execute(null);
        Unloaded += (sender, e) => viewModel.UnloadedCommand.Execute(null);
    }

    public Frame GetNavigationFrame()
        => shellFrame;

    public void ShowWindow()
    {
        Show();

        // Show can restore the saved or default state, so maximizing afterwards ensures the window
        // fills the screen.
        if (WindowState != WindowState.Maximized)
            WindowState = WindowState.Maximized; // Force It
    }

    public void CloseWindow() 
        => Close();
}
