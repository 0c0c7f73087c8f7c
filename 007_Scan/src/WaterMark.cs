/*
 * Edits the main Scan form's watermark settings in a fixed dialog. On Load the controls are filled
 * from Scan's mWaterMark, and each value is first clamped into its control's range, because
 * setting a SelectedIndex, Value or TrackBar value outside that range throws. 确定 writes the
 * controls back into mWaterMark, copies the same values into Config and closes. Closing the dialog
 * any other way changes neither.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Scan
{
	/// <summary>The watermark's settings: text, font, colour, size, offsets (0 = bottom right, 100 = top
	/// left), transparency and time, given to the main form's mWaterMark and Config by 确定.</summary>
	public class WaterMark : Form
	{
		internal TextBox TextBox水印内容 = new TextBox();
		internal ComboBox ComboBox字体 = new ComboBox(), ComboBox颜色 = new ComboBox();
		internal NumericUpDown NumericUpDown字号 = new NumericUpDown();
		internal TrackBar TrackBar水平偏移 = new TrackBar(), TrackBar垂直偏移 = new TrackBar(), TrackBar透明度 = new TrackBar();
		internal CheckBox CheckBox添加时间 = new CheckBox();
		internal Button Button确定 = new Button();

		public WaterMark()
		{
			Text = "水印设置";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(320, 330);
			ComboBox字体.DropDownStyle = ComboBoxStyle.DropDownList;
			ComboBox字体.Items.AddRange(new object[] { "宋体", "黑体", "幼圆", "楷体", "新宋体" });
			ComboBox颜色.DropDownStyle = ComboBoxStyle.DropDownList;
			ComboBox颜色.Items.AddRange(new object[] { "白色", "黑色", "红色", "蓝色", "绿色", "黄色" });
			NumericUpDown字号.Minimum = 1;
			NumericUpDown字号.Maximum = 200;
			TrackBar水平偏移.Maximum = 100;
			TrackBar垂直偏移.Maximum = 100;
			TrackBar透明度.Maximum = 255;
			CheckBox添加时间.Text = "添加时间";
			Button确定.Text = "确定";
			// Labels and controls pair by index, and the check box and button get empty labels.
			// Row i lies at y = 12 + 35 × i, so the button (i = 8) sits at 292, inside the
			// 330-high client area.
			string[] labels = { "水印内容", "字体", "颜色", "字号", "水平偏移", "垂直偏移", "透明度", "", "" };
			Control[] controls = { TextBox水印内容, ComboBox字体, ComboBox颜色, NumericUpDown字号, TrackBar水平偏移, TrackBar垂直偏移, TrackBar透明度, CheckBox添加时间, Button确定 };
			for (int i = 0; i < controls.Length; i++)
			{
				Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + i * 35), AutoSize = true });
				controls[i].SetBounds(90, 12 + i * 35, 210, 30);
				Controls.Add(controls[i]);
			}
			Load += WaterMark_Load;
			Button确定.Click += Button确定_Click;
		}

		/// <summary>
		/// First throws when no Scan form is open, so this dialog needs the main form to be open
		/// whenever it loads or saves.
		/// </summary>
		private static Scan Main => Application.OpenForms.OfType<Scan>().First();

		private void WaterMark_Load(object sender, EventArgs e)
		{
			Scan.Mywatermark mark = Main.mWaterMark;
			TextBox水印内容.Text = mark.水印内容;
			// The index is clamped to 0–4, matching the five fonts listed, so a stored -1 selects
			// the first font and 9 the last; the colour index is clamped to 0–5 the same way.
			ComboBox字体.SelectedIndex = Math.Min(Math.Max(mark.字体Index, 0), 4);
			ComboBox颜色.SelectedIndex = Math.Min(Math.Max(mark.colorIndex, 0), 5);
			NumericUpDown字号.Value = Math.Min(Math.Max(mark.fontsize, 1), 200);
			TrackBar水平偏移.Value = Math.Min(Math.Max(mark.offsetX, 0), 100);
			TrackBar垂直偏移.Value = Math.Min(Math.Max(mark.offsetY, 0), 100);
			TrackBar透明度.Value = Math.Min(Math.Max(mark.alpa, 0), 255);
			CheckBox添加时间.Checked = mark.isAddTime;
		}

		private void Button确定_Click(object sender, EventArgs e)
		{
			Scan scan = Main;
			scan.mWaterMark.水印内容 = TextBox水印内容.Text;
			scan.mWaterMark.字体Index = ComboBox字体.SelectedIndex;
			scan.mWaterMark.colorIndex = ComboBox颜色.SelectedIndex;
			scan.mWaterMark.fontsize = (int)NumericUpDown字号.Value;
			scan.mWaterMark.offsetX = TrackBar水平偏移.Value;
			scan.mWaterMark.offsetY = TrackBar垂直偏移.Value;
			scan.mWaterMark.alpa = TrackBar透明度.Value;
			scan.mWaterMark.isAddTime = CheckBox添加时间.Checked;
			// Config takes the same values under its own member names, and the colour index goes
			// to 水印颜色选择Index.
			scan.Config.水印内容 = scan.mWaterMark.水印内容;
			scan.Config.字体Index = scan.mWaterMark.字体Index;
			scan.Config.水印颜色选择Index = scan.mWaterMark.colorIndex;
			scan.Config.fontsize = scan.mWaterMark.fontsize;
			scan.Config.水印偏移X = scan.mWaterMark.offsetX;
			scan.Config.水印偏移Y = scan.mWaterMark.offsetY;
			scan.Config.alpa = scan.mWaterMark.alpa;
			scan.Config.是否添加时间 = scan.mWaterMark.isAddTime;
			Close();
		}
	}
}
