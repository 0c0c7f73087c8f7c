using System.Windows.Forms;

namespace Scan
{
	/// <summary>Shows the text of the QR code read on the last photo.</summary>
	public class qr : Form
	{
		internal TextBox TextBox1 = new TextBox();

		public qr()
		{
			Text = "二维码识别结果";
			ClientSize = new System.Drawing.Size(360, 200);
			TextBox1.Multiline = true;
			TextBox1.ScrollBars = ScrollBars.Vertical;
			TextBox1.Dock = DockStyle.Fill;
			Controls.Add(TextBox1);
		}
	}
}
