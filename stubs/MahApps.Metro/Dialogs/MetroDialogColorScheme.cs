// Stand-in for MahApps.Metro's MetroDialogColorScheme.
namespace MahApps.Metro.Controls.Dialogs;

public enum MetroDialogColorScheme
{
    Theme
}
