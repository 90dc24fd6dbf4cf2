using elvenex.Helpers;
using Xamarin.Forms;

namespace elvenex.Common
{
    /// <summary>
    /// Keeps a page grid's floating buttons on top of the children added after them.
    /// </summary>
    public class CustomBehavior : Behavior<Grid>
    {
        protected override void OnAttachedTo(Grid bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ChildAdded += Grid_ChildAdded;
        }

        protected override void OnDetachingFrom(Grid bindable)
        {
            bindable.ChildAdded -= Grid_ChildAdded;
            base.OnDetachingFrom(bindable);
        }

        void Grid_ChildAdded(object sender, ElementEventArgs e)
        {
            var grid = (Grid)sender;
            if (!(e.Element is Controls.ImageButton))
                CalmeTixHelper.SetImageButtonOnTop(ref grid);
        }
    }
}
