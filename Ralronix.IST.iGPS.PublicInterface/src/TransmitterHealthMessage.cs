using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Sent by the server for each transmitter and contains its information (e.g.: the name, position, error,
    /// visible monuments and the detectors that see it)
    /// </summary>
    public class TransmitterHealthMessage : ISerializableMessage, ITransmitterHealth
    {
        /// <summary>
        /// The message unique id
        /// </summary>
        public const ushort TypeId = 8;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public TransmitterHealthMessage()
        {
            this.name = string.Empty;
            this.position = new Position3D();
            this.error = 0.0;
            this.visibleMonuments = new List<string>();
            this.detectors = new List<DetectorHealthMessage>();
        }

        /// <summary>
        /// Creates a new instance with the specified information.
        /// </summary>
        /// <param name="name">The name of the transmitter.</param>
        /// <param name="position">The position of the transmitter.</param>
        /// <param name="error">The RMS bundle error of the transmitter.</param>
        /// <param name="visibleMonuments">The names of the monuments the transmitter sees.</param>
        /// <param name="detectors">The health of the detectors that see the transmitter.</param>
        public TransmitterHealthMessage(string name, Position3D position, double error, IEnumerable<string> visibleMonuments, IEnumerable<DetectorHealthMessage> detectors)
        {
            this.name = name;
            this.position = position;
            this.error = error;
            this.visibleMonuments = new List<string>(visibleMonuments);
            this.detectors = new List<DetectorHealthMessage>(detectors);
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TransmitterHealthMessage.TypeId; }
        }

        public string Name
        {
            get { return name; }
        }

        public Position3D Position
        {
            get { return position; }
        }

        public Double Error
        {
            get { return error; }
        }

        public ReadOnlyCollection<string> VisibleMonuments
        {
            get { return visibleMonuments.AsReadOnly(); }
        }

        public ReadOnlyCollection<IDetectorHealth> Detectors
        {
            get { return detectors.ConvertAll<IDetectorHealth>(delegate(DetectorHealthMessage msg) { return msg; }).AsReadOnly(); }
        }

        /// <summary>
        /// The message form of a transmitter's health: the instance itself when it is a message,
        /// else a message copied from its members, so that any implementation can be serialized.
        /// </summary>
        internal static TransmitterHealthMessage FromHealth(ITransmitterHealth health)
        {
            if (health is TransmitterHealthMessage)
                return (TransmitterHealthMessage)health;

            List<DetectorHealthMessage> detectors = new List<DetectorHealthMessage>();
            foreach (IDetectorHealth d in health.Detectors)
            {
                Dictionary<string, double> errors = new Dictionary<string, double>();
                foreach (string tname in d.VisibleTransmitters)
                    errors.Add(tname, d.GetTransmitterError(tname));
                detectors.Add(new DetectorHealthMessage(d.Name, errors));
            }
            return new TransmitterHealthMessage(health.Name, health.Position, health.Error, health.VisibleMonuments, detectors);
        }

        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            buffer.AddRange(ObjectSerializer.Serialize(name));
            buffer.AddRange(ObjectSerializer.Serialize(position));
            buffer.AddRange(ObjectSerializer.Serialize(error));

            buffer.AddRange(ObjectSerializer.Serialize(visibleMonuments.Count));
            foreach (string monument in visibleMonuments)
            {
                buffer.AddRange(ObjectSerializer.Serialize(monument));
            }

            buffer.AddRange(ObjectSerializer.Serialize(detectors.Count));
            foreach (DetectorHealthMessage d in detectors)
            {
                buffer.AddRange(d.Serialize());
            }

            return buffer.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            name = ObjectSerializer.DeserializeString(data, ref index);
            position = ObjectSerializer.DeserializePosition3D(data, ref index);
            error = ObjectSerializer.DeserializeDouble(data, ref index);

            int monumentCount = ObjectSerializer.DeserializeInt32(data, ref index);
            for (int i = 0; i < monumentCount; i++)
            {
                visibleMonuments.Add(ObjectSerializer.DeserializeString(data, ref index));
            }

            int detectorCount = ObjectSerializer.DeserializeInt32(data, ref index);
            for (int i = 0; i < detectorCount; i++)
            {
                DetectorHealthMessage dh = new DetectorHealthMessage();
                dh.Deserialize(data, ref index);
                detectors.Add(dh);
            }
        }

        #endregion

        private string name;
        private Position3D position;
        private double error;
        private List<string> visibleMonuments;
        private List<DetectorHealthMessage> detectors;
    }
}
