using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan
{
	// The live picture's view (zoom, actual pixels, rotation) and the crop selection drawn on it.
	public partial class Scan
	{
		/// <summary>Which corner of the selection follows the mouse while it is drawn or resized by a handle.</summary>
		private bool 跟随X, 跟随Y;

		/// <summary>Actual pixels: 100 percent.</summary>
		public void RealitySize()
		{
			缩放到(100);
		}

		/// <summary>Shrinks the picture (the 缩小 buttons, the wheel turned back).</summary>
		public void 缩小()
		{
			缩放到(放大倍数 - Math.Max(1, 放大倍数 / 5));
		}

		/// <summary>Enlarges the picture (the 放大 buttons, the wheel turned forward).</summary>
		public void 放大()
		{
			缩放到(放大倍数 + Math.Max(1, 放大倍数 / 4));
		}

		/// <summary>Turns the picture a quarter to the left (the 左旋 buttons call it).</summary>
		public void 左旋()
		{
			RoateCount = (RoateCount + 3) % 4;
			SuitableSize();
		}

		/// <summary>Turns the picture a quarter to the right (the 右旋 buttons call it).</summary>
		public void 右旋()
		{
			RoateCount = (RoateCount + 1) % 4;
			SuitableSize();
		}

		/// <summary>The picture's size as shown, turned by RoateCount.</summary>
		private Size 显示尺寸()
		{
			return RoateCount == 1 | RoateCount == 3 ? new Size(ImgHeight, ImgWidth) : new Size(ImgWidth, ImgHeight);
		}

		/// <summary>Sets 放大倍数 and keeps the picture's point at the panel's centre there; a picture smaller than the panel is centred.</summary>
		private void 缩放到(int 倍数)
		{
			Size size = 显示尺寸();
			if (size.Width <= 0 | size.Height <= 0)
			{
				return;
			}
			double cx = 图片起始X < 0 ? size.Width / 2.0 : 图片起始X + Panel11.ClientSize.Width * 50.0 / 放大倍数;
			double cy = 图片起始Y < 0 ? size.Height / 2.0 : 图片起始Y + Panel11.ClientSize.Height * 50.0 / 放大倍数;
			放大倍数 = Math.Max(1, 倍数);
			图片起始X = 起点(size.Width, Panel11.ClientSize.Width, cx);
			图片起始Y = 起点(size.Height, Panel11.ClientSize.Height, cy);
			Panel11.Invalidate();
		}

		/// <summary>图片起始X/Y for one side: minus the margin when the picture is shorter than the panel, else its first shown pixel.</summary>
		private int 起点(int 长度, int 面板, double 中心)
		{
			double shown = 长度 * 放大倍数 / 100.0;
			if (shown <= 面板)
			{
				return -(int)Math.Round((面板 - shown) / 2.0);
			}
			double visible = 面板 * 100.0 / 放大倍数;
			return (int)Math.Round(Math.Max(0.0, Math.Min(中心 - visible / 2.0, 长度 - visible)));
		}

		/// <summary>A point of Panel11 in the units of RcDraw and its handles: the picture's pixels divided by 4.</summary>
		private Point 选区坐标(MouseEventArgs e)
		{
			int x = e.X;
			int y = e.Y;
			坐标变换(ref x, ref y, RoateCount);
			return new Point((int)Math.Round(x / 4.0), (int)Math.Round(y / 4.0));
		}

		/// <summary>Inside r, edges left out, as Panel11_MouseMove tests the handles.</summary>
		private static bool 在内(Rectangle r, Point p)
		{
			return p.X > r.X && p.X < r.X + r.Width && p.Y > r.Y && p.Y < r.Y + r.Height;
		}

		/// <summary>While cropping, the left button starts a new selection, grabs a handle to resize it, or grabs it inside to move it.</summary>
		private void Panel11_MouseDown(object sender, MouseEventArgs e)
		{
			if (!isCut || e.Button != MouseButtons.Left)
			{
				return;
			}
			左键按下 = true;
			Point p = 选区坐标(e);
			Rectangle[] handles = { top_rec, TopRight_rec, Right_rec, BottomRight_rec, Bottom_rec, BottomLeft_rec, Left_rec, TopLeft_rec };
			// The side of each handle: -1 left/top, 1 right/bottom, 0 the middle of an edge.
			int[] sideX = { 0, 1, 1, 1, 0, -1, -1, -1 };
			int[] sideY = { -1, -1, 0, 1, 1, 1, 0, -1 };
			int i = Array.FindIndex(handles, r => 在内(r, p));
			isDragRcDraw = i < 0 && 在内(RcDraw, p);
			point2_rec = p;
			跟随X = true;
			跟随Y = true;
			if (isDragRcDraw)
			{
				return;
			}
			point1_rec = p;
			if (i >= 0)
			{
				// The opposite side stays; the handle's side follows the mouse.
				跟随X = sideX[i] != 0;
				跟随Y = sideY[i] != 0;
				point1_rec = new Point(sideX[i] < 0 ? RcDraw.Right : RcDraw.X, sideY[i] < 0 ? RcDraw.Bottom : RcDraw.Y);
				point2_rec = new Point(sideX[i] < 0 ? RcDraw.X : RcDraw.Right, sideY[i] < 0 ? RcDraw.Y : RcDraw.Bottom);
			}
			处理鼠标移动(e);
		}

		/// <summary>The left button held while cropping: moves the selection with its handles, or moves its following corner.</summary>
		private void 处理鼠标移动(MouseEventArgs e)
		{
			Point p = 选区坐标(e);
			if (isDragRcDraw)
			{
				int dx = p.X - point2_rec.X;
				int dy = p.Y - point2_rec.Y;
				point2_rec = p;
				RcDraw.Offset(dx, dy);
				top_rec.Offset(dx, dy);
				TopRight_rec.Offset(dx, dy);
				Right_rec.Offset(dx, dy);
				BottomRight_rec.Offset(dx, dy);
				Bottom_rec.Offset(dx, dy);
				BottomLeft_rec.Offset(dx, dy);
				Left_rec.Offset(dx, dy);
				TopLeft_rec.Offset(dx, dy);
			}
			else
			{
				if (跟随X)
				{
					point2_rec.X = p.X;
				}
				if (跟随Y)
				{
					point2_rec.Y = p.Y;
				}
				RcDraw = new Rectangle(point1_rec.X, point1_rec.Y, point2_rec.X - point1_rec.X, point2_rec.Y - point1_rec.Y);
			}
			cutCorners[0] = RcDraw.X * 4;
			cutCorners[1] = RcDraw.Y * 4;
			cutCorners[2] = RcDraw.Right * 4;
			cutCorners[3] = RcDraw.Bottom * 4;
		}

		/// <summary>The crop overlay on the preview: the selection (cutCorners) and its eight handles, which are hidden while a selection is drawn.</summary>
		private void 画裁剪框(Graphics graphics)
		{
			画框(graphics, Rectangle.FromLTRB(Math.Min(cutCorners[0], cutCorners[2]), Math.Min(cutCorners[1], cutCorners[3]), Math.Max(cutCorners[0], cutCorners[2]), Math.Max(cutCorners[1], cutCorners[3])), false);
			if (左键按下 && !isDragRcDraw)
			{
				return;
			}
			foreach (Rectangle r in new[] { top_rec, TopRight_rec, Right_rec, BottomRight_rec, Bottom_rec, BottomLeft_rec, Left_rec, TopLeft_rec })
			{
				画框(graphics, new Rectangle(r.X * 4, r.Y * 4, r.Width * 4, r.Height * 4), true);
			}
		}

		/// <summary>A rectangle of the picture's pixels (the picture as shown, so direction 0) drawn on the panel.</summary>
		private void 画框(Graphics graphics, Rectangle r, bool fill)
		{
			int x1 = r.X;
			int y1 = r.Y;
			int x2 = r.Right;
			int y2 = r.Bottom;
			坐标变换2(ref x1, ref y1, 0);
			坐标变换2(ref x2, ref y2, 0);
			if (fill)
			{
				graphics.FillRectangle(Brushes.Red, x1, y1, x2 - x1, y2 - y1);
			}
			else
			{
				graphics.DrawRectangle(Pens.Red, x1, y1, x2 - x1, y2 - y1);
			}
		}
	}
}
