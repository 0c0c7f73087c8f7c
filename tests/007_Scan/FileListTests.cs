/*
 * Drives the Scan form through its list's menu items, load button and print controls by
 * reflection, then checks the list, the files on disk, the clipboard, the print output and the
 * registry. Each test goes through Run, which starts the form and hands it to a job once the
 * camera is open; the job closes the form by returning true. A call that opens a modal dialog is
 * preceded by Later, whose timer keeps firing while the dialog's own message loop runs and clicks
 * the dialog's controls. Stderr captures descriptor 2 around a menu action so that shell calls can
 * be checked by their text. Dispose removes the ljbpathconfig key so that settings saved by one
 * test don't carry into the next.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Tests.Scan
{
	/// <summary>Scan's list of pictures, its printing and its settings, on files the tests make, with a camera folder.</summary>
	[Collection("Scan")]
	public class FileListTests : ScanFormTest
	{
		/// <summary>
		/// Every test starts with a grey 40 x 30 picture at cam/page.bmp; the copy in
		/// PrintsAndPreviewsTheSelectedPictures prints this page.
		/// </summary>
		public FileListTests()
		{
			Picture("cam/page.bmp", Color.Gray);
		}

		public override void Dispose()
		{
			// The false argument lets this pass when no test wrote the key; without it, the path
			// and boxes saved by KeepsTheSettingsForTheNextStart would reach later tests.
			Registry.CurrentUser.DeleteSubKeyTree("ljbpathconfig", false);
			base.Dispose();
		}

		private string Picture(string name, Color color)
		{
			// Fills a 40 x 30 frame with one colour and writes it at name under folder; tests use
			// the returned path both to load the picture and to compare with an item's Name.
			return Frame(g => g.Clear(color), 40, 30, Path.Combine(folder, name));
		}

		/// <summary>Starts the form, runs the job once its camera is open, then closes it.</summary>
		private void Run(Action<global::Scan.Scan> job)
		{
			// Null settings and Shown are passed, and the lambda returns true so the form closes
			// right after the job; the assert fails if Run reports that its steps weren't done.
			Assert.True(Run(null, Shown, form =>
			{
				job(form);
				return true;
			}));
		}

		/// <summary>Does what a user would do in the modal dialog that opens next, once it is up (or closes it).</summary>
		private static void Later(Func<bool> done)
		{
			// The timer polls rather than acting at once because the caller's next call blocks in
			// a modal dialog; a Forms timer still ticks inside that dialog's message loop.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			// The 20 second limit closes any modal form still open, which ends a blocked
			// ShowDialog instead of hanging the test.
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
				// A done that returns false keeps the timer polling; Preview relies on this to
				// wait until the preview's pages exist.
				if (DateTime.Now > end || done())
				{
					timer.Dispose();
				}
			};
			timer.Start();
		}

		private static void Click(object control)
		{
			// The protected OnClick is raised directly, so the control reacts without a real mouse
			// click and without being visible.
			Raise(control, "OnClick", EventArgs.Empty);
		}

		private static void Menu(global::Scan.Scan form, string item)
		{
			((ToolStripMenuItem)Field(form, item)).PerformClick();
		}

		/// <summary>Picks the files in the open dialog of ButtonLoad.</summary>
		private static void Load(global::Scan.Scan form, params string[] files)
		{
			// The form's own dialog object is fetched so that Later reaches the same instance that
			// ButtonLoad shows.
			var dialog = (OpenFileDialog)Field(form, "OpenFileDialog1");
			// Each path is quoted and the paths are joined by spaces, as a user typing several
			// names would do, so a and b become "a" "b" in the file name box.
			Later(() =>
			{
				((ComboBox)Field(dialog, "fileNameComboBox")).Text = "\"" + string.Join("\" \"", files) + "\"";
				((Button)Field(dialog, "openSaveButton")).PerformClick();
				return true;
			});
			// ButtonLoad shows the dialog modally; Later fills it in and accepts it, and the list
			// is filled by the time this call returns.
			Click(Field(form, "ButtonLoad"));
		}

		private static ListView List(global::Scan.Scan form)
		{
			return (ListView)Field(form, "ListView1");
		}

		private static Color Thumbnail(ListView list, int index)
		{
			// The single pixel at 50, 37 is compared with the picture's fill colour, which checks
			// that each item still points at its own image after a load or a delete.
			return ((Bitmap)list.LargeImageList.Images[list.Items[index].ImageIndex]).GetPixel(50, 37);
		}

		/// <summary>
		/// Descriptor 2 is redirected through libc itself because native code writes to it
		/// directly, where Console.SetError would not catch the output.
		/// </summary>
		[DllImport("libc")] private static extern int dup(int fd);
		[DllImport("libc")] private static extern int dup2(int fd, int fd2);
		[DllImport("libc")] private static extern int close(int fd);

		/// <summary>What the native stand-ins say on standard error while the action runs.</summary>
		private string Stderr(Action action)
		{
			string path = Path.Combine(folder, "stderr.txt");
			using (FileStream file = new FileStream(path, FileMode.Create))
			{
				// A duplicate of the current descriptor 2 is kept so that it can be restored
				// afterwards.
				int saved = dup(2);
				// Points descriptor 2 at the open file, using the stream's handle value as the
				// descriptor number.
				dup2((int)file.SafeFileHandle.DangerousGetHandle(), 2);
				try
				{
					action();
				}
				finally
				{
					// The restore happens in finally, so a failing action still leaves standard
					// error where it was; closing saved frees the duplicate.
					dup2(saved, 2);
					close(saved);
				}
			}
			// The file is read only after the using block has closed the stream.
			return File.ReadAllText(path);
		}

		[Fact]
		public void LoadsPicturesIntoTheList()
		{
			// notes.txt is loaded along with the two pictures, yet only two items are expected, so
			// a file that isn't a picture must be left out.
			string a = Picture("a.jpg", Color.Red), b = Picture("b.png", Color.Blue), text = Path.Combine(folder, "notes.txt");
			File.WriteAllText(text, "not a picture");
			Run(form =>
			{
				Load(form, a, b, text);
				ListView list = List(form);
				// An item's Text is the bare file name, while its Name holds the full path that
				// the menu actions later act on.
				Assert.Equal(new[] { "a.jpg", "b.png" }, new[] { list.Items[0].Text, list.Items[1].Text });
				Assert.Equal(new[] { a, b }, new[] { list.Items[0].Name, list.Items[1].Name });
				Assert.Equal(2, list.Items.Count);
				// The second thumbnail must be blue, so images are added in the same order as the
				// files.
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
				// Only the first item is selected, so only a should leave the list and the disk.
				list.Items[0].Selected = true;
				Menu(form, "删除ToolStripMenuItem");
				Assert.False(File.Exists(a));
				Assert.Equal(new[] { b, c }, new[] { list.Items[0].Name, list.Items[1].Name });
				// After the removal, b must be at index 0 with a lime thumbnail and c at index 1
				// with a blue one, so images shifted along with their items.
				Assert.Equal(Color.Lime.ToArgb(), Thumbnail(list, 0).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), Thumbnail(list, 1).ToArgb());
			});
			// This is checked after the form has closed, to show that deleting touched only the
			// selected file.
			Assert.True(File.Exists(b) && File.Exists(c));
		}

		[Fact]
		public void ClearEmptiesTheListAndDeletesThePhotosButNotTheLoadedFiles()
		{
			string a = Picture("a.jpg", Color.Red), b = Picture("b.jpg", Color.Red);
			// These settings make the photo from Button主头拍照 be named 页_0001.jpg in saved, and the
			// Shot step runs before the job, so a photo exists when the list is cleared.
			Assert.True(Run("NameType=1\nNameRule=页\nNameSuffix=0001\nFileIndex=1", Shot(form => ((Button)Field(form, "Button主头拍照")).PerformClick(), "页_0001.jpg"), form =>
			{
				Load(form, a, b);
				((TextBox)Field(form, "TextBox后缀")).Text = "0007";
				// TextBox后缀 is changed to 0007 first, which shows that clearing resets it to the
				// NameSuffix setting of 0001.
				Menu(form, "清除ToolStripMenuItem");
				Assert.Equal(0, List(form).Items.Count);
				Assert.Equal("0001", ((TextBox)Field(form, "TextBox后缀")).Text);
				return true;
			}));
			// The photo that the form took is gone after clearing, while a and b, which were only
			// loaded, remain.
			Assert.False(File.Exists(Path.Combine(saved, "页_0001.jpg")));
			Assert.True(File.Exists(a) && File.Exists(b));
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
			// The shell call's text appears on standard error; this menu item uses the default
			// verb, while a double click asks for open.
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
				// OnDoubleClick is protected on Control, so it is invoked by reflection with
				// Members on the list itself.
				said = Stderr(() => typeof(Control).GetMethod("OnDoubleClick", Members).Invoke(list, new object[] { EventArgs.Empty }));
			});
			Assert.Contains("ShellExecute open \"" + a + "\"", said);
		}

		[Fact]
		public void CopiesThePathsToTheClipboard()
		{
			string a = Picture("a.jpg", Color.Red), b = Picture("b.jpg", Color.Red), c = Picture("c.jpg", Color.Red);
			Run(form =>
			{
				Load(form, a, b, c);
				List(form).Items[0].Selected = true;
				Menu(form, "复制ToolStripMenuItem");
				// Each copy puts every selected path on the clipboard: once item 2 is also
				// selected, both a and c are there.
				Assert.Equal(new[] { a }, (string[])Clipboard.GetDataObject().GetData("FileNameW"));
				List(form).Items[2].Selected = true;
				Menu(form, "复制ToolStripMenuItem");
				Assert.Equal(new[] { a, c }, (string[])Clipboard.GetDataObject().GetData("FileNameW"));
				// The same paths are expected under DataFormats.FileDrop as well as FileNameW.
				Assert.Equal(new[] { a, c }, (string[])Clipboard.GetDataObject().GetData(DataFormats.FileDrop));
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
				// With both items selected, the rename menu item begins label editing; each edit
				// below is fed in by calling OnAfterLabelEdit for item 0.
				Menu(form, "重命名ToolStripMenuItem");
				MethodInfo edited = typeof(ListView).GetMethod("OnAfterLabelEdit", Members);
				// x?.jpg holds a character that a file name can't; the text is then put into the
				// item the way the edit would, and a mouse move over the list must bring back
				// a.jpg.
				edited.Invoke(list, new object[] { new LabelEditEventArgs(0, "x?.jpg") });
				list.Items[0].Text = "x?.jpg";
				typeof(Control).GetMethod("OnMouseMove", Members).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0) });
				Assert.Equal("a.jpg", list.Items[0].Text);
				Menu(form, "重命名ToolStripMenuItem");
				// A name with a double quote is refused as well, so the item's Name still points
				// at a.
				edited.Invoke(list, new object[] { new LabelEditEventArgs(0, "x\".jpg") });
				typeof(Control).GetMethod("OnMouseMove", Members).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0) });
				Assert.Equal(a, list.Items[0].Name);
				Menu(form, "重命名ToolStripMenuItem");
				// A valid name renames the file on disk, and the item's Name becomes the new full
				// path.
				edited.Invoke(list, new object[] { new LabelEditEventArgs(0, "c.jpg") });
				Assert.Equal(Path.Combine(folder, "c.jpg"), list.Items[0].Name);
			});
			// After the form closes, a is gone, c.jpg and b exist, and neither refused name was
			// written.
			Assert.False(File.Exists(a));
			Assert.True(File.Exists(Path.Combine(folder, "c.jpg")) && File.Exists(b));
			Assert.False(File.Exists(Path.Combine(folder, "x?.jpg")) || File.Exists(Path.Combine(folder, "x\".jpg")));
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
			// The expected text is built from FileInfo, so the properties call must report the
			// path together with the file's length in bytes.
			Assert.Contains("ShellExecuteEx properties \"" + a + "\": " + new FileInfo(a).Length + " bytes", said);
		}

		/// <summary>Print (打印, the 1:1 setting), preview, print again fitted (缩放) and preview, as the user does,
		/// through the document's own controller: both prints reach the test's CUPS queue, and the previews show the
		/// picture, turned a quarter, in the middle of the A4 page. A copy (复印) of the grey camera page after them
		/// prints that page alone, seen through a PreviewPrintController.</summary>
		[Fact]
		public void PrintsAndPreviewsTheSelectedPictures()
		{
			string a = Picture("a.bmp", Color.Red);
			// copy stays null until the copy's EndPrint handler sets it; the second step of Run
			// waits on that.
			Rectangle preview = Rectangle.Empty, fitted = Rectangle.Empty;
			Rectangle? copy = null;
			string[] jobs = null;
			// Printer wraps the whole run, so the job files in the cups folder are read before it
			// returns.
			Printer(() =>
			{
				Assert.True(Run(null, Shown, form =>
				{
					Load(form, a);
					List(form).Items[0].Selected = true;
					// The first print and preview use the form's initial setting; the second pair
					// comes after RadioButton缩放 is checked.
					Print(form);
					preview = Preview(form);
					((RadioButton)Field(form, "RadioButton缩放")).Checked = true;
					Print(form);
					fitted = Preview(form);
					var document = (PrintDocument)Field(form, "PrintDocument1");
					var printed = new PreviewPrintController();
					// The handlers are added only after the two menu prints, so they see just the
					// copy; EndPrint records where its first preview page shows red.
					document.BeginPrint += (sender, e) => document.PrintController = printed;
					document.EndPrint += (sender, e) => copy = Red(printed.GetPreviewPageInfo()[0].Image);
					((TextBox)Field(form, "TextBox文件目录")).Text = saved;
					Click(Field(form, "Button打印"));
					return true;
				}, form => copy != null));
				// Two job files are expected, one for each menu print.
				jobs = Directory.GetFiles(Path.Combine(folder, "cups"), "d*-001");
			});
			Assert.Equal(2, jobs.Length);
			// The 40 x 30 picture shows turned a quarter: fitted it is 30 x 40, while at the first
			// setting it is slightly larger, 31 x 42.
			Assert.Equal(new Rectangle(398, 564, 31, 42), preview);
			Assert.Equal(new Rectangle(398, 564, 30, 40), fitted);
			// No red on the copy's page, since the copy prints only the grey camera page.
			Assert.Equal(Rectangle.Empty, copy);
		}

		/// <summary>Prints the selected pictures: 打印, OK in the print dialog.</summary>
		private static void Print(global::Scan.Scan form)
		{
			// accept_button is the print dialog's OK button; ToolStripMenuItem1 then opens that
			// dialog modally.
			Later(() =>
			{
				((Button)Field(Field(form, "PrintDialog1"), "accept_button")).PerformClick();
				return true;
			});
			Menu(form, "ToolStripMenuItem1");
		}

		/// <summary>Previews the selected pictures (打印预览); where the page shows red.</summary>
		private static Rectangle Preview(global::Scan.Scan form)
		{
			Rectangle red = Rectangle.Empty;
			var dialog = (PrintPreviewDialog)Field(form, "PrintPreviewDialog1");
			Later(() =>
			{
				// page_infos stays null until the control has rendered, so the step returns false
				// and Later polls again; an empty array gives Rectangle.Empty.
				var pages = (PreviewPageInfo[])Field(dialog.PrintPreviewControl, "page_infos");
				if (pages != null)
				{
					red = pages.Length > 0 ? Red(pages[0].Image) : Rectangle.Empty;
					dialog.Close();
				}
				return pages != null;
			});
			Menu(form, "ToolStripMenuItem2");
			// red is returned after the modal dialog has been closed by the step, so it already
			// holds the result.
			return red;
		}

		[Fact]
		public void KeepsTheSettingsForTheNextStart()
		{
			string pictures = Path.Combine(folder, "pictures");
			Directory.CreateDirectory(pictures);
			// Every one of these has a Checked property, which is set and read by reflection so
			// that check boxes and radio buttons can share one loop.
			string[] boxes = { "CheckBoxSound", "CheckBoxPDF加密", "CheckBoxQR", "CheckBoxDir", "RadioButton8", "RadioButton1" };
			Run(form =>
			{
				foreach (string box in boxes)
				{
					Field(form, box).GetType().GetProperty("Checked").SetValue(Field(form, box), true, null);
				}
				((ComboBox)Field(form, "ComboBox文件类型")).SelectedIndex = 2;
				var browse = (FolderBrowserDialog)Field(form, "FolderBrowserDialog1");
				// SelectedPath is set before the dialog opens, and okButton accepts it unchanged.
				browse.SelectedPath = pictures;
				Later(() =>
				{
					((Button)Field(browse, "okButton")).PerformClick();
					return true;
				});
				Click(Field(form, "Button浏览"));
			});
			// The chosen folder must be in the registry under ljbpathconfig as savepath once the
			// form has closed.
			Assert.Equal(pictures, Registry.CurrentUser.OpenSubKey("ljbpathconfig").GetValue("savepath"));
			// A second start must restore every box, the file type index and the folder.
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
