/*
 * Plain property bag for an operation result: a Code, type, title, message, error and exception
 * texts, and an untyped result payload.
 */
namespace elvenex.ViewModels
{
    public  class ResultModel
    {
        public Code code { get; set; }
        public string type { get; set; }
        public string title { get; set; }
        public string message { get; set; }
        public string error { get; set; }
        public string exception { get; set; }
        public object result { get; set; }
    }
}
