#region Namespaces

using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;

#endregion Namespaces

namespace Ralronix.MetrologyData.StatusData
{
    /// <summary>
    /// Class describes a pair of transmitters.
    /// </summary>
    [Serializable]
    public class BundledTransmitterPairData
    {
        // Private member variables for measured transmitter pair

        // Indicates if the pair are valid.
        private bool _valid;

        // String containing frame name
        private string _frameName;

        // String contains the id of the detector used to view the transmitter pair
        private string _detectorName;

        // Strings containing the names of transmitter forming the pair
        private string _transmitter1;
        private string _transmitter2;

        // Property indicates if the measured error is within the accepted tolerance value.
        bool _outTolerance;

        // Rms error in the measurement of transmitter position from the pair.
        private double _error;

        // Position in calibrator space of the transmitter.
        private Coord3D _position;

        #region Construction and destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public BundledTransmitterPairData()
        {
            // Transmitters in a pair
            _transmitter1 = string.Empty;
            _transmitter2 = string.Empty;

            // General information
            _frameName = "";
            // A new pair starts invalid and out of tolerance until a measurement sets these flags.
            _valid = false;
            _detectorName = "";
            _outTolerance = true;
            _error = 0;

            // Position of transmitter in calibrator space.
            _position = new Coord3D();
        }

        /// <summary>
        /// Constructor with pairing of transmitters
        /// </summary>
        /// <param name="tx1">First transmitter of pair</param>
        /// <param name="tx2">Second transmitter of pair</param>
        public BundledTransmitterPairData(string tx1, string tx2)
        {
            // Names are stored as given, with no null check, so a null name reaches Serialize
            // unchanged.
            _transmitter1 = tx1;
            _transmitter2 = tx2;

            // General information
            _frameName = "";
            _valid = false;
            _detectorName = "";
            _outTolerance = true;
            _error = 0;

            // Position of transmitter in calibrator space.
            _position = new Coord3D();
        }

        #endregion Construction and destruction
        #region Member Properties

        /// <summary>
        /// Gets and sets a bool indicating if the pair is within range.
        /// </summary>
        public bool PairValid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        /// <summary>
        /// Gets and sets the name of the frame the transmitter belongs to.
        /// </summary>
        public string FrameName
        {
            get { return _frameName; }
            set { _frameName = value; }
        }

        /// <summary>
        /// Gets and sets the name of the detector that is used to view the transmitter pair
        /// </summary>
        public string DetectorName
        {
            get { return _detectorName; }
            set { _detectorName = value; }
        }

        /// <summary>
        /// Gets the first transmitter of the measurement pair
        /// </summary>
        public string Transmitter1
        {
            get { return _transmitter1; }
            set { _transmitter1 = value; }
        }

        /// <summary>
        /// Gets the second transmitter of the measurement pair
        /// </summary>
        public string Transmitter2
        {
            get { return _transmitter2; }
            set { _transmitter2 = value; }
        }

        /// <summary>
        /// Gets and sets the bool indicating if the error is within a valid tolerance value. 
        /// </summary>
        public bool OutTolerance
        {
            get { return _outTolerance; }
            set { _outTolerance = value; }
        }

        /// <summary>
        /// Gets and sets the error associated with the pair of transmitters.
        /// </summary>
        public double Error
        {
            get { return _error; }
            set { _error = value; }
        }

        /// <summary>
        /// Gets the Position data of the transmitter as calculated from the measurement.
        /// </summary>
        public Coord3D Position
        {
            get { return _position; }
            set { _position = value; }
        }

        #endregion Member Properties
        #region ISerializable Members

        /// <summary>
        /// Serializes the current object.
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();

            // Add pair valid
            data.AddRange(ObjectSerializer.Serialize(_valid));
            // Field order is valid, frame, detector, transmitter 1, transmitter 2,
            // out-of-tolerance, error, position; Deserialize reads them back in this same order.
            data.AddRange(ObjectSerializer.Serialize(_frameName));
            data.AddRange(ObjectSerializer.Serialize(_detectorName));
            data.AddRange(ObjectSerializer.Serialize(_transmitter1));
            data.AddRange(ObjectSerializer.Serialize(_transmitter2));
            data.AddRange(ObjectSerializer.Serialize(_outTolerance));
            data.AddRange(ObjectSerializer.Serialize(_error));
            data.AddRange(_position.Serialize());

            return data.ToArray();
        }

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        public void Deserialize(byte[] data, ref int index)
        {
            _valid = ObjectSerializer.DeserializeBoolean(data, ref index);

            _frameName = ObjectSerializer.DeserializeString(data, ref index);
            _detectorName = ObjectSerializer.DeserializeString(data, ref index);
            _transmitter1 = ObjectSerializer.DeserializeString(data, ref index);
            _transmitter2 = ObjectSerializer.DeserializeString(data, ref index);
            _outTolerance = ObjectSerializer.DeserializeBoolean(data, ref index);
            _error = ObjectSerializer.DeserializeDouble(data, ref index);
            // Position is filled in place, so a Position set to null before this call throws here.
            _position.Deserialize(data, ref index);
        }

        #endregion ISerialize Members
    }
}
