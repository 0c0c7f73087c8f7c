using System;
using System.Windows.Forms;

namespace TextMiningTool
{
    class Program
    {
        /// <summary>
        /// This is a point of entrance for application
        /// </summary>

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Must run before the first window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            // Subscribed before Run. It catches only exceptions raised on the UI thread and shows
            // just their message.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            Application.Run(new MainForm());
        }

        /// <summary>
        /// This is an exception handler
        /// </summary>
      
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
}
