// Stand-in for Mono.Android's view system (Android.Views): views keep their frame, measured size,
// padding, scroll offset, visibility and background; Measure and Layout call the virtual OnMeasure
// and OnLayout; a view group keeps its children, and adding a view to an attached parent attaches
// its subtree (removing it detaches it); a touch goes to the topmost child under it; a gesture
// detector turns a down and an up without a move into a single tap. RequestLayout schedules
// nothing: whoever drives the screen measures and lays it out again.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }

    public enum LayoutDirection
    {
        Ltr = 0,
        Rtl = 1,
    }

    public enum TextAlignment
    {
        Center = 4,
    }

    [Flags]
    public enum GravityFlags
    {
        Center = 17,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = int.MinValue,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
    }

    public class View : Java.Lang.Object
    {
        private int minimumWidth;
        private int minimumHeight;

        public View(Context context) => this.Context = context;

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        public virtual Resources Resources => this.Context.Resources;

        public ViewGroup Parent { get; internal set; }

        public bool IsAttachedToWindow { get; private set; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => this.Right - this.Left;
        public int Height => this.Bottom - this.Top;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }

        public float Alpha { get; set; } = 1;
        public ViewStates Visibility { get; set; }
        public LayoutDirection LayoutDirection { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public string ContentDescription { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public Drawable Background { get; private set; }

        /// <summary>The view's top: there is no translation here.</summary>
        public float GetY() => this.Top;

        public void SetBackgroundColor(Color color) => this.Background = new ColorDrawable(color);

        public void SetMinimumWidth(int width) => this.minimumWidth = width;

        public void SetMinimumHeight(int height) => this.minimumHeight = height;

        public void RequestLayout()
        {
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            this.PaddingLeft = left;
            this.PaddingTop = top;
            this.PaddingRight = right;
            this.PaddingBottom = bottom;
        }

        public virtual void ScrollTo(int x, int y)
        {
            this.ScrollX = x;
            this.ScrollY = y;
        }

        /// <summary>
        /// Always runs OnMeasure; Android's measure skips it when the specs are unchanged and no
        /// layout was requested, and throws if OnMeasure never calls SetMeasuredDimension.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => this.OnMeasure(widthMeasureSpec, heightMeasureSpec);

        public void Layout(int left, int top, int right, int bottom)
        {
            var changed = left != this.Left || top != this.Top || right != this.Right || bottom != this.Bottom;
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
            this.OnLayout(changed, left, top, right, bottom);
        }

        /// <summary>The window position of the view's top-left corner, as x then y.</summary>
        public void GetLocationInWindow(int[] location)
        {
            location[0] = location[1] = 0;
            for (View view = this; view != null; view = view.Parent)
            {
                location[0] += view.Left - (view.Parent?.ScrollX ?? 0);
                location[1] += view.Top - (view.Parent?.ScrollY ?? 0);
            }
        }

        public virtual bool DispatchTouchEvent(MotionEvent e) => this.OnTouchEvent(e);

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            this.MeasuredWidth = measuredWidth;
            this.MeasuredHeight = measuredHeight;
        }

        /// <summary>As Android: the spec's size if it has a mode, else the minimum size.</summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Under an AtMost spec the view takes the smaller of its minimum and the spec's size,
            // so a minimum of 0 under AtMost 360 gives 0, where Android's default onMeasure takes
            // the spec's 360; Android also counts the background's minimum size.
            this.SetMeasuredDimension(ResolveSize(this.minimumWidth, widthMeasureSpec), ResolveSize(this.minimumHeight, heightMeasureSpec));
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal static int ResolveSize(int size, int measureSpec)
        {
            switch (MeasureSpec.GetMode(measureSpec))
            {
                case MeasureSpecMode.Exactly:
                    return MeasureSpec.GetSize(measureSpec);
                case MeasureSpecMode.AtMost:
                    return Math.Min(size, MeasureSpec.GetSize(measureSpec));
                default:
                    return size;
            }
        }

        internal virtual void DispatchAttachedToWindow()
        {
            if (!this.IsAttachedToWindow)
            {
                this.IsAttachedToWindow = true;
                this.OnAttachedToWindow();
            }
        }

        internal virtual void DispatchDetachedFromWindow()
        {
            if (this.IsAttachedToWindow)
            {
                this.OnDetachedFromWindow();
                this.IsAttachedToWindow = false;
            }
        }

        public static class MeasureSpec
        {
            public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        }
    }

    public abstract class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        protected ViewGroup(Context context)
            : base(context)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int ChildCount => this.children.Count;

        public View GetChildAt(int index) => index >= 0 && index < this.children.Count ? this.children[index] : null;

        public int IndexOfChild(View child) => this.children.IndexOf(child);

        public void AddView(View child) => this.AddView(child, -1);

        /// <summary>As Android: throws if the child has a parent or the index is past the end; -1 appends.</summary>
        public void AddView(View child, int index)
        {
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }

            if (index > this.children.Count || index < -1)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "index=" + index + " count=" + this.children.Count);
            }

            this.children.Insert(index < 0 ? this.children.Count : index, child);
            child.Parent = this;
            if (this.IsAttachedToWindow)
            {
                child.DispatchAttachedToWindow();
            }
        }

        public void RemoveView(View child) => this.RemoveViewAt(this.children.IndexOf(child));

        public void RemoveViewAt(int index)
        {
            var child = this.GetChildAt(index);
            if (child != null)
            {
                this.children.RemoveAt(index);
                child.Parent = null;
                child.DispatchDetachedFromWindow();
            }
        }

        public void RemoveAllViews()
        {
            while (this.children.Count > 0)
            {
                this.RemoveViewAt(this.children.Count - 1);
            }
        }

        /// <summary>
        /// Both settings are dropped; Android keeps them to clip the children's drawing, and
        /// nothing is drawn here.
        /// </summary>
        public void SetClipChildren(bool clipChildren)
        {
        }

        public void SetClipToPadding(bool clipToPadding)
        {
        }

        /// <summary>Offers the touch to the topmost visible child under it, then to this view.</summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Each event is hit-tested anew, so an up goes wherever it falls; Android sends the
            // rest of a gesture to the child that took its down event and lets the group intercept
            // it first.
            float x = e.X + this.ScrollX, y = e.Y + this.ScrollY;
            for (var i = this.children.Count - 1; i >= 0; i--)
            {
                var child = this.children[i];
                if (child.Visibility != ViewStates.Visible || x < child.Left || x >= child.Right || y < child.Top || y >= child.Bottom)
                {
                    continue;
                }

                e.OffsetLocation(this.ScrollX - child.Left, this.ScrollY - child.Top);
                var handled = child.DispatchTouchEvent(e);
                e.OffsetLocation(child.Left - this.ScrollX, child.Top - this.ScrollY);
                if (handled)
                {
                    return true;
                }
            }

            return this.OnTouchEvent(e);
        }

        protected abstract override void OnLayout(bool changed, int left, int top, int right, int bottom);

        /// <summary>Measures the children that are not gone (one below the other: with an unbounded height) and sizes this view around them.</summary>
        internal void MeasureChildren(int widthMeasureSpec, int heightMeasureSpec, bool stackVertically)
        {
            int width = 0, height = 0;
            foreach (var child in this.Shown())
            {
                child.Measure(widthMeasureSpec, stackVertically ? 0 : heightMeasureSpec);
                width = Math.Max(width, child.MeasuredWidth);
                height = stackVertically ? height + child.MeasuredHeight : Math.Max(height, child.MeasuredHeight);
            }

            this.SetMeasuredDimension(
                ResolveSize(width + this.PaddingLeft + this.PaddingRight, widthMeasureSpec),
                ResolveSize(height + this.PaddingTop + this.PaddingBottom, heightMeasureSpec));
        }

        /// <summary>Places the children that are not gone at the top-left corner, or one below the other.</summary>
        internal void LayoutChildren(bool stackVertically)
        {
            var top = this.PaddingTop;
            foreach (var child in this.Shown())
            {
                child.Layout(this.PaddingLeft, top, this.PaddingLeft + child.MeasuredWidth, top + child.MeasuredHeight);
                top += stackVertically ? child.MeasuredHeight : 0;
            }
        }

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            this.children.ToList().ForEach(child => child.DispatchAttachedToWindow());
        }

        internal override void DispatchDetachedFromWindow()
        {
            this.children.ToList().ForEach(child => child.DispatchDetachedFromWindow());
            base.DispatchDetachedFromWindow();
        }

        private List<View> Shown() => this.children.Where(child => child.Visibility != ViewStates.Gone).ToList();

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                this.Width = width;
                this.Height = height;
            }

            public int Width { get; }

            public int Height { get; }
        }
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; private set; }
        public float X { get; private set; }
        public float Y { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }

        /// <summary>An event at window position x, y (the window is the whole screen here).</summary>
        public static MotionEvent Obtain(long downTime, long eventTime, int action, float x, float y, int metaState)
        {
            // Times and meta state are dropped, unlike Android, whose event keeps them.
            return new MotionEvent { Action = (MotionEventActions)action, X = x, Y = y, RawX = x, RawY = y };
        }

        public void OffsetLocation(float deltaX, float deltaY)
        {
            this.X += deltaX;
            this.Y += deltaY;
        }
    }

    public class GestureDetector : Java.Lang.Object
    {
        /// <summary>
        /// Fixed at 8 px; Android's detector takes its slop from ViewConfiguration for the display.
        /// </summary>
        private const float TouchSlop = 8;
        private readonly IOnGestureListener listener;
        private MotionEvent down;
        private bool moved;

        public GestureDetector(Context context, IOnGestureListener listener) => this.listener = listener;

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);

            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);

            void OnLongPress(MotionEvent e);

            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);

            void OnShowPress(MotionEvent e);

            bool OnSingleTapUp(MotionEvent e);
        }

        /// <summary>
        /// Only OnDown and OnSingleTapUp ever reach the listener, and any action but down or move
        /// ends the gesture; Android's detector also calls OnShowPress, OnLongPress, OnScroll and
        /// OnFling, and gives no tap after a cancel.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    this.down = e;
                    this.moved = false;
                    return this.listener.OnDown(e);
                case MotionEventActions.Move:
                    this.moved |= this.down != null && (Math.Abs(e.RawX - this.down.RawX) > TouchSlop || Math.Abs(e.RawY - this.down.RawY) > TouchSlop);
                    return false;
                default:
                    var tapped = this.down != null && !this.moved;
                    this.down = null;
                    return tapped && this.listener.OnSingleTapUp(e);
            }
        }
    }
}
