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
            int num = CAMAPI_CameraCount();
            if (num <= 0) return;
            this.ComboBox主摄像头.Items.Clear();
            this.ComboBox副摄像头.Items.Clear();
            byte[] path = new byte[8];
            byte[] array = new byte[2049];
            int num2 = 0;
            int num3 = num - 1;
            int i = num2;
            while (i <= num3)
            {
                checked { CAMAPI_CameraName(i, array, 2048); }
                string text = "";
                text = Encoding.GetEncoding("gb2312").GetString(array);
                checked { this.ComboBox主摄像头.Items.Add(text); }
                checked { i++; }
            }
            int num4 = 0;
            int num5 = num - 1;
            for (int j = num4; j <= num5; j = checked(j + 1))
            {
                checked { CAM_GetDevPID(j, path); }
                string text2 = "";
                text2 = Encoding.GetEncoding("gb2312").GetString(path);
                if (Operators.CompareString(text2, "0c456366", false) == 0 | Operators.CompareString(text2, "01456366", false) == 0 | Operators.CompareString(text2, "0ac83370", false) == 0 | Operators.CompareString(text2, "1b170512", false) == 0 | Operators.CompareString(text2, "00cc00bb", false) == 0)
                {
                    num4 = j;
                    break;
                }
            }
            this.isComboboxchange1 = false;
            this.ComboBox主摄像头.SelectedIndex = num4;
            this.myMainCam.id = this.ComboBox主摄像头.SelectedIndex;
            this.myMainCam.supportMode = GetCamFormat(this.myMainCam.id);
            int length;
            switch (this.myMainCam.supportMode)
            {
                case 1:
                    {
                        this.myMainCam.videoMode = 1;
                        length = 1;
                        break;
                    }
                case 2:
                    {
                        this.myMainCam.videoMode = 0;
                        length = 2;
                        break;
                    }
                case 3:
                    {
                        this.myMainCam.videoMode = 1;
                        length = 1;
                        break;
                    }
                case 4:
                    {
                        this.myMainCam.videoMode = 0;
                        length = 4;
                        break;
                    }
                case 5:
                    {
                        this.myMainCam.videoMode = 1;
                        length = 1;
                        break;
                    }
                case 6:
                    {
                        this.myMainCam.videoMode = 0;
                        length = 2;
                        break;
                    }
                case 7:
                    {
                        this.myMainCam.videoMode = 1;
                        length = 1;
                        break;
                    }
                default:
                    {
                        this.myMainCam.videoMode = 1;
                        length = 1;
                        break;
                    }
            }
            this.mImgWidth = GetCamPixWidths(this.myMainCam.id, length);
            this.mImgHeight = GetCamPixHeights(this.myMainCam.id, length);
            if (this.mImgWidth == null)
            {
                this.isComboboxchange1 = true;
                return;
            }
            int num6 = this.mImgWidth[0];
            int num7 = 0;
            int num8 = checked(this.mImgWidth.Length - 1);
            for (int k = num7; k <= num8; k = checked(k + 1))
            {
                if (num6 < this.mImgWidth[k])
                {
                    num6 = this.mImgWidth[k];
                    num7 = k;
                }
            }
            this.myMainCam.maxWidth = this.mImgWidth[num7];
            this.myMainCam.maxHeight = this.mImgHeight[num7];
            this.myMainCam.width = this.myMainCam.maxWidth;
            this.myMainCam.height = this.myMainCam.maxHeight;
            this.ComboBox主头分辨率.Items.Clear();
            int num9 = this.Config.ResolutionStr.LastIndexOf("*");
            string text3 = this.Config.ResolutionStr.Substring(0, num9);
            string text4 = checked(this.Config.ResolutionStr.Substring(num9 + 1, this.Config.ResolutionStr.Length - num9 - 1));
            int num10 = 0;
            int num11 = checked(this.mImgWidth.Length - 1);
            for (int l = num10; l <= num11; l = checked(l + 1))
            {
                if (this.mImgWidth[l] == Conversions.ToInteger(text3) & this.mImgHeight[l] == Conversions.ToInteger(text4))
                {
                    num7 = l;
                    this.myMainCam.width = this.mImgWidth[l];
                    this.myMainCam.height = this.mImgHeight[l];
                    break;
                }
            }
            if (this.myMainCam.maxWidth == 3264)
            {
                this.ComboBox主头分辨率.Items.Add(Conversions.ToString(3672) + "*" + Conversions.ToString(2856));
                int num12 = 0;
                int num13 = checked(this.mImgWidth.Length - 1);
                for (int m = num12; m <= num13; m = checked(m + 1))
                {
                    this.ComboBox主头分辨率.Items.Add(Conversions.ToString(this.mImgWidth[m]) + "*" + Conversions.ToString(this.mImgHeight[m]));
                }
                this.ComboBox主头分辨率.SelectedIndex = 1;
            }
            else if (this.myMainCam.maxWidth == 1600)
            {
                this.ComboBox主头分辨率.Items.Add(Conversions.ToString(2000) + "*" + Conversions.ToString(1600));
                int num14 = 0;
                int num15 = checked(this.mImgWidth.Length - 1);
                for (int n = num14; n <= num15; n = checked(n + 1))
                {
                    this.ComboBox主头分辨率.Items.Add(Conversions.ToString(this.mImgWidth[n]) + "*" + Conversions.ToString(this.mImgHeight[n]));
                }
                this.ComboBox主头分辨率.SelectedIndex = 0;
            }
            else
            {
                int num16 = 0;
                int num17 = checked(this.mImgWidth.Length - 1);
                for (int num18 = num16; num18 <= num17; num18 = checked(num18 + 1))
                {
                    this.ComboBox主头分辨率.Items.Add(Conversions.ToString(this.mImgWidth[num18]) + "*" + Conversions.ToString(this.mImgHeight[num18]));
                }
                this.ComboBox主头分辨率.SelectedIndex = num7;
            }
            int num19 = OpenCamera(this.myMainCam.id, this.myMainCam.videoMode, this.myMainCam.width, this.myMainCam.height);
            if (num19 == 0)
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
            int num = CAMAPI_CameraCount();
            if (num > 0)
            {
                this.isExistCam = true;
                if (!this.isOpenMainCam)
                {
                    this.allCamCount = num;
                    this.Timer_CheckDev.Enabled = false;
                    this.CheckPix_OpenMainCam();
                    this.Timer_CheckDev.Enabled = true;
                }
                if (this.isOpenMainCam)
                {
                    if (num != this.allCamCount)
                    {
                        this.ComboBox主摄像头.Items.Clear();
                        this.ComboBox副摄像头.Items.Clear();
                        byte[] array = new byte[2049];
                        int num2 = 0;
                        int num3 = checked(num - 1);
                        for (int i = num2; i <= num3; i = checked(i + 1))
                        {
                            checked { CAMAPI_CameraName(i, array, 2048); }
                            string text = "";
                            text = Encoding.GetEncoding("gb2312").GetString(array);
                            this.ComboBox主摄像头.Items.Add(text);
                            this.ComboBox副摄像头.Items.Add(text);
                        }
                        checked { this.allCamCount = num; }
                    }
                }
            }
            else if (this.isExistCam)
            {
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

        private void Get_Set_Ctr()
        {
            int num = default;
            int num2 = default;
            int num3 = default;
            int num4 = default;
            int num5 = default;
            if (this.Config.亮度值 > 99)
            {
                int id = 0;
                ref int def = ref this.亮度默认值;
                int val = num;
                int flag = num2;
                CAM_ProGetA(id, ref num4, ref num3, ref num5, ref def, ref val, ref flag);
                this.TrackBar亮度.Minimum = num4;
                this.TrackBar亮度.Maximum = num3;
                this.Config.亮度值 = this.亮度默认值;
                this.TrackBar亮度.Value = this.Config.亮度值;
                this.Label亮度.Text = Conversions.ToString(this.Config.亮度值);
            }
            else
            {
                CAM_ProGetA(0, ref num4, ref num3, ref num5, ref this.亮度默认值, ref num, ref num2);
                this.TrackBar亮度.Minimum = num4;
                this.TrackBar亮度.Maximum = num3;
                if (this.Config.亮度值 < num4 | this.Config.亮度值 > num3)
                {
                    this.Config.亮度值 = this.亮度默认值;
                }
                CAM_ProSetA(0, this.Config.亮度值, 2);
                this.TrackBar亮度.Value = this.Config.亮度值;
                this.Label亮度.Text = Conversions.ToString(this.Config.亮度值);
            }
            if (!this.Config.是否自动曝光)
            {
                if (this.Config.曝光值 > 99)
                {
                    int id2 = 4;
                    ref int min = ref this.曝光最小值;
                    ref int max = ref this.曝光最大值;
                    ref int def2 = ref this.曝光默认值;
                    int val2 = 0;
                    int flag2 = 0;
                    CAM_CtlGetA(id2, ref min, ref max, ref num5, ref def2, ref val2, ref flag2);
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
                    int id3 = 4;
                    ref int min2 = ref this.曝光最小值;
                    ref int max2 = ref this.曝光最大值;
                    ref int def3 = ref this.曝光默认值;
                    int val3 = 0;
                    int flag3 = 0;
                    CAM_CtlGetA(id3, ref min2, ref max2, ref num5, ref def3, ref val3, ref flag3);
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
                int id4 = 4;
                ref int min3 = ref this.曝光最小值;
                ref int max3 = ref this.曝光最大值;
                ref int def4 = ref this.曝光默认值;
                int val4 = 0;
                int flag4 = 0;
                CAM_CtlGetA(id4, ref min3, ref max3, ref num5, ref def4, ref val4, ref flag4);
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
            string text = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MyIMG");
            this.TextBox文件目录.Text = text;
            this.ReadRegistry2(text);
            this.getConfigParameter();
        }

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
