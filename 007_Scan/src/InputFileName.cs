/*
 * A fixed dialog that asks for a file name. 确定 or Enter copies the typed text into FileNameStr,
 * and 取消 or Escape sets it to "". Either button then closes the form.
 */
using System;
using System.Windows.Forms;

namespace Scan
{
	/// <summary>Asks for the name of the next photo (naming mode 4): FileNameStr is the name typed, "" when cancelled.</summary>
	public class InputFileName : Form
	{
		internal string FileNameStr = "";
		internal TextBox TextBox1 = new TextBox();
		internal Button Button确定 = new Button(), Button取消 = new Button();

		public InputFileName()
		{
			Text = "输入文件名";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new System.Drawing.Size(284, 80);
			TextBox1.SetBounds(12, 12, 260, 23);
			Button确定.SetBounds(116, 45, 75, 25);
			Button确定.Text = "确定";
			Button取消.SetBounds(197, 45, 75, 25);
			Button取消.Text = "取消";
			Controls.AddRange(new Control[] { TextBox1, Button确定, Button取消 });
			AcceptButton = Button确定;
			CancelButton = Button取消;
			Button确定.Click += Button确定_Click;
			Button取消.Click += Button取消_Click;
		}

		private void Button确定_Click(object sender, EventArgs e)
		{
			FileNameStr = TextBox1.Text;
			Close();
		}

		private void Button取消_Click(object sender, EventArgs e)
		{
			// A cancel is recognised only by the empty string, so an empty typed name reads the
			// same as pressing 取消.
			FileNameStr = "";
			Close();
		}
	}
}
