using Android.Content;
using Mapping = Syncfusion.Platform.Mapping;
using Syncfusion.XForms.Expander;



namespace Syncfusion.XForms.Android.Expander
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    class ExpanderRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<Syncfusion.XForms.Expander.SfExpander, SfExpander>
    {
        protected Xamarin.Forms.IVisual ActualVisual = Xamarin.Forms.VisualMarker.Default;

        public ExpanderRenderer(Context context)
            : base(context)
        {
        }

        #region Overriden Methods

        [System.Security.SecurityCritical]
        internal SfExpander GetNativeExpander(Syncfusion.XForms.Expander.SfExpander formsExpander)
        {
            return new SfExpander(this.Context)
            {
                FormsExpander = formsExpander,                
            };
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Syncfusion.XForms.Expander.SfExpander> e)
        {
            if (this.Element != null)
            {
                Element.ActualVisual = this.ActualVisual;
            }

            base.OnElementChanged(e);

           if (e.NewElement != null)
           {
               SfExpander nativeExpander = GetNativeExpander(e.NewElement);
               this.Element.NativeObject = nativeExpander;

               // sets the native control to the renderer
               SetNativeControl(nativeExpander);              
                
               // update the forms properties to native control.
               UpdateFormsPropertiesToNativeView(ref nativeExpander);
           }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null || this.Element == null)
                return;

            MapExpanderProperties(e.PropertyName);
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            
            base.Dispose(disposing);
            
            if (this.Control != null)
                this.Control.Dispose();
        }

        #endregion

        #region Private Helper Methods

        void UpdateFormsPropertiesToNativeView(ref SfExpander nativeExpander)
        {
            nativeExpander.ActualVisual = this.Element.ActualVisual;
            nativeExpander.IsExpanded = this.Element.IsExpanded;
            nativeExpander.ExpandDirection = this.Element.ExpandDirection;
            nativeExpander.AnimationEasing = this.Element.AnimationEasing;
            nativeExpander.AnimationDuration = this.Element.AnimationDuration;
            nativeExpander.HeaderBackgroundColor = Mapping.XamarinExtensions.GetNativePlatformColor(Element.HeaderBackgroundColor);
            nativeExpander.IconColor = Mapping.XamarinExtensions.GetNativePlatformColor(Element.IconColor);
            nativeExpander.HeaderIconPosition = this.Element.HeaderIconPosition;

            nativeExpander.AutomationId = this.Element.AutomationId;

            //Update the common forms view to native view ex.Background, FlowDirection.
            Mapping.CodeSharingHelper.UpdateFormsViewToNativeView(this.Element, this.Control);
        }

        [System.Security.SecurityCritical]
        private void MapExpanderProperties(string propertyName)
        {
            if (propertyName == "Header")
            {
                if (this.Element.Header == null)
                    this.Control.Header = null;
                else
                    this.Control.Header = Mapping.CodeSharingHelper.CreateNativeView(this.Element.Header, this.Element, this.Context);                
            }
            else if (propertyName == "FlowDirection")
            {
                if (((this.Element as Xamarin.Forms.IVisualElementController).EffectiveFlowDirection & Xamarin.Forms.EffectiveFlowDirection.RightToLeft) == Xamarin.Forms.EffectiveFlowDirection.RightToLeft)
                    this.Control.LayoutDirection = global::Android.Views.LayoutDirection.Rtl;
                else
                    this.Control.LayoutDirection = global::Android.Views.LayoutDirection.Ltr;
            }
            else if (propertyName == "HeaderBackgroundColor")
            {
                this.Control.HeaderBackgroundColor = Mapping.XamarinExtensions.GetNativePlatformColor(Element.HeaderBackgroundColor);
            }
            else if (propertyName == "IconColor")
            {
                this.Control.IconColor = Mapping.XamarinExtensions.GetNativePlatformColor(Element.IconColor);
            }
            else if (propertyName == "IsExpanded")
            {
                this.Control.IsExpanded = this.Element.IsExpanded;
            }
            else if (propertyName == "AnimationEasing")
            {
                this.Control.AnimationEasing = this.Element.AnimationEasing;
            }
            else if (propertyName == "AnimationDuration")
            {
                this.Control.AnimationDuration = this.Element.AnimationDuration;
            }
            else if (propertyName == "Content")
            {
                if (this.Element.Content == null)
                    this.Control.Content = null;
                else
                    this.Control.Content = Mapping.CodeSharingHelper.CreateNativeView(this.Element.Content, this.Element, this.Context);
            }
            else if (propertyName == "ExpandDirection")
            {
                this.Control.ExpandDirection = this.Element.ExpandDirection;
            }
            else if (propertyName == "HeaderIconPosition")
            {
                this.Control.HeaderIconPosition = this.Element.HeaderIconPosition;
            }
            else if (propertyName == "AutomationId")
            {
                this.Control.AutomationId = this.Element.AutomationId;
            }
        }

        #endregion
    }

    class MaterialExpanderRenderer : ExpanderRenderer
    {

        public MaterialExpanderRenderer(Context context)
            : base(context)
        {
            this.ActualVisual = Xamarin.Forms.VisualMarker.Material;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource
    {
        static Resource()
        {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

        public Resource()
        {
        }
    }
}
