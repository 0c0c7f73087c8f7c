using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Scan
{
	public partial class Scan
	{
		/// <summary>The frame callbacks handed to the driver; kept here so that they live as long as the form.</summary>
		private CamCallFunc 主头回调, 副头回调;
		/// <summary>Frame copies of the rotations.</summary>
		private byte[] 旋转源, 旋转目标;

		public void CamControl_Load()
		{
			主头回调 = new CamCallFunc(callback_do);
			副头回调 = new CamCallFunc(callback_do2);
		}

		/// <summary>Opens the main camera at w x h; its frames arrive in callback_do. 0 = success.</summary>
		public int OpenCamera(int id, int videoMode, int w, int h)
		{
			goflag = false;
			if (bufo != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(bufo);
			}
			bufo = Marshal.AllocHGlobal(checked(w * h * 3));
			ImgWidth = w;
			ImgHeight = h;
			图片宽度 = w;
			图片高度 = h;
			mainBuf = new byte[checked(w * h * 3 + 1)];
			CMP_SRC = new byte[checked(w * h * 3)];
			CMP_BUF = new byte[checked(w * h * 3)];
			goflag = true;
			int result = CAMAPI_OpenCamera(0, id, videoMode, w, h, 主头回调);
			if (result != 0)
			{
				goflag = false;
			}
			return result;
		}

		/// <summary>Closes the main camera; no frame arrives after it returns.</summary>
		public void CloseCamera()
		{
			goflag = false;
			CAMAPI_CloseCamera(0);
			if (bufo != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(bufo);
				bufo = IntPtr.Zero;
			}
		}

		/// <summary>Bitmask of the camera's video formats (1, 2, 4).</summary>
		public int GetCamFormat(int id)
		{
			return CAMAPI_GetFormat(id);
		}

		public int[] GetCamPixWidths(int id, int fmt)
		{
			return GetCamPix(id, fmt, true);
		}

		public int[] GetCamPixHeights(int id, int fmt)
		{
			return GetCamPix(id, fmt, false);
		}

		/// <summary>The widths or heights of the resolutions of one format; Nothing when it has none.</summary>
		private int[] GetCamPix(int id, int fmt, bool isWidth)
		{
			int count = CAMAPI_GetResolutionCount(id, fmt);
			if (count <= 0)
			{
				return null;
			}
			int[] result = new int[count];
			for (int i = 0; i < count; i++)
			{
				int w = 0;
				int h = 0;
				CAMAPI_GetResolution(id, fmt, i, ref w, ref h);
				result[i] = isWidth ? w : h;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void rora0(IntPtr src, int w, int h, IntPtr dst)
		{
			旋转(src, w, h, dst, 0);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void rora90(IntPtr src, int w, int h, IntPtr dst)
		{
			旋转(src, w, h, dst, 90);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void rora180(IntPtr src, int w, int h, IntPtr dst)
		{
			旋转(src, w, h, dst, 180);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void rora270(IntPtr src, int w, int h, IntPtr dst)
		{
			旋转(src, w, h, dst, 270);
		}

		/// <summary>Copies a w x h BGR frame into dst, turned clockwise by 角度 (90 and 270 give an h x w frame).</summary>
		private void 旋转(IntPtr src, int w, int h, IntPtr dst, int 角度)
		{
			int n = w * h * 3;
			if (旋转源 == null || 旋转源.Length != n)
			{
				旋转源 = new byte[n];
				旋转目标 = new byte[n];
			}
			Marshal.Copy(src, 旋转源, 0, n);
			byte[] result = 旋转源;
			if (角度 != 0)
			{
				result = 旋转目标;
				for (int y = 0; y < h; y++)
				{
					for (int x = 0; x < w; x++)
					{
						int s = (y * w + x) * 3;
						int t;
						if (角度 == 90)
						{
							t = (x * h + (h - 1 - y)) * 3;
						}
						else if (角度 == 180)
						{
							t = ((h - 1 - y) * w + (w - 1 - x)) * 3;
						}
						else
						{
							t = ((w - 1 - x) * h + y) * 3;
						}
						result[t] = 旋转源[s];
						result[t + 1] = 旋转源[s + 1];
						result[t + 2] = 旋转源[s + 2];
					}
				}
			}
			Marshal.Copy(result, 0, dst, n);
		}

		/// <summary>Fits the picture, turned by RoateCount, into Panel11 and centres it.</summary>
		public void SuitableSize()
		{
			Size size = 显示尺寸();
			if (size.Width > 0 & size.Height > 0)
			{
				缩放到((int)Math.Floor(Math.Min(Panel11.ClientSize.Width * 100.0 / size.Width, Panel11.ClientSize.Height * 100.0 / size.Height)));
			}
		}

		/// <summary>The main camera's frame (bufo, 图片宽度 x 图片高度 BGR): kept in mainBuf and shown in Panel11.</summary>
		private void 主头处理(IntPtr buf, int size)
		{
			goflag = false;
			if (buf != IntPtr.Zero)
			{
				int rowLength = 图片宽度 * 3;
				// Smart shooting's check compares the newest frame with the one kept after its last check.
				if (isWiseShoot && startWiseShoot)
				{
					vsBuf = (byte[])mainBuf.Clone();
					startWiseShoot = false;
				}
				Marshal.Copy(buf, mainBuf, 0, rowLength * 图片高度);
				// The rows are copied into the bitmap: Mono's GDI+ reads a 24-bit bitmap made over
				// foreign memory as 32-bit pixels.
				Bitmap frame = new Bitmap(图片宽度, 图片高度, PixelFormat.Format24bppRgb);
				BitmapData data = frame.LockBits(new Rectangle(0, 0, 图片宽度, 图片高度), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
				for (int y = 0; y < 图片高度; y++)
				{
					Marshal.Copy(mainBuf, y * rowLength, data.Scan0 + y * data.Stride, rowLength);
				}
				frame.UnlockBits(data);
				Bitmap shown = frame;
				if (RoateCount != 0)
				{
					shown = new Bitmap(frame);
					shown.RotateFlip(RoateCount == 1 ? RotateFlipType.Rotate90FlipNone : RoateCount == 2 ? RotateFlipType.Rotate180FlipNone : RotateFlipType.Rotate270FlipNone);
				}
				if (isGetBmp && isCut)
				{
					// In crop mode a shot takes the selection of the frame as shown.
					isGetBmp = false;
					GetBmp = new Bitmap(shown);
					// The display's resolution, which the save chain gives the picture (a new bitmap
					// has 96 dpi under Windows, 0 under Mono).
					Graphics screen = CreateGraphics();
					h_dpi = screen.DpiX;
					v_dpi = screen.DpiY;
					screen.Dispose();
					BeginInvoke(new EventHandler(AreaPhotoHandler));
				}
				// 图片起始X/Y below 0 place the picture that far into the panel; from 0 up they are
				// the picture's first shown pixel.
				int left = 图片起始X < 0 ? -图片起始X : -(int)Math.Round(图片起始X * 放大倍数 / 100.0);
				int top = 图片起始Y < 0 ? -图片起始Y : -(int)Math.Round(图片起始Y * 放大倍数 / 100.0);
				Graphics graphics = Panel11.CreateGraphics();
				graphics.DrawImage(shown, left, top, (int)Math.Round(shown.Width * 放大倍数 / 100.0), (int)Math.Round(shown.Height * 放大倍数 / 100.0));
				if (isCut)
				{
					画裁剪框(graphics);
				}
				graphics.Dispose();
				if (shown != frame)
				{
					shown.Dispose();
				}
				frame.Dispose();
				// A photo asked for (isGetBmp) is taken from this frame; a merged one waits for the
				// second camera's picture (isJoinTakePhoto, cleared by 副头处理).
				if (isGetBmp && !isJoinTakePhoto)
				{
					isGetBmp = false;
					主头拍照保存();
				}
			}
			goflag = true;
		}

		/// <summary>Reads the settings that setConfigParameter writes and shows them in the controls.</summary>
		public void getConfigParameter()
		{
			Config.图像序号 = Conversions.ToInteger(ReadConfig("ImgIndex", "0"));
			Config.文件格式Index = Conversions.ToInteger(ReadConfig("FileIndex", "0"));
			Config.颜色格式Index = Conversions.ToInteger(ReadConfig("ColorIndex", "0"));
			Config.水印内容 = ReadConfig("WaterString", "");
			Config.字体Index = Conversions.ToInteger(ReadConfig("FontIndex", "0"));
			Config.水印颜色选择Index = Conversions.ToInteger(ReadConfig("WaterColor", "0"));
			Config.水印偏移X = Conversions.ToInteger(ReadConfig("OffSetX", "0"));
			Config.水印偏移Y = Conversions.ToInteger(ReadConfig("OffSetY", "0"));
			Config.fontsize = Conversions.ToInteger(ReadConfig("FontSize", "20"));
			Config.alpa = Conversions.ToInteger(ReadConfig("Alpa", "255"));
			Config.ResolutionStr = ReadConfig("ResolutionStr", "0*0");
			Config.RotateDir = Conversions.ToInteger(ReadConfig("RotateDir", "0"));
			Config.isQrCheck = Conversions.ToInteger(ReadConfig("isQrCheck", "0"));
			Config.PrintType = Conversions.ToInteger(ReadConfig("PrintType", "3"));
			Config.isAddMark = Conversions.ToInteger(ReadConfig("isAddMark", "0"));
			Config.isCheckDir = Conversions.ToInteger(ReadConfig("isCheckDir", "0"));
			Config.PdfEncrypt = Conversions.ToInteger(ReadConfig("PdfEncrypt", "0"));
			Config.addSound = Conversions.ToInteger(ReadConfig("addSound", "0"));
			Config.是否添加时间 = Conversions.ToBoolean(ReadConfig("IsAddTime", "False"));
			Config.secCamTop = Conversions.ToInteger(ReadConfig("secCamTop", "0"));
			Config.secCamLeft = Conversions.ToInteger(ReadConfig("secCamLeft", "0"));
			Config.亮度值 = Conversions.ToInteger(ReadConfig("brightness", "100"));
			Config.曝光值 = Conversions.ToInteger(ReadConfig("exposure", "100"));
			Config.是否自动曝光 = Conversions.ToBoolean(ReadConfig("AutoExposure", "True"));
			Config.命名方式 = Conversions.ToByte(ReadConfig("NameType", "2"));
			Config.命名规则 = ReadConfig("NameRule", "NULL");
			if (Config.命名规则 == "NULL")
			{
				Config.命名规则 = "";
			}
			Config.命名后缀 = ReadConfig("NameSuffix", "0001");
			Config.是否纠偏 = Conversions.ToBoolean(ReadConfig("iscorrect", "False"));
			Config.是否多图裁剪 = Conversions.ToBoolean(ReadConfig("ismorecut", "False"));
			Config.isDelBackCol = Conversions.ToBoolean(ReadConfig("DelBackCol", "False"));
			Config.图像质量 = Conversions.ToInteger(ReadConfig("ImgQuality", "80"));
			Config.isBlackEdgeToWhite = Conversions.ToInteger(ReadConfig("isBlackEdgeToWhite", "0"));
			Config.isDefaultDpi = Conversions.ToInteger(ReadConfig("isDefaultDpi", "1"));
			Config.DpiX = Conversions.ToInteger(ReadConfig("DpiX", "100"));
			Config.DpiY = Conversions.ToInteger(ReadConfig("DpiY", "100"));
			Config.IDCarDistance = Conversions.ToInteger(ReadConfig("IDCarDistance", "5"));

			mWaterMark.水印内容 = Config.水印内容;
			mWaterMark.字体Index = Config.字体Index;
			mWaterMark.colorIndex = Config.水印颜色选择Index;
			mWaterMark.offsetX = Config.水印偏移X;
			mWaterMark.offsetY = Config.水印偏移Y;
			mWaterMark.isAddTime = Config.是否添加时间;
			mWaterMark.fontsize = Config.fontsize;
			mWaterMark.alpa = Config.alpa;
			RoateCount = Config.RotateDir;
			ComboBox文件类型.SelectedIndex = Config.文件格式Index;
			ComboBox颜色格式.SelectedIndex = Config.颜色格式Index;
			CheckBoxQR.Checked = Config.isQrCheck == 1;
			RadioButton缩放.Checked = Config.PrintType == 2;
			RadioButton1比1.Checked = Config.PrintType == 3;
			CheckBox打水印.Checked = Config.isAddMark == 1;
			CheckBoxDir.Checked = Config.isCheckDir == 1;
			CheckBoxPDF加密.Checked = Config.PdfEncrypt == 1;
			CheckBoxSound.Checked = Config.addSound == 1;
			CheckBox自动纠偏.Checked = Config.是否纠偏;
			RadioButton多图.Checked = Config.是否多图裁剪;
			RadioButton单图.Checked = !Config.是否多图裁剪;
			TrackBar图像质量.Value = Config.图像质量;
			Label图像质量.Text = Conversions.ToString(Config.图像质量);
			CheckBox1.Checked = Config.isBlackEdgeToWhite == 1;
			RadioButton8.Checked = Config.isDefaultDpi == 0;
			RadioButton9.Checked = Config.isDefaultDpi != 0;
			TextBoxDPIX.Text = Conversions.ToString(Config.DpiX);
			TextBoxDPIY.Text = Conversions.ToString(Config.DpiY);
			TextBoxDistance.Text = Conversions.ToString(Config.IDCarDistance);
		}

		/// <summary>One key of section [SET] of WHOFFICESET.ini in Documents.</summary>
		private string ReadConfig(string key, string defaultValue)
		{
			StringBuilder value = new StringBuilder(2048);
			GetPrivateProfileString("SET", key, defaultValue, value, value.Capacity, Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\WHOFFICESET.ini");
			return value.ToString();
		}
	}
}
