using System;
using System.Collections.Generic;
using System.Text;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Sent by the server to indicate the good/poor status of one frame in real time.
    /// </summary>
    public class FrameHealthStatusMessage : ISerializableMessage
    {
        /// <summary>
        /// The message unique id
        /// </summary>
        public const ushort TypeId = 5;


        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public FrameHealthStatusMessage()
        {
        }

        /// <summary>
        /// Creates a new instance with the specified information.
        /// </summary>
        /// <param name="frameName">The frame name.</param>
        /// <param name="healthStatus">The frame health status.</param>
        public FrameHealthStatusMessage(string frameName, bool healthStatus)
        {
            this.frameName = frameName;
            this.healthStatus = healthStatus;
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return FrameHealthStatusMessage.TypeId; }
        }

        public string FrameName
        {
            get { return frameName; }
        }

        public bool HealthStatus
        {
            get { return healthStatus; }
        }

        /// <summary>
        /// Layout: one BitConverter byte for the flag, then the name in UTF-16 with no length. An
        /// empty name yields 1 byte; "AB" yields 5. A null name makes GetBytes throw.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            buffer.AddRange(BitConverter.GetBytes(healthStatus));
            buffer.AddRange(Encoding.Unicode.GetBytes(frameName));
            return buffer.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // Reads the flag byte at index, then takes everything to the end of the array as the
            // name, leaving index at data.Length.
            healthStatus = BitConverter.ToBoolean(data, index);
            index += 1; //sizeof(bool) == 1;

            frameName = Encoding.Unicode.GetString(data, index, data.Length - index);
            index += data.Length - index;
        }

        #endregion

        private string frameName;
        private bool healthStatus;
    }
}
