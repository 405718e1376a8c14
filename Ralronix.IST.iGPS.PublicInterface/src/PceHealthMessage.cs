using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralronix.Core.Communication;
using Ralronix.MetrologyData;
using Ralronix.MetrologyData.StatusData;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Sent by the server for each PCE and contains its information (e.g.: the name, status, agent id,
    /// indexes and the health of its detectors)
    /// </summary>
    public class PceHealthMessage : ISerializableMessage, IPceHealth
    {
        /// <summary>
        /// The message unique id
        /// </summary>
        public const ushort TypeId = 14;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public PceHealthMessage()
        {
            this.name = string.Empty;
            this.detectors = new List<DetectorHealthMessage>();
        }

        /// <summary>
        /// Creates a new instance with the specified information.
        /// </summary>
        /// <param name="name">The name of the PCE.</param>
        /// <param name="status">The status of the PCE.</param>
        /// <param name="agentID">The agent id of the PCE.</param>
        /// <param name="pceType">The type of the PCE.</param>
        /// <param name="detectorMuxIndex">The detector multiplexer index.</param>
        /// <param name="pceActiveIndex">The active index of the PCE.</param>
        /// <param name="detectors">The health of the detectors the PCE holds.</param>
        public PceHealthMessage(string name, PCEStatus status, int agentID, PCEType pceType, int detectorMuxIndex, int pceActiveIndex, IEnumerable<DetectorHealthMessage> detectors)
        {
            this.name = name;
            this.status = status;
            this.agentID = agentID;
            this.pceType = pceType;
            this.detectorMuxIndex = detectorMuxIndex;
            this.pceActiveIndex = pceActiveIndex;
            this.detectors = new List<DetectorHealthMessage>(detectors);
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return PceHealthMessage.TypeId; }
        }

        public string Name { get { return name; } }

        public PCEStatus Status { get { return status; } }

        public int AgentID { get { return agentID; } }

        public PCEType PCEType { get { return pceType; } }

        public int DetectorMuxIndex { get { return detectorMuxIndex; } }

        public int PceActiveIndex { get { return pceActiveIndex; } }

        public ReadOnlyCollection<IDetectorHealth> Detectors
        {
            get { return detectors.ConvertAll<IDetectorHealth>(delegate(DetectorHealthMessage msg) { return msg; }).AsReadOnly(); }
        }

        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            buffer.AddRange(ObjectSerializer.Serialize(name));
            buffer.AddRange(ObjectSerializer.Serialize((int)status));
            buffer.AddRange(ObjectSerializer.Serialize(agentID));
            buffer.AddRange(ObjectSerializer.Serialize((int)pceType));
            buffer.AddRange(ObjectSerializer.Serialize(detectorMuxIndex));
            buffer.AddRange(ObjectSerializer.Serialize(pceActiveIndex));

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
            status = (PCEStatus)ObjectSerializer.DeserializeInt32(data, ref index);
            agentID = ObjectSerializer.DeserializeInt32(data, ref index);
            pceType = (PCEType)ObjectSerializer.DeserializeInt32(data, ref index);
            detectorMuxIndex = ObjectSerializer.DeserializeInt32(data, ref index);
            pceActiveIndex = ObjectSerializer.DeserializeInt32(data, ref index);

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
        private PCEStatus status;
        private int agentID;
        private PCEType pceType;
        private int detectorMuxIndex;
        private int pceActiveIndex;
        private List<DetectorHealthMessage> detectors;
    }
}
