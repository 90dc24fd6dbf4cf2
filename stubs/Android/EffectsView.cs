// Stand-in for the Material ripple view (SfEffectsViewRenderer) that the expander header uses with the
// Material visual: a frame that keeps its settings and runs a ripple to its end at once, raising
// AnimationCompleted.
using System;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Syncfusion.XForms.Android.EffectsView
{
    public enum SfEffects
    {
        RippleAll,
    }

    public enum RippleStartPosition
    {
        Auto,
    }

    public class SfEffectsViewRenderer : FrameLayout
    {
        public SfEffectsViewRenderer(Context context)
            : base(context)
        {
        }

        public event EventHandler AnimationCompleted;

        public double RippleAnimationDuration { get; set; }

        public bool ShouldIgnoreTouches { get; set; }

        public void ApplyEffects(SfEffects effects, RippleStartPosition position, Point touchPoint, bool repeat) => this.AnimationCompleted?.Invoke(this, EventArgs.Empty);

        /// <summary>A finished ripple leaves nothing behind to clear.</summary>
        public void Reset()
        {
        }
    }
}
