/*
 * Runs a worker thread that polls a serial port for a header and then a run of text blocks, and
 * forwards each finished batch to a window. Run stops any earlier worker, builds the port and a
 * Connection for the window, then starts the loop. Setup, each Execute pass and ShutDown report
 * their state through that Connection, so its ready, error and stopping messages follow the
 * worker's progress. Version picks the baud rate and the handshake options.
 */
using System;

namespace ZalsaLin
{
    internal class BackgroundReceiver : FpThread
    {
        #region Members

        private V24NET.Port Port;
        private Connection Conn;

        /// <summary>
        /// Copied from the caller at each Run; 1 selects 9600 baud and SyncNak, and any other value
        /// selects 115200 baud.
        /// </summary>
        private int Version;

        #endregion


        #region Interface

        public void Run(byte port, IntPtr hWnd, int version)
        {
            // Stopping first is needed because the old worker's ShutDown disposes Port and uses
            // Conn, and both fields are replaced just below.
            StopAndWait();
            // Must be set before SetupPort, which reads it to choose the baud rate.
            Version = version;
            SetupPort(port);

            Conn = new Connection(hWnd);

            Run();
        }

        #endregion


        #region Internal

        protected override void ShutDown()
        {
            Conn.Ready = false;

            Port.Dispose();
        }

        protected override void Setup()
        {
            Conn.Ready = true;
        }

        protected override void Execute()
        {
            try
            {
                Port.Enabled = true;

                try
                {
                    Port.TypeChar = "A";

                    if (Version == 1)
                        Port.SyncNak = true;

                    string header = Port.ReceiveTanHeader();

                    if (!String.IsNullOrEmpty(header))
                    {
                        var answer = new System.Text.StringBuilder();

                        while (true)
                        {
                            string block = Port.ReceiveTanBlock();
                            if (block == null)
                                break;
                            if (block == "-0000FF")
                            {
                                // The terminator block ends a batch; only then is the collected
                                // text sent, so a batch cut off by a failed block is dropped.
                                Conn.SendData(answer.ToString());
                                break;
                            }

                            answer.AppendLine(block);
                        }

                        Port.SyncTimePC();
                    }

                    // Reached after every pass that throws nothing, even one with no header; after
                    // an earlier Error it sends ScannerReady again.
                    Conn.Ready = true;
                }
                finally
                {
                    Port.Enabled = false;
                }
            }
            catch
            {
                // Any exception in a pass is swallowed here so the loop keeps polling; the window
                // is told only once, until a later successful pass resets the state.
                Conn.Error = true;
            }
        }

        private void SetupPort(byte comPort)
        {
            Port = new V24NET.Port() { ComPort = FindPort(comPort) };
            
            if (Version == 1)
                Port.BaudRate = 9600;
            else
                Port.BaudRate = 115200;
        }

        /// <summary>
        /// Returns the requested number itself when it appears in V24NET.Port.List, else -1; for
        /// example, asking for 3 with 3 listed gives 3.
        /// </summary>
        private int FindPort(byte port)
        {
            for(int i=0; i < V24NET.Port.List.Length; i++)
                if (V24NET.Port.List[i] == port)
                    return port;
            return -1;
        }

        #endregion
    }
}
