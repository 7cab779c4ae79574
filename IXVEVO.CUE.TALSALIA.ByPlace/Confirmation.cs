using System;
using System.Windows.Forms;

namespace IXVEVO.CUE.TALSALIA
{
	/// <summary>
	/// Asks before the place on the map is given to the selected pictures; OK assigns it.
	/// </summary>
	public class Confirmation : MsgDlg
	{
		public Confirmation(ByPlaceUICtrl uiCtrl)
			: base(uiCtrl.LoadResourceString("BP.AssignBtnWT"), "", uiCtrl.LoadResourceString("BP.ByPlaceTitle", "By Place"))
		{
			SetButtons(MessageBoxButtons.OKCancel);
		}
	}
}
