/*
 * Reads the effective DPI of the monitor showing a control and turns it into scale factors against
 * 96 DPI, by finding that screen's monitor handle through a point inside it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EDIDBasicApp
{
	record Dpi(uint X, uint Y)
	{
		const double BasicDpi = 96;
		public DpiScale ToDpiScale()
		=> new DpiScale(X / BasicDpi, Y / BasicDpi);
	}

	record DpiScale(double X, double Y)
	{
		[DllImport("user32.dll")]
		private static extern IntPtr MonitorFromPoint([In] System.Drawing.Point pt, [In] uint dwFlag);
		[DllImport("Shcore.dll")]
		private static extern IntPtr GetDpiForMonitor([In] IntPtr hmonitor, [In] DpiType dpiType, out uint dpix, out uint dpiy);
		private const int MONITOR_DEFAULTTONEAREST = 2;

		public static DpiScale GetDpiScale(Control control)
		=> GetDpi(control).ToDpiScale();

		private static Dpi GetDpi(Control control)
		{
			var screen = Screen.FromControl(control);
			// The point sits one pixel inside the screen's top-left corner, so it falls on that
			// screen.
			var monitor = MonitorFromPoint(new(screen.Bounds.Left + 1, screen.Bounds.Top + 1), MONITOR_DEFAULTTONEAREST);
			_ = GetDpiForMonitor(monitor, DpiType.Effective, out var rawX, out var rawY);
			return new Dpi(rawX, rawY);
		}
	}
}
