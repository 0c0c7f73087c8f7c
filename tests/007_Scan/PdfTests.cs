using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Exceptions;
using Xunit;

namespace Tests.Scan
{
	/// <summary>Scan's PDF and TIFF output: single and multi-page PDFs, export of the list, encryption.</summary>
	[Collection("Scan")]
	public class PdfTests : ScanFormTest
	{
		public PdfTests() : base("NameType=1\nNameRule=页\nNameSuffix=0001\n")
		{
			Image(Path.Combine(camera, "page.bmp"), Color.White);
		}

		private void Image(string path, Color color)
		{
			Frame(g => g.Clear(color), 64, 48, path);
		}

		/// <summary>
		/// Runs the form with the settings given (pictures in saved) and its steps; a second timer answers the password
		/// dialog with password and closes message boxes meanwhile. Returns whether the steps were all done.
		/// </summary>
		private bool Run(string settings, string password, params Func<global::Scan.Scan, bool>[] steps)
		{
			Timer dialogs = new Timer { Interval = 100 };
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
			dialogs.Start();
			try
			{
				return Run(settings, steps);
			}
			finally
			{
				dialogs.Dispose();
			}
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
			return Shot(form => Field<Button>(form, "Button主头拍照").PerformClick(), file);
		}

		[Fact]
		public void SavesEachPhotoAsAOnePagePdf()
		{
			Assert.True(Run("FileIndex=3", null, Shot("页_0001.pdf"), Shot("页_0002.pdf")));
			using (PdfDocument pdf = PdfDocument.Open(Path.Combine(saved, "页_0002.pdf")))
			{
				Assert.Equal(1, pdf.NumberOfPages);
				Assert.Equal(640, pdf.GetPage(1).GetImages().Single().WidthInSamples);
			}
		}

		[Fact]
		public void AddsAPageToOnePdfForEachShotAndKeepsTheSingleFilesWhenAsked()
		{
			string label = null;
			Assert.True(Run("FileIndex=1", null,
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
				}));
			Assert.Equal("页数: 2", label);
			using (PdfDocument pdf = PdfDocument.Open(Path.Combine(saved, "页_0001.pdf")))
			{
				Assert.Equal(2, pdf.NumberOfPages);
				Assert.All(pdf.GetPages(), page => Assert.Single(page.GetImages()));
			}
		}

		[Fact]
		public void ExportsTheSelectedImagesAsOnePdfAndOneTiff()
		{
			string[] files = { Path.Combine(folder, "a.jpg"), Path.Combine(folder, "b.png"), Path.Combine(folder, "c.bmp") };
			Image(files[0], Color.Red);
			Image(files[1], Color.Green);
			Image(files[2], Color.Blue);
			Assert.True(Run("", null, form => Export(form, "_ButtonPDF", files), form => Export(form, "_ButtonTIF", files)));
			using (PdfDocument pdf = PdfDocument.Open(Directory.GetFiles(saved, "*.pdf").Single()))
			{
				Assert.Equal(3, pdf.NumberOfPages);
				Assert.All(pdf.GetPages(), page => Assert.Single(page.GetImages()));
			}
			using (Image tiff = System.Drawing.Image.FromFile(Directory.GetFiles(saved, "*.tiff").Single()))
			{
				Assert.Equal(3, tiff.GetFrameCount(FrameDimension.Page));
			}
		}

		/// <summary>The photo's PDF (pdf_start) and exported JPEG pages (pdf_addPage) whose paths are a multiple of 8 gb2312 bytes.</summary>
		[Fact]
		public void TakesPathsOfAMultipleOfEightBytes()
		{
			Encoding gb2312 = Encoding.GetEncoding("gb2312");
			string dir = Path.Combine(folder, new string('d', 8 - gb2312.GetByteCount(folder + "//页_0001.pdf") % 8));
			string page = Path.Combine(dir, new string('p', 8 - gb2312.GetByteCount(dir + "/.jpg") % 8) + ".jpg");
			Image(page, Color.Red);
			Assert.True(Run("FileIndex=3", null,
				Shot(form =>
				{
					Field<TextBox>(form, "TextBox文件目录").Text = dir;
					Field<Button>(form, "Button主头拍照").PerformClick();
				}, Path.Combine(dir, "页_0001.pdf")),
				form => Export(form, "_ButtonPDF", page, page)));
			string[] pdfs = Directory.GetFiles(dir, "*.pdf");
			Assert.Equal(2, pdfs.Length);
			Assert.Equal(3, pdfs.Sum(path => { using (PdfDocument pdf = PdfDocument.Open(path)) { return pdf.NumberOfPages; } }));
		}

		/// <summary>A DPI box that holds no number stops the export at the first page it draws: the PDF of the pages before is still written.</summary>
		[Fact]
		public void EndsThePdfWhenAPageFails()
		{
			string[] files = { Path.Combine(folder, "a.jpg"), Path.Combine(folder, "b.png") };
			Image(files[0], Color.Red);
			Image(files[1], Color.Green);
			Assert.Throws<InvalidCastException>(() => Run("isDefaultDpi=0", null, form => (Field<TextBox>(form, "TextBoxDPIX").Text = "x") != null, form => Export(form, "_ButtonPDF", files)));
			using (PdfDocument pdf = PdfDocument.Open(Directory.GetFiles(saved, "*.pdf").Single()))
			{
				Assert.Equal(1, pdf.NumberOfPages);
			}
		}

		[Fact]
		public void EncryptsThePdfWithTheAskedPassword()
		{
			string file = Path.Combine(folder, "a.jpg");
			Image(file, Color.Red);
			Assert.True(Run("", "geheim", form => Field<CheckBox>(form, "_CheckBoxPDF加密").Checked = true, form => Export(form, "_ButtonPDF", file)));
			string path = Directory.GetFiles(saved, "*.pdf").Single();
			Assert.ThrowsAny<PdfDocumentEncryptedException>(() => PdfDocument.Open(path));
			using (PdfDocument pdf = PdfDocument.Open(path, new ParsingOptions { Password = "geheim" }))
			{
				Assert.Single(pdf.GetPage(1).GetImages());
			}
		}
	}
}
