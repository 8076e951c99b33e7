using System;

namespace ReportSpace {
	/// <summary>Carries the report control whose graph is shown or saved.</summary>
	public class GraphEventArgs : EventArgs
	{
		public ReportControl repCtrl;

		public GraphEventArgs(ReportControl ctrl)
		{
			repCtrl = ctrl;
		}
	}
}
