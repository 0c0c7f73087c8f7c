using System;
using System.Windows.Forms;

// Scan's other windows, with the members that Scan uses; what each does comes with the job that needs it.
namespace Scan
{
	/// <summary>The shell's file-properties dialog; isOpen tells whether the main camera is open.</summary>
	internal static class FilePropertie
	{
		internal static bool isOpen;

		internal static void ShowPropertie(IntPtr owner, string path)
		{
		}
	}
}
