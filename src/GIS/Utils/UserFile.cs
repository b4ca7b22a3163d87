/*
 * Builds a path to a randomly named file with the given extension inside a folder. The file itself
 * is not created.
 */
using System.IO;

namespace GIS.Utils
{
    public static class UserFile
    {
        public static string RandomFileName(string folder, string extension)
        {
            string file = Path.ChangeExtension(Path.GetRandomFileName(), extension);
            return Path.Combine(folder, file);
        }
    }
}
