// Stand-in for Plugin.FilePicker: asks for a file path with the top page's prompt and reads that file.
using System.IO;
using System.Threading.Tasks;
using Libraries;
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static FilePickerImplementation Current { get; } = new FilePickerImplementation();
    }

    public class FilePickerImplementation
    {
        /// <summary>
        /// The allowedTypes argument is ignored here, whereas Plugin.FilePicker limits its native
        /// picker to those file types.
        /// </summary>
        public async Task<FileData> PickFile(string[] allowedTypes = null)
        {
            string path = await Device.InvokeOnMainThreadAsync(() => TopPage.Find().DisplayPromptAsync("Attach file", "Path of the file"));
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            return new FileData(path, File.ReadAllBytes(path));
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        internal FileData(string filePath, byte[] dataArray)
        {
            FilePath = filePath;
            FileName = Path.GetFileName(filePath);
            DataArray = dataArray;
        }

        public string FileName { get; }

        public string FilePath { get; }

        public byte[] DataArray { get; }

        public Stream GetStream()
        {
            return new MemoryStream(DataArray, false);
        }
    }
}
