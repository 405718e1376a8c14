using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Sent by the server for each detector and contains its information (e.g.: the id, name, transmitters error)
    /// </summary>
    public class DetectorHealthMessage : ISerializableMessage, IDetectorHealth
    {
        /// <summary>
        /// The message unique id
        /// </summary>
        public const ushort TypeId = 6;


        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public DetectorHealthMessage()
        {
            // The defaults give an empty name and no visible transmitters.
            this.name = string.Empty;
            this.transmittersError = new Dictionary<string, double>();
        }

        /// <summary>
        /// Creates a new instance with the specified information.
        /// </summary>
        /// <param name="name">The detector name</param>
        /// <param name="transmittersError">The error for all visible transmitters</param>
        public DetectorHealthMessage(string name, IDictionary<string, double> transmittersError)
        {
            this.name = name;
            // Copies the dictionary. Keys must be unique, and a null map throws.
            this.transmittersError = new Dictionary<string, double>(transmittersError);
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return DetectorHealthMessage.TypeId; }
        }

        public string Name { get { return name; } }

        /// <summary>
        /// Obtains the count of visible transmitters for this detector.
        /// </summary>
        public Int32 TransmittersCount { get { return transmittersError.Count; } }

        /// <summary>
        /// Obtains a copy of the name of all visible transmitters.
        /// </summary>
        public String[] VisibleTransmitters
        {
            get
            {
                // An empty map returns a new empty array rather than null.
                if (transmittersError.Count == 0)
                    return new string[] { };
                else
                {
                    string[] names = new string[transmittersError.Count];
                    transmittersError.Keys.CopyTo(names, 0);
                    return names;
                }
            }
        }

        /// <summary>
        /// Obtains the error for the specified transmitter.
        /// </summary>
        /// <param name="transmitterName">The transmitter name.</param>
        /// <returns>The error for the transmitter specified.</returns>
        public double GetTransmitterError(string transmitterName)
        {
            // An unknown transmitter returns NaN instead of throwing. A null name still throws
            // from ContainsKey.
            return transmittersError.ContainsKey(transmitterName) ? transmittersError[transmitterName] : double.NaN;
        }

        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            buffer.AddRange(ObjectSerializer.Serialize(name));
            buffer.AddRange(ObjectSerializer.Serialize(transmittersError.Count));

            // Writes each transmitter name followed by its error. The order follows the
            // dictionary's enumeration order.
            foreach (string tname in transmittersError.Keys)
            {
                buffer.AddRange(ObjectSerializer.Serialize(tname));
                buffer.AddRange(ObjectSerializer.Serialize(transmittersError[tname]));
            }

            return buffer.ToArray();
        }

        /// <summary>
        /// Clears first so a reused instance holds only the received pairs. A duplicate name on the
        /// wire makes Add throw.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            transmittersError.Clear();
            name = ObjectSerializer.DeserializeString(data, ref index);
            int transCount = ObjectSerializer.DeserializeInt32(data, ref index);
            for (int i = 0; i < transCount; i++)
            {
                string tname = ObjectSerializer.DeserializeString(data, ref index);
                double error = ObjectSerializer.DeserializeDouble(data, ref index);
                transmittersError.Add(tname, error);
            }
        }

        #endregion

        private string name;
        private Dictionary<string, Double> transmittersError;
    }
}
