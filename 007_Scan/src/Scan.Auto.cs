using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Scan
{
	// The automatic modes: smart continuous shooting (WiseShoot, Timer智能连拍), timed continuous
	// shooting (TimingShot, Timer连拍), the merged shots (Timer图像合并) and ID-card mode (IDCardFrm).
	public partial class Scan
	{
		/// <summary>The ID card's first side, kept until the second is shot.</summary>
		private Bitmap 身份证正面;

		/// <summary>定时连拍: TimingShot sets the interval and starts Timer连拍; the controls are locked meanwhile.</summary>
		private void Button定时连拍_Click(object sender, EventArgs e)
		{
			if (!CheckNameRule())
			{
				Interaction.MsgBox("自定义命名时,前缀或者后缀输入不能为空", MsgBoxStyle.OkOnly, null);
				return;
			}
			My.MyProject.Forms.TimingShot.Show();
			control_disable();
		}

		/// <summary>A photo at each interval, asked for as F12 asks.</summary>
		private void Timer连拍_Tick(object sender, EventArgs e)
		{
			Scan_KeyDown(this, new KeyEventArgs(Keys.F12));
		}

		/// <summary>Started by 合并拍照 once the set is complete: saves the merged image.</summary>
		private void Timer图像合并_Tick(object sender, EventArgs e)
		{
			Timer图像合并.Enabled = false;
			图像合并函数();
			My.MyProject.Forms.ImagesJoin.Label1.Text = "合并完成";
		}

		/// <summary>WiseShoot opened: the check starts once a frame to compare with is kept (see 主头处理).</summary>
		internal void 智能连拍开始()
		{
			wisecount = 0;
			isljb = false;
			startWiseShoot = true;
			Timer智能连拍.Start();
		}

		/// <summary>WiseShoot or TimingShot closed: the shooting stops and the controls are unlocked.</summary>
		internal void 连拍结束()
		{
			Timer智能连拍.Stop();
			Timer连拍.Stop();
			isWiseShoot = false;
			control_enable();
		}

		/// <summary>Unlocks what control_disable locked.</summary>
		public void control_enable()
		{
			ComboBox主摄像头.Enabled = true;
			ComboBox主头分辨率.Enabled = true;
			ComboBox文件类型.Enabled = true;
			ComboBox颜色格式.Enabled = true;
			Button主图像设置.Enabled = true;
			CheckBox打水印.Enabled = true;
			Button配水印.Enabled = true;
			Button定时连拍.Enabled = true;
			Button主头拍照.Enabled = true;
			Button连拍.Enabled = true;
			Button浏览.Enabled = true;
			Button默认.Enabled = true;
		}

		/// <summary>ID-card mode on or off (after CheckBox2_CheckedChanged): off gives back the deskew and
		/// black-edge settings that it saved, and drops a first side shot.</summary>
		private void 身份证模式_CheckedChanged(object sender, EventArgs e)
		{
			isSFZshoot = CheckBox2.Checked;
			if (!isSFZshoot)
			{
				CheckBox自动纠偏.Checked = tmpCutType;
				CheckBox1.Checked = tmpBlackEdgeToWhite == 1;
				身份证正面?.Dispose();
				身份证正面 = null;
			}
		}

		/// <summary>
		/// A side of the ID card, which it takes over. The first is kept and shown; the second goes under
		/// it, the gap of TextBoxDistance (cm, at the picture's DPI) between them, on a white image that is
		/// written to SFZ_out.jpg (a new shot waits until IDCardFrm lets it go), shown and saved.
		/// </summary>
		private void 身份证拍照(Bitmap side)
		{
			IDCardFrm frm = My.MyProject.Forms.IDCardFrm;
			frm.Show();
			if (身份证正面 == null)
			{
				身份证正面 = side;
				frm.PictureBox1.Image = new Bitmap(side);
				frm.Label1.Text = "请拍另一面";
				return;
			}
			if (Operators.CompareString(TextBoxDistance.Text, "", false) != 0)
			{
				Config.IDCarDistance = Conversions.ToInteger(TextBoxDistance.Text);
			}
			float dpi = Config.isDefaultDpi == 1 ? v_dpi : Config.DpiY;
			int gap = (int)Math.Round(Config.IDCarDistance * dpi / 2.54);
			int width = Math.Max(身份证正面.Width, side.Width);
			Bitmap card = new Bitmap(width, 身份证正面.Height + gap + side.Height, PixelFormat.Format24bppRgb);
			Graphics graphics = Graphics.FromImage(card);
			graphics.Clear(Color.White);
			graphics.DrawImage(身份证正面, (width - 身份证正面.Width) / 2, 0, 身份证正面.Width, 身份证正面.Height);
			graphics.DrawImage(side, (width - side.Width) / 2, 身份证正面.Height + gap, side.Width, side.Height);
			graphics.Dispose();
			身份证正面.Dispose();
			身份证正面 = null;
			side.Dispose();
			card.Save(Path.Combine(My.MyProject.Application.Info.DirectoryPath, "SFZ_out.jpg"), ImageFormat.Jpeg);
			frm.PictureBox1.Image = new Bitmap(card);
			frm.Label1.Text = "合并完成";
			保存照片(card);
		}
	}
}
