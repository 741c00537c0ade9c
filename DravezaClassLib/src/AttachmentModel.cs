/*
 * Plain data holders for an attachment link, a file's raw bytes and name, a distance-matrix result
 * paired with its target, and the deserialized distance-matrix reply.
 */
namespace Draveza.ClassLib;

public class AttachmentModel
{
    public string? Url { get; set; }
    public string? Name { get; set; }
}

public class BytesFile
{

    public byte[]? Bytes { get; set; }

    public string? FileName { get; set; }
}
public class DistanceMatrixModel
{
    /// <summary>
    /// LocationModel Or TownModel
    /// </summary>
    public object? Target { get; set; }
    public MatrixRowElement? MapInfo { get; set; }
}

public class DistanceMatrixResponse
{
    /// <summary>
    /// The names keep the reply's underscores so that Newtonsoft's case-insensitive name matching
    /// binds the JSON fields to them.
    /// </summary>
    public string[]? Destination_addresses { get; set; }
    public string[]? Origin_addresses { get; set; }
    public MatrixRow[]? Rows { get; set; }
    public string? Status { get; set; }
}
