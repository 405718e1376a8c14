/*
 * Message type 212 carrying a single boolean, Ret, which Serialize writes and Deserialize reads as
 * one value.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class DisableFrameMessage : ISerializableMessage, IDisableFrame
    {
        public const ushort TypeId = 212;

        /// <summary>
        /// Without an argument Ret starts as true, unlike the false defaults of the other
        /// single-flag messages.
        /// </summary>
        public DisableFrameMessage() { _ret = true; }

        public DisableFrameMessage(bool ret)
        {
            _ret = ret;
        }

        public bool Ret { get { return _ret; } }

        private bool _ret;

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TypeId; }
        }

        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            buffer.AddRange(ObjectSerializer.Serialize(_ret));

            return buffer.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // Reads the one flag and advances index past it.
            _ret = ObjectSerializer.DeserializeBoolean(data, ref index);
        }

        #endregion
    }
}
