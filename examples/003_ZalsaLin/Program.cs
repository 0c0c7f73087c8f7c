/*
 * Runs Connector against a scanner terminal played on the far end of a socat pair. The port is
 * entered into the serial device map, the terminal waits for Connector's NAK and then sends a
 * two-line scan file, and what the window received is printed from the log. The finally block
 * removes the map entry, closes the terminal port and ends socat even when a step throws.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using V24NET;
using ZalsaLin;

// Example of ZalsaLin: does the host program's part with Connector, and plays the scanner terminal
// on the other end of a socat pair (COM<port> for Connector, COM<port+1> for the terminal).
// Start: V24NET_COM_DIR=/tmp/com USER32_MESSAGE_LOG=/tmp/com/window.log mono ZalsaLin.Example.exe [port]
class Program
{
	const string MapValue = @"\Device\ZalsaLinExample";

	static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 7;
		string dir = Environment.GetEnvironmentVariable("V24NET_COM_DIR");
		string log = Environment.GetEnvironmentVariable("USER32_MESSAGE_LOG");
		if (string.IsNullOrEmpty(dir) || string.IsNullOrEmpty(log))
		{
			Console.Error.WriteLine("Set V24NET_COM_DIR (folder of the COM devices) and USER32_MESSAGE_LOG (what the window receives).");
			return 1;
		}
		Directory.CreateDirectory(dir);
		// The log is cleared first so the printed log holds only this run's messages.
		File.Delete(log);
		string scans = Path.Combine(dir, "scans.txt");
		File.WriteAllLines(scans, new[] { "4006381333931;2", "4000417025005;1" });
		Process socat = Process.Start("socat", "pty,raw,echo=0,link=" + dir + "/COM" + port + " pty,raw,echo=0,link=" + dir + "/COM" + (port + 1));
		Port terminal = new Port { ComPort = port + 1, BaudRate = 9600, Timeout = 1000 };
		Connector connector = new Connector { Version = 1 };
		using (RegistryKey map = Registry.LocalMachine.CreateSubKey(@"Hardware\DeviceMap\SerialComm"))
			map.SetValue(MapValue, "COM" + port);
		try
		{
			// Waits at most 50 × 100 ms = 5 s for socat to create the terminal's device link
			// before the port is opened.
			for (int i = 0; i < 50 && !File.Exists(dir + "/COM" + (port + 1)); i++)
				Thread.Sleep(100);
			terminal.Enabled = true;
			connector.Start(port, 4711);
			Console.WriteLine("terminal got NAK: " + (terminal.Read(1, 5000) == "\u0015"));
			terminal.Purge();
			Console.WriteLine("WriteTanFile: " + terminal.WriteTanFile(scans));
			Thread.Sleep(500);
			connector.Stop();
			Console.WriteLine("the window received (window message ID length data):");
			Console.Write(File.ReadAllText(log));
			return 0;
		}
		finally
		{
			using (RegistryKey map = Registry.LocalMachine.CreateSubKey(@"Hardware\DeviceMap\SerialComm"))
				map.DeleteValue(MapValue, false);
			terminal.Dispose();
			socat.Kill();
		}
	}
}
