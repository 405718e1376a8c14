/*
 * Holds per-operation state for socket sends and receives: SendDataState ties a client id to the
 * message being sent, ReceiveDataState gives each read its own buffer, message and socket, and
 * ServerReceiveDataState adds the client id on the server side.
 */
using System;
using System.Net.Sockets;

namespace Ralronix.Core.Communication
{
    public class SendDataState
    {
        uint clientId;
        StreamMessage message;

        public SendDataState(uint clientId, StreamMessage message)
        {
            this.clientId = clientId;
            this.message = message;
        }       

        public uint ClientId
        {
            get { return clientId; }
        }

        public StreamMessage Message
        {
            get { return message; }
        }
    }

    public class ReceiveDataState
    {
        /// <summary>
        /// Each ReceiveDataState allocates its own buffer of this many bytes in its constructor.
        /// </summary>
        public const int BufferSize = 8192;
        byte[] buffer;
        StreamMessage message;
        Socket socket;

        public ReceiveDataState()
        {
            buffer = new byte[BufferSize];
            message = new StreamMessage();
        }

        public StreamMessage Message
        {
            get { return message; }
            // The setter lets the owner swap in another StreamMessage in place of the one the
            // constructor created.
            set { message = value; }
        }

        public byte[] Buffer
        {
            get { return buffer; }
        }

        /// <summary>
        /// The socket the read was started on (TcpConnection's side).
        /// </summary>
        public Socket Socket
        {
            get { return socket; }
            set { socket = value; }
        }
    }

    public class ServerReceiveDataState : ReceiveDataState
    {
        uint clientId;
               
        public ServerReceiveDataState(uint clientId):base()
        {
            this.clientId = clientId;
        }

        public uint ClientId
        {
            get { return clientId; }
        }           
    }
}
