// Stand-in for Syncfusion Buttons (Xamarin.Forms): SfButton and SfChip are Xamarin.Forms buttons, SfChipGroup a horizontal row of chips, SfSwitch a switch.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : Button
    {
    }

    public class SfChip : SfButton
    {
        public bool ShowIcon { get; set; }
    }

    public enum SfChipsType
    {
        Action
    }

    public class SfChipGroup : StackLayout
    {
        public SfChipGroup()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public IList<View> Items => Children;

        public SfChipsType Type { get; set; }
    }

    public class SfSwitch : Switch
    {
        public bool? IsOn
        {
            get { return IsToggled; }
            set { IsToggled = value == true; }
        }
    }
}
