/*
 * Picks a list row template for each TeacherAgenda: the break row wins first, then the one for
 * periods with an assignment, else the no-assignment row; any other item type throws at the cast.
 */
using elvenex.Models;
using Xamarin.Forms;

namespace elvenex.Helpers
{
    public class TeacherAgendaCustomItemTemplateSelector : DataTemplateSelector
    {

        public DataTemplate BreakTemplate { get; set; }
        public DataTemplate NoAssignment { get; set; }
        public DataTemplate HasAssignment { get; set; }

        protected override Xamarin.Forms.DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            TeacherAgenda myModel = (TeacherAgenda)item;
            if (myModel.IsBreak == true)
                return BreakTemplate;
            if (myModel.HasAssignment == true)
                return HasAssignment;

            return NoAssignment;
        }
    }
}
