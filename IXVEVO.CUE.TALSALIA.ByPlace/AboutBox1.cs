using System.Windows.Forms;

namespace IXVEVO.CUE.TALSALIA.CommonUIControl
{
	public class AboutBox1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// The map's hot-spot areas for AxMAP_WRAP.PanZoom: the codes AssignPlace names PANZOOM_*.
		/// </summary>
		public enum _HOTSPOT_AREA_E : uint
		{
			HA_Zp = 3,
			HA_Zm = 4,
			HA_W = 5,
			HA_E = 6,
			HA_N = 7,
			HA_S = 8,
			HA_NW = 9,
			HA_NE = 10,
			HA_SW = 11,
			HA_SE = 12
		}
	}
}
