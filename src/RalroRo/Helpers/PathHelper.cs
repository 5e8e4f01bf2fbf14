using System;
using System.IO;

namespace RalroRo.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// The user's documents folder, ending with a separator so that a file name can follow.
        /// </summary>
        public static string Documents
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + Path.DirectorySeparatorChar; }
        }
    }
}
