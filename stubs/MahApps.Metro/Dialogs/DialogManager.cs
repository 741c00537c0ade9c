// Stand-in for MahApps.Metro's DialogManager: shows messages in a modal WPF message box.
using System.Windows;
using MahApps.Metro.Controls;

namespace MahApps.Metro.Controls.Dialogs;

public static class DialogManager
{
    /// <summary>
    /// Shows the message owned by the window (unowned when the window is null) and completes when
    /// the box is closed.
    /// </summary>
    public static Task ShowMessageAsync(MetroWindow window, string title, string message, MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
    {
        if (window == null)
            MessageBox.Show(message, title, MessageBoxButton.OK);
        else
            MessageBox.Show(window, message, title, MessageBoxButton.OK);
        return Task.CompletedTask;
    }
}
