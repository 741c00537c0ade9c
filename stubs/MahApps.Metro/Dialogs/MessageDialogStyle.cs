// Stand-in for MahApps.Metro's MessageDialogStyle: the one style the POS uses, an OK button.
namespace MahApps.Metro.Controls.Dialogs;

public enum MessageDialogStyle
{
    Affirmative
}
