// Stand-in for Mono.Android's animators (Android.Animation, Android.Views.Animations). Animations are
// switched off on this device, as on the Phone stand-in: Start steps each animator from its first
// value to its last at once, raising Update for both and then AnimationEnd. Interpolators are only
// kept, since no value in between is shown.
using System;

namespace Android.Animation
{
    public interface ITimeInterpolator
    {
    }

    public abstract class Animator : Java.Lang.Object
    {
        public event EventHandler AnimationEnd;

        public ITimeInterpolator Interpolator { get; private set; }

        public abstract void Start();

        /// <summary>Nothing is ever left running, so there is nothing to end.</summary>
        public void End()
        {
        }

        public void SetInterpolator(ITimeInterpolator value) => this.Interpolator = value;

        protected void OnAnimationEnd() => this.AnimationEnd?.Invoke(this, EventArgs.Empty);
    }

    public class ValueAnimator : Animator
    {
        private float[] values;

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public long Duration { get; private set; }

        public Java.Lang.Object AnimatedValue { get; private set; }

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { values = values };

        public ValueAnimator SetDuration(long duration)
        {
            this.Duration = duration;
            return this;
        }

        public override void Start()
        {
            foreach (var value in new[] { this.values[0], this.values[this.values.Length - 1] })
            {
                this.AnimatedValue = new Java.Lang.Float(value);
                this.Update?.Invoke(this, new AnimatorUpdateEventArgs());
            }

            this.OnAnimationEnd();
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
        }
    }

    public class AnimatorSet : Animator
    {
        private Animator[] items = new Animator[0];

        public void PlayTogether(params Animator[] items) => this.items = items;

        public override void Start()
        {
            foreach (var item in this.items)
            {
                item.Start();
            }

            this.OnAnimationEnd();
        }
    }
}

namespace Android.Views.Animations
{
    using Android.Animation;

    public class AccelerateInterpolator : Java.Lang.Object, ITimeInterpolator
    {
    }

    public class DecelerateInterpolator : Java.Lang.Object, ITimeInterpolator
    {
    }

    public class AccelerateDecelerateInterpolator : Java.Lang.Object, ITimeInterpolator
    {
    }

    public class LinearInterpolator : Java.Lang.Object, ITimeInterpolator
    {
    }
}
