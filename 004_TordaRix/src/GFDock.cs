using System.Windows;

namespace TordaRix
{
	/// <summary>
	/// Places a window in a corner of the work area.
	/// </summary>
	public class GFDock
	{
		public static GF_DOCK_STYLES default_dock = GF_DOCK_STYLES.BOTTOM_RIGHT;

		/// <summary>
		/// Returns { top, left } for a window of the given size docked in the given corner.
		/// </summary>
		public static double[] GetTopLeft(GF_DOCK_STYLES dock, double width, double height)
		{
			Rect work_area = SystemParameters.WorkArea;
			bool top = dock == GF_DOCK_STYLES.TOP_LEFT || dock == GF_DOCK_STYLES.TOP_RIGHT;
			bool left = dock == GF_DOCK_STYLES.TOP_LEFT || dock == GF_DOCK_STYLES.BOTTOM_LEFT;
			return new double[] {
				top ? work_area.Top : work_area.Bottom - height,
				left ? work_area.Left : work_area.Right - width
			};
		}
	}
}
