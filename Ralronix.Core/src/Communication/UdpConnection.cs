using System;
using System.Net;
using System.Net.Sockets;

namespace Ralronix.Core.Communication
{
    /// <summary>
    /// A UDP socket that raises DataReceivedEvent for each datagram it receives and sends
    /// datagrams to any endpoint.
    /// </summary>
    public class UdpConnection : IDisposable
    {
        /// <summary>
        /// The UDP socket; null once disposed.
        /// </summary>
        protected UdpClient udpClient;

        /// <summary>
        /// Raised on the receive thread for every datagram that arrives.
        /// </summary>
        public event DataReceivedDelegate DataReceivedEvent;

        /// <summary>
        /// Derived classes bind udpClient themselves and then call BeginReceive.
        /// </summary>
        protected UdpConnection()
        {
        }

        /// <summary>
        /// Sends the data as one datagram to the remote endpoint.
        /// </summary>
        public void Send(byte[] data, IPEndPoint remote)
        {
            udpClient.Send(data, data.Length, remote);
        }

        /// <summary>
        /// Starts the receive loop.
        /// </summary>
        protected void BeginReceive()
        {
            udpClient.BeginReceive(ReceiveCallback, udpClient);
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            UdpClient client = (UdpClient)ar.AsyncState;
            IPEndPoint remote = null;
            byte[] data;
            try
            {
                data = client.EndReceive(ar, ref remote);
            }
            catch (ObjectDisposedException)
            {
                // Dispose closed the socket; the loop ends.
                return;
            }
            catch (SocketException)
            {
                if (udpClient == null)
                {
                    return;
                }
                data = null;
            }

            if (data != null && DataReceivedEvent != null)
            {
                DataReceivedEvent(this, new DataEventArgs(remote, data));
            }

            if (udpClient != null)
            {
                try
                {
                    BeginReceive();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Closes the socket and ends the receive loop.
        /// </summary>
        public virtual void Dispose()
        {
            UdpClient client = udpClient;
            udpClient = null;
            if (client != null)
            {
                client.Close();
            }
        }
    }
}
