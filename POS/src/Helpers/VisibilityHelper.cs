/*
 * Observable view state covering whether the pane is open, the split view display mode, the flow
 * direction with a matching rotation angle, and a loading indicator that dims content. Every
 * setter raises PropertyChanged for bindings. Some setters also assign other properties, so a
 * single assignment can notify several properties.
 */
using System.Windows;

using CommunityToolkit.Mvvm.ComponentModel;

using MahApps.Metro.Controls;

namespace POS.Helpers;

public class VisibilityHelper : ObservableObject
{
    private SplitViewDisplayMode displayMode { get; set; } = SplitViewDisplayMode.Inline;
    private bool isPaneOpen;
    private FlowDirection flowDirection { get; set; }
    public FlowDirection FlowDirection
    {
        get => flowDirection;
        set
        {
            flowDirection = value;
            // Angle changes before FlowDirection notifies, so both update together: LeftToRight
            // gives 0, and any other direction gives 180.
            Angle = flowDirection == FlowDirection.LeftToRight ? 0 : 180;
            OnPropertyChanged(nameof(FlowDirection));
        }
    }
    public bool IsPaneOpen
    {
        get => isPaneOpen;
        set
        {
            isPaneOpen = value;
            OnPropertyChanged(nameof(IsPaneOpen));
        }
    }
    public SplitViewDisplayMode DisplayMode
    {
        get => displayMode;
        set
        {
            displayMode = value;
            // Switching to any mode other than CompactInline closes the pane, while switching to
            // CompactInline keeps its current state. Assigning IsPaneOpen here raises that
            // property's own notification.
            IsPaneOpen = displayMode == SplitViewDisplayMode.CompactInline && IsPaneOpen;
            OnPropertyChanged(nameof(DisplayMode));
        }
    }
    private Visibility showloading = Visibility.Hidden;
    private double opacity = 1;
    public Visibility Showloading
    {
        get => showloading;
        set
        {
            // Assigning the current value does nothing, so neither Opacity nor any notification
            // changes.
            if (value != showloading)
            {
                showloading = value;
                // Dims content to 0.75 while loading shows; any other value, Hidden or Collapsed,
                // restores full opacity.
                Opacity = showloading == Visibility.Visible ? .75 : 1;
                OnPropertyChanged(nameof(Showloading));
            }
        }
    }
    public double Opacity
    {
        get => opacity; set
        {
            opacity = value;
            OnPropertyChanged(nameof(Opacity));
        }
    }
    private double angle;
    public double Angle
    {
        get => angle; set
        {
            angle = value;
            OnPropertyChanged(nameof(Angle));
        }
    }
}
