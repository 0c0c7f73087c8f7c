using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace V24NET.Tests
{
	// Two COM devices joined like a null-modem cable by socat, in this process's folder V24NET_COM_DIR.
	public sealed class SerialPair : IDisposable
	{
		public static readonly string Folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "v24net-" + Process.GetCurrentProcess().Id);
		static int s_next = 20;
		static readonly object s_registry = new object();
		public readonly int A, B;
		Process m_socat;

		static SerialPair()
		{
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("V24NET_COM_DIR", Folder);
			AppDomain.CurrentDomain.DomainUnload += (s, e) => Directory.Delete(Folder, true);
		}

		public SerialPair(bool start = true)
		{
			B = Interlocked.Add(ref s_next, 2);
			A = B - 1;
			if (start) Start();
		}

		public void Start()
		{
			m_socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Path(A)} pty,raw,echo=0,link={Path(B)}") { UseShellExecute = false });
			for (int i = 0; i < 100 && !(File.Exists(Path(A)) && File.Exists(Path(B))); i++)
				Thread.Sleep(20);
		}

		public static string Path(int com) => System.IO.Path.Combine(Folder, "COM" + com);

		// the tty settings of a device, as stty shows them
		public static string[] Settings(int com)
		{
			var stty = Process.Start(new ProcessStartInfo("stty", "-a -F " + Path(com)) { UseShellExecute = false, RedirectStandardOutput = true });
			return stty.StandardOutput.ReadToEnd().Split(' ', '\n');
		}

		public Port Open(int com, int timeout = 1000)
		{
			var port = new Port { ComPort = com, BaudRate = 115200, Timeout = timeout };
			port.Enabled = true;
			return port;
		}

		// the other end goes away
		public void Kill()
		{
			if (m_socat == null || m_socat.HasExited) return;
			m_socat.Kill();
			m_socat.WaitForExit();
		}

		public void Dispose() => Kill();

		// enters a port into the serial device map (or removes it), as Windows does; the key is opened
		// for each change, since Mono spoils an open key when Port.List closes its own
		public static void Map(int com, bool enter)
		{
			lock (s_registry)
				using (RegistryKey map = Registry.LocalMachine.CreateSubKey(@"Hardware\DeviceMap\SerialComm"))
					if (enter)
						map.SetValue($@"\Device\V24NETTest{Process.GetCurrentProcess().Id}_{com}", "COM" + com);
					else
						map.DeleteValue($@"\Device\V24NETTest{Process.GetCurrentProcess().Id}_{com}", false);
		}
	}

	// tests that use the serial device map run one at a time: Mono shares one handle per registry key
	[CollectionDefinition("Registry", DisableParallelization = true)]
	public class RegistryCollection { }
}
