/*
 * Extracts plain text from a Word document by reading it through a Java-style input stream and a
 * word extractor, after checking that the path is set and exists.
 */
using System;
using System.IO;
using java.io;
using org.textmining.text.extraction;

namespace TextMiningTool.Readers
{
    public class DocFileReader : IFileReader
    {
        public string GetText(string fileName)
        {
            if (String.IsNullOrEmpty(fileName)) throw new ArgumentException(null, "fileName");
            if (!System.IO.File.Exists(fileName)) throw new ArgumentException("File '" + fileName + "' is not found");

            string content = "";
            // The stream is opened before the try, so a failure while opening it is not wrapped by
            // the catch below.
            FileInputStream inputStream = new FileInputStream(fileName);
            try
            {
                content = new WordExtractor().extractText(inputStream);
            }
            catch (Exception ex)
            {
                throw new Exception("Error during text extraction from Doc-file: " + fileName + Environment.NewLine + ex.Message);
            }
            finally
            {
                // Runs in finally, so the stream is released whether extraction succeeds or
                // throws.
                inputStream.close();
            }
            return content;
        }
    }
}
