/*
 * Carries one boolean result as a message with type id 1000, encoded and decoded by
 * ObjectSerializer.
 */
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class StartMetrologyServerMessage : ISerializableMessage, IStartMetrologyServer
    {
        #region Constructors

        public StartMetrologyServerMessage()
        {
            // The result starts true when built without an argument, until Deserialize replaces
            // it.
            _ret = true;
        }

        public StartMetrologyServerMessage(bool ret)
        {
            _ret = ret;
        }

        #endregion

        #region Members

        public const ushort TypeId = 1000;
        private bool _ret;

        public bool Ret
        {
            get { return _ret; }
        }

        public ushort Type
        {
            get { return TypeId; }
        }

        #endregion

        #region Public Methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            // Writes only the result, so the payload is a single encoded boolean.
            data.AddRange(ObjectSerializer.Serialize(_ret));
            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // Reads that one boolean back at index and moves index past it.
            _ret = ObjectSerializer.DeserializeBoolean(data, ref index);
        }

        #endregion
    }
}
