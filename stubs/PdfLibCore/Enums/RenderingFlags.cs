// Stand-in for PdfLibCore's RenderingFlags.
namespace PdfLibCore.Enums;

public enum RenderingFlags
{
    None,
    /// <summary>Text is rendered for LCD screens.</summary>
    LcdText
}
