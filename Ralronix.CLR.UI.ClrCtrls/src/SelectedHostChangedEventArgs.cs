using System;
using Ralronix.CLR.Comm;

namespace Ralronix.CLR.UI.ClrCtrls
{
	/// <summary>
	/// Event Args for only sending the selected host. This event is 
	/// used by the HostListViewCtrl class.
	/// </summary>
	class SelectedHostChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The constructor stores the given host as is and does not check for null.
		/// </summary>
		public ClrHost HostSel;

		// Default constructor
		public SelectedHostChangedEventArgs( ClrHost hst )
		{
			HostSel = hst;
		}
	}
}
