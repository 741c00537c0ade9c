// Stand-in for MahApps.Metro's SplitViewDisplayMode: the two modes the POS sets.
namespace MahApps.Metro.Controls;

public enum SplitViewDisplayMode
{
    /// <summary>The menu list shows only while the pane is open.</summary>
    Inline,
    /// <summary>The menu list always shows.</summary>
    CompactInline
}
