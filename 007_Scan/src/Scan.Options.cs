/*
 * Declares the structures for watermark, program settings and the two cameras, and drives the
 * scanner window's crop rectangle, the secondary camera preview, continuous shooting and many
 * option controls. The crop rectangle works in three steps: 坐标变换 maps a mouse point on the preview
 * to image pixels, Panel11_MouseUp normalises RcDraw and lays out eight handle rectangles around
 * it, and Panel11_MouseMove tests those handles to choose a cursor. Frames from the secondary
 * camera arrive in 副头处理, which keeps S_bm as the latest frame and fills secIMG only when a
 * one-shot flag asks for it. Continuous shooting takes a photo once the page has stayed still
 * across several timer checks. Most option handlers copy a check box or radio button state into
 * Config as a bool or 0/1, and photo and copy requests are passed on by setting flags such as
 * isGetBmp.
 */
namespace Scan
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using Microsoft.VisualBasic.FileIO;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>界面代码</summary>
    public partial class Scan : Form
    {
        /// <summary>委托</summary>
        public delegate void CamCallFunc(IntPtr ptr, int ww, int hh);

        /// <summary>委托</summary>
        public delegate void DelegateHandler();

        /// <summary>委托</summary>
        public delegate void DelegateHandler2();

        /// <summary>数字水印结构体</summary>
        public struct Mywatermark
        {
            /// <summary>水印内容</summary>
            public string 水印内容;
            /// <summary>字体</summary>
            public int 字体Index;
            /// <summary>数字水印颜色</summary>
            public Color color;
            /// <summary>
            /// Index of the chosen colour, kept alongside the Color value itself.
            /// </summary>
            public int colorIndex;
            /// <summary>与图片左側的水平距离</summary>
            public int offsetX;
            /// <summary>与图片顶部的垂直距离</summary>
            public int offsetY;
            /// <summary>是否加入时间</summary>
            public bool isAddTime;
            /// <summary>字号</summary>
            public int fontsize;
            /// <summary>数字水印透明度</summary>
            public int alpa;
        }

        /// <summary>软件相关参数配置结构体</summary>
        public struct configObject
        {
            /// <summary>文件格式</summary>
            public int 文件格式Index;
            /// <summary>图像格式</summary>
            public int 颜色格式Index;
            /// <summary>连续拍照图像</summary>
            public int 图像序号;
            /// <summary>数字水印</summary>
            public string 水印内容;
            /// <summary>字体</summary>
            public int 字体Index;
            /// <summary>字号</summary>
            public int fontsize;
            /// <summary>透明度</summary>
            public int alpa;
            /// <summary>数字水印颜色</summary>
            public int 水印颜色选择Index;
            /// <summary>水平偏移</summary>
            public int 水印偏移X;
            /// <summary>垂直偏移</summary>
            public int 水印偏移Y;
            /// <summary>添加时间</summary>
            public bool 是否添加时间;
            /// <summary>副摄像头top</summary>
            public int secCamTop;
            /// <summary>副摄像头Left</summary>
            public int secCamLeft;
            /// <summary>主摄像头亮度</summary>
            public int 亮度值;
            /// <summary>主摄像头曝光</summary>
            public int 曝光值;
            /// <summary>是否自动曝光</summary>
            public bool 是否自动曝光;
            /// <summary>命名方式，0：命名方式1，1：命名方式2，2：命名方式3</summary>
            public byte 命名方式;
            /// <summary>命名规则，年月日时分秒</summary>
            public string 命名规则;
            /// <summary>命名后缀</summary>
            public string 命名后缀;
            /// <summary>是否纠偏</summary>
            public bool 是否纠偏;
            /// <summary>定时拍照赋值，pmtJPGEncoderQuality JPEG质量参数</summary>
            public int 图像质量;
            /// <summary>是否为多图裁剪</summary>
            public bool 是否多图裁剪;
            /// <summary>是否去除扫描纸张背景颜色</summary>
            public bool isDelBackCol;
            /// <summary>软件默认分辨率</summary>
            public string ResolutionStr;
            /// <summary>图片旋转方向</summary>
            public int RotateDir;
            /// <summary>二维码是否纠偏</summary>
            public int isQrCheck;
            /// <summary>复印方式，1=适应页面,2=缩放打印,3=1比1打印</summary>
            public int PrintType;
            /// <summary>水印是否打开，0=关闭，1=打开</summary>
            public int isAddMark;
            /// <summary>是否检测双缩拍，0=关闭，1=打开</summary>
            public int isCheckDir;
            /// <summary>是否PDF加密，0=关闭，1=打开</summary>
            public int PdfEncrypt;
            /// <summary>是否提示音，0=关闭，1=打开</summary>
            public int addSound;
            /// <summary>是否黑边转白边，0=关闭，1=打开</summary>
            public int isBlackEdgeToWhite;
            /// <summary>是否默认分辨率，0=自定义，1=系统默认</summary>
            public int isDefaultDpi;
            /// <summary>自定义分辨率X</summary>
            public int DpiX;
            /// <summary>自定义分辨率Y</summary>
            public int DpiY;
            /// <summary>身份证扫描参数，图片间距</summary>
            public int IDCarDistance;
        }

        /// <summary>主摄像头配置参数结构体</summary>
        public struct mainCam
        {
            /// <summary>视频宽度</summary>
            public int width;
            /// <summary>视频高度</summary>
            public int height;
            /// <summary>视频最大宽度</summary>
            public int maxWidth;
            /// <summary>视频最大高度</summary>
            public int maxHeight;
            /// <summary>视频最小宽度</summary>
            public int minWidth;
            /// <summary>视频最小高度</summary>
            public int minHeight;
            /// <summary>主摄像头ID</summary>
            public int id;
            /// <summary>0-2160x2160 JPEG压缩 1-2560x1440(mjpg) 2-1920x1920 3-1920x1920(mjpg) 4- 1280x720(mjpg) 5-1024x1024 6-1024x1024(mjpg)</summary>
            public int videoMode;
            /// <summary>支持mode，00001111，第0位0无，第一位0-2160x2160 JPEG压缩,第二位1-2560x1440(mjpg)，
            /// 第三位2-1920x1920,第四位3-1920x1920(mjpg),第五位 4- 1280x720(mjpg) ，
            /// 第六位a;5-1024x1024 ， 第七位a;6-1024x1024(mjpg)</summary>
            public int supportMode;
            /// <summary>视频是否为大于2M像素的模式</summary>
            public bool isJiuPian;
            /// <summary>图像是否加入3D数字滤镜，运行时有效</summary>
            public bool isWaterMark;
            ///<summary>亮度，0到1024</summary>
            public int 亮度;
            ///<summary>对比度，0到1024</summary>
            public int 对比度;
            ///<summary>曝光，0到1024</summary>
            public int 曝光;
            ///<summary>自动曝光，0到1024</summary>
            public int 自动曝光;
        }

        /// <summary>副摄像头配置参数结构体</summary>
        public struct secondCam
        {
            /// <summary>分辨率模式,0-1280 720 ,1-640 480</summary>
            public int videoMode;
            /// <summary>支持分辨率模式<para>0-1280x720</para><para>1-640x480</para></summary>
            public int supportMode;
            /// <summary>视频宽</summary>
            public int width;
            /// <summary>视频高</summary>
            public int height;
            /// <summary>副摄像头Id</summary>
            public int id;
        }
        /// <summary>主摄像头拍照事件</summary>
        [SpecialName, DebuggerStepThrough]
        private void MainPhotoHandler(object sender, EventArgs e)
        {
            // Forwards a main-camera photo request to 拍照; DebuggerStepThrough keeps the debugger
            // from stopping inside this one-line forwarder.
            拍照();
        }

        /// <summary>副摄像头拍照事件</summary>
        [SpecialName, DebuggerStepThrough]
        private void SecondPhotoHandler(object sender, EventArgs e)
        {
            // Forwards a secondary-camera photo request to 副头拍照.
            副头拍照();
        }

        /// <summary>区域拍照事件</summary>
        [SpecialName, DebuggerStepThrough]
        private void AreaPhotoHandler(object sender, EventArgs e)
        {
            // Forwards an area photo request to AreaTakePhoto.
            AreaTakePhoto();
        }

        /// <summary>
        /// Either passes a left-button drag on to 处理鼠标移动, or, while cropping with the button up,
        /// picks a cursor for the spot under the mouse. The handle and RcDraw rectangles are
        /// compared against image pixels divided by 4, so each 4-wide handle covers about 16 image
        /// pixels.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void Panel11_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) & 左键按下)
            {
                处理鼠标移动(e);
            }
            // The cursor check runs only after Panel11_MouseUp has laid out the handles, which
            // gives all eight a width of 4; until then some width is still 0 and the cursor is
            // left alone.
            if ((isCut && !左键按下) && ((((((((top_rec.Width > 0) && (TopRight_rec.Width > 0)) && (Right_rec.Width > 0)) && (BottomRight_rec.Width > 0)) && (Bottom_rec.Width > 0)) && (BottomLeft_rec.Width > 0)) && (Left_rec.Width > 0)) && (TopLeft_rec.Width > 0)))
            {
                int x = e.X;
                int y = e.Y;
                坐标变换(ref x, ref y, RoateCount);
                // The mouse point is first turned into image pixels and then divided by 4 with
                // rounding. For example, image x 402 becomes 100.5, which Math.Round rounds to the
                // even value 100.
                x = (int)Math.Round(x / 4.0);
                y = (int)Math.Round(y / 4.0);
                // Handles are tested before the rectangle body, so a handle overlapping RcDraw
                // wins. The tests use strict > and <, so a point exactly on a handle's left or top
                // edge is not inside it. Opposite handles share a cursor file: top and bottom,
                // top-right and bottom-left, right and left, bottom-right and top-left.
                if (((x > top_rec.X) && (x < (top_rec.X + 4))) && ((y > top_rec.Y) && (y < (top_rec.Y + 4))))
                {
                    myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\size4_il.cur");
                    Cursor = myCursor;
                }
                else if (((x > TopRight_rec.X) && (x < (TopRight_rec.X + 4))) && ((y > TopRight_rec.Y) && (y < (TopRight_rec.Y + 4))))
                {
                    myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\size1_il.cur");
                    Cursor = myCursor;
                }
                else if (((x > Right_rec.X) && (x < (Right_rec.X + 4))) && ((y > Right_rec.Y) && (y < (Right_rec.Y + 4))))
                {
                    myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\size3_il.cur");
                    Cursor = myCursor;
                }
                else if (((x > BottomRight_rec.X) && (x < (BottomRight_rec.X + 4))) && ((y > BottomRight_rec.Y) && (y < (BottomRight_rec.Y + 4))))
                {
                    myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\size2_il.cur");
                    Cursor = myCursor;
                }
                else if (((x > Bottom_rec.X) && (x < (Bottom_rec.X + 4))) && ((y > Bottom_rec.Y) && (y < (Bottom_rec.Y + 4))))
                {
                    myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\size4_il.cur");
                    Cursor = myCursor;
                }
                else if (((x > BottomLeft_rec.X) && (x < (BottomLeft_rec.X + 4))) && ((y > BottomLeft_rec.Y) && (y < (BottomLeft_rec.Y + 4))))
                {
                    myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\size1_il.cur");
                    Cursor = myCursor;
                }
                else if (((x > Left_rec.X) && (x < (Left_rec.X + 4))) && ((y > Left_rec.Y) && (y < (Left_rec.Y + 4))))
                {
                    myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\size3_il.cur");
                    Cursor = myCursor;
                }
                else if (((x > TopLeft_rec.X) && (x < (TopLeft_rec.X + 4))) && ((y > TopLeft_rec.Y) && (y < (TopLeft_rec.Y + 4))))
                {
                    myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\size2_il.cur");
                    Cursor = myCursor;
                }
                else if (((x > RcDraw.X) && (x < (RcDraw.X + RcDraw.Width))) && ((y > RcDraw.Y) && (y < (RcDraw.Y + RcDraw.Height))))
                {
                    myCursor = System.Windows.Forms.Cursors.SizeAll;
                    Cursor = myCursor;
                }
                else
                {
                    // Outside the rectangle and its handles, the cross cursor from the program
                    // folder is shown.
                    myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\cross_il.cur");
                    Cursor = myCursor;
                }
            }
        }

        /// <summary>
        /// Ends a left-button drag and, while cropping and not moving the whole rectangle, rewrites
        /// RcDraw so that X and Y are its top-left corner with positive size. It then lays out the
        /// eight handles from that rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void Panel11_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // 左键按下 is cleared only for the left button, so releasing another button leaves a
                // left drag still going.
                左键按下 = false;
            }
            if (isCut && !isDragRcDraw)
            {
                myCursor = new System.Windows.Forms.Cursor(My.MyProject.Application.Info.DirectoryPath + @"\Cursors\cross_il.cur");
                Cursor = myCursor;
                // Three cases swap in point2's coordinates where point2 lies left of or above
                // point1. When point1 is already above-left of point2, or the two share an X or a
                // Y, RcDraw keeps the position and size it has.
                if ((point1_rec.X < point2_rec.X) && (point1_rec.Y > point2_rec.Y))
                {
                    RcDraw.X = point1_rec.X;
                    RcDraw.Y = point2_rec.Y;
                    RcDraw.Width = Math.Abs(RcDraw.Width);
                    RcDraw.Height = Math.Abs(RcDraw.Height);
                }
                if ((point1_rec.X > point2_rec.X) && (point1_rec.Y < point2_rec.Y))
                {
                    RcDraw.X = point2_rec.X;
                    RcDraw.Y = point1_rec.Y;
                    RcDraw.Width = Math.Abs(RcDraw.Width);
                    RcDraw.Height = Math.Abs(RcDraw.Height);
                }
                if ((point1_rec.X > point2_rec.X) && (point1_rec.Y > point2_rec.Y))
                {
                    RcDraw.X = point2_rec.X;
                    RcDraw.Y = point2_rec.Y;
                    RcDraw.Width = Math.Abs(RcDraw.Width);
                    RcDraw.Height = Math.Abs(RcDraw.Height);
                }
                // Each handle is 4 by 4. The corner handles sit just outside the rectangle's
                // corners and the edge handles are centred on their side. Example: for RcDraw
                // X=100, Y=50, W=200, H=80, top is at (198,46), top-right at (300,46), right at
                // (300,88), bottom-right at (300,130), bottom at (198,130), bottom-left at
                // (96,130), left at (96,88) and top-left at (96,46).
                top_rec.X = (int)Math.Round(RcDraw.Width / 2.0) - 2 + RcDraw.X;
                top_rec.Y = RcDraw.Y - 4;
                top_rec.Width = 4;
                top_rec.Height = 4;
                TopRight_rec.X = RcDraw.X + RcDraw.Width;
                TopRight_rec.Y = RcDraw.Y - 4;
                TopRight_rec.Width = 4;
                TopRight_rec.Height = 4;
                Right_rec.X = RcDraw.X + RcDraw.Width;
                Right_rec.Y = (int)Math.Round(RcDraw.Height / 2.0) + RcDraw.Y - 2;
                Right_rec.Width = 4;
                Right_rec.Height = 4;
                BottomRight_rec.X = RcDraw.X + RcDraw.Width;
                BottomRight_rec.Y = RcDraw.Y + RcDraw.Height;
                BottomRight_rec.Width = 4;
                BottomRight_rec.Height = 4;
                Bottom_rec.X = (int)Math.Round(RcDraw.Width / 2.0) - 2 + RcDraw.X;
                Bottom_rec.Y = RcDraw.Y + RcDraw.Height;
                Bottom_rec.Width = 4;
                Bottom_rec.Height = 4;
                BottomLeft_rec.X = RcDraw.X - 4;
                BottomLeft_rec.Y = RcDraw.Y + RcDraw.Height;
                BottomLeft_rec.Width = 4;
                BottomLeft_rec.Height = 4;
                Left_rec.X = RcDraw.X - 4;
                Left_rec.Y = (int)Math.Round(RcDraw.Height / 2.0) + RcDraw.Y - 2;
                Left_rec.Width = 4;
                Left_rec.Height = 4;
                TopLeft_rec.X = RcDraw.X - 4;
                TopLeft_rec.Y = RcDraw.Y - 4;
                TopLeft_rec.Width = 4;
                TopLeft_rec.Height = 4;
            }
        }

        /// <summary>坐标变换</summary>
        /// <param name="x">输入坐标x</param>
        /// <param name="y">输入坐标y</param>
        /// <param name="方向">图片的旋转方向</param>
        private void 坐标变换(ref int x, ref int y, int 方向) //图片旋转时需要进行坐标变换
        {
            int left;
            int top;
            int imgX;
            int imgY;
            if ((方向 == 0) | (方向 == 2))
            {
                // The panel offset of the image's top-left corner is taken as -图片起始X when 图片起始X is
                // negative; otherwise it is 图片起始X scaled by 放大倍数 and negated.
                if (图片起始X < 0)
                {
                    left = 0 - 图片起始X;
                }
                else
                {
                    left = (int)Math.Round((0.0 - 图片起始X * 放大倍数) / 100.0);
                }
                if (图片起始Y < 0)
                {
                    top = 0 - 图片起始Y;
                }
                else
                {
                    top = (int)Math.Round((0.0 - 图片起始Y * 放大倍数) / 100.0);
                }
                // Example for 方向 0: with 图片起始X = -20, 放大倍数 = 50 and ImgWidth = 2000, left is 20
                // and shownWidth is 1000, so panel x 520 maps to (520-20)*2000/1000 = 1000. With
                // 放大倍数 at 0, shownWidth is 0 and the division is by zero.
                int shownWidth = (int)Math.Round(ImgWidth * 放大倍数 / 100.0);
                int shownHeight = (int)Math.Round(ImgHeight * 放大倍数 / 100.0);
                imgX = (int)Math.Round((double)(x - left) * ImgWidth / shownWidth);
                imgY = (int)Math.Round((double)(y - top) * ImgHeight / shownHeight);
                // Points outside the shown image are clamped to the nearest edge pixel, so the
                // result always lies in 0..ImgWidth-1 and 0..ImgHeight-1.
                if (imgX < 0)
                {
                    imgX = 0;
                }
                if (imgX > (ImgWidth - 1))
                {
                    imgX = ImgWidth - 1;
                }
                if (imgY < 0)
                {
                    imgY = 0;
                }
                if (imgY > (ImgHeight - 1))
                {
                    imgY = ImgHeight - 1;
                }
                x = imgX;
                y = imgY;
            }
            else if ((方向 == 1) | (方向 == 3))
            {
                if (图片起始X < 0)
                {
                    left = 0 - 图片起始X;
                }
                else
                {
                    left = (int)Math.Round((0.0 - 图片起始X * 放大倍数) / 100.0);
                }
                if (图片起始Y < 0)
                {
                    top = 0 - 图片起始Y;
                }
                else
                {
                    top = (int)Math.Round((0.0 - 图片起始Y * 放大倍数) / 100.0);
                }
                // Turned a quarter, the shown width comes from ImgHeight, so x is clamped to
                // 0..ImgHeight-1 and y to 0..ImgWidth-1.
                int shownWidth = (int)Math.Round(ImgHeight * 放大倍数 / 100.0);
                int shownHeight = (int)Math.Round(ImgWidth * 放大倍数 / 100.0);
                imgX = (int)Math.Round((double)(x - left) * ImgHeight / shownWidth);
                imgY = (int)Math.Round((double)(y - top) * ImgWidth / shownHeight);
                if (imgX < 0)
                {
                    imgX = 0;
                }
                if (imgX > (ImgHeight - 1))
                {
                    imgX = ImgHeight - 1;
                }
                if (imgY < 0)
                {
                    imgY = 0;
                }
                if (imgY > (ImgWidth - 1))
                {
                    imgY = ImgWidth - 1;
                }
                x = imgX;
                y = imgY;
            }
        }
        /// <summary>反向坐标变换</summary>
        /// <param name="x">输入坐标x</param>
        /// <param name="y">输入坐标y</param>
        /// <param name="方向">图片的旋转方向</param>
        private void 坐标变换2(ref int x, ref int y, int 方向) //图片旋转时需要进行坐标变换
        {
            int left;
            int top;
            int l;
            int m;
            if (方向 == 0)
            {
                if (图片起始X < 0)
                {
                    left = 0 - 图片起始X;
                }
                else
                {
                    left = (int)Math.Round((0.0 - 图片起始X * 放大倍数) / 100.0);
                }
                if (图片起始Y < 0)
                {
                    top = 0 - 图片起始Y;
                }
                else
                {
                    top = (int)Math.Round((0.0 - 图片起始Y * 放大倍数) / 100.0);
                }
                m = (int)Math.Round(x * 放大倍数 / 100.0);
                l = (int)Math.Round(y * 放大倍数 / 100.0);
                x = left + m;
                y = top + l;
            }
        }
        /// <summary>副摄像头回调函数</summary>
        /// <param name="imgptr">图片指针</param>
        /// <param name="size">图片大小</param>
        private void 副头处理(IntPtr imgptr, int size)
        {
            goflag2 = false;
            if (!Timer3切换.Enabled)
            {
                IntPtr ptr = imgptr;
                if (ptr != IntPtr.Zero)
                {
                    IntPtr vptr;
                    // S_bm is a copy of the camera memory as 24-bit RGB.
                    if (S_bm != null) S_bm.Dispose();
                    // The buffer holds width*height*3 bytes, one 24-bit pixel each; a 1280x720
                    // frame is 2,764,800 bytes. The size comes from mySecCam, so it must match
                    // what the camera delivers.
                    byte[] frame = new byte[mySecCam.width * mySecCam.height * 3];
                    System.Runtime.InteropServices.Marshal.Copy(ptr, frame, 0, frame.Length);
                    S_bm = 帧图(frame, mySecCam.width, mySecCam.height);
                    // isJoinTakePhoto is a one-shot request: the next frame is turned into secIMG
                    // in the colour format chosen in ComboBox颜色格式, and the flag is then cleared.
                    if (isJoinTakePhoto) //合并拍摄时
                    {
                        getbuf(secBuf, ptr, mySecCam.width, mySecCam.height);

                        // Index 1 gives 8-bit grey and index 2 gives black and white using an Otsu
                        // threshold over the whole frame. In both, mySecCam.width is passed as the
                        // stride at one byte per pixel; GDI+ takes only strides that are a
                        // multiple of 4, as 1280 and 640 are. A Bitmap built on a pointer uses
                        // that memory directly, and the palette from GetPalette maps each byte to
                        // a grey level.
                        if (ComboBox颜色格式.SelectedIndex == 1)
                        {
                            toGray8Bit(secBuf, mySecCam.width, mySecCam.height);

                            vptr = getptr(secBuf);
                            secIMG = new Bitmap(mySecCam.width, mySecCam.height, mySecCam.width, PixelFormat.Format8bppIndexed, vptr); secIMG.Palette = GetPalette();
                        }
                        else if (ComboBox颜色格式.SelectedIndex == 2)
                        {
                            toGray8Bit(secBuf, mySecCam.width, mySecCam.height);
                            int thRes = otsu(secBuf, mySecCam.width, mySecCam.height, 0, 0, mySecCam.width, mySecCam.height);
                            toBlackWhite8Bit(secBuf, mySecCam.width, mySecCam.height, thRes);
                            vptr = getptr(secBuf);
                            secIMG = new Bitmap(mySecCam.width, mySecCam.height, mySecCam.width, PixelFormat.Format8bppIndexed, vptr);
                            secIMG.Palette = GetPalette();
                        }
                        else
                        {
                            // In full colour, secIMG is drawn into a fresh 32-bit bitmap, so it
                            // does not depend on S_bm, which is disposed when the next frame
                            // arrives.
                            secIMG = new Bitmap(S_bm.Width, S_bm.Height);
                            Graphics secGraphics = Graphics.FromImage(secIMG);
                            secGraphics.DrawImage(S_bm, 0, 0); secGraphics.Dispose();
                        }
                        isJoinTakePhoto = false;
                    }
                    // isGetSecBmp is a one-shot request for a secondary photo. secIMG and secBuf
                    // are both filled before the SecCamTakePhoto thread starts, so the thread
                    // finds them ready.
                    if (isGetSecBmp)
                    {
                        secIMG = new Bitmap(S_bm.Width, S_bm.Height);
                        Graphics secGraphics = Graphics.FromImage(secIMG);
                        secGraphics.DrawImage(S_bm, 0, 0); secGraphics.Dispose();
                        isGetSecBmp = false;
                        getbuf(secBuf, ptr, mySecCam.width, mySecCam.height);
                        new Thread(SecCamTakePhoto).Start();
                    }
                }
                // The preview is stretched to fill Panel10 whatever the camera resolution. A null
                // frame leaves it as it is.
                if (ptr != IntPtr.Zero)
                {
                    Graphics graphics = Panel10.CreateGraphics();
                    graphics.DrawImage(S_bm, 0, 0, Panel10.Width, Panel10.Height);
                    graphics.Dispose();
                }
            }
            goflag2 = true;
        }
        /// <summary>智能连拍</summary>
        private void Button连拍_Click(object sender, EventArgs e)
        {
            if (!CheckNameRule())
            {
                Interaction.MsgBox("自定义命名时,前缀或者后缀输入不能为空", MsgBoxStyle.OkOnly, null);
            }
            else
            {
                if (isSFZshoot)
                {
                    Config.是否纠偏 = true;
                    if (!CheckBox自动纠偏.Checked)
                    {
                        CheckBox自动纠偏.Checked = true;
                    }
                }
                My.MyProject.Forms.WiseShoot.Show();
                isWiseShoot = true;
                transBuf = new byte[(ImgWidth * ImgHeight) * 3 + 1];
                control_disable();
            }
        }
        /// <summary>图像比对触发拍照</summary>
        private void Timer智能连拍_Tick(object sender, EventArgs e)
        {
            Timer智能连拍.Enabled = false;
            if (!startWiseShoot)
            {
                int average = get_average(mainBuf, 图片宽度, 图片高度);
                int[] bords = new int[5];
                int borderFound = biankuang(mainBuf, 图片宽度, 图片高度, average, 30, bords);
                // The page counts as present only when bords[0] < bords[1] and bords[2] <
                // bords[3]; the value biankuang returns is overwritten by this test.
                if ((bords[0] >= bords[1]) | (bords[2] >= bords[3]))
                {
                    borderFound = -1;
                }
                else
                {
                    borderFound = 1;
                }
                if (borderFound > 0)
                {
                    // A negative result from CompareBuf means the frames still differ, so the page
                    // is taken as still moving. isljb is cleared so the next steady page can be
                    // shot, and the steady checks start again from 0.
                    if ((CompareBuf(mainBuf, vsBuf, 图片宽度, 图片高度, xcValue, RangeValue)) < 0)
                    {
                        My.MyProject.Forms.WiseShoot.Label3.Text = "检测中...";
                        isljb = false;
                        wisecount = 0;
                    }
                    else
                    {
                        // A shot is requested only after more than 10 steady checks in a row, that
                        // is the 11th. isljb then blocks further shots of the same page until
                        // CompareBuf reports a change, and wisecount starts again at 0 either way.
                        wisecount++;
                        if (wisecount > 10)
                        {
                            if (!isljb)
                            {
                                // Setting isGetBmp requests the photo. The counter and status text
                                // shown in the WiseShoot window are updated, and the UI thread
                                // then pauses 200 ms before the page is marked as taken.
                                isGetBmp = true;
                                My.MyProject.Forms.WiseShoot.count++;
                                My.MyProject.Forms.WiseShoot.Label2.Text = Conversions.ToString(My.MyProject.Forms.WiseShoot.count);
                                My.MyProject.Forms.WiseShoot.Label3.Text = "拍照完成，请换纸";
                                Thread.Sleep(200);
                                isljb = true;
                            }
                            wisecount = 0;
                        }
                    }
                }
            }
            startWiseShoot = true;
            Timer智能连拍.Enabled = true;
        }
        /// <summary>
        /// Locks the camera, format, watermark and capture buttons while a continuous mode is
        /// running.
        /// </summary>
        public void control_disable()
        {
            ComboBox主摄像头.Enabled = false;
            ComboBox主头分辨率.Enabled = false;
            ComboBox文件类型.Enabled = false;
            ComboBox颜色格式.Enabled = false;
            Button主图像设置.Enabled = false;
            CheckBox打水印.Enabled = false;
            Button配水印.Enabled = false;
            Button定时连拍.Enabled = false;
            Button主头拍照.Enabled = false;
            Button连拍.Enabled = false;
            Button浏览.Enabled = false;
            Button默认.Enabled = false;
        }
        /// <summary>
        /// Only the newly checked button writes Config, so the unchecked partner's event leaves the
        /// value alone. 单图 and 多图 together decide 是否多图裁剪.
        /// </summary>
        private void RadioButton单图_CheckedChanged(object sender, EventArgs e)
        {
            if (RadioButton单图.Checked)
            {
                Config.是否多图裁剪 = false;
            }
        }

        private void RadioButton多图_CheckedChanged(object sender, EventArgs e)
        {
            if (RadioButton多图.Checked)
            {
                Config.是否多图裁剪 = true;
            }
        }
        /// <summary>
        /// print_type follows the values of Config.PrintType: 2 is scaled printing and 3 is
        /// one-to-one.
        /// </summary>
        private void RadioButton缩放_CheckedChanged(object sender, EventArgs e)
        {
            if (RadioButton缩放.Checked)
            {
                print_type = 2;
            }
        }

        private void RadioButton1比1_CheckedChanged(object sender, EventArgs e)
        {
            if (RadioButton1比1.Checked)
            {
                print_type = 3;
            }
        }
        /// <summary>是复印功能</summary>
        private void Button打印_Click(object sender, EventArgs e)
        {
            if (ComboBox文件类型.SelectedIndex == 3)
            {
                Interaction.MsgBox("暂不支持PDF文件复印", MsgBoxStyle.OkOnly, null);
            }
            else
            {
                if (CheckBox多页PDF.Checked)
                {
                    CheckBox多页PDF.Checked = false;
                }
                isGetBmp = true;
                isCopy = true;
                isCopytoprint = true;
            }
        }

        /// <summary>
        /// Prints through PrintDocument1 under the image path as document name.
        /// StandardPrintController prints without the progress dialog that the default controller
        /// shows, and Print raises the PrintPage event that draws the page.
        /// </summary>
        public void CopyToPrint(string imgpath)
        {
            PrintDocument1.DocumentName = imgpath;
            PrintDialog1.Document = PrintDocument1;
            PrintDocument1.PrintController = new StandardPrintController();
            PrintDocument1.Print();
        }

        /// <summary>
        /// Returns true when str holds any of \ / : * ? " &lt; &gt; | ! &amp;. The first nine are
        /// not allowed in Windows file names, and ! and &amp; are rejected as well. An empty string
        /// gives false; the non-short-circuit | evaluates every test.
        /// </summary>
        public bool FindChar(string str)
        {
            bool result = false;
            if (((((((((((str.IndexOf(@"\") >= 0) | (str.IndexOf("/") >= 0)) | (str.IndexOf(":") >= 0)) | (str.IndexOf("*") >= 0)) | (str.IndexOf("?") >= 0)) | (str.IndexOf("\"") >= 0)) | (str.IndexOf("<") >= 0)) | (str.IndexOf(">") >= 0)) | (str.IndexOf("|") >= 0)) | (str.IndexOf("!") >= 0)) | (str.IndexOf("&") >= 0))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Mirrors the check box into Config.isDelBackCol.
        /// </summary>
        private void CheckBoxDelBackCol_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxDelBackCol.Checked)
            {
                Config.isDelBackCol = true;
            }
            else
            {
                Config.isDelBackCol = false;
            }
        }

        /// <summary>
        /// Stores the check box as 1 or 0 in Config.isQrCheck.
        /// </summary>
        private void CheckBoxQR_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxQR.Checked)
            {
                Config.isQrCheck = 1;
            }
            else
            {
                Config.isQrCheck = 0;
            }
        }

        /// <summary>
        /// Stores the check box as 1 or 0 in Config.isCheckDir.
        /// </summary>
        private void CheckBoxDir_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxDir.Checked)
            {
                Config.isCheckDir = 1;
            }
            else
            {
                Config.isCheckDir = 0;
            }
        }

        /// <summary>
        /// Encrypts the PDF at path in place, only when encryption is on and neither the WiseShoot
        /// nor the TimingShot window is visible, so the continuous modes never stop for a password.
        /// The modal InputPassword dialog runs first and its PasswordStr becomes the user password;
        /// the standard encryption dictionary forbids printing. doc.close runs in finally, so the
        /// document is released even when encrypting or saving throws.
        /// </summary>
        public void PdfEncrypt(string path)
        {
            if ((Config.PdfEncrypt == 1) && !My.MyProject.Forms.WiseShoot.Visible && !My.MyProject.Forms.TimingShot.Visible)
            {
                My.MyProject.Forms.InputPassword.ShowDialog();
                org.pdfbox.pdmodel.encryption.PDStandardEncryption enc;
                var doc = org.pdfbox.pdmodel.PDDocument.load(path);
                try
                {
                    enc = new org.pdfbox.pdmodel.encryption.PDStandardEncryption();
                    enc.setCanPrint(false);
                    doc.setEncryptionDictionary(enc);
                    doc.encrypt("OWNER_PASSWORD_PLACEHOLDER", My.MyProject.Forms.InputPassword.PasswordStr);
                    doc.save(path);
                }
                finally
                {
                    doc.close();
                }
            }
        }

        /// <summary>
        /// Stores the check box as 1 or 0 in Config.PdfEncrypt, which PdfEncrypt reads.
        /// </summary>
        private void CheckBoxPDF加密_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxPDF加密.Checked)
            {
                Config.PdfEncrypt = 1;
            }
            else
            {
                Config.PdfEncrypt = 0;
            }
        }
        /// <summary>
        /// Stores the check box as 1 or 0 in Config.addSound.
        /// </summary>
        private void CheckBoxSound_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxSound.Checked)
            {
                Config.addSound = 1;
            }
            else
            {
                Config.addSound = 0;
            }
        }

        /// <summary>
        /// Adds the user's own images to the thumbnail list; several can be picked at once.
        /// </summary>
        private void ButtonLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog1.FileName = "";
            OpenFileDialog1.Filter = "所有图片(*.*)|*.*|bmp(*.bmp)|*.bmp|jpg(*.jpg)|*.jpg|png(*.png)|*.png|tif(*.tif)|*.tif|gif(*.gif)|*.gif";
            OpenFileDialog1.Multiselect = true;
            if ((OpenFileDialog1.ShowDialog() == DialogResult.OK) && (Operators.CompareString(OpenFileDialog1.FileName, "", false) != 0))
            {
                string[] filePaths = OpenFileDialog1.FileNames;
                string[] fileNames = OpenFileDialog1.SafeFileNames;
                int last = filePaths.Length - 1;
                int i = 0;
                while (i <= last)
                {
                    // The type is judged from the last three characters, lower-cased, with a
                    // separate four-character test for tiff. For example "a.TIFF" fails the
                    // three-letter test as "iff" but matches "tiff". Files with any other ending
                    // are skipped without a message.
                    string ext = Strings.Right(filePaths[i], 3);
                    ext = ext.ToLower();
                    if ((((((Operators.CompareString(ext, "jpg", false) == 0) | (Operators.CompareString(ext, "bmp", false) == 0))
                        | (Operators.CompareString(ext, "png", false) == 0)) | (Operators.CompareString(ext, "tif", false) == 0))
                        | (Operators.CompareString(Strings.Right(filePaths[i], 4).ToLower(), "tiff", false) == 0)) | (Operators.CompareString(ext, "gif", false) == 0))
                    {
                        FileStream stream = new FileStream(filePaths[i], FileMode.Open, FileAccess.Read);
                        Bitmap image;
                        // The thumbnail is made while the stream is still open, since an image
                        // from FromStream needs its stream. The stream is then closed, also when
                        // the file is no image it can read, so the file is not held locked.
                        try
                        {
                            image = GenThumbnail((Bitmap)Image.FromStream(stream, false));
                        }
                        finally
                        {
                            stream.Flush();
                            stream.Close();
                        }
                        ImageList1.Images.Add(image);
                        // The image list index matches the list item index, because both grow by
                        // one per file. The item Name holds the full path; Tag marks the file as
                        // the user's own, which Clear leaves on disk.
                        ListView1.Items.Add(fileNames[i], ListView1.Items.Count);
                        ListView1.Items[ListView1.Items.Count - 1].Name = filePaths[i];
                        ListView1.Items[ListView1.Items.Count - 1].Tag = true;
                    }
                    i++;
                }
            }
        }

        /// <summary>手动对焦</summary>
        private void ToolStripButtonFocus_Click(object sender, EventArgs e)
        {
            if (isOpenMainCam)
            {
                ManualFocusB();
            }
        }
        /// <summary>
        /// Removes every thumbnail and also deletes the file of each photo taken; the files the
        /// user loaded (ButtonLoad) stay. A file that cannot be deleted is skipped without a
        /// message. The name suffix starts again at 0001.
        /// </summary>
        private void 清除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The loop walks a copy of the items, so removing them from ListView1.Items does not
            // change the list being walked. Each image is removed at item.Index before the item
            // leaves the list, while that index is still valid. The later items then shift down
            // together with their images, so the indexes keep matching.
            foreach (ListViewItem item in new System.Collections.ArrayList(ListView1.Items))
            {
                ImageList1.Images.RemoveAt(item.Index); ListView1.Items.Remove(item);
                // A null Tag marks a photo this program took, so its file is deleted; loaded files
                // carry Tag true and are skipped.
                if (item.Tag != null)
                {
                    continue;
                }
                try
                {
                    System.IO.File.Delete(item.Name);
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                }
            }
            // The name suffix shown and the one stored in Config are both reset, so the next photo
            // is numbered from 0001.
            TextBox后缀.Text = "0001";
            Config.命名后缀 = "0001";
        }
        /// <summary>
        /// Stores the check box as 1 or 0 in Config.isBlackEdgeToWhite.
        /// </summary>
        private void CheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBox1.Checked)
            {
                Config.isBlackEdgeToWhite = 1;
            }
            else
            {
                Config.isBlackEdgeToWhite = 0;
            }
        }

        /// <summary>
        /// Runs on both checking and unchecking. Checked means a custom resolution (0), which
        /// enables the DPI inputs; unchecked means the system default (1), which disables them.
        /// </summary>
        private void RadioButton8_CheckedChanged(object sender, EventArgs e)
        {
            if (RadioButton8.Checked)
            {
                Config.isDefaultDpi = 0;
            }
            else
            {
                Config.isDefaultDpi = 1;
            }
            if (Config.isDefaultDpi == 0)
            {
                Label16.Enabled = true;
                Label15.Enabled = true;
                TextBoxDPIX.Enabled = true;
                TextBoxDPIY.Enabled = true;
            }
            else
            {
                Label16.Enabled = false;
                Label15.Enabled = false;
                TextBoxDPIX.Enabled = false;
                TextBoxDPIY.Enabled = false;
            }
        }

        /// <summary>
        /// Accepts digits and backspace (char 8). Once the box holds 5 characters, only backspace
        /// gets through, so at most 5 characters can be typed.
        /// </summary>
        private void TextBoxDPIX_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (TextBoxDPIX.Text.Length > 4 && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
            else if (char.IsDigit(e.KeyChar) == true || e.KeyChar == (char)8)
            {
                e.Handled = false;

            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same rule as the X box: digits and backspace, with at most 5 characters typed.
        /// </summary>
        private void TextBoxDPIY_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (TextBoxDPIY.Text.Length > 4 && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
            else if (char.IsDigit(e.KeyChar) == true || e.KeyChar == (char)8)
            {
                e.Handled = false;

            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Accepts only digits and backspace; the range is enforced in TextBoxDistance_TextChanged.
        /// </summary>
        private void TextBoxDistance_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsDigit(e.KeyChar) == true || e.KeyChar == (char)8)
            {
                e.Handled = false;

            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// The ID-card gap is kept between 1 and 9; pasted text that is no number becomes 1.
        /// Setting Text here fires this handler again, and the second pass sees a value already in
        /// range. An empty box is left as it is.
        /// </summary>
        private void TextBoxDistance_TextChanged(object sender, EventArgs e)
        {
            if (Operators.CompareString(TextBoxDistance.Text, "", false) != 0)
            {
                int distance;
                // Example: "0" or text that is not a number becomes "1", and "25" becomes "9".
                // When TryParse fails, the box is reset to "1" first, so the later
                // Conversions.ToInteger always sees a number.
                if (!int.TryParse(TextBoxDistance.Text, out distance) || distance < 1)
                {
                    TextBoxDistance.Text = Conversions.ToString(1);
                }
                if (Conversions.ToInteger(TextBoxDistance.Text) > 9)
                {
                    TextBoxDistance.Text = Conversions.ToString(9);
                }
            }
        }

        /// <summary>
        /// Switches ID-card mode on or off. Turning it on opens IDCardFrm beside the main window
        /// when the screen is wide enough, and otherwise over it. It forces deskewing,
        /// black-edge-to-white and single-image cropping on, and relabels the photo button.
        /// </summary>
        private void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBox2.Checked)
            {
                My.MyProject.Forms.IDCardFrm.Show();
                // The keyboard stays with the main window, so that F12 and Enter take the sides.
                CheckBox2.Focus();
                // No room side by side: IDCardFrm is placed below the main window's top and in
                // from its right side, and kept topmost.
                if (Width > (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - My.MyProject.Forms.IDCardFrm.Width))
                {
                    My.MyProject.Forms.IDCardFrm.Top = Top + (My.MyProject.Forms.IDCardFrm.Height + 50);
                    My.MyProject.Forms.IDCardFrm.Left = (Width - My.MyProject.Forms.IDCardFrm.Width) - 25;
                    My.MyProject.Forms.IDCardFrm.TopMost = true;
                }
                else
                {
                    // With room, the main window and IDCardFrm are centred on screen as a pair, 1
                    // pixel apart. Example: screen width 1920, IDCardFrm width 400 and main width
                    // 1200 give Left = 160 and IDCardFrm Left = 160 + 1200 + 1 = 1361.
                    Left = (int)Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - My.MyProject.Forms.IDCardFrm.Width - Width) / 2.0);
                    Top = (int)Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - Height) / 2.0);
                    My.MyProject.Forms.IDCardFrm.Top = Top + 25;
                    My.MyProject.Forms.IDCardFrm.Left = Left + Width + 1;
                    My.MyProject.Forms.IDCardFrm.TopMost = true;
                }
                // The current deskew and black-edge settings are saved in tmpCutType and
                // tmpBlackEdgeToWhite before the check boxes force them on. Their CheckedChanged
                // handlers then write the new values into Config.
                tmpCutType = Config.是否纠偏;
                tmpBlackEdgeToWhite = Config.isBlackEdgeToWhite;
                if (!Config.是否纠偏)
                {
                    CheckBox自动纠偏.Checked = true;
                }
                if (Config.isBlackEdgeToWhite == 0)
                {
                    CheckBox1.Checked = true;
                }
                RadioButton单图.Checked = true;
                Button主头拍照.Text = "合并拍照";
            }
            else
            {
                // Turning the mode off closes IDCardFrm and restores the button text; the saved
                // settings are not put back here.
                My.MyProject.Forms.IDCardFrm.Close();
                Button主头拍照.Text = "拍照";
            }
        }
    }

}
