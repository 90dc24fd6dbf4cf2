/*
 * Hosts a header row and a collapsible content area as a native Android layout, stacking them
 * downward or upward and animating the content's bottom edge and opacity when the expanded state
 * changes. Property setters only store their values until InitializeExpanderViewContent builds the
 * child hierarchy and sets IsViewLoaded, which happens on first attach or first measure. After
 * that, the On...Changed handlers apply changes directly. Expand and collapse requests go through
 * the Raise... methods to FormsExpander, which can refuse them. The isAnimationInProgress flag is
 * shared by ApplyAnimation, OnMeasure, OnLayout and the Raise... methods: while it is set, normal
 * content layout is skipped and new requests are ignored. Dispose unhooks the handlers and
 * releases the child containers and animators.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Syncfusion.XForms.Expander;
using Syncfusion.XForms.Android.EffectsView;
using static Android.Animation.ValueAnimator;
using XamarinFormExpander = Syncfusion.XForms.Expander.SfExpander;
using Syncfusion.Platform.Mapping;

namespace Syncfusion.XForms.Android.Expander
{
    /// <summary>
    /// Preserve keeps every member from being removed by the Xamarin linker, since some members may
    /// only be reached through bindings or reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    [SecuritySafeCritical]
    internal class SfExpander : FrameLayout
    {
        #region Fields

        #region Private Fields

        /// <summary>
        /// Set once at the start of Dispose. It stops Dispose from running twice and makes the
        /// change handlers return early while Dispose clears the properties.
        /// </summary>
        private bool isInDisposing;
        private bool isExpanded;
        /// <summary>
        /// User-supplied header view, placed inside the HeaderView container next to the expand
        /// icon.
        /// </summary>
        private View header;
        /// <summary>
        /// User-supplied content view, placed inside the ContentView container whose bounds are
        /// animated.
        /// </summary>
        private View content;
        private IconPosition headerIconPosition;
        private string automationId = string.Empty;
        private Xamarin.Forms.IVisual actualVisual = Xamarin.Forms.VisualMarker.Default;
        private ExpanderHeader headerView;
        private ExpanderContent contentView;
        private ExpandDirection expandDirection;
        private Color headerbackgroundColor;
        private Color iconColor;
        /// <summary>
        /// Drives the content container's bottom edge in pixels. ApplyAnimation assigns a fresh
        /// instance on every run, and Dispose releases whichever instance is stored here.
        /// </summary>
        private ValueAnimator animator;
        /// <summary>
        /// Drives the content container's alpha between 0 and 1, in step with animator.
        /// </summary>
        private ValueAnimator fadeAnimator;
        private AnimatorSet animationSet;
        /// <summary>
        /// Set to true by ApplyAnimation and cleared by Animator_AnimationEnd. While it is true,
        /// OnLayout and OnMeasure avoid re-laying out the content, and the Raise... methods ignore
        /// new requests.
        /// </summary>
        private bool isAnimationInProgress;

        #endregion Private Fields

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Every constructor runs SetUp, so the header and content containers exist before any
        /// property is assigned.
        /// </summary>
        public SfExpander(Context context) : base(context)
        {
            SetUp();
        }

        public SfExpander(Context context, IAttributeSet attributeSet) : base(context, attributeSet)
        {
            SetUp();
        }

        public SfExpander(Context context, IAttributeSet attributeSet, int definedStyle) : base(context, attributeSet, definedStyle)
        {
            SetUp();
        }

        public SfExpander(Context context, IAttributeSet attribute, int defaultStyleAttribute, int defaultStyleResource) : base(context, attribute, defaultStyleAttribute, defaultStyleResource)
        {
            SetUp();
        }

        /// <summary>
        /// Used when the runtime wraps an existing Java peer. It still runs SetUp so the managed
        /// state matches the other constructors.
        /// </summary>
        public SfExpander(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            SetUp();
        }

        #endregion Constructors

        #region Properties

        #region Public Properties

        /// <summary>
        /// Duration in milliseconds, passed straight to ValueAnimator.SetDuration. It defaults to
        /// 250 in InitializeDefaultValues and is ignored (treated as 0) when AnimationEasing is
        /// Custom.
        /// </summary>
        public double AnimationDuration { get; set; }

        public View Content
        {
            get
            {
                return content;
            }

            set
            {
                // Only a change of reference triggers the handler. Once the view is loaded, the
                // handler removes and disposes the previous content view.
                if (content != value)
                {
                    var oldvalue = content;
                    content = value;
                    this.OnContentChanged(oldvalue, value);
                }
            }
        }

        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }

            set
            {
                // A real change updates the icon direction and starts the expand or collapse
                // animation. Before load, or while Content is null, only the value is stored.
                if (isExpanded != value)
                {
                    var oldvalue = isExpanded;
                    isExpanded = value;
                    this.OnIsExpandedChanged(oldvalue, value);
                }
            }
        }

        public View Header
        {
            get
            {
                return header;
            }

            set
            {
                if (header != value)
                {
                    var oldvalue = header;
                    header = value;
                    this.OnHeaderChanged(oldvalue, value);
                }
            }
        }

        public IconPosition HeaderIconPosition
        {
            get
            {
                return headerIconPosition;
            }

            set
            {
                if (headerIconPosition != value)
                {
                    var oldvalue = headerIconPosition;
                    headerIconPosition = value;
                    this.OnHeaderIconPositionChanged(oldvalue, value);
                }
            }
        }

        /// <summary>
        /// Chooses the interpolator in GetInterPolator. Custom also forces a zero-length animation
        /// in ApplyAnimation.
        /// </summary>
        public AnimationEasing AnimationEasing { get; set; }

        public Color HeaderBackgroundColor
        {
            get
            {
                return headerbackgroundColor;
            }

            set
            {
                if (headerbackgroundColor != value)
                {
                    var oldvalue = headerbackgroundColor;
                    headerbackgroundColor = value;
                    this.OnHeaderBackgroundColorChanged(oldvalue, value);
                }
            }
        }

        #endregion Public Properties

        #region Internal Properties

        internal Color IconColor
        {
            get
            {
                return iconColor;
            }

            set
            {
                if (iconColor != value)
                {
                    var oldvalue = iconColor;
                    iconColor = value;
                    this.OnIconColorChanged(oldvalue, value);
                }
            }
        }

        internal string AutomationId
        {
            get
            {
                return this.automationId;
            }

            set
            {
                // A null value is stored as an empty string, so the getter never returns null.
                if (automationId != value)
                {
                    automationId = value;
                    if (automationId == null)
                        automationId = string.Empty;
                }
            }
        }

        internal Xamarin.Forms.IVisual ActualVisual
        {
            get
            {
                return actualVisual;
            }

            set
            {
                // A null value is ignored. Every non-null assignment calls OnActualVisualChanged,
                // even when the value is the same as before.
                if (value != null)
                {
                    this.actualVisual = value;
                    OnActualVisualChanged(value);
                }
            }
        }

        internal ExpandDirection ExpandDirection
        {
            get
            {
                return expandDirection;
            }

            set
            {
                if (expandDirection != value)
                {
                    var oldvalue = expandDirection;
                    expandDirection = value;
                    this.OnExpandDirectionChanged(oldvalue, value);
                }
            }
        }

        /// <summary>
        /// Set to true in OnMeasure when either measure spec is 0, and this class never sets it
        /// back to false. While it is true, OnLayout asks the Forms view to re-layout whenever its
        /// bounds differ from the native measured size.
        /// </summary>
        internal bool NeedtoAutoLayout { get; set; }

        /// <summary>
        /// Gates every change handler. It becomes true at the end of InitializeExpanderViewContent
        /// and false again in OnDetachedFromWindow, so a reattach rebuilds the hierarchy.
        /// </summary>
        internal bool IsViewLoaded { get; set; }

        //Using ExpanderHeader because of instance value is used
        internal ExpanderHeader HeaderView
        {
            get
            {
                return headerView;
            }

            set
            {
                if (headerView != value)
                {
                    var oldvalue = headerView;
                    headerView = value;
                    this.OnHeaderViewChanged(oldvalue, value);
                }
            }
        }

        //Using ExpanderContent because of instance value is used
        internal ExpanderContent ContentView
        {
            get
            {
                return contentView;
            }

            set
            {
                if (contentView != value)
                {
                    var oldvalue = contentView;
                    contentView = value;
                    this.OnContentViewChanged(oldvalue, value);
                }
            }
        }

        /// <summary>
        /// Created only when ActualVisual is Material. It is laid out over the header area in
        /// OnLayout.
        /// </summary>
        internal SfEffectsViewRenderer EffectsView { get; set; }

        internal XamarinFormExpander FormsExpander { get; set; }

        #endregion Internal Properties

        #endregion Properties

        #region Protected Methods
        /// <summary>
        /// Runs when the bound animation ends. Clearing the flag lets OnMeasure and OnLayout return
        /// to their normal paths. After a collapse the Forms content is hidden, and the Forms view
        /// is re-laid out at the final size.
        /// </summary>
        internal virtual void Animator_AnimationEnd(object sender, EventArgs e)
        {
            //If we set the isAnimationInProgress field false on animation end, It causes invalidate the entire expander view.
            this.isAnimationInProgress = false;
            if (this.FormsExpander != null)
            {
                if (this.FormsExpander.Content != null && !IsExpanded)
                    this.FormsExpander.Content.IsVisible = false;

                this.FormsExpander.InvalidateFormsView();
            }
        }

        [SecuritySafeCritical]
        protected internal virtual void RaiseExpandingEvent()
        {
            // Requests made during a running animation are dropped rather than queued.
            if (this.isAnimationInProgress)
                return;

            // FormsExpander.RaiseExpandingEvent returns false to refuse the expand. If it allows
            // it, the Forms IsExpanded is set and the Expanded event is raised right away, before
            // the animation has finished.
            if (this.FormsExpander != null && this.FormsExpander.RaiseExpandingEvent())
            {
                this.FormsExpander.IsExpanded = true;
                this.RaiseExpandedEvent();
            }
        }

        [SecurityCritical]
        protected internal virtual void RaiseExpandedEvent()
        {
            if (this.FormsExpander != null)
            {
                this.FormsExpander.RaiseExpandedEvent();
            }
        }

        [SecuritySafeCritical]
        protected internal virtual void RaiseCollapsingEvent()
        {

            // Same guard as expanding: a collapse requested mid-animation is ignored.
            if (this.isAnimationInProgress)
                return;

            // A refused collapse leaves the state unchanged. An allowed one sets the Forms
            // IsExpanded to false and raises Collapsed immediately.
            if (this.FormsExpander != null && this.FormsExpander.RaiseCollapsingEvent())
            {
                this.FormsExpander.IsExpanded = false;
                this.RaiseCollapsedEvent();
            }
        }

        [SecurityCritical]
        protected internal virtual void RaiseCollapsedEvent()
        {
            if (this.FormsExpander != null)
            {
                this.FormsExpander.RaiseCollapsedEvent();
            }
        }

        /// <summary>
        /// Each container is first removed from this layout and then disposed. Assigning null to
        /// Header, Content, HeaderView and ContentView fires their handlers, but those return early
        /// because isInDisposing is set, so the user views are not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !isInDisposing)
            {
                isInDisposing = true;

                if (this.HeaderView != null)
                {
                    this.RemoveChildrenInView(this.HeaderView);
                    this.HeaderView.Dispose();
                    this.HeaderView = null;
                    this.Header = null;
                }

                if (this.ContentView != null)
                {
                    this.RemoveChildrenInView(this.ContentView);
                    this.ContentView.Dispose();
                    this.ContentView = null;
                    this.Content = null;
                }

                if (EffectsView != null)
                {
                    this.RemoveChildrenInView(this.EffectsView);
                    this.EffectsView.AnimationCompleted -= this.EffectsView_AnimationCompleted;
                    this.EffectsView.Dispose();
                    this.EffectsView = null;
                }

                if (animator != null)
                {
                    // Handlers are detached before disposal so a late AnimationEnd or Update
                    // cannot reach a disposed expander.
                    animator.AnimationEnd -= this.Animator_AnimationEnd;
                    animator.Update -= this.Animator_Update;
                    animator.Dispose();
                    animator = null;
                }

                if (fadeAnimator != null)
                {
                    fadeAnimator.Update -= this.FadeAnimator_Update;
                    fadeAnimator.Dispose();
                    fadeAnimator = null;
                }

                if (animationSet != null)
                {
                    // End moves any running animation to its final values before the set is
                    // released.
                    animationSet.End();
                    animationSet.Dispose();
                    animationSet = null;
                }

                if (this.FormsExpander != null)
                {
                    this.FormsExpander = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Internal Methods

        /// <summary>
        /// On first attach, or on reattach after a detach cleared IsViewLoaded, this copies the
        /// flow direction to the Forms view and rebuilds the child hierarchy.
        /// </summary>
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            if (!IsViewLoaded)
            {
                if (FormsExpander != null)
                {
                    FormsExpander.UpdateFlowDirectionToFormsView(this);
                }
                InitializeExpanderViewContent();
            }
        }

        /// <summary>
        /// Takes the icon, header and content out of their containers so that the next
        /// InitializeExpanderViewContent can add them again, then marks the view as not loaded.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            if (HeaderView != null)
            {
                HeaderView.RemoveChildrenInView(HeaderView.IconView);
                HeaderView.RemoveChildrenInView(Header);
            }
            if (ContentView != null)
            {
                ContentView.RemoveChildrenInView(Content);
            }

            IsViewLoaded = false;
        }

        [SecuritySafeCritical]
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (IsViewLoaded)
            {
                var expectedWidth = (this.FormsExpander != null && this.FormsExpander.Width > 0) ? FormsExpander.Width.ConvertDpToPixels(this) : right - left;
                var headerMeasuredHeight = this.HeaderView.MeasuredHeight;

                if (EffectsView != null)
                {
                    EffectsView.Layout(0, 0, expectedWidth, headerMeasuredHeight);
                }

                if (ExpandDirection == ExpandDirection.Down && !isAnimationInProgress)
                {
                    HeaderView.Layout(0, 0, expectedWidth, headerMeasuredHeight);
                    if (Content != null)
                    {
                        // Example for Down, expanded, with a 100 px header, Content.Bottom of 400
                        // and Height of 600: the bottom is first 500. Because 600 >= 500, it
                        // becomes 600, so the content fills the expander. When collapsed, top and
                        // bottom are both 0.
                        var contentViewTop = IsExpanded ? headerMeasuredHeight : 0;
                        var contentViewBottom = IsExpanded ? headerMeasuredHeight + Content.Bottom : 0;
                        contentViewBottom = IsExpanded && this.Height >= contentViewBottom ? this.Height : contentViewBottom;
                        ContentView.Layout(0, contentViewTop, expectedWidth, contentViewBottom);
                    }
                }
                else if (ExpandDirection == ExpandDirection.Up)
                {
                    // For Up, the content sits above the header. Example with a 100 px header,
                    // Content.Bottom of 400 and Height of 600: 500 fits within 600, so the bottom
                    // becomes 600 - 100 = 500.
                    if (Content != null && !isAnimationInProgress)
                    {
                        var contentViewBottom = IsExpanded ? headerMeasuredHeight + Content.Bottom : 0;
                        contentViewBottom = IsExpanded && this.Height >= contentViewBottom ? this.Height - headerMeasuredHeight : contentViewBottom;
                        ContentView.Layout(0, 0, expectedWidth, contentViewBottom);
                    }
                    // The header is placed directly below the user content's bottom edge. This
                    // happens even during an animation, so the header follows the content as it
                    // grows or shrinks.
                    var contentBottom = Content != null ? Content.Bottom : 0;
                    HeaderView.Layout(0, contentBottom, expectedWidth, headerMeasuredHeight + contentBottom);
                }

                if (FormsExpander == null)
                {
                    return;
                }

                var measuredWidth = this.MeasuredWidth > 0 ? MeasuredWidth : Width;
                var measuredHeight = this.MeasuredHeight > 0 ? MeasuredHeight : Height;
                // The native measured size is converted to dp and compared with the rounded Forms
                // bounds. The Forms view is invalidated only in auto-layout mode and only when
                // they differ.
                var tempHeight = measuredHeight.ConvertPixelsToDp(this);
                var tempWidth = measuredWidth.ConvertPixelsToDp(this);
                var currentBounds = FormsExpander.Bounds;
                if (NeedtoAutoLayout)
                {
                    if ((System.Math.Round(currentBounds.Width) != tempWidth
                        || System.Math.Round(currentBounds.Height) != tempHeight))
                    {
                        FormsExpander.InvalidateFormsView();
                    }
                }
            }
        }

        [SecuritySafeCritical]
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (!IsViewLoaded && FormsExpander != null)
            {
                FormsExpander.UpdateFlowDirectionToFormsView(this);
                InitializeExpanderViewContent();
            }
            if (!NeedtoAutoLayout)
            {
                if (heightMeasureSpec == 0 || widthMeasureSpec == 0)
                    NeedtoAutoLayout = true;
            }

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            if (!IsViewLoaded)
                return;
            int height = 0;
            // From here on, widthMeasureSpec holds only the size part of the spec, and that size
            // becomes the measured width.
            widthMeasureSpec = MeasureSpec.GetSize(widthMeasureSpec);
            if (!isAnimationInProgress)
            {
                // Children are measured again only when their width differs from this view's
                // width, for example on the first pass or after a resize. A zero height spec is
                // replaced by int.MaxValue before it is passed on.
                if ((this.Width != HeaderView.Width) || Width != ContentView.Width)
                {
                    heightMeasureSpec = heightMeasureSpec != 0 ? MeasureSpec.GetSize(heightMeasureSpec) : int.MaxValue;
                    this.HeaderView.Measure(widthMeasureSpec, heightMeasureSpec);
                    this.ContentView.Measure(widthMeasureSpec, heightMeasureSpec);
                    var contentMeasuredHeight = ContentView != null ? ContentView.MeasuredHeight : ContentView.Bottom;

                    height = HeaderView.MeasuredHeight + contentMeasuredHeight;
                }
                else
                {
                    var contentMeasuredHeight = ContentView != null ? ContentView.MeasuredHeight : ContentView.Bottom;
                    height = contentMeasuredHeight + HeaderView.MeasuredHeight;
                }
            }
            else
            {
                //ApplyAnimation() - While animating content view layout and measuring contentview is skipping.
                //If we measuring content view while animation is in progress, It ends with an exception "There is no condof change in the Child ContentRange"
                //on content view layout method, Because we are applied animation to the layout method of content view.
                var contentMeasuredHeight = 0;
                // During an animation the user content's current height is used, or the
                // container's bottom if that height is 0, instead of measuring ContentView again.
                if (this.isAnimationInProgress)
                    contentMeasuredHeight = Content != null && Content.Height > 0 ? Content.Height : ContentView.Bottom;
                else
                    contentMeasuredHeight = ContentView != null ? ContentView.MeasuredHeight : ContentView.Bottom;

                height = contentMeasuredHeight + HeaderView.MeasuredHeight;
            }

            // The measured height is the header plus the content plus the bottom padding. Top
            // padding is not included.
            SetMeasuredDimension(widthMeasureSpec, (height) + this.PaddingBottom);
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Adds the containers to this layout and fills them. The user header goes at index 0 when
        /// the icon sits at the end or there is no icon, otherwise at 1, so that it follows the
        /// icon. IsViewLoaded is set last, which enables the change handlers.
        /// </summary>
        private void InitializeExpanderViewContent()
        {
            if (EffectsView != null)
                this.AddChildView(EffectsView, 0);
            this.AddChildView(HeaderView, 0);
            this.AddChildView(ContentView, 1);
            HeaderView.UpdateIconView();
            HeaderView.UpdateBackgroundColor(HeaderBackgroundColor);
            var contentIndex = HeaderIconPosition == IconPosition.End || HeaderView.IconView == null ? 0 : 1;
            HeaderView.AddChildView(Header, contentIndex);
            ContentView.AddChildView(Content, 0);
            this.UpdateContentViewLayoutAndVisibility();
            this.IsViewLoaded = true;
        }

        private ExpanderContent GetContentView()
        {
            return new ExpanderContent(this.Context)
            {
                Expander = this,
            };
        }

        private ExpanderHeader GetHeaderView()
        {
            return new ExpanderHeader(this.Context)
            {
                Expander = this,
            };
        }

        /// <summary>
        /// HeaderView and ContentView are assigned through their setters, but their handlers return
        /// because IsViewLoaded is still false. The containers are attached later in
        /// InitializeExpanderViewContent. Clipping children keeps the animated content inside the
        /// expander's bounds.
        /// </summary>
        private void InitializeDefaultValues()
        {
            this.HeaderView = this.GetHeaderView();
            this.ContentView = this.GetContentView();
            this.isAnimationInProgress = false;
            this.AnimationDuration = 250;
            this.ExpandDirection = ExpandDirection.Down;
            this.SetBackgroundColor(Color.Transparent);
            this.SetClipChildren(true);
            this.SetClipToPadding(false);
            this.LayoutParameters = new FrameLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Verified")]
        private void SetUp()
        {
            this.InitializeDefaultValues();
        }

        /// <summary>
        /// Works out the pixel range for the expand or collapse animation and starts it. It does
        /// nothing until the view is loaded and both Content and ContentView exist.
        /// </summary>
        private void UpdateContentViewLayoutAndVisibility()
        {
            if (!IsViewLoaded)
                return;

            if (Content == null)
                return;

            if (ContentView == null)
                return;

            var top = ExpandDirection == ExpandDirection.Down ? HeaderView.Bottom : 0;
            ContentView.Measure(this.Width, this.Height);
            if (this.isExpanded)
            {
                var measureheight = ContentView.MeasuredHeight;
                var bottom = ExpandDirection == ExpandDirection.Down ? measureheight + HeaderView.Bottom : measureheight;
                // Example for Down with HeaderView.Bottom of 100, a measured content height of 300
                // and Height of 600: the bottom is first 400. Because 600 >= 400, it becomes 600 -
                // 100 = 500.
                bottom = this.Height >= bottom ? this.Height - HeaderView.Bottom : bottom;
                this.ApplyAnimation(top, bottom);
            }
            else
            {
                // The collapse end value is computed here, but ApplyAnimation ignores bottom on
                // collapse and animates from top + Content.Height down to top.
                var bottom = ExpandDirection == ExpandDirection.Down ? 0 : HeaderView.Top;
                this.ApplyAnimation(top, bottom);
            }
        }

        /// <summary>
        /// The bottom edge and alpha are animated together with the same duration and interpolator.
        /// Example expand for Down: the bottom goes from 101 to 500 while alpha goes from 0 to 1.
        /// Example collapse with a 300 px content height: the bottom goes from 400 to 100 while
        /// alpha goes from 1 to 0. Custom easing makes the change immediate.
        /// </summary>
        private void ApplyAnimation(int top, int bottom)
        {
            double animationDuration = AnimationDuration;

            if (AnimationEasing == AnimationEasing.Custom)
            {
                animationDuration = 0;
            }

            isAnimationInProgress = true;
            fadeAnimator = IsExpanded ? ValueAnimator.OfFloat(0f, 1f) : ValueAnimator.OfFloat(1f, 0f);

            this.animator = IsExpanded ? ValueAnimator.OfFloat(top + 1, bottom) : ValueAnimator.OfFloat(top + Content.Height, top);
            animator.SetDuration((long)animationDuration);
            this.animator.Update += this.Animator_Update;
            this.animator.AnimationEnd += Animator_AnimationEnd;
            this.fadeAnimator.SetDuration((long)animationDuration);
            this.fadeAnimator.Update += FadeAnimator_Update;
            var interpolator = this.GetInterPolator();
            this.animator.SetInterpolator(interpolator);
            this.fadeAnimator.SetInterpolator(interpolator);
            animationSet = new AnimatorSet();
            animationSet.PlayTogether(new[] { animator, fadeAnimator });
            animationSet.Start();
        }

        /// <summary>
        /// EaseIn accelerates, EaseOut decelerates and EaseInOut does both. Linear, Custom and any
        /// other value fall back to a linear interpolator.
        /// </summary>
        private ITimeInterpolator GetInterPolator()
        {
            switch (AnimationEasing)
            {
                case AnimationEasing.EaseIn:
                    return new AccelerateInterpolator();
                case AnimationEasing.EaseOut:
                    return new DecelerateInterpolator();
                case AnimationEasing.EaseInOut:
                    return new AccelerateDecelerateInterpolator();
                case AnimationEasing.Linear:
                default:
                    return new LinearInterpolator();
            }
        }

        private void FadeAnimator_Update(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            // Reads the value from the fadeAnimator field rather than from the event arguments, so
            // only the animator most recently stored there controls opacity.
            ContentView.Alpha = (float)this.fadeAnimator.AnimatedValue;
        }

        /// <summary>
        /// Places the content container on each frame. For Down its top is the header's measured
        /// height, and for Up it is 0. The animated value is its bottom edge. Before the first
        /// layout, when Width is 0, the header's measured width is used.
        /// </summary>
        private void Animator_Update(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            var headerHeight = ExpandDirection == ExpandDirection.Down ? HeaderView.MeasuredHeight : 0;
            var width = Width == 0 ? HeaderView.MeasuredWidth : Width;

            //Checking whether current Layout direction Right to Left (or) System LayoutDirection is Right To LayoutTo
            if (this.LayoutDirection == LayoutDirection.Rtl || Context.Resources.Configuration.LayoutDirection == LayoutDirection.Rtl)
            {
                this.ContentView.Layout(0, headerHeight, width, (int)this.animator.AnimatedValue);
            }
            else
            {
                this.ContentView.Layout(0, headerHeight, width, (int)this.animator.AnimatedValue);
            }
        }

        private void OnContentChanged(View oldvalue, View newvalue)
        {
            // Before load, the new view is only stored, and InitializeExpanderViewContent adds it
            // later. After load, the expander takes ownership: the replaced view is removed and
            // disposed, the new one is added and the animation runs again.
            if (!IsViewLoaded || isInDisposing || this.ContentView == null)
                return;

            if (oldvalue != null)
            {
                this.ContentView.RemoveChildrenInView(oldvalue);
                oldvalue.Dispose();
                oldvalue = null;
            }

            this.ContentView.AddChildView(newvalue);
            this.UpdateContentViewLayoutAndVisibility();
            this.InvalidateView();
        }

        /// <summary>
        /// Re-runs the layout animation so the content moves to the range for the new direction.
        /// </summary>
        private void OnExpandDirectionChanged(ExpandDirection oldvalue, ExpandDirection newvalue)
        {
            if (!IsViewLoaded || isInDisposing)
                return;

            this.UpdateContentViewLayoutAndVisibility();
            this.InvalidateView();
        }

        private void OnIsExpandedChanged(bool oldvalue, bool newvalue)
        {
            // When Content is null, neither the icon direction nor the animation is updated. The
            // new value is still kept in isExpanded.
            if (!IsViewLoaded || isInDisposing || this.HeaderView == null || this.Content == null)
                return;

            this.HeaderView.UpdateIconViewDirection(newvalue);
            this.UpdateContentViewLayoutAndVisibility();
            this.InvalidateView();
        }

        private void OnHeaderChanged(View oldvalue, View newvalue)
        {
            if (!IsViewLoaded || isInDisposing || this.HeaderView == null)
                return;

            // The icon is removed along with the old header and re-added by UpdateIconView, so the
            // order of icon and header is rebuilt from scratch.
            if (oldvalue != null)
            {
                this.HeaderView.RemoveChildrenInView(oldvalue);
                this.HeaderView.RemoveChildrenInView(this.HeaderView.IconView);
                oldvalue.Dispose();
                oldvalue = null;
            }
            else if (newvalue == null)
            {
                this.HeaderView.RemoveChildrenInView(this.HeaderView.IconView);
                return;
            }
            this.HeaderView.UpdateIconView();
            var contentIndex = this.HeaderIconPosition == IconPosition.End || this.HeaderView.IconView == null ? 0 : 1;
            this.HeaderView.AddChildView(newvalue, contentIndex);
            this.InvalidateView();
        }

        /// <summary>
        /// Only the icon placement and visibility are refreshed. The user header keeps the index it
        /// was added with.
        /// </summary>
        private void OnHeaderIconPositionChanged(IconPosition oldvalue, IconPosition newvalue)
        {
            if (!IsViewLoaded || isInDisposing || this.HeaderView == null)
                return;

            this.HeaderView.UpdateIconView();
            this.HeaderView.UpdateIconViewVisibilityBasedOnIconPosition();
            this.HeaderView.InvalidateView();
        }

        private void OnHeaderBackgroundColorChanged(Color oldvalue, Color newvalue)
        {
            if (!IsViewLoaded || isInDisposing || this.HeaderView == null)
                return;

            this.HeaderView.UpdateBackgroundColor(newvalue);
        }

        /// <summary>
        /// Does nothing when there is no icon view, for example when none was created.
        /// </summary>
        private void OnIconColorChanged(Color oldvalue, Color newvalue)
        {
            if (!IsViewLoaded || isInDisposing || this.HeaderView == null
                || this.HeaderView.IconView == null)
                return;

            this.HeaderView.IconView.SetTextColor(newvalue);
        }

        /// <summary>
        /// A replaced header container is removed and disposed, and the new one goes in at index 0.
        /// This only happens after load; before that, InitializeExpanderViewContent adds it.
        /// </summary>
        private void OnHeaderViewChanged(View oldvalue, View newvalue)
        {
            if (!IsViewLoaded || isInDisposing)
                return;

            if (oldvalue != null)
            {
                this.RemoveChildrenInView(oldvalue);
                oldvalue.Dispose();
                oldvalue = null;
            }

            this.AddChildView(newvalue, 0);
            this.InvalidateView();
        }

        /// <summary>
        /// Follows the same replace-and-dispose rule as OnHeaderViewChanged, also inserting at
        /// index 0.
        /// </summary>
        private void OnContentViewChanged(View oldvalue, View newvalue)
        {
            if (!IsViewLoaded || isInDisposing)
                return;

            if (oldvalue != null)
            {
                this.RemoveChildrenInView(oldvalue);
                oldvalue.Dispose();
                oldvalue = null;
            }

            this.AddChildView(newvalue, 0);
            this.InvalidateView();
        }
        private void OnActualVisualChanged(Xamarin.Forms.IVisual newValue)
        {
            // Only the Material visual creates an effects view. Other values leave any existing
            // EffectsView unchanged.
            if (newValue == Xamarin.Forms.VisualMarker.Material)
            {
                this.EffectsView = this.CreateEffectsView();
            }
        }

        /// <summary>
        /// Creates a transparent effects view with a 450 ms ripple and ShouldIgnoreTouches enabled.
        /// Its completion handler resets it after each ripple.
        /// </summary>
        private SfEffectsViewRenderer CreateEffectsView()
        {
            var effectsView = new SfEffectsViewRenderer(this.Context);
            effectsView.SetBackgroundColor(Color.Transparent);
            effectsView.RippleAnimationDuration = 450;
            effectsView.ShouldIgnoreTouches = true;
            effectsView.AnimationCompleted += EffectsView_AnimationCompleted;
            return effectsView;
        }

        private void EffectsView_AnimationCompleted(object sender, System.EventArgs e)
        {
            // The sender is checked with a type test, so an event from any other source is ignored
            // instead of throwing.
            var effectsView = sender as SfEffectsViewRenderer;
            if (effectsView != null)
                effectsView.Reset();
        }
        #endregion Private Methods
    }
}
