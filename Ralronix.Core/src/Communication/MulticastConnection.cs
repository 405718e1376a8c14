using System;
using System.Net;
using System.Net.Sockets;

namespace Ralronix.Core.Communication
{
    /// <summary>
    /// A UDP listener on a multicast group's port. It joins the group only when the address is a
    /// multicast one; any other address (e.g. 127.0.0.1) is bound as it is, so that it can stand
    /// in for the group on one machine.
    /// </summary>
    public class MulticastConnection : UdpConnection
    {
        /// <summary>
        /// The group address and port this connection listens on.
        /// </summary>
        private IPEndPoint groupEndPoint;

        /// <summary>
        /// Binds the group's port, joins the group when the address is a multicast one, and starts
        /// receiving.
        /// </summary>
        /// <param name="groupEndPoint">The group address and port.</param>
        public MulticastConnection(IPEndPoint groupEndPoint)
        {
            this.groupEndPoint = groupEndPoint;
            bool multicast = IsMulticast(groupEndPoint.Address);

            udpClient = new UdpClient(groupEndPoint.AddressFamily);
            // Several servers on one machine may listen on the same group port.
            udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            IPAddress local = groupEndPoint.Address;
            if (multicast)
            {
                local = (groupEndPoint.AddressFamily == AddressFamily.InterNetworkV6) ? IPAddress.IPv6Any : IPAddress.Any;
            }
            udpClient.Client.Bind(new IPEndPoint(local, groupEndPoint.Port));
            if (multicast)
            {
                udpClient.JoinMulticastGroup(groupEndPoint.Address);
            }
            BeginReceive();
        }

        /// <summary>
        /// Whether the address is an IPv4 or IPv6 multicast address.
        /// </summary>
        private static bool IsMulticast(IPAddress address)
        {
            if (address.AddressFamily == AddressFamily.InterNetworkV6)
            {
                return address.IsIPv6Multicast;
            }
            // 224.0.0.0/4
            return (address.GetAddressBytes()[0] & 0xF0) == 0xE0;
        }

        /// <summary>
        /// Leaves the group, if it was joined, and closes the socket.
        /// </summary>
        public override void Dispose()
        {
            UdpClient client = udpClient;
            if (client != null && IsMulticast(groupEndPoint.Address))
            {
                try
                {
                    client.DropMulticastGroup(groupEndPoint.Address);
                }
                catch (SocketException)
                {
                }
            }
            base.Dispose();
        }
    }
}
