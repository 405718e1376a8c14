/*
 * Carries a list of per-detector transmitter-pair health entries as a message with type id 17, and
 * turns it into bytes and back. Serialize writes the entry count and then each entry's own bytes.
 * Deserialize reads the count and then decodes that many entries in the same order, moving the
 * shared index forward as it goes.
 */
using System;
using System.Collections.Generic;

using System.Collections.ObjectModel;
using Ralronix.Core.Communication;

using Ralronix.IST.iGPS.PublicInterface;


namespace Ralronix.IST.iGPS.PublicInterface
{
    public class DetectorsTransmittersHealthMessage : ISerializableMessage
    {
        #region Constructors

        public DetectorsTransmittersHealthMessage()
        {
            detectors = new List<ITransmitterPairsHealth>();    
        }

        public DetectorsTransmittersHealthMessage(IEnumerable<ITransmitterPairsHealth> detectors)
        {
            // Copies the given sequence, so later changes to the caller's collection don't reach
            // this message.
            this.detectors = new List<ITransmitterPairsHealth>(detectors);
        }

        #endregion
    
        #region Members

        public const ushort TypeId = 17;
        private List<ITransmitterPairsHealth> detectors;

        // ISerializableMessage members

        public ushort Type
        {
            get { return DetectorsTransmittersHealthMessage.TypeId; }
        }

        public ReadOnlyCollection<ITransmitterPairsHealth> Detectors
        {
            get { return detectors.AsReadOnly(); }
        }


        #endregion

        #region Methods

        // ISerializableMessage methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();

            data.AddRange(ObjectSerializer.Serialize(detectors.Count));

            // foreach casts each entry to TransmitterPairsHealthMessage, so the list must hold
            // only that class for serialization to succeed; any other ITransmitterPairsHealth
            // throws InvalidCastException.
            foreach (TransmitterPairsHealthMessage detector in this.detectors)
            {
                data.AddRange(detector.Serialize());
            }

            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            int detectorCount = ObjectSerializer.DeserializeInt32(data, ref index);

            // A count of zero or less reads no entries beyond the count itself.
            for (int i = 0; i < detectorCount; i++)
            {
                TransmitterPairsHealthMessage detector = new TransmitterPairsHealthMessage();
                detector.Deserialize(data, ref index);
                this.detectors.Add(detector);
            }
        }
        
        #endregion

    }

}
