using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.Devices;

// The VB "My" namespace of Scan: the application's folder, the computer's sound, the forms' default
// instances and the resources.
namespace Scan.My
{
	internal static class MyProject
	{
		internal static class Application
		{
			internal static readonly AssemblyInfo Info = new AssemblyInfo(typeof(MyProject).Assembly);
		}

		internal static readonly Computer Computer = new Computer();

		/// <summary>VB default instances: one live instance of each form, made anew after it was closed.</summary>
		internal static class Forms
		{
			private static WiseShoot m_WiseShoot;
			private static TimingShot m_TimingShot;
			private static InputPassword m_InputPassword;
			private static InputFileName m_InputFileName;
			private static IDCardFrm m_IDCardFrm;
			private static ImagesJoin m_ImagesJoin;
			private static WaterMark m_WaterMark;
			private static qr m_qr;

			private static T Instance<T>(ref T form) where T : Form, new()
			{
				if (form == null || form.IsDisposed)
				{
					form = new T();
				}
				return form;
			}

			internal static WiseShoot WiseShoot => Instance(ref m_WiseShoot);
			internal static TimingShot TimingShot => Instance(ref m_TimingShot);
			internal static InputPassword InputPassword => Instance(ref m_InputPassword);
			internal static InputFileName InputFileName => Instance(ref m_InputFileName);
			internal static IDCardFrm IDCardFrm => Instance(ref m_IDCardFrm);
			internal static ImagesJoin ImagesJoin => Instance(ref m_ImagesJoin);
			internal static WaterMark WaterMark => Instance(ref m_WaterMark);
			internal static qr qr => Instance(ref m_qr);
		}
	}
}

// The toolbar pictures: blank placeholders for the missing art.
namespace Scan.My.Resources
{
	internal static class Resources
	{
		private static Bitmap Blank() => new Bitmap(24, 24);

		internal static Bitmap 全屏 => Blank();
		internal static Bitmap 左旋转 => Blank();
		internal static Bitmap 右旋转 => Blank();
		internal static Bitmap 缩小 => Blank();
		internal static Bitmap 放大 => Blank();
		internal static Bitmap focus => Blank();
		internal static Bitmap 裁剪 => Blank();
		internal static Bitmap 适合大小 => Blank();
		internal static Bitmap 实际像素 => Blank();
		internal static Bitmap _exit => Blank();
	}
}
