using System.Drawing;
using System.Windows.Forms;

namespace Scan
{
	/// <summary>The shots of a merged set: the last one taken (PictureBox1) and how far the set is (Label1).</summary>
	public class ImagesJoin : Form
	{
		internal PictureBox PictureBox1 = new PictureBox();
		internal Label Label1 = new Label();

		public ImagesJoin()
		{
			Text = "图像合并";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ClientSize = new Size(320, 260);
			PictureBox1.Dock = DockStyle.Fill;
			PictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
			Label1.Dock = DockStyle.Top;
			Controls.Add(PictureBox1);
			Controls.Add(Label1);
		}
	}
}
