// Stand-in for MahApps.Metro's HamburgerMenuGlyphItem: a menu entry with a font glyph.
namespace MahApps.Metro.Controls;

public class HamburgerMenuGlyphItem : HamburgerMenuItem
{
    public string Glyph { get; set; }
}
