#pragma warning disable CS0108, CS1591

using System.Runtime.CompilerServices;

namespace Scan
{
    public partial class Scan : global::System.Windows.Forms.Form
    {
        internal virtual global::System.Windows.Forms.RadioButton RadioButton单图
        {
            get
            {
                return this._RadioButton单图;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.RadioButton单图_CheckedChanged);
                if (this._RadioButton单图 != null)
                {
                    this._RadioButton单图.CheckedChanged -= eventHandler;
                }

                this._RadioButton单图 = value;
                if (this._RadioButton单图 != null)
                {
                    this._RadioButton单图.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Timer Timer图像合并
        {
            get
            {
                return this._Timer图像合并;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.Timer图像合并_Tick);
                if (this._Timer图像合并 != null)
                {
                    this._Timer图像合并.Tick -= eventHandler;
                }

                this._Timer图像合并 = value;
                if (this._Timer图像合并 != null)
                {
                    this._Timer图像合并.Tick += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Timer Timer2切换
        {
            get
            {
                return this._Timer2切换;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.Timer2切换_Tick);
                if (this._Timer2切换 != null)
                {
                    this._Timer2切换.Tick -= eventHandler;
                }

                this._Timer2切换 = value;
                if (this._Timer2切换 != null)
                {
                    this._Timer2切换.Tick += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Timer Timer3切换
        {
            get
            {
                return this._Timer3切换;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.Timer3切换_Tick);
                if (this._Timer3切换 != null)
                {
                    this._Timer3切换.Tick -= eventHandler;
                }

                this._Timer3切换 = value;
                if (this._Timer3切换 != null)
                {
                    this._Timer3切换.Tick += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox4
        {
            get
            {
                return this._GroupBox4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox4 = value;
            }
        }

        internal virtual global::System.Windows.Forms.TrackBar TrackBar图像质量
        {
            get
            {
                return this._TrackBar图像质量;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.TrackBar图像质量_Scroll);
                if (this._TrackBar图像质量 != null)
                {
                    this._TrackBar图像质量.Scroll -= eventHandler;
                }

                this._TrackBar图像质量 = value;
                if (this._TrackBar图像质量 != null)
                {
                    this._TrackBar图像质量.Scroll += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Label Label图像质量
        {
            get
            {
                return this._Label图像质量;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label图像质量 = value;
            }
        }

        internal virtual global::System.Windows.Forms.Button ButtonPDF
        {
            get
            {
                return this._ButtonPDF;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.ButtonPDF_Click);
                if (this._ButtonPDF != null)
                {
                    this._ButtonPDF.Click -= eventHandler;
                }

                this._ButtonPDF = value;
                if (this._ButtonPDF != null)
                {
                    this._ButtonPDF.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem1
        {
            get
            {
                return this._ToolStripMenuItem1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.ToolStripMenuItem1_Click);
                if (this._ToolStripMenuItem1 != null)
                {
                    this._ToolStripMenuItem1.Click -= eventHandler;
                }

                this._ToolStripMenuItem1 = value;
                if (this._ToolStripMenuItem1 != null)
                {
                    this._ToolStripMenuItem1.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem2
        {
            get
            {
                return this._ToolStripMenuItem2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.ToolStripMenuItem2_Click);
                if (this._ToolStripMenuItem2 != null)
                {
                    this._ToolStripMenuItem2.Click -= eventHandler;
                }

                this._ToolStripMenuItem2 = value;
                if (this._ToolStripMenuItem2 != null)
                {
                    this._ToolStripMenuItem2.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.PrintDialog PrintDialog1
        {
            get
            {
                return this._PrintDialog1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._PrintDialog1 = value;
            }
        }

        internal virtual global::System.Windows.Forms.PrintPreviewDialog PrintPreviewDialog1
        {
            get
            {
                return this._PrintPreviewDialog1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._PrintPreviewDialog1 = value;
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox12
        {
            get
            {
                return this._GroupBox12;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox12 = value;
            }
        }

        internal virtual global::System.Windows.Forms.RadioButton RadioButton缩放
        {
            get
            {
                return this._RadioButton缩放;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.RadioButton缩放_CheckedChanged);
                if (this._RadioButton缩放 != null)
                {
                    this._RadioButton缩放.CheckedChanged -= eventHandler;
                }

                this._RadioButton缩放 = value;
                if (this._RadioButton缩放 != null)
                {
                    this._RadioButton缩放.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Button Button打印
        {
            get
            {
                return this._Button打印;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.Button打印_Click);
                if (this._Button打印 != null)
                {
                    this._Button打印.Click -= eventHandler;
                }

                this._Button打印 = value;
                if (this._Button打印 != null)
                {
                    this._Button打印.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Panel Panel6
        {
            get
            {
                return this._Panel6;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Panel6 = value;
            }
        }

        internal virtual global::System.Windows.Forms.Button ButtonTIF
        {
            get
            {
                return this._ButtonTIF;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.ButtonTIF_Click);
                if (this._ButtonTIF != null)
                {
                    this._ButtonTIF.Click -= eventHandler;
                }

                this._ButtonTIF = value;
                if (this._ButtonTIF != null)
                {
                    this._ButtonTIF.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox15
        {
            get
            {
                return this._GroupBox15;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox15 = value;
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox14
        {
            get
            {
                return this._GroupBox14;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox14 = value;
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox3
        {
            get
            {
                return this._GroupBox3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox3 = value;
            }
        }

        internal virtual global::System.Windows.Forms.Button Button默认
        {
            get
            {
                return this._Button默认;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.Button默认_Click);
                if (this._Button默认 != null)
                {
                    this._Button默认.Click -= eventHandler;
                }

                this._Button默认 = value;
                if (this._Button默认 != null)
                {
                    this._Button默认.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBox自动曝光
        {
            get
            {
                return this._CheckBox自动曝光;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.CheckBox自动曝光_CheckedChanged);
                if (this._CheckBox自动曝光 != null)
                {
                    this._CheckBox自动曝光.CheckedChanged -= eventHandler;
                }

                this._CheckBox自动曝光 = value;
                if (this._CheckBox自动曝光 != null)
                {
                    this._CheckBox自动曝光.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Label Label曝光
        {
            get
            {
                return this._Label曝光;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label曝光 = value;
            }
        }

        internal virtual global::System.Windows.Forms.Label Label亮度
        {
            get
            {
                return this._Label亮度;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label亮度 = value;
            }
        }

        internal virtual global::System.Windows.Forms.TrackBar TrackBar曝光
        {
            get
            {
                return this._TrackBar曝光;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.TrackBar曝光_Scroll);
                if (this._TrackBar曝光 != null)
                {
                    this._TrackBar曝光.Scroll -= eventHandler;
                }

                this._TrackBar曝光 = value;
                if (this._TrackBar曝光 != null)
                {
                    this._TrackBar曝光.Scroll += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.TrackBar TrackBar亮度
        {
            get
            {
                return this._TrackBar亮度;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.TrackBar亮度_Scroll);
                if (this._TrackBar亮度 != null)
                {
                    this._TrackBar亮度.Scroll -= eventHandler;
                }

                this._TrackBar亮度 = value;
                if (this._TrackBar亮度 != null)
                {
                    this._TrackBar亮度.Scroll += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Label Label7
        {
            get
            {
                return this._Label7;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label7 = value;
            }
        }

        internal virtual global::System.Windows.Forms.Label Label6
        {
            get
            {
                return this._Label6;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label6 = value;
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox6
        {
            get
            {
                return this._GroupBox6;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox6 = value;
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBox保留素材
        {
            get
            {
                return this._CheckBox保留素材;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._CheckBox保留素材 = value;
            }
        }

        internal virtual global::System.Windows.Forms.PictureBox PictureBox3
        {
            get
            {
                return this._PictureBox3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._PictureBox3 = value;
            }
        }

        internal virtual global::System.Windows.Forms.ToolStripButton ToolStripButton适合大小
        {
            get
            {
                return this._ToolStripButton适合大小;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.ToolStripButton适合大小_Click);
                if (this._ToolStripButton适合大小 != null)
                {
                    this._ToolStripButton适合大小.Click -= eventHandler;
                }

                this._ToolStripButton适合大小 = value;
                if (this._ToolStripButton适合大小 != null)
                {
                    this._ToolStripButton适合大小.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.RadioButton RadioButton1比1
        {
            get
            {
                return this._RadioButton1比1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.RadioButton1比1_CheckedChanged);
                if (this._RadioButton1比1 != null)
                {
                    this._RadioButton1比1.CheckedChanged -= eventHandler;
                }

                this._RadioButton1比1 = value;
                if (this._RadioButton1比1 != null)
                {
                    this._RadioButton1比1.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem全选
        {
            get
            {
                return this._ToolStripMenuItem全选;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.ToolStripMenuItem全选_Click);
                if (this._ToolStripMenuItem全选 != null)
                {
                    this._ToolStripMenuItem全选.Click -= eventHandler;
                }

                this._ToolStripMenuItem全选 = value;
                if (this._ToolStripMenuItem全选 != null)
                {
                    this._ToolStripMenuItem全选.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.ToolStripButton ToolStripButton退出
        {
            get
            {
                return this._ToolStripButton退出;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.ToolStripButton退出_Click);
                if (this._ToolStripButton退出 != null)
                {
                    this._ToolStripButton退出.Click -= eventHandler;
                }

                this._ToolStripButton退出 = value;
                if (this._ToolStripButton退出 != null)
                {
                    this._ToolStripButton退出.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox9
        {
            get
            {
                return this._GroupBox9;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox9 = value;
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox11
        {
            get
            {
                return this._GroupBox11;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox11 = value;
            }
        }

        internal virtual global::System.Windows.Forms.RadioButton RadioButton1
        {
            get
            {
                return this._RadioButton1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.RadioButton1_CheckedChanged);
                if (this._RadioButton1 != null)
                {
                    this._RadioButton1.CheckedChanged -= eventHandler;
                }

                this._RadioButton1 = value;
                if (this._RadioButton1 != null)
                {
                    this._RadioButton1.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.TextBox TextBox后缀
        {
            get
            {
                return this._TextBox后缀;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.Windows.Forms.KeyPressEventHandler(this.TextBox后缀_KeyPress);
                if (this._TextBox后缀 != null)
                {
                    this._TextBox后缀.KeyPress -= eventHandler;
                }

                this._TextBox后缀 = value;
                if (this._TextBox后缀 != null)
                {
                    this._TextBox后缀.KeyPress += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Label Label9
        {
            get
            {
                return this._Label9;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label9 = value;
            }
        }

        internal virtual global::System.Windows.Forms.Label Label8
        {
            get
            {
                return this._Label8;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label8 = value;
            }
        }

        internal virtual global::System.Windows.Forms.TextBox TextBox命名
        {
            get
            {
                return this._TextBox命名;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.Windows.Forms.KeyPressEventHandler(this.TextBox命名_KeyPress);
                if (this._TextBox命名 != null)
                {
                    this._TextBox命名.KeyPress -= eventHandler;
                }

                this._TextBox命名 = value;
                if (this._TextBox命名 != null)
                {
                    this._TextBox命名.KeyPress += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.RadioButton RadioButton3
        {
            get
            {
                return this._RadioButton3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.RadioButton3_CheckedChanged);
                if (this._RadioButton3 != null)
                {
                    this._RadioButton3.CheckedChanged -= eventHandler;
                }

                this._RadioButton3 = value;
                if (this._RadioButton3 != null)
                {
                    this._RadioButton3.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.RadioButton RadioButton2
        {
            get
            {
                return this._RadioButton2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.RadioButton2_CheckedChanged);
                if (this._RadioButton2 != null)
                {
                    this._RadioButton2.CheckedChanged -= eventHandler;
                }

                this._RadioButton2 = value;
                if (this._RadioButton2 != null)
                {
                    this._RadioButton2.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBoxFour
        {
            get
            {
                return this._CheckBoxFour;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.CheckBoxFour_CheckedChanged);
                if (this._CheckBoxFour != null)
                {
                    this._CheckBoxFour.CheckedChanged -= eventHandler;
                }

                this._CheckBoxFour = value;
                if (this._CheckBoxFour != null)
                {
                    this._CheckBoxFour.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBoxTwo
        {
            get
            {
                return this._CheckBoxTwo;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.CheckBoxTwo_CheckedChanged);
                if (this._CheckBoxTwo != null)
                {
                    this._CheckBoxTwo.CheckedChanged -= eventHandler;
                }

                this._CheckBoxTwo = value;
                if (this._CheckBoxTwo != null)
                {
                    this._CheckBoxTwo.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Label Label11
        {
            get
            {
                return this._Label11;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label11 = value;
            }
        }

        internal virtual global::System.Windows.Forms.Label Label10
        {
            get
            {
                return this._Label10;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label10 = value;
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBoxDir
        {
            get
            {
                return this._GroupBoxDir;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBoxDir = value;
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBoxPCount
        {
            get
            {
                return this._GroupBoxPCount;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBoxPCount = value;
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBox多页PDF
        {
            get
            {
                return this._CheckBox多页PDF;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.CheckBox多页PDF_CheckedChanged);
                if (this._CheckBox多页PDF != null)
                {
                    this._CheckBox多页PDF.CheckedChanged -= eventHandler;
                }

                this._CheckBox多页PDF = value;
                if (this._CheckBox多页PDF != null)
                {
                    this._CheckBox多页PDF.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Label Label12
        {
            get
            {
                return this._Label12;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label12 = value;
            }
        }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox5
        {
            get
            {
                return this._GroupBox5;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox5 = value;
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBoxDelBackCol
        {
            get
            {
                return this._CheckBoxDelBackCol;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.CheckBoxDelBackCol_CheckedChanged);
                if (this._CheckBoxDelBackCol != null)
                {
                    this._CheckBoxDelBackCol.CheckedChanged -= eventHandler;
                }

                this._CheckBoxDelBackCol = value;
                if (this._CheckBoxDelBackCol != null)
                {
                    this._CheckBoxDelBackCol.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBoxQR
        {
            get
            {
                return this._CheckBoxQR;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.CheckBoxQR_CheckedChanged);
                if (this._CheckBoxQR != null)
                {
                    this._CheckBoxQR.CheckedChanged -= eventHandler;
                }

                this._CheckBoxQR = value;
                if (this._CheckBoxQR != null)
                {
                    this._CheckBoxQR.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBoxDir
        {
            get
            {
                return this._CheckBoxDir;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.CheckBoxDir_CheckedChanged);
                if (this._CheckBoxDir != null)
                {
                    this._CheckBoxDir.CheckedChanged -= eventHandler;
                }

                this._CheckBoxDir = value;
                if (this._CheckBoxDir != null)
                {
                    this._CheckBoxDir.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBoxPDF加密
        {
            get
            {
                return this._CheckBoxPDF加密;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.CheckBoxPDF加密_CheckedChanged);
                if (this._CheckBoxPDF加密 != null)
                {
                    this._CheckBoxPDF加密.CheckedChanged -= eventHandler;
                }

                this._CheckBoxPDF加密 = value;
                if (this._CheckBoxPDF加密 != null)
                {
                    this._CheckBoxPDF加密.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.RadioButton RadioButton4
        {
            get
            {
                return this._RadioButton4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.RadioButton4_CheckedChanged);
                if (this._RadioButton4 != null)
                {
                    this._RadioButton4.CheckedChanged -= eventHandler;
                }

                this._RadioButton4 = value;
                if (this._RadioButton4 != null)
                {
                    this._RadioButton4.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.CheckBox CheckBoxSound
        {
            get
            {
                return this._CheckBoxSound;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.CheckBoxSound_CheckedChanged);
                if (this._CheckBoxSound != null)
                {
                    this._CheckBoxSound.CheckedChanged -= eventHandler;
                }

                this._CheckBoxSound = value;
                if (this._CheckBoxSound != null)
                {
                    this._CheckBoxSound.CheckedChanged += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Button ButtonLoad
        {
            get
            {
                return this._ButtonLoad;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.ButtonLoad_Click);
                if (this._ButtonLoad != null)
                {
                    this._ButtonLoad.Click -= eventHandler;
                }

                this._ButtonLoad = value;
                if (this._ButtonLoad != null)
                {
                    this._ButtonLoad.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.OpenFileDialog OpenFileDialog1
        {
            get
            {
                return this._OpenFileDialog1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._OpenFileDialog1 = value;
            }
        }

        internal virtual global::System.Windows.Forms.ToolStripButton ToolStripButtonFocus
        {
            get
            {
                return this._ToolStripButtonFocus;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.ToolStripButtonFocus_Click);
                if (this._ToolStripButtonFocus != null)
                {
                    this._ToolStripButtonFocus.Click -= eventHandler;
                }

                this._ToolStripButtonFocus = value;
                if (this._ToolStripButtonFocus != null)
                {
                    this._ToolStripButtonFocus.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Timer TimerFocus
        {
            get
            {
                return this._TimerFocus;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.TimerFocus_Tick);
                if (this._TimerFocus != null)
                {
                    this._TimerFocus.Tick -= eventHandler;
                }

                this._TimerFocus = value;
                if (this._TimerFocus != null)
                {
                    this._TimerFocus.Tick += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.RadioButton RadioButton5
        {
            get
            {
                return this._RadioButton5;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._RadioButton5 = value;
            }
        }

        internal virtual global::System.Windows.Forms.RadioButton RadioButton6
        {
            get
            {
                return this._RadioButton6;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._RadioButton6 = value;
            }
        }

        internal virtual global::System.Windows.Forms.ToolStripMenuItem 清除ToolStripMenuItem
        {
            get
            {
                return this._清除ToolStripMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.清除ToolStripMenuItem_Click);
                if (this._清除ToolStripMenuItem != null)
                {
                    this._清除ToolStripMenuItem.Click -= eventHandler;
                }

                this._清除ToolStripMenuItem = value;
                if (this._清除ToolStripMenuItem != null)
                {
                    this._清除ToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.RadioButton RadioButton7
        {
            get
            {
                return this._RadioButton7;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler = new global::System.EventHandler(this.RadioButton7_CheckedChanged);
                if (this._RadioButton7 != null)
                {
                    this._RadioButton7.CheckedChanged -= eventHandler;
                }

                this._RadioButton7 = value;
                if (this._RadioButton7 != null)
                {
                    this._RadioButton7.CheckedChanged += eventHandler;
                }
            }
        }
    }
}
