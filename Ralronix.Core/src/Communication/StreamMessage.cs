using System;

namespace Ralronix.Core.Communication
{
    /// <summary>
    /// One framed message of the TCP stream: a 6-byte header (uint Total, the whole length with the
    /// header, then ushort Type) followed by the body. Both numbers are little-endian
    /// (BitConverter), like the rest of the serialized data.
    /// </summary>
    public class StreamMessage
    {
        /// <summary>
        /// The header holds Total (4 bytes) and Type (2 bytes).
        /// </summary>
        public const int HeaderSize = 6;

        byte[] header;
        int headerReceived;
        byte[] buffer;
        int received;
        uint total;

        /// <summary>
        /// An empty message that Append fills from the received bytes.
        /// </summary>
        public StreamMessage()
        {
            header = new byte[HeaderSize];
            headerReceived = 0;
            buffer = null;
            received = 0;
            total = 0;
        }

        /// <summary>
        /// A complete message of the given type carrying the given body.
        /// </summary>
        public StreamMessage(ushort type, byte[] body)
        {
            total = (uint)(HeaderSize + body.Length);
            buffer = new byte[total];
            Array.Copy(BitConverter.GetBytes(total), 0, buffer, 0, 4);
            Array.Copy(BitConverter.GetBytes(type), 0, buffer, 4, 2);
            Array.Copy(body, 0, buffer, HeaderSize, body.Length);
            header = new byte[HeaderSize];
            Array.Copy(buffer, header, HeaderSize);
            headerReceived = HeaderSize;
            received = (int)total;
        }

        /// <summary>
        /// A complete message carrying the serialized form of the given message, under its Type.
        /// </summary>
        public StreamMessage(ISerializableMessage message)
            : this(message.Type, message.Serialize())
        {
        }

        /// <summary>
        /// The whole length of the message, header included; 0 until the header is received.
        /// </summary>
        public uint Total
        {
            get { return total; }
        }

        /// <summary>
        /// True once the header and every body byte are in.
        /// </summary>
        public bool Completed
        {
            get { return (buffer != null) && (received == total); }
        }

        /// <summary>
        /// The message type (a message TypeId or a request code); 0 until the header is received.
        /// </summary>
        public ushort Type
        {
            get { return (headerReceived == HeaderSize) ? BitConverter.ToUInt16(header, 4) : (ushort)0; }
        }

        /// <summary>
        /// A copy of the body bytes received so far.
        /// </summary>
        public byte[] Body
        {
            get
            {
                int length = System.Math.Max(0, received - HeaderSize);
                byte[] body = new byte[length];
                if (length > 0)
                {
                    Array.Copy(buffer, HeaderSize, body, 0, length);
                }
                return body;
            }
        }

        /// <summary>
        /// The whole message, header included, as it goes on the wire.
        /// </summary>
        public byte[] BufferAsArray()
        {
            return buffer;
        }

        /// <summary>
        /// Takes bytes from the start of data, up to count, until this message is complete.
        /// </summary>
        /// <returns>The number of bytes taken; the rest belong to the next message.</returns>
        public int Append(byte[] data, int count)
        {
            int used = 0;

            // The header comes first, possibly split over several reads.
            if (headerReceived < HeaderSize)
            {
                int part = System.Math.Min(HeaderSize - headerReceived, count);
                Array.Copy(data, 0, header, headerReceived, part);
                headerReceived += part;
                used += part;

                if (headerReceived < HeaderSize)
                {
                    return used;
                }

                total = BitConverter.ToUInt32(header, 0);
                buffer = new byte[total];
                Array.Copy(header, buffer, HeaderSize);
                received = HeaderSize;
            }

            int rest = System.Math.Min((int)total - received, count - used);
            Array.Copy(data, used, buffer, received, rest);
            received += rest;
            used += rest;

            return used;
        }
    }
}
