#region Using

using System;
using System.Net;
using System.Net.Sockets;

#endregion

namespace Ralronix.Core.Communication
{
	/// <summary>
	/// A delegate to handle UDP data received events.
	/// </summary>
	public delegate void DataReceivedDelegate(UdpConnection sender, DataEventArgs e);
	
	/// <summary>
	/// A delegate to handle UDP exceptions.
	/// </summary>
	public delegate void ExceptionDelegate(UdpConnection sender, Exception ex);

}
