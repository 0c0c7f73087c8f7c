using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using Scan.My;

namespace Scan
{
	public partial class Scan : Form
	{
		public void setConfigParameter()
		{
			// Every key is written to the SET section of MILATECSET.ini in the user's Documents
			// folder.
			string lpFileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\WHOFFICESET.ini";
			string lpApplicationName = "SET";
			string lpKeyName = "ImgIndex";
			string lpString = Conversions.ToString(Config.图像序号);
			WritePrivateProfileString(ref lpApplicationName, ref lpKeyName, ref lpString, ref lpFileName);
			lpString = "SET";
			lpKeyName = "FileIndex";
			// From here on the variable names swap roles: lpString carries the section and
			// lpApplicationName carries the value. The argument order to WritePrivateProfileString
			// (section, key, value, file) is unchanged.
			lpApplicationName = Conversions.ToString(Config.文件格式Index);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "ColorIndex";
			lpApplicationName = Conversions.ToString(Config.颜色格式Index);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "WaterString";
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref Config.水印内容, ref lpFileName);
			lpString = "SET";
			lpKeyName = "FontIndex";
			lpApplicationName = Conversions.ToString(Config.字体Index);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "WaterColor";
			lpApplicationName = Conversions.ToString(Config.水印颜色选择Index);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "OffSetX";
			lpApplicationName = Conversions.ToString(Config.水印偏移X);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "OffSetY";
			lpApplicationName = Conversions.ToString(Config.水印偏移Y);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "FontSize";
			lpApplicationName = Conversions.ToString(Config.fontsize);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "Alpa";
			lpApplicationName = Conversions.ToString(Config.alpa);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "ResolutionStr";
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref Config.ResolutionStr, ref lpFileName);
			// The rotation count is copied into Config before saving, so RotateDir keeps the
			// current preview rotation.
			Config.RotateDir = RoateCount;
			lpString = "SET";
			lpKeyName = "RotateDir";
			lpApplicationName = Conversions.ToString(Config.RotateDir);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "isQrCheck";
			lpApplicationName = Conversions.ToString(Config.isQrCheck);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "PrintType";
			lpApplicationName = Conversions.ToString(Config.PrintType);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "isAddMark";
			lpApplicationName = Conversions.ToString(Config.isAddMark);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "isCheckDir";
			lpApplicationName = Conversions.ToString(Config.isCheckDir);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "PdfEncrypt";
			lpApplicationName = Conversions.ToString(Config.PdfEncrypt);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "addSound";
			lpApplicationName = Conversions.ToString(Config.addSound);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "IsAddTime";
			lpApplicationName = Conversions.ToString(Config.是否添加时间);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "secCamTop";
			lpApplicationName = Conversions.ToString(Config.secCamTop);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "secCamLeft";
			lpApplicationName = Conversions.ToString(Config.secCamLeft);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "brightness";
			lpApplicationName = Conversions.ToString(Config.亮度值);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "exposure";
			lpApplicationName = Conversions.ToString(Config.曝光值);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "AutoExposure";
			lpApplicationName = Conversions.ToString(Config.是否自动曝光);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "NameType";
			lpApplicationName = Conversions.ToString(Config.命名方式);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			// An empty rule is stored as the literal "NULL". The counter suffix defaults to
			// "0001", which gives GetSuffix a four-digit width to copy.
			if (Operators.CompareString(Config.命名规则, "", false) == 0)
			{
				Config.命名规则 = "NULL";
			}
			lpString = "SET";
			lpKeyName = "NameRule";
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref Config.命名规则, ref lpFileName);
			if (Operators.CompareString(Config.命名后缀, "", false) == 0)
			{
				Config.命名后缀 = "0001";
			}
			lpString = "SET";
			lpKeyName = "NameSuffix";
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref Config.命名后缀, ref lpFileName);
			lpString = "SET";
			lpKeyName = "iscorrect";
			lpApplicationName = Conversions.ToString(Config.是否纠偏);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "ismorecut";
			lpApplicationName = Conversions.ToString(Config.是否多图裁剪);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "DelBackCol";
			lpApplicationName = Conversions.ToString(Config.isDelBackCol);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "ImgQuality";
			lpApplicationName = Conversions.ToString(Config.图像质量);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "isBlackEdgeToWhite";
			lpApplicationName = Conversions.ToString(Config.isBlackEdgeToWhite);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "isDefaultDpi";
			lpApplicationName = Conversions.ToString(Config.isDefaultDpi);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			// DpiX, DpiY and IDCarDistance are reset only when their text boxes are empty;
			// otherwise the Config values are saved as they stand.
			if (Operators.CompareString(TextBoxDPIX.Text, "", false) == 0)
			{
				Config.DpiX = 100;
			}
			lpString = "SET";
			lpKeyName = "DpiX";
			lpApplicationName = Conversions.ToString(Config.DpiX);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			if (Operators.CompareString(TextBoxDPIY.Text, "", false) == 0)
			{
				Config.DpiY = 100;
			}
			lpString = "SET";
			lpKeyName = "DpiY";
			lpApplicationName = Conversions.ToString(Config.DpiY);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			if (Operators.CompareString(TextBoxDistance.Text, "", false) == 0)
			{
				Config.IDCarDistance = 5;
			}
			lpString = "SET";
			lpKeyName = "IDCarDistance";
			lpApplicationName = Conversions.ToString(Config.IDCarDistance);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
		}

		public bool ReadRegistry()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public bool ReadRegistry2(string savefolder)
		{
			RegistryKey currentUser = Registry.CurrentUser;
			RegistryKey registryKey = currentUser.OpenSubKey("ljbpathconfig", true);
			if (registryKey == null)
			{
				// FileSystem.Dir returns "" when nothing matches, so the folder is created only
				// when it is missing.
				if (Operators.CompareString(FileSystem.Dir(savefolder, FileAttribute.Normal), "", false) == 0)
				{
					Directory.CreateDirectory(savefolder);
				}
				TextBox文件目录.Text = savefolder;
				registryKey = currentUser.CreateSubKey("ljbpathconfig");
				registryKey.SetValue("savepath", TextBox文件目录.Text);
			}
			else if (registryKey.ValueCount > 0)
			{
				object value = RuntimeHelpers.GetObjectValue(registryKey.GetValue("savepath"));
				// This takes the drive root, such as "D:\\" or "/", from the stored path, so a saved
				// path on a removed drive falls back to savefolder. A stored value without a separator
				// gives num = -1 and an empty root, which matches no drive.
				int num = value.ToString().IndexOfAny(new char[] { '\\', '/' });
				string text = value.ToString().Substring(0, checked(num + 1));
				bool flag = false;
				string[] logicalDrives = Directory.GetLogicalDrives();
				checked
				{
					int num2 = 0;
					int num3 = logicalDrives.Length - 1;
					int num4 = num2;
					while (true)
					{
						if (num4 <= num3)
						{
							if (Operators.CompareString(logicalDrives[num4], text, false) == 0)
							{
								flag = true;
								break;
							}
							num4++;
							continue;
						}
						break;
					}
					if (!flag)
					{
						TextBox文件目录.Text = savefolder;
					}
					else
					{
						TextBox文件目录.Text = Conversions.ToString(value);
					}
					if (Operators.CompareString(FileSystem.Dir(TextBox文件目录.Text, FileAttribute.Normal), "", false) == 0)
					{
						Directory.CreateDirectory(TextBox文件目录.Text);
					}
				}
			}
			else
			{
				if (Operators.CompareString(FileSystem.Dir(savefolder, FileAttribute.Normal), "", false) == 0)
				{
					Directory.CreateDirectory(savefolder);
				}
				TextBox文件目录.Text = savefolder;
				// The key exists but has no values, so savepath is written here for the first
				// time.
				registryKey.SetValue("savepath", TextBox文件目录.Text);
			}
			return true;
		}

		public bool WriteRegistry()
		{
			return true;
		}

		public bool WriteRegistry2()
		{
			RegistryKey currentUser = Registry.CurrentUser;
			RegistryKey registryKey = currentUser.OpenSubKey("ljbpathconfig", true);
			// OpenSubKey returns null when the key is missing, so this depends on ReadRegistry2
			// having created it first.
			registryKey.SetValue("savepath", TextBox文件目录.Text);
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void ToolStripButton裁剪_Click(object sender, EventArgs e)
		{
			if (isOpenMainCam)
			{
				if (!isCut)
				{
					// Entering crop mode gives the overlay buffer the panel's size and makes the
					// selection a minimal 1x1 rectangle. Leaving crop mode restores a buffer at
					// quarter image size.
					isCut = true;
					if (bm_缓存 != null)
					{
						bm_缓存.Dispose();
					}
					bm_缓存 = new Bitmap(Panel11.Width, Panel11.Height);
					point1_rec.X = 0;
					point1_rec.Y = 0;
					point2_rec.X = 1;
					point2_rec.Y = 1;
					RcDraw.Width = 1;
					RcDraw.Height = 1;
					myCursor = new Cursor(MyProject.Application.Info.DirectoryPath + "\\Cursors\\cross_il.cur");
					Cursor = myCursor;
				}
				else
				{
					isCut = false;
					Cursor = Cursors.Default;
					if (bm_缓存 != null)
					{
						bm_缓存.Dispose();
					}
					bm_缓存 = checked(new Bitmap((int)Math.Round((double)图片宽度 / 4.0), (int)Math.Round((double)图片高度 / 4.0)));
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void AreaTakePhoto()
		{
			int num;
			int num2;
			int num3;
			int num4;
			int num5;
			int num6;
			checked
			{
				// re holds two corners, x1,y1,x2,y2, in image pixels. The corners are ordered so
				// the rectangle has a positive size. Equal coordinates are widened by 32 pixels.
				num = re[0];
				num5 = re[1];
				num2 = re[2];
				num6 = re[3];
				if (num2 < num)
				{
					int num7 = num;
					int num8 = num2;
					num2 = num7;
					num = num8;
				}
				else if (num2 == num)
				{
					num2 = num + 32;
				}
				if (num6 < num5)
				{
					int num9 = num5;
					int num10 = num6;
					num6 = num9;
					num5 = num10;
				}
				else if (num6 == num5)
				{
					num6 = num5 + 32;
				}
				num3 = num2 - num;
				num4 = num6 - num5;
				// Width and height are rounded down to a multiple of 4. Example: 130 becomes 128.
				// A result of 0 (a span under 4) is replaced by 64.
				num3 /= 4;
				num3 *= 4;
				num4 /= 4;
				num4 *= 4;
			}
			if (num3 == 0)
			{
				num3 = 64;
			}
			if (num4 == 0)
			{
				num4 = 64;
			}
			if (ComboBox颜色格式.SelectedIndex == 1)
			{
				// Grey and black-and-white modes convert mainBuf in place to 8 bits per pixel, so
				// the stride equals the width. The clone copies the pixels so CAM1_img stays valid
				// after the buffer is reused.
				toGray8Bit(mainBuf, 图片宽度, 图片高度);
				Bitmap bitmap2 = new Bitmap(图片宽度, 图片高度, 图片宽度, PixelFormat.Format8bppIndexed, (IntPtr)getptr(mainBuf));
				bitmap2.Palette = GetPalette();
				CAM1_img = (Bitmap)bitmap2.Clone();
				bitmap2.Dispose();
			}
			else if (ComboBox颜色格式.SelectedIndex == 2)
			{
				toGray8Bit(mainBuf, 图片宽度, 图片高度);
				// The Otsu threshold is computed over the whole frame, not just the selected
				// region.
				int val = otsu(mainBuf, 图片宽度, 图片高度, 0, 0, 图片宽度, 图片高度);
				toBlackWhite8Bit(mainBuf, 图片宽度, 图片高度, val);
				Bitmap bitmap3 = new Bitmap(图片宽度, 图片高度, 图片宽度, PixelFormat.Format8bppIndexed, (IntPtr)getptr(mainBuf));
				bitmap3.Palette = GetPalette();
				CAM1_img = (Bitmap)bitmap3.Clone();
				bitmap3.Dispose();
			}
			else if (Config.isDelBackCol)
			{
				checked
				{
					DelBackColor2(mainBuf, 图片宽度, 图片高度);
					// The 24bpp bitmap wraps mainBuf directly with a stride of width*3, so this
					// assumes the width makes each row 4-byte aligned.
					CAM1_img = new Bitmap(图片宽度, 图片高度, 图片宽度 * 3, PixelFormat.Format24bppRgb, (IntPtr)getptr(mainBuf));
					if (GetBmp != null)
					{
						GetBmp.Dispose();
					}
				}
			}
			else
			{
				// CAM1_img aliases GetBmp here, so disposing CAM1_img later also disposes GetBmp.
				CAM1_img = GetBmp;
			}
			Bitmap bitmap4 = new Bitmap(num3, num4, PixelFormat.Format24bppRgb);
			Graphics graphics = Graphics.FromImage(bitmap4);
			Rectangle rect = new Rectangle(num, num5, num3, num4);
			graphics.DrawImage(CAM1_img, 0, 0, rect, GraphicsUnit.Pixel);
			graphics.Dispose();
			if (Config.isCheckDir == 1)
			{
				CheckDirection(bitmap4);
			}
			if (myMainCam.isWaterMark)
			{
				bitmap4 = ConfigWaterMark(bitmap4);
			}
			if (CheckBox图像合并.Checked)
			{
				合并拍照(bitmap4);
				CAM1_img.Dispose();
				bitmap4.Dispose();
			}
			else
			{
				string text = GetSuffix();
				string text2 = "";
				string empty = string.Empty;
				switch (Config.命名方式)
				{
				case 1:
					empty = ((Operators.CompareString(Config.命名规则, "", false) == 0) ? text : (Config.命名规则 + "_" + text));
					break;
				case 2:
					empty = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					break;
				case 3:
					empty = BarCodeStr;
					if (Operators.CompareString(empty, "", false) != 0)
					{
						// If the same barcode repeats, a running count is appended, as in "ABC_1"
						// and "ABC_2". The first occurrence of a barcode has no suffix.
						if (Operators.CompareString(empty, BarString, false) == 0)
						{
							checked
							{
								BarCount++;
							}
							text = Conversions.ToString(BarCount);
							empty = empty + "_" + text;
						}
						else
						{
							BarString = empty;
							BarCount = 0;
						}
					}
					else
					{
						empty = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					}
					// Barcode text that FindChar rejects is replaced by a timestamp.
					if (FindChar(empty))
					{
						empty = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					}
					break;
				case 4:
					// The name prompt is skipped while WiseShoot or TimingShot is visible. In that
					// case the last entered name is reused.
					if (!(MyProject.Forms.WiseShoot.Visible || MyProject.Forms.TimingShot.Visible))
					{
						MyProject.Forms.InputFileName.ShowDialog();
					}
					empty = MyProject.Forms.InputFileName.FileNameStr;
					if (Operators.CompareString(empty, "", false) == 0)
					{
						empty = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					}
					break;
				case 5:
				{
					string text4 = Strings.Format(DateAndTime.Now, "yyyyMMdd");
					string text5 = TextBox文件目录.Text + "\\" + text4;
					if (!File.Exists(text5))
					{
						Directory.CreateDirectory(text5);
					}
					// Mode 5 files go into a dated subfolder, so the name carries "yyyyMMdd\\".
					// The listing below strips that prefix for display but keeps the full path in
					// Name.
					empty = text4 + "\\" + Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					break;
				}
				}
				if (bitmap4 != null)
				{
					// Resolution is the device default or the DPI typed by the user. Empty boxes
					// keep the previous Config values.
					if (Config.isDefaultDpi == 1)
					{
						bitmap4.SetResolution(h_dpi, v_dpi);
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
						bitmap4.SetResolution(Config.DpiX, Config.DpiY);
					}
				}
				multiPDFpPro(empty, bitmap4);
				// When images are merged into a multi-page PDF and source images are not kept, no
				// single file is saved and the counter is not advanced.
				if (!CheckBox保留素材.Checked && multiPDFCombine)
				{
					bitmap4.Dispose();
					CAM1_img.Dispose();
					return;
				}
				// The saves hand the path to GDI+, which under Mono takes no backslash for a separator.
				string text10 = "";
				switch (ComboBox文件类型.SelectedIndex)
				{
				case 1:
				{
					text10 = ".jpg";
					empty += text10;
					string e2 = (text2 = TextBox文件目录.Text + "\\" + empty);
					EncoderParameters encoderParameters = new EncoderParameters();
					int num9 = 0;
					// JPEG quality comes from Config.图像质量, which the Quality encoder takes as 0 to
					// 100.
					encoderParameters.Param[num9] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Config.图像质量);
					ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
					ImageCodecInfo imageCodecInfo = null;
					ImageCodecInfo[] array = imageEncoders;
					foreach (ImageCodecInfo imageCodecInfo2 in array)
					{
						if (Operators.CompareString(imageCodecInfo2.MimeType, "image/jpeg", false) == 0)
						{
							imageCodecInfo = imageCodecInfo2;
						}
					}
					if (Operators.CompareString(e2, "", false) != 0 || imageCodecInfo != null)
					{
						bitmap4.Save(e2.Replace('\\', Path.DirectorySeparatorChar), imageCodecInfo, encoderParameters);
					}
					break;
				}
				case 0:
					text10 = ".bmp";
					empty += text10;
					text2 = TextBox文件目录.Text + "\\" + empty;
					bitmap4.Save(text2.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Bmp);
					break;
				case 2:
					text10 = ".tif";
					empty += text10;
					text2 = TextBox文件目录.Text + "\\" + empty;
					bitmap4.Save(text2.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Tiff);
					break;
				case 3:
					text10 = ".pdf";
					empty += text10;
					text2 = TextBox文件目录.Text + "\\" + empty;
					导出PDF函数(text2, bitmap4);
					PdfEncrypt(text2);
					break;
				case 4:
					text10 = ".png";
					empty += text10;
					text2 = TextBox文件目录.Text + "\\" + empty;
					bitmap4.Save(text2.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Png);
					break;
				case 5:
					text10 = ".gif";
					empty += text10;
					text2 = TextBox文件目录.Text + "\\" + empty;
					bitmap4.Save(text2.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Gif);
					break;
				}
				if (CheckBoxQR.Checked)
				{
					MyProject.Forms.qr.TextBox1.Text = GetQRString(bitmap4);
					MyProject.Forms.qr.Show();
					MyProject.Forms.qr.Focus();
				}
				// Thumbnail and list failures are swallowed, so a saved file can be missing from
				// the list.
				try
				{
					Bitmap image = GenThumbnail(bitmap4);
					ImageList1.Images.Add(image);
					int num10 = empty.IndexOf("\\");
					if (num10 > 0)
					{
						checked
						{
							empty = empty.Substring(num10 + 1, empty.Length - num10 - 1);
						}
					}
					ListView1.Items.Add(empty, ListView1.Items.Count);
					ListView1.Items[checked(ListView1.Items.Count - 1)].Name = text2;
					ListView1.Items[checked(ListView1.Items.Count - 1)].EnsureVisible();
				}
				catch (Exception projectError2)
				{
					ProjectData.SetProjectError(projectError2);
					ProjectData.ClearProjectError();
				}
				bitmap4.Dispose();
				if (isCopy)
				{
					printpath = text2;
					CopyToPrint(text2);
					isCopy = false;
				}
				if (isOpenMainCam)
				{
					Cursor = Cursors.Default;
				}
			}
			CAM1_img.Dispose();
			UpdateSuffix();
			// The shutter sound plays only when enabled and snap.wav exists beside the executable.
			if (Config.addSound == 1 && File.Exists(MyProject.Application.Info.DirectoryPath + "\\snap.wav"))
			{
				MyProject.Computer.Audio.Play(MyProject.Application.Info.DirectoryPath + "\\snap.wav");
			}
		}

		public string GetSuffix()
		{
			checked
			{
				// Padding is by threshold branches for widths 1 to 7 only. A value of 0 or below
				// gets no zeros, and a value already as wide as the box is left as plain digits.
				// Example: box "001" with 7 gives "007"; box "001" with 0 gives "0".
				int integer = Conversions.ToInteger(Config.命名后缀);
				string text = Conversions.ToString(integer);
				// Only counter naming (命名方式 1) pads; every other mode returns the bare number.
				if (Config.命名方式 == 1)
				{
					if (TextBox后缀.Text.Length == 1)
					{
						text = Conversions.ToString(integer);
					}
					if (TextBox后缀.Text.Length == 2 && integer > 0 & integer < 10)
					{
						text = "0" + Conversions.ToString(integer);
					}
					if (TextBox后缀.Text.Length == 3)
					{
						if (integer > 0 & integer < 10)
						{
							text = "00" + Conversions.ToString(integer);
						}
						if (integer >= 10 & integer < 100)
						{
							text = "0" + Conversions.ToString(integer);
						}
					}
					if (TextBox后缀.Text.Length == 4)
					{
						if (integer > 0 & integer < 10)
						{
							text = "000" + Conversions.ToString(integer);
						}
						if (integer >= 10 & integer < 100)
						{
							text = "00" + Conversions.ToString(integer);
						}
						if (integer >= 100 & integer < 1000)
						{
							text = "0" + Conversions.ToString(integer);
						}
					}
					if (TextBox后缀.Text.Length == 5)
					{
						if (integer > 0 & integer < 10)
						{
							text = "0000" + Conversions.ToString(integer);
						}
						if (integer >= 10 & integer < 100)
						{
							text = "000" + Conversions.ToString(integer);
						}
						if (integer >= 100 & integer < 1000)
						{
							text = "00" + Conversions.ToString(integer);
						}
						if (integer >= 1000 & integer < 10000)
						{
							text = "0" + Conversions.ToString(integer);
						}
					}
					if (TextBox后缀.Text.Length == 6)
					{
						if (integer > 0 & integer < 10)
						{
							text = "00000" + Conversions.ToString(integer);
						}
						if (integer >= 10 & integer < 100)
						{
							text = "0000" + Conversions.ToString(integer);
						}
						if (integer >= 100 & integer < 1000)
						{
							text = "000" + Conversions.ToString(integer);
						}
						if (integer >= 1000 & integer < 10000)
						{
							text = "00" + Conversions.ToString(integer);
						}
						if (integer >= 10000 & integer < 100000)
						{
							text = "0" + Conversions.ToString(integer);
						}
					}
					if (TextBox后缀.Text.Length == 7)
					{
						if (integer > 0 & integer < 10)
						{
							text = "000000" + Conversions.ToString(integer);
						}
						if (integer >= 10 & integer < 100)
						{
							text = "00000" + Conversions.ToString(integer);
						}
						if (integer >= 100 & integer < 1000)
						{
							text = "0000" + Conversions.ToString(integer);
						}
						if (integer >= 1000 & integer < 10000)
						{
							text = "000" + Conversions.ToString(integer);
						}
						if (integer >= 10000 & integer < 100000)
						{
							text = "00" + Conversions.ToString(integer);
						}
						if (integer >= 100000 & integer < 1000000)
						{
							text = "0" + Conversions.ToString(integer);
						}
					}
				}
				return text;
			}
		}

		public void UpdateSuffix()
		{
			if (Config.命名方式 == 1)
			{
				// This throws when 命名后缀 is not numeric. setConfigParameter only replaces an empty
				// value with "0001".
				int num = Conversions.ToInteger(Config.命名后缀);
				checked
				{
					num++;
					Config.命名后缀 = Conversions.ToString(num);
					string suffix = GetSuffix();
					// 命名后缀 holds the padded form, so the next Conversions.ToInteger reads it back.
					// Example: "0009" becomes 10, then "0010".
					Config.命名后缀 = suffix;
					TextBox后缀.Text = Config.命名后缀;
				}
			}
		}
	}
}
