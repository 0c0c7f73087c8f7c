// Stand-in for PDFBox's org.pdfbox.pdmodel.PDDocument (Java PDF library): a PDF document, read with PdfPig.
using System;
using System.IO;
using UglyToad.PdfPig;

namespace org.pdfbox.pdmodel
{
    public partial class PDDocument
    {
        internal PdfDocument Document;
        internal byte[] Bytes;

        /// <summary>
        /// Reads the whole file, so no file handle stays open.
        /// </summary>
        public static PDDocument load(String fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            return new PDDocument { Document = PdfDocument.Open(bytes), Bytes = bytes };
        }

        /// <summary>
        /// Releases the parsed document.
        /// </summary>
        public void close()
        {
            Document.Dispose();
        }
    }
}
