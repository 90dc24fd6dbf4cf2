/*
 * Holds an attached file's name and location.
 */
namespace elvenex.Models
{
    public class Files
    {
        public Files()
        {
            AddHostAddress = true;
        }
        public string FileName { get; set; }
        private string _FileLocation;
        public string FileLocation {
            get
            {
                return _FileLocation;
            }
            set {_FileLocation=value; }
        }
        /// <summary>
        /// The JsonIgnore attribute excludes this from JSON, so Newtonsoft serialization neither
        /// writes nor reads it. Every new instance starts with it set to true.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool AddHostAddress { get; set; }


    }
}
