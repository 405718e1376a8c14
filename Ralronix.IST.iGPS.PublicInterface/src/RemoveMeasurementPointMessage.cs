/*
 * Carries one boolean result as a message with type id 205, written and read through
 * ObjectSerializer.
 */
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
	public class RemoveMeasurementPointMessage : ISerializableMessage, IRemoveMeasurementPoint
	{
		#region Constructors

		public RemoveMeasurementPointMessage()
		{
			// Built without an argument, the result defaults to true until Deserialize overwrites
			// it.
			_ret = true;
		}

		public RemoveMeasurementPointMessage(bool ret)
		{
			_ret = ret;
		}

        #endregion

        #region Members

        public const ushort TypeId = 205;
        private bool _ret;

        public bool Ret
        {
            get { return _ret; }
        }

        public ushort Type
        {
            get { return RemoveMeasurementPointMessage.TypeId; }
        }

        #endregion

        #region Public Methods

        public byte[] Serialize()
		{
			List<byte> data = new List<byte>();
            // The boolean is the whole payload; no other field is written.
            data.AddRange(ObjectSerializer.Serialize(_ret));
			return data.ToArray();
		}

		public void Deserialize(byte[] data, ref int index)
		{
            // Reads the single boolean that Serialize wrote, advancing index past it.
            _ret = ObjectSerializer.DeserializeBoolean(data, ref index);
		}

		#endregion
	}
}
