using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using V24NET;

// Example of V24NET: two ports joined like a null-modem cable by socat, in the folder V24NET_COM_DIR.
// Start: V24NET_COM_DIR=/tmp/com mono V24NET.Example.exe [port A] [port B]
class Program
{
	static int Main(string[] args)
	{
		int a = args.Length > 0 ? int.Parse(args[0]) : 5;
		int b = args.Length > 1 ? int.Parse(args[1]) : 6;
		string dir = Environment.GetEnvironmentVariable("V24NET_COM_DIR");
		if (string.IsNullOrEmpty(dir))
		{
			Console.Error.WriteLine("Set V24NET_COM_DIR to the folder of the COM devices.");
			return 1;
		}
		Directory.CreateDirectory(dir);
		Process socat = Process.Start("socat", "pty,raw,echo=0,link=" + dir + "/COM" + a + " pty,raw,echo=0,link=" + dir + "/COM" + b);
		Port portA = new Port { ComPort = a, BaudRate = 115200, Timeout = 1000 };
		Port portB = new Port { ComPort = b, BaudRate = 115200 };
		try
		{
			for (int i = 0; i < 50 && !File.Exists(dir + "/COM" + b); i++)
				Thread.Sleep(100);
			portA.Enabled = true;
			portB.Enabled = true;

			Console.WriteLine("written: " + portA.Write("HelloWorld"));
			Console.WriteLine("read 5: " + portB.Read(5, 1000));
			Console.WriteLine("read 5: " + portB.Read(5, 1000));
			portA.Write("noise<message>more");
			Console.WriteLine("read between < and >: " + portB.Read("<", ">", 1000));
			portB.Purge();

			EnterPorts(true, a, b);
			Console.WriteLine("Port.List: " + string.Join(", ", Port.List));

			string sent = Path.Combine(dir, "sent.txt"), received = Path.Combine(dir, "received.txt");
			File.WriteAllLines(sent, new[] { "first line", "second line", "third line" });
			int receiveResult = 1;
			Thread receiver = new Thread(() => receiveResult = portB.ReceiveTanFile(received));
			receiver.Start();
			// the receiver sends NAK twice as its ready signal: take both before sending
			portA.Read(1, 2000);
			portA.Read(1, 300);
			portA.Timeout = 1000;
			Console.WriteLine("WriteTanFile: " + portA.WriteTanFile(sent));
			receiver.Join();
			Console.WriteLine("ReceiveTanFile: " + receiveResult);
			Console.Write(File.ReadAllText(received));
			return 0;
		}
		finally
		{
			EnterPorts(false, a, b);
			portA.Dispose();
			portB.Dispose();
			socat.Kill();
		}
	}

	// enters the ports into the serial device map, as Windows does, or removes them; the key is
	// opened for each change since Mono spoils a key that stays open while Port.List closes its own
	static void EnterPorts(bool enter, params int[] ports)
	{
		using (RegistryKey map = Registry.LocalMachine.CreateSubKey(@"Hardware\DeviceMap\SerialComm"))
			foreach (int port in ports)
				if (enter)
					map.SetValue(@"\Device\V24NETExample" + port, "COM" + port);
				else
					map.DeleteValue(@"\Device\V24NETExample" + port, false);
	}
}
