// Stand-in for Telerik UI for Xamarin, RadBusyIndicator: a content view that shows its BusyContent while IsBusy, nothing otherwise; animations are kept, not run.
using System.Collections.Generic;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public enum AnimationType
    {
        Custom
    }

    public class RadBusyIndicator : ContentView
    {
        bool isBusy;
        View busyContent;

        public double AnimationContentHeightRequest { get; set; }

        public double AnimationContentWidthRequest { get; set; }

        public AnimationType AnimationType { get; set; }

        public IList<RadAnimation> Animations { get; } = new List<RadAnimation>();

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                Content = isBusy ? busyContent : null;
            }
        }

        public View BusyContent
        {
            get { return busyContent; }
            set
            {
                busyContent = value;
                Content = isBusy ? busyContent : null;
            }
        }
    }
}
