// Stand-in for FFImageLoading (Forms, Work, Transformations) and ImageCircle: Xamarin.Forms images whose loading, caching and circle settings are kept, not applied.
using System;
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }

        public ImageSource ErrorPlaceholder { get; set; }

        public TimeSpan? CacheDuration { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public int RetryCount { get; set; }

        public int RetryDelay { get; set; }

        public List<ITransformation> Transformations { get; set; }
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        /// <summary>
        /// The border size is dropped here and nothing is cropped, whereas FFImageLoading's
        /// transformation draws a circle with a border that wide.
        /// </summary>
        public CircleTransformation(double borderSize)
        {
        }

        public string BorderHexColor { get; set; }
    }
}

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
        public Color BorderColor { get; set; }

        public float BorderThickness { get; set; }
    }
}
