/*
 * Reads a whole text file into one string, decoding it with the code page taken from Constants,
 * and rewraps any read failure with the file name.
 */
using System;
using System.IO;
using System.Text;

namespace TextMiningTool.Readers
{
    public sealed class TxtFileReader : IFileReader
    {
        #region IFileReader Implementation
        #region IFileReader Members

        public string GetText(string fileName)
        {
            if (String.IsNullOrEmpty(fileName)) throw new ArgumentException(null, "fileName");
            // Both checks run outside the try, so they surface as ArgumentException rather than
            // the wrapped Exception.
            if (!File.Exists(fileName)) throw new ArgumentException("File '" + fileName + "' is not found");

            string text = String.Empty;
            try
            {
                // The using block disposes the reader, closing the file even when ReadToEnd
                // throws.
                using (TextReader txtReader = new StreamReader(fileName, Encoding.GetEncoding(Constants.RUSSIAN_CODE_PAGE)))
                {
                    text = txtReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error during text extraction from Text-file: " + fileName + Environment.NewLine + ex.Message);
            }
            return text;
        }
        #endregion

        #endregion
    }
}
