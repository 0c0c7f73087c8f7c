/*
 * Chooses its action from the argument count. With one argument, it shows help for a help switch
 * or prints the text that FileMaster.GetText returns for an existing file. With two or more
 * arguments, it passes the first as the input path and the second as the output path to
 * FileMaster.Process, and ignores any further arguments. With none, it shows usage. FileExists
 * always checks the input first, and only a failed Process call sets the exit code to 1.
 */
using System;
using System.IO;
using TextMiningTool;

namespace MineText
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 1)
            {
                // The trimmed copy is used only to match help switches; the file check below uses
                // the untrimmed argument, so a leading space stays part of the path.
                string s = args[0].Trim();
                if (s == "/?" || s == "?" || s == "/h" || s == "-?" || s == "-h")
                {
                    ShowHelp();
                }
                else if (FileExists(args[0]))
                {
                    Console.Write(FileMaster.GetText(args[0]));
                }
            }
            else if (args.Length > 1)
            {
                if (FileExists(args[0]))
                {
                    try
                    {
                        FileMaster.Process(args[0], args[1]);
                        Console.WriteLine("");
                        Console.WriteLine(string.Format("Text is mined from '{0}' and written to '{1}'", args[0], args[1]));
                    }
                    catch (Exception ex)
                    {
                        // The readers raise a plain Exception that names the input file; any other
                        // exception comes from writing the output file.
                        Console.WriteLine("");
                        // The type comparison is exact, so an exception of a derived type such as
                        // IOException gets the output-file message and its own text, while a base
                        // Exception prints only its message.
                        Console.WriteLine(ex.GetType() == typeof(Exception) ? ex.Message : string.Format("Error during writing to file '{0}'. Try to indicate other output file", args[1]) + Environment.NewLine + ex.Message);
                        Environment.ExitCode = 1;
                    }
                }
            }
            else
            {
                ShowHelp();
            }
        }
                
        /// <summary>
        /// Prints the not-found message itself and returns false so the caller does nothing more;
        /// the exit code stays unchanged.
        /// </summary>
        private static bool FileExists(string fileName)
        {
            if (!File.Exists(fileName))
            {
                Console.WriteLine("");
                Console.WriteLine(string.Format("File '{0}' is not found", fileName));
                return false;
            }

            return true;
        }

        private static void ShowHelp()
        {
            Console.WriteLine();
            Console.WriteLine("Usage:");
            Console.WriteLine("       minetext <input file>");
            Console.WriteLine("");
            Console.WriteLine("       minetext <input file> <output file>");
            Console.WriteLine("");
            Console.WriteLine("where:");
            Console.WriteLine("");
            Console.WriteLine("  <input file>  - any file with one of the following extensions: pdf, doc, rtf, chm, htm, html");
            Console.WriteLine("  <output file> - file you want to write text mined from input file");
        }
    }
}
