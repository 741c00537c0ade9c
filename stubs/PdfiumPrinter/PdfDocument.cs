// Stand-in for PdfiumPrinter's PdfDocument: a PDF loaded into memory with its page sizes.
using System.Drawing;
using Docnet.Core;
using Docnet.Core.Models;

namespace PdfiumPrinter;

public sealed class PdfDocument : IDisposable
{
    private PdfDocument(byte[] bytes)
    {
        Bytes = bytes;
        using var reader = DocLib.Instance.GetDocReader(bytes, new PageDimensions(1.0));
        for (int i = 0; i < reader.GetPageCount(); i++)
        {
            using var page = reader.GetPageReader(i);
            PageSizes.Add(new SizeF(page.GetPageWidth(), page.GetPageHeight()));
        }
    }

    internal byte[] Bytes { get; }

    /// <summary>
    /// Each page's size in points (1/72 inch).
    /// </summary>
    public List<SizeF> PageSizes { get; } = new();

    /// <summary>
    /// Nothing native stays open here: the reader is closed once the page sizes are read.
    /// </summary>
    public void Dispose()
    {
    }

    public static PdfDocument Load(Stream stream)
    {
        using var memory = new MemoryStream();
        stream.CopyTo(memory);
        return new PdfDocument(memory.ToArray());
    }
}
