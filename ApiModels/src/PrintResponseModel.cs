namespace Api.Models
{
    /// <summary>
    /// One file the server asks to print: the printer, where to download the PDF, how many copies,
    /// and whether the cash drawer opens.
    /// </summary>
    public class PrintResponseModel
    {
        public PrinterModel Printer { get; set; } = null!;

        public string FileUrl { get; set; } = null!;

        public int Copies { get; set; }

        public bool CashDrawer { get; set; }
    }
}
