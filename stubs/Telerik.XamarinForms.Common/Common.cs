// Stand-in for Telerik UI for Xamarin, Common: the property-changed base class, event arguments, font weight and animation settings (kept, not run).
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Common
{
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ValueChangedEventArgs<T> : EventArgs
    {
    }

    public enum FontWeight
    {
        Medium
    }

    public abstract class RadAnimation
    {
        public Easing Easing { get; set; }

        public string PropertyPath { get; set; }

        public bool RepeatForever { get; set; }

        public object Target { get; set; }
    }

    public class RadDoubleAnimation : RadAnimation
    {
        public double? From { get; set; }

        public double? To { get; set; }
    }
}
