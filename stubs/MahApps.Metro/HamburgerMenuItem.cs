// Stand-in for MahApps.Metro's HamburgerMenuItem: a plain menu entry.
namespace MahApps.Metro.Controls;

public class HamburgerMenuItem
{
    public string Label { get; set; }

    public Type TargetPageType { get; set; }

    public object CommandParameter { get; set; }

    /// <summary>A disabled item shows greyed and cannot be clicked.</summary>
    public bool IsEnabled { get; set; } = true;
}
