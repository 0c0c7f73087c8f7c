using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.Scan
{
	/// <summary>The main camera's photo and its options, each run through the form with a page as the camera's frame.</summary>
	[Collection("Scan")]
	public class PhotoTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "scan-photo-" + Guid.NewGuid().ToString("N"));
		private readonly string saved;
		private readonly string ini = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "WHOFFICESET.ini");

		public PhotoTests()
		{
			saved = Path.Combine(folder, "saved");
			Directory.CreateDirectory(saved);
			Directory.CreateDirectory(Path.Combine(folder, "cam"));
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("CAMAPI_CAMERAS", null);
			Directory.Delete(folder, true);
			File.Delete(ini);
		}

		private static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		private static T Control<T>(object o, string name)
		{
			return (T)(o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) ?? o.GetType().GetField("_" + name, BindingFlags.Instance | BindingFlags.NonPublic)).GetValue(o);
		}

		/// <summary>A 640 x 480 page for the camera, drawn by draw on a dark desk.</summary>
		private void Frame(Action<Graphics> draw)
		{
			using (Bitmap page = new Bitmap(640, 480, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(page))
				{
					g.Clear(Color.FromArgb(40, 40, 40));
					draw(g);
				}
				page.Save(Path.Combine(folder, "cam", "page.bmp"), ImageFormat.Bmp);
			}
		}

		/// <summary>
		/// Starts the form with the settings given (keys of [SET] in WHOFFICESET.ini, 640*480 frames, pictures
		/// saved in the test's folder); once the camera shows the page, each step runs in turn on a tick
		/// and returns whether it is done; then the form is closed. False when the steps weren't all done in 30 s.
		/// </summary>
		private bool Run(string settings, params Func<global::Scan.Scan, bool>[] steps)
		{
			File.WriteAllText(ini, "[SET]\nResolutionStr=640*480\nImgQuality=90\n" + settings + "\n");
			Environment.SetEnvironmentVariable("CAMAPI_CAMERAS", Path.Combine(folder, "cam"));
			var form = new global::Scan.Scan();
			int step = -1;
			DateTime end = DateTime.Now.AddSeconds(30);
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				if (step < 0 && (bool)Field(form, "isOpenMainCam") && ((byte[])Field(form, "mainBuf"))[640 * 480 * 3 - 1] != 0)
				{
					Control<TextBox>(form, "TextBox文件目录").Text = saved;
					step = 0;
				}
				else if (step >= 0 && step < steps.Length && steps[step](form))
				{
					step++;
				}
				if (step == steps.Length || DateTime.Now > end)
				{
					timer.Stop();
					foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
					{
						open.Close();
					}
					form.Close();
				}
			};
			timer.Start();
			Application.Run(form);
			timer.Dispose();
			return step == steps.Length;
		}

		/// <summary>A step that does act and then waits until file is saved.</summary>
		private Func<global::Scan.Scan, bool> Shot(Action<global::Scan.Scan> act, string file)
		{
			bool done = false;
			return form =>
			{
				if (!done)
				{
					act(form);
					done = true;
				}
				return File.Exists(Path.Combine(saved, file));
			};
		}

		private static void Key(global::Scan.Scan form, Keys key)
		{
			typeof(Form).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyEventArgs(key) });
		}

		private Bitmap Load(string file)
		{
			using (FileStream stream = File.OpenRead(Path.Combine(saved, file)))
			{
				return new Bitmap(stream);
			}
		}

		[Fact]
		public void SavesThePhotoAsTheSettingsSay()
		{
			Frame(g => g.FillRectangle(Brushes.Red, 0, 0, 320, 480));
			bool done = Run("NameType=1\nNameRule=页\nNameSuffix=0001\nFileIndex=1\nColorIndex=1\naddSound=1",
				Shot(form => Control<Button>(form, "Button主头拍照").PerformClick(), "页_0001.jpg"),
				Shot(form =>
				{
					Control<ComboBox>(form, "ComboBox颜色格式").SelectedIndex = 2;
					Control<ComboBox>(form, "ComboBox文件类型").SelectedIndex = 4;
					Key(form, Keys.F12);
				}, "页_0002.png"),
				form =>
				{
					Control<ComboBox>(form, "ComboBox颜色格式").SelectedIndex = 0;
					Control<ComboBox>(form, "ComboBox文件类型").SelectedIndex = 0;
					Control<RadioButton>(form, "RadioButton4").Checked = true;
					Control<Button>(form, "Button12").PerformClick();
					return true;
				},
				form =>
				{
					global::Scan.InputFileName input = Application.OpenForms.OfType<global::Scan.InputFileName>().FirstOrDefault(f => f.Visible);
					if (input != null)
					{
						Control<TextBox>(input, "TextBox1").Text = "合同";
						input.AcceptButton.PerformClick();
					}
					return File.Exists(Path.Combine(saved, "合同.bmp")) && Control<ListView>(form, "ListView1").Items.Count == 3;
				});
			Assert.True(done);
			using (Bitmap grey = Load("页_0001.jpg"))
			{
				Assert.Equal(ImageFormat.Jpeg, grey.RawFormat);
				Assert.Equal(new Size(640, 480), grey.Size);
				Color red = grey.GetPixel(100, 100);
				Assert.True(Math.Abs(red.R - red.G) < 8 && Math.Abs(red.R - 76) < 12, red.ToString());
			}
			using (Bitmap blackWhite = Load("页_0002.png"))
			{
				Assert.Equal(ImageFormat.Png, blackWhite.RawFormat);
				Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), blackWhite.GetPixel(100, 100).ToArgb());
				Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), blackWhite.GetPixel(500, 100).ToArgb());
			}
			using (Bitmap colour = Load("合同.bmp"))
			{
				Assert.Equal(ImageFormat.Bmp, colour.RawFormat);
				Assert.Equal(Color.Red.ToArgb(), colour.GetPixel(100, 100).ToArgb());
				Assert.Equal(Color.FromArgb(40, 40, 40).ToArgb(), colour.GetPixel(500, 100).ToArgb());
			}
		}
	}
}
