using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ralronix.Core.Communication
{
    /// <summary>
    /// The delegate used to send the find server callback data back to the client.
    /// </summary>
    /// <param name="serverName">The name of the server.</param>
    /// <param name="serverAddress">The server address information.</param>
    public delegate void ServerInformationDelegate(string serverName, IPEndPoint serverAddress);

    /// <summary>
    /// The delegate used to notify the client that a message was received.
    /// </summary>
    /// <param name="sender">The sender of the message.</param>
    /// <param name="message">The received message.</param>
    public delegate void ClientMessageTransmittedDelegate( object sender, StreamMessage message);

    /// <summary>
    /// The delegate used to notify the client that a connection was lost.
    /// </summary>
    /// <param name="sender">The sender of the message.</param>
    /// <param name="ex">The exception.</param>
    public delegate void ConnectionLostDelegate( object sender, Exception ex);

    /// <summary>
    /// Creates a new TCP/IP based connection to communicate with a server.
    /// </summary>
    public class TcpConnection
    {
     /// <summary>
        /// The message to pass to the find servers threads.
        /// </summary>
        private class FindServersThreadParams
        {
            /// <summary>
            /// Defines the multicast endpoint.
            /// </summary>
            public IPEndPoint[] MulticastEndPoints;
            /// <summary>
            /// Defines the server info delegate (callback function).
            /// </summary>
            public ServerInformationDelegate ServerInformationDelegate;
            /// <summary>
            /// Defines the server key.
            /// </summary>
            public byte[] ServerKey;
            /// <summary>
            /// Max amount of time to wait for servers.
            /// </summary>
            public int WaitTimeOut;
            /// <summary>
            /// Max number of servers to find.
            /// </summary>
            public int MaxServers;

            /// <summary>
            /// Initializes a new instance of the <see cref="FindServersThreadParams"/> class based on the parameters.
            /// </summary>
            /// <param name="multicastEndPoints">The multicast end points.</param>
            /// <param name="serverInformationDelegate">The server information delegate.</param>
            /// <param name="serverKey">The server key.</param>
            /// <param name="waitTimeOut">The wait time out.</param>
            /// <param name="maxServers">The max servers.</param>
            public FindServersThreadParams(
                IPEndPoint[] multicastEndPoints, ServerInformationDelegate serverInformationDelegate, byte[] serverKey, int waitTimeOut, int maxServers)
            {
                MulticastEndPoints = multicastEndPoints;
                ServerInformationDelegate = serverInformationDelegate;
                ServerKey = serverKey;
                WaitTimeOut = waitTimeOut;
                MaxServers = maxServers;
            }
        }
        /// <summary>
        /// Defines the socket for this class.
        /// </summary>
        private Socket socket;
        /// <summary>
        /// Defines a message received event.
        /// </summary>
        public event ClientMessageTransmittedDelegate MessageReceivedEvent;
        /// <summary>
        /// Defines a message sent event.
        /// </summary>
        public event ClientMessageTransmittedDelegate MessageSentEvent;
        /// <summary>
        /// Defines a connection lost event.
        /// </summary>
        public event ConnectionLostDelegate ConnectionLostEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="TcpConnection"/> class.
        /// </summary>
        public TcpConnection()
        {
            socket = null;
        }

        /// <summary>
        /// Gets a value indicating whether the socket is connected.
        /// </summary>
        /// <value><see langword="true"/> if connected; otherwise, <see langword="false"/>.</value>
        public Boolean Connected
        {
            get
            {
                // Socket.Connected reflects the last operation only, so a dropped peer can still
                // read as connected until a send or receive fails.
                return (socket != null) && (socket.Connected);
            }
        }

        /// <summary>
        /// Connects the client to a server.
        /// </summary>
        /// <param name="serverEndPoint">The IP endpoint of the server.</param>
        public virtual void Connect(IPEndPoint serverEndPoint)
        {
            // If we already have a client socket connected then get rid of it.
            if (socket != null)
            {
                // Drops any earlier socket first so that only one socket, and one receive loop, is
                // live per connection.
                Disconnect();
            }

            socket = new Socket(serverEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            SetupSocket(socket);
            // Connect blocks until the server answers or the attempt throws; the receive loop only
            // starts after it returns.
            socket.Connect(serverEndPoint);

            ReceiveDataState state = new ReceiveDataState();
            state.Socket = socket;

            // The receive size of 8192 matches the buffer sizes in SetupSocket; each completed
            // read re-arms the receive from ReceiveCallback.
            socket.BeginReceive(
                    state.Buffer,
                    0,
                    ReceiveDataState.BufferSize,
                    SocketFlags.None,
                    ReceiveCallback,
                    state);
        }

        /// <summary>
        /// Disconnects the client from the server.
        /// </summary>
        public virtual void Disconnect()
        {
            try
            {
                if (socket == null)
                {
                    return;
                }

                if (socket.Connected)
                {
                    // Cleared before the shutdown ends the pending receive, so ReceiveCallback sees
                    // the caller's own Disconnect and raises no lost event.
                    Socket closing = socket;
                    socket = null;
                    // A zero-length send runs before the disconnect on a connected socket.
                    closing.Send(new byte[0]);
                    // Shut down first, as TcpServer.Stop does: under Mono, Disconnect with a
                    // receive pending throws on the Shutdown after it and leaves the peer connected.
                    closing.Shutdown(SocketShutdown.Both);
                    // Forcefully kill the connection.
                    closing.Disconnect(false);
                    closing.Close();
                }
            }
            catch (Exception) 
            {
            }
            finally
            {
                // Runs even after an exception, so a failed teardown still leaves the object
                // looking disconnected, and callbacks still in flight see null and stop.
                socket = null;
            }
        }
       
        /// <summary>
        /// Sends the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Send(StreamMessage message)
        {
            try
            {
                // Sending while disconnected is silently dropped, with no event and no exception.
                if ((socket == null) || (!socket.Connected))
                {
                    return;
                }

                // The message rides along as the async state, so SendCallback can compare byte
                // counts and report it.
                socket.BeginSend(
                        message.BufferAsArray(),
                        0,
                        (int)message.Total,
                        SocketFlags.None,
                        SendCallback,
                        message);
            }
            catch(Exception ex)
            {
                Console.Error.WriteLine("Send Exception: " + ex);
                if (ConnectionLostEvent != null)
                {
                    ConnectionLostEvent(this, ex);
                }
            }
        }
        
        /// <summary>
        /// Sets up the socket.
        /// </summary>
        /// <param name="socket">The socket.</param>
        private void SetupSocket(Socket socket)
        {
            // NoDelay turns off Nagle batching, so small framed messages go out at once instead of
            // waiting to coalesce.
            socket.NoDelay = true;
            socket.ReceiveBufferSize = 8192;
            socket.SendBufferSize = 8192;
            socket.UseOnlyOverlappedIO = false;
        }

        /// <summary>
        /// The callback invoked when we are done with sending data.
        /// </summary>
        /// <param name="ar">The async result delegate.</param>
        protected virtual void SendCallback(IAsyncResult ar)
        {
            try
            {
                StreamMessage message = (StreamMessage)ar.AsyncState;
                // Disconnect may have cleared the socket while the send was in flight; in that
                // case the completion is ignored.
                if (socket == null)
                {
                    return;
                }

                int bytesSent = socket.EndSend(ar);
                // MessageSentEvent fires only when every byte was written; a partial send raises
                // no event at all.
                if (bytesSent == (int)message.Total)
                {
                    // Notify message sent
                    if (MessageSentEvent != null)
                    {
                        MessageSentEvent(this, message);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ConnectionLostEvent != null)
                {
                    ConnectionLostEvent(this, ex);
                }
                Console.Error.WriteLine("SendCallback Exception: " + ex);
            }
        }

        /// <summary>
        /// The callback invoked when we are in the middle of receiving data.
        /// </summary>
        /// <param name="ar">The async result delegate.</param>
        protected virtual void ReceiveCallback(IAsyncResult ar)
        {
            ReceiveDataState state = (ReceiveDataState)ar.AsyncState;
            Socket receiving = state.Socket;

            // A socket other than the current one means Disconnect (or a later Connect) dropped the
            // socket this read was started on, so its receive loop ends without re-arming.
            if (socket != receiving)
            {
                return;
            }

            try
            {
                int bytesRead = receiving.EndReceive(ar);

                // A zero-byte read means the peer closed. The loop then stops and raises
                // ConnectionLostEvent.
                if (bytesRead > 0)
                {
                    int totalBytes = 0;
                    do
                    {
                        // Append returns how many bytes it took for the current message, so one
                        // read can finish one message and begin the next.
                        int consumed =
                            state.Message.Append(state.Buffer, bytesRead - totalBytes);

                        totalBytes += consumed;

                        if (state.Message.Completed)
                        {
                            // Notify message received
                            if (MessageReceivedEvent != null)
                            {
                                MessageReceivedEvent(this, state.Message);
                            }
                        }

                        // Leftover bytes belong to a following message. They are moved to the
                        // buffer start and fed to a fresh StreamMessage on the next pass.
                        if ((bytesRead - totalBytes) > 0)
                        {
                            state.Message = new StreamMessage();
                            Array.Copy(state.Buffer, consumed, state.Buffer, 0, bytesRead - totalBytes);
                        }
                    } while (totalBytes < bytesRead);

                    // A finished message gets a fresh state. A partial one keeps its state, so the
                    // next read continues the same message.
                    if (state.Message.Completed)
                    {
                        state = new ReceiveDataState();
                        state.Socket = receiving;
                    }

                    receiving.BeginReceive(
                        state.Buffer,
                        0,
                        ReceiveDataState.BufferSize,
                        SocketFlags.None,
                        ReceiveCallback,
                        state
                    );

                }
                else if (ConnectionLostEvent != null)
                {
                    ConnectionLostEvent(this, new SocketException((int)SocketError.Disconnecting));
                }
            }
            catch (Exception ex)
            {
                if (ConnectionLostEvent != null)
                {
                    ConnectionLostEvent(this, ex);
                }
                Console.Error.WriteLine("ReceiveCallback exception: " + ex);
            }
        }
        
        /// <summary>
        /// Finds the servers.
        /// </summary>
        /// <param name="multicastEndPoint">The multicast end point.</param>
        /// <param name="serverInformationDelegate">The server information delegate.</param>
        /// <param name="waitTimeOut">The wait time out.</param>
        /// <param name="maxServers">The max servers.</param>
        public static void FindServers(IPEndPoint multicastEndPoint, ServerInformationDelegate serverInformationDelegate, int waitTimeOut, int maxServers)
        {
            IPEndPoint[] endPoints = { multicastEndPoint };
            FindServers(endPoints, serverInformationDelegate, null, waitTimeOut, maxServers);
        }

        /// <summary>
        /// Finds the servers.
        /// </summary>
        /// <param name="multicastEndPoint">The multicast end point.</param>
        /// <param name="serverInformationDelegate">The server information delegate.</param>
        /// <param name="serverKey">The server key.</param>
        /// <param name="waitTimeOut">The wait time out.</param>
        /// <param name="maxServers">The max servers.</param>
        public static void FindServers(
            IPEndPoint multicastEndPoint, ServerInformationDelegate serverInformationDelegate, byte[] serverKey, int waitTimeOut, int maxServers)
        {
            IPEndPoint[] endPoints = { multicastEndPoint };
            FindServers(endPoints, serverInformationDelegate, serverKey, waitTimeOut, maxServers);
        }

        /// <summary>
        /// Finds the servers.
        /// </summary>
        /// <param name="multicastEndPoints">The multicast end points.</param>
        /// <param name="serverInformationDelegate">The server information delegate.</param>
        /// <param name="waitTimeOut">The wait time out.</param>
        /// <param name="maxServers">The max servers.</param>
        public static void FindServers(IPEndPoint[] multicastEndPoints, ServerInformationDelegate serverInformationDelegate, int waitTimeOut, int maxServers) 
        {
            FindServers(multicastEndPoints, serverInformationDelegate, null, waitTimeOut, maxServers);
        }

        /// <summary>
        /// Finds the servers. Use defaults for servers endpoints and server key.
        /// </summary>
        /// <param name="serverInformationDelegate">The server information delegate.</param>
        public static void FindServers(ServerInformationDelegate serverInformationDelegate) 
        {
            
            IPEndPoint[] endPoints = new IPEndPoint[50];
            int baseNumber = 8000;
            for (int port = 0; port < 50; port++)
            {
                endPoints[port] = new IPEndPoint(IPAddress.Parse("224.0.0.200"), baseNumber+port);
            }
            FindServers(endPoints, serverInformationDelegate, 3000, 50); // endpoints, callback, waittimeout, maxservers
        }

        /// <summary>
        /// Finds the servers. Use default for the server key.
        /// </summary>
        /// <param name="multicastEndPoints">The multicast end points.</param>
        /// <param name="serverInformationDelegate">The server information delegate.</param>
        /// <param name="serverKey">The server key.</param>
        /// <param name="waitTimeOut">The wait time out.</param>
        /// <param name="maxServers">The max servers.</param>
        public static void FindServers(IPEndPoint[] multicastEndPoints, ServerInformationDelegate serverInformationDelegate, byte[] serverKey, int waitTimeOut, int maxServers)
        {
            // Discovery runs on its own thread, and results arrive through the delegate on that
            // thread, not the caller's.
            Thread thread = new Thread(new ParameterizedThreadStart( FindServersThread ) );
            FindServersThreadParams param = new FindServersThreadParams(multicastEndPoints, serverInformationDelegate, serverKey, waitTimeOut, maxServers);
            thread.Start( param );
        }

        /// <summary>
        /// Threaded wrapper around find servers.
        /// </summary>
        /// <param name="param">The parameters.</param>
        private static void FindServersThread( object param )
        {
            int serversFound = 0;

            // Create the UDP socket
            UdpClient udpSocket = new UdpClient(0);
            FindServersThreadParams serverParams = (FindServersThreadParams)param;
            try
            {
                byte[] requestKey;
                if (serverParams.ServerKey != null)
                {
                    requestKey = serverParams.ServerKey;
                }
                else
                {
                    // Without a server key, the request is the single byte 1.
                    byte[] packet = { 1 };
                    requestKey = packet;
                }

                // Send the request packet
                foreach (IPEndPoint s in serverParams.MulticastEndPoints)
                {
                    udpSocket.Send(requestKey, requestKey.Length, s);
                }


                int elapsedTime = 0;
                // The wait counts only idle time in 25 ms sleeps, so time spent handling replies
                // does not add to the timeout.
                while ((serversFound < serverParams.MaxServers) && (elapsedTime < serverParams.WaitTimeOut))
                {
                    // Wait for one packet to arrive
                    if (udpSocket.Available > 0)
                    {
                        IPEndPoint remoteAddress = null;
                        byte[] recvBuffer = udpSocket.Receive(ref remoteAddress);
                        // Every datagram counts as a found server, even one that turns out
                        // unreadable.
                        serversFound++;

                        // Convert the sockaddr to an IPEndPoint object (no built-in conversion)
                        AddressFamily fam = (AddressFamily)BitConverter.ToInt16(recvBuffer, 0);
                        SocketAddress remoteAddressSockAddr = new SocketAddress(fam, recvBuffer.Length);

                        for (int i = 0; i < recvBuffer.Length; i++)
                        {
                            remoteAddressSockAddr[i] = recvBuffer[i];
                        }

                        IPEndPoint serverAddress = (IPEndPoint)remoteAddress.Create(remoteAddressSockAddr);
            
                        string hostname = "";
                        try
                        {
                            // A reverse DNS lookup can block; when it fails, the name is reported
                            // as "N/A".
                            IPHostEntry he = Dns.GetHostEntry(remoteAddress.Address);
                            hostname = he.HostName;
                        }
                        catch
                        {
                            hostname = "N/A";
                        }

                        // Call the delegate to notify it of the found server
                        serverParams.ServerInformationDelegate(hostname,
                                        new IPEndPoint(remoteAddress.Address, serverAddress.Port));
                    }
                    else
                    {
                        Thread.Sleep(25);
                        elapsedTime = elapsedTime + 25;
                    }
                }
            }
            catch 
            {
                udpSocket.Close();
            }
            finally
            {
                udpSocket.Close();
            }
        }
    }
}
