/*
 * Request shape that pairs one string parameter with a list of files.
 */
namespace Draveza.ClassLib
{
    public class PostFilesModel
    {
        public string Parameter { get; set; }
        public List<BytesFile> Files { get; set; }
    }
}
