/*
 * Carries one transmitter's result from bundling (an error, a calibrated flag, a resolution and an
 * out-of-tolerance flag) and writes it to bytes or reads it back. Serialize and Deserialize use
 * the same field order: name, error, calibrated, resolution, out-of-tolerance. They must stay in
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ralronix.Core.Communication;

namespace Ralronix.MetrologyData.StatusData
{
    [Serializable]
    public class BundlingRayData
    {
        private string _transmitterName;
        private double _error;
        private bool _calibrated;

        double _resolution;
        bool _outTolerance;

        /// <summary>
        /// The parameterless form gives an empty name and zeroed results, ready to be filled by
        /// Deserialize.
        /// </summary>
        public BundlingRayData()
        {
            _transmitterName = string.Empty;
            _error = 0;
            _calibrated = false;
            _resolution = 0;
            _outTolerance = false;
        }

        public BundlingRayData(string transmitterName)
        {
            _transmitterName = transmitterName;
            _error = 0;
            _calibrated = false;
            _resolution = 0;
            _outTolerance = false;
        }

        /// <summary>
        /// Has no setter, so after construction only Deserialize can change the name.
        /// </summary>
        public string TransmitterName
        {
            get { return (_transmitterName); }
        }

        public double Error
        {
            get { return _error; }
            set { _error = value; }
        }

        public bool Calibrated
        {
            get { return _calibrated; }
            set { _calibrated = value; }
        }


        public double Resolution
        {
            get { return _resolution;}
            set { _resolution =value;}
        }

        /// <summary>
        /// Set by callers; nothing in this class derives it from Error or Resolution.
        /// </summary>
        public bool OutofTolerance
        {
            get { return _outTolerance; }
            set { _outTolerance = value; }
        }

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            data.AddRange(ObjectSerializer.Serialize(_transmitterName));
            data.AddRange(ObjectSerializer.Serialize(_error));
            data.AddRange(ObjectSerializer.Serialize(_calibrated));

            data.AddRange(ObjectSerializer.Serialize(_resolution));
            data.AddRange(ObjectSerializer.Serialize(_outTolerance));

            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // Each read advances index by the bytes it consumed, so the next field, and any data
            // after this ray, starts where the last one left off.
            _transmitterName = ObjectSerializer.DeserializeString(data, ref index);
            _error = ObjectSerializer.DeserializeDouble(data, ref index);
            _calibrated = ObjectSerializer.DeserializeBoolean(data, ref index);

            _resolution = ObjectSerializer.DeserializeDouble(data, ref index);
            _outTolerance = ObjectSerializer.DeserializeBoolean(data, ref index);
        }
    }
}
