using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.Scan
{
	/// <summary>Scan's start, its camera and its settings, in this process (HOME is a test folder: tests.runsettings).</summary>
	[Collection("Scan")]
	public class ScanStartTests : ScanFormTest
	{
		[Fact]
		public void OpensTheCameraAndShowsItsFrames()
		{
			// This is a 64 x 48 frame of one colour.
			Frame(g => g.Clear(Color.FromArgb(200, 30, 90)), 64, 48);
			bool shown = false;
			Run(null, form =>
			{
				byte[] frame = (byte[])Field(form, "mainBuf");
				// The buffer holds blue, green, red, so the frame's 200, 30, 90 reads as 90, 30,
				// 200.
				shown = (bool)Field(form, "isOpenMainCam") && frame != null && frame[0] == 90 && frame[1] == 30 && frame[2] == 200;
				return shown;
			});
			Assert.True(shown);
			// The camera's name may end in NUL characters, which are trimmed before the
			// comparison.
			Assert.Equal("Document Camera 0", ((ComboBox)Field(form, "ComboBox主摄像头")).Text.TrimEnd('\0'));
			Assert.Equal(IntPtr.Zero, (IntPtr)Field(form, "bufo"));
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void SaysSoAndClosesWithoutACamera()
		{
			// The camera list points to a folder that nothing here creates.
			Environment.SetEnvironmentVariable("CAMAPI_CAMERAS", Path.Combine(folder, "unplugged"));
			string message = null;
			Run(null, form =>
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open != form)
					{
						foreach (FieldInfo f in open.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
						{
							// message becomes non-null only at the first field holding the text,
							// and later fields can't change it after that.
							if (f.FieldType == typeof(string) && message == null)
							{
								message = (string)f.GetValue(open) == "未发现合适的摄像头" ? "未发现合适的摄像头" : null;
							}
						}
						// Every step returns false, and the asserts below expect the form to have
						// closed itself.
						open.Close();
						return false;
					}
				}
				return false;
			});
			Assert.Equal("未发现合适的摄像头", message);
			Assert.False((bool)Field(form, "isOpenMainCam"));
			Assert.True(form.IsDisposed);
			// The settings file is written even when the form closes without a camera.
			Assert.True(File.Exists(ini));
		}

		[Fact]
		public void ReadsBackTheSettingsItWrote()
		{
			var form = new global::Scan.Scan();
			FieldInfo configField = form.GetType().GetField("Config", BindingFlags.Instance | BindingFlags.NonPublic);
			object config = configField.GetValue(form);
			void Set(string name, object value) => config.GetType().GetField(name).SetValue(config, value);
			Set("ResolutionStr", "1280*960");
			Set("命名规则", "报告");
			Set("水印内容", "机密 文件");
			Set("图像质量", 55);
			Set("isQrCheck", 1);
			Set("文件格式Index", 2);
			Set("是否纠偏", true);
			// The changed object goes back into the form before setConfigParameter writes it out.
			configField.SetValue(form, config);
			form.GetType().GetField("RoateCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, 3);
			form.setConfigParameter();
			form.Dispose();

			// A new form sees only what the first one wrote. The values return as the controls'
			// states as well as in Config.
			var again = new global::Scan.Scan();
			again.getConfigParameter();
			object read = Field(again, "Config");
			object Get(string name) => read.GetType().GetField(name).GetValue(read);
			Assert.Equal("1280*960", Get("ResolutionStr"));
			Assert.Equal("报告", Get("命名规则"));
			Assert.Equal("机密 文件", Get("水印内容"));
			Assert.Equal(3, Field(again, "RoateCount"));
			Assert.Equal(55, ((TrackBar)Field(again, "_TrackBar图像质量")).Value);
			Assert.True(((CheckBox)Field(again, "_CheckBoxQR")).Checked);
			Assert.True(((CheckBox)Field(again, "CheckBox自动纠偏")).Checked);
			Assert.Equal(2, ((ComboBox)Field(again, "_ComboBox文件类型")).SelectedIndex);
			again.Dispose();
		}
	}
}
