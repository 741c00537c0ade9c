/*
 * Helpers for WPF Frame: one reads the current page's DataContext, returning null for non-element
 * content, and the other empties the back stack.
 */
using System.Windows.Controls;


namespace System.Windows.Controls
{
    public static class FrameExtensions
    {
        public static object GetDataContext(this Frame frame)
        {
            if (frame.Content is FrameworkElement element)
                return element.DataContext;

            return null;
        }

        /// <summary>
        /// Afterwards CanGoBack is false, so back navigation cannot return to earlier pages.
        /// </summary>
        public static void CleanNavigation(this Frame frame)
        {
            // Remove all items from back stack
            while (frame.CanGoBack)
            {
                frame.RemoveBackEntry();
            }
        }
    }

}
