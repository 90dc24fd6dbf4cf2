/*
 * Reads files embedded as manifest resources in the assembly that contains this class, matching
 * them by a substring of the resource name. GetResourceStream opens the first match, and
 * GetResourceSize measures it and disposes the stream. GetResourceNamesFromFolder returns the part
 * of each matching name that follows the folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace elvenex.Helpers
{
    internal static class ResourceHelper
    {
        public static Stream GetResourceStream(string fileName)
        {
            var assembly = GetCurrentAssembly();

            // Because of the substring match, the first name containing fileName wins; with no
            // match, First throws InvalidOperationException.
            var resourceName = assembly.GetManifestResourceNames().Where(p => p.Contains(fileName)).First();

            return assembly.GetManifestResourceStream(resourceName);
        }

        public static long GetResourceSize(string fileName)
        {
            using (Stream stream = GetResourceStream(fileName))
            {
                return stream.Length;
            }
        }

        public static IEnumerable<string> GetResourceNamesFromFolder(string folderName)
        {
            return GetCurrentAssembly().GetManifestResourceNames().Where(p => p.Contains(folderName)).Select(p => GetFileName(folderName, p));
        }

        private static Assembly GetCurrentAssembly()
        {
            return Assembly.Load(new AssemblyName(typeof(ResourceHelper).GetTypeInfo().Assembly.GetName().Name));
        }

        private static string GetFileName(string folderName, string resourceName)
        {
            var indexOf = resourceName.IndexOf(folderName);
            // Skips the folder name and one separator character; for example, folder "Data" in
            // "App.Data.a.json" yields "a.json".
            return resourceName.Substring(indexOf + folderName.Length + 1);
        }
    }
}
