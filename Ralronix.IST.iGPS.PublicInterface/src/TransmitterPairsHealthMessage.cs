/*
 * Serialize writes the name, the pair count, then each pair's own bytes; Deserialize reads them
 * back in that order from one shared index, so each pair record must use up exactly its own bytes
 * for the next field to line up. Transmitters returns a fresh read-only list typed to the
 * interface, so callers cannot change the stored list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// A named detector or monument with the health of each of its transmitter pairs, sent as the name,
    /// an Int32 count and that many pair records.
    /// </summary>
    public class TransmitterPairsHealthMessage : ISerializableMessage, ITransmitterPairsHealth
    {
        /// <summary>
        /// Returned by Type for every instance, whatever its contents.
        /// </summary>
        public const ushort TypeId = 16;

        /// <summary>
        /// Starts empty so that Deserialize has a name to overwrite and a list to append to.
        /// </summary>
        public TransmitterPairsHealthMessage()
        {
            name = string.Empty;
            transmitters = new List<TransmitterPairHealthMessage>();
        }

        public TransmitterPairsHealthMessage(string name, IEnumerable<TransmitterPairHealthMessage> transmitters)
        {
            this.name = name;
            // The sequence is copied into a new list, so later changes to the caller's collection
            // do not reach this message.
            this.transmitters = new List<TransmitterPairHealthMessage>(transmitters);
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TransmitterPairsHealthMessage.TypeId; }
        }

        public string Name
        {
            get { return name; }
        }

        public ReadOnlyCollection<ITransmitterPairHealth> Transmitters
        {
            get { return transmitters.ConvertAll<ITransmitterPairHealth>(delegate(TransmitterPairHealthMessage msg) { return msg; }).AsReadOnly(); }
        }

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            data.AddRange(ObjectSerializer.Serialize(name));
            data.AddRange(ObjectSerializer.Serialize(transmitters.Count));
            foreach (TransmitterPairHealthMessage transmitter in transmitters)
            {
                data.AddRange(transmitter.Serialize());
            }
            return data.ToArray();
        }

        /// <summary>
        /// The name is overwritten but pairs are appended, so a second Deserialize into the same
        /// instance keeps the earlier pairs and adds the new ones.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            name = ObjectSerializer.DeserializeString(data, ref index);
            int count = ObjectSerializer.DeserializeInt32(data, ref index);
            for (int i = 0; i < count; i++)
            {
                TransmitterPairHealthMessage transmitter = new TransmitterPairHealthMessage();
                transmitter.Deserialize(data, ref index);
                transmitters.Add(transmitter);
            }
        }

        #endregion

        private string name;
        private List<TransmitterPairHealthMessage> transmitters;
    }
}
