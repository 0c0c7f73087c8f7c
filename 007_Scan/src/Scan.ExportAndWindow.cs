/*
 * Turns selected images into a multi-page PDF or a multi-frame TIFF, stages the form's shutdown,
 * fills the form from the loaded configuration and passes toolbar, wheel and key input on to the
 * main camera view. For a PDF, pdf_start must come first, then one pdf_addPage per page, then
 * pdf_end, and PdfEncrypt only after that on the closed file. The PDF and TIFF buttons fill the
 * shared lists pdfPathList and tifPathList before handing them to the exporters. Closing runs
 * through FormClosing, which cancels the first attempt and starts TimerClose to shut the cameras
 * down one step at a time. Full screen saves the form bounds into the ScanForm fields, and Timer1
 * then hides the bottom panel while the cursor stays still.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Scan {
    public partial class Scan : System.Windows.Forms.Form {
        /// <summary>
        /// Writes one PDF from the given paths, named after the current time as fourteen digits
        /// plus ".pdf" in the folder from TextBox文件目录. Files named with a lowercase "jpg" ending go
        /// in as they are. Any other existing file is redrawn and saved as a temporary JPEG, added,
        /// then deleted. After the PDF is finished and encrypted, the source files may be deleted,
        /// and a message shows the result path.
        /// </summary>
        private void 导出多页PDF函数(System.Collections.Generic.List<string> listPaths)
        {
            string timeStamp;
            byte[] pdfNameBytes;
            string pdfPath = TextBox文件目录.Text + "\\";
            timeStamp = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
            pdfPath = pdfPath + timeStamp + ".pdf";
            // Every path handed to pdf_start and pdf_addPage in this method goes as gb2312-encoded
            // bytes, not as a .NET string.
            pdfNameBytes = System.Text.Encoding.GetEncoding("gb2312").GetBytes(pdfPath);
            pdf_start(pdfNameBytes);
            // The finally makes pdf_end run even when a page throws. The exception still escapes,
            // so PdfEncrypt, the deletions and the message are skipped in that case.
            try
            {
                // For an empty list lastIndex is -1, so the loop body never runs, but pdf_start
                // and pdf_end still bracket an empty document.
                int lastIndex = checked(listPaths.Count - 1);
                for (int index = 0; index <= lastIndex; index++)
                {
                    // A path whose file no longer exists is skipped with no message.
                    if (System.IO.File.Exists(listPaths[index]))
                    {
                        // CompareString with false is a binary, case-sensitive compare of the last
                        // three characters. So "a.jpg" is added directly, while "a.JPG" or
                        // "a.jpeg" (ending "peg") go through the re-encode branch.
                        if (Operators.CompareString(Strings.Right(listPaths[index], 3), "jpg", false) == 0)
                        {
                            byte[] pathBytes = System.Text.Encoding.GetEncoding("gb2312").GetBytes(listPaths[index]);
                            pdf_addPage(pathBytes);
                        }
                        else
                        {
                            // Every page uses the same temporary file name in the Personal folder.
                            // It is deleted after each page, so the next page writes it again.
                            string tempPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "tempxx.jpg");
                            // GDI+ reads the image from the stream while it lives, so the stream
                            // stays open until the page is written.
                            using (System.IO.FileStream stream = new System.IO.FileStream(listPaths[index], System.IO.FileMode.Open, System.IO.FileAccess.Read))
                            using (System.Drawing.Bitmap source = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(stream, false))
                            using (System.Drawing.Bitmap canvas = new System.Drawing.Bitmap(source.Width, source.Height))
                            {
                                // The canvas is a new bitmap of the source's size with the default
                                // pixel format, and the JPEG is encoded from it rather than from
                                // the decoded source.
                                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(canvas);
                                try
                                {
                                    graphics.DrawImage(source, 0, 0, source.Width, source.Height);
                                    // The parameterless EncoderParameters has one slot, which
                                    // holds the quality from Config.图像质量, passed as a long.
                                    System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters();
                                    encoderParams.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Config.图像质量);
                                    // The loop keeps the last encoder whose MIME type is exactly
                                    // "image/jpeg". If none matches, jpegCodec stays null.
                                    System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
                                    System.Drawing.Imaging.ImageCodecInfo jpegCodec = null;
                                    for (int codecIndex = 0; codecIndex < encoders.Length; codecIndex++)
                                    {
                                        System.Drawing.Imaging.ImageCodecInfo codec = encoders[codecIndex];
                                        if (Operators.CompareString(codec.MimeType, "image/jpeg", false) == 0)
                                        {
                                            jpegCodec = codec;
                                        }
                                    }
                                    // Only an isDefaultDpi of 1 uses h_dpi and v_dpi. Otherwise
                                    // the DPI text boxes are read, and any non-empty value is
                                    // written back into Config, so it also holds for later pages
                                    // and for other readers of Config.
                                    if (Config.isDefaultDpi == 1)
                                    {
                                        canvas.SetResolution(h_dpi, v_dpi);
                                    }
                                    else
                                    {
                                        // An empty box keeps the earlier Config value. Text that
                                        // Conversions.ToInteger cannot parse throws, which ends
                                        // the PDF through the outer finally.
                                        if (Operators.CompareString(TextBoxDPIX.Text, "", false) != 0)
                                        {
                                            Config.DpiX = Conversions.ToInteger(TextBoxDPIX.Text);
                                        }
                                        if (Operators.CompareString(TextBoxDPIY.Text, "", false) != 0)
                                        {
                                            Config.DpiY = Conversions.ToInteger(TextBoxDPIY.Text);
                                        }
                                        canvas.SetResolution(Config.DpiX, Config.DpiY);
                                    }
                                    // The DPI set just above is stored in the temporary JPEG.
                                    canvas.Save(tempPath, jpegCodec, encoderParams);
                                }
                                finally
                                {
                                    if (graphics != null)
                                    {
                                        graphics.Dispose();
                                    }
                                }
                                // The page is added while the using blocks still hold the source
                                // stream open, and the temporary file is removed right after
                                // pdf_addPage returns.
                                byte[] tempBytes = System.Text.Encoding.GetEncoding("gb2312").GetBytes(tempPath);
                                pdf_addPage(tempBytes);
                                System.IO.File.Delete(tempPath);
                            }
                        }
                    }
                }
            }
            finally
            {
                pdf_end();
            }
            // PdfEncrypt runs after pdf_end, so it works on the finished file.
            PdfEncrypt(pdfPath);
            if (!CheckBox保留素材.Checked)
            {
                // Deletes every path in the list, including the jpg files added directly and any
                // path that was skipped because it did not exist.
                int endIndex = checked(listPaths.Count - 1);
                for (int deleteIndex = 0; deleteIndex <= endIndex; deleteIndex++)
                {
                    System.IO.File.Delete(listPaths[deleteIndex]);
                }
            }
            if (!CheckBox保留素材.Checked)
            {
                // The handler is called with null for both sender and event arguments.
                删除ToolStripMenuItem1_Click(null, null);
            }
            Interaction.MsgBox("合并完成！文件位置：" + pdfPath, Microsoft.VisualBasic.MsgBoxStyle.OkOnly, null);
        }
        /// <summary>
        /// Collects the Name (not the Text) of each selected ListView1 item whose Text ends in bmp,
        /// jpg, png or tif, after lowercasing. So "X.PNG" is taken, but "x.tiff" (ending "iff") and
        /// gif files are not. The collected list is then exported as one PDF.
        /// </summary>
        private void ButtonPDF_Click(object sender, System.EventArgs e)
        {
            // pdfPathList is a shared field, so it is cleared first to keep paths from an earlier
            // export out.
            pdfPathList.Clear();
            System.Collections.IEnumerator enumerator = ListView1.SelectedItems.GetEnumerator();
            string extension = "";
            try
            {
                while (enumerator.MoveNext())
                {
                    System.Windows.Forms.ListViewItem item = (System.Windows.Forms.ListViewItem)enumerator.Current;
                    extension = Strings.Right(item.Text, 3);
                    extension = extension.ToLower();
                    if (Operators.CompareString(extension, "bmp", false) == 0 | Operators.CompareString(extension, "jpg", false) == 0 | Operators.CompareString(extension, "png", false) == 0 | Operators.CompareString(extension, "tif", false) == 0)
                    {
                        pdfPathList.Add(item.Name);
                    }
                }
            }
            finally
            {
                // The enumerator is disposed by hand, the same way a foreach loop disposes one.
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            if (pdfPathList.Count > 0)
            {
                导出多页PDF函数(pdfPathList);
            }
            else
            {
                Interaction.MsgBox("没有选择图片", Microsoft.VisualBasic.MsgBoxStyle.OkOnly, null);
            }
            // The selection is cleared after an export or after the empty-selection message. An
            // exception from the export skips this.
            ListView1.SelectedItems.Clear();
        }
        /// <summary>
        /// Checking starts multi-page PDF mode and unchecks 图像合并, so the two modes are never both
        /// on. Unchecking ends the document with pdf_end before PdfEncrypt(multiPDFpath), and it
        /// does this on every uncheck, including one made from code.
        /// </summary>
        private void CheckBox多页PDF_CheckedChanged(object sender, System.EventArgs e)
        {
            if (CheckBox多页PDF.Checked)
            {
                multiPDFCombine = true;
                CheckBox多页PDF.Text = "停止多页PDF";
                Label12.Enabled = true;
                if (CheckBox图像合并.Checked)
                {
                    CheckBox图像合并.Checked = false;
                }
            }
            else
            {
                // The count is reset before the label is rebuilt, so the label always reads "页数:
                // 0" after stopping.
                thePdfCount = 0;
                multiPDFCombine = false;
                pdf_end();
                CheckBox多页PDF.Text = "开始多页PDF";
                Label12.Text = "页数: " + Conversions.ToString(thePdfCount);
                Label12.Enabled = false;
                PdfEncrypt(multiPDFpath);
                if (!CheckBox保留素材.Checked)
                {
                    UpdateSuffix();
                }
            }
        }
        /// <summary>
        /// Like the PDF button, but gif is also accepted, and the output is one ".tiff" file named
        /// by the fourteen-digit time in the TextBox文件目录 folder. The path joins with
        /// DirectorySeparatorChar where the PDF export uses a literal backslash.
        /// </summary>
        private void ButtonTIF_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.ListViewItem item;
            string tiffPath = TextBox文件目录.Text + System.IO.Path.DirectorySeparatorChar;
            tifPathList.Clear();
            string extension = "";
            System.Collections.IEnumerator enumerator = ListView1.SelectedItems.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    item = (System.Windows.Forms.ListViewItem)enumerator.Current;
                    extension = Strings.Right(item.Text, 3);
                    extension = extension.ToLower();
                    if (Operators.CompareString(extension, "bmp", false) == 0 | Operators.CompareString(extension, "jpg", false) == 0 | Operators.CompareString(extension, "png", false) == 0 | Operators.CompareString(extension, "tif", false) == 0 | Operators.CompareString(extension, "gif", false) == 0)
                    {
                        tifPathList.Add(item.Name);
                    }
                }
            }
            finally
            {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            if (tifPathList.Count > 0)
            {
                // The time-based name is only built once there is at least one image to save.
                string timeStamp = Strings.Format(DateAndTime.Now, "yyyyMMddHHmmss");
                tiffPath = tiffPath + timeStamp + ".tiff";
                if (this.SaveMultipage(tifPathList, tiffPath))
                {
                    int windowHandle = 0;
                    string operation = null;
                    string parameters = null;
                    string directory = null;
                    // tiffPath is passed by ref along with the null operation, parameters and
                    // directory. The value 4 is passed through as given.
                    ShellExecute(windowHandle, ref operation, ref tiffPath, ref parameters, ref directory, 4);
                }
                else
                {
                    Interaction.MsgBox("TIFF保存失败!", Microsoft.VisualBasic.MsgBoxStyle.OkOnly, null);
                }
            }
            else
            {
                Interaction.MsgBox("没有选择图片", Microsoft.VisualBasic.MsgBoxStyle.OkOnly, null);
            }
            ListView1.SelectedItems.Clear();
        }
        /// <summary>
        /// The multi-frame TIFF is built in this order: save the first frame with MultiFrame, then
        /// append each further page with SaveAddPage (Mono's GDI+ has no SaveAdd).
        /// Any exception makes the method return false. An empty list writes nothing and returns
        /// true.
        /// </summary>
        public bool SaveMultipage(System.Collections.Generic.List<string> pathList, string location)
        {
            int pageIndex = 0;
            try
            {
                // tiffCodec is null when no installed encoder reports "image/tiff".
                System.Drawing.Imaging.ImageCodecInfo tiffCodec = this.getTiffCodec();
                // A single image is saved as an LZW-compressed TIFF without the MultiFrame flag.
                if (pathList.Count == 1)
                {
                    System.Drawing.Bitmap single = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(pathList[0]);
                    System.Drawing.Imaging.EncoderParameters singleParams = new System.Drawing.Imaging.EncoderParameters(1);
                    singleParams.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)System.Drawing.Imaging.EncoderValue.CompressionLZW);
                    single.Save(location, tiffCodec, singleParams);
                    single.Dispose();
                }
                else if (pathList.Count > 1)
                {
                    System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters(2);
                    encoderParams.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)System.Drawing.Imaging.EncoderValue.MultiFrame);
                    encoderParams.Param[1] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)System.Drawing.Imaging.EncoderValue.CompressionLZW);
                    // The first image creates the file with MultiFrame and LZW, and each later
                    // image is added by SaveAddPage with the target path and the loaded bitmap.
                    // Each bitmap is disposed after use, since Image.FromFile keeps its file open
                    // until then.
                    System.Drawing.Bitmap firstPage = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(pathList[0]);
                    firstPage.Save(location, tiffCodec, encoderParams);
                    firstPage.Dispose();
                    var endIndex = checked(pathList.Count - 1);
                    for (pageIndex = 1; pageIndex <= endIndex; pageIndex++)
                    {
                        encoderParams.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)System.Drawing.Imaging.EncoderValue.MultiFrame);
                        encoderParams.Param[1] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)System.Drawing.Imaging.EncoderValue.FrameDimensionPage);
                        System.Drawing.Bitmap page = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(pathList[pageIndex]);
                        SaveAddPage(location, page);
                        page.Dispose();
                    }
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Scans every installed image encoder and returns the last one whose MIME type equals
        /// "image/tiff" in a case-sensitive compare, or null if none does.
        /// </summary>
        public System.Drawing.Imaging.ImageCodecInfo getTiffCodec()
        {
            System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            System.Drawing.Imaging.ImageCodecInfo tiffCodec = null;
            for (int index = 0; index < encoders.Length; index++)
            {
                System.Drawing.Imaging.ImageCodecInfo codec = encoders[index];
                if (Operators.CompareString(codec.MimeType, "image/tiff", false) == 0)
                {
                    tiffCodec = codec;
                }
            }
            return tiffCodec;
        }
        /// <summary>
        /// Each tick moves the shutdown one stage. Stage 2 closes the main camera if it is open,
        /// stage 3 closes the second camera if it is open, and stage 4 closes the form and exits
        /// the application. Stage 1 does nothing.
        /// </summary>
        private void TimerClose_Tick(object sender, System.EventArgs e)
        {
            close_state = checked(close_state + 1);
            if (close_state == 2 && isOpenMainCam)
            {
                try
                {
                    // Exceptions from closing a camera are swallowed, so the later stages still
                    // run.
                    CloseCamera();
                }
                catch (System.Exception)
                {
                }
            }
            if (close_state == 3 && isOpenSecCam)
            {
                try
                {
                    CloseCamera2();
                }
                catch (System.Exception)
                {
                }
            }
            if (close_state == 4)
            {
                // FormClosing runs again here, but TimerClose is now enabled, so this close is not
                // cancelled.
                Close();
                System.Windows.Forms.Application.Exit();
            }
        }
        /// <summary>
        /// Deletes the SFZ_out.jpg left in the application folder and clears isAutoFocusThrRun. The
        /// first close request is cancelled and TimerClose is started, so the form only really
        /// closes when the timer's final stage calls Close.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization | System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Scan_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (System.IO.File.Exists(My.MyProject.Application.Info.DirectoryPath + "\\SFZ_out.jpg"))
            {
                System.IO.File.Delete(My.MyProject.Application.Info.DirectoryPath + "\\SFZ_out.jpg");
            }
            if (isAutoFocusThrRun)
            {
                isAutoFocusThrRun = false;
            }
            // TimerClose.Enabled tells a user's first close request apart from the timer's own
            // call.
            if (!TimerClose.Enabled)
            {
                e.Cancel = true;
                TimerClose.Enabled = true;
            }
        }
        /// <summary>
        /// Runs once the close has really happened. It saves the configuration, clears
        /// FilePropertie.isOpen and closes ImagesJoin if it is visible.
        /// </summary>
        private void Scan_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            SaveConfig();
            FilePropertie.isOpen = false;
            if (My.MyProject.Forms.ImagesJoin.Visible)
            {
                My.MyProject.Forms.ImagesJoin.Close();
            }
        }
        private void Scan_Load(object sender, System.EventArgs e)
        {
            // If the form is at least as tall or as wide as the primary working area, both
            // dimensions are set to the working area. The `|` means either condition alone is
            // enough.
            if ((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height <= this.Height) | (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width <= this.Width))
            {
                this.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
                this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            }
            int instanceCount = 0;
            // Counts the running processes whose name matches this program's fixed name, and asks
            // two other fixed-name programs to close their main windows.
            foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses())
            {
                if (Operators.CompareString(进程名(process), "SyvolioScan_Window_2010", false) == 0)
                {
                    instanceCount = checked(instanceCount + 1);
                }
                if (Operators.CompareString(进程名(process), "SyvolioView_2012", false) == 0)
                {
                    process.CloseMainWindow();
                }
                if (Operators.CompareString(进程名(process), "SyvolioShow", false) == 0)
                {
                    process.CloseMainWindow();
                }
            }
            // With more than one match, the first matching process in a new process list is killed
            // and the search stops after that one.
            if (instanceCount > 1)
            {
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
                for (var index = 0; index < processes.Length; index++)
                {
                    System.Diagnostics.Process running = processes[index];
                    if (Operators.CompareString(进程名(running), "SyvolioScan_Window_2010", false) == 0)
                    {
                        running.Kill();
                        break;
                    }
                }
            }
            ConfigInit();
            TextBox命名.Text = Config.命名规则;
            TextBox后缀.Text = Config.命名后缀;
            bool hasRadioButton7 = false;
            // Only the direct children of GroupBox11 are searched for a control named
            // "RadioButton7".
            System.Collections.IEnumerator enumerator = GroupBox11.Controls.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    System.Windows.Forms.Control control = (System.Windows.Forms.Control)enumerator.Current;
                    if (Operators.CompareString(control.Name, "RadioButton7", false) == 0)
                    {
                        hasRadioButton7 = true;
                        break;
                    }
                }
            }
            finally
            {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            // 命名方式 values 1 to 4 check RadioButton1 to RadioButton4, and 5 checks RadioButton7.
            // Any other value leaves the radio buttons as they were designed.
            if (Config.命名方式 == 1)
            {
                RadioButton1.Checked = true;
                RadioButton2.Checked = false;
                RadioButton3.Checked = false;
                RadioButton4.Checked = false;
                if (hasRadioButton7)
                {
                    RadioButton7.Checked = false;
                }
            }
            else if (Config.命名方式 == 2)
            {
                RadioButton1.Checked = false;
                RadioButton2.Checked = true;
                RadioButton3.Checked = false;
                RadioButton4.Checked = false;
                if (hasRadioButton7)
                {
                    RadioButton7.Checked = false;
                }
            }
            else if (Config.命名方式 == 3)
            {
                RadioButton1.Checked = false;
                RadioButton2.Checked = false;
                RadioButton3.Checked = true;
                RadioButton4.Checked = false;
                if (hasRadioButton7)
                {
                    RadioButton7.Checked = false;
                }
            }
            else if (Config.命名方式 == 4)
            {
                RadioButton1.Checked = false;
                RadioButton2.Checked = false;
                RadioButton3.Checked = false;
                RadioButton4.Checked = true;
                if (hasRadioButton7)
                {
                    RadioButton7.Checked = false;
                }
            }
            else if (Config.命名方式 == 5)
            {
                if (hasRadioButton7)
                {
                    RadioButton7.Checked = true;
                    RadioButton1.Checked = false;
                    RadioButton2.Checked = false;
                    RadioButton3.Checked = false;
                    RadioButton4.Checked = false;
                }
                else
                {
                    // With no RadioButton7 present, mode 5 falls back to mode 2 and writes 2 back
                    // into Config. SaveConfig below then stores that change.
                    Config.命名方式 = 2;
                    RadioButton1.Checked = false;
                    RadioButton2.Checked = true;
                    RadioButton3.Checked = false;
                    RadioButton4.Checked = false;
                }
            }
            if (Config.isDelBackCol)
            {
                CheckBoxDelBackCol.Checked = true;
            }
            else
            {
                CheckBoxDelBackCol.Checked = false;
            }
            // Only an isDefaultDpi of 0 enables the DPI labels and text boxes. Any other value
            // disables them.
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
            // When CheckDevice fails, Close only starts the staged shutdown through FormClosing.
            // The rest of this method still runs, including the timer, CamControl_Load and
            // initdll.
            if (CheckDevice())
            {
                Timer_CheckDev.Enabled = true;
            }
            else
            {
                Interaction.MsgBox("未发现合适的摄像头", Microsoft.VisualBasic.MsgBoxStyle.OkOnly, null);
                Close();
            }
            Timer_CheckDev.Enabled = true;
            CamControl_Load();
            // Centres the form in the primary working area. For example, a working height of 1040
            // and a form height of 800 give Top = (1040 - 800) / 2 = 120.
            this.Top = checked((int)System.Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2d));
            this.Left = checked((int)System.Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2d));
            SaveConfig();
            FilePropertie.isOpen = false;
            bm_缓存 = new System.Drawing.Bitmap(240, 320);
            PrintDocument1 = new System.Drawing.Printing.PrintDocument();
            initdll();
        }
        /// <summary>
        /// Centres ToolStrip1 inside GroupBox15, so a 600-wide group and a 400-wide strip give Left
        /// 100. The image is refitted only while the main camera is open.
        /// </summary>
        private void Scan_Resize(object sender, System.EventArgs e)
        {
            ToolStrip1.Left = checked((int)System.Math.Round((GroupBox15.Width - ToolStrip1.Width) / 2d));
            if (isOpenMainCam)
            {
                SuitableSize();
            }
        }
        private void Scan_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // steps only decides the direction. One notch of +120 with 3 scroll lines gives 120 *
            // 3 / 150 = 2.4, rounded to 2. Positive calls 放大, zero or negative calls 缩小,
            // matching the 放大 and 缩小 buttons. Neither runs while JoinInMainCam is set.
            int steps = checked((int)System.Math.Round(e.Delta * System.Windows.Forms.SystemInformation.MouseWheelScrollLines / 150d));
            if (steps > 0)
            {
                //　放大
                if (!JoinInMainCam)
                {
                    放大();
                }
            }
            else
            {
                if (!JoinInMainCam)
                {
                    缩小();
                }
            }
        }
        /// <summary>
        /// Rotation from this toolbar and the one with the "1" suffix only needs the main camera to
        /// be open. The zoom and size buttons also refuse while JoinInMainCam is set.
        /// </summary>
        private void ToolStripButton左旋_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                左旋();
            }
        }
        private void ToolStripButton右旋_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                右旋();
            }
        }
        private void ToolStripButton缩小_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                if (!JoinInMainCam)
                {
                    缩小();
                }
            }
        }
        private void ToolStripButton放大_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                if (!JoinInMainCam)
                {
                    放大();
                }
            }
        }
        private void ToolStripButton左旋1_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                左旋();
            }
        }
        private void ToolStripButton右旋1_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                右旋();
            }
        }
        private void ToolStripButton缩小1_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                if (!JoinInMainCam)
                {
                    缩小();
                }
            }
        }
        private void ToolStripButton放大1_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                if (!JoinInMainCam)
                {
                    放大();
                }
            }
        }
        /// <summary>
        /// Switches the view to RealitySize under the same two conditions as zooming.
        /// </summary>
        private void ToolStripButton实际像素_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                if (!JoinInMainCam)
                {
                    RealitySize();
                }
            }
        }
        private void ToolStripButton适合大小_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                if (!JoinInMainCam)
                {
                    SuitableSize();
                }
            }
        }
        private void ToolStripButton退出_Click(object sender, System.EventArgs e)
        {
            // Close goes through Scan_FormClosing, so the exit button also uses the staged
            // TimerClose shutdown.
            Close();
        }
        /// <summary>
        /// Key value 123 (F12) or 13 (Enter) triggers a capture request. This method only sets
        /// flags and does not take the image itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization | System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Scan_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyValue == 123 | e.KeyValue == 13)
            {
                if (JoinInMainCam)
                {
                    SuitableSize();
                }
                // In SFZ shooting mode an existing SFZ_out.jpg blocks the request. Otherwise
                // auto-deskew is forced on in both Config and its checkbox.
                if (isSFZshoot)
                {
                    if (System.IO.File.Exists(My.MyProject.Application.Info.DirectoryPath + "\\SFZ_out.jpg"))
                    {
                        return;
                    }
                    Config.是否纠偏 = true;
                    if (!CheckBox自动纠偏.Checked)
                    {
                        CheckBox自动纠偏.Checked = true;
                    }
                }
                // With isWiseShoot set, no capture flag is raised. When joining with the second
                // camera open, isJoinTakePhoto is raised together with isGetBmp.
                if (!isWiseShoot)
                {
                    if (JoinInMainCam && this.isOpenSecCam)
                    {
                        isJoinTakePhoto = true;
                    }
                    isGetBmp = true;
                }
            }
        }
        /// <summary>
        /// Saves the current bounds into the ScanForm fields for 退出全屏, hides the side panels, and
        /// makes the form borderless at the full primary screen size, not the working area. Panel8
        /// sits centred at the bottom: a 1920x1080 screen with a 400x60 panel gives Top 1020 and
        /// Left 760.
        /// </summary>
        private void ToolStripButton全屏_Click(object sender, System.EventArgs e)
        {
            Panel6.Visible = false;
            TabControl1.Visible = false;
            ListView1.Visible = false;
            ScanFormTop = this.Top;
            ScanFormLeft = this.Left;
            ScanFormWidth = this.Width;
            ScanFormHeight = this.Height;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            this.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.Top = 0;
            this.Left = 0;
            Panel11.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            Panel11.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            Panel11.Top = 0;
            Panel11.Left = 0;
            Panel8.Top = checked(Panel11.Height - Panel8.Height);
            Panel8.Left = checked((int)System.Math.Round((Panel11.Width - Panel8.Width) / 2d));
            Panel8.BringToFront();
            // Timer1 starts the auto-hide of Panel8 while in full screen.
            Timer1.Enabled = true;
            if (isOpenMainCam)
            {
                SuitableSize();
            }
        }
        /// <summary>
        /// Restores the bounds saved by 全屏 and puts Panel11 back at Top 5, Left 175, with its
        /// height reaching Panel6.Top. Timer1 is stopped last, so Panel8 keeps whatever visibility
        /// it had at that moment.
        /// </summary>
        private void ToolStripButton退出全屏_Click(object sender, System.EventArgs e)
        {
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Top = ScanFormTop;
            this.Left = ScanFormLeft;
            this.Width = ScanFormWidth;
            this.Height = ScanFormHeight;
            Panel6.Visible = true;
            TabControl1.Visible = true;
            ListView1.Visible = true;
            Panel8.SendToBack();
            Panel11.Top = 5;
            Panel11.Left = 175;
            Panel11.Height = checked(Panel6.Top - Panel11.Top);
            Panel11.Width = GroupBox15.Width;
            if (isOpenMainCam)
            {
                SuitableSize();
            }
            Timer1.Enabled = false;
        }
        /// <summary>
        /// Counts the ticks in which the cursor stays at the last sampled position. Any movement
        /// shows Panel8 and resets the count, and the 26th still tick in a row hides it.
        /// </summary>
        private void Timer1_Tick(object sender, System.EventArgs e)
        {
            if (System.Math.Abs(checked(System.Windows.Forms.Cursor.Position.X - CursorX)) == 0 & System.Math.Abs(checked(System.Windows.Forms.Cursor.Position.Y - CursorY)) == 0)
            {
                CurCount = checked(CurCount + 1);
            }
            if (System.Math.Abs(checked(System.Windows.Forms.Cursor.Position.X - CursorX)) > 0 | System.Math.Abs(checked(System.Windows.Forms.Cursor.Position.Y - CursorY)) > 0)
            {
                Panel8.Visible = true;
                CurCount = 0;
            }
            if (CurCount > 25)
            {
                Panel8.Visible = false;
            }
            // The current position is stored so that the next tick compares against it.
            CursorX = System.Windows.Forms.Cursor.Position.X;
            CursorY = System.Windows.Forms.Cursor.Position.Y;
        }
    }
}
