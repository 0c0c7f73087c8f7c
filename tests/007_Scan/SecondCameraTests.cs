using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using ScanForm = global::Scan.Scan;

namespace Tests.Scan
{
	/// <summary>Scan's second camera, the main camera's settings, focus and the output settings.</summary>
	[Collection("Scan")]
	public class SecondCameraTests : ScanFormTest
	{
		public SecondCameraTests()
		{
			// Each test starts from a fresh settings file asking for 1280 x 960.
			File.WriteAllText(ini, "[SET]\nResolutionStr=1280*960\n");
			// camera 0 (main): a light page on a dark ground; camera 1 (second): one colour
			Environment.SetEnvironmentVariable("CAMAPI_CAMERAS", Camera("main", Color.FromArgb(90, 60, 30), true) + ":" + Camera("second", Color.FromArgb(200, 30, 90), false));
			// Property 6 is set back to 100 because the camera keeps its values between tests, and
			// the focus test waits for it to become 512.
			ScanForm.CAM_CtlSetA(6, 100, 0);
		}

		private string Camera(string name, Color ground, bool page)
		{
			Frame(g =>
			{
				g.Clear(ground);
				if (page)
				{
					// The page sits in the middle of the 64 x 48 frame, so the first pixel always
					// shows the ground.
					g.FillRectangle(Brushes.White, 16, 12, 32, 24);
				}
			}, 64, 48, Path.Combine(folder, name, "frame.bmp"));
			// The list names each camera's folder, joined by colons, with camera 0 first.
			return Path.Combine(folder, name);
		}

		private static void Call(ScanForm form, string handler) => form.GetType().GetMethod(handler, Members).Invoke(form, new object[] { null, EventArgs.Empty });

		private static object Config(ScanForm form, string name)
		{
			object config = Field(form, "Config");
			return config.GetType().GetField(name).GetValue(config);
		}

		private static int[] Property(bool control, int prop)
		{
			int min = 0, max = 0, step = 0, def = 0, val = 0, flags = 0;
			if (control)
			{
				ScanForm.CAM_CtlGetA(prop, ref min, ref max, ref step, ref def, ref val, ref flags);
			}
			else
			{
				ScanForm.CAM_ProGetA(prop, ref min, ref max, ref step, ref def, ref val, ref flags);
			}
			// Only the value and the flags are returned. The exposure test reads flags 0 as manual
			// and 1 as automatic.
			return new[] { val, flags };
		}

		/// <summary>Whether the main camera's frame is there; the photos go into the test's folder.</summary>
		private bool MainFrameShown(ScanForm form)
		{
			byte[] frame = (byte[])Field(form, "mainBuf");
			Field<TextBox>(form, "TextBox文件目录").Text = saved;
			// The buffer starts with blue, green, red, so 30 and 90 are the main ground's blue and
			// red.
			return (bool)Field(form, "isOpenMainCam") && frame != null && frame[0] == 30 && frame[2] == 90;
		}

		/// <summary>The photo saved in the test's folder (null until there is one), with the number of its pixels of the second camera's colour.</summary>
		private Bitmap Photo(out int second)
		{
			second = 0;
			string[] files = Directory.GetFiles(saved);
			if (files.Length == 0)
			{
				return null;
			}
			Bitmap photo;
			using (FileStream stream = File.OpenRead(files[0]))
			{
				photo = new Bitmap(stream);
			}
			// Every fourth pixel is sampled both ways and each hit counts 16, so a 640 x 480 photo
			// all of that colour gives exactly 640 * 480.
			for (int y = 0; y < photo.Height; y += 4)
			{
				for (int x = 0; x < photo.Width; x += 4)
				{
					second += photo.GetPixel(x, y).ToArgb() == Color.FromArgb(200, 30, 90).ToArgb() ? 16 : 0;
				}
			}
			// The file is deleted so the next call finds only the next photo.
			File.Delete(files[0]);
			return photo;
		}

		[Fact]
		public void SecondCameraShowsTakesPhotosAndJoinsTheMainPhoto()
		{
			Bitmap own = null, joined = null;
			int second = 0, inJoined = 0;
			// Assignment steps yield the value they set, so they pass as soon as they set it.
			Assert.True(Run(null,
				form => MainFrameShown(form),
				form =>
				{
					// a null frame before any other: nothing to draw
					form.GetType().GetMethod("副头处理", Members).Invoke(form, new object[] { IntPtr.Zero, 0 });
					return true;
				},
				form => (Field<CheckBox>(form, "CheckBox打开副摄像头").Checked = true),
				form => Field(form, "S_bm") is Bitmap shown && shown.Width == 640 && shown.GetPixel(5, 5).ToArgb() == Color.FromArgb(200, 30, 90).ToArgb(),
				form => Field<Panel>(form, "Panel10").Visible,
				form =>
				{
					Call(form, "Button副头拍照_Click");
					return true;
				},
				form => (own = Photo(out second)) != null,
				form =>
				{
					Field<CheckBox>(form, "CheckBox与主画合并").Checked = true;
					Call(form, "MainPhotoHandler");
					return true;
				},
				form => (joined = Photo(out inJoined)) != null,
				form => (Field<ComboBox>(form, "ComboBox副头分辨率").SelectedIndex = 1) == 1,
				form => Field(form, "S_bm") is Bitmap bigger && bigger.Width == 1280,
				form => !(Field<CheckBox>(form, "CheckBox打开副摄像头").Checked = false),
				form => !(bool)Field(form, "isOpenSecCam") && (IntPtr)Field(form, "bufo2") == IntPtr.Zero));
			Assert.Equal(new Size(640, 480), own.Size);
			// Every sampled pixel of the second camera's own photo has its colour.
			Assert.Equal(640 * 480, second);
			// the main photo with the second camera's picture in it, where Panel10 lies
			Assert.Equal(new Size(1280, 960), joined.Size);
			// Some, but at most half, of the joined photo shows the second camera.
			Assert.InRange(inJoined, 1, 1280 * 960 / 2);
		}

		[Fact]
		public void MainCameraSettingsReachTheCamera()
		{
			// exposure 100: none was chosen yet; the camera starts at its minimum + 2
			File.AppendAllText(ini, "AutoExposure=False\nexposure=100\n");
			Assert.True(Run(null,
				form => MainFrameShown(form),
				form =>
				{
					Assert.Equal(-11, Config(form, "曝光值"));
					Field<TrackBar>(form, "TrackBar亮度").Value = 20;
					// Setting a TrackBar's Value raises no Scroll, so the handler is called
					// directly.
					Call(form, "TrackBar亮度_Scroll");
					Field<CheckBox>(form, "CheckBox自动曝光").Checked = false;
					Field<TrackBar>(form, "TrackBar曝光").Value = -9;
					Call(form, "TrackBar曝光_Scroll");
					// The next step waits for the ground's blue byte, 30, to become 50 with the
					// brightness of 20 added.
					return true;
				},
				form => ((byte[])Field(form, "mainBuf"))[0] == 50,
				form =>
				{
					Assert.Equal(new[] { 20, 0 }, Property(false, 0));
					Assert.Equal(new[] { -9, 0 }, Property(true, 4));
					Assert.Equal(20, Config(form, "亮度值"));
					Assert.Equal(-9, Config(form, "曝光值"));
					Field<CheckBox>(form, "CheckBox自动曝光").Checked = true;
					// Ticking automatic exposure sets the property's flags to 1.
					Assert.Equal(1, Property(true, 4)[1]);
					Call(form, "Button默认_Click");
					Assert.Equal(0, Property(false, 0)[0]);
					ComboBox resolution = Field<ComboBox>(form, "ComboBox主头分辨率");
					resolution.SelectedIndex = resolution.Items.IndexOf("640*480");
					return true;
				},
				form => MainFrameShown(form) && (int)Field(form, "ImgWidth") == 640 && ((byte[])Field(form, "mainBuf")).Length == 640 * 480 * 3 + 1));
			Assert.Equal("640*480", Config(form, "ResolutionStr"));
		}

		[Fact]
		public void SavedBrightnessAndManualExposureStayWhenTheCameraOpens()
		{
			File.AppendAllText(ini, "brightness=30\nAutoExposure=False\nexposure=-5\n");
			Assert.True(Run(null,
				Shown,
				form =>
				{
					Assert.Equal(30, Config(form, "亮度值"));
					// The camera itself holds the saved brightness, not only Config.
					Assert.Equal(30, Property(false, 0)[0]);
					Assert.False(Field<CheckBox>(form, "CheckBox自动曝光").Checked);
					Assert.Equal(new[] { -5, 0 }, Property(true, 4));
					// the camera keeps its values for the next tests: back to its defaults
					Call(form, "Button默认_Click");
					return true;
				}));
		}

		[Fact]
		public void OutputSettingsGoIntoConfigAndTheNextPhoto()
		{
			Assert.True(Run(null,
				form => MainFrameShown(form),
				form =>
				{
					Field<ComboBox>(form, "ComboBox文件类型").SelectedIndex = 1;
					Field<ComboBox>(form, "ComboBox颜色格式").SelectedIndex = 1;
					Field<TrackBar>(form, "TrackBar图像质量").Value = 10;
					Call(form, "TrackBar图像质量_Scroll");
					Call(form, "MainPhotoHandler");
					return true;
				},
				form => Directory.GetFiles(saved).Length > 0));
			Assert.Equal(1, Config(form, "文件格式Index"));
			Assert.Equal(1, Config(form, "颜色格式Index"));
			Assert.Equal(10, Config(form, "图像质量"));
			string jpeg = Directory.GetFiles(saved)[0];
			Assert.EndsWith(".jpg", jpeg);
			// quality 10 scales the quantisation table's first value (16 at quality 50) by five; its entries take 16 bits then
			byte[] bytes = File.ReadAllBytes(jpeg);
			int table = 0;
			// This looks for the quantisation table's marker, FF DB. If there is none, the index
			// runs past the end and the test fails.
			while (!(bytes[table] == 0xFF && bytes[table + 1] == 0xDB))
			{
				table++;
			}
			// Two length bytes and the precision and table byte follow the marker, so the first
			// entry is at offsets 5 and 6, high byte first.
			Assert.Equal(80, bytes[table + 5] * 256 + bytes[table + 6]);
			Bitmap photo = Photo(out _);
			Color grey = photo.GetPixel(2, 2);
			// Colour index 1 saves grey, so the three channels match.
			Assert.True(grey.R == grey.G && grey.G == grey.B, grey.ToString());
		}

		[Fact]
		public void FocusesOnTheButtonAndWhenAPageLiesStill()
		{
			Assert.True(Run(null,
				form => MainFrameShown(form),
				form =>
				{
					Call(form, "ToolStripButtonFocus_Click");
					// Setting the value back to 100 lets the next step see a second focus that the
					// button did not start.
					Assert.Equal(new[] { 512, 0 }, Property(true, 6));
					ScanForm.CAM_CtlSetA(6, 100, 0);
					return true;
				},
				form => Property(true, 6)[0] == 512));
		}
	}
}
