/*
 * Runs Connector against a pty pair: one end is opened as a terminal Port, and the other is
 * entered in the serial device map and passed to Connector.Start with a window number. The
 * messages Connector sends to windows are appended to the log file named by USER32_MESSAGE_LOG,
 * one line per message. Received filters that log by window, so each test checks the exact
 * sequence of message IDs its window got, before and after Stop.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using V24NET;
using V24NET.Tests;
using Xunit;

namespace ZalsaLin.Tests
{
	// Connector shares one receiver, so these run one at a time, with the serial device map's tests
	[Collection("Registry")]
	public class ConnectorTests
	{
		static readonly string Log = Path.Combine(SerialPair.Folder, "window.log");

		static ConnectorTests()
		{
			// Set once in the static constructor, before any Connector sends a message.
			Environment.SetEnvironmentVariable("USER32_MESSAGE_LOG", Log);
		}

		// what the window stand-in got for this window: the message ID, and the data when there is any
		static string[] Received(int window)
		{
			if (!File.Exists(Log)) return new string[0];
			// Each line splits into at most five fields, so data containing spaces stays whole in
			// the last one; field 0 is the window, field 2 the message ID, and field 3 is 0 when
			// there is no data.
			return File.ReadAllLines(Log).Select(line => line.Split(new[] { ' ' }, 5))
				.Where(f => f[0] == window.ToString()).Select(f => f[2] + (f[3] == "0" ? "" : " " + f[4])).ToArray();
		}

		static string[] WaitFor(int window, int count, int timeout = 6000)
		{
			// Returns whatever arrived by the timeout, even if it is fewer than count, so the
			// exact assertions afterwards show what was missing.
			for (int waited = 0; Received(window).Length < count && waited < timeout; waited += 50)
				Thread.Sleep(50);
			return Received(window);
		}

		[Fact]
		public void StartSendsEachBatchOfTheTerminalToTheWindow()
		{
			using (var pair = new SerialPair())
			using (var terminal = pair.Open(pair.A))
			{
				string scans = Path.Combine(SerialPair.Folder, pair.A + "-scans.txt");
				File.WriteAllLines(scans, new[] { "4006381333931;2", "", "4000417025005;1" });
				SerialPair.Map(pair.B, true);
				var connector = new Connector { Version = 2 };
				try
				{
					connector.Start(pair.B, 101);
					// The NAK ready signal shows that the connector has opened its end and is
					// waiting for a transfer.
					Assert.Equal("\u0015", terminal.Read(1, 3000));
					Assert.Contains("115200", SerialPair.Settings(pair.B));
					// Clears the rest of the connector's output so WriteTanFile starts on an empty
					// buffer.
					terminal.Purge();
					Assert.Equal(0, terminal.WriteTanFile(scans));
					WaitFor(101, 2);
				}
				finally
				{
					connector.Stop();
					SerialPair.Map(pair.B, false);
				}
				// The window gets the batch as one text, with each line, the empty one included,
				// ending in Environment.NewLine; the log writes CR and LF as \r and \n.
				string data = "4006381333931;2" + Environment.NewLine + Environment.NewLine + "4000417025005;1" + Environment.NewLine;
				Assert.Equal(new[] { "3", "1 " + data.Replace("\r", "\\r").Replace("\n", "\\n"), "4" }, Received(101));
				// Field 3 of the data message holds one more than the length of the data.
				Assert.Equal((data.Length + 1).ToString(), File.ReadAllLines(Log).First(line => line.StartsWith("101 74 1 ")).Split(' ')[3]);
			}
		}

		[Fact]
		public void StartOnAnotherConnectorStopsTheRunningReaderFirst()
		{
			using (var pair = new SerialPair())
			using (var terminal = pair.Open(pair.A))
			{
				string scans = Path.Combine(SerialPair.Folder, pair.A + "-restart.txt");
				File.WriteAllLines(scans, new[] { "4006381333931;2" });
				SerialPair.Map(pair.B, true);
				var connector = new Connector { Version = 2 };
				try
				{
					connector.Start(pair.B, 104);
					Assert.Equal("\u0015", terminal.Read(1, 3000));
					// A second Connector on the same port: the first one's reader must stop, so
					// window 104 gets its final message, before the new reader sends its own ready
					// signal.
					new Connector { Version = 2 }.Start(pair.B, 105);
					WaitFor(105, 1);
					Assert.Equal("\u0015", terminal.Read(1, 3000));
					terminal.Purge();
					Assert.Equal(0, terminal.WriteTanFile(scans));
					WaitFor(105, 2);
				}
				finally
				{
					// Stop is called only on the first connector, yet window 105 also gets its
					// final message, so Stop ends whichever reader is running.
					connector.Stop();
					SerialPair.Map(pair.B, false);
				}
				Assert.Equal(new[] { "3", "4" }, Received(104));
				Assert.Equal(new[] { "3", "1 4006381333931;2" + Environment.NewLine.Replace("\r", "\\r").Replace("\n", "\\n"), "4" }, Received(105));
			}
		}

		[Fact]
		public void ErrorIsSentOnceUntilAnotherStateAndStopAlwaysSendsStopping()
		{
			using (var pair = new SerialPair(start: false))
			{
				var connector = new Connector();
				try
				{
					// a port that is not in the serial device map
					pair.Start();
					// pair.B exists but is not in the map, so the connector reports an error once,
					// and Stop then adds its own message.
					connector.Start(pair.B, 102);
					Thread.Sleep(700);
					connector.Stop();
					Assert.Equal(new[] { "3", "2", "4" }, Received(102));
					pair.Kill();

					// a port in the map that can't be opened, until it can
					SerialPair.Map(pair.B, true);
					// The port is now mapped, but socat is gone and the device can't be opened;
					// over 700 ms the error must not repeat.
					connector.Start(pair.B, 103);
					Thread.Sleep(700);
					Assert.Equal(new[] { "3", "2" }, Received(103));
					pair.Start();
					// Once the device exists again, the connector recovers and sends its start
					// message again.
					WaitFor(103, 3);
				}
				finally
				{
					connector.Stop();
					SerialPair.Map(pair.B, false);
				}
				Assert.Equal(new[] { "3", "2", "3", "4" }, Received(103));
			}
		}
	}
}
