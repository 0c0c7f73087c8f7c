/*
 * Holds the code page used to decode text-based input and the file extensions that reader
 * selection compares against.
 */
namespace TextMiningTool
{
    class Constants
    {
        /// <summary>
        /// Code page for text, HTML and RTF input.
        /// </summary>
        internal const int RUSSIAN_CODE_PAGE = 1251;
        internal const string RAR_EXTENSION = "rar";
        internal const string ZIP_EXTENSION = "zip";
        /// <summary>
        /// Extensions are lowercase with no leading dot, matching the text that SelectReader cuts
        /// from a file name.
        /// </summary>
        internal const string CHM_EXTENSION = "chm";
        internal const string DOC_EXTENSION = "doc";
        internal const string HTML_EXTENSION = "html";
        internal const string HTM_EXTENSION = "htm";
        internal const string PDF_EXTENSION = "pdf";
        internal const string RTF_EXTENSION = "rtf";
        internal const string TXT_EXTENSION = "txt";
    }
}
