namespace Syncfusion.XForms.Android.Expander
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;

    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.Runtime;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;

    using Syncfusion.Platform.Mapping;
    using Syncfusion.XForms.Android.EffectsView;

    /// <summary>
    /// An Expander view component that enables to display and hide more information or visuals in application.
    /// </summary>
    [global::Android.Runtime.Preserve(AllMembers = true)]
	[SecuritySafeCritical]
    internal class ExpanderHeader : LinearLayout, GestureDetector.IOnGestureListener
    {
		/// <summary>
		/// The gesture detector.
		/// </summary>
		private GestureDetector gestureDetector;

        /// <summary>
        /// The horizontal position on which touch down performed.
        /// </summary>
        private float downX;

        /// <summary>
        /// The vertical position on which touch down performed.
        /// </summary>
        private float downY;

        private float density;

        /// <summary>
        /// The horizontal padding around the icon view.
        /// </summary>
        private int iconViewPadding = 14;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderHeader"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
		public ExpanderHeader(Context context)
			: base(context)
		{
			this.SetUp();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderHeader"/> class
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="attributeSet">The attributeSet.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
		public ExpanderHeader(Context context, IAttributeSet attributeSet)
			: base(context, attributeSet)
		{
			this.SetUp();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderHeader"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="attributeSet">The attributeSet.</param>
		/// <param name="definedStyle">The definedStyle.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
		public ExpanderHeader(Context context, IAttributeSet attributeSet, int definedStyle)
			: base(context, attributeSet, definedStyle)
		{
			this.SetUp();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderHeader"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="attributeSet">The attributeSet.</param>
		/// <param name="definedStyle">The definedStle.</param>
		/// <param name="definedResource">The definedResource.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
		public ExpanderHeader(Context context, IAttributeSet attributeSet, int definedStyle, int definedResource)
			: base(context, attributeSet, definedStyle, definedResource)
		{
			this.SetUp();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpanderHeader"/> class.
		/// </summary>
		/// <param name="javaReference">The javaReference.</param>
		/// <param name="transfer">The transfer.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
		public ExpanderHeader(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
			this.SetUp();
		}

 		/// <summary>
        /// Gets or sets the expander.
        /// </summary>
        /// <value>The expander.</value>
		internal SfExpander Expander { get; set; }

        /// <summary>
        /// Gets the header view which was set from Xamarin.Forms in SfExpander.Header property.
        /// </summary>
        /// <value>The view.</value>
        internal View HeaderView
        {
            get
            {
                return
                    this.Expander?.Header;
            }
        }

		/// <summary>
		/// Gets the position of the header icon.
		/// </summary>
		/// <value>The header icon position.</value>        
		internal Syncfusion.XForms.Expander.IconPosition IconPosition
        {
            get
            {
                return this.Expander.HeaderIconPosition;
            }
        }

        /// <summary>
        /// Gets or sets the indicator view.
        /// </summary>
        /// <value>The indicator view.</value>
        internal TextView IconView { get; set; }

		/// <summary>
		/// Gets a value indicating whether the expander should be expanded or not.
		/// </summary>
		/// <value><c>true</c> if the expander should be expanded; otherwise, <c>false</c>.</value>        
		internal bool IsExpanded
        {
            get
            {
                return this.Expander.IsExpanded;
            }
        }

		/// <summary>
		/// Touch event handler.
		/// </summary>
		/// <param name="e"><see cref="MotionEvent"/>object.</param>
		/// <returns>True if the touch event is handled or consumed; otherwise false.</returns>
		public override bool OnTouchEvent(MotionEvent e)
		{
			var diffX = Math.Abs((this.downX - e.RawX) / this.density);
			var diffY = Math.Abs((this.downY - e.RawY) / this.density);

			bool moved = diffX > 10 || diffY > 10;

			if (e.Action != MotionEventActions.Move || moved)
			{
				this.gestureDetector.OnTouchEvent(e);
			}

			switch (e.Action)
			{
				case MotionEventActions.Down:
					this.downX = e.RawX;
					this.downY = e.RawY;
					break;
			}

			return true;
		}

		public bool OnDown(MotionEvent e)
		{
			return true;
		}

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			return true;
		}

		public void OnLongPress(MotionEvent e)
		{
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return true;
		}

		public void OnShowPress(MotionEvent e)
		{
		}

		public bool OnSingleTapUp(MotionEvent e)
		{
            if(this.Expander.EffectsView != null && this.Expander.ActualVisual == Xamarin.Forms.VisualMarker.Material)
     		    this.Expander?.EffectsView.ApplyEffects(SfEffects.RippleAll, RippleStartPosition.Auto, null, false);

            if (this.Expander != null)
            {
                if (this.IsExpanded)
                {
                    this.Expander.RaiseCollapsingEvent();
                }
                else
                {
                    this.Expander.RaiseExpandingEvent();
                }
            }
            
            return true;
		}

        /// <summary>
        /// The instance of TextView class
        /// </summary>
        /// <returns>instance of TextView class</returns>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		private View CreateIndicatorView()
        {
            Typeface typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "ExpanderFontIcons.ttf");
            this.IconView = new TextView(this.Context) { TextAlignment = TextAlignment.Center, Gravity = GravityFlags.Center, Typeface = typeface, Text = "\uE700", TextSize = 12 };
            this.IconView.SetTextColor(this.Expander.IconColor);
            return this.IconView;
        }

        /// <summary>
        /// Intializes the setup.
        /// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
		private void SetUp()
        {
			this.TextAlignment = TextAlignment.Center;
			this.SetBackgroundColor(Color.Transparent);
			this.gestureDetector = new GestureDetector(this.Context, this);
			this.density = this.Resources.DisplayMetrics.Density;
 		}

        /// <summary>
        /// Updates the indicator view.
        /// </summary>
        internal void UpdateIconView()
        {
            if (this.HeaderView == null || (this.IconView == null && this.IconPosition == Syncfusion.XForms.Expander.IconPosition.None))
            {
                return;
            }

            if (this.IconView == null)
            {
                this.CreateIndicatorView();
                this.UpdateIconViewDirection(this.IsExpanded);
            }

            this.AddChildView(this.IconView, 0);

            this.IconView.ContentDescription = this.Expander.AutomationId + " Expander";
        }

        /// <summary>
        /// Updates the indicator view.
        /// </summary>
        /// <param name="isExpand">If true indicates the expander state is Expand.</param>
        internal void UpdateIconViewDirection(bool isExpand)
        {
            if (this.IconView == null)
            {
                return;
            }
            else
            {
                if (isExpand)
                {
                    this.IconView.Text = "\xE701";
                }
                else
                {
                    this.IconView.Text = "\xE700";
                }
            }

            this.IconView.ContentDescription = this.Expander.AutomationId + " Expander";
        }

        /// <summary>
        /// Updates the indicator view visibility based on it position.
        /// </summary>
        internal void UpdateIconViewVisibilityBasedOnIconPosition()
        {
            if (this.IconView == null)
            {
                return;
            }

            if (this.IconPosition == Syncfusion.XForms.Expander.IconPosition.None)
            {
                this.IconView.SetItemVisibility(false);
            }
            else
            {
                this.IconView.SetItemVisibility(true);
            }
        }

        /// <summary>
        /// Allows the simulation of measuring the ExpanderHeader.
        /// </summary>
        /// <param name="widthMeasureSpec">The value for width.</param>
        /// <param name="heightMeasureSpec">The value for height.</param>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width = MeasureSpec.GetSize(widthMeasureSpec);
            int height = MeasureSpec.GetSize(heightMeasureSpec);

            bool iconViewEmpty = this.IconPosition == Syncfusion.XForms.Expander.IconPosition.None || this.IconView == null;
            int iconWidth = iconViewEmpty ? 0 : this.ConvertDpToPixels(60) / 2;

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            if (this.HeaderView == null)
            {
                this.SetMeasuredDimension(0, 0);
                return;
            }

            double templateHeight = this.Expander.FormsExpander != null && height > 0 ? height : double.PositiveInfinity;
            int availableWidth = width > 0 ? width : this.Resources.DisplayMetrics.WidthPixels;
            var request = CodeSharingHelper.MeasureTemplateView(this.HeaderView, availableWidth - iconWidth, templateHeight);

            if (!iconViewEmpty)
            {
                this.IconView.SetMinimumWidth(iconWidth);
                this.IconView.SetMinimumHeight(request.Y);
                this.IconView.Measure(MeasureSpec.MakeMeasureSpec(iconWidth, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(request.Y, MeasureSpecMode.Exactly));
            }

            request = new global::Android.Graphics.Point(Math.Max(iconViewEmpty ? 0 : this.IconView.MeasuredWidth, request.X), request.Y);

            this.SetMeasuredDimension(availableWidth, request.Y);
        }

		/// <summary>
		/// Run the layout to arrange header view and icon view.
		/// </summary>
		/// <param name="changed">If true indicates that the layout image orientation or property has been changed.</param>
		/// <param name="left">The left of the header view.</param>
		/// <param name="top">The top of the header view.</param>
		/// <param name="right">The right of the header view.</param>
		/// <param name="bottom">The bottom of the header view.</param>
		[SecuritySafeCritical]
		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (this.HeaderView == null)
            {
                return;
            }
            
            this.iconViewPadding = this.Expander.ActualVisual == Xamarin.Forms.VisualMarker.Material ? 20 : 14;

			var layoutDirection = this.LayoutDirection != global::Android.Views.LayoutDirection.Rtl && this.Context.Resources.Configuration.LayoutDirection != global::Android.Views.LayoutDirection.Rtl ? (int)global::Android.Views.LayoutDirection.Ltr : (int)global::Android.Views.LayoutDirection.Rtl;

            int height = bottom - top < 0 ? top - bottom : bottom - top;
            var iconPosition = this.IconPosition;
            var iconWidth = this.ConvertDpToPixels(60) / 2;

            if (this.IconView == null)
            {
                iconPosition = Syncfusion.XForms.Expander.IconPosition.None;
            }

            if (layoutDirection == (int)global::Android.Views.LayoutDirection.Rtl)
            {
                if (iconPosition == Syncfusion.XForms.Expander.IconPosition.Left)
                {
                    iconPosition = Syncfusion.XForms.Expander.IconPosition.Right;
                }
                else if (iconPosition == Syncfusion.XForms.Expander.IconPosition.Right)
                {
                    iconPosition = Syncfusion.XForms.Expander.IconPosition.Left;
                }
            }

            if (iconPosition == Syncfusion.XForms.Expander.IconPosition.Left)
            {
                this.IconView.Layout(this.iconViewPadding, 0, iconWidth + this.iconViewPadding, height);
                CodeSharingHelper.UpdateTemplateLayout(this.HeaderView, this.ConvertPixelsToDp(this.Width - (this.IconView.Width + (2 * this.iconViewPadding))), this.ConvertPixelsToDp(height), 0.0f, 0.0f);
                this.HeaderView.Layout(this.IconView.Width + (2 * this.iconViewPadding), 0, this.Width, height);
            }
            else if (iconPosition == Syncfusion.XForms.Expander.IconPosition.Right)
            {
                var headerRight = this.Width - iconWidth;
                this.IconView.Layout(headerRight - this.iconViewPadding, 0, this.Width - this.iconViewPadding, height);
                var headerWidth = headerRight - (2 * this.iconViewPadding);
                CodeSharingHelper.UpdateTemplateLayout(this.HeaderView, this.ConvertPixelsToDp(headerWidth), this.ConvertPixelsToDp(height));
                this.HeaderView.Layout(0, 0, headerWidth, height);
            }
            else
            {
                CodeSharingHelper.UpdateTemplateLayout(this.HeaderView, this.ConvertPixelsToDp(this.Width), this.ConvertPixelsToDp(height));
                this.HeaderView.Layout(0, 0, this.Width, height);
            }
        }

		/// <summary>
		/// Dispose the instance.
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> managed resource should be disposed; Otherwise, unmanaged resource should be disposed.</param>
		protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.HeaderView != null)
                {
                    this.RemoveChildrenInView(this.HeaderView);
                    this.HeaderView.Dispose();
                }

                if (this.IconView != null)
                {
                    this.RemoveChildrenInView(this.IconView);
                    this.IconView.Dispose();
                    this.IconView = null;
                }

				if (this.gestureDetector != null)
				{
					this.gestureDetector.Dispose();
					this.gestureDetector = null;
				}

                if (this.Expander != null)
                {
                    this.Expander = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
