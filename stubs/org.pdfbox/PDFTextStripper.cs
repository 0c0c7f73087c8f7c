// Stand-in for PDFBox's org.pdfbox.util.PDFTextStripper (Java PDF library): the text of all pages, extracted by PdfPig.
using System;
using System.Text;
using org.pdfbox.pdmodel;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace org.pdfbox.util
{
    public class PDFTextStripper
    {
        public String getText(PDDocument document)
        {
            StringBuilder text = new StringBuilder();
            foreach (Page page in document.Document.GetPages())
            {
                text.AppendLine(ContentOrderTextExtractor.GetText(page));
            }
            return text.ToString();
        }
    }
}
