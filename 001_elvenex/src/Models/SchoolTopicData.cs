/*
 * One content block of a profile topic entry: text, or an image path with a caption, as marked by
 * istext and isImage.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace elvenex.Models
{
   public class SchoolTopicData
    {
        public int id { get; set; }

        public string text { get; set; }

        public string imagePath { get; set; }

        public string caption { get; set; }

        public bool istext { get; set; }

        public bool isImage { get; set; }

    }
}
