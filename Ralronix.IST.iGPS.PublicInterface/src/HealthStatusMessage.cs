/*
 * Carries three health flags as a message with type id 4, encoding each flag as one byte with
 * BitConverter instead of ObjectSerializer. Serialize writes the flags in the order iGpsHealth,
 * transmittersHealth, monumentsHealth. Deserialize reads them in that order and moves index
 * forward one byte per flag, so the whole payload is three bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class HealthStatusMessage : ISerializableMessage
    {
        #region Constructors

        public HealthStatusMessage()
        {
            this.iGpsHealth = false;
            this.transmittersHealth = false;
            this.monumentsHealth = false;
        }

        #endregion

        #region Members

        public const ushort TypeId = 4;
        private bool iGpsHealth;
        private bool transmittersHealth;
        private bool monumentsHealth;

        public ushort Type
        {
            get { return HealthStatusMessage.TypeId; }
        }

        public HealthStatusMessage(bool iGpsHealth, bool transmittersHealth, bool monumentsHealth)
        {
            this.iGpsHealth = iGpsHealth;
            this.transmittersHealth = transmittersHealth;
            this.monumentsHealth = monumentsHealth;
        }

        public bool IGpsHealth
        {
            get { return iGpsHealth; }
        }

        public bool TransmittersHealth
        {
            get { return transmittersHealth; }
        }

        public bool MonumentsHealth
        {
            get { return monumentsHealth; }
        }

        #endregion

        #region Public Methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            // BitConverter.GetBytes(bool) gives one byte, 1 for true and 0 for false.
            data.AddRange(BitConverter.GetBytes(iGpsHealth));
            data.AddRange(BitConverter.GetBytes(transmittersHealth));
            data.AddRange(BitConverter.GetBytes(monumentsHealth));
            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // ToBoolean treats any nonzero byte as true, and throws ArgumentOutOfRangeException if
            // index is past the last byte.
            this.iGpsHealth = BitConverter.ToBoolean(data, index);
            // sizeof(bool) is 1, so reading from index 10 leaves index at 11, 12 and then 13.
            index += sizeof(bool);
            this.transmittersHealth = BitConverter.ToBoolean(data, index);
            index += sizeof(bool);
            this.monumentsHealth = BitConverter.ToBoolean(data, index);
            index += sizeof(bool);
        }

        #endregion

    }
}
