/*
 * Carries a list of transmitter-pair health groups as a message with type id 18, exposed through
 * the Detectors property. Serialize writes the group count and then each group's bytes.
 * Deserialize reads the count and decodes that many groups, in order, from the shared index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Ralronix.Core.Communication;


namespace Ralronix.IST.iGPS.PublicInterface
{
    public class MonumentsTransmittersHealthMessage : ISerializableMessage
    {
        #region Constructors

        public MonumentsTransmittersHealthMessage()
        {
            transmitters = new List<ITransmitterPairsHealth>();    
        }

        public MonumentsTransmittersHealthMessage(IEnumerable<ITransmitterPairsHealth> detectors)
        {
            // Copies the sequence passed as detectors into the transmitters list, so later changes
            // by the caller don't reach this message.
            transmitters = new List<ITransmitterPairsHealth>(detectors);
        }

        #endregion
    
        #region Members
        
        public const ushort TypeId = 18;
        private List<ITransmitterPairsHealth> transmitters;

        // ISerializableMessage members

        public ushort Type
        {
            get { return MonumentsTransmittersHealthMessage.TypeId; }
        }

        public ReadOnlyCollection<ITransmitterPairsHealth> Detectors
        {
            get { return transmitters.AsReadOnly(); }
        }


        #endregion

        #region Methods

        // ISerializableMessage methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();

            data.AddRange(ObjectSerializer.Serialize(transmitters.Count));

            // foreach casts each group to TransmitterPairsHealthMessage, so only that class can be
            // serialized here.
            foreach (TransmitterPairsHealthMessage transmitter in this.transmitters)
            {
                data.AddRange(transmitter.Serialize());
            }

            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            int transmitterCount = ObjectSerializer.DeserializeInt32(data, ref index);

            // A count of zero reads nothing beyond the count itself.
            for (int i = 0; i < transmitterCount; i++)
            {
                TransmitterPairsHealthMessage transmitter = new TransmitterPairsHealthMessage();
                transmitter.Deserialize(data, ref index);
                this.transmitters.Add(transmitter);
            }
        }
        
        #endregion
    }

}
