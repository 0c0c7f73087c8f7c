/*
 * Drives the Scan form's automatic shooting modes with the camera frame that Page paints: a white
 * card with a navy block, which a step moves to make a new page. Each case passes step lambdas to
 * Run, and a step returns true once its condition holds; the steps read the form's private fields
 * and buttons by name and count the files in the save folder. Keys reach the form either through
 * its OnKeyDown handler (F12) or through the X server's keyboard (Press). The saved images are
 * checked by pixel colours at known block positions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Tests.Scan
{
	/// <summary>The automatic modes: smart and timed continuous shooting, merged shots, ID-card mode, with pages from the camera stand-in.</summary>
	[Collection("Scan")]
	public class AutoShootTests : ScanFormTest
	{
		/// <summary>
		/// These name settings give saved files such as 页_0001.bmp and 页_0002.bmp, which Load reads
		/// below.
		/// </summary>
		public AutoShootTests() : base("NameType=1\nNameRule=页\nNameSuffix=0001\nFileIndex=0\n")
		{
		}

		/// <summary>The camera's 640 x 480 page: a white card (x, y, w, h) on a dark desk with a navy block at bx in it.</summary>
		private void Page(Rectangle card, int bx)
		{
			// The block spans 60 pixels across from card.X + bx and runs from card.Y + 30 to 30
			// above the card's bottom; for example, card (100, 80, 440, 320) with bx 40 covers x
			// 140 to 200 and y 110 to 370.
			Frame(g =>
			{
				g.FillRectangle(Brushes.White, card);
				g.FillRectangle(Brushes.Navy, card.X + bx, card.Y + 30, 60, card.Height - 60);
			});
		}

		/// <summary>Whether the camera's frame shows the block of Page at frame pixel (x, y).</summary>
		private static bool Shows(global::Scan.Scan form, int x, int y)
		{
			byte[] frame = Field<byte[]>(form, "mainBuf");
			// Three bytes per pixel in rows of 640; byte 0 is 128 and byte 2 is 0, which are
			// Navy's blue and red in blue-first order.
			return frame[(y * 640 + x) * 3 + 2] == 0 && frame[(y * 640 + x) * 3] == 128;
		}

		private int Saved => Directory.GetFiles(saved).Length;

		private static void F12(global::Scan.Scan form)
		{
			// Calls the form's key handler directly, whatever window has the focus.
			Raise(form, "OnKeyDown", new KeyEventArgs(Keys.F12));
		}

		[DllImport("libX11")] private static extern IntPtr XOpenDisplay(string name);
		[DllImport("libX11")] private static extern int XCloseDisplay(IntPtr display);
		[DllImport("libX11")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
		[DllImport("libXtst.so.6")] private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, int press, IntPtr delay);

		/// <summary>Presses the key (an X keysym) on the X server's keyboard: it goes where the keyboard focus is.</summary>
		private static void Press(int keysym)
		{
			// Opens the default display, sends a key press and a release, and closes the display.
			IntPtr display = XOpenDisplay(null);
			byte key = XKeysymToKeycode(display, (IntPtr)keysym);
			XTestFakeKeyEvent(display, key, 1, IntPtr.Zero);
			XTestFakeKeyEvent(display, key, 0, IntPtr.Zero);
			XCloseDisplay(display);
		}

		private bool Run(params Func<global::Scan.Scan, bool>[] steps)
		{
			return Run("", steps);
		}

		[Fact]
		public void SmartShootingTakesEachNewPageOnceItLiesStill()
		{
			Page(new Rectangle(100, 80, 440, 320), 40);
			global::Scan.WiseShoot wise = null;
			bool unlocked = false;
			Assert.True(Run(
				form =>
				{
					Field<Button>(form, "Button连拍").PerformClick();
					wise = Application.OpenForms.OfType<global::Scan.WiseShoot>().Single();
					return !Field<Button>(form, "Button主头拍照").Enabled;
				},
				form =>
				{
					// After the first shot, the block moves to bx 340 (x 440 to 500) so the next
					// frame shows a new page.
					if (Saved == 1)
					{
						Page(new Rectangle(100, 80, 440, 320), 340);
					}
					return Saved == 1;
				},
				form =>
				{
					if (Saved == 2)
					{
						wise.Close();
						// Closing the smart-shoot window must re-enable the main shoot button and
						// stop the smart timer.
						unlocked = Field<Button>(form, "Button主头拍照").Enabled && !Field<Timer>(form, "Timer智能连拍").Enabled;
					}
					return Saved == 2;
				}));
			Assert.Equal(2, Field<int>(wise, "count"));
			Assert.Equal("2", Field<Label>(wise, "Label2").Text);
			Assert.True(unlocked);
			Assert.Equal(2, Saved);
			using (Bitmap second = Load("页_0002.bmp"))
			{
				// Pixel 470 falls in the moved block and pixel 170 in the old one, so the second
				// file holds the new page.
				Assert.Equal(Color.Navy.ToArgb(), second.GetPixel(470, 240).ToArgb());
				Assert.Equal(Color.White.ToArgb(), second.GetPixel(170, 240).ToArgb());
			}
		}

		[Fact]
		public void TimedShootingShootsAtEachIntervalUntilClosed()
		{
			Page(new Rectangle(100, 80, 440, 320), 40);
			int shots = 0;
			DateTime closed = DateTime.MaxValue;
			Assert.True(Run(
				form =>
				{
					Field<Button>(form, "Button定时连拍").PerformClick();
					global::Scan.TimingShot timing = Application.OpenForms.OfType<global::Scan.TimingShot>().Single();
					Field<NumericUpDown>(timing, "NumericUpDown间隔").Value = 1;
					Field<Button>(timing, "Button开始").PerformClick();
					return true;
				},
				form =>
				{
					if (Saved >= 2)
					{
						Application.OpenForms.OfType<global::Scan.TimingShot>().Single().Close();
						shots = Saved;
						// The close time lets the last step wait another 1.5 s; Saved still being
						// 2 afterwards shows that no shot came after closing.
						closed = DateTime.Now;
					}
					return Saved >= 2;
				},
				form => DateTime.Now > closed.AddSeconds(1.5) && Field<Button>(form, "Button定时连拍").Enabled));
			Assert.Equal(2, shots);
			Assert.Equal(2, Saved);
		}

		[Fact]
		public void MergesTwoShotsSideBySide()
		{
			Page(new Rectangle(100, 80, 440, 320), 40);
			Assert.True(Run(
				form =>
				{
					Field<CheckBox>(form, "CheckBox图像合并").Checked = true;
					Field<CheckBox>(form, "CheckBoxTwo").Checked = true;
					Field<CheckBox>(form, "CheckBox水平").Checked = true;
					// F12 takes the first shot of the pair, and the join window's Label1 then
					// reads 1.
					F12(form);
					return true;
				},
				form =>
				{
					bool first = Field<Label>(Application.OpenForms.OfType<global::Scan.ImagesJoin>().Single(), "Label1").Text == "1";
					if (first)
					{
						Page(new Rectangle(100, 80, 440, 320), 340);
					}
					return first;
				},
				form =>
				{
					// F12 is pressed again only once the camera frame shows the moved block, so
					// the second shot holds the new page.
					if (Shows(form, 470, 240))
					{
						F12(form);
					}
					return Shows(form, 470, 240);
				},
				form => File.Exists(Path.Combine(saved, "页_0001.bmp"))));
			Assert.Equal(1, Saved);
			using (Bitmap merged = Load("页_0001.bmp"))
			{
				// The horizontal merge puts the two 640 x 480 shots side by side: the left half
				// has its block at 170 and the right half at 640 + 470.
				Assert.Equal(new Size(1280, 480), merged.Size);
				Assert.Equal(Color.Navy.ToArgb(), merged.GetPixel(170, 240).ToArgb());
				Assert.Equal(Color.White.ToArgb(), merged.GetPixel(470, 240).ToArgb());
				Assert.Equal(Color.White.ToArgb(), merged.GetPixel(640 + 170, 240).ToArgb());
				Assert.Equal(Color.Navy.ToArgb(), merged.GetPixel(640 + 470, 240).ToArgb());
			}
		}

		[Fact]
		public void IdCardModePutsBothSidesOnOneImageWithTheGap()
		{
			Page(new Rectangle(170, 145, 300, 190), 20);
			// The ID-card working image next to the Scan assembly; its removal after Button继续
			// marks the card as released.
			string working = Path.Combine(Path.GetDirectoryName(typeof(global::Scan.Scan).Assembly.Location), "SFZ_out.jpg");
			bool blocked = false, released = false;
			float dpi = 0;
			Assert.True(Run(
				form =>
				{
					// The 2 in TextBoxDistance becomes the gap between the two sides.
					Field<TextBox>(form, "TextBoxDistance").Text = "2";
					Field<TabControl>(form, "TabControl1").SelectedIndex = 1;
					Field<CheckBox>(form, "CheckBox2").Checked = true;
					return true;
				},
				form =>
				{
					Press(0xFFC9);
					return true;
				},
				form =>
				{
					bool first = Field<PictureBox>(Application.OpenForms.OfType<global::Scan.IDCardFrm>().Single(), "PictureBox1").Image != null;
					if (first)
					{
						// For card (170, 145, 300, 190), bx 20 puts the block at frame x 190 to
						// 250 and bx 220 at 390 to 450, which covers the check at 420.
						Page(new Rectangle(170, 145, 300, 190), 220);
					}
					return first;
				},
				form =>
				{
					if (Shows(form, 420, 240))
					{
						Press(0xFF0D);
					}
					return Shows(form, 420, 240);
				},
				form =>
				{
					if (Saved == 1 && File.Exists(working))
					{
						F12(form);
						// While the ID-card window holds a finished card, F12 must not start
						// another grab.
						blocked = !Field<bool>(form, "isGetBmp");
						dpi = Field<float>(form, "v_dpi");
						Field<Button>(Application.OpenForms.OfType<global::Scan.IDCardFrm>().Single(), "Button继续").PerformClick();
						released = !File.Exists(working);
					}
					return Saved == 1 && File.Exists(working) == false;
				}));
			Assert.True(blocked);
			Assert.True(released);
			Assert.Equal(1, Saved);
			// The distance is read as centimetres at dpi / 2.54 pixels each; for example, 96 dpi
			// gives round(2 × 96 / 2.54) = round(75.59) = 76.
			int gap = (int)Math.Round(2 * dpi / 2.54);
			using (Bitmap card = Load("页_0001.bmp"))
			{
				// Each side is the 300 x 190 card cut from the frame, so the image is about 300
				// wide and 2 × 190 plus the gap tall, within a few pixels.
				Assert.InRange(card.Width, 296, 304);
				Assert.InRange(card.Height, 380 + gap - 6, 380 + gap + 6);
				// Relative to the card, the first side's block is at x 20 to 80 and the second
				// side's at 220 to 280, so x 50 and x 250 tell which side is on top.
				Assert.Equal(Color.Navy.ToArgb(), card.GetPixel(50, 95).ToArgb());
				Assert.Equal(Color.White.ToArgb(), card.GetPixel(250, 95).ToArgb());
				Assert.Equal(Color.White.ToArgb(), card.GetPixel(50, 190 + gap / 2).ToArgb());
				Assert.Equal(Color.White.ToArgb(), card.GetPixel(50, card.Height - 95).ToArgb());
				Assert.Equal(Color.Navy.ToArgb(), card.GetPixel(250, card.Height - 95).ToArgb());
			}
		}
	}
}
