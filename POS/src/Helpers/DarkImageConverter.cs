/*
 * Turns a bound image path or URI into a BitmapImage for WPF bindings, and falls back to the blue
 * logo resource when the value is blank or cannot be loaded. The class can be used in XAML as its
 * own markup extension.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Markup;

namespace POS.Helpers
{
    public class DarkImageConverter : MarkupExtension, IValueConverter
    {
        private static DarkImageConverter? _instance;

        public string DefaultImage { get; set; } = "pack://application:,,,/POS;component/Assets/B-logo-blue.jpeg";
        /// <summary>
        /// The first object created from markup is stored, and every later markup use gets that
        /// same object, so the first DefaultImage is the one applied.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
            => _instance ??= this; // Singleton ensures only one instance
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // A null value, or text such as "" or "   ", goes straight to the default image.
                if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                {
                    return new BitmapImage(new Uri(DefaultImage, UriKind.RelativeOrAbsolute));
                }
                return new BitmapImage(new Uri(value.ToString()!, UriKind.RelativeOrAbsolute));
            }
            catch
            {
                // Any failure while building the Uri or the BitmapImage also yields the default
                // image instead of an error.
                return new BitmapImage(new Uri(DefaultImage, UriKind.RelativeOrAbsolute));
            }
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
