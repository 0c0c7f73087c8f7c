namespace ZalsaLin
{
    abstract class fpThread
    {
        System.Threading.ManualResetEvent stopThread;
        System.Threading.ManualResetEvent threadStopped;
        System.Threading.Thread thd;

        /// <summary>
        /// STUB: override this in the derived class for any setup you
        /// have to do before thread runs (e.g. open a file or a port)
        /// </summary>
        protected abstract void Setup();

        /// <summary>
        /// STUB: override this with the main function of the thread... it gets called
        /// over and over in this case (see Main below), and in a loop process (walk)
        /// it should do something and then exit.
        /// </summary>
        protected abstract void Execute();

        /// <summary>
        /// STUB: override this in the derived class for whatever
        /// cleanup you need to do when thread stops (e.g. close a
        /// file or a port).
        /// </summary>
        protected abstract void ShutDown();

        /// <summary>
        /// start a thread.
        /// </summary>
        public void Run()
        {
            // A live worker from an earlier Run is stopped first, so only one thread loops.
            if (this.stopThread != null)
            {
                StopAndWait();
            }
            this.stopThread = new System.Threading.ManualResetEvent(false);
            this.threadStopped = new System.Threading.ManualResetEvent(false);
            this.thd = new System.Threading.Thread(this.Main);
            this.thd.Start();
        }

        /// <summary>
        /// stop a thread... signals the thread itself that it
        /// should stop, and waits for it to do so before exiting
        /// this routine.
        /// </summary>
        public void StopAndWait()
        {
            stopThread.Set();
            threadStopped.WaitOne();
            // Nulled events tell Run no worker is running; StopAndWait requires a prior Run.
            threadStopped = null;
            stopThread = null;
        }

        /// <summary>
        /// Thread body: runs Setup, calls Execute every 200 ms until
        /// stopped, then runs ShutDown.
        /// </summary>
        private void Main()
        {
            Setup();
            // True once stop is signalled; otherwise it times out after 200 ms and Execute runs
            // again. Stop is only noticed between Execute calls.
            while (!stopThread.WaitOne(200, false))
            {
                Execute();
            }
            ShutDown();
            // Set last, so StopAndWait returns only after ShutDown finishes.
            threadStopped.Set();
        }
    }
}
