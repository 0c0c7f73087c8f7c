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

	public class IDCardFrm : Form
	{
	}

	public class ImagesJoin : Form
	{
		internal PictureBox PictureBox1 = new PictureBox();
		internal Label Label1 = new Label();
	}

	/// <summary>The shell's file-properties dialog; isOpen tells whether the main camera is open.</summary>
	internal static class FilePropertie
	{
		internal static bool isOpen;

		internal static void ShowPropertie(IntPtr owner, string path)
		{
		}
	}
}
