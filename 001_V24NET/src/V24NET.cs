using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace V24NET
{
  public delegate void OnRead(string Data);
  public delegate void OnForceClose(int ErrorCode);
  public delegate void OnWritten(int BytesWritten);	
  public delegate void OnCTS(bool State);
  public delegate void OnDSR(bool State);
  public delegate void OnDCD(bool State);
  public delegate void OnRI(bool State);

  // flags for port handshake
  //
  [Flags]
  public enum Handshake
  {
    None = 0,
    RTS	= 1,
    DTR	= 2,
    XonXoff	= 4
  };

  // port parity, exact like for all windows api based applications
  //
  public enum Parity
  {
    No = 0,
    Odd,
    Even,
    Mark,
    Space
  }

  // number of stop bits used
  public enum StopBits
  {
    One = 0,
    OneAndOneHalf,
    Two
  }

  internal enum RootKeys : uint
		{
			ClassesRoot         = 0x80000000,
			CurrentUser         = 0x80000001,
			LocalMachine        = 0x80000002,
			Users               = 0x80000003
                    }
}
