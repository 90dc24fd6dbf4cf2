using System;

namespace elvenex.CustomModel
{
    /// <summary>
    /// One period of the student's agenda day, as the agenda list shows it.
    /// </summary>
    public class CardDataModel
    {
        public int ID { get; set; }
        public string Image { get; set; }
        public string StaffName { get; set; }
        public string Mat { get; set; }
        public string AssignmentText { get; set; }
        public string Subject { get; set; }
        public DateTime Date { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string StartEndTime { get; set; }
        public string Attachment { get; set; }
        public bool IsBreak { get; set; }
        public bool HasAssignment { get; set; }
        public bool NoAssignment { get; set; }
    }
}
