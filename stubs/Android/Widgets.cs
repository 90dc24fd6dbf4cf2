// Stand-in for Mono.Android's widgets (Android.Widget): a frame layout that puts its children at its
// top-left corner, a linear layout that puts them one below the other, a vertical scroll view whose
// offset stays within its content, and a text view that keeps its text, size, typeface and colour.
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => this.MeasureChildren(widthMeasureSpec, heightMeasureSpec, false);

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom) => this.LayoutChildren(false);

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }
        }
    }

    /// <summary>Vertical: one below the other. Horizontal is sized like a frame (the expander header places its own children).</summary>
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context)
        {
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Orientation Orientation { get; set; }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => this.MeasureChildren(widthMeasureSpec, heightMeasureSpec, this.Orientation == Orientation.Vertical);

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom) => this.LayoutChildren(this.Orientation == Orientation.Vertical);

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }
        }
    }

    /// <summary>Measures its content with an unbounded height; lays it out at its top, moved up by the scroll offset.</summary>
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context)
            : base(context)
        {
        }

        public bool FillViewport { get; set; }

        /// <summary>As Android: the offset stays between 0 and the content's height less the view's.</summary>
        public override void ScrollTo(int x, int y)
        {
            var content = this.GetChildAt(0);
            base.ScrollTo(x, Math.Max(0, Math.Min(y, content == null ? 0 : content.Height - this.Height)));
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => this.MeasureChildren(widthMeasureSpec, heightMeasureSpec, true);

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            this.ScrollTo(this.ScrollX, this.ScrollY);
        }
    }

    public class TextView : View
    {
        private Color textColor;

        public TextView(Context context)
            : base(context)
        {
        }

        public string Text { get; set; }
        public float TextSize { get; set; }
        public GravityFlags Gravity { get; set; }
        public Typeface Typeface { get; set; }
        public int CurrentTextColor => this.textColor.ToArgb();

        public void SetTextColor(Color color) => this.textColor = color;
    }
}
