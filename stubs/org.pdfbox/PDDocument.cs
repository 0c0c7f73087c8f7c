// Stand-in for PDFBox's org.pdfbox.pdmodel.PDDocument (Java PDF library): a PDF document, read with PdfPig.
using System;
using System.IO;
using UglyToad.PdfPig;

namespace org.pdfbox.pdmodel
{
    public partial class PDDocument
    {
        internal PdfDocument Document;

        /// <summary>
        /// Reads the whole file, so no file handle stays open.
        /// </summary>
        public static PDDocument load(String fileName)
        {
            return new PDDocument { Document = PdfDocument.Open(File.ReadAllBytes(fileName)) };
        }
    }
}
