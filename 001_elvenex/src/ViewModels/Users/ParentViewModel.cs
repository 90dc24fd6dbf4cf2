/*
 * JSON shape for a parent with an id, names and an image path. FullName is Fname, a space and
 * Lname, so a null Fname with Lname "Lee" gives " Lee".
 */
using Newtonsoft.Json;

namespace elvenex.ViewModels.Users
{
    public class ParentViewModel
    {
        [JsonProperty("ID")]
        public int ID { get; set; }
        [JsonProperty("Fname")]
        public string Fname { get; set; }
        [JsonProperty("Lname")]
        public string Lname { get; set; }

        [JsonProperty("FullName")]
        public string FullName
        {
            get
            {
                return Fname + " " + Lname;
            }
        }
        [JsonProperty("ImagePath")]
        public string ImagePath { get; set; }

    }
}
