// Stand-in for the POS back-end's printing: writes a one-page PDF under files/ and answers the
// PrintResponseModel row that tells the POS which printer prints it.
using Api.Models;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace PosServer;

public class Printing
{
    private readonly ServerSettings settings;

    public Printing(ServerSettings settings)
    {
        this.settings = settings;
        Directory.CreateDirectory(Folder);
    }

    public string Folder { get; } = Path.Combine(AppContext.BaseDirectory, "files");

    public PrintResponseModel Print(PrinterModel printer, int copies, bool cashDrawer, IReadOnlyList<string> lines)
    {
        string name = $"{DateTime.Now:yyyyMMddHHmmss}-{Guid.NewGuid():N}.pdf";
        var document = new PdfDocument();
        PdfPage page = document.AddPage();
        page.Width = XUnit.FromMillimeter(80);
        page.Height = XUnit.FromPoint(28 + 14 * lines.Count);
        using (XGraphics graphics = XGraphics.FromPdfPage(page))
        {
            var font = new XFont("Arial", 9);
            for (int i = 0; i < lines.Count; i++)
                graphics.DrawString(lines[i], font, XBrushes.Black, new XPoint(8, 20 + 14 * i));
        }
        document.Save(Path.Combine(Folder, name));
        return new PrintResponseModel
        {
            Printer = printer,
            FileUrl = $"{settings.Url.TrimEnd('/')}/files/{name}",
            Copies = copies,
            CashDrawer = cashDrawer
        };
    }
}
