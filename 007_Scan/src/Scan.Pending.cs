using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan
{
	// Members that the code calls and whose work comes with later jobs (multi-page PDF, merged
	// shots); until then they do nothing.
	public partial class Scan
	{
		public void multiPDFpPro(string name, Bitmap bmp)
		{
		}

		private void Timer图像合并_Tick(object sender, EventArgs e)
		{
		}
	}
}
