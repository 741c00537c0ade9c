/*
 * Turns a bound image path or URI into a BitmapImage, with the white logo resource as the fallback
 * for blank or unloadable values. It can be used in XAML as its own markup extension.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Markup;

namespace POS.Helpers
{
    public class LightImageConverter : MarkupExtension, IValueConverter
    {
        private static LightImageConverter? _instance;
        public string DefaultImage { get; set; } = "pack://application:,,,/POS;component/Assets/B-logo-white.png";

        /// <summary>
        /// Later markup uses get back the first stored object, so only that object's DefaultImage
        /// takes effect.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
            => _instance ??= this; // Singleton ensures only one instance

        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                // A null, empty or whitespace-only value skips the URI attempt and shows the
                // default.
                if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                {
                    return new BitmapImage(new Uri(DefaultImage, UriKind.RelativeOrAbsolute));
                }
                return new BitmapImage(new Uri(value.ToString()!, UriKind.RelativeOrAbsolute));
            }
            catch
            {
                // A malformed path or a load error ends here, so the binding still gets an image.
                return new BitmapImage(new Uri(DefaultImage, UriKind.RelativeOrAbsolute));
            }
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The converter works in one direction only, because an image is never mapped back to
            // a path.
            throw new NotSupportedException();
        }
    }
}
