using System.Windows.Forms;

namespace SELTANIA.RReportVB
{
	/** a toolbar button that carries the name of its tool and shows whether it is chosen **/
	public class RToolBarButton : ToolBarButton
	{
		public string UserData = "";

		public void SetSelected(bool b)
		{
			Pushed = b;
		}

		public bool GetSelected()
		{
			return Pushed;
		}
	}

	/** a menu item that carries its data: "FILE" and the path of a recent report **/
	public class RMenuItem : MenuItem
	{
		public string UserData = "";
	}
}
