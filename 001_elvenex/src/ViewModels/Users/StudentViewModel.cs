/*
 * JSON shape for a student with an id, three name parts, an image path and a computed full name.
 */
using Newtonsoft.Json;

namespace elvenex.ViewModels.Users
{
    public class StudentViewModel
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("FirstName")]
        public string FirstName { get; set; }
        [JsonProperty("FatherName")]
        public string FatherName { get; set; }
        [JsonProperty("LastName")]
        public string LastName { get; set; }
        [JsonProperty("ImagePath")]
        public string ImagePath { get; set; }
        [JsonProperty("FullName")]
        public string FullName
        {
            get
            {
                // Joins the three parts with single spaces, so "Sam", "Paul" and "Roe" give "Sam
                // Paul Roe", and a null FatherName leaves two spaces between the other names.
                return FirstName + " " + FatherName + " " + LastName;
            }
        }
    }
}
