using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using BlackEdgeToWhite;

namespace Scan
{
	public partial class Scan : System.Windows.Forms.Form
	{
		internal virtual BlackEdgeToWhite.BlackEdgeToWhite BlackEdgeToWhite1 {
			get {
				return _BlackEdgeToWhite1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_BlackEdgeToWhite1 = value;
			}
		}
		/// <summary>
		/// Setters like this unhook the handler from the old control before hooking the new one.
		/// Reassigning the property therefore moves the handler, and setting the same control again
		/// leaves it attached once. Synchronized takes a lock on the form instance for the
		/// assignment.
		/// </summary>
		internal virtual System.Windows.Forms.CheckBox CheckBox1 {
			get {
				return _CheckBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.CheckBox1_CheckedChanged;
				if (_CheckBox1 != null) {
					_CheckBox1.CheckedChanged -= handler;
				}
				_CheckBox1 = value;
				if (_CheckBox1 != null) {
					_CheckBox1.CheckedChanged += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.TabPage TabPage3 {
			get {
				return _TabPage3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_TabPage3 = value;
			}
		}
		internal virtual System.Windows.Forms.GroupBox GroupBox10 {
			get {
				return _GroupBox10;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_GroupBox10 = value;
			}
		}
		internal virtual System.Windows.Forms.CheckBox CheckBox打开副摄像头 {
			get {
				return _CheckBox打开副摄像头;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.CheckBox打开副摄像头_CheckedChanged;
				if (_CheckBox打开副摄像头 != null) {
					_CheckBox打开副摄像头.CheckedChanged -= handler;
				}
				_CheckBox打开副摄像头 = value;
				if (_CheckBox打开副摄像头 != null) {
					_CheckBox打开副摄像头.CheckedChanged += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.Button Button副头拍照 {
			get {
				return _Button副头拍照;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.Button副头拍照_Click;
				if (_Button副头拍照 != null) {
					_Button副头拍照.Click -= handler;
				}
				_Button副头拍照 = value;
				if (_Button副头拍照 != null) {
					_Button副头拍照.Click += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.ComboBox ComboBox副头分辨率 {
			get {
				return _ComboBox副头分辨率;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.ComboBox副头分辨率_SelectedIndexChanged;
				if (_ComboBox副头分辨率 != null) {
					_ComboBox副头分辨率.SelectedIndexChanged -= handler;
				}
				_ComboBox副头分辨率 = value;
				if (_ComboBox副头分辨率 != null) {
					_ComboBox副头分辨率.SelectedIndexChanged += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.CheckBox CheckBox与主画合并 {
			get {
				return _CheckBox与主画合并;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.CheckBox与主画合并_CheckedChanged;
				if (_CheckBox与主画合并 != null) {
					_CheckBox与主画合并.CheckedChanged -= handler;
				}
				_CheckBox与主画合并 = value;
				if (_CheckBox与主画合并 != null) {
					_CheckBox与主画合并.CheckedChanged += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.ComboBox ComboBox副摄像头 {
			get {
				return _ComboBox副摄像头;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.ComboBox副摄像头_SelectedIndexChanged;
				if (_ComboBox副摄像头 != null) {
					_ComboBox副摄像头.SelectedIndexChanged -= handler;
				}
				_ComboBox副摄像头 = value;
				if (_ComboBox副摄像头 != null) {
					_ComboBox副摄像头.SelectedIndexChanged += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.Label Label14 {
			get {
				return _Label14;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label14 = value;
			}
		}
		internal virtual System.Windows.Forms.Label Label13 {
			get {
				return _Label13;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label13 = value;
			}
		}
		internal virtual System.Windows.Forms.GroupBox GroupBox2 {
			get {
				return _GroupBox2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_GroupBox2 = value;
			}
		}
		internal virtual System.Windows.Forms.Label Label1 {
			get {
				return _Label1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label1 = value;
			}
		}
		internal virtual System.Windows.Forms.TextBox TextBox文件目录 {
			get {
				return _TextBox文件目录;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_TextBox文件目录 = value;
			}
		}
		internal virtual System.Windows.Forms.Button Button浏览 {
			get {
				return _Button浏览;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.Button浏览_Click;
				if (_Button浏览 != null) {
					_Button浏览.Click -= handler;
				}
				_Button浏览 = value;
				if (_Button浏览 != null) {
					_Button浏览.Click += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.ComboBox ComboBox颜色格式 {
			get {
				return _ComboBox颜色格式;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_ComboBox颜色格式 = value;
			}
		}
		internal virtual System.Windows.Forms.ComboBox ComboBox文件类型 {
			get {
				return _ComboBox文件类型;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_ComboBox文件类型 = value;
			}
		}
		internal virtual System.Windows.Forms.Label Label5 {
			get {
				return _Label5;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label5 = value;
			}
		}
		internal virtual System.Windows.Forms.Label Label4 {
			get {
				return _Label4;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label4 = value;
			}
		}
		internal virtual System.Windows.Forms.GroupBox GroupBox18 {
			get {
				return _GroupBox18;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_GroupBox18 = value;
			}
		}
		internal virtual System.Windows.Forms.TextBox TextBoxDPIY {
			get {
				return _TextBoxDPIY;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				KeyPressEventHandler handler = this.TextBoxDPIY_KeyPress;
				if (_TextBoxDPIY != null) {
					_TextBoxDPIY.KeyPress -= handler;
				}
				_TextBoxDPIY = value;
				if (_TextBoxDPIY != null) {
					_TextBoxDPIY.KeyPress += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.TextBox TextBoxDPIX {
			get {
				return _TextBoxDPIX;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				KeyPressEventHandler handler = this.TextBoxDPIX_KeyPress;
				if (_TextBoxDPIX != null) {
					_TextBoxDPIX.KeyPress -= handler;
				}
				_TextBoxDPIX = value;
				if (_TextBoxDPIX != null) {
					_TextBoxDPIX.KeyPress += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.Label Label15 {
			get {
				return _Label15;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label15 = value;
			}
		}
		internal virtual System.Windows.Forms.Label Label16 {
			get {
				return _Label16;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label16 = value;
			}
		}
		internal virtual System.Windows.Forms.RadioButton RadioButton8 {
			get {
				return _RadioButton8;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.RadioButton8_CheckedChanged;
				if (_RadioButton8 != null) {
					_RadioButton8.CheckedChanged -= handler;
				}
				_RadioButton8 = value;
				if (_RadioButton8 != null) {
					_RadioButton8.CheckedChanged += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.RadioButton RadioButton9 {
			get {
				return _RadioButton9;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_RadioButton9 = value;
			}
		}
		internal virtual System.Windows.Forms.GroupBox GroupBox17 {
			get {
				return _GroupBox17;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_GroupBox17 = value;
			}
		}
		internal virtual System.Windows.Forms.Button Button副头设置 {
			get {
				return _Button副头设置;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.Button副头设置_Click;
				if (_Button副头设置 != null) {
					_Button副头设置.Click -= handler;
				}
				_Button副头设置 = value;
				if (_Button副头设置 != null) {
					_Button副头设置.Click += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.GroupBox GroupBox13 {
			get {
				return _GroupBox13;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_GroupBox13 = value;
			}
		}
		internal virtual System.Windows.Forms.CheckBox CheckBox2 {
			get {
				return _CheckBox2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = this.CheckBox2_CheckedChanged;
				if (_CheckBox2 != null) {
					_CheckBox2.CheckedChanged -= handler;
				}
				_CheckBox2 = value;
				if (_CheckBox2 != null) {
					_CheckBox2.CheckedChanged += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.Label Label17 {
			get {
				return _Label17;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label17 = value;
			}
		}
		internal virtual System.Windows.Forms.TextBox TextBoxDistance {
			get {
				return _TextBoxDistance;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// Both handlers move together, so the TextChanged and KeyPress handlers are always
				// attached to the same box.
				EventHandler handler = this.TextBoxDistance_TextChanged;
				KeyPressEventHandler handler1 = this.TextBoxDistance_KeyPress;
				if (_TextBoxDistance != null) {
					_TextBoxDistance.TextChanged -= handler;
					_TextBoxDistance.KeyPress -= handler1;
				}
				_TextBoxDistance = value;
				if (_TextBoxDistance != null) {
					_TextBoxDistance.TextChanged += handler;
					_TextBoxDistance.KeyPress += handler1;
				}
			}
		}
		internal virtual System.Windows.Forms.Label Label18 {
			get {
				return _Label18;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label18 = value;
			}
		}
		internal virtual System.Windows.Forms.PageSetupDialog psd {
			get {
				return _psd;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_psd = value;
			}
		}
		internal virtual System.Drawing.Printing.PrintDocument PrintDocument1 {
			get {
				return _PrintDocument1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				PrintPageEventHandler handler = this.PrintDocument1_PrintPage;
				if (_PrintDocument1 != null) {
					_PrintDocument1.PrintPage -= handler;
				}
				_PrintDocument1 = value;
				if (_PrintDocument1 != null) {
					_PrintDocument1.PrintPage += handler;
				}
			}
		}
		internal virtual System.Windows.Forms.StatusBarPanel sbProgress {
			get {
				return _sbProgress;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_sbProgress = value;
			}
		}
		
		/// <summary>
		/// Every call opens log.txt on the desktop, appends one CRLF-terminated line and closes the
		/// file. CreateDirectory does nothing when the folder already exists.
		/// </summary>
		public void log(string str)
		{
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
			var file = File.AppendText(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\log.txt");
			file.Write(str + "\r\n");
			file.Close();
		}
		
		private void Button1_Click(System.Object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Returns true at the first attached camera whose PID is in the list. With no cameras the
		/// loop does not run and the result is false.
		/// </summary>
		public bool CheckDevice()
		{
			int cameraCount = 0;
			byte[] pidBuffer;
			checked
			{
				// All eight bytes are decoded, so a match needs the whole buffer to equal one of
				// the eight-character strings.
				pidBuffer = new byte[7 + 1];
				cameraCount = CAMAPI_CameraCount();
				int lastIndex = cameraCount - 1;
				for (int i = 0; i <= lastIndex; i++)
				{
					CAM_GetDevPID(i, pidBuffer);
					string pid = Encoding.GetEncoding("gb2312").GetString(pidBuffer);
					if (Operators.CompareString(pid, "0c456366", false) == 0 | Operators.CompareString(pid, "0c456365", false) == 0 | Operators.CompareString(pid, "01456366", false) == 0 | Operators.CompareString(pid, "0c456340", false) == 0 | Operators.CompareString(pid, "0ac83370", false) == 0 | Operators.CompareString(pid, "0ac83420", false) == 0 | Operators.CompareString(pid, "1b170512", false) == 0 | Operators.CompareString(pid, "1b170209", false) == 0 | Operators.CompareString(pid, "1b176684", false) == 0 | Operators.CompareString(pid, "1b176685", false) == 0 | Operators.CompareString(pid, "1b176685", false) == 0 | Operators.CompareString(pid, "00cc00bb", false) == 0 | Operators.CompareString(pid, "0edc3080", false) == 0 | Operators.CompareString(pid, "090c5640", false) == 0 | Operators.CompareString(pid, "05a39230", false) == 0 | Operators.CompareString(pid, "08170909", false) == 0 | Operators.CompareString(pid, "1bcf2289", false) == 0)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Only the angles 0, 90, 180 and 270 copy the frame into bufo. Any other value still posts
		/// 主头数据处理, which then works on whatever bufo last held.
		/// </summary>
		public void callback_do(nint ptr, int ww, int hh)
		{
			if (goflag)
			{
				if (翻转角度 == 0)
				{
					this.rora0(ptr, ww, hh, this.bufo);
				}
				if (翻转角度 == 90)
				{
					this.rora90(ptr, ww, hh, this.bufo);
				}
				if (翻转角度 == 180)
				{
					this.rora180(ptr, ww, hh, this.bufo);
				}
				if (翻转角度 == 270)
				{
					this.rora270(ptr, ww, hh, this.bufo);
				}
				// BeginInvoke queues the handler on the form's thread and returns at once, so this
				// callback does not wait for processing.
				this.BeginInvoke(new EventHandler(this.主头数据处理));
			}
		}

		public void 主头数据处理(object sender, EventArgs e)
		{
			// Frames are dropped while Timer2切换 runs, after the main camera was switched.
			if (!Timer2切换.Enabled)
			{
				对焦帧();
				this.主头处理(this.bufo, 0);
			}
		}
		/// <summary>
		/// IsBackground lets the process exit while this thread is still in its loop.
		/// </summary>
		public void 纸张检测()
		{
			new System.Threading.Thread(() => this.数据复制(null, EventArgs.Empty)) { IsBackground = true }.Start();
		}
		public void 数据复制(object sender, EventArgs e)
		{
			while (true)
			{
				System.Threading.Thread.Sleep(5000);
			}
		}

        /// <summary>
        /// ManualFocus runs when SteadyCount2 passes 1 while isSteady2 is false. After that,
        /// isSteady2 blocks repeats until a negative comparison clears it. The count keeps growing
        /// while steady and is reset only here, so the first non-negative comparison after a
        /// negative one can focus at once.
        /// </summary>
        public void CheckPaperAndFocus()
        {
            int checkPaperResult = CheckPaper(CMP_SRC, ImgWidth, ImgHeight);
            if (checkPaperResult == 0)//有纸
            {
                // Overwritten with 80 on every check, so any value set before this call is
                // replaced.
                RangeValue = 80;
                if (CompareBuf2(CMP_SRC, CMP_BUF, ImgWidth, ImgHeight, xcValue, RangeValue) < 0)
                {
                    isSteady2 = false;
                }
                else
                {
                    SteadyCount2 = SteadyCount2 + 1;
                    if (SteadyCount2 > 1 && !isSteady2)
                    {
                        isSteady2 = true;
                        SteadyCount2 = 0;
                        ManualFocus();
                    }
                }
            }
        }

        /// <summary>
        /// Nothing runs or counts while the main camera is closed. While FocuCount*400 is below
        /// 600000, the first 1500 ticks, every tick checks. After that CcFocuCount allows three
        /// more checks, the first in the same tick that reaches 1500, so that tick checks twice.
        /// </summary>
        private void TimerFocus_Tick(System.Object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                if (checked(FocuCount * 400) < 600000)
                {
                    CheckPaperAndFocus();
                }
                FocuCount = FocuCount + 1;
                if (checked(FocuCount * 400) >= 600000)
                {
                    if (CcFocuCount < 3)
                    {
                        CheckPaperAndFocus();
                    }
                    CcFocuCount = CcFocuCount + 1;
                }
            }
        }

        /// <summary>
        /// Same as callback_do for the second camera, using 副头翻转角度 and bufo2. This path has no
        /// Timer2切换 check.
        /// </summary>
        public void callback_do2(nint ptr2, int ww, int hh)
		{
			if (goflag2)
			{
				if (副头翻转角度 == 0)
				{
					this.rora0(ptr2, ww, hh, bufo2);
				}
				if (副头翻转角度 == 90)
				{
					this.rora90(ptr2, ww, hh, bufo2);
				}
				if (副头翻转角度 == 180)
				{
					this.rora180(ptr2, ww, hh, bufo2);
				}
				if (副头翻转角度 == 270)
				{
					this.rora270(ptr2, ww, hh, bufo2);
				}
				this.BeginInvoke(new EventHandler(this.副头数据处理));
			}
		}

		public void 副头数据处理(object sender, EventArgs e)
		{
			this.副头处理(this.bufo2, 0);
		}
		
		/// <summary>
		/// Returns "" when no code is read. Every non-empty result is also appended, with a
		/// timestamp, to a text file on the desktop.
		/// </summary>
		public string GetQRString(Bitmap inputImage)
		{
			string result = "";
			byte[] resultBuffer = new byte[2048 + 1];
			checked
			{
				// GetData_fast writes 3 bytes per pixel, so width*height*3 bytes are needed; e.g.
				// 1000x800 needs 2,400,000.
				byte[] pixelData = new byte[inputImage.Width * inputImage.Height * 3 + 1];
				GetData_fast(inputImage, pixelData);
				QrCodeRead(pixelData, inputImage.Width, inputImage.Height, resultBuffer);
				int length = default(int);
				int index = 0;
				// The text ends at the first zero byte among the first 2048. If none is found,
				// length stays 0 and the result is empty.
				while (true)
				{
					if (resultBuffer[index] == 0)
					{
						length = index;
						break;
					}
					index++;
					if (index > 2047)
					{
						break;
					}
				}
				byte[] textBytes = null;
				if (length > 0)
				{
					textBytes = new byte[length - 1 + 1];
					int lastIndex = length - 1;
					for (int i = 0; i <= lastIndex; i++)
					{
						textBytes[i] = resultBuffer[i];
					}
					result = Encoding.GetEncoding("gb2312").GetString(textBytes);
					Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
					StreamWriter streamWriter = File.AppendText(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\\\二维码识别结果.txt");
					streamWriter.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n" + result + "\r\n\r\n");
					streamWriter.Close();
				}
				pixelData = new byte[1];
				textBytes = new byte[1];
				return result;
			}
		}
		
		/// <summary>
		/// Reads the recognizer's text up to the first zero byte within the first 1024, like
		/// GetQRString, and returns "" when the text is empty.
		/// </summary>
		public string GetBarCode(nint imgptr, int ww, int hh)
		{
			string result = "";
			byte[] resultBuffer = new byte[1024 + 1];
			checked
			{
				int clearLastIndex = 1023;
				for (int i = 0; i <= clearLastIndex; i++)
				{
					resultBuffer[i] = 0;
				}
				skRecogBarcodeImage(imgptr, ww, hh, resultBuffer);
				int length = default(int);
				int index = 0;
				while (true)
				{
					if (resultBuffer[index] == 0)
					{
						length = index;
						break;
					}
					index++;
					if (index > 1023)
					{
						break;
					}
				}
				if (length > 0)
				{
					byte[] textBytes = new byte[length - 1 + 1];
					int lastIndex = length - 1;
					for (int j = 0; j <= lastIndex; j++)
					{
						textBytes[j] = resultBuffer[j];
					}
					result = Encoding.GetEncoding("gb2312").GetString(textBytes);
					// Only the part before the last ':' is returned; e.g. "ABC123:X" gives
					// "ABC123".
					int colonIndex = result.LastIndexOf(':');
					result = result.Substring(0, colonIndex);
				}
				return result;
			}
		}
		
		/// <summary>
		/// ibuf must hold at least width*height*3 bytes. The image is copied into a new Bitmap
		/// first, so LockBits never locks the caller's image.
		/// </summary>
		private void GetData_fast(Image inputImage, byte[] ibuf)
		{
			Bitmap bitmap = new Bitmap(inputImage);
			int width = bitmap.Width;
			checked
			{
				int height = bitmap.Height;
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, width, height);
				BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
				IntPtr scan = bitmapData.Scan0;
				int byteCount = bitmapData.Stride * height;
				byte[] source = new byte[byteCount - 1 + 1];
				Marshal.Copy(scan, source, 0, byteCount);
				int pixel = 0;
				// Walks 4 bytes per pixel and keeps the first three. In the 32bpp ARGB layout that
				// new Bitmap(Image) produces these are blue, green and red, and alpha is dropped.
				// E.g. a 2x1 image gives 8 source bytes, i takes 0 and 4, and ibuf gets 6 bytes.
				int lastIndex = source.Length - 4;
				int i = 0;
				while (i <= lastIndex)
				{
					ibuf[pixel * 3] = source[i];
					ibuf[pixel * 3 + 1] = source[i + 1];
					ibuf[pixel * 3 + 2] = source[i + 2];
					pixel++;
					i += 4;
				}
				bitmap.UnlockBits(bitmapData);
				bitmap.Dispose();
			}
		}

		/// <summary>
		/// Returns a Bitmap typed as object. Directions 1, 2 and 3 rotate by 270, 180 and 90
		/// degrees. A direction of 0 or any other value returns the same instance unchanged.
		/// </summary>
		private object CheckDirection(Bitmap inputImage)
		{
			checked
			{
				int direction;
				// Images of at least 5038848 pixels are halved on each side for detection only;
				// any rotation still applies to the full image.
				if (inputImage.Width * inputImage.Height >= 5038848)
				{
					Bitmap half = new Bitmap((int)Math.Round(inputImage.Width / 2d), (int)Math.Round(inputImage.Height / 2d));
					Graphics graphics = Graphics.FromImage(half);
					graphics.DrawImage(inputImage, 0, 0, half.Width, half.Height);
					graphics.Dispose();
					byte[] bmpData = new byte[1];
					MemoryStream memoryStream = new MemoryStream();
					half.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
					bmpData = memoryStream.ToArray();
					memoryStream.Close();
					memoryStream.Dispose();
					direction = this.GetDirectionFromBMP(bmpData);
					half.Dispose();
					bmpData = new byte[1];
				}
				else
				{
					byte[] bmpData = new byte[1];
					MemoryStream memoryStream = new MemoryStream();
					inputImage.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
					bmpData = memoryStream.ToArray();
					memoryStream.Close();
					memoryStream.Dispose();
					direction = this.GetDirectionFromBMP(bmpData);
					bmpData = new byte[1];
				}
				if (direction != 0)
				{
					if (direction == 1)
					{
						Graphics graphics;
						Bitmap rotated;
						// RotateFlip also rotates the caller's bitmap in place, and the returned
						// image is a separate clone. The canvas takes Height x Width from before
						// the rotation, which matches the rotated size.
						using (Bitmap canvas = new Bitmap(inputImage.Height, inputImage.Width))
						{
							graphics = Graphics.FromImage(canvas);
							inputImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
							graphics.DrawImage(inputImage, 0, 0, inputImage.Width, inputImage.Height);
							graphics.Dispose();
							rotated = (Bitmap)canvas.Clone();
						}
						inputImage = rotated;
					}
					else if (direction == 2)
					{
						Graphics graphics;
						Bitmap rotated;
						using (Bitmap canvas = new Bitmap(inputImage.Width, inputImage.Height))
						{
							graphics = Graphics.FromImage(canvas);
							inputImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
							graphics.DrawImage(inputImage, 0, 0, inputImage.Width, inputImage.Height);
							graphics.Dispose();
							rotated = (Bitmap)canvas.Clone();
						}
						inputImage = rotated;
					}
					else if (direction == 3)
					{
						Graphics graphics;
						Bitmap rotated;
						using (Bitmap canvas = new Bitmap(inputImage.Height, inputImage.Width))
						{
							graphics = Graphics.FromImage(canvas);
							inputImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
							graphics.DrawImage(inputImage, 0, 0, inputImage.Width, inputImage.Height);
							graphics.Dispose();
							rotated = (Bitmap)canvas.Clone();
						}
						inputImage = rotated;
					}
				}
				return inputImage;
			}
		}

		/// <summary>
		/// Index i maps to gray (i, i, i) across all 256 entries. Image.Palette returns a copy, so
		/// the caller must assign the result to Palette for it to take effect.
		/// </summary>
		private ColorPalette GetPalette()
		{
			ColorPalette palette;
			checked
			{
				Bitmap bitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
				ColorPalette colorPalette = bitmap.Palette;
				int index = 0;
				do
				{
					colorPalette.Entries[index] = Color.FromArgb(index, index, index);
					index++;
				}
				while (index <= 255);
				palette = colorPalette;
				bitmap.Dispose();
			}
			return palette;
		}
		
		/// <summary>
		/// Always returns a 100x75 bitmap with the image centred and its aspect ratio kept; the
		/// margins stay transparent.
		/// </summary>
		private Bitmap GenThumbnail(Bitmap bmp)
		{
			checked
			{
				int srcWidth = bmp.Width;
				int srcHeight = bmp.Height;
				int thumbWidth = 100;
				int thumbHeight = 75;
				int offsetX = 0;
				int offsetY = 0;
				// The image stays unscaled only when both sides are smaller. E.g. 60x40 is drawn
				// at 20,18, because Math.Round(17.5) rounds to even.
				if (srcWidth < 100 & srcHeight < 75)
				{
					thumbWidth = srcWidth;
					thumbHeight = srcHeight;
				}
				else if ((double)srcWidth / (double)srcHeight < 1.3333333333333333)
				{
					thumbHeight = 75;
					thumbWidth = (int)Math.Round(75d * ((double)srcWidth / (double)srcHeight));
				}
				else
				{
					thumbWidth = 100;
					thumbHeight = (int)Math.Round(100d * ((double)srcHeight / (double)srcWidth));
				}
				offsetY = (int)Math.Round((75 - thumbHeight) / 2d);
				offsetX = (int)Math.Round((100 - thumbWidth) / 2d);
				Bitmap thumbnail = new Bitmap(100, 75);
				Graphics graphics = Graphics.FromImage(thumbnail);
				graphics.Clear(Color.Transparent);
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.SmoothingMode = SmoothingMode.HighQuality;
				graphics.DrawImage(bmp, new System.Drawing.Rectangle(offsetX, offsetY, thumbWidth, thumbHeight), new System.Drawing.Rectangle(0, 0, srcWidth, srcHeight), GraphicsUnit.Pixel);
				graphics.Dispose();
				return thumbnail;
			}
		}
		
		/// <summary>
		/// Writes xbm as JPEG at Config.图像质量 to tempxx.jpg in the Personal folder, builds a
		/// one-page PDF from it, then deletes the file. SetResolution changes the caller's bitmap.
		/// </summary>
		private void  导出PDF函数(string savePdfPath, Bitmap xbm)
		{
			string tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "tempxx.jpg");
			System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters();
			checked
			{
				encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Config.图像质量);
				System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
				System.Drawing.Imaging.ImageCodecInfo jpegCodec = null;
				// The last encoder with MIME type image/jpeg is the one used.
				for (int i = 0; i < encoders.Length; i++)
				{
					System.Drawing.Imaging.ImageCodecInfo codec = encoders[i];
					if (Operators.CompareString(codec.MimeType, "image/jpeg", false) == 0)
					{
						jpegCodec = codec;
					}
				}

				if (Config.isDefaultDpi == 1)
				{
					xbm.SetResolution(h_dpi, v_dpi);
				}
				else
				{
					// An empty box keeps the previous Config value. Non-numeric text makes
					// Conversions.ToInteger throw before anything is saved.
					if (Operators.CompareString(TextBoxDPIX.Text, "", false) != 0)
					{
						Config.DpiX = Conversions.ToInteger(TextBoxDPIX.Text);
					}
					if (Operators.CompareString(TextBoxDPIY.Text, "", false) != 0)
					{
						Config.DpiY = Conversions.ToInteger(TextBoxDPIY.Text);
					}
					xbm.SetResolution(Config.DpiX, Config.DpiY);
				}
				xbm.Save(tempPath, jpegCodec, encoderParameters);
				// Paths are passed as gb2312 bytes. The temp file is deleted only after pdf_end
				// returns.
				pdf_start(Encoding.GetEncoding("gb2312").GetBytes(savePdfPath));
				pdf_addPage(Encoding.GetEncoding("gb2312").GetBytes(tempPath));
				pdf_end();
				File.Delete(tempPath);
			}
		}

	}
}
