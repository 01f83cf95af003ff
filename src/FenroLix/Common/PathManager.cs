using System.IO;
using FenroLix.Common.Global;

namespace FenroLix.Common
{
    /// <summary>
    /// Paths of user files kept in the sandbox (Application.persistentDataPath).
    /// </summary>
    public static class PathManager
    {
        /// <summary>
        /// File name of the saved head portrait inside a user's folder.
        /// </summary>
        public static readonly string headPortraitFilePathName = "HeadPortrait/headPortrait.png";

        /// <summary>
        /// Path of a file in the user's own sandbox folder: sandbox/user/userId/fileName.
        /// </summary>
        public static string PathToUserPath(string fileName, long userId)
        {
            return string.Format("{0}/user/{1}/{2}", Globals.SandboxRoot, userId, fileName);
        }

        /// <summary>
        /// Full path of an image given relative to the sandbox root.
        /// </summary>
        public static string GetImageFullPath(string relaPath)
        {
            return Path.Combine(Globals.SandboxRoot, relaPath.TrimStart('/', '\\'));
        }
    }
}
