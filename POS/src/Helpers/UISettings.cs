/*
 * Defines the ShowImage attached property, a bool that defaults to true, which can be set on any
 * WPF element, along with the static Get and Set accessors that XAML uses.
 */
using System.Windows;

namespace POS.Helpers
{
    public static class UISettings
    {
        public static readonly DependencyProperty ShowImageProperty = DependencyProperty.RegisterAttached("ShowImage", typeof(bool), typeof(UISettings), new PropertyMetadata(true));
        public static void SetShowImage(DependencyObject element, bool value) => element.SetValue(ShowImageProperty, value);
        public static bool GetShowImage(DependencyObject element) => (bool)element.GetValue(ShowImageProperty);
    }
    
}
