/*
 * Extends Switch with two one-way bindable properties, each holding an attendance record, so a
 * switch in a list row can carry the item it stands for alongside its toggle state.
 */
using elvenex.Models;
using Xamarin.Forms;

namespace elvenex.Controls
{
    public class ListSwitch : Switch
    {
        /// <summary>
        /// One-way: the bound source sets the value, and nothing set on the switch is written back
        /// to it.
        /// </summary>
        public static readonly BindableProperty ConfigurationItemProperty = BindableProperty.Create("ConfigurationItem", typeof(StudentClassAttendance), typeof(ListSwitch), default(StudentClassAttendance), BindingMode.OneWay);

        public StudentClassAttendance ConfigurationItem
        {
            get { return (StudentClassAttendance)GetValue(ConfigurationItemProperty); }
            set { SetValue(ConfigurationItemProperty, value); }
        }

        public static readonly BindableProperty AttendItemProperty = BindableProperty.Create("AttendItem", typeof(Attendance), typeof(ListSwitch), default(Attendance), BindingMode.OneWay);

        public Attendance AttendItem
        {
            get { return (Attendance)GetValue(AttendItemProperty); }
            set { SetValue(AttendItemProperty, value); }
        }
    }
}
