/*
 * One social media link of a school, together with its icon.
 */
namespace elvenex.Models
{
    public class SchoolSocialMedia
    {
        public string Icon { get; set; }

        public string Link { get; set; }
    }
}
