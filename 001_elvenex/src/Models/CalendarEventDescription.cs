/*
 * One block of an event's description: either text, or an image path with a caption, as marked by
 * istext and isImage.
 */
namespace elvenex.Models
{
    public class CalendarEventDescription
    {
        public int Id { get; set; }
        public string text { get; set; }
        public string imagePath { get; set; }   
        public string caption { get; set; }
        public bool istext { get; set; }
        public bool isImage { get; set; }
    }
}
