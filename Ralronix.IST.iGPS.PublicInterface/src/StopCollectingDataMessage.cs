/*
 * Message type 203 carrying one boolean flag, alltransmitter, which Serialize writes and
 * Deserialize reads as a single value.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class StopCollectingDataMessage : ISerializableMessage, IStopCollectingData
    {
        public const ushort TypeId = 203;
        private bool alltransmitter;

        /// <summary>
        /// The flag defaults to false when no value is given.
        /// </summary>
        public StopCollectingDataMessage()
        {
            alltransmitter = false;
        }

        public StopCollectingDataMessage(bool alltransmitter)
        {
            this.alltransmitter = alltransmitter;
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TypeId; }
        }

        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            // The payload is only this flag, and Deserialize reads back exactly this one value.
            buffer.AddRange(ObjectSerializer.Serialize(alltransmitter));


            return buffer.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            alltransmitter = ObjectSerializer.DeserializeBoolean(data, ref index);
        }

        #endregion
    }
}
