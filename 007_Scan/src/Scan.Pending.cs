using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan
{
	// Members that the code calls and whose work comes with a later job (merged shots); until then
	// it does nothing.
	public partial class Scan
	{
		private void Timer图像合并_Tick(object sender, EventArgs e)
		{
		}
	}
}
