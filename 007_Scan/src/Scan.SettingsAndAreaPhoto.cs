/*
 * Keeps the scanner window's settings and captures a cropped part of the current camera frame to
 * disk. setConfigParameter writes the shared Config values to an INI file. ReadRegistry2 and
 * WriteRegistry2 keep the save folder, shown in TextBox文件目录, under the current user's
 * "ljbpathconfig" registry key. The crop button switches selection mode. AreaTakePhoto reads the
 * selected corners, converts colour, crops, names and saves the image, then lists a thumbnail. For
 * naming rule 1, GetSuffix pads a counter to the width of the suffix box, and UpdateSuffix
 * advances that counter after each capture.
 */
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
		/// <summary>
		/// Writes each setting as text under its own key, one WritePrivateProfileString call per
		/// key, in a fixed sequence. Some keys are first given fallback values, and those fallbacks
		/// are also written back into Config.
		/// </summary>
		public void setConfigParameter()
		{
			// Every key is written to the SET section of WHOFFICESET.ini in the user's Documents
			// folder.
			string lpFileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\WHOFFICESET.ini";
			string lpApplicationName = "SET";
			string lpKeyName = "ImgIndex";
			string lpString = Conversions.ToString(Config.图像序号);
			WritePrivateProfileString(ref lpApplicationName, ref lpKeyName, ref lpString, ref lpFileName);
			// From here on the variables swap roles: lpString holds the section name "SET" and
			// lpApplicationName holds each value. Only the arguments' positions decide what gets
			// written, not the variable names.
			lpString = "SET";
			lpKeyName = "FileIndex";
			lpApplicationName = Conversions.ToString(Config.文件格式Index);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "ColorIndex";
			lpApplicationName = Conversions.ToString(Config.颜色格式Index);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
			lpString = "SET";
			lpKeyName = "WaterString";
			// String settings are passed by ref directly from their Config fields, with no
			// conversion and no copy.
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
			// The current rotation count is copied into Config first, so the saved RotateDir
			// matches the rotation on screen.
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
			// An empty naming rule is stored as the literal "NULL", and Config keeps "NULL"
			// afterwards.
			if (Operators.CompareString(Config.命名规则, "", false) == 0)
			{
				Config.命名规则 = "NULL";
			}
			lpString = "SET";
			lpKeyName = "NameRule";
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref Config.命名规则, ref lpFileName);
			// An empty suffix restarts numbering at "0001" both in memory and in the file.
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
			// Only an empty box forces 100. Otherwise the value written is whatever Config.DpiX
			// already holds, because the box text is not parsed here.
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
			// Same pattern as the DPI boxes: an empty distance box writes 5, and any other text
			// leaves Config.IDCarDistance as it stands.
			if (Operators.CompareString(TextBoxDistance.Text, "", false) == 0)
			{
				Config.IDCarDistance = 5;
			}
			lpString = "SET";
			lpKeyName = "IDCarDistance";
			lpApplicationName = Conversions.ToString(Config.IDCarDistance);
			WritePrivateProfileString(ref lpString, ref lpKeyName, ref lpApplicationName, ref lpFileName);
		}

		/// <summary>
		/// Reports success without touching the registry; the savepath handling is in
		/// ReadRegistry2.
		/// </summary>
		public bool ReadRegistry()
		{
			return true;
		}

		/// <summary>
		/// Picks the save folder and shows it in TextBox文件目录. The key can be missing (it is created
		/// and savefolder is stored), can hold values (the stored path is used if its drive
		/// exists), or can be empty (savefolder is stored). In each case the chosen folder is
		/// created when Dir finds nothing there.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public bool ReadRegistry2(string savefolder)
		{
			RegistryKey currentUser = Registry.CurrentUser;
			RegistryKey registryKey = currentUser.OpenSubKey("ljbpathconfig", true);
			if (registryKey == null)
			{
				// Directory.CreateDirectory does nothing when the folder already exists, so
				// calling it after Dir returns "" is harmless either way.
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
				// gives separatorIndex = -1 and an empty root, which matches no drive.
				int separatorIndex = value.ToString().IndexOfAny(new char[] { '\\', '/' });
				// Example: a stored "D:\\Scans\\Out" gives separatorIndex 2 and driveRoot "D:\\",
				// the same form that GetLogicalDrives returns.
				string driveRoot = value.ToString().Substring(0, checked(separatorIndex + 1));
				bool driveFound = false;
				string[] logicalDrives = Directory.GetLogicalDrives();
				checked
				{
					int lastDrive = logicalDrives.Length - 1;
					// The comparison is an ordinal string match, so the drive root must be spelled
					// exactly as GetLogicalDrives reports it.
					for (int index = 0; index <= lastDrive; index++)
					{
						if (Operators.CompareString(logicalDrives[index], driveRoot, false) == 0)
						{
							driveFound = true;
							break;
						}
					}
					// A missing drive only changes what is shown. The registry keeps the old path
					// until WriteRegistry2 runs.
					if (!driveFound)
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
				// The key exists but holds no values, so savefolder becomes the stored path.
				if (Operators.CompareString(FileSystem.Dir(savefolder, FileAttribute.Normal), "", false) == 0)
				{
					Directory.CreateDirectory(savefolder);
				}
				TextBox文件目录.Text = savefolder;
				registryKey.SetValue("savepath", TextBox文件目录.Text);
			}
			return true;
		}

		public bool WriteRegistry()
		{
			return true;
		}

		/// <summary>
		/// Only opens the key and never creates it, so this relies on ReadRegistry2 having created
		/// "ljbpathconfig" first. Stores whatever folder the text box currently shows.
		/// </summary>
		public bool WriteRegistry2()
		{
			RegistryKey currentUser = Registry.CurrentUser;
			RegistryKey registryKey = currentUser.OpenSubKey("ljbpathconfig", true);
			registryKey.SetValue("savepath", TextBox文件目录.Text);
			return true;
		}

		/// <summary>
		/// Does nothing unless the main camera is open. Each click flips isCut and swaps the size
		/// of the bm_缓存 buffer between the preview panel's size and a quarter of the image size.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void ToolStripButton裁剪_Click(object sender, EventArgs e)
		{
			if (isOpenMainCam)
			{
				if (!isCut)
				{
					isCut = true;
					if (bm_缓存 != null)
					{
						bm_缓存.Dispose();
					}
					// Entering selection mode resets the rubber-band rectangle to 1×1 at the
					// origin, so no old selection is drawn.
					bm_缓存 = new Bitmap(Panel11.Width, Panel11.Height);
					point1_rec.X = 0;
					point1_rec.Y = 0;
					point2_rec.X = 1;
					point2_rec.Y = 1;
					RcDraw.Width = 1;
					RcDraw.Height = 1;
					// The crosshair cursor file is loaded from the Cursors folder beside the
					// application on every entry into selection mode.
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
					// Math.Round uses banker's rounding. For example, a width of 1010 gives 252.5,
					// which rounds to 252 pixels.
					bm_缓存 = checked(new Bitmap((int)Math.Round(图片宽度 / 4.0), (int)Math.Round(图片高度 / 4.0)));
				}
			}
		}

		/// <summary>
		/// Crops the selected region from the latest frame in mainBuf or GetBmp, then converts it,
		/// names it and saves it, unless merge mode or a PDF combine takes the image instead.
		/// Afterwards it advances the suffix and plays the shutter sound.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		private void AreaTakePhoto()
		{
			int left;
			int right;
			int width;
			int height;
			int top;
			int bottom;
			checked
			{
				// cutCorners holds two corners, x1,y1,x2,y2, in image pixels. The corners are ordered so
				// the rectangle has a positive size. Equal coordinates are widened by 32 pixels.
				left = cutCorners[0];
				top = cutCorners[1];
				right = cutCorners[2];
				bottom = cutCorners[3];
				if (right < left)
				{
					int swap = left;
					left = right;
					right = swap;
				}
				else if (right == left)
				{
					right = left + 32;
				}
				if (bottom < top)
				{
					int swap = top;
					top = bottom;
					bottom = swap;
				}
				else if (bottom == top)
				{
					bottom = top + 32;
				}
				width = right - left;
				height = bottom - top;
				// Both sizes are cut down to a multiple of 4. For example, corners (10,20) and
				// (113,20) give a width of 103, which becomes 100, and a height of 0, which is
				// widened to 32 and stays 32.
				width /= 4;
				width *= 4;
				height /= 4;
				height *= 4;
			}
			// Only a span of 1 to 3 pixels can round to zero, because equal corners were already
			// widened. Such spans become 64.
			if (width == 0)
			{
				width = 64;
			}
			if (height == 0)
			{
				height = 64;
			}
			// Colour index 1 makes greyscale and index 2 makes Otsu black and white. Both rewrite
			// mainBuf in place and wrap it as an 8-bit indexed bitmap, with one byte per pixel as
			// the stride.
			if (ComboBox颜色格式.SelectedIndex == 1)
			{
				toGray8Bit(mainBuf, 图片宽度, 图片高度);
				Bitmap grey = new Bitmap(图片宽度, 图片高度, 图片宽度, PixelFormat.Format8bppIndexed, getptr(mainBuf));
				grey.Palette = GetPalette();
				CAM1_img = (Bitmap)grey.Clone();
				grey.Dispose();
			}
			else if (ComboBox颜色格式.SelectedIndex == 2)
			{
				toGray8Bit(mainBuf, 图片宽度, 图片高度);
				// The threshold is computed over the whole frame, not only the cropped area.
				int threshold = otsu(mainBuf, 图片宽度, 图片高度, 0, 0, 图片宽度, 图片高度);
				toBlackWhite8Bit(mainBuf, 图片宽度, 图片高度, threshold);
				Bitmap blackWhite = new Bitmap(图片宽度, 图片高度, 图片宽度, PixelFormat.Format8bppIndexed, getptr(mainBuf));
				blackWhite.Palette = GetPalette();
				CAM1_img = (Bitmap)blackWhite.Clone();
				blackWhite.Dispose();
			}
			else if (Config.isDelBackCol)
			{
				checked
				{
					// Background removal also works in place on mainBuf, which is then wrapped as
					// a 24-bit bitmap with 3 bytes per pixel. GetBmp is not used on this path, so
					// it is disposed.
					DelBackColor2(mainBuf, 图片宽度, 图片高度);
					CAM1_img = new Bitmap(图片宽度, 图片高度, 图片宽度 * 3, PixelFormat.Format24bppRgb, getptr(mainBuf));
					if (GetBmp != null)
					{
						GetBmp.Dispose();
					}
				}
			}
			else
			{
				// CAM1_img becomes the same object as GetBmp, so disposing CAM1_img later also
				// disposes GetBmp.
				CAM1_img = GetBmp;
			}
			// The crop copies the source rectangle in pixel units onto a fresh 24-bit bitmap of
			// the rounded size.
			Bitmap area = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			Graphics graphics = Graphics.FromImage(area);
			Rectangle rect = new Rectangle(left, top, width, height);
			graphics.DrawImage(CAM1_img, 0, 0, rect, GraphicsUnit.Pixel);
			graphics.Dispose();
			if (Config.isCheckDir == 1)
			{
				CheckDirection(area);
			}
			if (myMainCam.isWaterMark)
			{
				area = ConfigWaterMark(area);
			}
			// In merge mode the crop goes to 合并拍照 and no file is written here. The thumbnail list
			// and the copy-to-print step are also skipped.
			if (CheckBox图像合并.Checked)
			{
				合并拍照(area);
				CAM1_img.Dispose();
				area.Dispose();
			}
			else
			{
				string suffix = GetSuffix();
				string path = "";
				string name = string.Empty;
				// The file name depends on Config.命名方式, rules 1 to 5. Any other value leaves the
				// name empty.
				switch (Config.命名方式)
				{
				case 1:
					// Example: rule "Doc" with suffix "0007" gives "Doc_0007". An empty rule gives
					// only "0007".
					name = ((Operators.CompareString(Config.命名规则, "", false) == 0) ? suffix : (Config.命名规则 + "_" + suffix));
					break;
				case 2:
					name = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					break;
				case 3:
					// Repeated barcodes get numbered. The first scan of "ABC" sets BarString and
					// resets BarCount to 0, giving "ABC". The next scan of "ABC" raises the count
					// to 1, giving "ABC_1".
					name = BarCodeStr;
					if (Operators.CompareString(name, "", false) != 0)
					{
						if (Operators.CompareString(name, BarString, false) == 0)
						{
							checked
							{
								BarCount++;
							}
							name = name + "_" + Conversions.ToString(BarCount);
						}
						else
						{
							BarString = name;
							BarCount = 0;
						}
					}
					else
					{
						name = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					}
					// Whenever FindChar reports true for the name, the fourteen-digit timestamp
					// (year to second) is used instead.
					if (FindChar(name))
					{
						name = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					}
					break;
				case 4:
					// While the WiseShoot or TimingShot form is visible, no dialog is shown and
					// the last FileNameStr entered is reused.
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
					// The name carries a per-day subfolder, "yyyyMMdd\\timestamp". File.Exists is
					// false for a folder, so CreateDirectory runs each time, and it does nothing
					// when the folder is already there.
					string day = Strings.Format(DateAndTime.Now, "yyyyMMdd");
					string dayFolder = TextBox文件目录.Text + "\\" + day;
					if (!File.Exists(dayFolder))
					{
						Directory.CreateDirectory(dayFolder);
					}
					name = day + "\\" + Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					break;
				}
				}
				// With isDefaultDpi set to 1, the device resolution h_dpi/v_dpi is used. Otherwise
				// the boxes are parsed into Config, and an empty box keeps the previous Config
				// value.
				if (area != null)
				{
					if (Config.isDefaultDpi == 1)
					{
						area.SetResolution(h_dpi, v_dpi);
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
						area.SetResolution(Config.DpiX, Config.DpiY);
					}
				}
				// When multiPDFCombine is set and source images are not kept, the method returns
				// here. No file is saved, nothing is added to the list, the suffix does not
				// advance and no sound plays.
				multiPDFpPro(name, area);
				if (!CheckBox保留素材.Checked && multiPDFCombine)
				{
					area.Dispose();
					CAM1_img.Dispose();
					return;
				}
				// The saves hand the path to GDI+, which under Mono takes no backslash for a separator.
				switch (ComboBox文件类型.SelectedIndex)
				{
				// The file type index selects the format: 0 bmp, 1 jpg, 2 tif, 3 pdf, 4 png, 5
				// gif. Any other index saves nothing and leaves path empty.
				case 1:
				{
					name += ".jpg";
					path = TextBox文件目录.Text + "\\" + name;
					EncoderParameters encoderParameters = new EncoderParameters();
					encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Config.图像质量);
					ImageCodecInfo jpegCodec = null;
					// If more than one encoder reports image/jpeg, the last one found is kept.
					foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
					{
						if (Operators.CompareString(codec.MimeType, "image/jpeg", false) == 0)
						{
							jpegCodec = codec;
						}
					}
					if (Operators.CompareString(path, "", false) != 0 || jpegCodec != null)
					{
						area.Save(path.Replace('\\', Path.DirectorySeparatorChar), jpegCodec, encoderParameters);
					}
					break;
				}
				case 0:
					name += ".bmp";
					path = TextBox文件目录.Text + "\\" + name;
					area.Save(path.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Bmp);
					break;
				case 2:
					name += ".tif";
					path = TextBox文件目录.Text + "\\" + name;
					area.Save(path.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Tiff);
					break;
				case 3:
					name += ".pdf";
					path = TextBox文件目录.Text + "\\" + name;
					// PDF output is written by 导出PDF函数 and then passed to PdfEncrypt with the same
					// path.
					导出PDF函数(path, area);
					PdfEncrypt(path);
					break;
				case 4:
					name += ".png";
					path = TextBox文件目录.Text + "\\" + name;
					area.Save(path.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Png);
					break;
				case 5:
					name += ".gif";
					path = TextBox文件目录.Text + "\\" + name;
					area.Save(path.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Gif);
					break;
				}
				// The decoded QR text is read from the cropped image and shown in the qr form.
				if (CheckBoxQR.Checked)
				{
					MyProject.Forms.qr.TextBox1.Text = GetQRString(area);
					MyProject.Forms.qr.Show();
					MyProject.Forms.qr.Focus();
				}
				try
				{
					// The list item's image index is the item count before adding. It points at
					// the new thumbnail only while ImageList1 and ListView1 grow in step.
					ImageList1.Images.Add(GenThumbnail(area));
					// For rule 5 names such as "day\\stamp", only the part after the backslash is
					// shown in the list.
					int slashIndex = name.IndexOf("\\");
					if (slashIndex > 0)
					{
						checked
						{
							name = name.Substring(slashIndex + 1, name.Length - slashIndex - 1);
						}
					}
					ListView1.Items.Add(name, ListView1.Items.Count);
					// The item's Name keeps the full saved path, while its Text shows only the
					// file name.
					ListView1.Items[checked(ListView1.Items.Count - 1)].Name = path;
					ListView1.Items[checked(ListView1.Items.Count - 1)].EnsureVisible();
				}
				catch (Exception projectError)
				{
					// Any failure while building the thumbnail or list entry is discarded, and the
					// capture continues.
					ProjectData.SetProjectError(projectError);
					ProjectData.ClearProjectError();
				}
				area.Dispose();
				// isCopy is a one-shot flag: the saved file is sent to CopyToPrint once, and then
				// the flag is cleared.
				if (isCopy)
				{
					printpath = path;
					CopyToPrint(path);
					isCopy = false;
				}
				if (isOpenMainCam)
				{
					Cursor = Cursors.Default;
				}
			}
			// This runs on both the merge path and the save path, so the frame is released after
			// every capture that reaches this point.
			CAM1_img.Dispose();
			UpdateSuffix();
			// The sound plays only when addSound is 1 and snap.wav exists beside the application.
			if (Config.addSound == 1 && File.Exists(MyProject.Application.Info.DirectoryPath + "\\snap.wav"))
			{
				MyProject.Computer.Audio.Play(MyProject.Application.Info.DirectoryPath + "\\snap.wav");
			}
		}

		/// <summary>
		/// Turns the numeric value of Config.命名后缀 into text. Under naming rule 1, zeros are added
		/// on the left up to the length of TextBox后缀's text, for lengths 2 to 7. Example: a
		/// four-character box with counter 7 gives "0007", and with counter 12 gives "0012". A
		/// counter of 0, or one already as wide as the box, comes back unpadded.
		/// </summary>
		public string GetSuffix()
		{
			checked
			{
				int counter = Conversions.ToInteger(Config.命名后缀);
				string suffix = Conversions.ToString(counter);
				if (Config.命名方式 == 1)
				{
					// The width is read from the text box, not from Config, so the text shown in
					// the box sets the padding.
					if (TextBox后缀.Text.Length == 1)
					{
						suffix = Conversions.ToString(counter);
					}
					if (TextBox后缀.Text.Length == 2 && counter > 0 & counter < 10)
					{
						suffix = "0" + Conversions.ToString(counter);
					}
					if (TextBox后缀.Text.Length == 3)
					{
						if (counter > 0 & counter < 10)
						{
							suffix = "00" + Conversions.ToString(counter);
						}
						if (counter >= 10 & counter < 100)
						{
							suffix = "0" + Conversions.ToString(counter);
						}
					}
					if (TextBox后缀.Text.Length == 4)
					{
						if (counter > 0 & counter < 10)
						{
							suffix = "000" + Conversions.ToString(counter);
						}
						if (counter >= 10 & counter < 100)
						{
							suffix = "00" + Conversions.ToString(counter);
						}
						if (counter >= 100 & counter < 1000)
						{
							suffix = "0" + Conversions.ToString(counter);
						}
					}
					if (TextBox后缀.Text.Length == 5)
					{
						if (counter > 0 & counter < 10)
						{
							suffix = "0000" + Conversions.ToString(counter);
						}
						if (counter >= 10 & counter < 100)
						{
							suffix = "000" + Conversions.ToString(counter);
						}
						if (counter >= 100 & counter < 1000)
						{
							suffix = "00" + Conversions.ToString(counter);
						}
						if (counter >= 1000 & counter < 10000)
						{
							suffix = "0" + Conversions.ToString(counter);
						}
					}
					if (TextBox后缀.Text.Length == 6)
					{
						if (counter > 0 & counter < 10)
						{
							suffix = "00000" + Conversions.ToString(counter);
						}
						if (counter >= 10 & counter < 100)
						{
							suffix = "0000" + Conversions.ToString(counter);
						}
						if (counter >= 100 & counter < 1000)
						{
							suffix = "000" + Conversions.ToString(counter);
						}
						if (counter >= 1000 & counter < 10000)
						{
							suffix = "00" + Conversions.ToString(counter);
						}
						if (counter >= 10000 & counter < 100000)
						{
							suffix = "0" + Conversions.ToString(counter);
						}
					}
					if (TextBox后缀.Text.Length == 7)
					{
						if (counter > 0 & counter < 10)
						{
							suffix = "000000" + Conversions.ToString(counter);
						}
						if (counter >= 10 & counter < 100)
						{
							suffix = "00000" + Conversions.ToString(counter);
						}
						if (counter >= 100 & counter < 1000)
						{
							suffix = "0000" + Conversions.ToString(counter);
						}
						if (counter >= 1000 & counter < 10000)
						{
							suffix = "000" + Conversions.ToString(counter);
						}
						if (counter >= 10000 & counter < 100000)
						{
							suffix = "00" + Conversions.ToString(counter);
						}
						if (counter >= 100000 & counter < 1000000)
						{
							suffix = "0" + Conversions.ToString(counter);
						}
					}
				}
				return suffix;
			}
		}

		/// <summary>
		/// Runs only under naming rule 1. It adds one to the counter, pads the result to the box's
		/// current width, and shows it. Example: "0009" becomes "0010". "9999" becomes "10000", and
		/// from then on the padding width is 5.
		/// </summary>
		public void UpdateSuffix()
		{
			if (Config.命名方式 == 1)
			{
				int counter = Conversions.ToInteger(Config.命名后缀);
				checked
				{
					counter++;
					Config.命名后缀 = Conversions.ToString(counter);
					string suffix = GetSuffix();
					Config.命名后缀 = suffix;
					TextBox后缀.Text = Config.命名后缀;
				}
			}
		}
	}
}
