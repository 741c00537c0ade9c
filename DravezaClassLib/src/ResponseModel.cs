/*
 * Plain response envelope: numeric success, error list, message, data and files.
 */
namespace Draveza.ClassLib
{

    public class ResponseModel
    {
        public int Success { get; set; }
        public List<string> Errors { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
        public object Files { get; set; }
    }
}
