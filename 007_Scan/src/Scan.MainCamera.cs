using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Resources;
using System.Windows.Forms;
namespace Scan
{
    public partial class Scan : Form
    {
        public void CheckPix_OpenMainCam()
        {
            // With no camera reported, the method returns before touching either combo box or the
            // isComboboxchange1 flag.
            int cameraCount = CAMAPI_CameraCount();
            if (cameraCount <= 0) return;
            this.ComboBox主摄像头.Items.Clear();
            this.ComboBox副摄像头.Items.Clear();
            byte[] pidBuffer = new byte[8];
            byte[] nameBuffer = new byte[2049];
            int lastCamera = cameraCount - 1;
            // The checked increments throw OverflowException instead of wrapping. The same pattern
            // is used in every loop below.
            for (int i = 0; i <= lastCamera; i = checked(i + 1))
            {
                // The buffer holds 2049 bytes, but only 2048 are offered to the call. The whole
                // buffer is then decoded as GB2312, so each list entry is the full decoded buffer.
                CAMAPI_CameraName(i, nameBuffer, 2048);
                string name = Encoding.GetEncoding("gb2312").GetString(nameBuffer);
                this.ComboBox主摄像头.Items.Add(name);
            }
            // This stays at camera 0 unless a PID below matches. On a match, the first matching
            // index wins because of the break.
            int mainCamera = 0;
            for (int j = 0; j <= lastCamera; j = checked(j + 1))
            {
                // The eight PID bytes are decoded as GB2312 and compared as text against the
                // listed strings, case-sensitively.
                CAM_GetDevPID(j, pidBuffer);
                string pid = Encoding.GetEncoding("gb2312").GetString(pidBuffer);
                if (Operators.CompareString(pid, "0c456366", false) == 0 | Operators.CompareString(pid, "01456366", false) == 0 | Operators.CompareString(pid, "0ac83370", false) == 0 | Operators.CompareString(pid, "1b170512", false) == 0 | Operators.CompareString(pid, "00cc00bb", false) == 0)
                {
                    mainCamera = j;
                    break;
                }
            }
            // Kept false while this method sets the selections, and set back to true on every
            // return after this point.
            this.isComboboxchange1 = false;
            this.ComboBox主摄像头.SelectedIndex = mainCamera;
            this.myMainCam.id = this.ComboBox主摄像头.SelectedIndex;
            this.myMainCam.supportMode = GetCamFormat(this.myMainCam.id);
            int format;
            // supportModes 2, 4 and 6 open with videoMode 0 and formats 2, 4 and 2. Every other
            // value, including unknown ones, uses videoMode 1 and format 1.
            switch (this.myMainCam.supportMode)
            {
                case 1:
                    {
                        this.myMainCam.videoMode = 1;
                        format = 1;
                        break;
                    }
                case 2:
                    {
                        this.myMainCam.videoMode = 0;
                        format = 2;
                        break;
                    }
                case 3:
                    {
                        this.myMainCam.videoMode = 1;
                        format = 1;
                        break;
                    }
                case 4:
                    {
                        this.myMainCam.videoMode = 0;
                        format = 4;
                        break;
                    }
                case 5:
                    {
                        this.myMainCam.videoMode = 1;
                        format = 1;
                        break;
                    }
                case 6:
                    {
                        this.myMainCam.videoMode = 0;
                        format = 2;
                        break;
                    }
                case 7:
                    {
                        this.myMainCam.videoMode = 1;
                        format = 1;
                        break;
                    }
                default:
                    {
                        this.myMainCam.videoMode = 1;
                        format = 1;
                        break;
                    }
            }
            // Widths and heights are parallel arrays: index k of each describes the same
            // resolution.
            this.mImgWidth = GetCamPixWidths(this.myMainCam.id, format);
            this.mImgHeight = GetCamPixHeights(this.myMainCam.id, format);
            // With no resolution list, the camera is not opened, and the timer will call this
            // method again on a later tick.
            if (this.mImgWidth == null)
            {
                this.isComboboxchange1 = true;
                return;
            }
            // Finds the largest width. A tie keeps the earlier index, and the height is taken from
            // that same index. For example, widths {640, 1600, 1600} give index 1.
            int maxWidth = this.mImgWidth[0];
            int selected = 0;
            int lastResolution = checked(this.mImgWidth.Length - 1);
            for (int k = 0; k <= lastResolution; k = checked(k + 1))
            {
                if (maxWidth < this.mImgWidth[k])
                {
                    maxWidth = this.mImgWidth[k];
                    selected = k;
                }
            }
            this.myMainCam.maxWidth = this.mImgWidth[selected];
            this.myMainCam.maxHeight = this.mImgHeight[selected];
            // The largest resolution is the fallback when the stored resolution is not among those
            // offered.
            this.myMainCam.width = this.myMainCam.maxWidth;
            this.myMainCam.height = this.myMainCam.maxHeight;
            this.ComboBox主头分辨率.Items.Clear();
            // ResolutionStr is "width*height", split at the last '*'. For example, "1920*1080"
            // gives "1920" and "1080". Without a '*', Substring(0, -1) throws, and non-numeric
            // parts make Conversions.ToInteger throw.
            int starIndex = this.Config.ResolutionStr.LastIndexOf("*");
            string widthText = this.Config.ResolutionStr.Substring(0, starIndex);
            string heightText = checked(this.Config.ResolutionStr.Substring(starIndex + 1, this.Config.ResolutionStr.Length - starIndex - 1));
            for (int l = 0; l <= lastResolution; l = checked(l + 1))
            {
                // The first exact width-and-height match replaces both the size to open and the
                // list index.
                if (this.mImgWidth[l] == Conversions.ToInteger(widthText) & this.mImgHeight[l] == Conversions.ToInteger(heightText))
                {
                    selected = l;
                    this.myMainCam.width = this.mImgWidth[l];
                    this.myMainCam.height = this.mImgHeight[l];
                    break;
                }
            }
            // For these two maximum widths, a fixed extra resolution is put first in the list,
            // which shifts every camera entry down by one.
            if (this.myMainCam.maxWidth == 3264)
            {
                this.ComboBox主头分辨率.Items.Add(Conversions.ToString(3672) + "*" + Conversions.ToString(2856));
                for (int m = 0; m <= lastResolution; m = checked(m + 1))
                {
                    this.ComboBox主头分辨率.Items.Add(Conversions.ToString(this.mImgWidth[m]) + "*" + Conversions.ToString(this.mImgHeight[m]));
                }
                // Index 1 is the first camera entry, not the stored or largest one.
                this.ComboBox主头分辨率.SelectedIndex = 1;
            }
            else if (this.myMainCam.maxWidth == 1600)
            {
                this.ComboBox主头分辨率.Items.Add(Conversions.ToString(2000) + "*" + Conversions.ToString(1600));
                for (int n = 0; n <= lastResolution; n = checked(n + 1))
                {
                    this.ComboBox主头分辨率.Items.Add(Conversions.ToString(this.mImgWidth[n]) + "*" + Conversions.ToString(this.mImgHeight[n]));
                }
                // Index 0 selects the added entry, while the camera is still opened at
                // myMainCam.width and height.
                this.ComboBox主头分辨率.SelectedIndex = 0;
            }
            else
            {
                for (int k = 0; k <= lastResolution; k = checked(k + 1))
                {
                    this.ComboBox主头分辨率.Items.Add(Conversions.ToString(this.mImgWidth[k]) + "*" + Conversions.ToString(this.mImgHeight[k]));
                }
                this.ComboBox主头分辨率.SelectedIndex = selected;
            }
            // A return value of 0 is the only case treated as opened. Only then are the size and
            // the brightness and exposure controls set up.
            if (OpenCamera(this.myMainCam.id, this.myMainCam.videoMode, this.myMainCam.width, this.myMainCam.height) == 0)
            {
                this.isOpenMainCam = true;
                FilePropertie.isOpen = true;
                SuitableSize();
                this.Get_Set_Ctr();
            }
            else
            {
                this.isComboboxchange1 = true;
                return;
            }
            this.isComboboxchange1 = true;
        }

        private void Timer_CheckDev_Tick(object sender, EventArgs e)
        {
            // This polls the device count on every tick. It opens the main camera once one
            // appears, relists the names when the count changes, and tears down when the count
            // falls to zero.
            int cameraCount = CAMAPI_CameraCount();
            if (cameraCount > 0)
            {
                this.isExistCam = true;
                if (!this.isOpenMainCam)
                {
                    // Stored before opening, so the count check below compares against the count
                    // at open time.
                    this.allCamCount = cameraCount;
                    // Stopped during the open, so no further tick runs CheckPix_OpenMainCam while
                    // it is still working.
                    this.Timer_CheckDev.Enabled = false;
                    this.CheckPix_OpenMainCam();
                    this.Timer_CheckDev.Enabled = true;
                }
                if (this.isOpenMainCam)
                {
                    // Only the names are relisted. The main camera stays open as it is.
                    if (cameraCount != this.allCamCount)
                    {
                        this.ComboBox主摄像头.Items.Clear();
                        this.ComboBox副摄像头.Items.Clear();
                        byte[] nameBuffer = new byte[2049];
                        int lastCamera = checked(cameraCount - 1);
                        for (int i = 0; i <= lastCamera; i = checked(i + 1))
                        {
                            CAMAPI_CameraName(i, nameBuffer, 2048);
                            string name = Encoding.GetEncoding("gb2312").GetString(nameBuffer);
                            this.ComboBox主摄像头.Items.Add(name);
                            this.ComboBox副摄像头.Items.Add(name);
                        }
                        this.allCamCount = cameraCount;
                    }
                }
            }
            else if (this.isExistCam)
            {
                // isExistCam makes this teardown run once per disappearance, not on every tick
                // with zero cameras.
                this.isExistCam = false;
                CloseCamera();
                this.isOpenMainCam = false;
                FilePropertie.isOpen = false;
                this.ComboBox主摄像头.Items.Clear();
                this.ComboBox副摄像头.Items.Clear();
                this.ComboBox副头分辨率.Items.Clear();
                this.ComboBox主头分辨率.Items.Clear();
                this.CheckBox打开副摄像头.Checked = false;
                this.Panel10.Hide();
            }
        }

        /// <summary>
        /// Reads the ranges and defaults of device properties 0 and 4 into the track bars. Minimum
        /// and Maximum are set before Value because a TrackBar throws when Value lies outside its
        /// range.
        /// </summary>
        private void Get_Set_Ctr()
        {
            int value = default;
            int flags = default;
            int max = default;
            int min = default;
            int step = default;
            // A stored brightness above 99 takes the device default, and nothing is written to the
            // device.
            if (this.Config.亮度值 > 99)
            {
                CAM_ProGetA(0, ref min, ref max, ref step, ref this.亮度默认值, ref value, ref flags);
                this.TrackBar亮度.Minimum = min;
                this.TrackBar亮度.Maximum = max;
                this.Config.亮度值 = this.亮度默认值;
                this.TrackBar亮度.Value = this.Config.亮度值;
                this.Label亮度.Text = Conversions.ToString(this.Config.亮度值);
            }
            else
            {
                CAM_ProGetA(0, ref min, ref max, ref step, ref this.亮度默认值, ref value, ref flags);
                this.TrackBar亮度.Minimum = min;
                this.TrackBar亮度.Maximum = max;
                // An out-of-range stored value falls back to the device default before it is
                // written with CAM_ProSetA.
                if (this.Config.亮度值 < min | this.Config.亮度值 > max)
                {
                    this.Config.亮度值 = this.亮度默认值;
                }
                CAM_ProSetA(0, this.Config.亮度值, 2);
                this.TrackBar亮度.Value = this.Config.亮度值;
                this.Label亮度.Text = Conversions.ToString(this.Config.亮度值);
            }
            if (!this.Config.是否自动曝光)
            {
                // A stored exposure above 99 is replaced by minimum + 2. If that exceeds the
                // maximum, the default is used instead.
                if (this.Config.曝光值 > 99)
                {
                    int exposureValue = 0;
                    int exposureFlags = 0;
                    CAM_CtlGetA(4, ref this.曝光最小值, ref this.曝光最大值, ref step, ref this.曝光默认值, ref exposureValue, ref exposureFlags);
                    this.TrackBar曝光.Minimum = this.曝光最小值;
                    this.TrackBar曝光.Maximum = this.曝光最大值;
                    checked { this.Config.曝光值 = this.曝光最小值 + 2; }
                    if (this.Config.曝光值 < this.曝光最小值 | this.Config.曝光值 > this.曝光最大值)
                    {
                        this.Config.曝光值 = this.曝光默认值;
                    }
                    this.TrackBar曝光.Value = this.Config.曝光值;
                    CAM_CtlSetA(4, this.Config.曝光值, 0);
                    this.Label曝光.Text = Conversions.ToString(this.Config.曝光值);
                }
                else
                {
                    int exposureValue = 0;
                    int exposureFlags = 0;
                    CAM_CtlGetA(4, ref this.曝光最小值, ref this.曝光最大值, ref step, ref this.曝光默认值, ref exposureValue, ref exposureFlags);
                    this.TrackBar曝光.Minimum = this.曝光最小值;
                    this.TrackBar曝光.Maximum = this.曝光最大值;
                    if (this.Config.曝光值 < this.曝光最小值 | this.Config.曝光值 > this.曝光最大值)
                    {
                        this.Config.曝光值 = this.曝光默认值;
                    }
                    CAM_CtlSetA(4, this.Config.曝光值, 0);
                    this.TrackBar曝光.Value = this.Config.曝光值;
                    this.Label曝光.Text = Conversions.ToString(this.Config.曝光值);
                }
                this.CheckBox自动曝光.Checked = false;
            }
            else
            {
                int exposureValue = 0;
                int exposureFlags = 0;
                CAM_CtlGetA(4, ref this.曝光最小值, ref this.曝光最大值, ref step, ref this.曝光默认值, ref exposureValue, ref exposureFlags);
                this.TrackBar曝光.Minimum = this.曝光最小值;
                this.TrackBar曝光.Maximum = this.曝光最大值;
                this.Config.曝光值 = this.曝光默认值;
                this.TrackBar曝光.Value = this.Config.曝光值;
                this.Label曝光.Text = Conversions.ToString(this.Config.曝光值);
                this.CheckBox自动曝光.Checked = true;
            }
        }

        public void ConfigInit()
        {
            // Documents\MyIMG is shown in the text box before ReadRegistry2 runs, and the same
            // path is passed to it.
            string defaultFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MyIMG");
            this.TextBox文件目录.Text = defaultFolder;
            this.ReadRegistry2(defaultFolder);
            this.getConfigParameter();
        }

        /// <summary>
        /// Copies the combo box selections and the watermark into Config first, because
        /// setConfigParameter and WriteRegistry2 save from Config.
        /// </summary>
        public void SaveConfig()
        {
            this.Config.文件格式Index = this.ComboBox文件类型.SelectedIndex;
            this.Config.颜色格式Index = this.ComboBox颜色格式.SelectedIndex;
            
            this.Config.水印内容 = this.mWaterMark.水印内容;
            this.Config.字体Index = this.mWaterMark.字体Index;
            this.Config.水印颜色选择Index = this.mWaterMark.colorIndex;
            this.Config.水印偏移X = this.mWaterMark.offsetX;
            this.Config.水印偏移Y = this.mWaterMark.offsetY;
            this.Config.是否添加时间 = this.mWaterMark.isAddTime;
            this.Config.fontsize = this.mWaterMark.fontsize;
            this.Config.alpa = this.mWaterMark.alpa;
            this.setConfigParameter();
            this.WriteRegistry2();
        }
    }
}
