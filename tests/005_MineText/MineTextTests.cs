/*
 * Runs MineText.exe under mono as a separate process for each case and checks what it prints and
 * what it writes. Each test gets its own temporary folder holding an input file encoded in code
 * page 1251. Run passes the arguments it is given and returns the program's standard output read
 * as UTF-8, so the tests can compare it with exact texts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace MineText.Tests
{
    // MineText.exe is run as a user runs it, in its own process under mono.
    public class MineTextTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, so parallel tests never share files.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly string _input;

        public MineTextTests()
        {
            _input = Path.Combine(_folder, "in.txt");
            // The input is in code page 1251, so getting "Привет" back shows that the program
            // decodes that encoding.
            File.WriteAllBytes(_input, Encoding.GetEncoding(1251).GetBytes("Привет"));
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static string Run(string arguments)
        {
            // The exe path is quoted so a folder with spaces stays one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MineText.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            using (Process process = Process.Start(start))
            {
                // The output is read to the end before WaitForExit, so a full pipe can't leave
                // both processes waiting.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void PrintsTheText()
        {
            Assert.Equal("Привет", Run("\"" + _input + "\""));
        }

        [Fact]
        public void WritesTheTextToTheOutputOrGivesItsError()
        {
            string output = Path.Combine(_folder, "out.txt");
            Assert.Contains("Text is mined from '" + _input + "' and written to '" + output + "'", Run("\"" + _input + "\" \"" + output + "\""));
            Assert.Equal("Привет", File.ReadAllText(output));

            // The folder "no" doesn't exist, so the write fails and the program reports it.
            string unwritable = Path.Combine(_folder, "no", "out.txt");
            Assert.Contains("Error during writing to file '" + unwritable + "'", Run("\"" + _input + "\" \"" + unwritable + "\""));
        }

        [Fact]
        public void MissingInputIsNotFound()
        {
            string missing = Path.Combine(_folder, "missing.pdf");
            // Trim drops the line end after the message.
            Assert.Equal("File '" + missing + "' is not found", Run("\"" + missing + "\"").Trim());
        }

        [Fact]
        public void NoArgumentOrHelpSwitchPrintsTheUsage()
        {
            Assert.Contains("Usage:", Run(""));
            Assert.Contains("Usage:", Run("-h"));
        }
    }
}
