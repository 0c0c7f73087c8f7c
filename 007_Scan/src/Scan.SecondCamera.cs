using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Scan
{
	// The second camera, the main camera's settings, focus and the output settings.
	public partial class Scan
	{
		/// <summary>Opens the second camera at w x h; its frames arrive in callback_do2. 0 = success.</summary>
		public int OpenCamera2(int id, int videoMode, int w, int h)
		{
			goflag2 = false;
			if (bufo2 != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(bufo2);
			}
			bufo2 = Marshal.AllocHGlobal(checked(w * h * 3));
			secBuf = new byte[checked(w * h * 3 + 1)];
			goflag2 = true;
			int result = CAMAPI_OpenCamera(1, id, videoMode, w, h, 副头回调);
			if (result != 0)
			{
				goflag2 = false;
			}
			return result;
		}

		/// <summary>Closes the second camera; no frame arrives after it returns.</summary>
		public void CloseCamera2()
		{
			goflag2 = false;
			CAMAPI_CloseCamera(1);
			if (bufo2 != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(bufo2);
				bufo2 = IntPtr.Zero;
			}
		}

		/// <summary>Reopens the second camera with mySecCam's device and size; its frames are dropped while Timer3切换 runs.</summary>
		private void 重开副头()
		{
			Timer3切换.Start();
			CloseCamera2();
			isOpenSecCam = OpenCamera2(mySecCam.id, mySecCam.videoMode, mySecCam.width, mySecCam.height) == 0;
		}

		private void ComboBox副头分辨率_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (iscomboboxchang2 && isOpenSecCam && ComboBox副头分辨率.SelectedIndex >= 0)
			{
				string size = ComboBox副头分辨率.Text;
				mySecCam.width = Conversions.ToInteger(size.Substring(0, size.IndexOf("*")));
				mySecCam.height = Conversions.ToInteger(size.Substring(size.IndexOf("*") + 1));
				重开副头();
			}
		}

		private void ComboBox副摄像头_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (iscomboboxchang2 && isOpenSecCam && ComboBox副摄像头.SelectedIndex >= 0)
			{
				mySecCam.id = ComboBox副摄像头.SelectedIndex;
				重开副头();
			}
		}

		/// <summary>Reopens the main camera with myMainCam's device and size; its frames are dropped while Timer2切换 runs.</summary>
		private void 重开主头()
		{
			Timer2切换.Start();
			CloseCamera();
			isOpenMainCam = OpenCamera(myMainCam.id, myMainCam.videoMode, myMainCam.width, myMainCam.height) == 0;
			if (isOpenMainCam)
			{
				SuitableSize();
			}
		}

		private void ComboBox主头分辨率_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (isComboboxchange1 && isOpenMainCam && ComboBox主头分辨率.SelectedIndex >= 0)
			{
				string size = ComboBox主头分辨率.Text;
				myMainCam.width = Conversions.ToInteger(size.Substring(0, size.IndexOf("*")));
				myMainCam.height = Conversions.ToInteger(size.Substring(size.IndexOf("*") + 1));
				Config.ResolutionStr = size;
				重开主头();
			}
		}

		private void ComboBox主摄像头_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (isComboboxchange1 && isOpenMainCam && ComboBox主摄像头.SelectedIndex >= 0)
			{
				myMainCam.id = ComboBox主摄像头.SelectedIndex;
				重开主头();
			}
		}

		private void Timer2切换_Tick(object sender, EventArgs e)
		{
			Timer2切换.Stop();
		}

		private void Timer3切换_Tick(object sender, EventArgs e)
		{
			Timer3切换.Stop();
		}

		/// <summary>One focus run of the main camera: the driver focuses (auto), then the lens is held there (manual).</summary>
		public void ManualFocus()
		{
			int min = 0, max = 0, step = 0, def = 0, val = 0, flags = 0;
			CAM_CtlGetA(6, ref min, ref max, ref step, ref def, ref val, ref flags);
			CAM_CtlSetA(6, val, 1);
			CAM_CtlGetA(6, ref min, ref max, ref step, ref def, ref val, ref flags);
			CAM_CtlSetA(6, val, 0);
		}

		/// <summary>Keeps the main camera's newest frame in CMP_SRC and the one before in CMP_BUF, for CheckPaperAndFocus.</summary>
		private void 对焦帧()
		{
			if (bufo != IntPtr.Zero)
			{
				byte[] previous = CMP_BUF;
				CMP_BUF = CMP_SRC;
				CMP_SRC = previous;
				Marshal.Copy(bufo, CMP_SRC, 0, CMP_SRC.Length);
			}
		}

		public void ManualFocusB()
		{
			ManualFocus();
		}

		private void TrackBar图像质量_Scroll(object sender, EventArgs e)
		{
			Config.图像质量 = TrackBar图像质量.Value;
			Label图像质量.Text = Conversions.ToString(TrackBar图像质量.Value);
		}

		/// <summary>The worker that 副头处理 starts for the second camera's photo: secIMG goes through the
		/// save chain on the form's thread, with the screen's DPI as the default.</summary>
		public void SecCamTakePhoto()
		{
			BeginInvoke(new MethodInvoker(() =>
			{
				Graphics screen = CreateGraphics();
				h_dpi = screen.DpiX;
				v_dpi = screen.DpiY;
				screen.Dispose();
				保存照片(secIMG);
			}));
		}

		/// <summary>Asks 副头处理 for the second camera's next frame as a photo.</summary>
		public void 副头拍照()
		{
			if (isOpenSecCam)
			{
				isGetSecBmp = true;
			}
		}
	}
}
