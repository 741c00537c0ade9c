// Stand-in for PdfLibCore's PageOrientations: pages render upright.
namespace PdfLibCore.Enums;

public enum PageOrientations
{
    Normal
}
