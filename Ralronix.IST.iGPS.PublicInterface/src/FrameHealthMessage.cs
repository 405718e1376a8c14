/*
 * Holds one frame's health as a message with type id 7: its name, a stable status, and a map from
 * detector name to detector health. Serialize writes the name, the detector count and then each
 * detector's bytes. Deserialize reads them back in that order, replaces the map's contents, and
 * keys each detector by the name it decodes.
 */
using System;
using System.Collections.Generic;
using Ralronix.MetrologyData.StatusData;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using Ralronix.MetrologyData;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class FrameHealthMessage : ISerializableMessage, IFrameHealth
    {
        #region ISerializableMessage Implementation

        public const ushort TypeId = 7;

        public ushort Type
        {
            get { return TypeId; }
        }
        #endregion

        #region Constructors
        public FrameHealthMessage()
        {
            name = String.Empty;
            detectors = new Dictionary<string, IDetectorHealth>();
            statusFrame = FrameStableStatus.NotSet;
        }

        public FrameHealthMessage(string name, IDictionary<string, IDetectorHealth> detectors, FrameStableStatus status)
        {
            this.name = name;
            // Copies the given map, so later changes to the caller's dictionary don't affect this
            // message.
            this.detectors = new Dictionary<string, IDetectorHealth>(detectors);
            this.statusFrame = status;
        }
        #endregion

        #region IFrameHealth Implementation

        FrameStableStatus statusFrame;
        System.Collections.Generic.Dictionary<string, IDetectorHealth> detectors;
        string name;

        public FrameStableStatus Status
        {
            get { return statusFrame; }
        }
        public string Name
        {
            get { return name; }
        }

        public int DetectorsCount
        {
            get { return detectors.Count; }
        }

        public string[] Detectors
        {
            get
            {
                // Each call returns a fresh array that callers may change without touching the
                // map; keys come out in the dictionary's enumeration order.
                if (detectors.Count == 0) return new string[] { };
                var arry = new string[detectors.Count];
                detectors.Keys.CopyTo(arry, 0);
                return arry;
            }
        }

        public IDetectorHealth GetDetectorHealth(string detectorName)
        {
            // Unknown names give null rather than throwing; a null name makes ContainsKey throw
            // ArgumentNullException.
            if (detectors.ContainsKey(detectorName)) return detectors[detectorName];
            return null;
        }
        #endregion

        #region Public Methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            data.AddRange(ObjectSerializer.Serialize(name));
            
            data.AddRange(ObjectSerializer.Serialize(detectors.Count));
            
            
            // foreach casts each value to DetectorHealthMessage, so only that class can be written
            // here.
            foreach (DetectorHealthMessage detector in this.detectors.Values)
            {
                data.AddRange(detector.Serialize());
            }
            
            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            this.name = ObjectSerializer.DeserializeString(data, ref index);            
            int detectorCount = ObjectSerializer.DeserializeInt32(data, ref index);
            // Cleared even with a count of zero, so the detectors match the data read.
            detectors.Clear();
            for (int i = 0; i < detectorCount; i++)
            {
                DetectorHealthMessage detector = new DetectorHealthMessage();
                detector.Deserialize(data, ref index);
                // Dictionary.Add throws ArgumentException if two decoded detectors share a name.
                this.detectors.Add(detector.Name, detector);
            }
        }

        #endregion
    }
}
