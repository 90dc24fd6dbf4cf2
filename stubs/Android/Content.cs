// Stand-in for Mono.Android's context, resources and graphics types (Android.Content, .Content.Res,
// .Util, .App, .Graphics, .Graphics.Drawables): a screen 360 pixels wide at density 1 with a
// left-to-right configuration; an activity whose window attaches the view it is given; colours,
// points and typefaces kept as plain values.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public virtual Resources Resources => Resources.System;

        public virtual AssetManager Assets { get; } = new AssetManager();
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public Configuration Configuration { get; } = new Configuration();
    }

    public class Configuration : Java.Lang.Object
    {
        public LayoutDirection LayoutDirection { get; } = LayoutDirection.Ltr;
    }

    public class AssetManager : Java.Lang.Object
    {
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; } = 1;

        public int WidthPixels { get; } = 360;
    }
}

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    /// <summary>A screen: SetContentView puts a view into the window, which attaches it.</summary>
    public class Activity : Context
    {
        private readonly FrameLayout window;

        public Activity()
        {
            this.window = new FrameLayout(this);
            this.window.DispatchAttachedToWindow();
        }

        public void SetContentView(View view)
        {
            this.window.RemoveAllViews();
            this.window.AddView(view);
        }
    }
}

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            this.R = r;
            this.G = g;
            this.B = b;
            this.A = a;
        }

        public static Color Transparent => new Color(0, 0, 0, 0);

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public int ToArgb() => (this.A << 24) | (this.R << 16) | (this.G << 8) | this.B;

        public bool Equals(Color other) => this.ToArgb() == other.ToArgb();

        public override bool Equals(object obj) => obj is Color other && this.Equals(other);

        public override int GetHashCode() => this.ToArgb();

        public static bool operator ==(Color left, Color right) => left.Equals(right);

        public static bool operator !=(Color left, Color right) => !left.Equals(right);
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface Default { get; } = new Typeface();

        /// <summary>No font file is read (the app ships none here): every asset gives a plain typeface.</summary>
        public static Typeface CreateFromAsset(AssetManager manager, string path) => new Typeface();
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) => this.Color = color;

        public Color Color { get; }
    }
}
