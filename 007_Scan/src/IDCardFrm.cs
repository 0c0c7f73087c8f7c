using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Scan
{
	/// <summary>ID-card mode: the side shot first, then the two sides on one image (SFZ_out.jpg, which
	/// holds back a new shot); 继续 (or closing) removes SFZ_out.jpg for the next card.</summary>
	public class IDCardFrm : Form
	{
		internal PictureBox PictureBox1 = new PictureBox();
		internal Label Label1 = new Label();
		internal Button Button继续 = new Button();

		public IDCardFrm()
		{
			Text = "身份证拍照";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ClientSize = new Size(300, 360);
			PictureBox1.Dock = DockStyle.Fill;
			PictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
			Label1.Dock = DockStyle.Top;
			Label1.Text = "请拍一面";
			Button继续.Dock = DockStyle.Bottom;
			Button继续.Text = "继续";
			Controls.Add(PictureBox1);
			Controls.Add(Label1);
			Controls.Add(Button继续);
			Button继续.Click += (sender, e) =>
			{
				释放();
				PictureBox1.Image = null;
				Label1.Text = "请拍一面";
			};
			FormClosed += (sender, e) => 释放();
		}

		private static void 释放()
		{
			File.Delete(Path.Combine(My.MyProject.Application.Info.DirectoryPath, "SFZ_out.jpg"));
		}
	}
}
