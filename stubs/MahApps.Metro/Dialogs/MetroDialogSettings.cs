// Stand-in for MahApps.Metro's MetroDialogSettings; the message box has a single look.
namespace MahApps.Metro.Controls.Dialogs;

public class MetroDialogSettings
{
    public MetroDialogColorScheme ColorScheme { get; set; }

    public bool AnimateShow { get; set; }
}
