using System.IO;
using System.Text;

namespace EvlaZo.Common
{
    /// <summary>
    /// File helpers. Errors are passed on to the caller (UpdateConnGuidePack catches IOException
    /// from FileCoppy; RequestNewVersionHotKey lets WriteFile errors through).
    /// </summary>
    public class FileOperate
    {
        /// <summary>
        /// Copies src to dst, overwriting dst.
        /// </summary>
        public static void FileCoppy(string src, string dst)
        {
            File.Copy(src, dst, true);
        }

        /// <summary>
        /// Deletes the file if it exists.
        /// </summary>
        public static void FileDel(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Deletes the folder and everything in it, if it exists.
        /// </summary>
        public static void DeleteFolder(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// Writes the text as UTF-8 (no BOM), replacing the file.
        /// </summary>
        public static void WriteFile(string path, string content)
        {
            File.WriteAllText(path, content, new UTF8Encoding(false));
        }

        public static string ReadFile(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }
    }
}
