namespace Syncfusion.XForms.Android.Expander
{
    using System.Diagnostics.CodeAnalysis;

    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.Runtime;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;

    using Syncfusion.Platform.Mapping;

    /// <summary>
    /// An Expander view component that enables to display and hide more information or visuals in application.
    /// </summary>
    [global::Android.Runtime.Preserve(AllMembers = true)]
    internal class ExpanderContent : FrameLayout
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderContent"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		public ExpanderContent(Context context)
			: base(context)
		{
			this.SetUp();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderContent"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="attributeSet">The attributeSet.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
		public ExpanderContent(Context context, IAttributeSet attributeSet)
			: base(context, attributeSet)
		{
			this.SetUp();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderContent"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="attributeSet">The attibuteSet.</param>
		/// <param name="definedStyle">The definedStyle.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
		public ExpanderContent(Context context, IAttributeSet attributeSet, int definedStyle)
			: base(context, attributeSet, definedStyle)
		{
			this.SetUp();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderContent"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="attributeSet">The attributeSet.</param>
		/// <param name="definedStyle">The definedStle.</param>
		/// <param name="definedResource">The definedResource.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
		public ExpanderContent(Context context, IAttributeSet attributeSet, int definedStyle, int definedResource)
			: base(context, attributeSet, definedStyle, definedResource)
		{
			this.SetUp();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderContent"/> class.
		/// </summary>
		/// <param name="javaReference">The javaReference.</param>
		/// <param name="transfer">The transfer.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
		public ExpanderContent(System.IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
            this.SetUp();
        }

        /// <summary>
        /// Gets the content view.
        /// </summary>
        /// <value>The content view.</value>
		internal View ContentView
        {
            get
            {
                return this.Expander?.Content;
            }
        }

        /// <summary>
        /// Gets or sets the expander.
        /// </summary>
        /// <value>The expander.</value>        
		internal SfExpander Expander { get; set; }

        /// <summary>
        /// Dispose the instance.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> managed resource should be disposed; Otherwise, unmanaged resource should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.ContentView != null)
                {
                    this.RemoveChildrenInView(this.ContentView);
                    this.ContentView.Dispose();
                }

                if (this.Expander != null)
                {
                    this.Expander = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// To measure the expander content.
        /// </summary>
        /// <param name="widthMeasureSpec">The width measurement.</param>
        /// <param name="heightMeasureSpec">The height measurement.</param>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            if (this.Expander.IsExpanded && this.ContentView != null)
            {
                int width = MeasureSpec.GetSize(widthMeasureSpec);
                int height = MeasureSpec.GetSize(heightMeasureSpec);

                double templateHeight = this.Expander.FormsExpander != null && height > 0 ? height : double.PositiveInfinity;
                int availableWidth = width > 0 ? width : this.Resources.DisplayMetrics.WidthPixels;
                var size = CodeSharingHelper.MeasureTemplateView(this.ContentView, availableWidth, templateHeight);
                this.SetMeasuredDimension(size.X, size.Y);
            }
            else
            {
                this.SetMeasuredDimension(0, 0);
            }
        }

        /// <summary>
        /// Invoked when the container called to layout itself.
        /// </summary>
        /// <param name="changed">If true indicates that the layout has changed.</param>
        /// <param name="left">The left position.</param>
        /// <param name="top">The top position.</param>
        /// <param name="right">The right position.</param>
        /// <param name="bottom">The bottom position.</param>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (this.ContentView == null)
            {
                return;
            }

            int height = bottom - top < 0 ? top - bottom : bottom - top;
            CodeSharingHelper.UpdateTemplateLayout(this.ContentView, this.ConvertPixelsToDp(this.Width), this.ConvertPixelsToDp(height), 0.0f, 0.0f);

            this.ContentView.Layout(0, 0, this.Width, height);
        }

        /// <summary>
        /// Intializes the setup.
        /// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		private void SetUp()
		{
			this.SetClipChildren(true);
			this.SetBackgroundColor(Color.Transparent);
			this.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
		}
	}
}
