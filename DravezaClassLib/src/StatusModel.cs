/*
 * Plain result shape with a numeric state, a URL and a message.
 */
namespace Draveza.ClassLib
{
    public class StatusModel
    {
        public int State { get; set; }
        public string Url { get; set; }
        public string Message { get; set; }
    }
}
