/*
 * Handles the form's events for the file list, printing and print preview, naming options,
 * main-camera image settings and the second camera's overlay. Each ListView1 item keeps its full
 * file path in Name, and renaming, properties, opening and printing all read it from there.
 * Printing runs through PrintDocument1: the menu handlers turn away PDF selections and show a
 * dialog. PrintDocument1_PrintPage then draws either the file at printpath, when isCopytoprint is
 * set, or the selected files, fitted to the page or at physical size according to print_type.
 * CheckAndOpenSecCam lists and opens the second camera, and its preview Panel10 is sized against
 * the main preview Panel11 and kept inside it while dragged.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Scan
{
    public partial class Scan : System.Windows.Forms.Form
    {
        #region "控件事件"

        private void ListView1_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            // A null label means the edit was cancelled or left unchanged, so nothing is renamed.
            if (e.Label == null)
            {
                return;
            }
            newFilenName = e.Label;
            // Any of the characters a Windows file name cannot hold marks the name as bad. The
            // edit is not cancelled here; the next mouse move over the list puts the old text
            // back.
            if (Strings.InStr(newFilenName, "?", CompareMethod.Binary) > 0 | Strings.InStr(newFilenName, @"\", CompareMethod.Binary) > 0
                | Strings.InStr(newFilenName, "/", CompareMethod.Binary) > 0 | Strings.InStr(newFilenName, "*", CompareMethod.Binary) > 0 | Strings.InStr(newFilenName, "|", CompareMethod.Binary) > 0 | Strings.InStr(newFilenName, "<", CompareMethod.Binary) > 0 | Strings.InStr(newFilenName, ">", CompareMethod.Binary) > 0
                | Strings.InStr(newFilenName, ":", CompareMethod.Binary) > 0 | Strings.InStr(newFilenName, "\"", CompareMethod.Binary) > 0)
            {
                CharIsNormal = false;
            }
            // CharIsNormal is not set back to true in this method, only in ListView1_MouseMove. A
            // rejected name therefore blocks renaming until that handler has run.
            if (CharIsNormal == true)
            {
                // renameFolder is joined to the names by plain concatenation, so it has to end
                // with a path separator. oldFilenName and mIndex must already hold the edited
                // item's former name and index.
                if (File.Exists(renameFolder + newFilenName))
                {
                    Interaction.MsgBox("文件已存在，请重新命名", MsgBoxStyle.OkOnly, null);
                    CharIsNormal = false;
                }
                else
                {
                    // After the file is renamed on disk, the item's Name is updated to the new
                    // full path, because the other handlers open, print and show properties from
                    // Name.
                    FileSystem.Rename(renameFolder + oldFilenName, renameFolder + newFilenName);
                    ListView1.Items[mIndex].Name = renameFolder + newFilenName;
                }
            }
        }

        private void ListView1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Restores the old label after a bad or duplicate name and clears the flag, so the
            // restore happens once per rejected edit.
            if (!CharIsNormal)
            {
                ListView1.Items[mIndex].Text = oldFilenName;
                CharIsNormal = true;
            }
        }

        private void 属性ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            string imagePath = "";
            // With several items selected, only the last one's path is kept. With none selected,
            // an empty path is passed on.
            foreach (ListViewItem item in ListView1.SelectedItems)
            {
                imagePath = item.Name;
            }
            FilePropertie.ShowPropertie(this.Handle, imagePath);
        }

        private void ListView1_DoubleClick(object sender, System.EventArgs e)
        {
            if (CheckBox多页PDF.Checked)
            {
                Interaction.MsgBox("当前为多页PDF状态，如需预览请先停止多页PDF!", MsgBoxStyle.OkOnly, null);
            }
            else
            {
                // Each selected file is handed to the shell's "open" verb, so it opens in whatever
                // program is registered for its type. The last argument, 1, is the show-window
                // mode.
                foreach (ListViewItem item in ListView1.SelectedItems)
                {
                    string imagePath = item.Name;
                    string verb = "open";
                    string parameters = null;
                    string directory = null;
                    ShellExecute(0, ref verb, ref imagePath, ref parameters, ref directory, 1);
                }
            }
        }

        private void ToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            // Every selected item is checked before anything is printed, and a single PDF stops
            // the whole print. The document name ends up as the last item's path.
            foreach (ListViewItem item in ListView1.SelectedItems)
            {
                string imagePath = item.Name;
                PrintDocument1.DocumentName = imagePath;
                // The extension is taken as the last three characters of the item text,
                // lower-cased, so "A.PDF" is caught too.
                var imageExtension = Strings.Right(item.Text, 3);
                imageExtension = imageExtension.ToLower();
                if (string.Compare(imageExtension, "pdf", false) == 0)
                {
                    Interaction.MsgBox("暂不支持PDF文件打印", MsgBoxStyle.OkOnly, null);
                    return;
                }
            }
            PrintDialog1.Document = PrintDocument1;
            // StandardPrintController sends the pages without the default "printing page" progress
            // dialog.
            PrintDocument1.PrintController = new StandardPrintController();
            if (PrintDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                PrintDocument1.Print();
            }
        }

        /// <summary>
        /// Draws one page; e.HasMorePages is never set, so each print or preview is one page.
        /// print_type 1 or 2 fits the image to the page, and 3 draws it at its physical size. Page
        /// coordinates are in hundredths of an inch, the unit of the printer's PrintableArea and
        /// PaperSize.
        /// </summary>
        public void PrintDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            int isLandscape;
            Bitmap printImage;
            int w;
            int h;
            int width;
            int height;
            int x;
            int y;
            Rectangle rect;
            int rectWidth;
            int rectHeight;
            int rectX;
            int rectY;
            Graphics gg;
            Bitmap newImage;
            int newWidth;
            int newHeight;
            // Mono gives CUPS queues an empty printable area: the whole paper is taken then.
            RectangleF area = PrintDialog1.PrinterSettings.DefaultPageSettings.PrintableArea;
            if (area.IsEmpty)
            {
                area = new RectangleF(0, 0, PrintDialog1.PrinterSettings.DefaultPageSettings.PaperSize.Width, PrintDialog1.PrinterSettings.DefaultPageSettings.PaperSize.Height);
            }
            // isCopytoprint is a one-shot request to print the file at printpath. It is cleared
            // before drawing, so any later print falls back to the list selection.
            if (isCopytoprint)
            {
                isCopytoprint = false;
                printImage = new Bitmap(printpath);
                x = Convert.ToInt32(Math.Round(area.Left));
                y = Convert.ToInt32(Math.Round(area.Top));
                w = Convert.ToInt32(Math.Round((double)area.Right - area.Left));
                h = Convert.ToInt32(Math.Round((double)area.Bottom - area.Top));
                isLandscape = Convert.ToInt32(PrintDialog1.PrinterSettings.DefaultPageSettings.Landscape);
                // For landscape the printable width and height are swapped, because the area comes
                // from the portrait page settings.
                if (isLandscape == 0)
                {
                    width = w;
                    height = h;
                }
                else
                {
                    width = h;
                    height = w;
                }

                if (print_type == 2 | print_type == 1)
                {
                    // At most one of the two tests below can hold, so the image turns 90°
                    // clockwise once or not at all. RoateCount 0 or 1 always turns it, 2 turns it
                    // only in portrait, and 3 only in landscape.
                    if (RoateCount == 0 | (RoateCount == 2 && isLandscape == 0))
                    {
                        printImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    }
                    if (RoateCount == 1 | (RoateCount == 3 && isLandscape != 0))
                    {
                        printImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    }

                    // An image smaller than the page in both directions is drawn one pixel per
                    // page unit and not enlarged. Otherwise it shrinks to fit the limiting side.
                    // Example: page 800×1100 and image 2000×1000 give ratio 2 > 0.73, so the size
                    // is 800×400.
                    if (printImage.Width < width && printImage.Height < height)
                    {
                        newWidth = printImage.Width;
                        newHeight = printImage.Height;
                    }
                    else if ((double)printImage.Width / printImage.Height < (double)width / height)
                    {
                        newHeight = height;
                        newWidth = Convert.ToInt32(Math.Round((double)(height * printImage.Width) / printImage.Height));
                    }
                    else
                    {
                        newWidth = width;
                        newHeight = Convert.ToInt32(Math.Round((double)(width * printImage.Height) / printImage.Width));
                    }

                    // The drawn rectangle is centred on the page. In the 800×1100 example, rectY =
                    // (1100−400)/2 = 350 and rectX = 0.
                    rectY = Convert.ToInt32(Math.Round((height - newHeight) / 2.0));
                    rectX = Convert.ToInt32(Math.Round((width - newWidth) / 2.0));
                    rect = new Rectangle(rectX, rectY, newWidth, newHeight);
                    e.Graphics.DrawImage(printImage, rect, 0, 0, printImage.Width, printImage.Height, System.Drawing.GraphicsUnit.Pixel);
                    printImage.Dispose();
                }
                else if (print_type == 3)
                {
                    if (RoateCount == 0 | (RoateCount == 2 && isLandscape == 0))
                    {
                        printImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    }
                    if (RoateCount == 1 | (RoateCount == 3 && isLandscape != 0))
                    {
                        printImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    }
                    // Pixels × 100 / dpi gives the size in hundredths of an inch. A 2480-pixel
                    // width at 300 dpi gives 827, which is 8.27 inches. h_dpi and v_dpi stand in
                    // when the file reports no resolution.
                    newWidth = Convert.ToInt32(Math.Round(printImage.Width * 100 / (printImage.HorizontalResolution > 0 ? printImage.HorizontalResolution : h_dpi)));
                    newHeight = Convert.ToInt32(Math.Round(printImage.Height * 100 / (printImage.VerticalResolution > 0 ? printImage.VerticalResolution : v_dpi)));
                    // The image is resampled into a bitmap with one pixel per page unit. Drawing
                    // that bitmap into a rectangle of the same size then prints the scan at its
                    // physical size.
                    newImage = new Bitmap(newWidth, newHeight);
                    gg = Graphics.FromImage(newImage);
                    gg.DrawImage(printImage, 0, 0, newWidth, newHeight);
                    gg.Dispose();
                    // isDefaultDpi 1 stamps h_dpi/v_dpi. Otherwise the text boxes, when filled in,
                    // overwrite Config.DpiX/DpiY first, and a non-numeric entry makes
                    // Conversions.ToInteger throw.
                    if (Config.isDefaultDpi == 1)
                    {
                        newImage.SetResolution(h_dpi, v_dpi);
                    }
                    else
                    {
                        if (Operators.CompareString(TextBoxDPIX.Text, "", false) != 0)
                        {
                            Config.DpiX = Conversions.ToInteger(TextBoxDPIX.Text);
                        }
                        if (Operators.CompareString(TextBoxDPIY.Text, "", false) != 0)
                        {
                            Config.DpiY = Conversions.ToInteger(TextBoxDPIY.Text);
                        }
                        newImage.SetResolution(Config.DpiX, Config.DpiY);
                    }

                    rectY = Convert.ToInt32(Math.Round((height - newImage.Height) / 2.0));
                    rectX = Convert.ToInt32(Math.Round((width - newImage.Width) / 2.0));
                    // e.Graphics belongs to the print job and is not disposed here. Only the
                    // off-screen Graphics made from newImage was disposed.
                    gg = e.Graphics;
                    gg.DrawImage(newImage, new Rectangle(rectX, rectY, newImage.Width, newImage.Height), 0, 0, newImage.Width, newImage.Height, System.Drawing.GraphicsUnit.Pixel);
                    printImage.Dispose();
                    newImage.Dispose();
                }
            }
            else
            {
                // Every selected file is drawn onto this same single page with the same layout
                // rules.
                if (ListView1.SelectedItems.Count > 0)
                {
                    foreach (ListViewItem thisItem in ListView1.SelectedItems)
                    {
                        string imgFilename = thisItem.Name;
                        printImage = new Bitmap(imgFilename);

                        // Here the area's left and top go to y and x and its width and height to h
                        // and w. The landscape test below then assigns width and height the other
                        // way round from the branch above.
                        y = Convert.ToInt32(Math.Round(area.Left));
                        x = Convert.ToInt32(Math.Round(area.Top));
                        h = Convert.ToInt32(Math.Round((double)area.Right - area.Left));
                        w = Convert.ToInt32(Math.Round((double)area.Bottom - area.Top));
                        isLandscape =  Convert.ToInt32(PrintDialog1.PrinterSettings.DefaultPageSettings.Landscape) ;
                        if (isLandscape == 0)
                        {
                            width = h;
                            height = w;
                        }
                        else
                        {
                            width = w;
                            height = h;
                        }

                        if (print_type == 2 | print_type == 1)
                        {
                            if (RoateCount == 0 | (RoateCount == 2 && isLandscape == 0))
                            {
                                printImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            }
                            if (RoateCount == 1 | (RoateCount == 3 && isLandscape != 0))
                            {
                                printImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            }

                            if (printImage.Width < width && printImage.Height < height)
                            {
                                newWidth = printImage.Width;
                                newHeight = printImage.Height;
                            }
                            else if ((double)printImage.Width / printImage.Height < (double)width / height)
                            {
                                newHeight = height;
                                newWidth = Convert.ToInt32(Math.Round((double)(height * printImage.Width) / printImage.Height));
                            }
                            else
                            {
                                newWidth = width;
                                newHeight = Convert.ToInt32(Math.Round((double)(width * printImage.Height) / printImage.Width));
                            }
                            rectY = Convert.ToInt32(Math.Round((height - newHeight) / 2.0));
                            rectX = Convert.ToInt32(Math.Round((width - newWidth) / 2.0));
                            rect = new Rectangle(rectX, rectY, newWidth, newHeight);
                            e.Graphics.DrawImage(printImage, rect, 0, 0, printImage.Width, printImage.Height, System.Drawing.GraphicsUnit.Pixel);
                            printImage.Dispose();
                        }
                        else if (print_type == 3)
                        {
                            if (RoateCount == 0 | (RoateCount == 2 && isLandscape == 0))
                            {
                                printImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            }
                            if (RoateCount == 1 | (RoateCount == 3 && isLandscape != 0))
                            {
                                printImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            }

                            // Same physical-size rule as above: pixels × 100 / dpi, with h_dpi and
                            // v_dpi used when the file has no resolution.
                            rectWidth = Convert.ToInt32(Math.Round(printImage.Width * 100 / (printImage.HorizontalResolution > 0 ? printImage.HorizontalResolution : h_dpi)));
                            rectHeight = Convert.ToInt32(Math.Round(printImage.Height * 100 / (printImage.VerticalResolution > 0 ? printImage.VerticalResolution : v_dpi)));
                            newImage = new Bitmap(rectWidth, rectHeight);
                            gg = Graphics.FromImage(newImage);
                            gg.DrawImage(printImage, 0, 0, rectWidth, rectHeight);
                            gg.Dispose();
                            if (Config.isDefaultDpi == 1)
                            {
                                newImage.SetResolution(h_dpi, v_dpi);
                            }
                            else
                            {
                                // Empty DPI boxes keep the values already in Config; a filled box
                                // replaces them for this and later prints.
                                if (Operators.CompareString(TextBoxDPIX.Text, "", false) != 0)
                                {
                                    Config.DpiX = Conversions.ToInteger(TextBoxDPIX.Text);
                                }
                                if (Operators.CompareString(TextBoxDPIY.Text, "", false) != 0)
                                {
                                    Config.DpiY = Conversions.ToInteger(TextBoxDPIY.Text);
                                }
                                newImage.SetResolution(Config.DpiX, Config.DpiY);
                            }

                            rectY = Convert.ToInt32(Math.Round((double)(height - newImage.Height) / 2.0));
                            rectX = Convert.ToInt32(Math.Round((double)(width - newImage.Width) / 2.0));
                            gg = e.Graphics;
                            gg.DrawImage(newImage, new Rectangle(rectX, rectY, newImage.Width, newImage.Height), 0, 0, newImage.Width, newImage.Height, System.Drawing.GraphicsUnit.Pixel);
                            printImage.Dispose();
                            newImage.Dispose();
                        }
                    }
                }
            }
        }

        private void ToolStripMenuItem2_Click(object sender, System.EventArgs e)
        {
            // Items are read late-bound through their Text property. Any selected file whose text
            // ends in "pdf", in any case, cancels the preview.
            foreach (object thisItem in ListView1.SelectedItems)
            {
                string imageExtension = Strings.Right(Conversions.ToString(NewLateBinding.LateGet(thisItem, null, "Text", new object[0], null, null, null)), 3);
                imageExtension = imageExtension.ToLower();
                if (Operators.CompareString(imageExtension, "pdf", false) == 0)
                {
                    Interaction.MsgBox("暂不支持PDF文件打印预览", MsgBoxStyle.OkOnly, null);
                    return;
                }
            }
            PrintPreviewDialog1.Document = PrintDocument1;
            PrintDocument1.PrintController = new StandardPrintController();
            // The PrintDocument1 property already adds the handler; it is removed first so that
            // it runs once a page however often the preview is opened.
            PrintDocument1.PrintPage -= PrintDocument1_PrintPage;
            PrintDocument1.PrintPage += PrintDocument1_PrintPage;
            // Zoom 1 shows the preview page at 100%.
            PrintPreviewDialog1.PrintPreviewControl.Zoom = 1;
            PrintPreviewDialog1.WindowState = FormWindowState.Normal;
            // Confirming the preview dialog starts a real print with the same PrintDocument1
            // settings.
            if (PrintPreviewDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                PrintDocument1.Print();
            }

        }

        #region "命名方式"

        /// <summary>
        /// Each of the five naming buttons stores its code in Config.命名方式 (RadioButton7 stores 5)
        /// and unchecks the others by hand. Their handlers then run with Checked false and do
        /// nothing.
        /// </summary>
        private void RadioButton1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RadioButton1.Checked)
            {
                Config.命名方式 = 1;
                RadioButton2.Checked = false;
                RadioButton3.Checked = false;
                RadioButton4.Checked = false;
                RadioButton7.Checked = false;
            }
        }

        private void RadioButton2_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RadioButton2.Checked)
            {
                Config.命名方式 = 2;
                RadioButton1.Checked = false;
                RadioButton3.Checked = false;
                RadioButton4.Checked = false;
                RadioButton7.Checked = false;
            }
        }

        private void RadioButton3_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RadioButton3.Checked)
            {
                Config.命名方式 = 3;
                RadioButton1.Checked = false;
                RadioButton2.Checked = false;
                RadioButton4.Checked = false;
                RadioButton7.Checked = false;
            }
        }

        private void RadioButton4_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RadioButton4.Checked)
            {
                Config.命名方式 = 4;
                RadioButton1.Checked = false;
                RadioButton2.Checked = false;
                RadioButton3.Checked = false;
                RadioButton7.Checked = false;
            }
        }

        private void RadioButton7_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RadioButton7.Checked)
            {
                Config.命名方式 = 5;
                RadioButton1.Checked = false;
                RadioButton2.Checked = false;
                RadioButton3.Checked = false;
                RadioButton4.Checked = false;
            }
        }

        /// <summary>
        /// Blocks typed characters that are not allowed in file names, plus '!' and '&amp;', by
        /// marking the key as handled.
        /// </summary>
        private void TextBox命名_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (((// 非法字符过滤
                        ((e.KeyChar == '?')
                            || (e.KeyChar == '\\')) || (e.KeyChar == '/')) || (e.KeyChar == ':')) || (e.KeyChar == '*')
                    || (e.KeyChar == '"') || (e.KeyChar == '<') || (e.KeyChar == '>') || (e.KeyChar == '|') || e.KeyChar == '!' || e.KeyChar=='&')
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void TextBox后缀_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Only digits and backspace (character code 8) reach the suffix box.
            if (char.IsDigit(e.KeyChar) || (e.KeyChar == 8))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Fails only when the suffix is empty. Otherwise it copies both suffix and pattern into
        /// Config, so callers must call it before a capture uses those values.
        /// </summary>
        public bool CheckNameRule()
        {
            if (Operators.CompareString(TextBox后缀.Text, "", false) == 0)
            {
                return false;
            }
            Config.命名后缀 = TextBox后缀.Text;
            Config.命名规则 = TextBox命名.Text;
            return true;
        }

        private void Button浏览_Click(object sender, System.EventArgs e)
        {
            if (FolderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The new folder is saved at once, and the thumbnails and list are cleared so no
                // items from the old folder remain.
                TextBox文件目录.Text = FolderBrowserDialog1.SelectedPath;
                SaveConfig();
                ImageList1.Images.Clear();
                ListView1.Clear();
                FolderBrowserDialog1.Dispose();
            }
        }

        #endregion

        #region "图片扫描部分"

        private void ComboBox文件类型_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The combo index itself is stored in Config, so the order of the entries matters to
            // whatever reads it.
            Config.文件格式Index = ComboBox文件类型.SelectedIndex;
            Panel2.Focus();
        }

        private void ComboBox颜色格式_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Config.颜色格式Index = ComboBox颜色格式.SelectedIndex;
            Panel2.Focus();
        }

        #endregion

        #region "图像显示部分"

        /// <summary>
        /// Resets brightness through the camera call and mirrors it in the label and slider.
        /// Setting Value does not raise Scroll, so Config.亮度值 is not changed here.
        /// </summary>
        private void Button默认_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                CAM_ProSetA(0, 亮度默认值, 2);
                Label亮度.Text = Conversions.ToString(亮度默认值);
                TrackBar亮度.Value = 亮度默认值;
                // Re-enabling auto exposure runs CheckBox自动曝光_CheckedChanged, which disables the
                // exposure slider and stores the setting.
                if (Config.是否自动曝光 == false)
                {
                    CheckBox自动曝光.Checked = true;
                }
            }
        }

        private void TrackBar亮度_Scroll(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                // Every slider step is sent to the camera and saved to Config, but only while the
                // main camera is open.
                CAM_ProSetA(0, TrackBar亮度.Value, 0);
                Label亮度.Text = Conversions.ToString(TrackBar亮度.Value);
                Config.亮度值 = TrackBar亮度.Value;
                Panel2.Focus();
            }
        }

        private void TrackBar曝光_Scroll(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                CAM_CtlSetA(4, TrackBar曝光.Value, 0);
                Label曝光.Text = Conversions.ToString(TrackBar曝光.Value);
                Config.曝光值 = TrackBar曝光.Value;
                Panel2.Focus();
            }
        }

        private void CheckBox自动曝光_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checked: the slider is locked and the current slider value is sent with the final
            // argument 1. Unchecked: 曝光默认值 is written with the final argument 0, and the slider
            // position stays where it was.
            if (CheckBox自动曝光.Checked)
            {
                TrackBar曝光.Enabled = false;
                if (isOpenMainCam)
                {
                    CAM_CtlSetA(4, TrackBar曝光.Value, 1);
                }
                Config.是否自动曝光 = true;
            }
            else
            {
                TrackBar曝光.Enabled = true;
                Config.是否自动曝光 = false;
                CAM_CtlSetA(4, 曝光默认值, 0);
            }
        }

        private void Button主图像设置_Click(object sender, System.EventArgs e)
        {
            if (isOpenMainCam)
            {
                CAM_showDLGA();
            }
        }

        #endregion

        #region "副头部分"

        /// <summary>
        /// Lists every camera, picks one for the second view and its format and resolution, then
        /// opens it. iscomboboxchang2 is false while this method sets the combo selections and true
        /// again when it finishes, including after a failed open.
        /// </summary>
        public void CheckAndOpenSecCam()
        {
            ComboBox副摄像头.Items.Clear();

            int camCount = CAMAPI_CameraCount();
            if (camCount > 0)
            {
                CheckBox打开副摄像头.Enabled = true;
                int i;
                byte[] buf;
                buf = new byte[2048 + 1];

                for (i = 0; i <= (camCount - 1); i++)
                {
                    // Each name is read into a 2049-byte buffer and decoded as GB2312 over the
                    // whole buffer.
                    CAMAPI_CameraName(i, buf, 2048);
                    string camName = System.Text.Encoding.GetEncoding("gb2312").GetString(buf);
                    ComboBox副摄像头.Items.Add(camName);
                }
                iscomboboxchang2 = false;
                // With several cameras, the second view takes whichever of indexes 0 and 1 the
                // main camera (myMainCam.id) is not using. With one camera it takes index 0.
                if (camCount > 1)
                {
                    if (myMainCam.id == 0)
                    {
                        ComboBox副摄像头.SelectedIndex = 1;
                        mySecCam.id = ComboBox副摄像头.SelectedIndex;
                    }
                    else
                    {
                        ComboBox副摄像头.SelectedIndex = 0;
                        mySecCam.id = ComboBox副摄像头.SelectedIndex;
                    }
                }
                else if (camCount == 1)
                {
                    ComboBox副摄像头.SelectedIndex = 0;
                    mySecCam.id = ComboBox副摄像头.SelectedIndex;
                }

                // Guards against a SelectedIndex of −1 by falling back to the first camera.
                if (mySecCam.id < 0)
                {
                    mySecCam.id = 0;
                    ComboBox副摄像头.SelectedIndex = 0;
                }

                mySecCam.supportMode = GetCamFormat(mySecCam.id);
                int supportMode = 1;

                // The odd codes 1, 3, 5 and 7 map to videoMode 1 with format 1, codes 2 and 6 to
                // videoMode 0 with format 2, and 4 to videoMode 0 with format 4. Any other code
                // keeps format 1 and leaves videoMode unchanged.
                switch (mySecCam.supportMode)
                {
                    case 1:
                        mySecCam.videoMode = 1;
                        supportMode = 1;
                        break;
                    case 2:
                        mySecCam.videoMode = 0;
                        supportMode = 2;
                        break;
                    case 3:
                        mySecCam.videoMode = 1;
                        supportMode = 1;
                        break;
                    case 4:
                        mySecCam.videoMode = 0;
                        supportMode = 4;
                        break;
                    case 5:
                        mySecCam.videoMode = 1;
                        supportMode = 1;
                        break;
                    case 6:
                        mySecCam.videoMode = 0;
                        supportMode = 2;
                        break;
                    case 7:
                        mySecCam.videoMode = 1;
                        supportMode = 1;
                        break;
                }
                sImgWidth = GetCamPixWidths(mySecCam.id, supportMode);
                sImgHeight = GetCamPixHeights(mySecCam.id, supportMode);
                // sImgHeight is indexed in step with sImgWidth, so both lists must be the same
                // length.
                if (sImgWidth != null)
                {
                    ComboBox副头分辨率.Items.Clear();
                    for (i = 0; i <= (sImgWidth.Length - 1); i++)
                    {
                        ComboBox副头分辨率.Items.Add(sImgWidth[i].ToString() + "*" + sImgHeight[i].ToString());
                    }
                    int index = 0;
                    // Picks the first listed size with no more than 640×480 = 307200 pixels. For
                    // 1920×1080, 1280×720, 640×480 that is index 2; if none qualifies, index 0 is
                    // kept.
                    for (i = 0; i <= (sImgWidth.Length - 1); i++)
                    {
                        if (sImgWidth[i] * sImgHeight[i] <= 640 * 480)
                        {
                            index = i;
                            break;
                        }
                    }
                    mySecCam.width = sImgWidth[index];
                    mySecCam.height = sImgHeight[index];
                    ComboBox副头分辨率.SelectedIndex = index;
                    try
                    {
                        // OpenCamera2 returns 0 on success. On failure the box is unchecked, which
                        // runs the closing branch of CheckBox打开副摄像头_CheckedChanged and hides
                        // Panel10.
                        if (OpenCamera2(mySecCam.id, mySecCam.videoMode, mySecCam.width, mySecCam.height) == 0)
                        {
                            isOpenSecCam = true;
                        }
                        else
                        {
                            iscomboboxchang2 = true;
                            CheckBox打开副摄像头.Checked = false;
                            Interaction.MsgBox("打开副头失败!", MsgBoxStyle.OkOnly, null);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    iscomboboxchang2 = true;
                }
            }
            else
            {
                CheckBox打开副摄像头.Enabled = false;
            }
        }

        private void CheckBox打开副摄像头_CheckedChanged(object sender, System.EventArgs e)
        {
            if (CheckBox打开副摄像头.Checked)
            {
                // With fewer than two cameras the box unchecks itself, which runs the closing
                // branch below.
                if (CAMAPI_CameraCount() > 1)
                {
                    CheckAndOpenSecCam();
                    // A saved position with either coordinate at 0 counts as unset, and the
                    // overlay starts at Panel11's top-left corner.
                    if (Config.secCamLeft == 0 || Config.secCamTop == 0)
                    {
                        Panel10.Top = Panel11.Top;
                        Panel10.Left = Panel11.Left;
                    }
                    else
                    {
                        Panel10.Top = Config.secCamTop;
                        Panel10.Left = Config.secCamLeft;
                    }
                    double realX;
                    double realY;
                    // The larger of the two main-image-to-panel ratios is the scale at which the
                    // main image fits Panel11. Dividing the second camera's size by it keeps both
                    // previews at one scale. Example: main 1920×1080 in a 960×720 panel gives
                    // max(1.5, 2) = 2, so a 640×480 view becomes 320×240.
                    realY = (double)myMainCam.height / Panel11.Height;
                    realX = (double)myMainCam.width / Panel11.Width;
                    if (realY < realX)
                    {
                        realY = realX;
                    }
                    Panel10.Width = Convert.ToInt32(Math.Round(mySecCam.width / realY));
                    Panel10.Height = Convert.ToInt32(Math.Round(mySecCam.height / realY));
                    // A failed open has unchecked the box and hidden the overlay already.
                    Panel10.Visible = CheckBox打开副摄像头.Checked;
                }
                else
                {
                    CheckBox打开副摄像头.Checked = false;
                }
            }
            else
            {
                // Unchecking always clears both combo lists and hides the overlay, and closes the
                // camera only if it was open.
                ComboBox副摄像头.Items.Clear();
                ComboBox副头分辨率.Items.Clear();
                if (isOpenSecCam)
                {
                    CloseCamera2();
                }
                isOpenSecCam = false;
                Panel10.Visible = false;
            }
        }

        /// <summary>
        /// Drag state for Panel10: pIsDown is set by a left press, and Lx/Ly hold the press point
        /// inside the panel.
        /// </summary>
        private bool pIsDown;
        private int Lx;
        private int Ly;
        private void Panel10_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                pIsDown = true;
                Lx = e.X;
                Ly = e.Y;
            }
        }

        private void Panel10_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && pIsDown)
            {
                // The panel moves by the cursor's offset from the press point. Because the panel
                // moves with the cursor, that point stays under it.
                Panel10.Top += e.Y - Ly;
                Panel10.Left += e.X - Lx;
                Config.secCamTop = Panel10.Top;
                Config.secCamLeft = Panel10.Left;

                // x1 and y1 are how far the main image's origin (图片起始X/Y) lies left of or above
                // the panel, and 0 when it does not.
                int x1;
                if (图片起始X < 0)
                {
                    x1 = 0 - 图片起始X;
                }
                else
                {
                    x1 = 0;
                }
                int y1;
                if (图片起始Y < 0)
                {
                    y1 = 0 - 图片起始Y;
                }
                else
                {
                    y1 = 0;
                }
                // The clamps run in order and later ones win. The last ones keep the overlay
                // inside Panel11. Example: Panel11 Top 100, height 500 and overlay height 200
                // dragged to Top 450 give a bottom of 650 > 600, so Top becomes 400.
                if (Panel10.Top + Panel10.Height < Panel11.Top + y1)
                {
                    Panel10.Top = Panel11.Top + y1;
                }
                if (Panel10.Top < Panel11.Top)
                {
                    Panel10.Top = Panel11.Top;
                }
                if (Panel10.Top + Panel10.Height > Panel11.Top + Panel11.Height)
                {
                    Panel10.Top = Panel11.Top + Panel11.Height - Panel10.Height;
                }
                if (Panel10.Left + Panel10.Width < Panel11.Left + x1)
                {
                    Panel10.Left = Panel11.Left + x1;
                }
                if (Panel10.Left < Panel11.Left)
                {
                    Panel10.Left = Panel11.Left;
                }
                if (Panel10.Left + Panel10.Width > Panel11.Left + Panel11.Width)
                {
                    Panel10.Left = Panel11.Left + Panel11.Width - Panel10.Width;
                }
            }


        }

        private void Panel10_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Releasing the left button ends the drag, so later moves without a new press do
                // not move the panel.
                pIsDown = false;
            }
        }

        private void Button副头设置_Click(object sender, System.EventArgs e)
        {
            if (isOpenSecCam)
            {
                CAM_showDLGB();
            }
        }

        private void Button副头拍照_Click(object sender, System.EventArgs e)
        {
            // The naming rule is checked, and its values are copied into Config, before the
            // capture is requested.
            if (!CheckNameRule())
            {
                Interaction.MsgBox("自定义命名时,前缀或者后缀输入不能为空", MsgBoxStyle.OkOnly, null);
                return;
            }
            if (isOpenSecCam)
            {
                // Only raises isGetSecBmp; the picture is not taken in this handler.
                isGetSecBmp = true;
            }
        }

        private void CheckBox与主画合并_CheckedChanged(object sender, System.EventArgs e)
        {
            // Turning merging on calls SuitableSize while the main camera is open, then pulls
            // Panel10 back inside Panel11 with the same clamps used while dragging.
            if (CheckBox与主画合并.Checked)
            {
                JoinInMainCam = true;
                if (isOpenMainCam)
                {
                    SuitableSize();
                }
                int x1;
                if (图片起始X < 0)
                {
                    x1 = 0 - 图片起始X;
                }
                else
                {
                    x1 = 0;
                }
                int y1;
                if (图片起始Y < 0)
                {
                    y1 = 0 - 图片起始Y;
                }
                else
                {
                    y1 = 0;
                }
                if (Panel10.Top + Panel10.Height < Panel11.Top + y1)
                {
                    Panel10.Top = Panel11.Top + y1;
                }
                if (Panel10.Top < Panel11.Top)
                {
                    Panel10.Top = Panel11.Top;
                }
                if (Panel10.Top + Panel10.Height > Panel11.Top + Panel11.Height)
                {
                    Panel10.Top = Panel11.Top + Panel11.Height - Panel10.Height;
                }
                if (Panel10.Left + Panel10.Width < Panel11.Left + x1)
                {
                    Panel10.Left = Panel11.Left + x1;
                }
                if (Panel10.Left < Panel11.Left)
                {
                    Panel10.Left = Panel11.Left;
                }
                if (Panel10.Left + Panel10.Width > Panel11.Left + Panel11.Width)
                {
                    Panel10.Left = Panel11.Left + Panel11.Width - Panel10.Width;
                }
            }
            else
            {
                JoinInMainCam = false;

            }
        }

        #endregion


        #endregion
    }
}
