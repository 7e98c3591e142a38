using System.IO;

namespace XmlExplorer
{
    /// <summary>
    /// Resolves the paths stored in the assets against the folder of the last opened XML file, or
    /// against the working folder before one is opened.
    /// </summary>
    public class FileSystem
    {
        public static readonly FileSystem Instance = new FileSystem();

        public string sRootFolder = Directory.GetCurrentDirectory();

        public string GetFileName(string sPath)
        {
            return Path.Combine(sRootFolder, sPath);
        }

        /// <summary>
        /// Size in bytes, or 0 when no file stands at this path.
        /// </summary>
        public long GetFileSize(string sPath)
        {
            FileInfo oFileInfo = new FileInfo(GetFileName(sPath));
            return oFileInfo.Exists ? oFileInfo.Length : 0;
        }
    }
}
