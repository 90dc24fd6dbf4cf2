// Stand-in for Plugin.Media: picking a photo asks for a file path with the top page's prompt.
using System.IO;
using System.Threading.Tasks;
using Libraries;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        /// <summary>
        /// Always true in this stub, whereas Plugin.Media reports whether the device can pick
        /// photos at all.
        /// </summary>
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            string path = await Device.InvokeOnMainThreadAsync(() => TopPage.Find().DisplayPromptAsync("Pick photo", "Path of the photo"));
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            return new MediaFile(path);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public class PickMediaOptions
    {
    }

    public class MediaFile
    {
        internal MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }
}
