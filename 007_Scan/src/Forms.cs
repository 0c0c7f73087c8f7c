using System;
using System.Windows.Forms;

// Scan's other windows, with the members that Scan uses; what each does comes with the job that needs it.
namespace Scan
{
	public class WiseShoot : Form
	{
		internal Label Label2 = new Label(), Label3 = new Label();
		internal int count;
	}

	public class TimingShot : Form
	{
	}

	public class InputPassword : Form
	{
		internal string PasswordStr = "";
	}

	public class InputFileName : Form
	{
		internal string FileNameStr = "";
	}

	public class IDCardFrm : Form
	{
	}

	public class ImagesJoin : Form
	{
		internal PictureBox PictureBox1 = new PictureBox();
		internal Label Label1 = new Label();
	}

	public class WaterMark : Form
	{
	}

	public class qr : Form
	{
		internal TextBox TextBox1 = new TextBox();
	}
}
