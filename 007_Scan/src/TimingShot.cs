using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Scan
{
	/// <summary>Timed continuous shooting: 开始 starts the main form's Timer连拍 at the interval set (seconds),
	/// 停止 stops it; closing it stops the shooting and unlocks the main form's controls.</summary>
	public class TimingShot : Form
	{
		internal NumericUpDown NumericUpDown间隔 = new NumericUpDown();
		internal Button Button开始 = new Button();

		public TimingShot()
		{
			Text = "定时连拍";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ClientSize = new Size(220, 75);
			TopMost = true;
			Controls.Add(new Label { Text = "间隔(秒):", Location = new Point(12, 15), AutoSize = true });
			NumericUpDown间隔.Minimum = 1;
			NumericUpDown间隔.Maximum = 3600;
			NumericUpDown间隔.Value = 5;
			NumericUpDown间隔.SetBounds(90, 12, 120, 23);
			Button开始.Text = "开始";
			Button开始.SetBounds(90, 42, 120, 25);
			Controls.Add(NumericUpDown间隔);
			Controls.Add(Button开始);
			Button开始.Click += Button开始_Click;
			FormClosed += (sender, e) => Main?.连拍结束();
		}

		private static Scan Main => Application.OpenForms.OfType<Scan>().FirstOrDefault();

		private void Button开始_Click(object sender, EventArgs e)
		{
			Timer timer = Main.Timer连拍;
			if (timer.Enabled)
			{
				timer.Stop();
				Button开始.Text = "开始";
			}
			else
			{
				timer.Interval = (int)NumericUpDown间隔.Value * 1000;
				timer.Start();
				Button开始.Text = "停止";
			}
			NumericUpDown间隔.Enabled = !timer.Enabled;
		}
	}
}
