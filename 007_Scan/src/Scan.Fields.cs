/*
 * Builds the Scan form, wires its handlers and holds the state that the form's other parts share.
 * The constructor lets InitializeComponent create the controls, then attaches the handlers those
 * parts define. The fields hold the camera's unmanaged and managed frame buffers and the display's
 * zoom, offset and rotation. They also hold the flags through which clicks and timers hand a photo
 * request to the frame handler 主头处理.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Scan
{
	public partial class Scan : Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// InitializeComponent must come first, because the handlers below attach to controls it
		/// creates, and += on a still-null control field throws NullReferenceException.
		/// </summary>
		public Scan()
		{
			InitializeComponent();
			// With KeyPreview the form sees a key before the focused control does, so Scan_KeyDown
			// gets F12 wherever focus is; Timer连拍_Tick calls Scan_KeyDown with F12 directly.
			KeyPreview = true;
			Load += Scan_Load;
			FormClosing += Scan_FormClosing;
			FormClosed += Scan_FormClosed;
			Resize += Scan_Resize;
			MouseWheel += Scan_MouseWheel;
			KeyDown += Scan_KeyDown;
			Button主图像设置.Click += Button主图像设置_Click;
			Button连拍.Click += Button连拍_Click;
			Button配水印.Click += Button配水印_Click;
			ListView1.AfterLabelEdit += ListView1_AfterLabelEdit;
			ListView1.MouseMove += ListView1_MouseMove;
			ListView1.DoubleClick += ListView1_DoubleClick;
			删除ToolStripMenuItem.Click += 删除ToolStripMenuItem1_Click;
			打开ToolStripMenuItem.Click += 打开ToolStripMenuItem_Click;
			复制ToolStripMenuItem.Click += 复制ToolStripMenuItem_Click;
			重命名ToolStripMenuItem.Click += 重命名ToolStripMenuItem_Click;
			属性ToolStripMenuItem.Click += 属性ToolStripMenuItem_Click;
			ToolStripButton退出全屏.Click += ToolStripButton退出全屏_Click;
			ToolStripButton左旋1.Click += ToolStripButton左旋1_Click;
			ToolStripButton右旋1.Click += ToolStripButton右旋1_Click;
			ToolStripButton缩小1.Click += ToolStripButton缩小1_Click;
			ToolStripButton放大1.Click += ToolStripButton放大1_Click;
			ToolStripButton裁剪.Click += ToolStripButton裁剪_Click;
			ToolStripButton左旋.Click += ToolStripButton左旋_Click;
			ToolStripButton右旋.Click += ToolStripButton右旋_Click;
			ToolStripButton缩小.Click += ToolStripButton缩小_Click;
			ToolStripButton放大.Click += ToolStripButton放大_Click;
			ToolStripButton实际像素.Click += ToolStripButton实际像素_Click;
			ToolStripButton全屏.Click += ToolStripButton全屏_Click;
			Timer_CheckDev.Tick += Timer_CheckDev_Tick;
			Timer1.Tick += Timer1_Tick;
			TimerClose.Tick += TimerClose_Tick;
			Timer智能连拍.Tick += Timer智能连拍_Tick;
			Panel10.MouseDown += Panel10_MouseDown;
			Panel10.MouseMove += Panel10_MouseMove;
			Panel10.MouseUp += Panel10_MouseUp;
			Panel11.MouseMove += Panel11_MouseMove;
			Panel11.MouseUp += Panel11_MouseUp;
			CheckBox水平.CheckedChanged += CheckBox水平_CheckedChanged;
			CheckBox图像合并.CheckedChanged += CheckBox图像合并_CheckedChanged;
			CheckBox垂直.CheckedChanged += CheckBox垂直_CheckedChanged;
			CheckBox打水印.CheckedChanged += CheckBox打水印_CheckedChanged;
			RadioButton多图.CheckedChanged += RadioButton多图_CheckedChanged;
			ComboBox文件类型.SelectedIndexChanged += ComboBox文件类型_SelectedIndexChanged;
			ComboBox颜色格式.SelectedIndexChanged += ComboBox颜色格式_SelectedIndexChanged;
			ComboBox主摄像头.SelectedIndexChanged += ComboBox主摄像头_SelectedIndexChanged;
			ComboBox主头分辨率.SelectedIndexChanged += ComboBox主头分辨率_SelectedIndexChanged;
			// TimerFocus starts here in the constructor, before Load has run.
			TimerFocus.Start();
			Button主头拍照.Click += MainPhotoHandler;
			Button12.Click += MainPhotoHandler;
			CheckBox自动纠偏.CheckedChanged += CheckBox自动纠偏_CheckedChanged;
			Panel11.MouseDown += Panel11_MouseDown;
			Button定时连拍.Click += Button定时连拍_Click;
			Timer连拍.Tick += Timer连拍_Tick;
			CheckBox2.CheckedChanged += 身份证模式_CheckedChanged;
		}

		/// <summary>
		/// base.Dispose sits in finally, so the form is disposed even when disposing components
		/// throws; components is disposed only when disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		// Controls that InitializeComponent creates
		internal Button Button主图像设置, Button12, Button连拍, Button定时连拍, Button主头拍照, Button配水印;
		internal ListView ListView1;
		internal ContextMenuStrip ContextMenuStrip1;
		internal ToolStripMenuItem 删除ToolStripMenuItem, 打开ToolStripMenuItem, 复制ToolStripMenuItem, 重命名ToolStripMenuItem, 属性ToolStripMenuItem;
		internal ToolStripSeparator ToolStripSeparator1;
		internal ImageList ImageList1;
		internal ToolStrip ToolStrip3, ToolStrip2, ToolStrip1;
		internal ToolStripButton ToolStripButton退出全屏, ToolStripButton左旋1, ToolStripButton右旋1, ToolStripButton缩小1, ToolStripButton放大1, ToolStripButton裁剪, ToolStripButton左旋, ToolStripButton右旋, ToolStripButton缩小, ToolStripButton放大, ToolStripButton实际像素, ToolStripButton全屏;
		/// <summary>
		/// Timer连拍 and Timer智能连拍 are started by the continuous-shooting modes and are both stopped
		/// by 连拍结束.
		/// </summary>
		internal Timer Timer连拍, Timer_CheckDev, Timer1, TimerClose, Timer智能连拍;
		internal FolderBrowserDialog FolderBrowserDialog1;
		internal Panel Panel8, Panel1, Panel10, Panel11, Panel2, Panel3;
		internal PictureBox PictureBox2;
		internal CheckBox CheckBox水平, CheckBox图像合并, CheckBox垂直, CheckBox自动纠偏, CheckBox打水印;
		internal GroupBox GroupBox7, GroupBox1, GroupBox8;
		internal TabControl TabControl1;
		internal TabPage TabPage1, TabPage2;
		internal RadioButton RadioButton多图;
		internal ComboBox ComboBox主头分辨率, ComboBox主摄像头;
		internal Label Label3, Label2;

		// Backing fields of the WithEvents properties
		private RadioButton _RadioButton单图, _RadioButton缩放, _RadioButton1比1, _RadioButton1, _RadioButton3, _RadioButton2, _RadioButton4, _RadioButton5, _RadioButton6, _RadioButton7, _RadioButton8, _RadioButton9;
		private Timer _Timer图像合并, _Timer2切换, _Timer3切换, _TimerFocus;
		private GroupBox _GroupBox4, _GroupBox12, _GroupBox15, _GroupBox14, _GroupBox3, _GroupBox6, _GroupBox9, _GroupBox11, _GroupBoxDir, _GroupBoxPCount, _GroupBox5, _GroupBox10, _GroupBox2, _GroupBox18, _GroupBox17, _GroupBox13;
		private TrackBar _TrackBar图像质量, _TrackBar曝光, _TrackBar亮度;
		private Label _Label图像质量, _Label曝光, _Label亮度, _Label7, _Label6, _Label9, _Label8, _Label11, _Label10, _Label12, _Label14, _Label13, _Label1, _Label5, _Label4, _Label15, _Label16, _Label17, _Label18;
		private Button _ButtonPDF, _Button打印, _ButtonTIF, _Button默认, _ButtonLoad, _Button副头拍照, _Button浏览, _Button副头设置;
		private ToolStripMenuItem _ToolStripMenuItem1, _ToolStripMenuItem2, _ToolStripMenuItem全选, _清除ToolStripMenuItem;
		private PrintDialog _PrintDialog1;
		private PrintPreviewDialog _PrintPreviewDialog1;
		private Panel _Panel6;
		private CheckBox _CheckBox自动曝光, _CheckBox保留素材, _CheckBoxFour, _CheckBoxTwo, _CheckBox多页PDF, _CheckBoxDelBackCol, _CheckBoxQR, _CheckBoxDir, _CheckBoxPDF加密, _CheckBoxSound, _CheckBox1, _CheckBox打开副摄像头, _CheckBox与主画合并, _CheckBox2;
		private PictureBox _PictureBox3;
		private ToolStripButton _ToolStripButton适合大小, _ToolStripButton退出, _ToolStripButtonFocus;
		private TextBox _TextBox后缀, _TextBox命名, _TextBox文件目录, _TextBoxDPIY, _TextBoxDPIX, _TextBoxDistance;
		private OpenFileDialog _OpenFileDialog1;
		private BlackEdgeToWhite.BlackEdgeToWhite _BlackEdgeToWhite1;
		private TabPage _TabPage3;
		private ComboBox _ComboBox副头分辨率, _ComboBox副摄像头, _ComboBox颜色格式, _ComboBox文件类型;
		private PageSetupDialog _psd;
		private System.Drawing.Printing.PrintDocument _PrintDocument1;
		private StatusBarPanel _sbProgress;

		// State
		internal configObject Config;
		private mainCam myMainCam;
		private secondCam mySecCam;
		internal Mywatermark mWaterMark;
		/// <summary>
		/// goflag is false while OpenCamera sets up its buffers, after a failed open, after
		/// CloseCamera and while 主头处理 handles a frame; it turns true once the buffers are ready and
		/// again after each frame.
		/// </summary>
		private bool isOpenMainCam, isOpenSecCam, isExistCam, goflag, goflag2, isComboboxchange1, iscomboboxchang2, isAutoFocusThrRun;
		private int allCamCount, 翻转角度, 副头翻转角度;
		/// <summary>
		/// bufo holds w*h*3 unmanaged bytes (640x480 gives 921,600). CloseCamera frees it and
		/// resets it to IntPtr.Zero, which tells OpenCamera whether an old buffer must be freed
		/// first.
		/// </summary>
		private IntPtr bufo, bufo2;
		private int[] mImgWidth, mImgHeight, sImgWidth, sImgHeight;
		/// <summary>
		/// mainBuf, one byte longer than a w*h*3 frame, receives each main frame; vsBuf is a copy
		/// of mainBuf taken when smart shooting starts a check, giving the earlier frame to compare
		/// with.
		/// </summary>
		private byte[] mainBuf, secBuf, vsBuf, transBuf, CMP_SRC, CMP_BUF;
		/// <summary>
		/// 放大倍数 is a percentage: at 150 a 640-pixel row is drawn 960 wide. A non-negative 图片起始X is
		/// scaled too, so 100 at 200% shifts the picture 200 pixels left. RoateCount counts
		/// clockwise quarter turns: 1 is 90°, 2 is 180° and any other non-zero value is 270°.
		/// </summary>
		private int ImgWidth, ImgHeight, 图片宽度, 图片高度, 图片起始X, 图片起始Y, 放大倍数 = 100, RoateCount;
		private Bitmap CAM1_img, GetBmp, S_bm, secIMG, bm_缓存;
		private int 亮度默认值, 曝光默认值, 曝光最小值, 曝光最大值;
		/// <summary>
		/// v_dpi sizes the ID-card gap when isDefaultDpi is 1: 5 cm at 96 dpi gives
		/// round(5*96/2.54) = 189 pixels.
		/// </summary>
		private float h_dpi = 96, v_dpi = 96; // the 默认 DPI until a photo reads the screen's
		/// <summary>
		/// isGetBmp asks 主头处理 for a photo from the next frame. In crop mode (isCut) that frame goes
		/// to GetBmp instead, and isJoinTakePhoto makes a merged shot wait for the second camera.
		/// startWiseShoot copies mainBuf into vsBuf once, then clears itself.
		/// </summary>
		private bool isGetBmp, isGetSecBmp, isJoinTakePhoto, JoinInMainCam, isCopy, isCopytoprint, isSFZshoot, isWiseShoot, startWiseShoot, isljb, isSteady2;
		private int wisecount, xcValue, RangeValue, SteadyCount2, FocuCount, CcFocuCount;
		private string BarCodeStr = "", BarString = "";
		private int BarCount, print_type;
		private string printpath;
		private Bitmap oneBmp, twoBmp, threeBmp, fourBmp, backgroundBmp;
		private int takePhotoCount, mergeCount, mergeDire;
		private bool multiPDFCombine;
		private string multiPDFpath;
		private int thePdfCount;
		private List<string> pdfPathList = new List<string>(), tifPathList = new List<string>();
		private bool isCut, isDragRcDraw, 左键按下;
		private Cursor myCursor;
		private int[] cutCorners = new int[4];
		private Rectangle RcDraw, top_rec, TopRight_rec, Right_rec, BottomRight_rec, Bottom_rec, BottomLeft_rec, Left_rec, TopLeft_rec;
		private Point point1_rec, point2_rec;
		private int mIndex;
		private string oldFilenName, newFilenName, renameFolder;
		private bool CharIsNormal = true;
		private int ScanFormTop, ScanFormLeft, ScanFormWidth, ScanFormHeight, CurCount, CursorX, CursorY, close_state;
		/// <summary>
		/// These are given back when ID-card mode turns off: a tmpBlackEdgeToWhite of 1 checks
		/// CheckBox1, and any other value clears it.
		/// </summary>
		private bool tmpCutType;
		private int tmpBlackEdgeToWhite;
	}
}
