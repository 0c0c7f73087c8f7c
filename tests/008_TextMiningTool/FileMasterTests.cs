using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace TextMiningTool.Tests
{
    // Runs under MONO_IOMAP=all (the test command's), as the CHM reader's Windows paths need it.
    public class FileMasterTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, which
        /// Dispose removes.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        static FileMasterTests()
        {
            // hh.exe is found on PATH, as on Windows.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(Data(""), "../../stubs/hh")) + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static string Data(string name, [CallerFilePath] string source = "")
        {
            // The caller's source path is fixed at compile time, so the data files are read from
            // beside this source file.
            return Path.Combine(Path.GetDirectoryName(source), name);
        }

        private string Write(string name, byte[] bytes)
        {
            string fileName = Path.Combine(_folder, name);
            File.WriteAllBytes(fileName, bytes);
            return fileName;
        }

        private static string Lines(string text)
        {
            // Empty lines are dropped and each line is trimmed before joining with |, so line
            // endings and indentation don't matter.
            return string.Join("|", text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Trim()));
        }

        [Fact]
        public void PdfTextIsMined()
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfPageBuilder page = builder.AddPage(PageSize.A4);
            page.AddText("Hello from PDF", 12, new PdfPoint(25, 700), builder.AddStandard14Font(Standard14Font.Helvetica));
            Assert.Equal("Hello from PDF", Lines(FileMaster.GetText(Write("a.pdf", builder.Build()))));
        }

        [Fact]
        public void DocTextIsMinedFromThePieceTableWithoutFieldInstructionsAndMarks()
        {
            Assert.Equal("Hello from Word|Привет, мир", Lines(FileMaster.GetText(Data("sample.doc"))));
            // links.doc holds a hyperlink and a 2x2 table
            Assert.Equal("Link Verweistext Ende|Zelle Eins\tZelle Zwei|Zelle Drei\tZelle Vier", Lines(FileMaster.GetText(Data("links.doc"))));
        }

        [Fact]
        public void RtfTextIsMined()
        {
            // \ansicpg1251 makes the \' bytes read in code page 1251, and \b and \b0 leave no
            // text.
            string rtf = @"{\rtf1\ansi\ansicpg1251{\fonttbl{\f0 Arial;}}\f0 Hello from \b RTF\b0\par \'cf\'f0\'e8\'e2\'e5\'f2\par}";
            // The upper-case extension still counts as RTF.
            Assert.Equal("Hello from RTF|Привет", Lines(FileMaster.GetText(Write("a.RTF", Encoding.ASCII.GetBytes(rtf)))));
        }

        [Fact]
        public void ChmTextIsMinedThroughHhDecompile()
        {
            Assert.Equal("Help|Hello from CHM", Lines(FileMaster.GetText(Data("sample.chm"))));
        }

        [Fact]
        public void HtmlLosesScriptsTagsAndNamedEntities()
        {
            string html = "<html><script type=\"text/javascript\">var a = '<b>';\n</script><body><p>Hello&nbsp;<b>HTML</b> &#161;</p></body></html>";
            // The script goes with its '<b>', tags go without leaving a space, and &nbsp; goes
            // entirely, while the numeric &#161; stays as written.
            Assert.Equal("HelloHTML &#161;", Lines(FileMaster.GetText(Write("a.html", Encoding.ASCII.GetBytes(html)))));
        }

        [Fact]
        public void TextIsCodePage1251UnlessAByteOrderMarkSaysOtherwise()
        {
            // Any other extension reads as text.
            Assert.Equal("Привет", FileMaster.GetText(Write("a.log", Encoding.GetEncoding(1251).GetBytes("Привет"))));
            // A UTF-8 byte order mark overrides the 1251 default.
            Assert.Equal("Привет", FileMaster.GetText(Write("a.txt", new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes("Привет")).ToArray())));
        }

        [Fact]
        public void BrokenFilesRaiseTheReadersError()
        {
            foreach (string name in new[] { "a.pdf", "a.doc", "a.chm" })
            {
                string fileName = Write(name, Encoding.ASCII.GetBytes("broken"));
                // Assert.Throws accepts only the exact type, so a derived exception fails this
                // test.
                Exception error = Assert.Throws<Exception>(() => FileMaster.GetText(fileName));
                Assert.StartsWith("Error during text extraction from ", error.Message);
                Assert.Contains(fileName, error.Message);
            }
        }

        [Fact]
        public void MainFormShowsTheMinedText()
        {
            using (MainForm form = new MainForm())
            {
                form.OpenFile(Data("sample.doc"));
                // The form holds just one TextBox, and the text is shown there.
                Assert.Equal("Hello from Word|Привет, мир", Lines(form.Controls.OfType<TextBox>().Single().Text));
            }
        }

        [Fact]
        public void MainFormSavesTheShownText()
        {
            string output = Path.Combine(_folder, "out.txt");
            // This text is longer than the new text, so the file must be replaced and not written
            // over in place.
            File.WriteAllText(output, "old text that is longer");
            using (MainForm form = new MainForm())
            {
                form.OpenFile(Write("a.txt", Encoding.GetEncoding(1251).GetBytes("Привет")));
                form.SaveFile(output);
            }
            // The input is in 1251, but the text is saved as UTF-8.
            Assert.Equal("Привет", File.ReadAllText(output, Encoding.UTF8));
        }
    }
}
