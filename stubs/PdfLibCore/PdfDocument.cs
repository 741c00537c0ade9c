// Stand-in for PdfLibCore's PdfDocument: a PDF held in memory whose pages Docnet.Core renders.
namespace PdfLibCore;

public sealed class PdfDocument : IDisposable
{
    public PdfDocument(byte[] bytes)
    {
        Bytes = bytes;
        using var reader = Docnet.Core.DocLib.Instance.GetDocReader(bytes, new Docnet.Core.Models.PageDimensions(1.0));
        Pages = Enumerable.Range(0, reader.GetPageCount()).Select(i => new PdfPage(this, i)).ToList();
    }

    internal byte[] Bytes { get; }

    public IReadOnlyList<PdfPage> Pages { get; }

    public void Dispose()
    {
    }
}
