using System.Windows.Forms;

// The black-edge control of the form: Scan only places it, hidden.
namespace BlackEdgeToWhite
{
	public class BlackEdgeToWhite : UserControl
	{
	}
}
