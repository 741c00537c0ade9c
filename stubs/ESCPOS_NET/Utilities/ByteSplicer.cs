// Stand-in for ESCPOS_NET's ByteSplicer.
namespace ESCPOS_NET.Utilities;

public static class ByteSplicer
{
    /// <summary>
    /// The arrays joined in order; no arrays give an empty one.
    /// </summary>
    public static byte[] Combine(params byte[][] arrays) => arrays.SelectMany(a => a).ToArray();
}
