/*
 * Subclasses Telerik's RadCalendar without adding any behavior.
 */
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace elvenex.Views
{
    public class myClaendar : RadCalendar
    {
        public myClaendar() : base()
        {

        }
    }
}
