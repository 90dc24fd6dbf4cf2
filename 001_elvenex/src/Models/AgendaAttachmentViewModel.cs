/*
 * Bundles an operation code, an untyped result, an optional delete-agenda flag and lists of
 * assignment attachments and student answers for one agenda response.
 */
using elvenex.Models.Assignments;
using System.Collections.Generic;

namespace elvenex.Models
{
    public class AgendaAttachmentViewModel
    {
        public CodeOperation code { get; set; }
        /// <summary>
        /// Declared dynamic, so member access on it is bound only at run time.
        /// </summary>
        public dynamic result { get; set; }
        public bool? DeleteAgenda { get; set; }
        public List<AssignmentAttachments> ListOfAssignmentAttachments { get; set; }
        public List<AssignmentStudentsAnswers> ListOfAssignmentStudentsAnswers { get; set; }
    }
}
