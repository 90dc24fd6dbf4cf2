/*
 * Scrolls a native accordion so that a given forms-level item becomes visible. It finds the item's
 * position in the forms accordion's item list and passes the native item at that same position to
 * the native BringIntoView, so both lists must keep matching order.
 */
namespace Syncfusion.XForms.Android.Accordion
{
    using Syncfusion.XForms.Accordion;

    /// <summary>
    /// Dependency service will act as base candidate for dependency service in core.
    /// </summary>
    [System.Security.SecurityCritical]
    internal class AccordionDependencyService : IAccordionDependencyService
    {
        [System.Security.SecurityCritical]
        public void BringIntoView(object nativeAccordion, Syncfusion.XForms.Accordion.AccordionItem item)
        {
            // A missing accordion or item leaves nothing to scroll to, so the call returns
            // silently.
            if (nativeAccordion == null || item == null)
            {
                return;
            }

            // Objects that are not an SfAccordion are ignored.
            var nativeView = nativeAccordion as SfAccordion;
            if (nativeView != null)
            {
                var formsItems = nativeView.FormsAccordion.Items;
                if (formsItems != null && formsItems.Count >= 0)
                {
                    var index = formsItems.IndexOf(item);
                    // IndexOf gives -1 for an item not in the list, so nothing scrolls.
                    if (index >= 0)
                    {
                        nativeView.BringIntoView(nativeView.Items[index]);
                    }
                }
            }
        }
    }
}
