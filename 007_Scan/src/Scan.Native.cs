using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Scan
{
	public partial class Scan
	{
		// The document camera's driver (stubs/camapi): "A" is the main camera, "B" the second one.
		[DllImport("camapi")] public static extern int CAMAPI_CameraCount();
		[DllImport("camapi")] public static extern int CAMAPI_CameraName(int idx, byte[] buf, int len);
		[DllImport("camapi")] public static extern int CAM_GetDevPID(int idx, byte[] buf);
		[DllImport("camapi")] public static extern int CAMAPI_GetFormat(int idx);
		[DllImport("camapi")] public static extern int CAMAPI_GetResolutionCount(int idx, int fmt);
		[DllImport("camapi")] public static extern int CAMAPI_GetResolution(int idx, int fmt, int i, ref int w, ref int h);
		[DllImport("camapi")] public static extern int CAMAPI_OpenCamera(int slot, int idx, int mode, int w, int h, CamCallFunc cb);
		[DllImport("camapi")] public static extern int CAMAPI_CloseCamera(int slot);
		[DllImport("camapi")] public static extern int CAM_ProGetA(int prop, ref int min, ref int max, ref int step, ref int def, ref int val, ref int flags);
		[DllImport("camapi")] public static extern int CAM_ProSetA(int prop, int val, int flags);
		[DllImport("camapi")] public static extern int CAM_CtlGetA(int prop, ref int min, ref int max, ref int step, ref int def, ref int val, ref int flags);
		[DllImport("camapi")] public static extern int CAM_CtlSetA(int prop, int val, int flags);
		[DllImport("camapi")] public static extern void CAM_showDLGA();
		[DllImport("camapi")] public static extern void CAM_showDLGB();

		// The image library (stubs/imgproc): 24-bit BGR frames unless noted.
		[DllImport("imgproc")] public static extern int initdll();
		[DllImport("imgproc")] public static extern int CheckPaper(byte[] f, int w, int h);
		[DllImport("imgproc")] public static extern int CompareBuf(byte[] cur, byte[] prev, int w, int h, int xc, int range);
		[DllImport("imgproc")] public static extern int CompareBuf2(byte[] cur, byte[] prev, int w, int h, int xc, int range);
		[DllImport("imgproc")] public static extern int get_average(byte[] f, int w, int h);
		[DllImport("imgproc")] public static extern int biankuang(byte[] f, int w, int h, int avg, int thr, int[] bords);
		[DllImport("imgproc")] public static extern int otsu(byte[] gray, int w, int h, int x, int y, int rw, int rh);
		[DllImport("imgproc")] public static extern void toGray8Bit(byte[] buf, int w, int h);
		[DllImport("imgproc")] public static extern void toBlackWhite8Bit(byte[] gray, int w, int h, int th);
		[DllImport("imgproc")] public static extern IntPtr getptr(byte[] buf);
		[DllImport("imgproc")] public static extern void getbuf(byte[] dst, IntPtr src, int w, int h);
		[DllImport("imgproc")] public static extern void DelBackColor2(byte[] buf, int w, int h);

		// QR and barcode readers (stubs/barcode); results are gb2312 text.
		[DllImport("barcode")] public static extern int QrCodeRead(byte[] bgr, int w, int h, byte[] result);
		[DllImport("barcode")] public static extern int skRecogBarcodeImage(IntPtr img, int w, int h, byte[] result);

		// The PDF writer (stubs/pdfwriter): JPEG pages, paths as gb2312 bytes. It reads C strings, so the
		// shapes that the code calls hand the bytes on with a terminating 0.
		[DllImport("pdfwriter", EntryPoint = "pdf_start")] private static extern int pdf_start0(byte[] pdfPath);
		public static int pdf_start(byte[] pdfPath)
		{
			Array.Resize(ref pdfPath, pdfPath.Length + 1);
			return pdf_start0(pdfPath);
		}
		[DllImport("pdfwriter", EntryPoint = "pdf_addPage")] private static extern int pdf_addPage0(byte[] jpgPath);
		public static int pdf_addPage(byte[] jpgPath)
		{
			Array.Resize(ref jpgPath, jpgPath.Length + 1);
			return pdf_addPage0(jpgPath);
		}
		[DllImport("pdfwriter")] public static extern int pdf_end();

		// Windows' ini and shell calls (stubs/kernel32, stubs/shell32). The VB Declare shape passes the
		// strings ByRef as VBByRefStr, which Mono copies back wrongly for text that is not ASCII, so the
		// native calls take them by value and the ByRef shapes that the code calls hand them on.
		[DllImport("kernel32", CharSet = CharSet.Ansi)]
		public static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);
		public static int WritePrivateProfileString(ref string lpApplicationName, ref string lpKeyName, ref string lpString, ref string lpFileName)
		{
			return WritePrivateProfileString(lpApplicationName, lpKeyName, lpString, lpFileName);
		}
		[DllImport("kernel32", CharSet = CharSet.Ansi)]
		public static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);
		[DllImport("shell32", CharSet = CharSet.Ansi)]
		public static extern int ShellExecute(int hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
		public static int ShellExecute(int hwnd, ref string lpOperation, ref string lpFile, ref string lpParameters, ref string lpDirectory, int nShowCmd)
		{
			return ShellExecute(hwnd, lpOperation, lpFile, lpParameters, lpDirectory, nShowCmd);
		}
	}
}
