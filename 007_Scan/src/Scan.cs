/*
 * Creates and lays out the scanning window's controls: a thumbnail list with a context menu, a
 * preview area, settings tabs, toolbars, capture buttons and timers.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Xml.Linq;

namespace Scan
{
	[DesignerGenerated()]
	public partial class Scan : Form
	{
		/// <summary>
		/// Layout is suspended on each container before its properties are set and resumed at the
		/// end, so positions are computed once.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Scan));
			Button主图像设置 = new System.Windows.Forms.Button();
			ListView1 = new System.Windows.Forms.ListView();
			ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
			清除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			ToolStripMenuItem全选 = new System.Windows.Forms.ToolStripMenuItem();
			删除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			打开ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			复制ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			重命名ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			属性ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			ImageList1 = new System.Windows.Forms.ImageList(components);
			ToolStrip3 = new System.Windows.Forms.ToolStrip();
			ToolStripButton退出全屏 = new System.Windows.Forms.ToolStripButton();
			Timer连拍 = new System.Windows.Forms.Timer(components);
			FolderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			Timer_CheckDev = new System.Windows.Forms.Timer(components);
			Button12 = new System.Windows.Forms.Button();
			ToolStrip2 = new System.Windows.Forms.ToolStrip();
			ToolStripButton左旋1 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton右旋1 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton缩小1 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton放大1 = new System.Windows.Forms.ToolStripButton();
			Panel8 = new System.Windows.Forms.Panel();
			PictureBox3 = new System.Windows.Forms.PictureBox();
			PictureBox2 = new System.Windows.Forms.PictureBox();
			CheckBox水平 = new System.Windows.Forms.CheckBox();
			GroupBox7 = new System.Windows.Forms.GroupBox();
			CheckBox图像合并 = new System.Windows.Forms.CheckBox();
			GroupBoxDir = new System.Windows.Forms.GroupBox();
			Label10 = new System.Windows.Forms.Label();
			CheckBox垂直 = new System.Windows.Forms.CheckBox();
			GroupBoxPCount = new System.Windows.Forms.GroupBox();
			CheckBoxFour = new System.Windows.Forms.CheckBox();
			CheckBoxTwo = new System.Windows.Forms.CheckBox();
			Label11 = new System.Windows.Forms.Label();
			Button连拍 = new System.Windows.Forms.Button();
			Button定时连拍 = new System.Windows.Forms.Button();
			Button主头拍照 = new System.Windows.Forms.Button();
			ToolStrip1 = new System.Windows.Forms.ToolStrip();
			ToolStripButtonFocus = new System.Windows.Forms.ToolStripButton();
			ToolStripButton裁剪 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton左旋 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton右旋 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton适合大小 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton缩小 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton放大 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton实际像素 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton全屏 = new System.Windows.Forms.ToolStripButton();
			ToolStripButton退出 = new System.Windows.Forms.ToolStripButton();
			Panel1 = new System.Windows.Forms.Panel();
			ButtonLoad = new System.Windows.Forms.Button();
			Panel10 = new System.Windows.Forms.Panel();
			Panel11 = new System.Windows.Forms.Panel();
			TabControl1 = new System.Windows.Forms.TabControl();
			TabPage1 = new System.Windows.Forms.TabPage();
			Panel2 = new System.Windows.Forms.Panel();
			GroupBox2 = new System.Windows.Forms.GroupBox();
			Label1 = new System.Windows.Forms.Label();
			TextBox文件目录 = new System.Windows.Forms.TextBox();
			Button浏览 = new System.Windows.Forms.Button();
			ComboBox颜色格式 = new System.Windows.Forms.ComboBox();
			ComboBox文件类型 = new System.Windows.Forms.ComboBox();
			Label5 = new System.Windows.Forms.Label();
			Label4 = new System.Windows.Forms.Label();
			GroupBox11 = new System.Windows.Forms.GroupBox();
			RadioButton7 = new System.Windows.Forms.RadioButton();
			RadioButton4 = new System.Windows.Forms.RadioButton();
			RadioButton3 = new System.Windows.Forms.RadioButton();
			TextBox后缀 = new System.Windows.Forms.TextBox();
			Label9 = new System.Windows.Forms.Label();
			RadioButton2 = new System.Windows.Forms.RadioButton();
			Label8 = new System.Windows.Forms.Label();
			TextBox命名 = new System.Windows.Forms.TextBox();
			RadioButton1 = new System.Windows.Forms.RadioButton();
			GroupBox6 = new System.Windows.Forms.GroupBox();
			Label12 = new System.Windows.Forms.Label();
			CheckBox多页PDF = new System.Windows.Forms.CheckBox();
			CheckBox保留素材 = new System.Windows.Forms.CheckBox();
			GroupBox1 = new System.Windows.Forms.GroupBox();
			CheckBox1 = new System.Windows.Forms.CheckBox();
			RadioButton多图 = new System.Windows.Forms.RadioButton();
			RadioButton单图 = new System.Windows.Forms.RadioButton();
			CheckBox自动纠偏 = new System.Windows.Forms.CheckBox();
			ComboBox主头分辨率 = new System.Windows.Forms.ComboBox();
			ComboBox主摄像头 = new System.Windows.Forms.ComboBox();
			Label3 = new System.Windows.Forms.Label();
			Label2 = new System.Windows.Forms.Label();
			TabPage2 = new System.Windows.Forms.TabPage();
			Panel3 = new System.Windows.Forms.Panel();
			GroupBox13 = new System.Windows.Forms.GroupBox();
			CheckBox2 = new System.Windows.Forms.CheckBox();
			Label17 = new System.Windows.Forms.Label();
			TextBoxDistance = new System.Windows.Forms.TextBox();
			Label18 = new System.Windows.Forms.Label();
			GroupBox18 = new System.Windows.Forms.GroupBox();
			TextBoxDPIY = new System.Windows.Forms.TextBox();
			TextBoxDPIX = new System.Windows.Forms.TextBox();
			Label15 = new System.Windows.Forms.Label();
			Label16 = new System.Windows.Forms.Label();
			RadioButton8 = new System.Windows.Forms.RadioButton();
			RadioButton9 = new System.Windows.Forms.RadioButton();
			GroupBox3 = new System.Windows.Forms.GroupBox();
			Button默认 = new System.Windows.Forms.Button();
			CheckBox自动曝光 = new System.Windows.Forms.CheckBox();
			Label曝光 = new System.Windows.Forms.Label();
			Label亮度 = new System.Windows.Forms.Label();
			TrackBar曝光 = new System.Windows.Forms.TrackBar();
			TrackBar亮度 = new System.Windows.Forms.TrackBar();
			Label7 = new System.Windows.Forms.Label();
			Label6 = new System.Windows.Forms.Label();
			GroupBox5 = new System.Windows.Forms.GroupBox();
			CheckBoxSound = new System.Windows.Forms.CheckBox();
			CheckBoxPDF加密 = new System.Windows.Forms.CheckBox();
			CheckBoxDir = new System.Windows.Forms.CheckBox();
			CheckBoxQR = new System.Windows.Forms.CheckBox();
			CheckBoxDelBackCol = new System.Windows.Forms.CheckBox();
			GroupBox4 = new System.Windows.Forms.GroupBox();
			Label图像质量 = new System.Windows.Forms.Label();
			TrackBar图像质量 = new System.Windows.Forms.TrackBar();
			GroupBox12 = new System.Windows.Forms.GroupBox();
			RadioButton5 = new System.Windows.Forms.RadioButton();
			RadioButton6 = new System.Windows.Forms.RadioButton();
			Button打印 = new System.Windows.Forms.Button();
			RadioButton1比1 = new System.Windows.Forms.RadioButton();
			RadioButton缩放 = new System.Windows.Forms.RadioButton();
			GroupBox8 = new System.Windows.Forms.GroupBox();
			Button配水印 = new System.Windows.Forms.Button();
			CheckBox打水印 = new System.Windows.Forms.CheckBox();
			TabPage3 = new System.Windows.Forms.TabPage();
			GroupBox17 = new System.Windows.Forms.GroupBox();
			Button副头设置 = new System.Windows.Forms.Button();
			GroupBox10 = new System.Windows.Forms.GroupBox();
			CheckBox打开副摄像头 = new System.Windows.Forms.CheckBox();
			Button副头拍照 = new System.Windows.Forms.Button();
			ComboBox副头分辨率 = new System.Windows.Forms.ComboBox();
			CheckBox与主画合并 = new System.Windows.Forms.CheckBox();
			ComboBox副摄像头 = new System.Windows.Forms.ComboBox();
			Label14 = new System.Windows.Forms.Label();
			Label13 = new System.Windows.Forms.Label();
			Panel6 = new System.Windows.Forms.Panel();
			GroupBox14 = new System.Windows.Forms.GroupBox();
			ButtonPDF = new System.Windows.Forms.Button();
			ButtonTIF = new System.Windows.Forms.Button();
			GroupBox15 = new System.Windows.Forms.GroupBox();
			BlackEdgeToWhite1 = new BlackEdgeToWhite.BlackEdgeToWhite();
			GroupBox9 = new System.Windows.Forms.GroupBox();
			Timer1 = new System.Windows.Forms.Timer(components);
			TimerClose = new System.Windows.Forms.Timer(components);
			Timer智能连拍 = new System.Windows.Forms.Timer(components);
			Timer图像合并 = new System.Windows.Forms.Timer(components);
			Timer2切换 = new System.Windows.Forms.Timer(components);
			Timer3切换 = new System.Windows.Forms.Timer(components);
			PrintDialog1 = new System.Windows.Forms.PrintDialog();
			PrintPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			TimerFocus = new System.Windows.Forms.Timer(components);
			ContextMenuStrip1.SuspendLayout();
			ToolStrip3.SuspendLayout();
			ToolStrip2.SuspendLayout();
			Panel8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(PictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(PictureBox2)).BeginInit();
			GroupBox7.SuspendLayout();
			GroupBoxDir.SuspendLayout();
			GroupBoxPCount.SuspendLayout();
			ToolStrip1.SuspendLayout();
			Panel1.SuspendLayout();
			TabControl1.SuspendLayout();
			TabPage1.SuspendLayout();
			Panel2.SuspendLayout();
			GroupBox2.SuspendLayout();
			GroupBox11.SuspendLayout();
			GroupBox6.SuspendLayout();
			GroupBox1.SuspendLayout();
			TabPage2.SuspendLayout();
			Panel3.SuspendLayout();
			GroupBox13.SuspendLayout();
			GroupBox18.SuspendLayout();
			GroupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(TrackBar曝光)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(TrackBar亮度)).BeginInit();
			GroupBox5.SuspendLayout();
			GroupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(TrackBar图像质量)).BeginInit();
			GroupBox12.SuspendLayout();
			GroupBox8.SuspendLayout();
			TabPage3.SuspendLayout();
			GroupBox17.SuspendLayout();
			GroupBox10.SuspendLayout();
			Panel6.SuspendLayout();
			GroupBox14.SuspendLayout();
			GroupBox15.SuspendLayout();
			GroupBox9.SuspendLayout();
			SuspendLayout();
			//
			// Button主图像设置
			//
			Button主图像设置.AutoSize = true;
			Button主图像设置.Location = new System.Drawing.Point(120, 106);
			Button主图像设置.Name = "Button主图像设置";
			Button主图像设置.Size = new System.Drawing.Size(85, 28);
			Button主图像设置.TabIndex = 0;
			Button主图像设置.Text = "更 多";
			Button主图像设置.UseVisualStyleBackColor = true;
			//
			// ListView1
			//
			ListView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			ListView1.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
			ListView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			ListView1.ContextMenuStrip = ContextMenuStrip1;
			ListView1.LabelEdit = true;
			ListView1.LargeImageList = ImageList1;
			ListView1.Location = new System.Drawing.Point(3, 5);
			ListView1.Name = "ListView1";
			ListView1.Size = new System.Drawing.Size(165, 620);
			ListView1.TabIndex = 7;
			ListView1.UseCompatibleStateImageBehavior = false;
			//
			// ContextMenuStrip1
			//
			ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				清除ToolStripMenuItem,
				ToolStripMenuItem全选,
				删除ToolStripMenuItem,
				打开ToolStripMenuItem,
				复制ToolStripMenuItem,
				ToolStripMenuItem2,
				ToolStripMenuItem1,
				重命名ToolStripMenuItem,
				ToolStripSeparator1,
				属性ToolStripMenuItem});
			ContextMenuStrip1.Name = "ContextMenuStrip1";
			ContextMenuStrip1.Size = new System.Drawing.Size(162, 208);
			//
			// 清除ToolStripMenuItem
			//
			清除ToolStripMenuItem.Name = "清除ToolStripMenuItem";
			清除ToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			清除ToolStripMenuItem.Text = "清空列表";
			//
			// ToolStripMenuItem全选
			//
			ToolStripMenuItem全选.Name = "ToolStripMenuItem全选";
			ToolStripMenuItem全选.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A;
			ToolStripMenuItem全选.Size = new System.Drawing.Size(161, 22);
			ToolStripMenuItem全选.Text = "全选";
			//
			// 删除ToolStripMenuItem
			//
			删除ToolStripMenuItem.Name = "删除ToolStripMenuItem";
			删除ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			删除ToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			删除ToolStripMenuItem.Text = "删除";
			//
			// 打开ToolStripMenuItem
			//
			打开ToolStripMenuItem.Name = "打开ToolStripMenuItem";
			打开ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
			打开ToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			打开ToolStripMenuItem.Text = "打开";
			//
			// 复制ToolStripMenuItem
			//
			复制ToolStripMenuItem.Name = "复制ToolStripMenuItem";
			复制ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
			复制ToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			复制ToolStripMenuItem.Text = "复制";
			//
			// ToolStripMenuItem2
			//
			ToolStripMenuItem2.Name = "ToolStripMenuItem2";
			ToolStripMenuItem2.Size = new System.Drawing.Size(161, 22);
			ToolStripMenuItem2.Text = "打印预览";
			//
			// ToolStripMenuItem1
			//
			ToolStripMenuItem1.Name = "ToolStripMenuItem1";
			ToolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
			ToolStripMenuItem1.Size = new System.Drawing.Size(161, 22);
			ToolStripMenuItem1.Text = "打印";
			//
			// 重命名ToolStripMenuItem
			//
			重命名ToolStripMenuItem.Name = "重命名ToolStripMenuItem";
			重命名ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M;
			重命名ToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			重命名ToolStripMenuItem.Text = "重命名";
			//
			// ToolStripSeparator1
			//
			ToolStripSeparator1.Name = "ToolStripSeparator1";
			ToolStripSeparator1.Size = new System.Drawing.Size(158, 6);
			//
			// 属性ToolStripMenuItem
			//
			属性ToolStripMenuItem.Name = "属性ToolStripMenuItem";
			属性ToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			属性ToolStripMenuItem.Text = "属性";
			//
			// ImageList1
			//
			ImageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ImageList1.ImageSize = new System.Drawing.Size(100, 75);
			ImageList1.TransparentColor = System.Drawing.Color.Transparent;
			//
			// ToolStrip3
			//
			ToolStrip3.Dock = System.Windows.Forms.DockStyle.None;
			ToolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			ToolStrip3.ImageScalingSize = new System.Drawing.Size(28, 28);
			ToolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				ToolStripButton退出全屏});
			ToolStrip3.Location = new System.Drawing.Point(327, 12);
			ToolStrip3.Name = "ToolStrip3";
			ToolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			ToolStrip3.Size = new System.Drawing.Size(35, 35);
			ToolStrip3.TabIndex = 7;
			ToolStrip3.Text = "ToolStrip3";
			//
			// ToolStripButton退出全屏
			//
			ToolStripButton退出全屏.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton退出全屏.Image = global::Scan.My.Resources.Resources.全屏;
			ToolStripButton退出全屏.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton退出全屏.Name = "ToolStripButton退出全屏";
			ToolStripButton退出全屏.Size = new System.Drawing.Size(32, 32);
			//
			// Timer_CheckDev
			//
			Timer_CheckDev.Interval = 1000;
			//
			// Button12
			//
			Button12.Location = new System.Drawing.Point(242, 16);
			Button12.Name = "Button12";
			Button12.Size = new System.Drawing.Size(62, 28);
			Button12.TabIndex = 6;
			Button12.Text = "拍照";
			Button12.UseVisualStyleBackColor = true;
			//
			// ToolStrip2
			//
			ToolStrip2.Dock = System.Windows.Forms.DockStyle.None;
			ToolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			ToolStrip2.ImageScalingSize = new System.Drawing.Size(28, 28);
			ToolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				ToolStripButton左旋1,
				ToolStripButton右旋1,
				ToolStripButton缩小1,
				ToolStripButton放大1});
			ToolStrip2.Location = new System.Drawing.Point(21, 12);
			ToolStrip2.Name = "ToolStrip2";
			ToolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			ToolStrip2.Size = new System.Drawing.Size(191, 35);
			ToolStrip2.TabIndex = 0;
			ToolStrip2.Text = "ToolStrip2";
			//
			// ToolStripButton左旋1
			//
			ToolStripButton左旋1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton左旋1.Image = global::Scan.My.Resources.Resources.左旋转;
			ToolStripButton左旋1.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton左旋1.Margin = new System.Windows.Forms.Padding(0, 1, 20, 2);
			ToolStripButton左旋1.Name = "ToolStripButton左旋1";
			ToolStripButton左旋1.Size = new System.Drawing.Size(32, 32);
			//
			// ToolStripButton右旋1
			//
			ToolStripButton右旋1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton右旋1.Image = global::Scan.My.Resources.Resources.右旋转;
			ToolStripButton右旋1.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton右旋1.Margin = new System.Windows.Forms.Padding(0, 1, 20, 2);
			ToolStripButton右旋1.Name = "ToolStripButton右旋1";
			ToolStripButton右旋1.Size = new System.Drawing.Size(32, 32);
			//
			// ToolStripButton缩小1
			//
			ToolStripButton缩小1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton缩小1.Image = global::Scan.My.Resources.Resources.缩小;
			ToolStripButton缩小1.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton缩小1.Margin = new System.Windows.Forms.Padding(0, 1, 20, 2);
			ToolStripButton缩小1.Name = "ToolStripButton缩小1";
			ToolStripButton缩小1.Size = new System.Drawing.Size(32, 32);
			//
			// ToolStripButton放大1
			//
			ToolStripButton放大1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton放大1.Image = global::Scan.My.Resources.Resources.放大;
			ToolStripButton放大1.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton放大1.Name = "ToolStripButton放大1";
			ToolStripButton放大1.Size = new System.Drawing.Size(32, 32);
			//
			// Panel8
			//
			Panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			Panel8.Controls.Add(PictureBox3);
			Panel8.Controls.Add(ToolStrip3);
			Panel8.Controls.Add(Button12);
			Panel8.Controls.Add(PictureBox2);
			Panel8.Controls.Add(ToolStrip2);
			Panel8.Location = new System.Drawing.Point(525, 416);
			Panel8.Name = "Panel8";
			Panel8.Size = new System.Drawing.Size(383, 56);
			Panel8.TabIndex = 9;
			//
			// PictureBox3
			//
			PictureBox3.Location = new System.Drawing.Point(327, 45);
			PictureBox3.Name = "PictureBox3";
			PictureBox3.Size = new System.Drawing.Size(66, 3);
			PictureBox3.TabIndex = 5;
			PictureBox3.TabStop = false;
			//
			// PictureBox2
			//
			PictureBox2.Location = new System.Drawing.Point(21, 45);
			PictureBox2.Name = "PictureBox2";
			PictureBox2.Size = new System.Drawing.Size(222, 3);
			PictureBox2.TabIndex = 5;
			PictureBox2.TabStop = false;
			//
			// CheckBox水平
			//
			CheckBox水平.AutoSize = true;
			CheckBox水平.Location = new System.Drawing.Point(121, 14);
			CheckBox水平.Name = "CheckBox水平";
			CheckBox水平.Size = new System.Drawing.Size(48, 16);
			CheckBox水平.TabIndex = 1;
			CheckBox水平.Text = "水平";
			CheckBox水平.UseVisualStyleBackColor = true;
			//
			// GroupBox7
			//
			GroupBox7.Controls.Add(CheckBox图像合并);
			GroupBox7.Controls.Add(GroupBoxDir);
			GroupBox7.Controls.Add(GroupBoxPCount);
			GroupBox7.Location = new System.Drawing.Point(5, 412);
			GroupBox7.Name = "GroupBox7";
			GroupBox7.Size = new System.Drawing.Size(210, 100);
			GroupBox7.TabIndex = 3;
			GroupBox7.TabStop = false;
			GroupBox7.Text = "图像合并";
			//
			// CheckBox图像合并
			//
			CheckBox图像合并.AutoSize = true;
			CheckBox图像合并.Location = new System.Drawing.Point(13, 20);
			CheckBox图像合并.Name = "CheckBox图像合并";
			CheckBox图像合并.Size = new System.Drawing.Size(72, 16);
			CheckBox图像合并.TabIndex = 0;
			CheckBox图像合并.Text = "图像合并";
			CheckBox图像合并.UseVisualStyleBackColor = true;
			//
			// GroupBoxDir
			//
			GroupBoxDir.Controls.Add(Label10);
			GroupBoxDir.Controls.Add(CheckBox垂直);
			GroupBoxDir.Controls.Add(CheckBox水平);
			GroupBoxDir.Enabled = false;
			GroupBoxDir.Location = new System.Drawing.Point(10, 31);
			GroupBoxDir.Name = "GroupBoxDir";
			GroupBoxDir.Size = new System.Drawing.Size(189, 36);
			GroupBoxDir.TabIndex = 4;
			GroupBoxDir.TabStop = false;
			//
			// Label10
			//
			Label10.AutoSize = true;
			Label10.Location = new System.Drawing.Point(4, 14);
			Label10.Name = "Label10";
			Label10.Size = new System.Drawing.Size(41, 12);
			Label10.TabIndex = 2;
			Label10.Text = "方向：";
			//
			// CheckBox垂直
			//
			CheckBox垂直.AutoSize = true;
			CheckBox垂直.Location = new System.Drawing.Point(57, 14);
			CheckBox垂直.Name = "CheckBox垂直";
			CheckBox垂直.Size = new System.Drawing.Size(48, 16);
			CheckBox垂直.TabIndex = 1;
			CheckBox垂直.Text = "垂直";
			CheckBox垂直.UseVisualStyleBackColor = true;
			//
			// GroupBoxPCount
			//
			GroupBoxPCount.Controls.Add(CheckBoxFour);
			GroupBoxPCount.Controls.Add(CheckBoxTwo);
			GroupBoxPCount.Controls.Add(Label11);
			GroupBoxPCount.Enabled = false;
			GroupBoxPCount.Location = new System.Drawing.Point(10, 60);
			GroupBoxPCount.Name = "GroupBoxPCount";
			GroupBoxPCount.Size = new System.Drawing.Size(189, 36);
			GroupBoxPCount.TabIndex = 4;
			GroupBoxPCount.TabStop = false;
			//
			// CheckBoxFour
			//
			CheckBoxFour.AutoSize = true;
			CheckBoxFour.Location = new System.Drawing.Point(121, 13);
			CheckBoxFour.Name = "CheckBoxFour";
			CheckBoxFour.Size = new System.Drawing.Size(48, 16);
			CheckBoxFour.TabIndex = 5;
			CheckBoxFour.Text = "四页";
			CheckBoxFour.UseVisualStyleBackColor = true;
			//
			// CheckBoxTwo
			//
			CheckBoxTwo.AutoSize = true;
			CheckBoxTwo.Location = new System.Drawing.Point(57, 13);
			CheckBoxTwo.Name = "CheckBoxTwo";
			CheckBoxTwo.Size = new System.Drawing.Size(48, 16);
			CheckBoxTwo.TabIndex = 4;
			CheckBoxTwo.Text = "两页";
			CheckBoxTwo.UseVisualStyleBackColor = true;
			//
			// Label11
			//
			Label11.AutoSize = true;
			Label11.Location = new System.Drawing.Point(4, 14);
			Label11.Name = "Label11";
			Label11.Size = new System.Drawing.Size(41, 12);
			Label11.TabIndex = 3;
			Label11.Text = "页数：";
			//
			// Button连拍
			//
			Button连拍.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Button连拍.AutoSize = true;
			Button连拍.Location = new System.Drawing.Point(75, 11);
			Button连拍.Name = "Button连拍";
			Button连拍.Size = new System.Drawing.Size(75, 35);
			Button连拍.TabIndex = 7;
			Button连拍.Text = "智能连拍";
			Button连拍.UseVisualStyleBackColor = true;
			//
			// Button定时连拍
			//
			Button定时连拍.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Button定时连拍.AutoSize = true;
			Button定时连拍.Location = new System.Drawing.Point(151, 11);
			Button定时连拍.Name = "Button定时连拍";
			Button定时连拍.Size = new System.Drawing.Size(75, 35);
			Button定时连拍.TabIndex = 2;
			Button定时连拍.Text = "定时连拍";
			Button定时连拍.UseVisualStyleBackColor = true;
			//
			// Button主头拍照
			//
			Button主头拍照.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Button主头拍照.AutoSize = true;
			Button主头拍照.Location = new System.Drawing.Point(-1, 11);
			Button主头拍照.Name = "Button主头拍照";
			Button主头拍照.Size = new System.Drawing.Size(75, 35);
			Button主头拍照.TabIndex = 0;
			Button主头拍照.Text = "拍 照";
			Button主头拍照.UseVisualStyleBackColor = true;
			//
			// ToolStrip1
			//
			ToolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			ToolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			ToolStrip1.ImageScalingSize = new System.Drawing.Size(30, 30);
			ToolStrip1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			ToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				ToolStripButtonFocus,
				ToolStripButton裁剪,
				ToolStripButton左旋,
				ToolStripButton右旋,
				ToolStripButton适合大小,
				ToolStripButton缩小,
				ToolStripButton放大,
				ToolStripButton实际像素,
				ToolStripButton全屏,
				ToolStripButton退出});
			ToolStrip1.Location = new System.Drawing.Point(76, 11);
			ToolStrip1.Name = "ToolStrip1";
			ToolStrip1.Padding = new System.Windows.Forms.Padding(0);
			ToolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			ToolStrip1.Size = new System.Drawing.Size(392, 37);
			ToolStrip1.TabIndex = 4;
			ToolStrip1.Text = "ToolStrip1";
			//
			// ToolStripButtonFocus
			//
			ToolStripButtonFocus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButtonFocus.Image = global::Scan.My.Resources.Resources.focus;
			ToolStripButtonFocus.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButtonFocus.Name = "ToolStripButtonFocus";
			ToolStripButtonFocus.Size = new System.Drawing.Size(34, 34);
			ToolStripButtonFocus.ToolTipText = "对焦";
			//
			// ToolStripButton裁剪
			//
			ToolStripButton裁剪.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton裁剪.Image = global::Scan.My.Resources.Resources.裁剪;
			ToolStripButton裁剪.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton裁剪.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
			ToolStripButton裁剪.Name = "ToolStripButton裁剪";
			ToolStripButton裁剪.Size = new System.Drawing.Size(34, 34);
			ToolStripButton裁剪.ToolTipText = "裁切";
			//
			// ToolStripButton左旋
			//
			ToolStripButton左旋.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton左旋.Image = global::Scan.My.Resources.Resources.左旋转;
			ToolStripButton左旋.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton左旋.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
			ToolStripButton左旋.Name = "ToolStripButton左旋";
			ToolStripButton左旋.Size = new System.Drawing.Size(34, 34);
			ToolStripButton左旋.ToolTipText = "左旋";
			//
			// ToolStripButton右旋
			//
			ToolStripButton右旋.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton右旋.Image = global::Scan.My.Resources.Resources.右旋转;
			ToolStripButton右旋.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton右旋.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
			ToolStripButton右旋.Name = "ToolStripButton右旋";
			ToolStripButton右旋.Size = new System.Drawing.Size(34, 34);
			ToolStripButton右旋.ToolTipText = "右旋";
			//
			// ToolStripButton适合大小
			//
			ToolStripButton适合大小.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton适合大小.Image = global::Scan.My.Resources.Resources.适合大小;
			ToolStripButton适合大小.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton适合大小.Name = "ToolStripButton适合大小";
			ToolStripButton适合大小.Size = new System.Drawing.Size(34, 34);
			ToolStripButton适合大小.ToolTipText = "适合大小";
			//
			// ToolStripButton缩小
			//
			ToolStripButton缩小.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton缩小.Image = global::Scan.My.Resources.Resources.缩小;
			ToolStripButton缩小.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton缩小.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
			ToolStripButton缩小.Name = "ToolStripButton缩小";
			ToolStripButton缩小.Size = new System.Drawing.Size(34, 34);
			ToolStripButton缩小.ToolTipText = "缩小";
			//
			// ToolStripButton放大
			//
			ToolStripButton放大.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton放大.Image = global::Scan.My.Resources.Resources.放大;
			ToolStripButton放大.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton放大.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
			ToolStripButton放大.Name = "ToolStripButton放大";
			ToolStripButton放大.Size = new System.Drawing.Size(34, 34);
			ToolStripButton放大.ToolTipText = "放大";
			//
			// ToolStripButton实际像素
			//
			ToolStripButton实际像素.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton实际像素.Image = global::Scan.My.Resources.Resources.实际像素;
			ToolStripButton实际像素.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton实际像素.Name = "ToolStripButton实际像素";
			ToolStripButton实际像素.Size = new System.Drawing.Size(34, 34);
			ToolStripButton实际像素.ToolTipText = "实际大小";
			//
			// ToolStripButton全屏
			//
			ToolStripButton全屏.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton全屏.Image = global::Scan.My.Resources.Resources.全屏;
			ToolStripButton全屏.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton全屏.Name = "ToolStripButton全屏";
			ToolStripButton全屏.Size = new System.Drawing.Size(34, 34);
			ToolStripButton全屏.ToolTipText = "全屏";
			//
			// ToolStripButton退出
			//
			ToolStripButton退出.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			ToolStripButton退出.Image = global::Scan.My.Resources.Resources._exit;
			ToolStripButton退出.ImageTransparentColor = System.Drawing.Color.Magenta;
			ToolStripButton退出.Name = "ToolStripButton退出";
			ToolStripButton退出.Size = new System.Drawing.Size(34, 34);
			ToolStripButton退出.ToolTipText = "退出";
			//
			// Panel1
			//
			Panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			Panel1.Controls.Add(ButtonLoad);
			Panel1.Controls.Add(Panel10);
			Panel1.Controls.Add(ListView1);
			Panel1.Controls.Add(Panel11);
			Panel1.Controls.Add(TabControl1);
			Panel1.Controls.Add(Panel6);
			Panel1.Location = new System.Drawing.Point(1, 1);
			Panel1.Name = "Panel1";
			Panel1.Size = new System.Drawing.Size(1006, 680);
			Panel1.TabIndex = 8;
			//
			// ButtonLoad
			//
			ButtonLoad.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			ButtonLoad.Location = new System.Drawing.Point(2, 602);
			ButtonLoad.Name = "ButtonLoad";
			ButtonLoad.Size = new System.Drawing.Size(168, 23);
			ButtonLoad.TabIndex = 0;
			ButtonLoad.Text = "浏览";
			ButtonLoad.UseVisualStyleBackColor = true;
			ButtonLoad.Visible = false;
			//
			// Panel10
			//
			Panel10.Location = new System.Drawing.Point(89, 36);
			Panel10.Name = "Panel10";
			Panel10.Size = new System.Drawing.Size(166, 120);
			Panel10.TabIndex = 10;
			Panel10.Visible = false;
			//
			// Panel11
			//
			Panel11.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			Panel11.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
			Panel11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			Panel11.Location = new System.Drawing.Point(175, 5);
			Panel11.Name = "Panel11";
			Panel11.Size = new System.Drawing.Size(592, 620);
			Panel11.TabIndex = 12;
			//
			// TabControl1
			//
			TabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			TabControl1.Controls.Add(TabPage1);
			TabControl1.Controls.Add(TabPage2);
			TabControl1.Controls.Add(TabPage3);
			TabControl1.Location = new System.Drawing.Point(773, 5);
			TabControl1.Name = "TabControl1";
			TabControl1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			TabControl1.SelectedIndex = 0;
			TabControl1.Size = new System.Drawing.Size(230, 620);
			TabControl1.TabIndex = 4;
			//
			// TabPage1
			//
			TabPage1.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
			TabPage1.Controls.Add(Panel2);
			TabPage1.Location = new System.Drawing.Point(4, 22);
			TabPage1.Name = "TabPage1";
			TabPage1.Padding = new System.Windows.Forms.Padding(3);
			TabPage1.Size = new System.Drawing.Size(222, 594);
			TabPage1.TabIndex = 0;
			TabPage1.Text = "图像";
			//
			// Panel2
			//
			Panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			Panel2.BackColor = System.Drawing.SystemColors.Control;
			Panel2.Controls.Add(GroupBox2);
			Panel2.Controls.Add(GroupBox7);
			Panel2.Controls.Add(GroupBox11);
			Panel2.Controls.Add(GroupBox6);
			Panel2.Controls.Add(GroupBox1);
			Panel2.Location = new System.Drawing.Point(-1, 0);
			Panel2.Name = "Panel2";
			Panel2.Size = new System.Drawing.Size(222, 594);
			Panel2.TabIndex = 0;
			//
			// GroupBox2
			//
			GroupBox2.Controls.Add(Label1);
			GroupBox2.Controls.Add(TextBox文件目录);
			GroupBox2.Controls.Add(Button浏览);
			GroupBox2.Controls.Add(ComboBox颜色格式);
			GroupBox2.Controls.Add(ComboBox文件类型);
			GroupBox2.Controls.Add(Label5);
			GroupBox2.Controls.Add(Label4);
			GroupBox2.Location = new System.Drawing.Point(5, 150);
			GroupBox2.Name = "GroupBox2";
			GroupBox2.Size = new System.Drawing.Size(210, 108);
			GroupBox2.TabIndex = 10;
			GroupBox2.TabStop = false;
			GroupBox2.Text = "保存设置";
			//
			// Label1
			//
			Label1.AutoSize = true;
			Label1.Location = new System.Drawing.Point(11, 86);
			Label1.Name = "Label1";
			Label1.Size = new System.Drawing.Size(29, 12);
			Label1.TabIndex = 4;
			Label1.Text = "目录";
			//
			// TextBox文件目录
			//
			TextBox文件目录.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			TextBox文件目录.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			TextBox文件目录.Location = new System.Drawing.Point(46, 83);
			TextBox文件目录.Name = "TextBox文件目录";
			TextBox文件目录.ReadOnly = true;
			TextBox文件目录.Size = new System.Drawing.Size(110, 21);
			TextBox文件目录.TabIndex = 5;
			//
			// Button浏览
			//
			Button浏览.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Button浏览.AutoSize = true;
			Button浏览.Location = new System.Drawing.Point(158, 81);
			Button浏览.Name = "Button浏览";
			Button浏览.Size = new System.Drawing.Size(40, 25);
			Button浏览.TabIndex = 6;
			Button浏览.Text = "浏览";
			Button浏览.UseVisualStyleBackColor = true;
			//
			// ComboBox颜色格式
			//
			ComboBox颜色格式.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ComboBox颜色格式.FormattingEnabled = true;
			ComboBox颜色格式.Items.AddRange(new object[] {
				"彩色",
				"灰度",
				"黑白"});
			ComboBox颜色格式.Location = new System.Drawing.Point(77, 51);
			ComboBox颜色格式.Name = "ComboBox颜色格式";
			ComboBox颜色格式.Size = new System.Drawing.Size(121, 20);
			ComboBox颜色格式.TabIndex = 3;
			//
			// ComboBox文件类型
			//
			ComboBox文件类型.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ComboBox文件类型.FormattingEnabled = true;
			ComboBox文件类型.Items.AddRange(new object[] {
				"bmp",
				"jpg",
				"tif",
				"pdf",
				"png",
				"gif"});
			ComboBox文件类型.Location = new System.Drawing.Point(76, 21);
			ComboBox文件类型.Name = "ComboBox文件类型";
			ComboBox文件类型.Size = new System.Drawing.Size(121, 20);
			ComboBox文件类型.TabIndex = 2;
			//
			// Label5
			//
			Label5.AutoSize = true;
			Label5.Location = new System.Drawing.Point(10, 55);
			Label5.Name = "Label5";
			Label5.Size = new System.Drawing.Size(53, 12);
			Label5.TabIndex = 1;
			Label5.Text = "颜色格式";
			//
			// Label4
			//
			Label4.AutoSize = true;
			Label4.Location = new System.Drawing.Point(10, 25);
			Label4.Name = "Label4";
			Label4.Size = new System.Drawing.Size(53, 12);
			Label4.TabIndex = 0;
			Label4.Text = "文件类型";
			//
			// GroupBox11
			//
			GroupBox11.Controls.Add(RadioButton7);
			GroupBox11.Controls.Add(RadioButton4);
			GroupBox11.Controls.Add(RadioButton3);
			GroupBox11.Controls.Add(TextBox后缀);
			GroupBox11.Controls.Add(Label9);
			GroupBox11.Controls.Add(RadioButton2);
			GroupBox11.Controls.Add(Label8);
			GroupBox11.Controls.Add(TextBox命名);
			GroupBox11.Controls.Add(RadioButton1);
			GroupBox11.Location = new System.Drawing.Point(5, 266);
			GroupBox11.Name = "GroupBox11";
			GroupBox11.Size = new System.Drawing.Size(210, 139);
			GroupBox11.TabIndex = 5;
			GroupBox11.TabStop = false;
			GroupBox11.Text = "命名规则";
			//
			// RadioButton7
			//
			RadioButton7.AutoSize = true;
			RadioButton7.Location = new System.Drawing.Point(10, 115);
			RadioButton7.Name = "RadioButton7";
			RadioButton7.Size = new System.Drawing.Size(119, 16);
			RadioButton7.TabIndex = 10;
			RadioButton7.TabStop = true;
			RadioButton7.Text = "以日期文件夹命名";
			RadioButton7.UseVisualStyleBackColor = true;
			//
			// RadioButton4
			//
			RadioButton4.AutoSize = true;
			RadioButton4.Location = new System.Drawing.Point(108, 69);
			RadioButton4.Name = "RadioButton4";
			RadioButton4.Size = new System.Drawing.Size(71, 16);
			RadioButton4.TabIndex = 9;
			RadioButton4.TabStop = true;
			RadioButton4.Text = "固定命名";
			RadioButton4.UseVisualStyleBackColor = true;
			//
			// RadioButton3
			//
			RadioButton3.AutoSize = true;
			RadioButton3.Location = new System.Drawing.Point(10, 92);
			RadioButton3.Name = "RadioButton3";
			RadioButton3.Size = new System.Drawing.Size(83, 16);
			RadioButton3.TabIndex = 8;
			RadioButton3.TabStop = true;
			RadioButton3.Text = "以条码命名";
			RadioButton3.UseVisualStyleBackColor = true;
			//
			// TextBox后缀
			//
			TextBox后缀.Location = new System.Drawing.Point(153, 40);
			TextBox后缀.MaxLength = 7;
			TextBox后缀.Name = "TextBox后缀";
			TextBox后缀.Size = new System.Drawing.Size(54, 21);
			TextBox后缀.TabIndex = 6;
			//
			// Label9
			//
			Label9.AutoSize = true;
			Label9.Location = new System.Drawing.Point(139, 46);
			Label9.Name = "Label9";
			Label9.Size = new System.Drawing.Size(11, 12);
			Label9.TabIndex = 5;
			Label9.Text = "+";
			//
			// RadioButton2
			//
			RadioButton2.AutoSize = true;
			RadioButton2.Location = new System.Drawing.Point(10, 69);
			RadioButton2.Name = "RadioButton2";
			RadioButton2.Size = new System.Drawing.Size(83, 16);
			RadioButton2.TabIndex = 7;
			RadioButton2.TabStop = true;
			RadioButton2.Text = "以时间命名";
			RadioButton2.UseVisualStyleBackColor = true;
			//
			// Label8
			//
			Label8.AutoSize = true;
			Label8.Location = new System.Drawing.Point(26, 43);
			Label8.Name = "Label8";
			Label8.Size = new System.Drawing.Size(29, 12);
			Label8.TabIndex = 4;
			Label8.Text = "前缀";
			//
			// TextBox命名
			//
			TextBox命名.Location = new System.Drawing.Point(61, 40);
			TextBox命名.Name = "TextBox命名";
			TextBox命名.Size = new System.Drawing.Size(75, 21);
			TextBox命名.TabIndex = 3;
			//
			// RadioButton1
			//
			RadioButton1.AutoSize = true;
			RadioButton1.Location = new System.Drawing.Point(10, 21);
			RadioButton1.Name = "RadioButton1";
			RadioButton1.Size = new System.Drawing.Size(59, 16);
			RadioButton1.TabIndex = 1;
			RadioButton1.TabStop = true;
			RadioButton1.Text = "自定义";
			RadioButton1.UseVisualStyleBackColor = true;
			//
			// GroupBox6
			//
			GroupBox6.Controls.Add(Label12);
			GroupBox6.Controls.Add(CheckBox多页PDF);
			GroupBox6.Controls.Add(CheckBox保留素材);
			GroupBox6.Location = new System.Drawing.Point(6, 518);
			GroupBox6.Name = "GroupBox6";
			GroupBox6.Size = new System.Drawing.Size(210, 71);
			GroupBox6.TabIndex = 9;
			GroupBox6.TabStop = false;
			GroupBox6.Text = "多页PDF";
			//
			// Label12
			//
			Label12.AutoSize = true;
			Label12.Enabled = false;
			Label12.Location = new System.Drawing.Point(125, 26);
			Label12.Name = "Label12";
			Label12.Size = new System.Drawing.Size(47, 12);
			Label12.TabIndex = 15;
			Label12.Text = "页数: 0";
			//
			// CheckBox多页PDF
			//
			CheckBox多页PDF.AutoSize = true;
			CheckBox多页PDF.Location = new System.Drawing.Point(12, 25);
			CheckBox多页PDF.Name = "CheckBox多页PDF";
			CheckBox多页PDF.Size = new System.Drawing.Size(90, 16);
			CheckBox多页PDF.TabIndex = 14;
			CheckBox多页PDF.Text = "开始多页PDF";
			CheckBox多页PDF.UseVisualStyleBackColor = true;
			//
			// CheckBox保留素材
			//
			CheckBox保留素材.AutoSize = true;
			CheckBox保留素材.Location = new System.Drawing.Point(12, 49);
			CheckBox保留素材.Name = "CheckBox保留素材";
			CheckBox保留素材.Size = new System.Drawing.Size(96, 16);
			CheckBox保留素材.TabIndex = 13;
			CheckBox保留素材.Text = "保留合并素材";
			CheckBox保留素材.UseVisualStyleBackColor = true;
			//
			// GroupBox1
			//
			GroupBox1.BackColor = System.Drawing.SystemColors.Control;
			GroupBox1.Controls.Add(CheckBox1);
			GroupBox1.Controls.Add(RadioButton多图);
			GroupBox1.Controls.Add(RadioButton单图);
			GroupBox1.Controls.Add(CheckBox自动纠偏);
			GroupBox1.Controls.Add(ComboBox主头分辨率);
			GroupBox1.Controls.Add(ComboBox主摄像头);
			GroupBox1.Controls.Add(Label3);
			GroupBox1.Controls.Add(Label2);
			GroupBox1.Location = new System.Drawing.Point(6, 9);
			GroupBox1.Name = "GroupBox1";
			GroupBox1.Size = new System.Drawing.Size(210, 135);
			GroupBox1.TabIndex = 0;
			GroupBox1.TabStop = false;
			GroupBox1.Text = "主头";
			//
			// CheckBox1
			//
			CheckBox1.AutoSize = true;
			CheckBox1.Location = new System.Drawing.Point(97, 109);
			CheckBox1.Name = "CheckBox1";
			CheckBox1.Size = new System.Drawing.Size(72, 16);
			CheckBox1.TabIndex = 7;
			CheckBox1.Text = "黑白补边";
			CheckBox1.UseVisualStyleBackColor = true;
			//
			// RadioButton多图
			//
			RadioButton多图.AutoSize = true;
			RadioButton多图.Location = new System.Drawing.Point(154, 85);
			RadioButton多图.Name = "RadioButton多图";
			RadioButton多图.Size = new System.Drawing.Size(47, 16);
			RadioButton多图.TabIndex = 6;
			RadioButton多图.Text = "多图";
			RadioButton多图.UseVisualStyleBackColor = true;
			//
			// RadioButton单图
			//
			RadioButton单图.AutoSize = true;
			RadioButton单图.Location = new System.Drawing.Point(97, 85);
			RadioButton单图.Name = "RadioButton单图";
			RadioButton单图.Size = new System.Drawing.Size(47, 16);
			RadioButton单图.TabIndex = 5;
			RadioButton单图.Text = "单图";
			RadioButton单图.UseVisualStyleBackColor = true;
			//
			// CheckBox自动纠偏
			//
			CheckBox自动纠偏.AutoSize = true;
			CheckBox自动纠偏.Location = new System.Drawing.Point(12, 85);
			CheckBox自动纠偏.Name = "CheckBox自动纠偏";
			CheckBox自动纠偏.Size = new System.Drawing.Size(84, 16);
			CheckBox自动纠偏.TabIndex = 4;
			CheckBox自动纠偏.Text = "自动纠偏：";
			CheckBox自动纠偏.UseVisualStyleBackColor = true;
			//
			// ComboBox主头分辨率
			//
			ComboBox主头分辨率.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ComboBox主头分辨率.FormattingEnabled = true;
			ComboBox主头分辨率.Location = new System.Drawing.Point(76, 54);
			ComboBox主头分辨率.Name = "ComboBox主头分辨率";
			ComboBox主头分辨率.Size = new System.Drawing.Size(121, 20);
			ComboBox主头分辨率.TabIndex = 3;
			//
			// ComboBox主摄像头
			//
			ComboBox主摄像头.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ComboBox主摄像头.FormattingEnabled = true;
			ComboBox主摄像头.Location = new System.Drawing.Point(75, 26);
			ComboBox主摄像头.Name = "ComboBox主摄像头";
			ComboBox主摄像头.Size = new System.Drawing.Size(122, 20);
			ComboBox主摄像头.TabIndex = 2;
			//
			// Label3
			//
			Label3.AutoSize = true;
			Label3.Location = new System.Drawing.Point(9, 59);
			Label3.Name = "Label3";
			Label3.Size = new System.Drawing.Size(41, 12);
			Label3.TabIndex = 1;
			Label3.Text = "分辨率";
			//
			// Label2
			//
			Label2.AutoSize = true;
			Label2.Location = new System.Drawing.Point(7, 29);
			Label2.Name = "Label2";
			Label2.Size = new System.Drawing.Size(41, 12);
			Label2.TabIndex = 0;
			Label2.Text = " 设 备";
			//
			// TabPage2
			//
			TabPage2.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
			TabPage2.Controls.Add(Panel3);
			TabPage2.Location = new System.Drawing.Point(4, 22);
			TabPage2.Name = "TabPage2";
			TabPage2.Padding = new System.Windows.Forms.Padding(3);
			TabPage2.Size = new System.Drawing.Size(222, 594);
			TabPage2.TabIndex = 1;
			TabPage2.Text = "参数设置";
			//
			// Panel3
			//
			Panel3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			Panel3.BackColor = System.Drawing.SystemColors.Control;
			Panel3.Controls.Add(GroupBox13);
			Panel3.Controls.Add(GroupBox18);
			Panel3.Controls.Add(GroupBox3);
			Panel3.Controls.Add(GroupBox5);
			Panel3.Controls.Add(GroupBox4);
			Panel3.Controls.Add(GroupBox12);
			Panel3.Controls.Add(GroupBox8);
			Panel3.Location = new System.Drawing.Point(-1, 0);
			Panel3.Name = "Panel3";
			Panel3.Size = new System.Drawing.Size(222, 594);
			Panel3.TabIndex = 0;
			//
			// GroupBox13
			//
			GroupBox13.Controls.Add(CheckBox2);
			GroupBox13.Controls.Add(Label17);
			GroupBox13.Controls.Add(TextBoxDistance);
			GroupBox13.Controls.Add(Label18);
			GroupBox13.Location = new System.Drawing.Point(8, 525);
			GroupBox13.Name = "GroupBox13";
			GroupBox13.Size = new System.Drawing.Size(208, 66);
			GroupBox13.TabIndex = 16;
			GroupBox13.TabStop = false;
			GroupBox13.Text = "身份证拍照模式";
			//
			// CheckBox2
			//
			CheckBox2.AutoSize = true;
			CheckBox2.Location = new System.Drawing.Point(9, 32);
			CheckBox2.Name = "CheckBox2";
			CheckBox2.Size = new System.Drawing.Size(48, 16);
			CheckBox2.TabIndex = 9;
			CheckBox2.Text = "启动";
			CheckBox2.UseVisualStyleBackColor = true;
			//
			// Label17
			//
			Label17.AutoSize = true;
			Label17.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			Label17.Location = new System.Drawing.Point(186, 33);
			Label17.Name = "Label17";
			Label17.Size = new System.Drawing.Size(17, 12);
			Label17.TabIndex = 8;
			Label17.Text = "CM";
			//
			// TextBoxDistance
			//
			TextBoxDistance.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			TextBoxDistance.Location = new System.Drawing.Point(137, 30);
			TextBoxDistance.Name = "TextBoxDistance";
			TextBoxDistance.Size = new System.Drawing.Size(45, 21);
			TextBoxDistance.TabIndex = 7;
			TextBoxDistance.Text = "5";
			TextBoxDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			// Label18
			//
			Label18.AutoSize = true;
			Label18.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			Label18.Location = new System.Drawing.Point(81, 33);
			Label18.Name = "Label18";
			Label18.Size = new System.Drawing.Size(53, 12);
			Label18.TabIndex = 6;
			Label18.Text = "上下间距";
			//
			// GroupBox18
			//
			GroupBox18.Controls.Add(TextBoxDPIY);
			GroupBox18.Controls.Add(TextBoxDPIX);
			GroupBox18.Controls.Add(Label15);
			GroupBox18.Controls.Add(Label16);
			GroupBox18.Controls.Add(RadioButton8);
			GroupBox18.Controls.Add(RadioButton9);
			GroupBox18.Location = new System.Drawing.Point(6, 205);
			GroupBox18.Name = "GroupBox18";
			GroupBox18.Size = new System.Drawing.Size(210, 98);
			GroupBox18.TabIndex = 15;
			GroupBox18.TabStop = false;
			GroupBox18.Text = "DPI 设置";
			//
			// TextBoxDPIY
			//
			TextBoxDPIY.Location = new System.Drawing.Point(137, 69);
			TextBoxDPIY.Name = "TextBoxDPIY";
			TextBoxDPIY.Size = new System.Drawing.Size(58, 21);
			TextBoxDPIY.TabIndex = 5;
			TextBoxDPIY.Text = "100";
			//
			// TextBoxDPIX
			//
			TextBoxDPIX.Location = new System.Drawing.Point(137, 46);
			TextBoxDPIX.Name = "TextBoxDPIX";
			TextBoxDPIX.Size = new System.Drawing.Size(58, 21);
			TextBoxDPIX.TabIndex = 4;
			TextBoxDPIX.Text = "100";
			//
			// Label15
			//
			Label15.AutoSize = true;
			Label15.Location = new System.Drawing.Point(96, 73);
			Label15.Name = "Label15";
			Label15.Size = new System.Drawing.Size(35, 12);
			Label15.TabIndex = 3;
			Label15.Text = "Y DPI";
			//
			// Label16
			//
			Label16.AutoSize = true;
			Label16.Location = new System.Drawing.Point(96, 50);
			Label16.Name = "Label16";
			Label16.Size = new System.Drawing.Size(35, 12);
			Label16.TabIndex = 2;
			Label16.Text = "X DPI";
			//
			// RadioButton8
			//
			RadioButton8.AutoSize = true;
			RadioButton8.Location = new System.Drawing.Point(89, 23);
			RadioButton8.Name = "RadioButton8";
			RadioButton8.Size = new System.Drawing.Size(59, 16);
			RadioButton8.TabIndex = 1;
			RadioButton8.Text = "自定义";
			RadioButton8.UseVisualStyleBackColor = true;
			//
			// RadioButton9
			//
			RadioButton9.AutoSize = true;
			RadioButton9.Checked = true;
			RadioButton9.Location = new System.Drawing.Point(22, 23);
			RadioButton9.Name = "RadioButton9";
			RadioButton9.Size = new System.Drawing.Size(47, 16);
			RadioButton9.TabIndex = 0;
			RadioButton9.TabStop = true;
			RadioButton9.Text = "默认";
			RadioButton9.UseVisualStyleBackColor = true;
			//
			// GroupBox3
			//
			GroupBox3.Controls.Add(Button主图像设置);
			GroupBox3.Controls.Add(Button默认);
			GroupBox3.Controls.Add(CheckBox自动曝光);
			GroupBox3.Controls.Add(Label曝光);
			GroupBox3.Controls.Add(Label亮度);
			GroupBox3.Controls.Add(TrackBar曝光);
			GroupBox3.Controls.Add(TrackBar亮度);
			GroupBox3.Controls.Add(Label7);
			GroupBox3.Controls.Add(Label6);
			GroupBox3.Location = new System.Drawing.Point(6, 12);
			GroupBox3.Name = "GroupBox3";
			GroupBox3.Size = new System.Drawing.Size(210, 137);
			GroupBox3.TabIndex = 7;
			GroupBox3.TabStop = false;
			GroupBox3.Text = "主头图像设置";
			//
			// Button默认
			//
			Button默认.AutoSize = true;
			Button默认.Location = new System.Drawing.Point(10, 106);
			Button默认.Name = "Button默认";
			Button默认.Size = new System.Drawing.Size(85, 28);
			Button默认.TabIndex = 7;
			Button默认.Text = "默认";
			Button默认.UseVisualStyleBackColor = true;
			//
			// CheckBox自动曝光
			//
			CheckBox自动曝光.AutoSize = true;
			CheckBox自动曝光.Location = new System.Drawing.Point(13, 81);
			CheckBox自动曝光.Name = "CheckBox自动曝光";
			CheckBox自动曝光.Size = new System.Drawing.Size(72, 16);
			CheckBox自动曝光.TabIndex = 6;
			CheckBox自动曝光.Text = "自动曝光";
			CheckBox自动曝光.UseVisualStyleBackColor = true;
			//
			// Label曝光
			//
			Label曝光.AutoSize = true;
			Label曝光.Location = new System.Drawing.Point(184, 54);
			Label曝光.Name = "Label曝光";
			Label曝光.Size = new System.Drawing.Size(11, 12);
			Label曝光.TabIndex = 5;
			Label曝光.Text = "0";
			//
			// Label亮度
			//
			Label亮度.AutoSize = true;
			Label亮度.Location = new System.Drawing.Point(185, 24);
			Label亮度.Name = "Label亮度";
			Label亮度.Size = new System.Drawing.Size(11, 12);
			Label亮度.TabIndex = 4;
			Label亮度.Text = "0";
			//
			// TrackBar曝光
			//
			TrackBar曝光.BackColor = System.Drawing.SystemColors.Control;
			TrackBar曝光.Location = new System.Drawing.Point(53, 51);
			TrackBar曝光.Name = "TrackBar曝光";
			TrackBar曝光.Size = new System.Drawing.Size(125, 45);
			TrackBar曝光.TabIndex = 3;
			TrackBar曝光.TickFrequency = 0;
			//
			// TrackBar亮度
			//
			TrackBar亮度.Location = new System.Drawing.Point(53, 21);
			TrackBar亮度.Name = "TrackBar亮度";
			TrackBar亮度.Size = new System.Drawing.Size(125, 45);
			TrackBar亮度.TabIndex = 2;
			TrackBar亮度.TickFrequency = 0;
			//
			// Label7
			//
			Label7.AutoSize = true;
			Label7.Location = new System.Drawing.Point(10, 54);
			Label7.Name = "Label7";
			Label7.Size = new System.Drawing.Size(29, 12);
			Label7.TabIndex = 1;
			Label7.Text = "曝光";
			//
			// Label6
			//
			Label6.AutoSize = true;
			Label6.Location = new System.Drawing.Point(10, 24);
			Label6.Name = "Label6";
			Label6.Size = new System.Drawing.Size(29, 12);
			Label6.TabIndex = 0;
			Label6.Text = "亮度";
			//
			// GroupBox5
			//
			GroupBox5.Controls.Add(CheckBoxSound);
			GroupBox5.Controls.Add(CheckBoxPDF加密);
			GroupBox5.Controls.Add(CheckBoxDir);
			GroupBox5.Controls.Add(CheckBoxQR);
			GroupBox5.Controls.Add(CheckBoxDelBackCol);
			GroupBox5.Location = new System.Drawing.Point(8, 449);
			GroupBox5.Name = "GroupBox5";
			GroupBox5.Size = new System.Drawing.Size(208, 63);
			GroupBox5.TabIndex = 12;
			GroupBox5.TabStop = false;
			GroupBox5.Text = "其他设置";
			//
			// CheckBoxSound
			//
			CheckBoxSound.AutoSize = true;
			CheckBoxSound.Location = new System.Drawing.Point(159, 42);
			CheckBoxSound.Name = "CheckBoxSound";
			CheckBoxSound.Size = new System.Drawing.Size(48, 16);
			CheckBoxSound.TabIndex = 3;
			CheckBoxSound.Text = "声音";
			CheckBoxSound.UseVisualStyleBackColor = true;
			//
			// CheckBoxPDF加密
			//
			CheckBoxPDF加密.AutoSize = true;
			CheckBoxPDF加密.Location = new System.Drawing.Point(92, 42);
			CheckBoxPDF加密.Name = "CheckBoxPDF加密";
			CheckBoxPDF加密.Size = new System.Drawing.Size(66, 16);
			CheckBoxPDF加密.TabIndex = 2;
			CheckBoxPDF加密.Text = "PDF加密";
			CheckBoxPDF加密.UseVisualStyleBackColor = true;
			//
			// CheckBoxDir
			//
			CheckBoxDir.AutoSize = true;
			CheckBoxDir.Location = new System.Drawing.Point(7, 21);
			CheckBoxDir.Name = "CheckBoxDir";
			CheckBoxDir.Size = new System.Drawing.Size(96, 16);
			CheckBoxDir.TabIndex = 0;
			CheckBoxDir.Text = "文字方向识别";
			CheckBoxDir.UseVisualStyleBackColor = true;
			//
			// CheckBoxQR
			//
			CheckBoxQR.AutoSize = true;
			CheckBoxQR.Location = new System.Drawing.Point(7, 42);
			CheckBoxQR.Name = "CheckBoxQR";
			CheckBoxQR.Size = new System.Drawing.Size(84, 16);
			CheckBoxQR.TabIndex = 1;
			CheckBoxQR.Text = "二维码识别";
			CheckBoxQR.UseVisualStyleBackColor = true;
			//
			// CheckBoxDelBackCol
			//
			CheckBoxDelBackCol.AutoSize = true;
			CheckBoxDelBackCol.Location = new System.Drawing.Point(109, 21);
			CheckBoxDelBackCol.Name = "CheckBoxDelBackCol";
			CheckBoxDelBackCol.Size = new System.Drawing.Size(72, 16);
			CheckBoxDelBackCol.TabIndex = 0;
			CheckBoxDelBackCol.Text = "去除底色";
			CheckBoxDelBackCol.UseVisualStyleBackColor = true;
			//
			// GroupBox4
			//
			GroupBox4.Controls.Add(Label图像质量);
			GroupBox4.Controls.Add(TrackBar图像质量);
			GroupBox4.Location = new System.Drawing.Point(6, 158);
			GroupBox4.Name = "GroupBox4";
			GroupBox4.Size = new System.Drawing.Size(210, 40);
			GroupBox4.TabIndex = 5;
			GroupBox4.TabStop = false;
			GroupBox4.Text = "图像质量";
			//
			// Label图像质量
			//
			Label图像质量.AutoSize = true;
			Label图像质量.Location = new System.Drawing.Point(184, 20);
			Label图像质量.Name = "Label图像质量";
			Label图像质量.Size = new System.Drawing.Size(23, 12);
			Label图像质量.TabIndex = 3;
			Label图像质量.Text = "80%";
			//
			// TrackBar图像质量
			//
			TrackBar图像质量.AutoSize = false;
			TrackBar图像质量.Location = new System.Drawing.Point(5, 16);
			TrackBar图像质量.Maximum = 100;
			TrackBar图像质量.Minimum = 1;
			TrackBar图像质量.Name = "TrackBar图像质量";
			TrackBar图像质量.Size = new System.Drawing.Size(176, 23);
			TrackBar图像质量.TabIndex = 2;
			TrackBar图像质量.TickStyle = System.Windows.Forms.TickStyle.None;
			TrackBar图像质量.Value = 80;
			//
			// GroupBox12
			//
			GroupBox12.Controls.Add(RadioButton5);
			GroupBox12.Controls.Add(RadioButton6);
			GroupBox12.Controls.Add(Button打印);
			GroupBox12.Controls.Add(RadioButton1比1);
			GroupBox12.Controls.Add(RadioButton缩放);
			GroupBox12.Location = new System.Drawing.Point(6, 370);
			GroupBox12.Name = "GroupBox12";
			GroupBox12.Size = new System.Drawing.Size(210, 67);
			GroupBox12.TabIndex = 6;
			GroupBox12.TabStop = false;
			GroupBox12.Text = "打印设置";
			//
			// RadioButton5
			//
			RadioButton5.AutoSize = true;
			RadioButton5.Location = new System.Drawing.Point(15, 48);
			RadioButton5.Name = "RadioButton5";
			RadioButton5.Size = new System.Drawing.Size(59, 16);
			RadioButton5.TabIndex = 3;
			RadioButton5.TabStop = true;
			RadioButton5.Text = "A3机型";
			RadioButton5.UseVisualStyleBackColor = true;
			RadioButton5.Visible = false;
			//
			// RadioButton6
			//
			RadioButton6.AutoSize = true;
			RadioButton6.Location = new System.Drawing.Point(15, 25);
			RadioButton6.Name = "RadioButton6";
			RadioButton6.Size = new System.Drawing.Size(59, 16);
			RadioButton6.TabIndex = 4;
			RadioButton6.TabStop = true;
			RadioButton6.Text = "A4机型";
			RadioButton6.UseVisualStyleBackColor = true;
			RadioButton6.Visible = false;
			//
			// Button打印
			//
			Button打印.AutoSize = true;
			Button打印.Location = new System.Drawing.Point(142, 25);
			Button打印.Name = "Button打印";
			Button打印.Size = new System.Drawing.Size(63, 35);
			Button打印.TabIndex = 0;
			Button打印.Text = "复印";
			Button打印.UseVisualStyleBackColor = true;
			//
			// RadioButton1比1
			//
			RadioButton1比1.AutoSize = true;
			RadioButton1比1.Checked = true;
			RadioButton1比1.Location = new System.Drawing.Point(15, 35);
			RadioButton1比1.Name = "RadioButton1比1";
			RadioButton1比1.Size = new System.Drawing.Size(41, 16);
			RadioButton1比1.TabIndex = 2;
			RadioButton1比1.TabStop = true;
			RadioButton1比1.Text = "1:1";
			RadioButton1比1.UseVisualStyleBackColor = true;
			//
			// RadioButton缩放
			//
			RadioButton缩放.AutoSize = true;
			RadioButton缩放.Location = new System.Drawing.Point(78, 35);
			RadioButton缩放.Name = "RadioButton缩放";
			RadioButton缩放.Size = new System.Drawing.Size(47, 16);
			RadioButton缩放.TabIndex = 1;
			RadioButton缩放.TabStop = true;
			RadioButton缩放.Text = "缩放";
			RadioButton缩放.UseVisualStyleBackColor = true;
			//
			// GroupBox8
			//
			GroupBox8.Controls.Add(Button配水印);
			GroupBox8.Controls.Add(CheckBox打水印);
			GroupBox8.Location = new System.Drawing.Point(6, 310);
			GroupBox8.Name = "GroupBox8";
			GroupBox8.Size = new System.Drawing.Size(208, 50);
			GroupBox8.TabIndex = 4;
			GroupBox8.TabStop = false;
			GroupBox8.Text = "水印配置";
			//
			// Button配水印
			//
			Button配水印.AutoSize = true;
			Button配水印.Location = new System.Drawing.Point(120, 17);
			Button配水印.Name = "Button配水印";
			Button配水印.Size = new System.Drawing.Size(85, 28);
			Button配水印.TabIndex = 1;
			Button配水印.Text = "配置水印";
			Button配水印.UseVisualStyleBackColor = true;
			//
			// CheckBox打水印
			//
			CheckBox打水印.AutoSize = true;
			CheckBox打水印.Location = new System.Drawing.Point(12, 24);
			CheckBox打水印.Name = "CheckBox打水印";
			CheckBox打水印.Size = new System.Drawing.Size(60, 16);
			CheckBox打水印.TabIndex = 0;
			CheckBox打水印.Text = "打水印";
			CheckBox打水印.UseVisualStyleBackColor = true;
			//
			// TabPage3
			//
			TabPage3.BackColor = System.Drawing.SystemColors.Control;
			TabPage3.Controls.Add(GroupBox17);
			TabPage3.Controls.Add(GroupBox10);
			TabPage3.Location = new System.Drawing.Point(4, 22);
			TabPage3.Name = "TabPage3";
			TabPage3.Size = new System.Drawing.Size(222, 594);
			TabPage3.TabIndex = 2;
			TabPage3.Text = "副头";
			//
			// GroupBox17
			//
			GroupBox17.Controls.Add(Button副头设置);
			GroupBox17.Location = new System.Drawing.Point(7, 170);
			GroupBox17.Name = "GroupBox17";
			GroupBox17.Size = new System.Drawing.Size(208, 45);
			GroupBox17.TabIndex = 12;
			GroupBox17.TabStop = false;
			GroupBox17.Text = "副头图像设置";
			//
			// Button副头设置
			//
			Button副头设置.AutoSize = true;
			Button副头设置.Location = new System.Drawing.Point(120, 12);
			Button副头设置.Name = "Button副头设置";
			Button副头设置.Size = new System.Drawing.Size(85, 28);
			Button副头设置.TabIndex = 10;
			Button副头设置.Text = "更 多";
			Button副头设置.UseVisualStyleBackColor = true;
			//
			// GroupBox10
			//
			GroupBox10.Controls.Add(CheckBox打开副摄像头);
			GroupBox10.Controls.Add(Button副头拍照);
			GroupBox10.Controls.Add(ComboBox副头分辨率);
			GroupBox10.Controls.Add(CheckBox与主画合并);
			GroupBox10.Controls.Add(ComboBox副摄像头);
			GroupBox10.Controls.Add(Label14);
			GroupBox10.Controls.Add(Label13);
			GroupBox10.Location = new System.Drawing.Point(7, 10);
			GroupBox10.Name = "GroupBox10";
			GroupBox10.Size = new System.Drawing.Size(210, 141);
			GroupBox10.TabIndex = 3;
			GroupBox10.TabStop = false;
			GroupBox10.Text = "副头";
			//
			// CheckBox打开副摄像头
			//
			CheckBox打开副摄像头.AutoSize = true;
			CheckBox打开副摄像头.Location = new System.Drawing.Point(130, 16);
			CheckBox打开副摄像头.Name = "CheckBox打开副摄像头";
			CheckBox打开副摄像头.Size = new System.Drawing.Size(72, 16);
			CheckBox打开副摄像头.TabIndex = 3;
			CheckBox打开副摄像头.Text = "打开视频";
			CheckBox打开副摄像头.UseVisualStyleBackColor = true;
			//
			// Button副头拍照
			//
			Button副头拍照.AutoSize = true;
			Button副头拍照.Location = new System.Drawing.Point(112, 105);
			Button副头拍照.Name = "Button副头拍照";
			Button副头拍照.Size = new System.Drawing.Size(86, 30);
			Button副头拍照.TabIndex = 1;
			Button副头拍照.Text = "副头拍照";
			Button副头拍照.UseVisualStyleBackColor = true;
			//
			// ComboBox副头分辨率
			//
			ComboBox副头分辨率.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ComboBox副头分辨率.FormattingEnabled = true;
			ComboBox副头分辨率.Location = new System.Drawing.Point(75, 69);
			ComboBox副头分辨率.Name = "ComboBox副头分辨率";
			ComboBox副头分辨率.Size = new System.Drawing.Size(123, 20);
			ComboBox副头分辨率.TabIndex = 2;
			//
			// CheckBox与主画合并
			//
			CheckBox与主画合并.AutoSize = true;
			CheckBox与主画合并.Font = new System.Drawing.Font("宋体", 8.5F);
			CheckBox与主画合并.Location = new System.Drawing.Point(10, 105);
			CheckBox与主画合并.Name = "CheckBox与主画合并";
			CheckBox与主画合并.Size = new System.Drawing.Size(96, 16);
			CheckBox与主画合并.TabIndex = 0;
			CheckBox与主画合并.Text = "与主画面合并";
			CheckBox与主画合并.UseVisualStyleBackColor = true;
			//
			// ComboBox副摄像头
			//
			ComboBox副摄像头.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ComboBox副摄像头.FormattingEnabled = true;
			ComboBox副摄像头.Location = new System.Drawing.Point(75, 41);
			ComboBox副摄像头.Name = "ComboBox副摄像头";
			ComboBox副摄像头.Size = new System.Drawing.Size(123, 20);
			ComboBox副摄像头.TabIndex = 2;
			//
			// Label14
			//
			Label14.AutoSize = true;
			Label14.Location = new System.Drawing.Point(8, 72);
			Label14.Name = "Label14";
			Label14.Size = new System.Drawing.Size(41, 12);
			Label14.TabIndex = 1;
			Label14.Text = "分辨率";
			//
			// Label13
			//
			Label13.AutoSize = true;
			Label13.Location = new System.Drawing.Point(7, 45);
			Label13.Name = "Label13";
			Label13.Size = new System.Drawing.Size(41, 12);
			Label13.TabIndex = 0;
			Label13.Text = " 设 备";
			//
			// Panel6
			//
			Panel6.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			Panel6.Controls.Add(GroupBox14);
			Panel6.Controls.Add(GroupBox15);
			Panel6.Controls.Add(GroupBox9);
			Panel6.Location = new System.Drawing.Point(0, 625);
			Panel6.Name = "Panel6";
			Panel6.Size = new System.Drawing.Size(1006, 52);
			Panel6.TabIndex = 8;
			//
			// GroupBox14
			//
			GroupBox14.Controls.Add(ButtonPDF);
			GroupBox14.Controls.Add(ButtonTIF);
			GroupBox14.Location = new System.Drawing.Point(2, 0);
			GroupBox14.Name = "GroupBox14";
			GroupBox14.Size = new System.Drawing.Size(169, 50);
			GroupBox14.TabIndex = 15;
			GroupBox14.TabStop = false;
			//
			// ButtonPDF
			//
			ButtonPDF.AutoSize = true;
			ButtonPDF.Location = new System.Drawing.Point(11, 11);
			ButtonPDF.Name = "ButtonPDF";
			ButtonPDF.Size = new System.Drawing.Size(70, 35);
			ButtonPDF.TabIndex = 13;
			ButtonPDF.Text = "合并PDF";
			ButtonPDF.UseVisualStyleBackColor = true;
			//
			// ButtonTIF
			//
			ButtonTIF.AutoSize = true;
			ButtonTIF.Location = new System.Drawing.Point(87, 11);
			ButtonTIF.Name = "ButtonTIF";
			ButtonTIF.Size = new System.Drawing.Size(70, 35);
			ButtonTIF.TabIndex = 14;
			ButtonTIF.Text = "合并TIF";
			ButtonTIF.UseVisualStyleBackColor = true;
			//
			// GroupBox15
			//
			GroupBox15.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			GroupBox15.Controls.Add(BlackEdgeToWhite1);
			GroupBox15.Controls.Add(ToolStrip1);
			GroupBox15.Location = new System.Drawing.Point(175, 0);
			GroupBox15.Name = "GroupBox15";
			GroupBox15.Size = new System.Drawing.Size(592, 50);
			GroupBox15.TabIndex = 7;
			GroupBox15.TabStop = false;
			//
			// BlackEdgeToWhite1
			//
			BlackEdgeToWhite1.Location = new System.Drawing.Point(512, 20);
			BlackEdgeToWhite1.Name = "BlackEdgeToWhite1";
			BlackEdgeToWhite1.Size = new System.Drawing.Size(21, 13);
			BlackEdgeToWhite1.TabIndex = 5;
			BlackEdgeToWhite1.Visible = false;
			//
			// GroupBox9
			//
			GroupBox9.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			GroupBox9.Controls.Add(Button主头拍照);
			GroupBox9.Controls.Add(Button连拍);
			GroupBox9.Controls.Add(Button定时连拍);
			GroupBox9.Location = new System.Drawing.Point(773, 0);
			GroupBox9.Name = "GroupBox9";
			GroupBox9.Size = new System.Drawing.Size(230, 50);
			GroupBox9.TabIndex = 16;
			GroupBox9.TabStop = false;
			//
			// Timers
			//
			Timer智能连拍.Interval = 200;
			Timer图像合并.Interval = 10;
			Timer2切换.Interval = 600;
			Timer3切换.Interval = 600;
			//
			// PrintDialog1
			//
			PrintDialog1.UseEXDialog = true;
			//
			// PrintPreviewDialog1
			//
			PrintPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			PrintPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			PrintPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			PrintPreviewDialog1.Enabled = true;
			PrintPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("PrintPreviewDialog1.Icon")));
			PrintPreviewDialog1.Name = "PrintPreviewDialog1";
			PrintPreviewDialog1.Visible = false;
			//
			// OpenFileDialog1
			//
			OpenFileDialog1.FileName = "OpenFileDialog1";
			//
			// TimerFocus
			//
			TimerFocus.Interval = 350;
			//
			// Scan
			//
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			ClientSize = new System.Drawing.Size(1008, 682);
			Controls.Add(Panel1);
			Controls.Add(Panel8);
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			MinimumSize = new System.Drawing.Size(800, 600);
			Name = "Scan";
			Text = "Scan";
			ContextMenuStrip1.ResumeLayout(false);
			ToolStrip3.ResumeLayout(false);
			ToolStrip3.PerformLayout();
			ToolStrip2.ResumeLayout(false);
			ToolStrip2.PerformLayout();
			Panel8.ResumeLayout(false);
			Panel8.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(PictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(PictureBox2)).EndInit();
			GroupBox7.ResumeLayout(false);
			GroupBox7.PerformLayout();
			GroupBoxDir.ResumeLayout(false);
			GroupBoxDir.PerformLayout();
			GroupBoxPCount.ResumeLayout(false);
			GroupBoxPCount.PerformLayout();
			ToolStrip1.ResumeLayout(false);
			ToolStrip1.PerformLayout();
			Panel1.ResumeLayout(false);
			TabControl1.ResumeLayout(false);
			TabPage1.ResumeLayout(false);
			Panel2.ResumeLayout(false);
			GroupBox2.ResumeLayout(false);
			GroupBox2.PerformLayout();
			GroupBox11.ResumeLayout(false);
			GroupBox11.PerformLayout();
			GroupBox6.ResumeLayout(false);
			GroupBox6.PerformLayout();
			GroupBox1.ResumeLayout(false);
			GroupBox1.PerformLayout();
			TabPage2.ResumeLayout(false);
			Panel3.ResumeLayout(false);
			GroupBox13.ResumeLayout(false);
			GroupBox13.PerformLayout();
			GroupBox18.ResumeLayout(false);
			GroupBox18.PerformLayout();
			GroupBox3.ResumeLayout(false);
			GroupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(TrackBar曝光)).EndInit();
			((System.ComponentModel.ISupportInitialize)(TrackBar亮度)).EndInit();
			GroupBox5.ResumeLayout(false);
			GroupBox5.PerformLayout();
			GroupBox4.ResumeLayout(false);
			GroupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(TrackBar图像质量)).EndInit();
			GroupBox12.ResumeLayout(false);
			GroupBox12.PerformLayout();
			GroupBox8.ResumeLayout(false);
			GroupBox8.PerformLayout();
			TabPage3.ResumeLayout(false);
			GroupBox17.ResumeLayout(false);
			GroupBox17.PerformLayout();
			GroupBox10.ResumeLayout(false);
			GroupBox10.PerformLayout();
			Panel6.ResumeLayout(false);
			GroupBox14.ResumeLayout(false);
			GroupBox14.PerformLayout();
			GroupBox15.ResumeLayout(false);
			GroupBox15.PerformLayout();
			GroupBox9.ResumeLayout(false);
			GroupBox9.PerformLayout();
			ResumeLayout(false);
		}
	}
}
