/*
 * Holds one reference's bundle-adjustment state and its per-detector ray data, and converts both
 * to a flat byte stream and back through ObjectSerializer. BundlingReferenceData writes its scalar
 * fields, then position and rotation, then a detector count and each BundingDetectorData. Each
 * detector writes its name, a ray count and each ray record. Every Deserialize reads the same
 * order with one index passed by ref, so each nested reader starts where the previous one stopped
 * and the caller's index ends just past the reference. The readers clear their list or dictionary
 * before refilling it.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    /// <summary>
    /// Ray data for one detector, keyed by transmitter name.
    /// </summary>
    [Serializable()]
    public class BundingDetectorData
    {
        private String _detectorName;
        /// <summary>
        /// The key is expected to equal the value's TransmitterName, because Deserialize rebuilds
        /// every key from that property.
        /// </summary>
        private Dictionary<String, BundlingRayData> _transmitterRayData;

        /// <summary>
        /// Empty name and dictionary, ready for Deserialize to fill;
        /// BundlingReferenceData.Deserialize builds detectors this way.
        /// </summary>
        public BundingDetectorData()
        {
            this._detectorName = String.Empty;
             this._transmitterRayData = new  Dictionary<String, BundlingRayData>();
        }

        public BundingDetectorData(String detectorName)
        {
            this._detectorName = detectorName;
            this._transmitterRayData = new Dictionary<String, BundlingRayData>();
        }

        public String DetectorName
        {
            get { return _detectorName; }
        }

        /// <summary>
        /// This is the live dictionary, so callers add rays here directly, and these are exactly
        /// what Serialize writes.
        /// </summary>
        public Dictionary<String, BundlingRayData> TransmitterRayData
        {
            get { return this._transmitterRayData; }
        }

        /// <summary>
        /// Layout: the detector name, the entry count as a 32-bit int, then each BundlingRayData's
        /// own bytes in the dictionary's enumeration order.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> result = new List<byte>();

            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._detectorName));
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._transmitterRayData.Count));
            // Only the values are written; the reader rebuilds each key from the value's
            // TransmitterName.
            foreach (KeyValuePair<String, BundlingRayData> entry in this._transmitterRayData)
            {
                result.AddRange(entry.Value.Serialize());
            }

            return result.ToArray();
        }

        /// <summary>
        /// Reads in the Serialize order and advances index past this detector. The count decides
        /// how many ray records are consumed, so the count must match the records that follow for
        /// later fields to line up.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            this._detectorName = Core.Communication.ObjectSerializer.DeserializeString(data, ref index);
            int count = Core.Communication.ObjectSerializer.DeserializeInt32(data, ref index);
            // Cleared even with a count of zero, so the entries match the data read.
            this._transmitterRayData.Clear();
            // A zero or negative count reads no records and leaves the dictionary empty.
            if (count > 0)
            {
                for (int idx = 0; idx < count; idx++)
                {
                    BundlingRayData tranData = new BundlingRayData();
                    tranData.Deserialize(data, ref index);
                    // Add throws if two entries decode to the same TransmitterName, so the keys
                    // must match each value's TransmitterName when serializing.
                    this._transmitterRayData.Add(tranData.TransmitterName, tranData);
                }
            }

        }
        
    }


    /// <summary>
    /// Bundle-adjustment result for one reference: motion flag, calibration, pose, scale and
    /// per-detector ray data.
    /// </summary>
    public class BundlingReferenceData
    {
        private Boolean _moving;
        private int _index;
        /// <summary>
        /// A 64-bit value whose units this class does not fix.
        /// </summary>
        private long _updateTime;
        private Boolean _calibrated;
        private double _calibrationError;

        /// <summary>
        /// These are owned Coord3D objects that Deserialize overwrites in place. A Position or
        /// Rotation setter swaps in the caller's object, which Serialize and Deserialize then use.
        /// </summary>
        private Coord3D _position;
        private Coord3D _rotation;
        private double _scale;

        private int _measurementID;

        /// <summary>
        /// Kept in stream order, because Serialize writes the detectors in list order.
        /// </summary>
        private List<BundingDetectorData> _detectorData;

        public BundlingReferenceData()
        {
            // A new reference starts as moving and not calibrated; scale and measurement ID are
            // left at zero.
            _moving = true;
            _index = 0;
            _updateTime = 0;

            _calibrated = false;
            _calibrationError = 0;

            // Created non-null so Deserialize can fill them in place without a prior set.
            _position = new Coord3D();
            _rotation = new Coord3D();

            _detectorData = new List<BundingDetectorData>();
        }

        public Boolean Moving
        {
            get
            {
                return _moving;
            }
            set
            {
                _moving = value;
            }
        }

        public int ReferenceIdex
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        public long UpdateTime
        {
            get
            {
                return _updateTime;
            }
            set
            {
                _updateTime = value;
            }
        }

        public Boolean Calibrated
        {
            get
            {
                return _calibrated;
            }
            set
            {
                _calibrated = value;
            }
        }

        public double CalibrationError
        {
            get
            {
                return _calibrationError;
            }
            set
            {
                _calibrationError = value;
            }
        }

        /// <summary>
        /// The setter keeps the caller's object rather than a copy, and a null here makes Serialize
        /// and Deserialize throw on the member call.
        /// </summary>
        public Coord3D Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        public Coord3D Rotation
        {
            get
            {
                return _rotation;
            }
            set
            {
                _rotation = value;
            }
        }

        public double Scale 
        {
            get { return _scale; }
            set { _scale = value; }
        }

        public int MeasurementID 
        {
            get { return _measurementID; }
            set { _measurementID = value; }
        }

        /// <summary>
        /// This is the live list with no setter, so callers change the detectors through this
        /// reference.
        /// </summary>
        public List<BundingDetectorData> BundleDetectorData
        {
            get
            {
                return _detectorData;
            }
        }

        /// <summary>
        /// The field order here must match Deserialize exactly, since nothing in the stream marks
        /// which field is which.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> result = new List<byte>();

            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._moving));
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._index));
            // Written as a 64-bit value, so the reader must use DeserializeInt64 here and not
            // Int32.
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._updateTime));
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._calibrated));
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._calibrationError));
            // Position and rotation use Coord3D's own byte layout rather than an ObjectSerializer
            // overload.
            result.AddRange(this._position.Serialize());
            result.AddRange(this._rotation.Serialize());
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._scale));
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._measurementID));
            // A 32-bit count followed by each detector's bytes; Deserialize reads this count
            // before any detector.
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._detectorData.Count));
            foreach (BundingDetectorData data in this._detectorData)
            {
                result.AddRange(data.Serialize());
            }

            return result.ToArray();
        }

        /// <summary>
        /// Mirrors Serialize field for field with one shared index. For example, with two
        /// detectors, the first holding three rays, it reads count 2, then detector one's name,
        /// count 3 and three ray records, then detector two.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            this._moving = Core.Communication.ObjectSerializer.DeserializeBoolean(data, ref index);
            this._index = Core.Communication.ObjectSerializer.DeserializeInt32(data, ref index);
            this._updateTime = Core.Communication.ObjectSerializer.DeserializeInt64(data, ref index);
            this._calibrated = Core.Communication.ObjectSerializer.DeserializeBoolean(data, ref index);
            this._calibrationError = Core.Communication.ObjectSerializer.DeserializeDouble(data, ref index);
            this._position.Deserialize(data, ref index);
            this._rotation.Deserialize(data, ref index);
           this._scale = Core.Communication.ObjectSerializer.DeserializeDouble(data, ref index);
           this._measurementID = Core.Communication.ObjectSerializer.DeserializeInt32(data, ref index);
            int count = Core.Communication.ObjectSerializer.DeserializeInt32(data, ref index);
            // Cleared even with a count of zero, so the detectors match the data read.
            this._detectorData.Clear();
            if (count > 0)
            {
                for (int idx = 0; idx < count; idx++)
                {
                    // Each detector is built fresh here, and its own Deserialize clears and fills
                    // its ray dictionary.
                    BundingDetectorData detData = new BundingDetectorData();
                    detData.Deserialize(data, ref index);
                    this._detectorData.Add(detData);
                }
            }
        }

    }
}
