/*
 * Reads an HTML file as code page 1251 text and reduces it to plain text in three regex passes:
 * script blocks are removed, then the remaining tags and named entities, then long runs of line
 * breaks are collapsed. Errors are rethrown as a plain Exception naming the file.
 */
using System;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace TextMiningTool.Readers
{
    /// <summary>
    /// This is implementation of IFileReader interface for Html-files
    /// </summary>
    
    public class HtmlFileReader : IFileReader
    {
        #region Fields

        private const String SCRIPT_TAG_START = "<script";
        private const String SCRIPT_TAG_END = "</script>";
        private readonly Regex _tagsOutRegex;
        private readonly Regex _scriptRegex;
        private readonly Regex _newLinesRegex;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlFileReader" /> class.
        /// </summary>
        
        public HtmlFileReader()
        {
            // Matches either a tag running from < to the next >, or a named entity made of word
            // characters between & and ;.
            _tagsOutRegex = new Regex(@"(<[^>]*>)|(&\w+;)", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // (.|\n) lets a script body span lines, because . alone skips newlines. The lazy *?
            // stops at the first closing tag, so text between two script blocks survives.
            _scriptRegex = new Regex(@"<script[^>]*>(.|\n)*?</script[^>]*>", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // Three or more CR/LF characters in a row become one newline. A lone \r\n pair is left
            // as is, while \r\n\r\n becomes a single break.
            _newLinesRegex = new Regex(@"[\r\n]{3,}", RegexOptions.Compiled);
        }

        #endregion

        #region Public Methods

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

            String result = String.Empty;

            try
            {
                using (TextReader reader = new StreamReader(fileName, Encoding.GetEncoding(Constants.RUSSIAN_CODE_PAGE)))
                {
                    result = reader.ReadToEnd();

                    // Scripts are removed first because stripping tags alone would leave the
                    // script body behind as text.
                    result = _scriptRegex.Replace(result, String.Empty);

                    // Strips tags and named entities such as &nbsp; without replacing them.
                    // Numeric entities like &#160; remain.
                    result = _tagsOutRegex.Replace(result, String.Empty);

                    result = _newLinesRegex.Replace(result, Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error during text extraction from HTML-file: " + fileName + Environment.NewLine + ex.Message);
            }

            return result;
        }

        #endregion
    }
}
