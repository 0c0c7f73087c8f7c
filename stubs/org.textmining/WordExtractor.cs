// Stand-in for the Java text-mining library's org.textmining.text.extraction.WordExtractor: the text of a
// Word 97-2003 .doc. OpenMcdf opens the compound file; the text is read through the document's piece table
// as the [MS-DOC] specification describes (FIB, Clx, PlcPcd).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using OpenMcdf;

namespace org.textmining.text.extraction
{
    public class WordExtractor
    {
        /// <summary>
        /// Returns the main document text, paragraph marks as new lines.
        /// </summary>
        public String extractText(Stream inputStream)
        {
            using (RootStorage root = RootStorage.Open(inputStream, StorageModeFlags.LeaveOpen))
            {
                byte[] wordDocument = ReadStream(root, "WordDocument");
                if (BitConverter.ToUInt16(wordDocument, 0) != 0xA5EC)
                {
                    throw new IOException("The file is no Word document");
                }
                // FibBase flags: fEncrypted, fWhichTblStm (which table stream holds the Clx).
                UInt16 flags = BitConverter.ToUInt16(wordDocument, 0x0A);
                if ((flags & 0x0100) != 0)
                {
                    throw new IOException("The document is encrypted");
                }
                byte[] table = ReadStream(root, (flags & 0x0200) != 0 ? "1Table" : "0Table");
                Int32 ccpText = BitConverter.ToInt32(wordDocument, 0x4C);
                Int32 position = BitConverter.ToInt32(wordDocument, 0x01A2);

                // The Clx: Prc entries (clxt 1) come first, then the Pcdt (clxt 2) with the PlcPcd.
                while (table[position] == 0x01)
                {
                    position += 3 + BitConverter.ToInt16(table, position + 1);
                }
                if (table[position] != 0x02)
                {
                    throw new IOException("The piece table is not found");
                }
                Int32 plcPcd = position + 5;
                Int32 pieces = (BitConverter.ToInt32(table, position + 1) - 4) / 12;

                StringBuilder text = new StringBuilder();
                for (Int32 i = 0; i < pieces && text.Length < ccpText; i++)
                {
                    Int32 length = BitConverter.ToInt32(table, plcPcd + 4 * (i + 1)) - BitConverter.ToInt32(table, plcPcd + 4 * i);
                    UInt32 fc = BitConverter.ToUInt32(table, plcPcd + 4 * (pieces + 1) + 8 * i + 2);
                    if ((fc & 0x40000000) != 0)
                    {
                        // fCompressed: 8-bit characters of code page 1252 at fc / 2.
                        text.Append(Encoding.GetEncoding(1252).GetString(wordDocument, (Int32)(fc & 0x3FFFFFFF) / 2, length));
                    }
                    else
                    {
                        text.Append(Encoding.Unicode.GetString(wordDocument, (Int32)fc, 2 * length));
                    }
                }
                if (text.Length > ccpText)
                {
                    text.Length = ccpText;
                }
                // A field's instruction (from 0x13 to its 0x14 separator, or to its 0x15 end where there is none;
                // fields nest) is no text; 0x13, 0x14, 0x15, 0x01 and 0x08 are marks. A cell mark (0x07) ends a
                // cell, and a cell mark that follows a cell mark ends the table row.
                StringBuilder result = new StringBuilder();
                Stack<Boolean> instructions = new Stack<Boolean>();
                for (Int32 i = 0; i < text.Length; i++)
                {
                    Char c = text[i];
                    if (c == '\x13')
                    {
                        instructions.Push(true);
                    }
                    else if (c == '\x14' || c == '\x15')
                    {
                        if (instructions.Count > 0)
                        {
                            instructions.Pop();
                        }
                        if (c == '\x14')
                        {
                            instructions.Push(false);
                        }
                    }
                    else if (c == '\a' && i > 0 && text[i - 1] == '\a' && result.Length > 0 && result[result.Length - 1] == '\t')
                    {
                        result[result.Length - 1] = '\r';
                    }
                    else if (!instructions.Contains(true) && c != '\x01' && c != '\x08')
                    {
                        result.Append(c == '\a' ? '\t' : c);
                    }
                }
                return result.Replace("\r", Environment.NewLine).Replace("\v", Environment.NewLine).ToString();
            }
        }

        private static byte[] ReadStream(RootStorage root, String name)
        {
            using (CfbStream stream = root.OpenStream(name))
            using (MemoryStream bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }
}
