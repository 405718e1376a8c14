/*
 * Runs an asynchronous TCP server on thread-pool callbacks. The constructor binds the listening
 * socket. Start begins listening and posts the first accept. Each AcceptCallback posts the next
 * accept, gives the new socket a numeric id, stores it in connectedClients and starts that
 * client's receive loop. ReceiveCallback assembles StreamMessage objects from the received bytes,
 * raises MessageReceivedEvent for each completed one and posts the next receive, or removes the
 * client on a zero-byte read or an exception. Send looks sockets up by id, and Stop closes the
 * listener and every stored client; connectedClients is the state these paths share, and most
 * writes to it happen under a lock on the dictionary itself.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection;
using Ralronix.Core.Util;

namespace Ralronix.Core.Communication
{
    // 客户端连接代理.
    public delegate void ClientConnectionDelegate(TcpServer sender, uint clientId);
    // 消息接收代理定义.
    public delegate void MessageTransmittedDelegate(TcpServer sender, uint clientId, StreamMessage message);
    // TCP服务器类，提供TCP服务功能.
    // 支持多客户消息接收及回应.
    // 使用异步方式.
    public class TcpServer
    {
        /// <summary>
        /// The log is named after the declaring type of the method running the field initializer,
        /// which is the TcpServer constructor even when a derived class is being built.
        /// </summary>
        Log tcpLog = new Log(MethodInfo.GetCurrentMethod().DeclaringType.ToString());

        #region Private Items.
        Socket listener = null;                                                          // 监听Socket.
        bool listening = false;                                                             // 正在监听变量.
        IAsyncResult acceptResult = null;

        /// <summary>
        /// Starting point for the search for a free id in GetNextClientId; Stop resets it so ids
        /// begin again at 1.
        /// </summary>
        uint nextClientId = 1;

        /// <summary>
        /// Maps client id to its accepted socket; writers lock on this dictionary, and derived
        /// classes can reach it directly.
        /// </summary>
        protected Dictionary<uint, Socket> connectedClients = null;

        #endregion Private Items.

        #region Events
        /// <summary>
        /// Apart from the disconnects raised by Stop, these events are raised on the thread-pool
        /// threads that run the accept, send and receive callbacks, so handlers may run at the same
        /// time for different clients.
        /// </summary>
        public event ClientConnectionDelegate ClientConnectedEvent;
        public event ClientConnectionDelegate ClientDisconnectedEvent;
        public event MessageTransmittedDelegate MessageReceivedEvent;
        public event MessageTransmittedDelegate MessageSentEvent;
        #endregion Events

        #region Constructors

        // 用默认IP及端口值初始化TCP服务监听.
        public TcpServer()
            : this((IPAddress)null, 0)
        {
        }
        // 用指定的端口值初始化TCP服务监听.
        public TcpServer(Int32 port)
            : this((IPAddress)null, port)
        {
        }
        // 用指定的IP, 端口值初始化TCP服务监听.
        public TcpServer(IPEndPoint localAddress)
            : this(localAddress.Address, localAddress.Port)
        {
        }
        // 用指定的IP, 端口值初始化TCP服务监听.
        public TcpServer(IPAddress localAddress, Int32 port)
        {
            // 定义本地IP.
            IPAddress addr = localAddress;

            // 创建一个客户信息词典.
            connectedClients = new Dictionary<uint, Socket>();

            // 指定该服务器为不监听状态.
            listening = false;
            // 指定下一个客户ID.
            nextClientId = 1;

            // 创建侦听Socket对象.
            listener = new Socket(AddressFamily.InterNetwork,
                                  SocketType.Stream,
                                  ProtocolType.Tcp);

            // 如果没有指定本地IP地址则从本地获取一个IP.
            if (addr == null)
            {
                // With no address given, the local host's addresses are resolved and the first
                // IPv4 one is used, because the listener was created for
                // AddressFamily.InterNetwork.
                IPHostEntry entry = Dns.GetHostEntry("");

                foreach (IPAddress address in entry.AddressList)
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        addr = address;
                        break;
                    }
                }
                if (addr == null)
                {
                    // Construction fails here when the host has no IPv4 address, before Bind is
                    // reached.
                    throw new Exception("Could not find a local interface");
                }
            }

            // 绑定IP端口Socket侦听.
            listener.Bind(new IPEndPoint(addr, port));
        }
        #endregion Constructors


        #region Properties
        // get: 返回当前服务器是否为监听状态.
        public Boolean Listening
        {
            get { return this.listening; }
        }
        // get: 返回服务器所使用的IP地址.
        public IPAddress LocalAddress
        {
            // These properties read the bound socket, so when the constructor was given port 0
            // they report the port the operating system assigned.
            get { return ((IPEndPoint)listener.LocalEndPoint).Address; }
        }
        // get: 返回服务器所使用的端口地址.
        public IPEndPoint LocalEndPoint
        {
            get { return (IPEndPoint)listener.LocalEndPoint; }
        }
        // get: 返回服务器所使用的端口号.
        public Int32 LocalPort
        {
            get { return ((IPEndPoint)listener.LocalEndPoint).Port; }
        }
        // 已连接客户端数量.
        public Int32 ConnectedClients
        {
            // The count is read without taking the lock.
            get { return connectedClients.Count; }
        }
        // 检查指定ID客户端是否存在.
        public Boolean IsClientLive(uint key)
        {
            return connectedClients.ContainsKey(key);
        }
        // 获取当前已连接客户端列表.
        public uint[] GetConnectedClientsIds()
        {
            uint[] clients;
            // The array is sized under the lock, so a client added meanwhile cannot make CopyTo throw.
            lock (connectedClients)
            {
                // The array is created inside the lock so its size matches the key set that CopyTo
                // copies.
                clients = new uint[connectedClients.Count];
                connectedClients.Keys.CopyTo(clients, 0);
            }
            return clients;
        }

        #endregion Properties

        #region Virtual Methods
        // 启动TCP侦听服务器.
        public virtual void Start()
        {
            // A second Start while already listening does nothing.
            if (listening)
                return;

            // 指定当前服务器为监听状态.
            listening = true;

            // The backlog allows 5000 pending connections. The listener is passed as the async
            // state so AcceptCallback can post the next accept on it; if either call fails, the
            // flag is cleared again and the exception is rethrown.
            try
            {
                // 开始监听侦听Socket, 等待客户连接.
                // 指定最多的等待客户数量.
                listener.Listen(5000);

                // 开始接受客户连接.
                acceptResult = listener.BeginAccept(new AsyncCallback(AcceptCallback), listener);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Start exception: " + e);
                listening = false;
                throw (e);
            }
        }
        // 终止服务器运行.
        public virtual void Stop()
        {
            // Stop on a server that is not listening does nothing; the flag is cleared first so
            // ReceiveCallback stops handling data.
            if (!listening)
                return;

            // 指定该服务器为不监听状态.
            listening = false;

            // The listener is closed before the clients, so a pending accept completes with an
            // error that AcceptCallback writes to the error stream.
            try
            {
                // 关闭服务器侦听Socket.
                listener.Close();

                Socket client = null;

                // 断开当前已连接客户对象.
                lock (connectedClients)
                {
                    // ClientDisconnectedEvent is raised for each client while the lock on
                    // connectedClients is still held, so other threads that need the lock wait
                    // until every client has been closed.
                    foreach (uint key in this.connectedClients.Keys)
                    {
                        client = connectedClients[key];

                        try
                        {
                            client.Shutdown(SocketShutdown.Both);
                            client.Disconnect(false);
                        }
                        catch (SocketException e)
                        {
                            // A peer that has already dropped the connection fails the shutdown; its
                            // socket is still closed and the other clients are still shut down.
                            Console.Error.WriteLine("Stop exception: " + e);
                        }
                        client.Close();

                        if (this.ClientDisconnectedEvent != null) { ClientDisconnectedEvent(this, key); }
                    }

                    // 清除客户列表.
                    connectedClients.Clear();
                    // Done under the same lock as the Clear, so an id search that waits for the
                    // lock starts again from 1.
                    nextClientId = 1;
                }

                // 触发垃圾回收.
                GC.Collect();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Stop exception: " + e);
                // Any other failure while shutting clients down leaves the server marked as
                // listening, so Stop can be called again.
                listening = true;
            }
        }

        // 向指定客户发送StreamMessage流格式数据.
        public virtual void Send(uint clientId, StreamMessage message)
        {
            // Queues the message and returns without waiting. SendCallback later finishes the send
            // and raises MessageSentEvent, and failures here only reach the error stream.
            try
            {
                // 检查客户端.
                if (!connectedClients.ContainsKey(clientId))
                {
                    // An unknown or already removed id is ignored without any error.
                    return;
                }

                // 获取客户端.
                Socket client = connectedClients[clientId];

                // 指定发送数据对象用于发送.
                // 这个发送数据对象包含了一个流数据消息
                // 及发送数据的长度.
                SendDataState state = new SendDataState(clientId, message);

                // 开始发送数据到已连接客户端.
                // 实现了通用异步通讯模型的编程方法,
                // 用此方法发送数据不会阻塞业务线程, 消息的发送工作由.Net线程池的单独线程处理.
                client.BeginSend(
                    message.BufferAsArray(),             // 提供一个byte数组作为发送的数据.
                    0,                                      // 指定从数据位置为0的地方开始发送.
                    (Int32)message.Total,           // 发送数据的长度.
                    SocketFlags.None,               // 指定在本次发送中通信方式不使用路由.
                    new AsyncCallback(SendCallback),// 传入客户定义的方法指针被.Net线程池调用.
                    state                           // 用于保持异步通讯状态的对象.
                    );
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Send Exception: " + e);
            }
        }

        // 向指定客户发送byte[]格式数据.
        public virtual void Send(uint clientId, byte[] data)
        {
            // Unlike the StreamMessage overload, this one sends synchronously on the caller's
            // thread and raises no MessageSentEvent; an unknown id is ignored.
            try
            {
                // 检查客户端.
                if (connectedClients.ContainsKey(clientId))
                {
                    // 获取客户端.
                    Socket client = connectedClients[clientId];

                    // 发送数据.
                    client.Send(data);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Send Exception: " + e);
            }
        }
        #endregion Virtual Methos

        #region Private Methods
        // 为客户连接设置Socket参数.
        // 这些参数与服务器数据通讯有关,
        // 用默认值时会出现通讯问题.
        void SetupSocket(Socket socket)
        {
            // Closing waits up to 5 seconds for unsent data, Nagle batching is off so small
            // messages go out at once, and both socket buffers are 8192 bytes.
            socket.LingerState = new LingerOption(true, 5);
            socket.NoDelay = true;
            socket.ReceiveBufferSize = 8192;
            socket.SendBufferSize = 8192;
            socket.UseOnlyOverlappedIO = false;
        }

        // 是否相同客户端.
        // 目前以远程IP地址及端口是否一致判断, 急待找到可靠识别方法.
        bool SameClient(Socket existingClient, Socket newClient)
        {
            // The sockets count as the same client only when neither the address family check nor
            // the remote endpoint check returns false.
            if (existingClient.AddressFamily != newClient.AddressFamily)
            {
                return false;
            }
            if (existingClient.RemoteEndPoint != newClient.RemoteEndPoint)
            {
                return false;
            }

            return true;
        }

        // 检查客户端是否存在并获取新的客户ID.
        uint GetNextClientId(Socket client)
        {
            // A socket that matches an existing client takes over that client's id after the old
            // socket is closed. Otherwise the search counts up from nextClientId past ids in use;
            // with keys {2, 3} and nextClientId 2, it returns 4 and leaves nextClientId at 5.
            uint retVal = nextClientId;
            lock (connectedClients)
            {
                foreach (uint id in connectedClients.Keys)
                {
                    if (SameClient(connectedClients[id], client))
                    {
                        connectedClients[id].Close();
                        return id;
                    }
                }

                while (connectedClients.ContainsKey(retVal))
                {
                    ++retVal;
                }
            }
            nextClientId = retVal + 1;
            return retVal;
        }
        #endregion Private Methods

        #region Async Communications Callback]
        // 接受客户连接回调函数.
        // 用于通讯模型的编程方法, 客户定义方法不会阻塞业务线程,
        // .Net线程池提供多线程来处理多个客户并发连接.
        protected virtual void AcceptCallback(IAsyncResult ar)
        {
            // The async state is the listening socket passed by Start or by the previous callback.
            Socket server = (Socket)ar.AsyncState;

            try
            {
                // 再次启动异步accept.
                // 开始接受客户连接.
                server.BeginAccept(new AsyncCallback(AcceptCallback), server);

                // 获取客户.
                Socket client = server.EndAccept(ar);

                // Returning here skips setup, registration and the receive loop for this
                // completion.
                if (client == null)
                {
                    return;
                }

                // 设置Socket
                SetupSocket(client);

                // Create an ID for this client.
                uint clientId = GetNextClientId(client);

                // 添加至当前已连接客户.
                lock (connectedClients)
                {
                    // The connection is logged inside the same lock as the Add.
                    connectedClients.Add(clientId, client);
                    tcpLog.Info(string.Format("TCP server accept connection from {0} and client ID as {1}.", client.ToString(), clientId.ToString()));
                }

                // ClientConnectedEvent is raised before the first receive is posted, so no
                // MessageReceivedEvent for this client can come before it.
                if (this.ClientConnectedEvent != null) { this.ClientConnectedEvent(this, clientId); }

                // 创建一个接收数据对象用于接收数据,
                // 此对象保持异步通讯模型的接收状态.
                ServerReceiveDataState receiveState = new ServerReceiveDataState(clientId);

                // 开始接收客户端消息.
                // 实现了通用异步通讯模型的编程方法,
                // 用此方法接收数据不会阻塞业务线程, 消息的接收工作由.Net线程池的单独线程处理.
                client.BeginReceive(
                    receiveState.Buffer,    // 提供一个byte数组用于接收数据.
                    0,                      // 指定从数据位置为0的地方开始接收.
                    ReceiveDataState.BufferSize, // 指定接收的最大长度.
                    SocketFlags.None,       // 指定在本次接收中通信方式不使用路由.
                    new AsyncCallback(ReceiveCallback), // 传入客户定义的方法指针被.Net线程池调用.
                    receiveState            // 用于保持异步通讯状态的对象.
                    );
            }
            catch (Exception e)
            {
                // Errors from EndAccept or socket setup are written to the error stream; the
                // accept posted first keeps the accept loop running.
                Console.Error.WriteLine("AcceptCallback exception: " + e);
            }
        }

        // 发送消息回调函数.
        // 用于异步通讯模型的编程方法, 客户定义的方法不会阻塞业务线程,
        // .Net线程池提供多线程来处理多个客户的并发通讯操作.
        protected virtual void SendCallback(IAsyncResult ar)
        {
            // The async state is the SendDataState made in Send, which carries the client id and
            // the message.
            try
            {
                // 获取SendDataState对象以获得客户和Byte[]消息.
                SendDataState rdState = (SendDataState)ar.AsyncState;

                // 检查客户端.
                if (!connectedClients.ContainsKey(rdState.ClientId))
                {
                    // When the client was removed before the send completed, only an error is
                    // logged and EndSend is not called.
                    tcpLog.Error(string.Format("Can not find client ID as {0}.", rdState.ClientId.ToString()));
                    return;
                }

                // 获取已连接客户列表.
                Socket client = connectedClients[rdState.ClientId];

                // 结束发送操作获取发送的数据长度.
                Int32 total = client.EndSend(ar);

                // MessageSentEvent is raised only when the byte count reported by EndSend equals
                // the message's Total; a shorter send raises nothing.
                if (total == rdState.Message.Total)
                {
                    if (this.MessageSentEvent != null) { this.MessageSentEvent(this, rdState.ClientId, rdState.Message); }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("SendCallback Exception: " + e);
            }
        }

        // 接收消息回调函数.
        // 用于异步通讯模型的编程方法(设置Socket: Socket.UseOnlyOverlappedIO = false)
        // 客户定义的方法不会阻塞业务线程, .Net线程池提供多线程来处理多个客户的并发通讯操作.
        // 当有明确的收发消息的格式时，可以根据消息格式来判断是否传输完成。
        // 否则如果收到的消息长度小于指定长度时会直接触发这个回调函数。
        protected virtual void ReceiveCallback(IAsyncResult ar)
        {
            // 判断服务器是否为侦听状态,
            // 在调用了server.Close()之后会出现Objected Disposed错误.
            // 此错误目前暂时忽略, 并没有后遗症.
            if (!listening)
                return;

            // 获取SeverReceiveDataState对象以获得消息缓存.
            ServerReceiveDataState state = (ServerReceiveDataState)ar.AsyncState;

            // 获取已连接客户列表.
            // Read under the lock that accept and disconnect write under; the entry is gone when
            // Stop cleared the list after the check above.
            Socket client;
            // A client that was removed between the listening check and this lookup ends this
            // receive loop without another receive.
            lock (connectedClients)
            {
                if (!this.connectedClients.TryGetValue(state.ClientId, out client))
                    return;
            }

            try
            {
                // 结束客户端消息接收操作获取接收的数据长度.
                Int32 total = client.EndReceive(ar);

                // A positive count means data arrived; a zero count is handled as a closed
                // connection in the else branch.
                if (total > 0)
                {
                    // Handle data in the buffer.
                    Int32 processed = 0;
                    // Append is always given the buffer from index 0 together with the count of
                    // bytes not yet used, and the returned count is added to processed. The loop
                    // runs until every received byte has been given to a message.
                    do
                    {
                        Int32 processedBytes = state.Message.Append(state.Buffer, total - processed);
                        processed += processedBytes;
                        // MessageReceivedEvent is raised once for each message that completes
                        // inside this chunk.
                        if (state.Message.Completed && this.MessageReceivedEvent != null) { this.MessageReceivedEvent(this, state.ClientId, state.Message); }

                        // Move the left data in the receive buffer into the next message.
                        if (total - processed > 0)
                        {
                            // Bytes left over after a completed message start a fresh
                            // StreamMessage, and the copy moves them to the front of the buffer
                            // where the next Append reads.
                            state.Message = new StreamMessage();
                            Array.Copy(state.Buffer, processedBytes, state.Buffer, 0, total - processed);
                        }

                    } while (processed < total);

                    // Start a new message.
                    if (state.Message.Completed)
                    {
                        // A completed message gets a fresh state for the next receive; an
                        // incomplete one keeps its state, so its StreamMessage goes on collecting
                        // bytes from later receives.
                        state = new ServerReceiveDataState(state.ClientId);
                    }

                    // 开始从客户接收消息.
                    // 实现了通用异步通讯模型的编程方法,
                    // 用此方法接收数据不会阻塞业务线程, 消息的接收工作由.Net线程池的单独线程处理.
                    client.BeginReceive(state.Buffer,       // 提供一个byte数组作为接收消息数据.
                                0,                          // 指定数据从开始位置为0的地方开始存入.
                                ReceiveDataState.BufferSize, // 指定接收的长度为数组的全长.
                                SocketFlags.None,           // 指定在本次接收中通讯方式不使用路由.
                                new AsyncCallback(ReceiveCallback),// 传入客户定义的方法指针被.Net线程池调用.
                                    state                   // 用于保持异步通讯状态的对象.
                                );
                }
                else
                {
                    // 已经断开连接.
                    // 从已连接客户列表中删除.
                    lock (connectedClients)
                    {
                        // The client is removed and its socket closed before
                        // ClientDisconnectedEvent is raised, so handlers no longer find it with
                        // IsClientLive.
                        connectedClients.Remove(state.ClientId);
                        tcpLog.Info(string.Format("Client ID {0} has been removed due to totalBytesReceived < 0.", state.ClientId.ToString()));
                    }
                    client.Close();

                    if (this.ClientDisconnectedEvent != null) { this.ClientDisconnectedEvent(this, state.ClientId); }
                }
            }
            catch (Exception e)
            {
                // Any failure in EndReceive, message assembly or posting the next receive is
                // treated like a disconnect: the client is removed, closed and reported.
                Console.Error.WriteLine("ReceiveCallback exception: " + e);

                // 已经断开连接.
                // 从已连接客户列表中删除.
                lock (connectedClients)
                {
                    connectedClients.Remove(state.ClientId);
                    tcpLog.Info(string.Format("Client ID {0} has been removed due to Exception {1}.", state.ClientId.ToString(), e.Message));
                }
                client.Close();

                if (this.ClientDisconnectedEvent != null) { this.ClientDisconnectedEvent(this, state.ClientId); }
            }
        }

        #endregion Asynic Communications Callback
    }
}
