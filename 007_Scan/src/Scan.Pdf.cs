using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using BitMiracle.LibTiff.Classic;
using Microsoft.VisualBasic.CompilerServices;

namespace Scan
{
	public partial class Scan
	{
		/// <summary>
		/// Multi-page PDF while shooting (CheckBox多页PDF): the first shot starts the PDF named like
		/// the shot, each shot becomes a page (a JPEG of the set quality), Label12 counts them;
		/// unchecking the box ends the PDF.
		/// </summary>
		public void multiPDFpPro(string name, Bitmap bmp)
		{
			if (!multiPDFCombine)
			{
				return;
			}
			if (thePdfCount == 0)
			{
				multiPDFpath = TextBox文件目录.Text + "\\" + name + ".pdf";
				pdf_start(Encoding.GetEncoding("gb2312").GetBytes(multiPDFpath));
			}
			string tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "tempxx.jpg");
			存JPEG(bmp, tempPath);
			pdf_addPage(Encoding.GetEncoding("gb2312").GetBytes(tempPath));
			File.Delete(tempPath);
			thePdfCount = checked(thePdfCount + 1);
			Label12.Text = "页数: " + Conversions.ToString(thePdfCount);
		}

		/// <summary>
		/// What Image.SaveAdd does for SaveMultipage, which Mono's GDI+ doesn't implement: appends
		/// page as a new frame (LZW, 24-bit RGB) of the TIFF at location (a new one when there is
		/// none), through LibTiff.NET.
		/// </summary>
		private void SaveAddPage(string location, Bitmap page)
		{
			using (Tiff tiff = Tiff.Open(location, File.Exists(location) ? "a" : "w"))
			using (Bitmap rgb = page.Clone(new Rectangle(0, 0, page.Width, page.Height), PixelFormat.Format24bppRgb))
			{
				BitmapData data = rgb.LockBits(new Rectangle(0, 0, rgb.Width, rgb.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				tiff.SetField(TiffTag.IMAGEWIDTH, rgb.Width);
				tiff.SetField(TiffTag.IMAGELENGTH, rgb.Height);
				tiff.SetField(TiffTag.SAMPLESPERPIXEL, 3);
				tiff.SetField(TiffTag.BITSPERSAMPLE, 8);
				tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
				tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
				tiff.SetField(TiffTag.COMPRESSION, Compression.LZW);
				tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
				byte[] row = new byte[rgb.Width * 3];
				for (int y = 0; y < rgb.Height; y++)
				{
					Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
					for (int x = 0; x < row.Length; x += 3)
					{
						byte blue = row[x];
						row[x] = row[x + 2];
						row[x + 2] = blue;
					}
					tiff.WriteScanline(row, y);
				}
				tiff.WriteDirectory();
				rgb.UnlockBits(data);
			}
		}
	}
}
