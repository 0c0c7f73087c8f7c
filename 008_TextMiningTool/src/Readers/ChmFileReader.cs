/*
 * Turns a compiled help file into plain text. hh.exe unpacks it into a new folder under the
 * application's Temp directory, HtmlFileReader reads every HTML file found there, and the results
 * are concatenated before the folder is deleted. Any failure is rethrown as a plain Exception
 * naming the file.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace TextMiningTool.Readers
{
    /// <summary>
    /// This is implementation of IFileReader interface for Chm-files
    /// </summary>
    /// 
    public class ChmFileReader : IFileReader
    {
        #region Fields

        /// <summary>
        /// Starts with a backslash because GetApplicationPath returns a directory without a
        /// trailing separator, e.g. C:\App plus \Temp\Chm_ plus a GUID gives C:\App\Temp\Chm_
        /// followed by the GUID.
        /// </summary>
        private const String EXTRACTION_FOLDER_NAME_PREFIX = @"\Temp\Chm_";
        /// <summary>
        /// Matches both .htm and .html files.
        /// </summary>
        private const String HTML_FILES_PATTERN = "*.htm*";

        #endregion

        #region Public methods

        /// <summary>
        /// Extracts the text from the html files of a directory.
        /// </summary>
        /// <param name="directoryName">Name of the directory.</param>
        /// <returns></returns>
        private String ExtractTextFromHtmlFiles(String directoryName)
        {
            if (String.IsNullOrEmpty(directoryName))
            {
                throw new ArgumentException(null, "directoryName");
            }

            if (!Directory.Exists(directoryName))
            {
                throw new ArgumentException("Directory '" + directoryName + "' is not found");
            }

            // Subfolders are searched too, so pages anywhere in the unpacked tree are included.
            String[] htmlFiles = Directory.GetFiles(directoryName, HTML_FILES_PATTERN, SearchOption.AllDirectories);

            HtmlFileReader htmlExtractor = new HtmlFileReader();
            String textFromHtmlFiles = String.Empty;

            foreach (String htmlFile in htmlFiles)
            {
                // Pieces are joined with no separator, in the order GetFiles returns them.
                textFromHtmlFiles += htmlExtractor.GetText(htmlFile);
            }

            return textFromHtmlFiles;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public String GetText(String fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(null, "fileName");
            }

            if (!File.Exists(fileName))
            {
                throw new ArgumentException("File '" + fileName + "' is not found");
            }

            String result = "";

            try
            {
                // A fresh GUID gives each call its own extraction folder.
                String subFolder = Guid.NewGuid().ToString();
                String extractionFolderName = Helper.GetApplicationPath() + EXTRACTION_FOLDER_NAME_PREFIX + subFolder;
                

                // Argument {1} is the target folder and {0} the help file, so the folder comes
                // first on the command line. WaitForExit ensures unpacking has finished before the
                // folder is scanned.
                Process.Start("hh.exe", String.Format("-decompile \"{1}\" \"{0}\"", fileName, extractionFolderName)).WaitForExit();
                
                result = ExtractTextFromHtmlFiles(extractionFolderName);

                Directory.Delete(extractionFolderName, true);
            }
            catch (Exception ex)
            {
                throw new Exception("Error during text extraction from Chm-file: " + fileName + Environment.NewLine + ex.Message);
            }     
            
            return result;
        }

        #endregion
    }
}
