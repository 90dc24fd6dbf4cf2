/*
 * Models for student answers to assignments: the answer entity, a flattened row with the student's
 * full name, a page of such rows with a count, and a set of request parameters. The answer entity
 * links to a student, an assignment and an attachment, and maps its file extension to an icon
 * address using the same rules as the attachment model.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace elvenex.Models.Assignments
{
    public class AssignmentStudentsAnswers
    {
        private string _Attachments = null;
        /// <summary>
        /// Every instance starts with IsGetter true. IsGetter has no JsonIgnore here, so a value
        /// for it in the JSON replaces this default during deserialization.
        /// </summary>
        public AssignmentStudentsAnswers()
        {
            IsGetter = true;
        }
        public int ID { get; set; }
        public int StudentId { get; set; }
        public Student Student { get; set; }
        public int AssignmentId { get; set; }
        public Assignment Assignment { get; set; }
        public int AssignmentAttachmentId { get; set; }
        public AssignmentAttachments AssignmentAttachments { get; set; }
        public string AssignmentText { get; set; }
        /// <summary>
        /// Pass-through to the backing field with no conversion.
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
        /// <summary>
        /// Matching is exact and case-sensitive, and the leading dot is optional. A null extension,
        /// or one shorter than 2 or longer than 7 characters, gets the generic icon. For example,
        /// ".docx" and "doc" both give the Word icon, while ".DOCX" gets the generic one.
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
        public string TeacherComment { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsGetter { get; set; }
        public bool? ChangeFile { get; set; }
    }

    /// <summary>
    /// Flattened answer row for listings that carries the student's full name in place of the
    /// linked entities.
    /// </summary>
    public class AssignmentStudentsAnswersModel
    {
        public int AssignmentStudentsAnswersID { get; set; }
        public int StudentID { get; set; }
        public string FullName { get; set; }
        public string AssignmentText { get; set; }
        public string Attachments { get; set; }

        public string FileName { get; set; }
        public string TeacherComment { get; set; }

        public double? FileSize { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    /// <summary>
    /// One page of answer rows in data, plus Count as a separate property that is not computed from
    /// the size of data.
    /// </summary>
    public class PagedAssignmentsAnswers
    {
        public int Count { get; set; }
        public List<AssignmentStudentsAnswersModel> data { get; set; }
    }

    /// <summary>
    /// Plain property bag of paging, sorting, search and id values; nothing here validates them, so
    /// zero or negative page values pass through unchanged.
    /// </summary>
    public class ReplyParametersModel
    {
        public int page { get; set; }
        public int itemsPerPage { get; set; }
        public string sortBy { get; set; }
        public bool reverse { get; set; }
        public string search { get; set; }
        public int ClassID { get; set; }
        public string section { get; set; }
        public int AgendaID { get; set; }
        public int AgendaAttachmentID { get; set; }
    }
}
