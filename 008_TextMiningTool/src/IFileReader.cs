/*
 * Contract for turning the file at a given path into plain text.
 */
using java.io;
using org.pdfbox.pdmodel;
using org.pdfbox.util;

namespace TextMiningTool
{
    public interface IFileReader
    {
        string GetText(string fileName);
    }
}
