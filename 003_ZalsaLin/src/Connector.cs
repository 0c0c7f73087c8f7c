using System;
using System.Runtime.InteropServices;

namespace ZalsaLin
{
    /// <summary>
    /// COM clients create instances of this class, but all of them share the single static
    /// receiver, so Start on any instance restarts the one background reader.
    /// </summary>
    [Guid("2263A845-CAB4-4796-A128-7BA04D20DCE5")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Connector
    {
        public int Version = 1;
        readonly static BackgroundReceiver bc;

        static Connector()
        {
            bc = new BackgroundReceiver();            
        }
        
        [ComVisible(true)]
        public void Start(int port, int hWnd)
        {
            // Locking on the shared receiver serialises the calls of all instances, so one Start
            // never replaces the port under another's worker.
            lock (bc)
            {
                bc.Run((byte) port, new IntPtr(hWnd), Version);
            }
        }

        [ComVisible(true)]
        public void Stop()
        {
            lock (bc)
            {
                bc.StopAndWait();
            }
        }
    }
}
