/*
 * Tracks whether the receiver is ready, stopping or failed, and reports each change to one window
 * as a WM_COPYDATA message whose ID is a Messages value. The Ready and Error setters filter out
 * repeats, and the Send methods build the message, carrying text only for DataAvailable.
 */
using System;

namespace ZalsaLin
{
    internal class Connection
    {
        #region Members

        private enum State { NotReady = 0, Ready = 1, Error = 2 };
        private State CurrentState;
        private readonly IntPtr HWnd;

        #endregion

        #region Constructor
        
        public Connection(IntPtr handle)
        {
            HWnd = handle;
            CurrentState = State.NotReady;
        }

        #endregion


        #region Properties

        public bool Ready
        {
            set
            {
                // Ready=true sends ScannerReady only when coming from another state; Ready=false
                // sends Stopping every time, even when already NotReady.
                if (value)
                {
                    if (CurrentState != State.Ready)
                    {
                        SendScannerReady();
                        CurrentState = State.Ready;
                    }
                }
                else
                {
                    SendStopping();
                    CurrentState = State.NotReady;
                }
            }
        }

        public bool Error
        {
            set
            {
                // Setting false is ignored, so only a later Ready=true leaves the Error state.
                if (value && CurrentState != State.Error)
                {
                    SendError();
                    CurrentState = State.Error;
                }
            }
        }

        #endregion


        #region Interface


        public void SendData(string data)
        {
            SendData(HWnd, data, Messages.DataAvailable);
        }

        private void SendError()
        {
            SendData(HWnd, null, Messages.Error);
        }

        private void SendScannerReady()
        {
            SendData(HWnd, null, Messages.ScannerReady);
        }

        private void SendStopping()
        {
            SendData(HWnd, null, Messages.Stopping);
        }

        #endregion


        #region Internal

        private void SendData(IntPtr targetHWnd, string toSend, Messages id)
        {
            var dataS = new Win32.CopyDataStruct() { ID = (int)id, Data = toSend };
            // Length stays 0 for null text; for "AB" it becomes 3.
            if (toSend != null)
                dataS.Length = dataS.Data.Length + 1;

            // SendMessage returns only after the target window has handled the message, so the
            // calling thread waits on that window.
            Win32.SendMessage(targetHWnd, Win32.WmCopydata, IntPtr.Zero, ref dataS);
        }

        #endregion
    }
}
