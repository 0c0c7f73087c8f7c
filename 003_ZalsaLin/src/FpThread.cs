/*
 * Base for a polling worker: Run starts a thread that calls Setup once, Execute repeatedly and
 * ShutDown once. StopAndWait signals that thread and blocks until it ends.
 */
using System.Threading;

namespace ZalsaLin
{
    internal abstract class FpThread
    {
        #region Members

        private ManualResetEvent StopThread;
        private ManualResetEvent ThreadStopped;
        private Thread Thd;

        #endregion


        #region Constructor

        protected FpThread() {}

        #endregion


        #region Interface

        public void Run()
        {
            // A non-null StopThread means a worker may still be running, so it is stopped before
            // the events are replaced.
            if (StopThread != null)
                StopAndWait();

            StopThread = new ManualResetEvent(false);
            ThreadStopped = new ManualResetEvent(false);

            Thd = new Thread(Main);
            Thd.Start();
        }

        public void StopAndWait()  
        {
            if (StopThread != null && ThreadStopped != null)
            {
                StopThread.Set();
                ThreadStopped.WaitOne();
            }

            ThreadStopped = null;
            StopThread = null;
        }

        protected abstract void Setup();
        protected abstract void Execute();
        protected abstract void ShutDown();

        #endregion


        #region Internal

        private void Main()
        {
            Setup();

            // Waits up to 200 ms before each pass; a stop set during Execute is seen only after
            // that pass returns.
            while (!StopThread.WaitOne(200, false))
            {
                Execute();
            }
            
            ShutDown();
            ThreadStopped.Set();
        }

        #endregion
    }
}
