using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Scan
{
	/// <summary>Smart continuous shooting: the shots taken (Label2) and the state (Label3). The check runs
	/// while it is open; closing it stops the shooting and unlocks the main form's controls.</summary>
	public class WiseShoot : Form
	{
		internal Label Label2 = new Label(), Label3 = new Label();
		internal int count;

		public WiseShoot()
		{
			Text = "智能连拍";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ClientSize = new Size(220, 70);
			TopMost = true;
			Controls.Add(new Label { Text = "已拍张数:", Location = new Point(12, 12), AutoSize = true });
			Label2.SetBounds(90, 12, 120, 20);
			Label2.Text = "0";
			Label3.SetBounds(12, 40, 200, 20);
			Label3.Text = "请放入纸张";
			Controls.Add(Label2);
			Controls.Add(Label3);
			Load += (sender, e) => Main.智能连拍开始();
			FormClosed += (sender, e) => Main?.连拍结束();
		}

		private static Scan Main => Application.OpenForms.OfType<Scan>().FirstOrDefault();
	}
}
