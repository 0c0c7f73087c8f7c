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
		private readonly string output;
		private readonly string ini = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "WHOFFICESET.ini");

		public PdfTests()
		{
			Directory.CreateDirectory(Path.Combine(folder, "cam"));
			output = Path.Combine(folder, "out");
			Directory.CreateDirectory(output);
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

		/// <summary>
		/// Starts the form (640*480 frames, pictures in out, settings given as [SET] keys); once the camera
		/// shows the page, each step runs on a tick until it says it is done; then the form is closed.
		/// A second timer answers the password dialog with password and closes message boxes meanwhile.
		/// </summary>
		private void Run(string settings, string password, params Func<global::Scan.Scan, bool>[] steps)
		{
			File.WriteAllText(ini, "[SET]\nResolutionStr=640*480\nNameType=1\nNameRule=页\nNameSuffix=0001\n" + settings + "\n");
			var form = new global::Scan.Scan();
			DateTime end = DateTime.Now.AddSeconds(30);
			int step = -1;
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
				if (step < 0 && Field<bool>(form, "isOpenMainCam") && Field<byte[]>(form, "mainBuf")[0] != 0)
				{
					Field<TextBox>(form, "_TextBox文件目录").Text = output;
					step = 0;
				}
				else if (step >= 0 && step < steps.Length && steps[step](form))
				{
					step++;
				}
				if (step == steps.Length || DateTime.Now > end)
				{
					job.Stop();
					form.Close();
				}
			};
			dialogs.Start();
			job.Start();
			Application.Run(form);
			dialogs.Dispose();
			job.Dispose();
			Assert.Equal(steps.Length, step);
		}

		/// <summary>Puts the files in the list as ButtonLoad does, selects them and clicks the button.</summary>
		private static bool Export(global::Scan.Scan form, string button, params string[] files)
		{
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
			return true;
		}

		/// <summary>Clicks 拍照 once, then waits until the file is in the output folder.</summary>
		private Func<global::Scan.Scan, bool> Shot(string file)
		{
			bool clicked = false;
			return form =>
			{
				if (!clicked)
				{
					clicked = true;
					Field<Button>(form, "Button主头拍照").PerformClick();
				}
				return File.Exists(Path.Combine(output, file));
			};
		}

		[Fact]
		public void SavesEachPhotoAsAOnePagePdf()
		{
			Run("FileIndex=3", null, Shot("页_0001.pdf"), Shot("页_0002.pdf"));
			using (PdfDocument pdf = PdfDocument.Open(Path.Combine(output, "页_0002.pdf")))
			{
				Assert.Equal(1, pdf.NumberOfPages);
				Assert.Equal(640, pdf.GetPage(1).GetImages().Single().WidthInSamples);
			}
		}

		[Fact]
		public void AddsAPageToOnePdfForEachShotAndKeepsTheSingleFilesWhenAsked()
		{
			string label = null;
			Run("FileIndex=1", null,
				form =>
				{
					Field<CheckBox>(form, "_CheckBox保留素材").Checked = true;
					Field<CheckBox>(form, "_CheckBox多页PDF").Checked = true;
					return true;
				},
				Shot("页_0001.jpg"), Shot("页_0002.jpg"),
				form =>
				{
					label = Field<Label>(form, "_Label12").Text;
					Field<CheckBox>(form, "_CheckBox多页PDF").Checked = false;
					return true;
				});
			Assert.Equal("页数: 2", label);
			using (PdfDocument pdf = PdfDocument.Open(Path.Combine(output, "页_0001.pdf")))
			{
				Assert.Equal(2, pdf.NumberOfPages);
				Assert.All(pdf.GetPages(), page => Assert.Single(page.GetImages()));
			}
		}

		[Fact]
		public void ExportsTheSelectedImagesAsOnePdfAndOneTiff()
		{
			string[] files = { Path.Combine(folder, "a.jpg"), Path.Combine(folder, "b.png"), Path.Combine(folder, "c.bmp") };
			Image(files[0], ImageFormat.Jpeg, Color.Red);
			Image(files[1], ImageFormat.Png, Color.Green);
			Image(files[2], ImageFormat.Bmp, Color.Blue);
			Run("", null, form => Export(form, "_ButtonPDF", files), form => Export(form, "_ButtonTIF", files));
			using (PdfDocument pdf = PdfDocument.Open(Directory.GetFiles(output, "*.pdf").Single()))
			{
				Assert.Equal(3, pdf.NumberOfPages);
				Assert.All(pdf.GetPages(), page => Assert.Single(page.GetImages()));
			}
			using (Image tiff = System.Drawing.Image.FromFile(Directory.GetFiles(output, "*.tiff").Single()))
			{
				Assert.Equal(3, tiff.GetFrameCount(FrameDimension.Page));
			}
		}

		[Fact]
		public void EncryptsThePdfWithTheAskedPassword()
		{
			string file = Path.Combine(folder, "a.jpg");
			Image(file, ImageFormat.Jpeg, Color.Red);
			Run("", "geheim", form => Field<CheckBox>(form, "_CheckBoxPDF加密").Checked = true, form => Export(form, "_ButtonPDF", file));
			string path = Directory.GetFiles(output, "*.pdf").Single();
			Assert.ThrowsAny<PdfDocumentEncryptedException>(() => PdfDocument.Open(path));
			using (PdfDocument pdf = PdfDocument.Open(path, new ParsingOptions { Password = "geheim" }))
			{
				Assert.Single(pdf.GetPage(1).GetImages());
			}
		}
	}
}
