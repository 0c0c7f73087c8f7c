using System;
using System.Reflection;

namespace TextMiningTool
{
    /// <summary>
    /// Helper class
    /// </summary>
    public static class Helper
    {
        private const int FILE_PREFIX_LENGTH = 8;

        /// <summary>
        /// Gets the path to application executable
        /// </summary>
        /// <returns></returns>
        public static String GetApplicationPath()
        {
            String directoryName = GetDirectoryName(Assembly.GetCallingAssembly().CodeBase);

            directoryName = new Uri(directoryName).LocalPath;

            return directoryName;
        }

        /// <summary>
        /// Removes from the full path file name
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public static String GetDirectoryName(String fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(null, "fileName");
            }

            // Both separators are checked because CodeBase uses '/' and Windows paths use '\'.
            Int32 dividerPosition = fileName.LastIndexOf("/");
            Int32 slashPosition = fileName.LastIndexOf(@"\");
            dividerPosition = (slashPosition > dividerPosition) ? slashPosition : dividerPosition;

            // A name without any separator gives -1 here, and Substring throws.
            return fileName.Substring(0, dividerPosition);
        }
    }
}
