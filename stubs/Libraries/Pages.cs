// Stand-in for BottomBar.XamarinForms and XamForms.Controls: a tabbed page, and the calendar types the app names (no calendar is shown).
using System;

namespace BottomBar.XamarinForms
{
    public class BottomBarPage : Xamarin.Forms.TabbedPage
    {
        public bool FixedMode { get; set; }
    }
}

namespace XamForms.Controls
{
    public class Calendar
    {
        public DateTime? SelectedDate { get; set; }
    }

    public class SpecialDate
    {
    }
}
