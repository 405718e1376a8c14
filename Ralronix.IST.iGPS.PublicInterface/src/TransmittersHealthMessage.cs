using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using System.Collections.ObjectModel;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Sent by the server and contains the information of all transmitters
    /// </summary>
    public class TransmittersHealthMessage : ISerializableMessage
    {
        /// <summary>
        /// The unique message id.
        /// </summary>
        public const ushort TypeId = 11;


        /// <summary>
        /// Creates a new instance without transmitters information.
        /// </summary>
        public TransmittersHealthMessage()
        {
            // The list holds the interface type; Serialize writes every element in its
            // TransmitterHealthMessage form.
            transmitters = new List<ITransmitterHealth>();
        }

        /// <summary>
        /// Creates a new instance with the specified transmittersinformation.
        /// </summary>
        /// <param name="transmitters">The transmitters information</param>
        public TransmittersHealthMessage(IEnumerable<ITransmitterHealth> transmitters)
        {
            this.transmitters = new List<ITransmitterHealth>(transmitters);
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TransmittersHealthMessage.TypeId; }
        }

        public ReadOnlyCollection<ITransmitterHealth> Transmitters { get { return transmitters.AsReadOnly(); } }

        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            buffer.AddRange(ObjectSerializer.Serialize(transmitters.Count));
            foreach (ITransmitterHealth t in transmitters)
                buffer.AddRange(TransmitterHealthMessage.FromHealth(t).Serialize());

            return buffer.ToArray();
        }

        /// <summary>
        /// Adds to the existing list without clearing it first.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            int size = ObjectSerializer.DeserializeInt32(data, ref index);
            for (int i = 0; i < size; i++)
            {
                TransmitterHealthMessage t = new TransmitterHealthMessage();
                t.Deserialize(data, ref index);
                transmitters.Add(t);
            }
        }

        #endregion

        private List<ITransmitterHealth> transmitters;
    }
}
