using System;
using System.IO;
using TextMiningTool.Readers;

namespace TextMiningTool
{
    /// <summary>
    /// This class manages the process of extraction the text from files
    /// </summary>
   
    public static class FileMaster
    {
        #region Fields

        private const String FILE_EXTENSION_DIVIDER = ".";

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects the file reader.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public static IFileReader SelectReader(String fileName)
        {
            // Select the appropriate file reader
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(null, "fileName");
            }

            // The extension is the text after the last dot, lowercased, so "Report.PDF" gives
            // "pdf". With no dot, LastIndexOf gives -1 and the whole name becomes the extension.
            Int32 dividerPosition = fileName.LastIndexOf(FILE_EXTENSION_DIVIDER);
            String fileExtension = fileName.Substring(dividerPosition + 1, fileName.Length - dividerPosition - 1).ToLower();

            IFileReader reader = null;

            // Case values must be lowercase and have no dot to match.
            switch (fileExtension)
            {
                case Constants.CHM_EXTENSION:
                    {
                        reader = new ChmFileReader();
                        break;
                    }
                case Constants.DOC_EXTENSION:
                    {
                        reader = new DocFileReader();
                        break;
                    }
                case Constants.HTML_EXTENSION:
                case Constants.HTM_EXTENSION:
                    {
                        reader = new HtmlFileReader();
                        break;
                    }
                case Constants.PDF_EXTENSION:
                    {
                        reader = new PdfFileReader();
                        break;
                    }
                case Constants.RTF_EXTENSION:
                    {
                        reader = new RtfFileReader();
                        break;
                    }
                case Constants.TXT_EXTENSION:
                    {
                        reader = new TxtFileReader();
                        break;
                    }
                // Any other extension, including rar and zip, is read as plain text.
                default:
                    {
                        reader = new TxtFileReader();
                        break;
                    }
            }

            return reader;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="inputFile">The input file.</param>
        /// <returns></returns>
        public static String GetText(String inputFile)
        {
           // SelectReader never returns null, because every branch creates a reader.
           IFileReader reader = SelectReader(inputFile);
            return reader.GetText(inputFile);
        }

        /// <summary>
        /// Processes the specified input file.
        /// </summary>
        /// <param name="inputFile">The input file.</param>
        /// <param name="outputFile">The output file.</param>
        
        public static void Process(String inputFile, String outputFile)
        {
            // The whole text is read before the output file is touched.
            SaveText(outputFile, GetText(inputFile));
        }

        /// <summary>
        /// Saves the text.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="text">The text.</param>
        
        public static void SaveText(String fileName, String text)
        {
            // Any existing output file is replaced.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            // CreateText writes UTF-8, whatever code page the input used.
            using (StreamWriter outFile = File.CreateText(fileName))
            {
                outFile.Write(text);
            }
        }

        #endregion
    }
}
