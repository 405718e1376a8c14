#region Using

using System;
using System.Net;
using System.Net.Sockets;

#endregion

namespace Ralronix.Core.Communication
{
	/// <summary>
	/// A delegate for handling client connection events.
	/// </summary>
	public delegate void ClientConnectionDelegate(TcpServer sender, UInt32 clientId);
	
	/// <summary>
	/// A delegate for handling disconnections.
	/// </summary>
	public delegate void ConnectionLostDelegate(TcpConnection connection, Exception ex);
	
	/// <summary>
	/// A delegate for handling messages.
	/// </summary>
	public delegate void ClientMessageTransmittedDelegate(TcpConnection connection, StreamMessage message);
	
	/// <summary>
	/// A delegate for handling messages.
	/// </summary>
	public delegate void MessageTransmittedDelegate(TcpServer sender, UInt32 clientId, StreamMessage message);
	
	/// <summary>
	/// A delegate for validating a request from the BroadcastClient. 
	/// The user of this library can customize a broadcast client and server via their own settings.
	/// However, its possible that a different protocol could be implemented. This delegate facilitates
	/// the user to place block any attempt to use a custom broadcast client.
	/// </summary>
	/// <param name="client">A custom broadcast client.
	/// The user should validate the broadcast client and it's request in case someone is trying to 
	/// hack their setup.</param>
	/// <param name="request">A raw byte array received by the client.</param>
	public delegate bool ValidateRequestDelegate(IPEndPoint client, byte[] request);

	/// <summary>
	/// A delegate to handle UDP information events.
	/// </summary>
	public delegate void ServerInformationDelegate (string hostName, IPEndPoint serverAddress);

	/// <summary>
	/// A delegate to handle UDP data received events.
	/// </summary>
	public delegate void DataReceivedDelegate(UdpConnection sender, DataEventArgs e);
	
	/// <summary>
	/// A delegate to handle UDP exceptions.
	/// </summary>
	public delegate void ExceptionDelegate(UdpConnection sender, Exception ex);

}
