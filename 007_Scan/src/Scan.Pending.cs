using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan
{
	// Members that the code calls and whose work comes with later jobs (photo, second camera, view,
	// crop, focus, multi-page PDF); until then they do nothing.
	public partial class Scan
	{
		public int OpenCamera2(int id, int videoMode, int w, int h)
		{
			return -1;
		}

		public void CloseCamera2()
		{
		}

		public void ManualFocus()
		{
		}

		public void ManualFocusB()
		{
		}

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

		public void 副头拍照()
		{
		}

		public void SecCamTakePhoto()
		{
		}

		private void ComboBox副头分辨率_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void ComboBox副摄像头_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void Timer图像合并_Tick(object sender, EventArgs e)
		{
		}

		private void Timer2切换_Tick(object sender, EventArgs e)
		{
		}

		private void Timer3切换_Tick(object sender, EventArgs e)
		{
		}

		private void TrackBar图像质量_Scroll(object sender, EventArgs e)
		{
		}
	}
}
