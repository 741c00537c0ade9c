// Stand-in for MahApps.Metro's HamburgerMenuImageItem: a menu entry shown with the image template.
namespace MahApps.Metro.Controls;

public class HamburgerMenuImageItem : HamburgerMenuItem
{
}
