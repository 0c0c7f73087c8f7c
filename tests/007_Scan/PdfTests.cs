using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Exceptions;
using Xunit;

namespace Tests.Scan
{
	/// <summary>Scan's PDF and TIFF output: single and multi-page PDFs, export of the list, encryption.</summary>
	[Collection("Scan")]
	public class PdfTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "scan-pdf-" + Guid.NewGuid().ToString("N"));
		private readonly string ini = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "WHOFFICESET.ini");

		public PdfTests()
		{
			Directory.CreateDirectory(Path.Combine(folder, "cam"));
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
			File.Delete(ini);
			Image(Path.Combine(folder, "cam", "page.bmp"), ImageFormat.Bmp, Color.White);
			Environment.SetEnvironmentVariable("CAMAPI_CAMERAS", Path.Combine(folder, "cam"));
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("CAMAPI_CAMERAS", null);
			Directory.Delete(folder, true);
			File.Delete(ini);
		}

		private static void Image(string path, ImageFormat format, Color color)
		{
			using (Bitmap page = new Bitmap(64, 48, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(page))
				{
					g.Clear(color);
				}
				page.Save(path, format);
			}
		}

		private static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		/// <summary>Starts the form, runs act once the camera is open and closes the form; a second timer answers the password dialog and closes message boxes meanwhile.</summary>
		private static void Run(global::Scan.Scan form, string password, Action act)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			Timer dialogs = new Timer { Interval = 100 }, job = new Timer { Interval = 100 };
			dialogs.Tick += (s, e) =>
			{
				foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
				{
					if (open is global::Scan.InputPassword)
					{
						open.Controls.OfType<TextBox>().First().Text = password;
						open.Controls.OfType<Button>().First().PerformClick();
					}
					else
					{
						open.Close();
					}
				}
			};
			job.Tick += (s, e) =>
			{
				if (Field<bool>(form, "isOpenMainCam") || DateTime.Now > end)
				{
					job.Stop();
					act();
					form.Close();
				}
			};
			dialogs.Start();
			job.Start();
			Application.Run(form);
			dialogs.Dispose();
			job.Dispose();
		}

		/// <summary>Puts the files in the list as ButtonLoad does, selects them and clicks the button.</summary>
		private static void Export(global::Scan.Scan form, string folder, string button, params string[] files)
		{
			Field<TextBox>(form, "_TextBox文件目录").Text = folder;
			Field<CheckBox>(form, "_CheckBox保留素材").Checked = true;
			ListView list = Field<ListView>(form, "ListView1");
			foreach (string file in files)
			{
				Field<ImageList>(form, "ImageList1").Images.Add(new Bitmap(file));
				ListViewItem item = list.Items.Add(Path.GetFileName(file), list.Items.Count);
				item.Name = file;
				item.Selected = true;
			}
			Field<Button>(form, button).PerformClick();
		}

		[Fact]
		public void ExportsTheSelectedImagesAsOnePdfAndOneTiff()
		{
			string out1 = Path.Combine(folder, "out");
			Directory.CreateDirectory(out1);
			string[] files = { Path.Combine(folder, "a.jpg"), Path.Combine(folder, "b.png"), Path.Combine(folder, "c.bmp") };
			Image(files[0], ImageFormat.Jpeg, Color.Red);
			Image(files[1], ImageFormat.Png, Color.Green);
			Image(files[2], ImageFormat.Bmp, Color.Blue);
			var form = new global::Scan.Scan();
			Run(form, null, () =>
			{
				Export(form, out1, "_ButtonPDF", files);
				Export(form, out1, "_ButtonTIF", files);
			});
			using (PdfDocument pdf = PdfDocument.Open(Directory.GetFiles(out1, "*.pdf").Single()))
			{
				Assert.Equal(3, pdf.NumberOfPages);
				Assert.All(pdf.GetPages(), page => Assert.Single(page.GetImages()));
			}
			using (Image tiff = System.Drawing.Image.FromFile(Directory.GetFiles(out1, "*.tiff").Single()))
			{
				Assert.Equal(3, tiff.GetFrameCount(FrameDimension.Page));
			}
		}

		[Fact]
		public void EncryptsThePdfWithTheAskedPassword()
		{
			string out1 = Path.Combine(folder, "out");
			Directory.CreateDirectory(out1);
			string file = Path.Combine(folder, "a.jpg");
			Image(file, ImageFormat.Jpeg, Color.Red);
			var form = new global::Scan.Scan();
			Run(form, "geheim", () =>
			{
				Field<CheckBox>(form, "_CheckBoxPDF加密").Checked = true;
				Export(form, out1, "_ButtonPDF", file);
			});
			string path = Directory.GetFiles(out1, "*.pdf").Single();
			Assert.ThrowsAny<PdfDocumentEncryptedException>(() => PdfDocument.Open(path));
			using (PdfDocument pdf = PdfDocument.Open(path, new ParsingOptions { Password = "geheim" }))
			{
				Assert.Single(pdf.GetPage(1).GetImages());
			}
		}
	}
}
