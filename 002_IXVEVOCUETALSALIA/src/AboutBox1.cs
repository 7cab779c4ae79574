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
			HA_Zp = AssignPlace.PANZOOM_ZOOMIN,
			HA_Zm = AssignPlace.PANZOOM_ZOOMOUT,
			HA_W = AssignPlace.PANZOOM_WEST,
			HA_E = AssignPlace.PANZOOM_EAST,
			HA_N = AssignPlace.PANZOOM_NORTH,
			HA_S = AssignPlace.PANZOOM_SOUTH,
			HA_NW = AssignPlace.PANZOOM_NORTHWEST,
			HA_NE = AssignPlace.PANZOOM_NORTHEAST,
			HA_SW = AssignPlace.PANZOOM_SOUTHWEST,
			HA_SE = AssignPlace.PANZOOM_SOUTHEAST
		}
	}
}
