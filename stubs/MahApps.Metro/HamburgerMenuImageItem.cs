// Stand-in for MahApps.Metro's HamburgerMenuImageItem: a menu entry with an image.
using System.Windows.Media;

namespace MahApps.Metro.Controls;

public class HamburgerMenuImageItem : HamburgerMenuItem
{
    public ImageSource Thumbnail { get; set; }
}
