/*
 * Drives the Port class against two pty devices that socat joins like a null-modem cable, with a
 * Port on each end so that what one writes the other reads. The tests cover opening with settings,
 * writes that block or report through an event, reads by count or by start and end strings, events
 * raised on a parent form's thread or on a lost connection, the COM list taken from the serial
 * device map, and the ACK/NAK framed transfer. In the transfer tests the sending or receiving side
 * runs on its own thread, because each call blocks until the peer answers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace V24NET.Tests
{
	public class PortTests
	{
		/// <summary>
		/// ASCII control bytes that the framed transfer uses as replies: NAK refuses a frame or
		/// signals readiness, and ACK accepts it.
		/// </summary>
		const char NAK = (char)0x15, ACK = (char)0x06;

		[Fact]
		public void OpenAppliesSettingsAndClosesAndAHeldOrMissingPortThrows()
		{
			// Every setting is given before Enabled, so opening the device must apply them all
			// together.
			using (var pair = new SerialPair())
			using (var port = new Port { ComPort = pair.A, BaudRate = 19200, Parity = Parity.Even, StopBits = StopBits.Two, ByteSize = 7, Handshake = Handshake.RTS | Handshake.XonXoff })
			{
				port.Enabled = true;
				Assert.True(port.Enabled);
				// The stty output is split on spaces and newlines, so each flag is a separate item
				// and Contains needs an exact match; a disabled flag shows as "-crtscts" and would
				// not count.
				var settings = SerialPair.Settings(pair.A);
				// a pty keeps 8 bits without parity, but takes the parity check
				foreach (string setting in new[] { "19200", "inpck", "cstopb", "crtscts", "ixon", "ixoff" })
					Assert.Contains(setting, settings);
				port.Enabled = false;
				Assert.False(port.Enabled);
				// Once the port is disabled, a write fails with this exact message instead of
				// doing nothing.
				Assert.Equal("Com port not enabled!", Assert.Throws<Exception>(() => port.Write("x")).Message);
				// the DTR handshake drives DTR itself, and a write on another thread isn't held up
				port.Handshake = Handshake.RTS | Handshake.DTR;
				port.Enabled = true;
				// Wait gives false if the write is still blocked after 2 seconds.
				Assert.True(System.Threading.Tasks.Task.Run(() => port.Write("x")).Wait(2000));
				// A valid change on an open port must not throw; the bad baud rate below fails
				// while the port is open, which shows that changes are applied at once.
				port.ByteSize = 8;
				// The first port still holds pair.A, so a second open of the same device is
				// refused.
				using (var second = new Port { ComPort = pair.A })
					Assert.Equal("Port in use", Assert.Throws<Exception>(() => second.Enabled = true).Message);
				var ex = Assert.Throws<Exception>(() => port.BaudRate = 12345);
				Assert.EndsWith("Bad port configuration", ex.Message);
			}
			// No COM250 device exists in the folder, and the message starts with the device path
			// that was tried.
			using (var port = new Port { ComPort = 250 })
				Assert.Equal(@"\\.\COM250 -> Port does not exist", Assert.Throws<Exception>(() => port.Enabled = true).Message);
		}

		[Fact]
		public void WriteReturnsTheCountOrHandsItToOnWritten()
		{
			using (var pair = new SerialPair())
			using (var a = pair.Open(pair.A))
			using (var b = pair.Open(pair.B))
			{
				// With no OnWritten handler, Write blocks and returns the number of bytes written.
				Assert.Equal(5, a.Write("hello"));
				Assert.Equal("hello", b.Read(5, 1000));
				int written = -1;
				var done = new ManualResetEvent(false);
				// With a handler attached, Write returns 0 at once and the count arrives through
				// the event, so the test waits for it.
				a.OnWritten += count => { written = count; done.Set(); };
				// The 0xFF and 0x01 chars check that each char goes out as one unchanged byte,
				// since the same five-char string is read back.
				Assert.Equal(0, a.Write("\u00ff\u0001xyz"));
				Assert.True(done.WaitOne(2000));
				Assert.Equal(5, written);
				Assert.Equal("\u00ff\u0001xyz", b.Read(5, 1000));
			}
		}

		[Fact]
		public void ReadSplitsBufferedDataByCountAndTriggersAndPurgeEmptiesIt()
		{
			using (var pair = new SerialPair())
			using (var a = pair.Open(pair.A))
			using (var b = pair.Open(pair.B))
			{
				a.Write("abcdefgh");
				// A count read takes exactly that many chars and leaves the rest buffered for the
				// next read.
				Assert.Equal("abc", b.Read(3, 1000));
				Assert.Equal("defgh", b.Read(5, 1000));
				// Nothing is left, so the read gives null after its 300 ms timeout.
				Assert.Null(b.Read(1, 300));
				a.Write("noise<one><two>");
				// A trigger read drops everything up to the start string and returns the text
				// between the two strings without them; the second frame stays buffered for the
				// next call.
				Assert.Equal("one", b.Read("<", ">", 1000));
				Assert.Equal("two", b.Read("<", ">", 1000));
				a.Write("<open");
				// With no end string, the read gives null after the timeout.
				Assert.Null(b.Read("<", ">", 300));
				a.Write("stale");
				// The pause lets "stale" arrive before Purge; without it the purge could run first
				// and "stale" would come ahead of "fresh".
				Thread.Sleep(300);
				b.Purge();
				a.Write("fresh");
				Assert.Equal("fresh", b.Read(5, 1000));
			}
		}

		[Fact]
		public void OnReadRunsOnTheParentsThreadThenGivesNullAfterTimeout()
		{
			Form form = null;
			var shown = new ManualResetEvent(false);
			// The form runs its own message loop on a separate STA thread, and Load signals that
			// its handle exists, so calls can be marshalled to it.
			var ui = new Thread(() => { form = new Form(); form.Load += (s, e) => shown.Set(); Application.Run(form); });
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			Assert.True(shown.WaitOne(10000));
			try
			{
				using (var pair = new SerialPair())
				using (var a = pair.Open(pair.A))
				using (var b = new Port { ComPort = pair.B, Parent = form, Timeout = 600 })
				{
					var messages = new System.Collections.Concurrent.BlockingCollection<string>();
					// A failed thread check throws before Add, so it shows up as a TryTake
					// timeout; a null payload is stored as "(null)" so it can be compared as text.
					b.OnRead += data => { Assert.Same(ui, Thread.CurrentThread); messages.Add(data ?? "(null)"); };
					b.Enabled = true;
					var watch = Stopwatch.StartNew();
					a.Write("ping");
					Assert.True(messages.TryTake(out string first, 2000));
					Assert.Equal("ping", first);
					Assert.True(messages.TryTake(out string second, 3000));
					Assert.Equal("(null)", second);
					// The null call must follow a quiet spell: at least 400 ms after the write, in
					// line with the 600 ms timeout, and within 3 seconds.
					Assert.InRange(watch.ElapsedMilliseconds, 400, 3000);
				}
			}
			finally
			{
				// The form belongs to the UI thread, so it is closed through Invoke; that ends
				// Application.Run and lets Join return.
				form.Invoke(new Action(form.Close));
				ui.Join();
			}
		}

		[Fact]
		public void OnForceCloseWhenTheOtherEndGoesAway()
		{
			using (var pair = new SerialPair())
			using (var b = pair.Open(pair.B))
			{
				int error = 0;
				var closed = new ManualResetEvent(false);
				b.OnForceClose += code => { error = code; closed.Set(); };
				// Killing socat removes the pty under the open port.
				pair.Kill();
				Assert.True(closed.WaitOne(3000));
				// The event passes a nonzero error code, and the port ends up disabled.
				Assert.NotEqual(0, error);
				Assert.False(b.Enabled);
			}
		}

		[Collection("Registry")]
		public class PortListTests
		{
			[Fact]
			public void ListHasTheComPortsOfTheSerialDeviceMap()
			{
				// The entry is removed in finally, so a failed assertion does not leave it in the
				// map.
				SerialPair.Map(233, true);
				try
				{
					Assert.Contains((byte)233, Port.List);
				}
				finally
				{
					SerialPair.Map(233, false);
				}
				Assert.DoesNotContain((byte)233, Port.List);
			}
		}

		[Fact]
		public void TanFileTransferCarriesEveryLineEmptyOnesTooAcrossTheCountersWrap()
		{
			using (var pair = new SerialPair())
			using (var a = pair.Open(pair.A))
			using (var b = pair.Open(pair.B))
			{
				string sent = Path.Combine(SerialPair.Folder, pair.A + "-sent.txt"), received = Path.Combine(SerialPair.Folder, pair.A + "-received.txt");
				// Eleven lines with an empty one at index 5, which must come through as an empty
				// line.
				var lines = new string[11];
				for (int i = 0; i < lines.Length; i++)
					lines[i] = i == 5 ? "" : "line " + i;
				File.WriteAllLines(sent, lines);
				// It starts at 1 so that a receiver which never sets it can't pass as 0.
				int result = 1;
				var receiver = new Thread(() => result = b.ReceiveTanFile(received));
				receiver.Start();
				// The sender must wait for the receiver's ready signal before it writes.
				TakeReadySignal(a);
				Assert.Equal(0, a.WriteTanFile(sent));
				receiver.Join();
				Assert.Equal(0, result);
				Assert.Equal(lines, File.ReadAllLines(received));
				// A missing source file gives -2.
				Assert.Equal(-2, a.WriteTanFile(sent + ".missing"));
			}
		}

		// the receiver sends NAK as its ready signal, twice from ReceiveTanFile
		static void TakeReadySignal(Port sender)
		{
			// The first NAK may take up to 3 seconds while the receiver thread starts, and the
			// second follows within 500 ms; Timeout 1000 then sets how long the sender waits for
			// each reply.
			Assert.Equal(NAK.ToString(), sender.Read(1, 3000));
			Assert.Equal(NAK.ToString(), sender.Read(1, 500));
			sender.Timeout = 1000;
		}

		[Fact]
		public void TanFramesCarryLengthTypeCounterAndChecksumAndAreResentUntilAck()
		{
			using (var pair = new SerialPair())
			using (var a = pair.Open(pair.A))
			using (var b = pair.Open(pair.B))
			{
				int result = 1;
				var sender = new Thread(() => result = a.WriteTanHeader("AB"));
				sender.Start();
				// The header frame is an exact string ending in CR; after a NAK the same frame
				// must come again, and only an ACK ends the call with 0.
				Assert.Equal("-021AB046\r", b.Read(10, 1000));
				b.Write(NAK.ToString());
				Assert.Equal("-021AB046\r", b.Read(10, 1000));
				b.Write(ACK.ToString());
				sender.Join();
				Assert.Equal(0, result);

				sender = new Thread(() => result = a.WriteTanEnd());
				sender.Start();
				// The end frame carries no data.
				Assert.Equal("-0000FF\r", b.Read(8, 1000));
				b.Write(ACK.ToString());
				sender.Join();
				Assert.Equal(0, result);

				// Nobody answers now, so after its retries the write gives -1.
				a.Retry = 2;
				a.Timeout = 200;
				Assert.Equal(-1, a.WriteTan("x"));
			}
		}

		[Fact]
		public void SyncTimePCSendsTheLocalTimeInTwoDigitFields()
		{
			using (var pair = new SerialPair())
			using (var a = pair.Open(pair.A))
			using (var b = pair.Open(pair.B))
			{
				int result = 1;
				// SyncTimePC sends a header, a data frame and an end frame, each waiting for an
				// ACK, so the peer reads each one and answers before the next.
				var sender = new Thread(() => result = a.SyncTimePC());
				sender.Start();
				string header = b.Read(12, 1000);
				b.Write(ACK.ToString());
				string data = b.Read(20, 1000);
				b.Write(ACK.ToString());
				string end = b.Read(8, 1000);
				b.Write(ACK.ToString());
				sender.Join();
				Assert.StartsWith("-041SYNC0", header);
				// minute, hour, day, month, year from 2000, second, as SyncTime reads them
				Assert.Matches("^-0C\\+[0-9]{12}1", data);
				// After the four chars "-0C+" come twelve digits in the field order of the format;
				// the parsed time must be within 10 seconds before now, or at most 1 second ahead.
				var sent = DateTime.ParseExact(data.Substring(4, 12), "mmHHddMMyyss", System.Globalization.CultureInfo.InvariantCulture);
				Assert.InRange((DateTime.Now - sent).TotalSeconds, -1, 10);
				Assert.Equal("-0000FF\r", end);
				Assert.Equal(0, result);
			}
		}

		[Fact]
		public void ReceiveTanFileRefusesADamagedFrameWithNak()
		{
			using (var pair = new SerialPair())
			using (var a = pair.Open(pair.A))
			using (var b = pair.Open(pair.B))
			{
				int result = 1;
				var receiver = new Thread(() => result = b.ReceiveTanFile(Path.Combine(SerialPair.Folder, pair.A + "-damaged.txt")));
				receiver.Start();
				TakeReadySignal(a);
				Assert.Equal(0, a.WriteTanHeader("Header"));
				// This is the valid header frame of the frame test with different last three
				// characters; the receiver answers NAK and its call ends with -1.
				a.Write("-021AB100\r");
				Assert.Equal(NAK.ToString(), a.Read(1, 1000));
				receiver.Join();
				Assert.Equal(-1, result);
			}
		}
	}
}
