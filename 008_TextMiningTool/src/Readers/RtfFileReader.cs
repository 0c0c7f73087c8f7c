/*
 * Converts an RTF file to plain text by loading its markup into a hidden RichTextBox and reading
 * back the Text property.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace TextMiningTool.Readers
{
     /// <summary>
    /// This is implementation of IFileReader interface for Rtf-files
    /// </summary>
    public class RtfFileReader : IFileReader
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
            // Created before the try block so the finally block can dispose it on every path.
            RichTextBox rtb = new System.Windows.Forms.RichTextBox();

            try
            {
                // The file is decoded as code page 1251 before parsing.
                using (TextReader reader = new StreamReader(fileName, Encoding.GetEncoding(Constants.RUSSIAN_CODE_PAGE)))
                {
                    // Setting Rtf parses the markup. Content that is not valid RTF throws, and the
                    // catch below rewraps the error with the file name.
                    rtb.Rtf = reader.ReadToEnd();
                    result = rtb.Text;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error during text extraction from Rtf-file: " + fileName + Environment.NewLine + ex.Message);
            }
            finally
            {
                rtb.Dispose();
            }

            return result;
        }
    }
}
