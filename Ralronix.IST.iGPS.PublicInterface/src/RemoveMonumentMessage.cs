/*
 * Carries one boolean result as a message with type id 210, encoded by ObjectSerializer.
 */
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
	public class RemoveMonumentMessage : ISerializableMessage, IRemoveMonument
	{
		#region Constructors

		public RemoveMonumentMessage()
		{
			// Defaults to true when constructed without an argument; Deserialize replaces it.
			_ret = true;
		}

		public RemoveMonumentMessage(bool ret)
		{
			_ret = ret;
		}

        #endregion

        #region Members

        public const ushort TypeId = 210;
        private bool _ret;

        public bool Ret
        {
            get { return _ret; }
        }

        public ushort Type
        {
            // Returns TypeId, 210, the same value for every instance.
            get { return TypeId; }
        }

        #endregion

        #region Public Methods

        public byte[] Serialize()
		{
			List<byte> data = new List<byte>();
            // The payload is only this boolean, so Deserialize reads one value.
            data.AddRange(ObjectSerializer.Serialize(_ret));
			return data.ToArray();
		}

		public void Deserialize(byte[] data, ref int index)
		{
            _ret = ObjectSerializer.DeserializeBoolean(data, ref index);
		}

		#endregion
	}
}
