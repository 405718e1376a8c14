/*
 * Carries one boolean, alltransmitter, as a message with type id 202, written and read through
 * ObjectSerializer.
 */
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
	public class StartCollectingDataMessage : ISerializableMessage, IStartCollectingData
	{
		#region Constructors

		public StartCollectingDataMessage()
		{
			// Without an argument the flag starts false, unlike the result messages here, which
			// default to true.
			alltransmitter = false;
		}

        public StartCollectingDataMessage(bool alltransmitter)
		{
			this.alltransmitter = alltransmitter;
		}

        #endregion

        #region Members

        public const ushort TypeId = 202;
        private bool alltransmitter;

        #endregion

        #region ISerializableMessage Implementation

        public ushort Type
		{
			get { return TypeId; }
		}
		#endregion

		#region Methods
		#region IStartMetrologyMessage Implementation

		public byte[] Serialize()
		{
			List<byte> data = new List<byte>();

            // The flag is the only payload, so Deserialize reads back exactly one boolean.
            data.AddRange(ObjectSerializer.Serialize(alltransmitter));
			return data.ToArray();
		}

		public void Deserialize(byte[] data, ref int index)
		{
            // Overwrites the flag from the data at index and advances index past it.
            alltransmitter = ObjectSerializer.DeserializeBoolean(data, ref index);
		}

		#endregion
		#endregion
	}
}
