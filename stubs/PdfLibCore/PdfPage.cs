// Stand-in for PdfLibCore's PdfPage: the page's size in points and its rendering onto a bitmap.
using Docnet.Core;
using Docnet.Core.Converters;
using Docnet.Core.Models;
using PdfLibCore.Enums;

namespace PdfLibCore;

public sealed class PdfPage
{
    private readonly PdfDocument document;
    private readonly int index;

    internal PdfPage(PdfDocument document, int index)
    {
        this.document = document;
        this.index = index;
        using var reader = DocLib.Instance.GetDocReader(document.Bytes, new PageDimensions(1.0));
        using var page = reader.GetPageReader(index);
        Size = (page.GetPageWidth(), page.GetPageHeight());
    }

    /// <summary>
    /// Width and height in points (1/72 inch).
    /// </summary>
    public (double, double) Size { get; }

    /// <summary>
    /// Draws the page on white over the whole bitmap.
    /// </summary>
    public void Render(PdfiumBitmap bitmap, PageOrientations orientation, RenderingFlags flags)
    {
        using var reader = DocLib.Instance.GetDocReader(document.Bytes, new PageDimensions(bitmap.Width / Size.Item1));
        using var page = reader.GetPageReader(index);
        byte[] bgra = page.GetImage(new NaiveTransparencyRemover(255, 255, 255), flags == RenderingFlags.LcdText ? RenderFlags.OptimizeTextForLcd : 0);
        bitmap.Fill(bgra, page.GetPageWidth(), page.GetPageHeight());
    }
}
