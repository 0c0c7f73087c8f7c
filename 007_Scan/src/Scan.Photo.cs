using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Scan.My;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Scan
{
	// The main camera's photo: 拍照 asks for it, 主头处理 takes the frame (主头拍照保存), the options of
	// the settings are run on it and each page goes through the save chain (保存照片), modelled on
	// AreaTakePhoto's.
	public partial class Scan
	{
		/// <summary>The 拍照 buttons: the same request as F12 and Enter, once the name rule is complete.</summary>
		public void 拍照()
		{
			if (!CheckNameRule())
			{
				Interaction.MsgBox("自定义命名时,前缀或者后缀输入不能为空", MsgBoxStyle.OkOnly, null);
				return;
			}
			Scan_KeyDown(this, new KeyEventArgs(Keys.F12));
		}

		private void CheckBox自动纠偏_CheckedChanged(object sender, EventArgs e)
		{
			if (CheckBox自动纠偏.Checked)
			{
				Config.是否纠偏 = true;
			}
			else
			{
				Config.是否纠偏 = false;
			}
		}

		/// <summary>The photo of the frame in mainBuf (图片宽度 x 图片高度), taken on isGetBmp.</summary>
		private void 主头拍照保存()
		{
			int w = 图片宽度;
			int h = 图片高度;
			byte[] buf = (byte[])mainBuf.Clone();
			if (GetBmp != null)
			{
				GetBmp.Dispose();
			}
			GetBmp = 帧图(buf, w, h);
			// The system's default DPI is the screen's.
			Graphics screen = CreateGraphics();
			h_dpi = screen.DpiX;
			v_dpi = screen.DpiY;
			screen.Dispose();
			if (Config.命名方式 == 3)
			{
				BarCodeStr = GetBarCode(getptr(buf), w, h);
			}
			// The second camera's picture goes into the photo where Panel10 lies over the main picture.
			if (JoinInMainCam && isOpenSecCam && secIMG != null)
			{
				int x = Panel10.Left - Panel11.Left;
				int y = Panel10.Top - Panel11.Top;
				坐标变换(ref x, ref y, 0);
				Graphics graphics = Graphics.FromImage(GetBmp);
				graphics.DrawImage(secIMG, x, y, (int)Math.Round(Panel10.Width * 100.0 / 放大倍数), (int)Math.Round(Panel10.Height * 100.0 / 放大倍数));
				graphics.Dispose();
				GetData_fast(GetBmp, buf);
			}
			if (ComboBox颜色格式.SelectedIndex == 0 && Config.isDelBackCol)
			{
				DelBackColor2(buf, w, h);
			}
			List<Bitmap> pages = new List<Bitmap>();
			if (Config.是否纠偏)
			{
				纠偏裁剪(buf, w, h, pages);
			}
			if (pages.Count == 0)
			{
				pages.Add(帧图(buf, w, h));
			}
			foreach (Bitmap page in pages)
			{
				Bitmap bitmap = page;
				if (Config.isBlackEdgeToWhite == 1)
				{
					黑边变白(bitmap);
				}
				if (ComboBox颜色格式.SelectedIndex == 1 || ComboBox颜色格式.SelectedIndex == 2)
				{
					bitmap = 灰度图(bitmap, ComboBox颜色格式.SelectedIndex == 2);
				}
				if (Config.isCheckDir == 1)
				{
					CheckDirection(bitmap);
				}
				if (myMainCam.isWaterMark)
				{
					bitmap = ConfigWaterMark(bitmap);
				}
				if (isSFZshoot)
				{
					身份证拍照(bitmap);
				}
				else if (CheckBox图像合并.Checked)
				{
					合并拍照(bitmap);
					bitmap.Dispose();
				}
				else
				{
					保存照片(bitmap);
				}
			}
		}

		/// <summary>Saves bitmap as a JPEG of the quality set (Config.图像质量).</summary>
		private void 存JPEG(Bitmap bitmap, string path)
		{
			EncoderParameters encoderParameters = new EncoderParameters(1);
			encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Config.图像质量);
			ImageCodecInfo jpeg = null;
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if (Operators.CompareString(codec.MimeType, "image/jpeg", false) == 0)
				{
					jpeg = codec;
				}
			}
			bitmap.Save(path, jpeg, encoderParameters);
		}

		/// <summary>A 24-bit bitmap of w x h BGR rows; the rows are copied in (see 主头处理).</summary>
		private Bitmap 帧图(byte[] buf, int w, int h)
		{
			Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format24bppRgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			for (int y = 0; y < h; y++)
			{
				Marshal.Copy(buf, y * w * 3, data.Scan0 + y * data.Stride, w * 3);
			}
			bitmap.UnlockBits(data);
			return bitmap;
		}

		/// <summary>
		/// The page on the frame (biankuang), turned upright by its skew and cut out of it; with 多图
		/// each page, lying apart from the others between columns (then rows) with no paper, is cut
		/// from a frame that shows only it.
		/// </summary>
		private void 纠偏裁剪(byte[] buf, int w, int h, List<Bitmap> pages)
		{
			if (!Config.是否多图裁剪)
			{
				裁剪一页(buf, w, h, pages);
				return;
			}
			int desk = buf[0] * 29 + buf[1] * 150 + buf[2] * 77 >> 8;
			Func<int, int, bool> paper = (x, y) => (buf[(y * w + x) * 3] * 29 + buf[(y * w + x) * 3 + 1] * 150 + buf[(y * w + x) * 3 + 2] * 77 >> 8) > desk + 30;
			foreach (int[] band in 分段(w, x => Enumerable.Range(0, h).Any(y => paper(x, y))))
			{
				foreach (int[] part in 分段(h, y => Enumerable.Range(band[0], band[1] - band[0]).Any(x => paper(x, y))))
				{
					byte[] one = new byte[buf.Length];
					for (int i = 0; i < w * h * 3; i++)
					{
						int x = i / 3 % w;
						int y = i / 3 / w;
						one[i] = (x >= band[0] && x < band[1] && y >= part[0] && y < part[1]) ? buf[i] : buf[i % 3];
					}
					裁剪一页(one, w, h, pages);
				}
			}
		}

		/// <summary>The runs [start, end) of 0..n-1 where has is true.</summary>
		private static List<int[]> 分段(int n, Func<int, bool> has)
		{
			List<int[]> runs = new List<int[]>();
			for (int i = 0; i < n; i++)
			{
				if (has(i))
				{
					int start = i;
					while (i < n && has(i))
					{
						i++;
					}
					runs.Add(new[] { start, i });
				}
			}
			return runs;
		}

		/// <summary>The page on the frame (when one covers a twentieth of it), turned upright and cut out.</summary>
		private void 裁剪一页(byte[] buf, int w, int h, List<Bitmap> pages)
		{
			int[] bords = new int[5];
			if (CheckPaper(buf, w, h) != 0 || biankuang(buf, w, h, get_average(buf, w, h), 30, bords) != 1)
			{
				return;
			}
			double a = bords[4] * Math.PI / 180.0;
			double c = Math.Cos(a);
			double s = Math.Abs(Math.Sin(a));
			int bw = bords[1] - bords[0] + 1;
			int bh = bords[3] - bords[2] + 1;
			// The page of pw x ph turned by a fills a box of bw = pw cos + ph sin, bh = pw sin + ph cos.
			int pw = (int)Math.Round((bw * c - bh * s) / (c * c - s * s));
			int ph = (int)Math.Round((bh * c - bw * s) / (c * c - s * s));
			if (pw < 8 || ph < 8)
			{
				pw = bw;
				ph = bh;
			}
			Bitmap frame = 帧图(buf, w, h);
			Bitmap page = new Bitmap(pw, ph, PixelFormat.Format24bppRgb);
			Graphics graphics = Graphics.FromImage(page);
			graphics.TranslateTransform(pw / 2f, ph / 2f);
			graphics.RotateTransform(-bords[4]);
			graphics.DrawImage(frame, -(bords[0] + bords[1] + 1) / 2f, -(bords[2] + bords[3] + 1) / 2f, w, h);
			graphics.Dispose();
			frame.Dispose();
			// Mono's GDI+ fails turning (RotateFlip: CheckDirection) a 24-bit bitmap that it has drawn
			// on, so the page's pixels go into a new one.
			byte[] pixels = new byte[pw * ph * 3 + 1];
			GetData_fast(page, pixels);
			page.Dispose();
			pages.Add(帧图(pixels, pw, ph));
		}

		/// <summary>In place: the dark edge around the page (the desk) becomes white, from each side in
		/// to the first light pixel.</summary>
		private void 黑边变白(Bitmap bitmap)
		{
			int w = bitmap.Width;
			int h = bitmap.Height;
			byte[] buf = new byte[w * h * 3 + 1];
			GetData_fast(bitmap, buf);
			int th = get_average(buf, w, h) / 2;
			Func<int, bool> dark = i => (buf[i] * 29 + buf[i + 1] * 150 + buf[i + 2] * 77 >> 8) < th;
			Action<int> white = i => { buf[i] = 255; buf[i + 1] = 255; buf[i + 2] = 255; };
			bool[] done = new bool[w * h];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w && (done[y * w + x] || dark((y * w + x) * 3)); x++) { done[y * w + x] = true; }
				for (int x = w - 1; x >= 0 && (done[y * w + x] || dark((y * w + x) * 3)); x--) { done[y * w + x] = true; }
			}
			for (int x = 0; x < w; x++)
			{
				for (int y = 0; y < h && (done[y * w + x] || dark((y * w + x) * 3)); y++) { done[y * w + x] = true; }
				for (int y = h - 1; y >= 0 && (done[y * w + x] || dark((y * w + x) * 3)); y--) { done[y * w + x] = true; }
			}
			for (int i = 0; i < w * h; i++)
			{
				if (done[i])
				{
					white(i * 3);
				}
			}
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			for (int y = 0; y < h; y++)
			{
				Marshal.Copy(buf, y * w * 3, data.Scan0 + y * data.Stride, w * 3);
			}
			bitmap.UnlockBits(data);
		}

		/// <summary>The 8-bit grey (or, with otsu's threshold, black and white) image of a 24-bit one, which it disposes.</summary>
		private Bitmap 灰度图(Bitmap bitmap, bool 黑白)
		{
			int w = bitmap.Width;
			int h = bitmap.Height;
			byte[] buf = new byte[w * h * 3 + 1];
			GetData_fast(bitmap, buf);
			bitmap.Dispose();
			toGray8Bit(buf, w, h);
			if (黑白)
			{
				toBlackWhite8Bit(buf, w, h, otsu(buf, w, h, 0, 0, w, h));
			}
			Bitmap grey = new Bitmap(w, h, PixelFormat.Format8bppIndexed);
			grey.Palette = GetPalette();
			BitmapData data = grey.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
			for (int y = 0; y < h; y++)
			{
				Marshal.Copy(buf, y * w, data.Scan0 + y * data.Stride, w);
			}
			grey.UnlockBits(data);
			return grey;
		}

		/// <summary>
		/// The save chain: the name of the naming mode, the DPI, the multi-page PDF, the file of the
		/// file type in TextBox文件目录, the QR code, the thumbnail in ListView1, the copy to the
		/// printer, the next number and the shutter sound. Disposes bitmap.
		/// </summary>
		private void 保存照片(Bitmap bitmap)
		{
			string name = "";
			string path = "";
			string suffix = GetSuffix();
			switch (Config.命名方式)
			{
			case 1:
				name = (Operators.CompareString(Config.命名规则, "", false) == 0) ? suffix : (Config.命名规则 + "_" + suffix);
				break;
			case 2:
				name = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
				break;
			case 3:
				name = BarCodeStr;
				if (Operators.CompareString(name, "", false) != 0)
				{
					if (Operators.CompareString(name, BarString, false) == 0)
					{
						BarCount++;
						name = name + "_" + Conversions.ToString(BarCount);
					}
					else
					{
						BarString = name;
						BarCount = 0;
					}
				}
				if (Operators.CompareString(name, "", false) == 0 || FindChar(name))
				{
					name = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
				}
				break;
			case 4:
				if (!(MyProject.Forms.WiseShoot.Visible || MyProject.Forms.TimingShot.Visible))
				{
					MyProject.Forms.InputFileName.ShowDialog();
				}
				name = MyProject.Forms.InputFileName.FileNameStr;
				if (Operators.CompareString(name, "", false) == 0)
				{
					name = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
				}
				break;
			case 5:
			{
				string day = Strings.Format(DateAndTime.Now, "yyyyMMdd");
				Directory.CreateDirectory(TextBox文件目录.Text + "\\" + day);
				name = day + "\\" + Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
				break;
			}
			}
			if (Config.isDefaultDpi == 1)
			{
				bitmap.SetResolution(h_dpi, v_dpi);
			}
			else
			{
				if (Operators.CompareString(TextBoxDPIX.Text, "", false) != 0)
				{
					Config.DpiX = Conversions.ToInteger(TextBoxDPIX.Text);
				}
				if (Operators.CompareString(TextBoxDPIY.Text, "", false) != 0)
				{
					Config.DpiY = Conversions.ToInteger(TextBoxDPIY.Text);
				}
				bitmap.SetResolution(Config.DpiX, Config.DpiY);
			}
			multiPDFpPro(name, bitmap);
			if (!CheckBox保留素材.Checked && multiPDFCombine)
			{
				bitmap.Dispose();
				return;
			}
			string[] extensions = { ".bmp", ".jpg", ".tif", ".pdf", ".png", ".gif" };
			int type = ComboBox文件类型.SelectedIndex;
			if (type >= 0 && type < extensions.Length)
			{
				name += extensions[type];
				// Bitmap.Save and new Bitmap(path) take the path as the system does (Mono: '/').
				path = (TextBox文件目录.Text + "\\" + name).Replace('\\', Path.DirectorySeparatorChar);
			}
			switch (type)
			{
			case 0:
				bitmap.Save(path, ImageFormat.Bmp);
				break;
			case 1:
				存JPEG(bitmap, path);
				break;
			case 2:
				// Mono's GDI+ writes no TIFF of the 8-bit grey and black-and-white photos: LibTiff.NET writes it.
				File.Delete(path);
				SaveAddPage(path, bitmap);
				break;
			case 3:
				导出PDF函数(path, bitmap);
				PdfEncrypt(path);
				break;
			case 4:
				bitmap.Save(path, ImageFormat.Png);
				break;
			case 5:
				bitmap.Save(path, ImageFormat.Gif);
				break;
			}
			if (CheckBoxQR.Checked)
			{
				MyProject.Forms.qr.TextBox1.Text = GetQRString(bitmap);
				MyProject.Forms.qr.Show();
				MyProject.Forms.qr.Focus();
			}
			ImageList1.Images.Add(GenThumbnail(bitmap));
			int slash = name.IndexOf("\\");
			ListView1.Items.Add(name.Substring(slash + 1), ListView1.Items.Count);
			ListView1.Items[ListView1.Items.Count - 1].Name = path;
			ListView1.Items[ListView1.Items.Count - 1].EnsureVisible();
			bitmap.Dispose();
			if (isCopy)
			{
				printpath = path;
				CopyToPrint(path);
				isCopy = false;
			}
			UpdateSuffix();
			if (Config.addSound == 1 && File.Exists(MyProject.Application.Info.DirectoryPath + "\\snap.wav"))
			{
				MyProject.Computer.Audio.Play(MyProject.Application.Info.DirectoryPath + "\\snap.wav");
			}
		}

		/// <summary>A running process's name, "" when it has exited since it was listed (Windows lists the
		/// names with the processes; Mono reads them afterwards).</summary>
		private static string 进程名(Process process)
		{
			try
			{
				return process.ProcessName;
			}
			catch (InvalidOperationException)
			{
				return "";
			}
		}

		/// <summary>
		/// The direction of the page's text in a BMP file, by tesseract's orientation detection
		/// (--psm 0): 0 upright, else the quarter turn that sets it upright, 1 = 270, 2 = 180, 3 = 90
		/// degrees clockwise. A page whose text it can't judge counts as upright.
		/// </summary>
		public int GetDirectionFromBMP(byte[] bmpFile)
		{
			string file = Path.GetTempFileName();
			File.WriteAllBytes(file, bmpFile);
			ProcessStartInfo start = new ProcessStartInfo("tesseract", "\"" + file + "\" stdout --psm 0");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			Process tesseract = Process.Start(start);
			tesseract.ErrorDataReceived += (sender, e) => { };
			tesseract.BeginErrorReadLine();
			string output = tesseract.StandardOutput.ReadToEnd();
			tesseract.WaitForExit();
			File.Delete(file);
			int at = output.IndexOf("Rotate: ");
			if (at < 0)
			{
				return 0;
			}
			int degrees = Conversions.ToInteger(output.Substring(at + 8).Split('\n')[0].Trim());
			return (4 - degrees / 90) % 4;
		}
	}
}
