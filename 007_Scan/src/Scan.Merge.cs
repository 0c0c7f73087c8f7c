/*
 * Combines two or four camera shots into one image and manages the list of saved files. 合并拍照
 * copies each incoming shot into oneBmp to fourBmp in turn and shows a quarter-size preview on
 * ImagesJoin. When takePhotoCount reaches mergeCount, it enables Timer图像合并 and resets the count.
 * 图像合并函数 lays the stored shots out on a white canvas, optionally runs it through CheckDirection
 * and ConfigWaterMark, names it by Config.命名方式, sets its DPI and hands it to multiPDFpPro; unless
 * a multi-page PDF is being combined without keeping material, it also saves the image by
 * ComboBox文件类型 and lists a thumbnail. The check box handlers keep mergeDire and mergeCount in step
 * with their paired boxes, and the menu handlers act on listed files through each item's Name,
 * which holds the full path.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Scan.My;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Scan
{
	public partial class Scan : Form
	{
		/// <summary>
		/// Called once per shot; takePhotoCount picks the slot from 1 to 4. A count above 4 matches
		/// no branch, so that shot is neither stored nor previewed. The count returns to 0 only
		/// when it reaches mergeCount or when CheckBox图像合并 is checked. Arithmetic runs checked, so
		/// an overflow throws instead of wrapping.
		/// </summary>
		public void 合并拍照(Bitmap bm)
		{
			Graphics graphics;
			checked
			{
				this.takePhotoCount++;
				if (this.takePhotoCount == 1)
				{
					if (this.oneBmp != null)
					{
						this.oneBmp.Dispose();
					}
					// The shot is drawn into a new bitmap of the same size, so oneBmp keeps its
					// own pixels and does not depend on the caller's bm after this call.
					this.oneBmp = new Bitmap(bm.Width, bm.Height);
					Graphics graphics2 = Graphics.FromImage(this.oneBmp);
					graphics2.DrawImage(bm, 0, 0);
					graphics2.Dispose();
					if (this.backgroundBmp != null)
					{
						this.backgroundBmp.Dispose();
					}
					// The preview is a quarter of the shot, rounded by Math.Round's default
					// to-even rule. A width of 1001 gives 250 (from 250.25), and 1002 also gives
					// 250 (250.5 rounds to the even 250). The previous preview is disposed before
					// the new one replaces it as PictureBox1's background.
					this.backgroundBmp = new Bitmap((int)Math.Round(bm.Width / 4.0), (int)Math.Round(bm.Height / 4.0));
					Graphics graphics3 = Graphics.FromImage(this.backgroundBmp);
					graphics3.DrawImage(this.oneBmp, 0, 0, (int)Math.Round(bm.Width / 4.0), (int)Math.Round(bm.Height / 4.0));
					graphics3.Dispose();
					My.MyProject.Forms.ImagesJoin.PictureBox1.BackgroundImage = this.backgroundBmp;
					My.MyProject.Forms.ImagesJoin.Label1.Text = "1";
				}
				else if (this.takePhotoCount == 2)
				{
					if (this.twoBmp != null)
					{
						this.twoBmp.Dispose();
					}
					this.twoBmp = new Bitmap(bm.Width, bm.Height);
					graphics = Graphics.FromImage(this.twoBmp);
					graphics.DrawImage(bm, 0, 0);
					graphics.Dispose();
					if (this.backgroundBmp != null)
					{
						this.backgroundBmp.Dispose();
					}
					this.backgroundBmp = new Bitmap((int)Math.Round(bm.Width / 4.0), (int)Math.Round(bm.Height / 4.0));
					Graphics graphics4 = Graphics.FromImage(this.backgroundBmp);
					graphics4.DrawImage(this.twoBmp, 0, 0, (int)Math.Round(bm.Width / 4.0), (int)Math.Round(bm.Height / 4.0));
					graphics4.Dispose();
					My.MyProject.Forms.ImagesJoin.PictureBox1.BackgroundImage = this.backgroundBmp;
					My.MyProject.Forms.ImagesJoin.Label1.Text = "2";
					// With mergeCount 2 the second shot completes the set: the timer starts and
					// the count resets, so the branches for 3 and 4 are not reached. With
					// mergeCount 4 nothing happens here and the next shot goes to threeBmp.
					if (this.mergeCount == 2)
					{
						My.MyProject.Forms.ImagesJoin.Label1.Text = "2 正在合并...";
						this.Timer图像合并.Enabled = true;
						this.takePhotoCount = 0;
					}
				}
				else if (this.takePhotoCount == 3)
				{
					if (this.threeBmp != null)
					{
						this.threeBmp.Dispose();
					}
					this.threeBmp = new Bitmap(bm.Width, bm.Height);
					graphics = Graphics.FromImage(this.threeBmp);
					graphics.DrawImage(bm, 0, 0);
					graphics.Dispose();
					if (this.backgroundBmp != null)
					{
						this.backgroundBmp.Dispose();
					}
					this.backgroundBmp = new Bitmap((int)Math.Round(bm.Width / 4.0), (int)Math.Round(bm.Height / 4.0));
					Graphics graphics5 = Graphics.FromImage(this.backgroundBmp);
					graphics5.DrawImage(this.threeBmp, 0, 0, (int)Math.Round(bm.Width / 4.0), (int)Math.Round(bm.Height / 4.0));
					graphics5.Dispose();
					My.MyProject.Forms.ImagesJoin.PictureBox1.BackgroundImage = this.backgroundBmp;
					My.MyProject.Forms.ImagesJoin.Label1.Text = "3";
				}
				else if (this.takePhotoCount == 4)
				{
					if (this.fourBmp != null)
					{
						this.fourBmp.Dispose();
					}
					this.fourBmp = new Bitmap(bm.Width, bm.Height);
					graphics = Graphics.FromImage(this.fourBmp);
					graphics.DrawImage(bm, 0, 0);
					graphics.Dispose();
					if (this.backgroundBmp != null)
					{
						this.backgroundBmp.Dispose();
					}
					this.backgroundBmp = new Bitmap((int)Math.Round(bm.Width / 4.0), (int)Math.Round(bm.Height / 4.0));
					Graphics graphics6 = Graphics.FromImage(this.backgroundBmp);
					graphics6.DrawImage(this.fourBmp, 0, 0, (int)Math.Round(bm.Width / 4.0), (int)Math.Round(bm.Height / 4.0));
					graphics6.Dispose();
					My.MyProject.Forms.ImagesJoin.PictureBox1.BackgroundImage = this.backgroundBmp;
					My.MyProject.Forms.ImagesJoin.Label1.Text = "4";
					// The fourth shot of a four-shot set starts Timer图像合并 and resets the count,
					// the same way the second shot does for a two-shot set.
					if (this.mergeCount == 4)
					{
						My.MyProject.Forms.ImagesJoin.Label1.Text = "4 正在合并...";
						this.Timer图像合并.Enabled = true;
						this.takePhotoCount = 0;
					}
				}
			}
		}

		/// <summary>
		/// Builds the merged image from the slots filled by 合并拍照, then names, stores and lists it.
		/// The slots it uses must be non-null and not disposed: oneBmp and twoBmp for mergeCount 2,
		/// all four slots for mergeCount 4. A mergeCount other than 2 or 4 leaves bitmap null.
		/// </summary>
		public void 图像合并函数()
		{
            Bitmap bitmap = null;
			checked
			{
				// mergeDire 0 stacks the shots top to bottom; any other value places them left to
				// right.
				if (this.mergeDire == 0)
				{
					int maxWidth = 0;
					if (this.mergeCount == 2)
					{
						if (this.oneBmp.Width > maxWidth)
						{
							maxWidth = this.oneBmp.Width;
						}
						if (this.twoBmp.Width > maxWidth)
						{
							maxWidth = this.twoBmp.Width;
						}
						// The canvas is as wide as the widest shot and as tall as both shots
						// together, and each shot is centred horizontally. Example: widths 800 and
						// 600 give a canvas 800 wide, with the first shot at x 0 and the second at
						// x (800 - 600) / 2 = 100, directly below the first. The white clear fills
						// the side margins of the narrower shot.
						bitmap = new Bitmap(maxWidth, this.oneBmp.Height + this.twoBmp.Height);
						Graphics graphics = Graphics.FromImage(bitmap);
						graphics.Clear(Color.White);
						graphics.DrawImage(this.oneBmp, (int)Math.Round((maxWidth - this.oneBmp.Width) / 2.0), 0);
						graphics.DrawImage(this.twoBmp, (int)Math.Round((maxWidth - this.twoBmp.Width) / 2.0), this.oneBmp.Height);
						graphics.Dispose();
					}
					else if (this.mergeCount == 4)
					{
						if (this.oneBmp.Width > maxWidth)
						{
							maxWidth = this.oneBmp.Width;
						}
						if (this.twoBmp.Width > maxWidth)
						{
							maxWidth = this.twoBmp.Width;
						}
						if (this.threeBmp.Width > maxWidth)
						{
							maxWidth = this.threeBmp.Width;
						}
						if (this.fourBmp.Width > maxWidth)
						{
							maxWidth = this.fourBmp.Width;
						}
						// Same layout for four shots: each starts at the sum of the heights above
						// it. The sums are checked, so a total beyond the int range throws
						// OverflowException.
						bitmap = new Bitmap(maxWidth, this.oneBmp.Height + this.twoBmp.Height + this.threeBmp.Height + this.fourBmp.Height);
						Graphics graphics2 = Graphics.FromImage(bitmap);
						graphics2.Clear(Color.White);
						graphics2.DrawImage(this.oneBmp, (int)Math.Round((maxWidth - this.oneBmp.Width) / 2.0), 0);
						graphics2.DrawImage(this.twoBmp, (int)Math.Round((maxWidth - this.twoBmp.Width) / 2.0), this.oneBmp.Height);
						graphics2.DrawImage(this.threeBmp, (int)Math.Round((maxWidth - this.threeBmp.Width) / 2.0), this.oneBmp.Height + this.twoBmp.Height);
						graphics2.DrawImage(this.fourBmp, (int)Math.Round((maxWidth - this.fourBmp.Width) / 2.0), this.oneBmp.Height + this.twoBmp.Height + this.threeBmp.Height);
						graphics2.Dispose();
					}
				}
				else
				{
					int maxHeight = 0;
					if (this.mergeCount == 2)
					{
						if (this.oneBmp.Height > maxHeight)
						{
							maxHeight = this.oneBmp.Height;
						}
						if (this.twoBmp.Height > maxHeight)
						{
							maxHeight = this.twoBmp.Height;
						}
						// Side by side, the canvas width is the sum of the widths and its height
						// is that of the tallest shot; each shot is centred vertically. Example:
						// heights 600 and 500 put the second shot at y (600 - 500) / 2 = 50, with
						// x equal to oneBmp's width.
						bitmap = new Bitmap(this.oneBmp.Width + this.twoBmp.Width, maxHeight);
						Graphics graphics3 = Graphics.FromImage(bitmap);
						graphics3.Clear(Color.White);
						graphics3.DrawImage(this.oneBmp, 0, (int)Math.Round((maxHeight - this.oneBmp.Height) / 2.0));
						graphics3.DrawImage(this.twoBmp, this.oneBmp.Width, (int)Math.Round((maxHeight - this.twoBmp.Height) / 2.0));
						graphics3.Dispose();
					}
					else if (this.mergeCount == 4)
					{
						if (this.oneBmp.Height > maxHeight)
						{
							maxHeight = this.oneBmp.Height;
						}
						if (this.twoBmp.Height > maxHeight)
						{
							maxHeight = this.twoBmp.Height;
						}
						if (this.threeBmp.Height > maxHeight)
						{
							maxHeight = this.threeBmp.Height;
						}
						if (this.fourBmp.Height > maxHeight)
						{
							maxHeight = this.fourBmp.Height;
						}
						// Each of the four shots starts at the summed widths of the shots to its
						// left.
						bitmap = new Bitmap(this.oneBmp.Width + this.twoBmp.Width + this.threeBmp.Width + this.fourBmp.Width, maxHeight);
						Graphics graphics4 = Graphics.FromImage(bitmap);
						graphics4.Clear(Color.White);
						graphics4.DrawImage(this.oneBmp, 0, (int)Math.Round((maxHeight - this.oneBmp.Height) / 2.0));
						graphics4.DrawImage(this.twoBmp, this.oneBmp.Width, (int)Math.Round((maxHeight - this.twoBmp.Height) / 2.0));
						graphics4.DrawImage(this.threeBmp, this.oneBmp.Width + this.twoBmp.Width, (int)Math.Round((maxHeight - this.threeBmp.Height) / 2.0));
						graphics4.DrawImage(this.fourBmp, this.oneBmp.Width + this.twoBmp.Width + this.threeBmp.Width, (int)Math.Round((maxHeight - this.fourBmp.Height) / 2.0));
						graphics4.Dispose();
					}
				}
				if (Config.isCheckDir == 1)
				{
					this.CheckDirection(bitmap);
				}
				// ConfigWaterMark disposes the bitmap it is given and returns a new 24-bit one, so
				// its result must replace bitmap here.
				if (this.myMainCam.isWaterMark)
				{
					bitmap = this.ConfigWaterMark(bitmap);
				}

                // suffix comes from GetSuffix for rule 1; rule 3 overwrites it with the bar-code
                // repeat count.
                string suffix = GetSuffix();
				string filePath = "";
				string extension = "";
				string fileName = "";
				// Config.命名方式 picks how the file name is formed. Any value other than 1 to 5
				// leaves fileName empty, so the saved name is only the extension, for example
				// .jpg.
				if (Config.命名方式 == 1)
				{
					// Rule 1 uses the counter text from GetSuffix, prefixed with Config.命名规则 and
					// an underscore when that rule is not empty. UpdateSuffix advances the counter
					// only after a file is saved.
					if (Operators.CompareString(Config.命名规则, "", false) == 0)
					{
						fileName = suffix;
					}
					else
					{
						fileName = Config.命名规则 + "_" + suffix;
					}
				}
				else if (Config.命名方式 == 2)
				{
					// Rule 2 uses a timestamp to the second, so two saves within the same second
					// produce the same name.
					fileName = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
				}
				else if (Config.命名方式 == 3)
				{
					// Rule 3 numbers repeats of one bar code. A new code is used bare and resets
					// BarCount to 0, and each repeat appends the next count: a code A1 read three
					// times gives A1, A1_1, A1_2. An empty code falls back to a timestamp, as does
					// any name for which FindChar returns true.
					fileName = this.BarCodeStr;
					if (Operators.CompareString(fileName, "", false) != 0)
					{
						if (Operators.CompareString(fileName, this.BarString, false) != 0)
						{
							this.BarString = fileName;
							this.BarCount = 0;
						}
						else
						{
							this.BarCount++;
							suffix = Conversions.ToString(this.BarCount);
							fileName = fileName + "_" + suffix;
						}
					}
					else
					{
						fileName = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					}
					if (this.FindChar(fileName))
					{
						fileName = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					}
				}
				else if (Config.命名方式 == 4)
				{
					// Rule 4 asks for a name with the InputFileName dialog unless WiseShoot or
					// TimingShot is visible. In both cases FileNameStr is then read as it stands,
					// and an empty value falls back to a timestamp.
					if (!My.MyProject.Forms.WiseShoot.Visible & !My.MyProject.Forms.TimingShot.Visible)
					{
						My.MyProject.Forms.InputFileName.ShowDialog();
					}
					fileName = My.MyProject.Forms.InputFileName.FileNameStr;
					if (Operators.CompareString(fileName, "", false) == 0)
					{
						fileName = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
					}
				}
				else if (Config.命名方式 == 5)
				{
					// Rule 5 files the image in a folder named by the current day under
					// TextBox文件目录. Directory.CreateDirectory does nothing if that folder already
					// exists. The name keeps the folder as a prefix, in the form
					// yyyyMMdd\yyyyMMddHHmmss.
					string day = Strings.Format(DateAndTime.Now, "yyyyMMdd");
					string path = this.TextBox文件目录.Text + "\\" + day;
					if (!File.Exists(path))
					{
						Directory.CreateDirectory(path);
					}
					fileName = day + "\\" + Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
				}
				if (bitmap != null)
				{
					// With Config.isDefaultDpi 1 the resolution comes from h_dpi and v_dpi.
					// Otherwise, each non-empty DPI text box is parsed into Config.DpiX or
					// Config.DpiY, and an empty box keeps the previous value. Non-numeric text
					// makes Conversions.ToInteger throw.
					if (Config.isDefaultDpi == 1)
					{
						bitmap.SetResolution(this.h_dpi, this.v_dpi);
					}
					else
					{
						if (Operators.CompareString(this.TextBoxDPIX.Text, "", false) != 0)
						{
							Config.DpiX = Conversions.ToInteger(this.TextBoxDPIX.Text);
						}
						if (Operators.CompareString(this.TextBoxDPIY.Text, "", false) != 0)
						{
							Config.DpiY = Conversions.ToInteger(this.TextBoxDPIY.Text);
						}
						bitmap.SetResolution(Config.DpiX, Config.DpiY);
					}
				}
				// multiPDFpPro receives the named image first. When multiPDFCombine is set and
				// CheckBox保留素材 is unchecked, nothing else is written: the image and the source
				// shots are disposed, with no list entry and no suffix update.
				this.multiPDFpPro(fileName, bitmap);
				if (!this.CheckBox保留素材.Checked & this.multiPDFCombine)
				{
					bitmap.Dispose();
					
					if (this.oneBmp != null)
					{
						this.oneBmp.Dispose();
					}
					if (this.twoBmp != null)
					{
						this.twoBmp.Dispose();
					}
					if (this.threeBmp != null)
					{
						this.threeBmp.Dispose();
					}
					if (this.fourBmp != null)
					{
						this.fourBmp.Dispose();
					}
				}
				else
				{
					// File type index: 0 bmp, 1 jpg, 2 tif, 3 pdf, 4 png, 5 gif. Any other index
					// writes no file, but a thumbnail is still listed.
					// The saves hand the path to GDI+, which under Mono takes no backslash for a separator.
					if (this.ComboBox文件类型.SelectedIndex == 1)
					{
						extension = ".jpg";
						fileName += extension;
						filePath = this.TextBox文件目录.Text + "\\" + fileName;
						EncoderParameters encoderParameters = new EncoderParameters();
						// JPEG quality comes from Config.图像质量. The loop keeps the last encoder
						// whose MIME type is image/jpeg.
						encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, Config.图像质量);
						ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
						ImageCodecInfo imageCodecInfo = null;
						foreach (ImageCodecInfo codec in imageEncoders)
						{
							if (Operators.CompareString(codec.MimeType, "image/jpeg", false) == 0)
							{
								imageCodecInfo = codec;
							}
						}
						if (!(Operators.CompareString(filePath, "", false) == 0) | !(imageCodecInfo == null))
						{
							bitmap.Save(filePath.Replace('\\', Path.DirectorySeparatorChar), imageCodecInfo, encoderParameters);
						}
					}
					else if (this.ComboBox文件类型.SelectedIndex == 0)
					{
						extension = ".bmp";
						fileName += extension;
						filePath = this.TextBox文件目录.Text + "\\" + fileName;
						// BMP output resets the resolution to h_dpi and v_dpi, replacing any
						// custom DPI set above.
						bitmap.SetResolution(this.h_dpi, this.v_dpi);
						bitmap.Save(filePath.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Bmp);
					}
					else if (this.ComboBox文件类型.SelectedIndex == 2)
					{
						extension = ".tif";
						fileName += extension;
						filePath = this.TextBox文件目录.Text + "\\" + fileName;
						bitmap.Save(filePath.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Tiff);
					}
					else if (this.ComboBox文件类型.SelectedIndex == 3)
					{
						extension = ".pdf";
						fileName += extension;
						filePath = this.TextBox文件目录.Text + "\\" + fileName;
						// PDF output is written by 导出PDF函数 rather than Bitmap.Save, then passed to
						// PdfEncrypt using the same path.
						this.导出PDF函数(filePath, bitmap);
						this.PdfEncrypt(filePath);
					}
					else if (this.ComboBox文件类型.SelectedIndex == 4)
					{
						extension = ".png";
						fileName += extension;
						filePath = this.TextBox文件目录.Text + "\\" + fileName;
						bitmap.Save(filePath.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Png);
					}
					else if (this.ComboBox文件类型.SelectedIndex == 5)
					{
						extension = ".gif";
						fileName += extension;
						filePath = this.TextBox文件目录.Text + "\\" + fileName;
						bitmap.Save(filePath.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Gif);
					}
					// With CheckBoxQR checked, the result of GetQRString for the merged image is
					// put into TextBox1 of the qr form, which is then shown and focused.
					if (this.CheckBoxQR.Checked)
					{
						My.MyProject.Forms.qr.TextBox1.Text = this.GetQRString(bitmap);
						My.MyProject.Forms.qr.Show();
						My.MyProject.Forms.qr.Focus();
					}
					try
					{
						// The thumbnail is appended before the item is added, so the item's image
						// index (the item count before adding) points at it. The display text
						// drops everything up to the first backslash, so a rule-5 name shows
						// without its day folder. Name keeps the full path, which the open, copy
						// and delete handlers use.
						this.ImageList1.Images.Add(this.GenThumbnail(bitmap));
						int slash = fileName.IndexOf("\\");
						if (slash > 0)
						{
							fileName = fileName.Substring(slash + 1, fileName.Length - slash - 1);
						}
						this.ListView1.Items.Add(fileName, this.ListView1.Items.Count);
						this.ListView1.Items[this.ListView1.Items.Count - 1].Name = filePath;
						this.ListView1.Items[this.ListView1.Items.Count - 1].EnsureVisible();
					}
					catch (Exception projectError)
					{
						// Errors while listing are recorded and cleared through ProjectData, so a
						// failed thumbnail or list entry does not stop the disposal below.
						ProjectData.SetProjectError(projectError);
						ProjectData.ClearProjectError();
					}
					// The merged image and all four slots are disposed. The slot fields keep
					// referring to disposed bitmaps until 合并拍照 fills them again, so they must not
					// be drawn before then.
					bitmap.Dispose();
					if (this.oneBmp != null)
					{
						this.oneBmp.Dispose();
					}
					if (this.twoBmp != null)
					{
						this.twoBmp.Dispose();
					}
					if (this.threeBmp != null)
					{
						this.threeBmp.Dispose();
					}
					if (this.fourBmp != null)
					{
						this.fourBmp.Dispose();
					}
					// The naming counter advances only for images that went through this save
					// path.
					this.UpdateSuffix();
				}
			}
		}

		/// <summary>
		/// Turning merging on sets the four option boxes from mergeDire and mergeCount, shows
		/// ImagesJoin and restarts the shot count. Turning it off closes ImagesJoin and disposes
		/// the stored shots.
		/// </summary>
		private void CheckBox图像合并_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CheckBox图像合并.Checked)
			{
				this.Button主头拍照.Text = "合并拍照";
				this.GroupBoxPCount.Enabled = true;
				this.GroupBoxDir.Enabled = true;
				if (this.mergeDire == 0)
				{
					this.CheckBox垂直.Checked = true;
					this.CheckBox水平.Checked = false;
				}
				else
				{
					this.CheckBox垂直.Checked = false;
					this.CheckBox水平.Checked = true;
				}
				if (this.mergeCount == 2)
				{
					this.CheckBoxTwo.Checked = true;
					this.CheckBoxFour.Checked = false;
				}
				else
				{
					this.CheckBoxTwo.Checked = false;
					this.CheckBoxFour.Checked = true;
				}
				My.MyProject.Forms.ImagesJoin.Show();
				this.takePhotoCount = 0;
				checked
				{
					// If the form is wider than the working area minus ImagesJoin's width,
					// ImagesJoin is placed below the form's top by its own height plus 50. Its
					// Left is then the form's width minus its own width minus 25, measured from
					// the screen edge. Otherwise the pair is centred: with a 1920 screen,
					// ImagesJoin 300 and the form 1200, the form's Left is (1920 - 300 - 1200) / 2
					// = 210 and ImagesJoin's is 210 + 1200 + 1 = 1411.
					if (base.Width > Screen.PrimaryScreen.WorkingArea.Width - My.MyProject.Forms.ImagesJoin.Width)
					{
						My.MyProject.Forms.ImagesJoin.Top = base.Top + My.MyProject.Forms.ImagesJoin.Height + 50;
						My.MyProject.Forms.ImagesJoin.Left = base.Width - My.MyProject.Forms.ImagesJoin.Width - 25;
						My.MyProject.Forms.ImagesJoin.TopMost = true;
					}
					else
					{
						this.Left = (int)Math.Round((double)(Screen.PrimaryScreen.WorkingArea.Width - My.MyProject.Forms.ImagesJoin.Width - base.Width) / 2.0);
						this.Top = (int)Math.Round((double)(Screen.PrimaryScreen.WorkingArea.Height - base.Height) / 2.0);
						My.MyProject.Forms.ImagesJoin.Top = base.Top + 25;
						My.MyProject.Forms.ImagesJoin.Left = base.Left + base.Width + 1;
						My.MyProject.Forms.ImagesJoin.TopMost = true;
					}
				}
			}
			else
			{
				My.MyProject.Forms.ImagesJoin.Close();
				this.GroupBoxPCount.Enabled = false;
				this.GroupBoxDir.Enabled = false;
				this.Button主头拍照.Text = "拍照";
				if (this.oneBmp != null)
				{
					this.oneBmp.Dispose();
				}
				if (this.twoBmp != null)
				{
					this.twoBmp.Dispose();
				}
				if (this.threeBmp != null)
				{
					this.threeBmp.Dispose();
				}
				if (this.fourBmp != null)
				{
					this.fourBmp.Dispose();
				}
			}
		}

		/// <summary>
		/// The two direction boxes work as a pair: unchecking one checks the other, so one of them
		/// is always on. Setting the other box raises its handler, which sets mergeDire to the same
		/// value. The chain stops there because CheckedChanged fires only when the value actually
		/// changes.
		/// </summary>
		private void CheckBox垂直_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CheckBox垂直.Checked)
			{
				this.CheckBox水平.Checked = false;
				this.mergeDire = 0;
			}
			else
			{
				this.CheckBox水平.Checked = true;
				this.mergeDire = 1;
			}
		}

		/// <summary>
		/// Mirror of the vertical handler: checked means mergeDire 1, unchecked means 0.
		/// </summary>
		private void CheckBox水平_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CheckBox水平.Checked)
			{
				this.CheckBox垂直.Checked = false;
				this.mergeDire = 1;
			}
			else
			{
				this.CheckBox垂直.Checked = true;
				this.mergeDire = 0;
			}
		}

		/// <summary>
		/// The shot-count boxes are paired the same way: checked means 2, and unchecking switches
		/// to 4 and checks CheckBoxFour.
		/// </summary>
		private void CheckBoxTwo_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CheckBoxTwo.Checked)
			{
				this.mergeCount = 2;
				this.CheckBoxFour.Checked = false;
			}
			else
			{
				this.mergeCount = 4;
				this.CheckBoxFour.Checked = true;
			}
		}

		private void CheckBoxFour_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CheckBoxFour.Checked)
			{
				this.mergeCount = 4;
				this.CheckBoxTwo.Checked = false;
			}
			else
			{
				this.mergeCount = 2;
				this.CheckBoxTwo.Checked = true;
			}
		}

		/// <summary>
		/// Returns a new 24-bit copy of mbmp with the watermark text, and the time if enabled,
		/// drawn on it. It disposes mbmp, so the caller must use only the returned bitmap. The
		/// 24-bit format has no alpha channel, so transparent areas of the source are not kept.
		/// </summary>
		public Bitmap ConfigWaterMark(Bitmap mbmp)
		{
			Bitmap bitmap = mbmp;
			checked
			{
				int height;
				int width;
				Point point = default(Point);
				string fontnameStr = "宋体";
				Color color = Color.Red;
				int offsetYVar = 0;
				int offsetXVar = 0;
				// 字体Index 0 to 4 selects a font name; any other index keeps the initial name, the
				// same as index 0.
				if (this.mWaterMark.字体Index == 0)
				{
					fontnameStr = "宋体";
				}
				else if (this.mWaterMark.字体Index == 1)
				{
					fontnameStr = "黑体";
				}
				else if (this.mWaterMark.字体Index == 2)
				{
					fontnameStr = "幼圆";
				}
				else if (this.mWaterMark.字体Index == 3)
				{
					fontnameStr = "楷体";
				}
				else if (this.mWaterMark.字体Index == 4)
				{
					fontnameStr = "新宋体";
				}
				// colorIndex 0 to 5 gives a colour with alpha mWaterMark.alpa. Any other index
				// keeps opaque red and ignores alpa. Color.FromArgb throws if alpa lies outside 0
				// to 255.
				if (this.mWaterMark.colorIndex == 0)
				{
					color = Color.FromArgb(this.mWaterMark.alpa, Color.White);
				}
				else if (this.mWaterMark.colorIndex == 1)
				{
					color = Color.FromArgb(this.mWaterMark.alpa, Color.Black);
				}
				else if (this.mWaterMark.colorIndex == 2)
				{
					color = Color.FromArgb(this.mWaterMark.alpa, Color.Red);
				}
				else if (this.mWaterMark.colorIndex == 3)
				{
					color = Color.FromArgb(this.mWaterMark.alpa, Color.Blue);
				}
				else if (this.mWaterMark.colorIndex == 4)
				{
					color = Color.FromArgb(this.mWaterMark.alpa, Color.Green);
				}
				else if (this.mWaterMark.colorIndex == 5)
				{
					color = Color.FromArgb(this.mWaterMark.alpa, Color.Yellow);
				}
				SolidBrush brush = new SolidBrush(color);
				// A size of 0 or less is replaced by 20 and stored back into mWaterMark, so later
				// calls see 20 as well.
				if (this.mWaterMark.fontsize <= 0)
				{
					this.mWaterMark.fontsize = 20;
				}
				Font font = new Font(fontnameStr, this.mWaterMark.fontsize);
				offsetYVar = this.mWaterMark.offsetY;
				offsetXVar = this.mWaterMark.offsetX;
				width = TextRenderer.MeasureText(this.mWaterMark.水印内容, font).Width;
				height = TextRenderer.MeasureText(this.mWaterMark.水印内容, font).Height;
				// Offsets are percentages of the free space. 0 puts the text 5 px from the right
				// and bottom edges, and 100 moves it to the left or top edge. Example: image width
				// 1000 and text width 95 leave 900 free, so offsetX 0 gives X 900, 50 gives 900 -
				// 450 = 450, and 100 gives 0. Values outside 0 to 100 push the text past the
				// image.
				point.X = bitmap.Width - width - 5 - (int)Math.Round((bitmap.Width - width - 5) / 100.0 * offsetXVar);
				point.Y = bitmap.Height - height - 5 - (int)Math.Round((bitmap.Height - height - 5) / 100.0 * offsetYVar);
				int timeWidth = 0;
				int timeHeight = 0;
				Point timePoint = default(Point);
				string time = "";
				Font timeFont = new Font(fontnameStr, this.mWaterMark.fontsize);
				timeWidth = 0;
				timeHeight = 0;
				// The time string uses the same font, size and offsets as the text.
				if (this.mWaterMark.isAddTime)
				{
					time = Strings.Format(DateAndTime.Now, "yyyy-M-d H:mm:ss");
					timeWidth = TextRenderer.MeasureText(time, timeFont).Width;
					timeHeight = TextRenderer.MeasureText(time, timeFont).Height;
					timePoint.X = bitmap.Width - timeWidth - 5 - (int)Math.Round((bitmap.Width - timeWidth - 5) / 100.0 * offsetXVar);
					if (this.mWaterMark.水印内容.Length > 0)
					{
						// When both text and time are drawn, they are placed as one block of
						// height + timeHeight + 2. The text sits on top and the time 2 px below it,
						// using the same offset rule.
						point.Y = bitmap.Height - height - timeHeight - 2 - 5 - (int)Math.Round((bitmap.Height - height - timeHeight - 2 - 5) / 100.0 * offsetYVar);
						timePoint.Y = point.Y + height + 2;
					}
					else
					{
						// Time without text is placed by the same percentage rule, using the
						// time's own height.
						timePoint.Y = bitmap.Height - timeHeight - 5 - (int)Math.Round((bitmap.Height - timeHeight - 5) / 100.0 * offsetYVar);
					}
				}
				Bitmap marked = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
				Graphics graphics = Graphics.FromImage(marked);
				graphics.DrawImage(bitmap, 0, 0);
				graphics.DrawString(this.mWaterMark.水印内容, font, brush, point);
				// When isAddTime is false, time is empty and timePoint stays (0, 0), so this call
				// draws nothing.
				graphics.DrawString(time, timeFont, brush, timePoint);
				graphics.Dispose();
				brush.Dispose();
				font.Dispose();
				timeFont.Dispose();
				bitmap.Dispose();
				return marked;
			}
		}

		private void Button配水印_Click(object sender, EventArgs e)
		{
			My.MyProject.Forms.WaterMark.Show();
		}

		/// <summary>
		/// Keeps myMainCam.isWaterMark, which 图像合并函数 checks before watermarking, and
		/// Config.isAddMark in step with the box.
		/// </summary>
		private void CheckBox打水印_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CheckBox打水印.Checked)
			{
				this.myMainCam.isWaterMark = true;
				Config.isAddMark = 1;
			}
			else
			{
				this.myMainCam.isWaterMark = false;
				Config.isAddMark = 0;
			}
		}

		/// <summary>
		/// Selects every item by index. With an empty list, last is -1 and the loop does not run.
		/// </summary>
		private void ToolStripMenuItem全选_Click(object sender, EventArgs e)
		{
			int i = 0;
			checked
			{
				int last = this.ListView1.Items.Count - 1;
				i = 0;
				while (i <= last)
				{
					this.ListView1.Items[i].Selected = true;
					i++;
				}
			}
		}

		/// <summary>
		/// For each selected item this removes the thumbnail at the item's index, then the item,
		/// then the file. Delete errors are ignored, so the entry disappears even if the file
		/// stays. The items left then point again at their own thumbnails.
		/// </summary>
		private void 删除ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			checked
			{
				if (this.ListView1.SelectedItems.Count >= 1)
				{
					List<string> list = new List<string>();
					IEnumerator enumerator = null;
					try
					{
						enumerator = this.ListView1.SelectedItems.GetEnumerator();
						while (enumerator.MoveNext())
						{
							ListViewItem listViewItem = (ListViewItem)enumerator.Current;
							list.Add(listViewItem.Name);
							// The thumbnail is removed by the item's index before the item is
							// removed, while that index still holds.
							this.ImageList1.Images.RemoveAt(listViewItem.Index);
							this.ListView1.Items.Remove(listViewItem);
							try
							{
								File.Delete(listViewItem.Name);
							}
							catch (Exception projectError)
							{
								ProjectData.SetProjectError(projectError);
								ProjectData.ClearProjectError();
							}
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
					// Example: deleting item 1 of three moves item 2 to index 1, and its thumbnail
					// also shifts to 1, so its ImageIndex changes from 2 to 1.
					foreach (ListViewItem rest in this.ListView1.Items)
					{
						rest.ImageIndex = rest.Index;
					}
				}
			}
		}

		private void 打开ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			checked
			{
				if (this.ListView1.SelectedItems.Count >= 1)
				{
					// While CheckBox多页PDF is checked, a message box is shown and nothing opens.
					// Otherwise each selected full path is passed to ShellExecute with a null
					// operation, which runs the file's default verb.
					if (!this.CheckBox多页PDF.Checked)
					{
						IEnumerator enumerator = null;
						try
						{
							enumerator = this.ListView1.SelectedItems.GetEnumerator();
							while (enumerator.MoveNext())
							{
								ListViewItem listViewItem = (ListViewItem)enumerator.Current;
								string lpFile = listViewItem.Name;
								int hwnd = 0;
								string lpDirectory = null;
								string lpOperation = null;
								string lpParameters = null;
								Scan.ShellExecute(hwnd, ref lpOperation, ref lpFile, ref lpParameters, ref lpDirectory, 3);
							}
						}
						finally
						{
							if (enumerator is IDisposable)
							{
								(enumerator as IDisposable).Dispose();
							}
						}
					}
					else
					{
						Interaction.MsgBox("当前为多页PDF状态，如需预览请先停止多页PDF!", MsgBoxStyle.OkOnly, null);
					}
				}
			}
		}

		private void 复制ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			checked
			{
				if (this.ListView1.SelectedItems.Count >= 1)
				{
					// Clears the clipboard before the paths of all selected files are placed on it
					// together, in the FileNameW format and as a file drop.
					Clipboard.SetDataObject(DBNull.Value);
					// One string slot per selected item, filled in selection order with each
					// item's full path.
					Array instance = Array.CreateInstance(Type.GetType("System.String"), this.ListView1.SelectedItems.Count);
					int i = 0;
					IEnumerator enumerator = null;
					try
					{
						enumerator = this.ListView1.SelectedItems.GetEnumerator();
						while (enumerator.MoveNext())
						{
							ListViewItem listViewItem = (ListViewItem)enumerator.Current;
							instance.SetValue(listViewItem.Name, i);
							i++;
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
					DataObject dataObject = new DataObject("FileNameW", instance);
					dataObject.SetData(DataFormats.FileDrop, instance);
					// Passing true asks the clipboard to keep the data after the application
					// exits.
					Clipboard.SetDataObject(dataObject, true);
				}
			}
		}

		private void 重命名ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			checked
			{
				if (this.ListView1.SelectedItems.Count >= 1)
				{
					// Index, old name and folder come from the first selected item, on which label
					// editing starts.
					this.mIndex = this.ListView1.SelectedItems[0].Index;
					IEnumerator enumerator = null;
					try
					{
						enumerator = this.ListView1.SelectedItems.GetEnumerator();
						while (enumerator.MoveNext())
						{
							ListViewItem listViewItem = (ListViewItem)enumerator.Current;
							this.oldFilenName = listViewItem.Text;
							string name = listViewItem.Name;
							int slash = name.LastIndexOfAny(new char[] { '\\', '/' });
							// The folder keeps its trailing separator: C:\scan\a.jpg gives
							// C:\scan\. A path without a separator gives an empty folder.
							this.renameFolder = Strings.Left(name, slash + 1);
							break;
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
					// Starts in-place editing of the first selected item's label. ListView1 must
					// have LabelEdit enabled, or BeginEdit throws InvalidOperationException.
					this.ListView1.SelectedItems[0].BeginEdit();
				}
			}
		}
	}
}
