using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan
{
	/// <summary>Asks for the password of an encrypted PDF: PasswordStr is what was typed when 确定 was pressed.</summary>
	public class InputPassword : Form
	{
		internal string PasswordStr = "";
		internal TextBox TextBox1 = new TextBox();
		internal Button Button1 = new Button();

		public InputPassword()
		{
			Text = "请输入PDF密码";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(240, 70);
			TextBox1.SetBounds(12, 12, 216, 21);
			TextBox1.PasswordChar = '*';
			Button1.SetBounds(153, 39, 75, 23);
			Button1.Text = "确定";
			Button1.Click += Button1_Click;
			Controls.Add(TextBox1);
			Controls.Add(Button1);
			AcceptButton = Button1;
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			PasswordStr = TextBox1.Text;
			Close();
		}
	}
}
