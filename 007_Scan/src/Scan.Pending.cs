using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan
{
	// Members that the code calls and whose work comes with later jobs (photo, second camera, view,
	// crop, focus, multi-page PDF); until then they do nothing.
	public partial class Scan
	{
		public void RealitySize()
		{
		}

		public void ZoomIn()
		{
		}

		public void ZoomOut()
		{
		}

		public void RoatR()
		{
		}

		public void RoatL()
		{
		}

		private void 处理鼠标移动(MouseEventArgs e)
		{
		}

		public void multiPDFpPro(string name, Bitmap bmp)
		{
		}

		private void Timer图像合并_Tick(object sender, EventArgs e)
		{
		}
	}
}
