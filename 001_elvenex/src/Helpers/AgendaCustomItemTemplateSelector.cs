/*
 * Chooses the data template for each agenda card from three templates that are assigned from
 * outside. A break item gets BreakTemplate even if it also has an assignment.
 */
using elvenex.CustomModel;
using Xamarin.Forms;

namespace elvenex.Helpers
{
    public class AgendaCustomItemTemplateSelector : DataTemplateSelector
    {

        public DataTemplate BreakTemplate { get; set; }
        public DataTemplate NoAssignment { get; set; }
        public DataTemplate HasAssignment { get; set; }

        protected override Xamarin.Forms.DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every item must be a CardDataModel; any other type makes this cast throw.
            CardDataModel myModel = (CardDataModel)item;
            if (myModel.IsBreak == true)
                return BreakTemplate;
            if (myModel.HasAssignment == true)
                return HasAssignment;

            return NoAssignment;
        }
    }
}
