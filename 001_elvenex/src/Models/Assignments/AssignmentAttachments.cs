/*
 * Data model for a file or text attached to an assignment, serialized with Newtonsoft.Json. It
 * links to its assignment and to a student answer, and maps its file extension to an icon address
 * for display. The properties marked JsonIgnore are neither written to nor read from JSON.
 */
using elvenex;
using Newtonsoft.Json;
using System;


namespace elvenex.Models.Assignments
{
    public class AssignmentAttachments
    {
        private string _Attachments = null;
        /// <summary>
        /// Every new instance starts with IsGetter true, including instances that Json.NET creates
        /// through this constructor during deserialization.
        /// </summary>
        public AssignmentAttachments()
        {
            IsGetter = true;
        }

        public int ID { get; set; }
        public int AssignmentId { get; set; }
        public Assignment Assignment { get; set; }
        public string AssignmentText { get; set; }
        /// <summary>
        /// Plain pass-through to the backing field, with no conversion or validation on get or set.
        /// </summary>
        public string Attachments
        {
            get
            {
                return _Attachments;
            }
            set
            {
                _Attachments = value;
            }
        }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public double? FileSize { get; set; }
        public DateTime? DeadlinedDate { get; set; }
        public bool? AllowStudentReplay { get; set; }
        [JsonIgnore]
        public bool CanEdit { get; set; }

        /// <summary>
        /// Chooses an icon address from the file extension and accepts each extension with or
        /// without its leading dot. The comparison is exact and case-sensitive, so ".PDF" gets the
        /// generic icon. The generic icon also goes to a null extension or to one shorter than 2 or
        /// longer than 7 characters. For example, "pdf" gives the PDF icon and "x" gives the
        /// generic one.
        /// </summary>
        public string AttachmentsLogo
        {
            get
            {
                if (FileExtension != null && FileExtension.Length > 1 && FileExtension.Length <= 7)
                {
                    switch (FileExtension.ToString())
                    {
                        //Word
                        case ".docx":
                        case "docx":
                        case "doc":
                        case ".doc":
                            return "https://portal.example/images/fileIcons/docx.png";
                        //Excel
                        case ".xlsx":
                        case ".xls":
                        case ".csv":
                        case "xlsx":
                        case "xls":
                        case "csv":
                            return "https://portal.example/images/fileIcons/xlsx.png";
                        //PowerPoint
                        case ".ppt":
                        case ".pptx":
                        case "ppt":
                        case "pptx":
                            return "https://portal.example/images/fileIcons/ppt.png";
                        case ".pdf":
                        case "pdf":
                            return "https://portal.example/images/fileIcons/pdf.png";
                        case ".mp3":
                        case ".wav":
                        case "mp3":
                        case "wav":
                            return "https://portal.example/images/fileIcons/sound.png";
                        case ".wmv":
                        case ".mp4":
                        case ".avi":
                        case "wmv":
                        case "mp4":
                        case "avi":
                            return "https://portal.example/images/fileIcons/video.png";
                        case ".png":
                        case ".jpg":
                        case "png":
                        case "jpg":
                            return "https://portal.example/images/fileIcons/image.png";
                        // Any other extension, such as ".jpeg" or ".gif", gets the generic icon.
                        default:
                            return "https://portal.example/images/fileIcons/other.png";
                    }
                }
                else
                {
                    return "https://portal.example/images/fileIcons/other.png";
                }
            }
        }
        /// <summary>
        /// Because JsonIgnore keeps this out of JSON, a deserialized object keeps the true value
        /// set by the constructor.
        /// </summary>
        [JsonIgnore]
        public bool IsGetter { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
        public bool? ChangeFile { get; set; }
        public bool? IsPublished { get; set; }
        [JsonIgnore]
        public int Number { get; set; }
        public bool FromMobile { get; set; }
        public AssignmentStudentsAnswers AssignmentStudentsAnswers { get; set; }

    }
}
