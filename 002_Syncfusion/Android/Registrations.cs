// The platform creates these renderers for the Forms controls (the Material ones for the Material
// visual), and DependencyService finds the accordion's platform service.
using Syncfusion.XForms.Android.Accordion;
using Syncfusion.XForms.Android.Expander;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(Syncfusion.XForms.Expander.SfExpander), typeof(ExpanderRenderer))]
[assembly: ExportRenderer(typeof(Syncfusion.XForms.Expander.SfExpander), typeof(MaterialExpanderRenderer), new[] { typeof(VisualMarker.MaterialVisual) })]
[assembly: ExportRenderer(typeof(Syncfusion.XForms.Accordion.SfAccordion), typeof(AccordionRenderer))]
[assembly: ExportRenderer(typeof(Syncfusion.XForms.Accordion.SfAccordion), typeof(MaterialAccordionRenderer), new[] { typeof(VisualMarker.MaterialVisual) })]
[assembly: Dependency(typeof(AccordionDependencyService))]
