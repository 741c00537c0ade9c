/*
 * Picks the hamburger menu item template by item type. Glyph items get GlyphDataTemplate, image
 * items get ImageDataTemplate, and anything else falls back to the base selector. Both templates
 * are set from outside through the properties.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace POS.TemplateSelectors
{
    public class MenuItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GlyphDataTemplate { get; set; }
        public DataTemplate ImageDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is HamburgerMenuGlyphItem)
            {
                return GlyphDataTemplate;
            }

            if (item is HamburgerMenuImageItem)
            {
                return ImageDataTemplate;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
