using System;
using System.Runtime.InteropServices;

namespace Scan
{
	/// <summary>The shell's file-properties dialog (ShellExecuteEx with the "properties" verb, stubs/shell32);
	/// isOpen tells whether the main camera is open.</summary>
	internal static class FilePropertie
	{
		internal static bool isOpen;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct SHELLEXECUTEINFO
		{
			public int cbSize;
			public uint fMask;
			public IntPtr hwnd;
			public string lpVerb, lpFile, lpParameters, lpDirectory;
			public int nShow;
			public IntPtr hInstApp, lpIDList;
			public string lpClass;
			public IntPtr hkeyClass;
			public uint dwHotKey;
			public IntPtr hIcon, hProcess;
		}

		[DllImport("shell32", CharSet = CharSet.Ansi)]
		private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

		internal static void ShowPropertie(IntPtr owner, string path)
		{
			SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
			info.cbSize = Marshal.SizeOf(info);
			info.fMask = 12; // SEE_MASK_INVOKEIDLIST: the verb comes from the file's context menu
			info.hwnd = owner;
			info.lpVerb = "properties";
			info.lpFile = path;
			info.nShow = 5; // SW_SHOW
			ShellExecuteEx(ref info);
		}
	}
}
