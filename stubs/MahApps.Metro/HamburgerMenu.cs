// Stand-in for MahApps.Metro's HamburgerMenu: a list of menu items beside the content, with a
// button that opens and closes the pane. Its look is the default template in Themes/Generic.xaml.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MahApps.Metro.Controls;

[TemplatePart(Name = "PART_Items", Type = typeof(ListBox))]
public class HamburgerMenu : ContentControl
{
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(HamburgerMenu));
    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(HamburgerMenu),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    public static readonly DependencyProperty ItemTemplateSelectorProperty = DependencyProperty.Register(nameof(ItemTemplateSelector), typeof(DataTemplateSelector), typeof(HamburgerMenu));
    public static readonly DependencyProperty ItemCommandProperty = DependencyProperty.Register(nameof(ItemCommand), typeof(ICommand), typeof(HamburgerMenu));
    public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(nameof(DisplayMode), typeof(SplitViewDisplayMode), typeof(HamburgerMenu),
        new PropertyMetadata(SplitViewDisplayMode.Inline, (d, e) => ((HamburgerMenu)d).UpdatePane()));
    public static readonly DependencyProperty IsPaneOpenProperty = DependencyProperty.Register(nameof(IsPaneOpen), typeof(bool), typeof(HamburgerMenu),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((HamburgerMenu)d).UpdatePane()));

    private ListBox items;

    static HamburgerMenu()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(HamburgerMenu), new FrameworkPropertyMetadata(typeof(HamburgerMenu)));
    }

    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public DataTemplateSelector ItemTemplateSelector { get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); set => SetValue(ItemTemplateSelectorProperty, value); }
    public ICommand ItemCommand { get => (ICommand)GetValue(ItemCommandProperty); set => SetValue(ItemCommandProperty, value); }
    public SplitViewDisplayMode DisplayMode { get => (SplitViewDisplayMode)GetValue(DisplayModeProperty); set => SetValue(DisplayModeProperty, value); }
    public bool IsPaneOpen { get => (bool)GetValue(IsPaneOpenProperty); set => SetValue(IsPaneOpenProperty, value); }

    public override void OnApplyTemplate()
    {
        if (items != null) items.PreviewMouseLeftButtonUp -= OnItemClick;
        base.OnApplyTemplate();
        items = GetTemplateChild("PART_Items") as ListBox;
        if (items != null) items.PreviewMouseLeftButtonUp += OnItemClick;
        UpdatePane();
    }

    /// <summary>
    /// Every click on an enabled item selects it, then runs ItemCommand with the item.
    /// </summary>
    private void OnItemClick(object sender, MouseButtonEventArgs e)
    {
        if (ItemsControl.ContainerFromElement(items, e.OriginalSource as DependencyObject) is not ListBoxItem container || !container.IsEnabled) return;
        object item = items.ItemContainerGenerator.ItemFromContainer(container);
        SelectedItem = item;
        if (ItemCommand?.CanExecute(item) == true) ItemCommand.Execute(item);
    }

    private void UpdatePane()
    {
        // In CompactInline the full list stays visible even with the pane closed, unlike MahApps,
        // which narrows the pane to its compact width there.
        if (items != null)
            items.Visibility = DisplayMode == SplitViewDisplayMode.CompactInline || IsPaneOpen ? Visibility.Visible : Visibility.Collapsed;
    }
}
