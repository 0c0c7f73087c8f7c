using System;
using System.IO;

namespace TextMiningTool.Readers
{
    /// <summary>
    /// This is implementation of IFileReader interface for pdf files
    /// </summary>

    public class PdfFileReader : IFileReader
    {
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
            org.pdfbox.pdmodel.PDDocument document = null;

            try
            {
                // PDFBox is Java code run through IKVM, which is why the package and method names
                // are Java-style.
                document = org.pdfbox.pdmodel.PDDocument.load(fileName);
                // Returns the text of all pages as one string.
                result = new org.pdfbox.util.PDFTextStripper().getText(document);
            }
            catch (Exception ex)
            {
                // Only the inner message is kept. The original exception type and stack trace are
                // not passed on.
                throw new Exception("Error during text extraction from  Pdf-file: " + fileName + Environment.NewLine + ex.Message);
            }
            finally
            {
                // The loaded document is closed whether extraction succeeds or throws.
                if (document != null)
                {
                    document.close();
                }
            }

            return result;
        }
    }
}
