using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.Scan
{
	/// <summary>Scan's view buttons and its crop, on a 640x480 frame of the camera stand-in.</summary>
	[Collection("Scan")]
	public class ViewTests : ScanFormTest
	{
		/// <summary>The frame's pixel (x, y) has red x / 4 and green y / 4.</summary>
		public ViewTests()
		{
			Frame(g =>
			{
				for (int y = 0; y < 120; y++)
				{
					for (int x = 0; x < 160; x++)
					{
						using (Brush brush = new SolidBrush(Color.FromArgb(x, y, 0)))
						{
							g.FillRectangle(brush, x * 4, y * 4, 4, 4);
						}
					}
				}
			});
			ownThread = true;
			seconds = 40;
		}

		private object Field(string name)
		{
			return Field(form, name);
		}

		private void Click(string button)
		{
			((ToolStripButton)Field(button)).PerformClick();
		}

		/// <summary>Runs the form on a thread of its own; once the camera shows frames, job runs on each tick until it says done, then the form is closed.</summary>
		private void Run(Func<bool> job)
		{
			Run("", form => (bool)Field("isOpenMainCam") && ((byte[])Field("mainBuf"))[640 * 3 * 5 + 1] == 1 && job());
		}

		[Fact]
		public void ButtonsAndWheelZoomTurnAndFillTheScreen()
		{
			bool done = false;
			Run(() =>
			{
				Panel panel = (Panel)Field("Panel11");
				Click("ToolStripButton适合大小");
				int fit = (int)Field("放大倍数");
				Assert.True(640 * fit / 100 <= panel.ClientSize.Width && 480 * fit / 100 <= panel.ClientSize.Height);
				Assert.True(640 * (fit + 2) / 100 > panel.ClientSize.Width || 480 * (fit + 2) / 100 > panel.ClientSize.Height);
				Click("ToolStripButton放大");
				Assert.True((int)Field("放大倍数") > fit);
				Click("ToolStripButton缩小1");
				Click("ToolStripButton缩小");
				Assert.True((int)Field("放大倍数") < fit);
				Raise(form, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
				Raise(form, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
				Assert.True((int)Field("放大倍数") > fit);
				Click("ToolStripButton实际像素");
				Assert.Equal(100, (int)Field("放大倍数"));
				// At actual pixels the panel's centre shows the frame's centre.
				Assert.InRange((int)Field("图片起始X"), 319 - panel.ClientSize.Width / 2, 321 - panel.ClientSize.Width / 2);
				Click("ToolStripButton左旋");
				Assert.Equal(3, (int)Field("RoateCount"));
				int turned = (int)Field("放大倍数");
				Assert.True(480 * turned / 100 <= panel.ClientSize.Width && 640 * turned / 100 <= panel.ClientSize.Height);
				Click("ToolStripButton右旋1");
				Click("ToolStripButton右旋");
				Assert.Equal(1, (int)Field("RoateCount"));
				Click("ToolStripButton左旋1");
				Assert.Equal(0, (int)Field("RoateCount"));
				Assert.Equal(fit, (int)Field("放大倍数"));
				Click("ToolStripButton全屏");
				Assert.Equal(Screen.PrimaryScreen.Bounds.Size, panel.Size);
				Assert.True(((System.Windows.Forms.Timer)Field("Timer1")).Enabled);
				Assert.True((int)Field("放大倍数") >= fit);
				Click("ToolStripButton退出全屏");
				Assert.False(((System.Windows.Forms.Timer)Field("Timer1")).Enabled);
				Assert.Equal(175, panel.Left);
				Assert.Equal(fit, (int)Field("放大倍数"));
				done = true;
				return true;
			});
			Assert.True(done);
		}

		[Fact]
		public void CropSavesTheRegionDrawnMovedAndResized()
		{
			int step = 0;
			// At actual pixels a frame pixel x is shown at x - 图片起始X.
			void Mouse(string method, int x, int y) => Raise((Panel)Field("Panel11"), method, new MouseEventArgs(MouseButtons.Left, 1, x - (int)Field("图片起始X"), y - (int)Field("图片起始Y"), 0));
			Run(() =>
			{
				if (step++ == 0)
				{
					((Control)typeof(global::Scan.Scan).GetProperty("TextBox文件目录", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form)).Text = saved;
					Click("ToolStripButton实际像素");
					Click("ToolStripButton裁剪");
					Mouse("OnMouseDown", 40, 40);
					Mouse("OnMouseMove", 120, 100);
					Mouse("OnMouseMove", 200, 160);
					Mouse("OnMouseUp", 200, 160);
					// Moved by 40, 20 from inside, then its bottom-right handle (at 240, 180) taken to 296, 216.
					Mouse("OnMouseDown", 100, 100);
					Mouse("OnMouseMove", 140, 120);
					Mouse("OnMouseUp", 140, 120);
					Mouse("OnMouseDown", 248, 188);
					Mouse("OnMouseMove", 296, 216);
					Mouse("OnMouseUp", 296, 216);
					Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Enter));
				}
				return Directory.GetFiles(saved).Length > 0;
			});
			string[] files = Directory.GetFiles(saved);
			Assert.Single(files);
			using (Bitmap crop = new Bitmap(files[0]))
			{
				Assert.Equal(new Size(216, 156), crop.Size);
				Assert.Equal(Color.FromArgb(20, 15, 0), crop.GetPixel(0, 0));
				Assert.Equal(Color.FromArgb(73, 53, 0), crop.GetPixel(215, 155));
			}
		}
	}
}
