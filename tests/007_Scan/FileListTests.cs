using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Tests.Scan
{
	/// <summary>Scan's list of pictures, its printing and its settings, on files the tests make, with a camera folder.</summary>
	[Collection("Scan")]
	public class FileListTests : ScanFormTest
	{
		public FileListTests()
		{
			Picture("cam/page.bmp", Color.Gray);
		}

		public override void Dispose()
		{
			Registry.CurrentUser.DeleteSubKeyTree("ljbpathconfig", false);
			base.Dispose();
		}

		private string Picture(string name, Color color)
		{
			return Frame(g => g.Clear(color), 40, 30, Path.Combine(folder, name));
		}

		/// <summary>Starts the form, runs the job once its camera is open, then closes it.</summary>
		private void Run(Action<global::Scan.Scan> job)
		{
			Assert.True(Run(null, Shown, form =>
			{
				job(form);
				return true;
			}));
		}

		/// <summary>Does what a user would do in the modal dialog that opens next, once it is up (or closes it).</summary>
		private static void Later(Func<bool> done)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			DateTime end = DateTime.Now.AddSeconds(20);
			timer.Tick += (s, e) =>
			{
				if (DateTime.Now > end)
				{
					foreach (Form open in Application.OpenForms)
					{
						if (open.Modal)
						{
							open.Close();
						}
					}
				}
				if (DateTime.Now > end || done())
				{
					timer.Dispose();
				}
			};
			timer.Start();
		}

		private static void Click(object control)
		{
			Raise(control, "OnClick", EventArgs.Empty);
		}

		private static void Menu(global::Scan.Scan form, string item)
		{
			((ToolStripMenuItem)Field(form, item)).PerformClick();
		}

		/// <summary>Picks the files in the open dialog of ButtonLoad.</summary>
		private static void Load(global::Scan.Scan form, params string[] files)
		{
			var dialog = (OpenFileDialog)Field(form, "OpenFileDialog1");
			Later(() =>
			{
				((ComboBox)Field(dialog, "fileNameComboBox")).Text = "\"" + string.Join("\" \"", files) + "\"";
				((Button)Field(dialog, "openSaveButton")).PerformClick();
				return true;
			});
			Click(Field(form, "ButtonLoad"));
		}

		private static ListView List(global::Scan.Scan form)
		{
			return (ListView)Field(form, "ListView1");
		}

		private static Color Thumbnail(ListView list, int index)
		{
			return ((Bitmap)list.LargeImageList.Images[list.Items[index].ImageIndex]).GetPixel(50, 37);
		}

		[DllImport("libc")] private static extern int dup(int fd);
		[DllImport("libc")] private static extern int dup2(int fd, int fd2);
		[DllImport("libc")] private static extern int close(int fd);

		/// <summary>What the native stand-ins say on standard error while the action runs.</summary>
		private string Stderr(Action action)
		{
			string path = Path.Combine(folder, "stderr.txt");
			using (FileStream file = new FileStream(path, FileMode.Create))
			{
				int saved = dup(2);
				dup2((int)file.SafeFileHandle.DangerousGetHandle(), 2);
				try
				{
					action();
				}
				finally
				{
					dup2(saved, 2);
					close(saved);
				}
			}
			return File.ReadAllText(path);
		}

		[Fact]
		public void LoadsPicturesIntoTheList()
		{
			string a = Picture("a.jpg", Color.Red), b = Picture("b.png", Color.Blue), text = Path.Combine(folder, "notes.txt");
			File.WriteAllText(text, "not a picture");
			Run(form =>
			{
				Load(form, a, b, text);
				ListView list = List(form);
				Assert.Equal(new[] { "a.jpg", "b.png" }, new[] { list.Items[0].Text, list.Items[1].Text });
				Assert.Equal(new[] { a, b }, new[] { list.Items[0].Name, list.Items[1].Name });
				Assert.Equal(2, list.Items.Count);
				Assert.Equal(Color.Blue.ToArgb(), Thumbnail(list, 1).ToArgb());
			});
		}

		[Fact]
		public void SelectsAll()
		{
			Run(form =>
			{
				Load(form, Picture("a.jpg", Color.Red), Picture("b.jpg", Color.Red));
				Menu(form, "ToolStripMenuItem全选");
				Assert.Equal(2, List(form).SelectedItems.Count);
			});
		}

		[Fact]
		public void DeletesTheSelectedPicturesAndTheirFiles()
		{
			string a = Picture("a.png", Color.Red), b = Picture("b.png", Color.Lime), c = Picture("c.png", Color.Blue);
			Run(form =>
			{
				Load(form, a, b, c);
				ListView list = List(form);
				list.Items[0].Selected = true;
				Menu(form, "删除ToolStripMenuItem");
				Assert.False(File.Exists(a));
				Assert.Equal(new[] { b, c }, new[] { list.Items[0].Name, list.Items[1].Name });
				Assert.Equal(Color.Lime.ToArgb(), Thumbnail(list, 0).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), Thumbnail(list, 1).ToArgb());
			});
			Assert.True(File.Exists(b) && File.Exists(c));
		}

		[Fact]
		public void ClearEmptiesTheListAndDeletesTheFiles()
		{
			string a = Picture("a.jpg", Color.Red), b = Picture("b.jpg", Color.Red), c = Picture("c.jpg", Color.Red);
			Run(form =>
			{
				Load(form, a, b, c);
				((TextBox)Field(form, "TextBox后缀")).Text = "0007";
				Menu(form, "清除ToolStripMenuItem");
				Assert.Equal(0, List(form).Items.Count);
				Assert.Equal("0001", ((TextBox)Field(form, "TextBox后缀")).Text);
			});
			Assert.False(File.Exists(a) || File.Exists(b) || File.Exists(c));
		}

		[Fact]
		public void OpensTheSelectedPictureWithTheShell()
		{
			string a = Picture("a.jpg", Color.Red);
			string said = null;
			Run(form =>
			{
				Load(form, a);
				List(form).Items[0].Selected = true;
				said = Stderr(() => Menu(form, "打开ToolStripMenuItem"));
			});
			Assert.Contains("ShellExecute (default verb) \"" + a + "\"", said);
		}

		[Fact]
		public void DoubleClickOpensThePicture()
		{
			string a = Picture("a.jpg", Color.Red);
			string said = null;
			Run(form =>
			{
				Load(form, a);
				ListView list = List(form);
				list.Items[0].Selected = true;
				said = Stderr(() => typeof(Control).GetMethod("OnDoubleClick", Members).Invoke(list, new object[] { EventArgs.Empty }));
			});
			Assert.Contains("ShellExecute open \"" + a + "\"", said);
		}

		[Fact]
		public void CopiesThePathToTheClipboard()
		{
			string a = Picture("a.jpg", Color.Red);
			Run(form =>
			{
				Load(form, a);
				List(form).Items[0].Selected = true;
				Menu(form, "复制ToolStripMenuItem");
				Assert.Equal(new[] { a }, (string[])Clipboard.GetDataObject().GetData("FileNameW"));
			});
		}

		[Fact]
		public void RenamesInPlaceAndRefusesBadNames()
		{
			string a = Picture("a.jpg", Color.Red), b = Picture("b.jpg", Color.Red);
			Run(form =>
			{
				Load(form, a, b);
				ListView list = List(form);
				Menu(form, "ToolStripMenuItem全选");
				Menu(form, "重命名ToolStripMenuItem");
				MethodInfo edited = typeof(ListView).GetMethod("OnAfterLabelEdit", Members);
				edited.Invoke(list, new object[] { new LabelEditEventArgs(0, "x?.jpg") });
				list.Items[0].Text = "x?.jpg";
				typeof(Control).GetMethod("OnMouseMove", Members).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0) });
				Assert.Equal("a.jpg", list.Items[0].Text);
				Menu(form, "重命名ToolStripMenuItem");
				edited.Invoke(list, new object[] { new LabelEditEventArgs(0, "c.jpg") });
				Assert.Equal(Path.Combine(folder, "c.jpg"), list.Items[0].Name);
			});
			Assert.False(File.Exists(a));
			Assert.True(File.Exists(Path.Combine(folder, "c.jpg")) && File.Exists(b));
			Assert.False(File.Exists(Path.Combine(folder, "x?.jpg")));
		}

		[Fact]
		public void ShowsTheFileProperties()
		{
			string a = Picture("a.jpg", Color.Red);
			string said = null;
			Run(form =>
			{
				Load(form, a);
				List(form).Items[0].Selected = true;
				said = Stderr(() => Menu(form, "属性ToolStripMenuItem"));
			});
			Assert.Contains("ShellExecuteEx properties \"" + a + "\": " + new FileInfo(a).Length + " bytes", said);
		}

		/// <summary>Print and preview need a printer: a CUPS server of the test's own with a queue that throws the
		/// jobs away; the pages are seen through a PreviewPrintController. libcups keeps its server per thread, so
		/// the form runs on a thread of its own.</summary>
		[Fact]
		public void PrintsAndPreviewsTheSelectedPictures()
		{
			string cups = Path.Combine(folder, "cups");
			Directory.CreateDirectory(Path.Combine(cups, "ppd"));
			File.WriteAllText(Path.Combine(cups, "cups-files.conf"), "ServerRoot " + cups + "\nRequestRoot " + cups + "\nTempDir " + cups +
				"\nCacheDir " + cups + "\nStateDir " + cups + "\nErrorLog " + cups + "/error_log\nFileDevice Yes\n");
			File.WriteAllText(Path.Combine(cups, "cupsd.conf"), "Listen " + cups + "/socket\nBrowsing No\n");
			File.WriteAllText(Path.Combine(cups, "printers.conf"), "<DefaultPrinter Test>\nDeviceURI file:///dev/null\nState Idle\nAccepting Yes\n</DefaultPrinter>\n");
			File.WriteAllText(Path.Combine(cups, "ppd/Test.ppd"), "*PPD-Adobe: \"4.3\"\n*FormatVersion: \"4.3\"\n*FileVersion: \"1.0\"\n*LanguageVersion: English\n" +
				"*LanguageEncoding: ISOLatin1\n*PCFileName: \"TEST.PPD\"\n*Manufacturer: \"Test\"\n*Product: \"(Test)\"\n*ModelName: \"Test\"\n" +
				"*ShortNickName: \"Test\"\n*NickName: \"Test\"\n*PSVersion: \"(3010.000) 0\"\n*OpenUI *PageSize: PickOne\n*DefaultPageSize: A4\n" +
				"*PageSize A4/A4: \"<</PageSize[595 842]>>setpagedevice\"\n*CloseUI: *PageSize\n*DefaultImageableArea: A4\n" +
				"*ImageableArea A4/A4: \"18 36 577 806\"\n*DefaultPaperDimension: A4\n*PaperDimension A4/A4: \"595 842\"\n");
			Process cupsd = Process.Start(new ProcessStartInfo("/usr/sbin/cupsd", "-f -c " + cups + "/cupsd.conf -s " + cups + "/cups-files.conf") { UseShellExecute = false });
			Environment.SetEnvironmentVariable("CUPS_SERVER", cups + "/socket");
			string a = Picture("a.png", Color.Red);
			int previewRed = 0, printRed = 0;
			try
			{
				for (int i = 0; i < 50 && !File.Exists(cups + "/socket"); i++)
				{
					Thread.Sleep(100);
				}
				ownThread = true;
				Run(form =>
				{
					Load(form, a);
					List(form).Items[0].Selected = true;
					var preview = (PrintPreviewDialog)Field(form, "PrintPreviewDialog1");
					Later(() =>
					{
						var pages = (PreviewPageInfo[])Field(preview.PrintPreviewControl, "page_infos");
						if (pages != null && pages.Length > 0)
						{
							previewRed = Red(pages[0].Image);
							preview.Close();
						}
						return pages != null;
					});
					Menu(form, "ToolStripMenuItem2");
					var printed = new PreviewPrintController();
					((PrintDocument)Field(form, "PrintDocument1")).PrintController = printed;
					Later(() =>
					{
						((Button)Field(Field(form, "PrintDialog1"), "accept_button")).PerformClick();
						return true;
					});
					Menu(form, "ToolStripMenuItem1");
					printRed = Red(printed.GetPreviewPageInfo()[0].Image);
				});
			}
			finally
			{
				Environment.SetEnvironmentVariable("CUPS_SERVER", null);
				cupsd.Kill();
				cupsd.WaitForExit();
				// Mono keeps the printers it found for the whole process: this one is gone now.
				Type printers = typeof(PrinterSettings).Assembly.GetType("System.Drawing.Printing.PrintingServicesUnix");
				((System.Collections.Hashtable)printers.GetField("installed_printers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
				printers.GetField("default_printer", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "");
			}
			Assert.True(printRed > 0);
			Assert.Equal(printRed, previewRed);
		}

		/// <summary>The red pixels of a page: the picture, printed at its own size (the 1:1 setting).</summary>
		private static int Red(Image page)
		{
			Bitmap bitmap = (Bitmap)page;
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			byte[] pixels = new byte[data.Stride * data.Height];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			bitmap.UnlockBits(data);
			int count = 0;
			for (int i = 0; i < pixels.Length; i += 4)
			{
				count += pixels[i + 2] > 200 && pixels[i + 1] < 60 && pixels[i] < 60 ? 1 : 0;
			}
			return count;
		}

		[Fact]
		public void KeepsTheSettingsForTheNextStart()
		{
			string pictures = Path.Combine(folder, "pictures");
			Directory.CreateDirectory(pictures);
			string[] boxes = { "CheckBoxSound", "CheckBoxPDF加密", "CheckBoxQR", "CheckBoxDir", "RadioButton8", "RadioButton1" };
			Run(form =>
			{
				foreach (string box in boxes)
				{
					Field(form, box).GetType().GetProperty("Checked").SetValue(Field(form, box), true, null);
				}
				((ComboBox)Field(form, "ComboBox文件类型")).SelectedIndex = 2;
				var browse = (FolderBrowserDialog)Field(form, "FolderBrowserDialog1");
				browse.SelectedPath = pictures;
				Later(() =>
				{
					((Button)Field(browse, "okButton")).PerformClick();
					return true;
				});
				Click(Field(form, "Button浏览"));
			});
			Assert.Equal(pictures, Registry.CurrentUser.OpenSubKey("ljbpathconfig").GetValue("savepath"));
			Run(form =>
			{
				foreach (string box in boxes)
				{
					Assert.True((bool)Field(form, box).GetType().GetProperty("Checked").GetValue(Field(form, box), null), box);
				}
				Assert.Equal(2, ((ComboBox)Field(form, "ComboBox文件类型")).SelectedIndex);
				Assert.Equal(pictures, ((TextBox)Field(form, "TextBox文件目录")).Text);
			});
		}
	}
}
