/*
 * Runs the Scan form with a drawn camera frame, changes its options by reflection, and checks the
 * files that its photo button writes in saved: colour format and file type, pages cut out of the
 * frame, whitening, turning a sideways page, naming by barcode, QR text, watermark and printed
 * copies. Each test paints the frame with Frame first, then passes Run a settings string and steps
 * that it runs in order. A Shot step acts and then waits for the named file. Click and Key raise
 * the protected OnClick and OnKeyDown handlers directly, so controls react without being shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Tests.Scan
{
	/// <summary>The main camera's photo and its options, each run through the form with a page as the camera's frame.</summary>
	[Collection("Scan")]
	public class PhotoTests : ScanFormTest
	{
		/// <summary>
		/// ImgQuality=90 is passed to the base for every test in this class.
		/// </summary>
		public PhotoTests() : base("ImgQuality=90\n")
		{
		}

		/// <summary>A click on the button, as a user's reaches it (also on a tab page not shown).</summary>
		private static void Click(object form, string button)
		{
			Raise(Field(form, button), "OnClick", EventArgs.Empty);
		}

		private static void Key(global::Scan.Scan form, Keys key)
		{
			// The steps expect F12 in the form's key handler to take a photo, as the button does.
			Raise(form, "OnKeyDown", new KeyEventArgs(key));
		}

		/// <summary>Draws a barcode or QR code of text (ZXing's matrix) at x, y.</summary>
		private static void Code(Graphics g, BarcodeFormat format, string text, int x, int y, int w, int h)
		{
			// Each set cell of the matrix becomes a one pixel black square at x + i, y + j, so the
			// code is drawn at w x h on the frame.
			BitMatrix matrix = new MultiFormatWriter().encode(text, format, w, h);
			for (int i = 0; i < matrix.Width; i++)
			{
				for (int j = 0; j < matrix.Height; j++)
				{
					if (matrix[i, j])
					{
						g.FillRectangle(Brushes.Black, x + i, y + j, 1, 1);
					}
				}
			}
		}

		private static int Grey(Color c)
		{
			// Integer luma with weights adding up to 256, shifted down by 8: pure red gives 255 *
			// 77 >> 8 = 76, the grey the colour tests expect.
			return (c.R * 77 + c.G * 150 + c.B * 29) >> 8;
		}

		[Fact]
		public void SavesThePhotoAsTheSettingsSay()
		{
			// Only the left half is painted red; the colour BMP later shows the rest of the frame
			// as 40, 40, 40.
			Frame(g => g.FillRectangle(Brushes.Red, 0, 0, 320, 480));
			bool done = Run("NameType=1\nNameRule=页\nNameSuffix=0001\nFileIndex=1\nColorIndex=1\naddSound=1",
				Shot(form => Click(form, "Button主头拍照"), "页_0001.jpg"),
				Shot(form =>
				{
					// Colour format 2 with file type 4 gives a black and white PNG, in which the
					// red half turns white and the rest black.
					Field<ComboBox>(form, "ComboBox颜色格式").SelectedIndex = 2;
					Field<ComboBox>(form, "ComboBox文件类型").SelectedIndex = 4;
					Key(form, Keys.F12);
				}, "页_0002.png"),
				Shot(form =>
				{
					// Colour format 1 with file type 2 gives grey again, this time as a TIFF.
					Field<ComboBox>(form, "ComboBox颜色格式").SelectedIndex = 1;
					Field<ComboBox>(form, "ComboBox文件类型").SelectedIndex = 2;
					Key(form, Keys.F12);
				}, "页_0003.tif"),
				form =>
				{
					Field<ComboBox>(form, "ComboBox颜色格式").SelectedIndex = 0;
					Field<ComboBox>(form, "ComboBox文件类型").SelectedIndex = 0;
					// With RadioButton4 checked, Button12 leads to an InputFileName window; the
					// next step answers it.
					Field<RadioButton>(form, "RadioButton4").Checked = true;
					Click(form, "Button12");
					return true;
				},
				form =>
				{
					// This step repeats until 合同.bmp exists and the list holds four items, one for
					// each photo; the window is answered only while it is visible.
					global::Scan.InputFileName input = Application.OpenForms.OfType<global::Scan.InputFileName>().FirstOrDefault(f => f.Visible);
					if (input != null)
					{
						Field<TextBox>(input, "TextBox1").Text = "合同";
						input.AcceptButton.PerformClick();
					}
					return File.Exists(Path.Combine(saved, "合同.bmp")) && Field<ListView>(form, "ListView1").Items.Count == 4;
				});
			Assert.True(done);
			using (Bitmap grey = Load("页_0001.jpg"))
			{
				Assert.Equal(ImageFormat.Jpeg, grey.RawFormat);
				Assert.Equal(new Size(640, 480), grey.Size);
				Color red = grey.GetPixel(100, 100);
				// Red turns to grey 76 by the weights in Grey, so R must stay near G and near that
				// value, leaving room for JPEG loss.
				Assert.True(Math.Abs(red.R - red.G) < 8 && Math.Abs(red.R - 76) < 12, red.ToString());
			}
			using (Bitmap blackWhite = Load("页_0002.png"))
			{
				Assert.Equal(ImageFormat.Png, blackWhite.RawFormat);
				Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), blackWhite.GetPixel(100, 100).ToArgb());
				Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), blackWhite.GetPixel(500, 100).ToArgb());
			}
			using (Bitmap grey = Load("页_0003.tif"))
			{
				Assert.Equal(ImageFormat.Tiff, grey.RawFormat);
				Color red = grey.GetPixel(100, 100);
				Assert.True(Math.Abs(red.R - red.G) < 8 && Math.Abs(red.R - 76) < 12, red.ToString());
			}
			using (Bitmap colour = Load("合同.bmp"))
			{
				Assert.Equal(ImageFormat.Bmp, colour.RawFormat);
				Assert.Equal(Color.Red.ToArgb(), colour.GetPixel(100, 100).ToArgb());
				Assert.Equal(Color.FromArgb(40, 40, 40).ToArgb(), colour.GetPixel(500, 100).ToArgb());
			}
		}

		[Fact]
		public void CutsOutTheSkewedPagesOneByOneOrTogether()
		{
			// Two white pages: one 200 x 150, turned 6 degrees about 170, 240, and one upright 150
			// x 200 at 400, 140.
			Frame(g =>
			{
				g.TranslateTransform(170, 240);
				g.RotateTransform(6);
				g.FillRectangle(Brushes.White, -100, -75, 200, 150);
				g.ResetTransform();
				g.FillRectangle(Brushes.White, 400, 140, 150, 200);
			});
			// With iscorrect and ismorecut, one click writes each page on its own as p_0001 and
			// p_0002, so the step waits for the second; RadioButton单图 then gives p_0003 holding
			// both.
			Assert.True(Run("NameType=1\nNameRule=p\nNameSuffix=0001\niscorrect=True\nismorecut=True",
				Shot(form => Click(form, "Button主头拍照"), "p_0002.bmp"),
				Shot(form =>
				{
					Field<RadioButton>(form, "RadioButton单图").Checked = true;
					Click(form, "Button主头拍照");
				}, "p_0003.bmp")));
			foreach (var page in new[] { Tuple.Create("p_0001.bmp", 200, 150), Tuple.Create("p_0002.bmp", 150, 200) })
			{
				using (Bitmap cut = Load(page.Item1))
				{
					// Each cut must be within 5 pixels of its page's size and white near all four
					// corners, so the skew was straightened and the background cropped.
					Assert.InRange(cut.Width, page.Item2 - 5, page.Item2 + 5);
					Assert.InRange(cut.Height, page.Item3 - 5, page.Item3 + 5);
					foreach (Point corner in new[] { new Point(3, 3), new Point(cut.Width - 4, 3), new Point(3, cut.Height - 4), new Point(cut.Width - 4, cut.Height - 4) })
					{
						Assert.True(Grey(cut.GetPixel(corner.X, corner.Y)) > 200, page.Item1 + " " + corner);
					}
				}
			}
			using (Bitmap both = Load("p_0003.bmp"))
			{
				Assert.True(both.Width > 450 && both.Height >= 200, both.Size.ToString());
			}
		}

		[Fact]
		public void WhitensThePapersColourAndTheBlackEdge()
		{
			Frame(g =>
			{
				// A tinted sheet with a black bar on it: DelBackCol and isBlackEdgeToWhite must
				// whiten the sheet and the frame around it while the bar stays dark.
				g.FillRectangle(new SolidBrush(Color.FromArgb(230, 220, 180)), 100, 80, 440, 320);
				g.FillRectangle(Brushes.Black, 200, 200, 240, 30);
			});
			Assert.True(Run("NameType=1\nNameRule=p\nNameSuffix=0001\nFileIndex=4\nDelBackCol=True\nisBlackEdgeToWhite=1",
				Shot(form => Click(form, "Button主头拍照"), "p_0001.png")));
			using (Bitmap photo = Load("p_0001.png"))
			{
				foreach (Point white in new[] { new Point(5, 5), new Point(634, 474), new Point(150, 100) })
				{
					Color c = photo.GetPixel(white.X, white.Y);
					Assert.True(c.R > 248 && c.G > 248 && c.B > 248, white + " " + c);
				}
				Assert.True(Grey(photo.GetPixel(300, 210)) < 40);
			}
		}

		[Fact]
		public void SavesASidewaysPageUpright()
		{
			// An upright page of 480 x 640 with a mark at its top left, turned a quarter clockwise.
			Frame(g =>
			{
				g.TranslateTransform(640, 0);
				g.RotateTransform(90);
				g.Clear(Color.White);
				g.FillRectangle(Brushes.Black, 10, 10, 30, 30);
				string[] lines = { "A document camera takes", "photos of the pages that", "lie on the desk under it", "and saves them in the", "folder that its settings", "name, with the type and", "colour that they give.", "Each page is saved the", "right way up when the", "direction of its text is", "checked before saving." };
				using (Font font = new Font(FontFamily.GenericSansSerif, 26, GraphicsUnit.Pixel))
				{
					for (int line = 0; line < lines.Length; line++)
					{
						g.DrawString(lines[line], font, Brushes.Black, 20, 60 + line * 39);
					}
				}
			});
			// isCheckDir=1 makes the form turn the page upright: the photo must be 480 x 640 with
			// the black mark back at the top left and white at the top right.
			Assert.True(Run("NameType=1\nNameRule=p\nNameSuffix=0001\nisCheckDir=1",
				Shot(form => Click(form, "Button主头拍照"), "p_0001.bmp")));
			using (Bitmap photo = Load("p_0001.bmp"))
			{
				Assert.Equal(new Size(480, 640), photo.Size);
				Assert.True(Grey(photo.GetPixel(25, 25)) < 60);
				Assert.True(Grey(photo.GetPixel(455, 25)) > 200);
			}
		}

		[Fact]
		public void NamesThePhotoByItsBarcode()
		{
			Frame(g =>
			{
				g.FillRectangle(Brushes.White, 60, 60, 520, 360);
				// With NameType=3 the file is named after the decoded text, and a second shot of
				// the same code gets _1 appended.
				Code(g, BarcodeFormat.EAN_13, "4006381333931", 120, 160, 400, 150);
			});
			Assert.True(Run("NameType=3",
				Shot(form => Click(form, "Button主头拍照"), "4006381333931.bmp"),
				Shot(form => Click(form, "Button主头拍照"), "4006381333931_1.bmp")));
		}

		[Fact]
		public void ShowsAndKeepsTheQrCodesText()
		{
			string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			string results = Path.Combine(desktop, "二维码识别结果.txt");
			// The desktop folder is removed first, so the results file is one that the form wrote
			// in this run.
			if (Directory.Exists(desktop))
			{
				Directory.Delete(desktop, true);
			}
			Frame(g =>
			{
				g.FillRectangle(Brushes.White, 60, 60, 520, 360);
				Code(g, BarcodeFormat.QR_CODE, "INVOICE 2024-0042", 170, 90, 300, 300);
			});
			string shown = null;
			Assert.True(Run("NameType=1\nNameRule=p\nNameSuffix=0001\nisQrCheck=1",
				Shot(form => Click(form, "Button主头拍照"), "p_0001.bmp"),
				form =>
				{
					// The text is read from the qr window's TextBox1 while the form is still
					// running.
					shown = Field<TextBox>(Application.OpenForms.OfType<global::Scan.qr>().First(), "TextBox1").Text;
					return true;
				}));
			Assert.Equal("INVOICE 2024-0042", shown);
			Assert.Contains("INVOICE 2024-0042", File.ReadAllText(results));
			File.Delete(results);
		}

		[Fact]
		public void DrawsTheWatermarkSetInItsWindow()
		{
			Frame(g => g.Clear(Color.White));
			Assert.True(Run("NameType=1\nNameRule=p\nNameSuffix=0001",
				form =>
				{
					// The WaterMark window is filled with COPY, colour index 2, size 40 and track
					// bars at 0, 0 and 255; the step is done once Button确定 has hidden it.
					Click(form, "Button配水印");
					Form mark = Application.OpenForms.OfType<global::Scan.WaterMark>().First();
					Field<TextBox>(mark, "TextBox水印内容").Text = "COPY";
					Field<ComboBox>(mark, "ComboBox颜色").SelectedIndex = 2;
					Field<NumericUpDown>(mark, "NumericUpDown字号").Value = 40;
					Field<TrackBar>(mark, "TrackBar水平偏移").Value = 0;
					Field<TrackBar>(mark, "TrackBar垂直偏移").Value = 0;
					Field<TrackBar>(mark, "TrackBar透明度").Value = 255;
					Click(mark, "Button确定");
					Field<CheckBox>(form, "CheckBox打水印").Checked = true;
					return !mark.Visible;
				},
				Shot(form => Click(form, "Button主头拍照"), "p_0001.bmp")));
			using (Bitmap photo = Load("p_0001.bmp"))
			{
				Func<int, int, bool> red = (x, y) => { Color c = photo.GetPixel(x, y); return c.R > 200 && c.G < 80 && c.B < 80; };
				// With these settings, red must appear somewhere in the bottom right quarter of
				// the 640 x 480 photo and nowhere in its top left quarter.
				Assert.Contains(Enumerable.Range(0, 320 * 240), i => red(320 + i % 320, 240 + i / 320));
				Assert.DoesNotContain(Enumerable.Range(0, 320 * 240), i => red(i % 320, i / 320));
			}
		}

		/// <summary>The copy (复印) fitted to the page (缩放) and at its own size (1:1, pixels * 100 / dpi), turned a
		/// quarter, in the middle of the A4 page, seen through a PreviewPrintController.</summary>
		[Fact]
		public void PrintsTheCopy()
		{
			Frame(g => g.FillRectangle(Brushes.Red, 0, 0, 320, 480));
			var pages = new List<Rectangle>();
			// copy checks the given radio button, prints with Button打印 and waits for the named
			// photo; the step after it waits until EndPrint has added a rectangle.
			Func<string, string, Func<global::Scan.Scan, bool>> copy = (type, file) => Shot(form =>
			{
				Field<RadioButton>(form, type).Checked = true;
				Click(form, "Button打印");
			}, file);
			Printer(() => Assert.True(Run("NameType=1\nNameRule=p\nNameSuffix=0001\nPrintType=3",
				form =>
				{
					// The handlers are added once, in the first step, and record the red area of
					// the first preview page of each print.
					var document = Field<System.Drawing.Printing.PrintDocument>(form, "PrintDocument1");
					var printed = new System.Drawing.Printing.PreviewPrintController();
					document.BeginPrint += (sender, e) => document.PrintController = printed;
					document.EndPrint += (sender, e) => pages.Add(Red(printed.GetPreviewPageInfo()[0].Image));
					return true;
				},
				copy("RadioButton缩放", "p_0001.bmp"), form => pages.Count == 1,
				copy("RadioButton1比1", "p_0002.bmp"), form => pages.Count == 2)));
			// Fitted, the red 320 x 480 area shows turned as 480 x 320; at 1:1 it is 500 x 333,
			// which is what pixels * 100 / 96 gives for 480 and 320.
			Assert.Equal(new Rectangle(174, 264, 480, 320), pages[0]);
			Assert.Equal(new Rectangle(164, 251, 500, 333), pages[1]);
		}
	}
}
