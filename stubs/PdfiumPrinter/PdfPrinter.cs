// Stand-in for PdfiumPrinter's PdfPrinter: prints the first page of a PDF on a named Windows
// printer, rendered with Docnet.Core and drawn to fill the page.
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Converters;
using Docnet.Core.Models;

namespace PdfiumPrinter;

public class PdfPrinter
{
    private readonly string printerName;

    public PdfPrinter(string printerName)
    {
        this.printerName = printerName;
    }

    /// <summary>
    /// The caller sets PaperSize before printing.
    /// </summary>
    public PageSettings PageSettings { get; } = new();

    public void Print(PdfDocument document, int copies)
    {
        using var printDocument = new PrintDocument();
        printDocument.PrinterSettings.PrinterName = printerName;
        printDocument.PrinterSettings.Copies = (short)copies;
        printDocument.DefaultPageSettings.PaperSize = PageSettings.PaperSize;
        printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
        printDocument.PrintPage += (sender, e) =>
        {
            using Bitmap page = RenderFirstPage(document, e.PageSettings.PrinterResolution.X > 0 ? e.PageSettings.PrinterResolution.X : 203);
            e.Graphics.DrawImage(page, e.PageBounds);
            // Only the first page prints, since no further page is requested, whereas
            // PdfiumPrinter prints every page of the document.
            e.HasMorePages = false;
        };
        printDocument.Print();
    }

    private static Bitmap RenderFirstPage(PdfDocument document, int dpi)
    {
        using var reader = DocLib.Instance.GetDocReader(document.Bytes, new PageDimensions(dpi / 72.0));
        using var page = reader.GetPageReader(0);
        byte[] bgra = page.GetImage(new NaiveTransparencyRemover(255, 255, 255), RenderFlags.RenderForPrinting);
        var bitmap = new Bitmap(page.GetPageWidth(), page.GetPageHeight(), PixelFormat.Format32bppArgb);
        BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        for (int y = 0; y < bitmap.Height; y++)
            Marshal.Copy(bgra, y * bitmap.Width * 4, data.Scan0 + y * data.Stride, bitmap.Width * 4);
        bitmap.UnlockBits(data);
        return bitmap;
    }
}
