// Stand-in for Mono.Android's Java bridge: Java.Lang.Object (the base of every Android object, here a
// plain disposable object), the boxed Java.Lang.Float that animators hand out, and Android.Runtime.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        /// <summary>May be called more than once; the object stays usable afterwards.</summary>
        public void Dispose() => this.Dispose(true);

        protected virtual void Dispose(bool disposing)
        {
        }

        public static explicit operator float(Object value) => ((Float)value).FloatValue();

        public static explicit operator int(Object value) => (int)Math.Round(((Float)value).FloatValue());
    }

    public sealed class Float : Object
    {
        private readonly float value;

        public Float(float value) => this.value = value;

        public float FloatValue() => this.value;
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>There are no generated resource ids to update.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}
