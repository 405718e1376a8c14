using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    /// <summary>
    /// Gathers one transmitter's pair measurements, its tolerance counts and its calibrated result.
    /// </summary>
    [Serializable]
    public class BundledTransmitterData
    {
        // Private variables
        private List<BundledTransmitterPairData> _pairList;

        // Transmitter capture properties
        string _transmitterName;                // Name of the transmitter.
        /// <summary>
        /// Only the name and the pair list are set by the constructor; the rest keep their
        /// defaults.
        /// </summary>
        int _outToleranceNumber;                // The number of times the transmitter has been measured and found to be out tolerance
        int _inToleranceNumber;                 // The number of times the transmitter has been measured and found to be within tolerance
        double _errorRMS;                       // The error RMS of the position.

        // Properties provided after the transmitter has been calibrated.
        bool _calibrated;                       // Indicates if the transmitter has been fully calibrated.
        /// <summary>
        /// Position and rotation are created by the constructor, as in the sibling bundling classes.
        /// </summary>
        Coord3D _position;                      // Calibrated position of the transmitter
        Coord3D _rotation;                      // Calibrated rotation of the transmitter
        double _calibrationError;               // The calibration error as seen during alignment.

        #region Construction and destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="txName">string containing the name of the transmitter</param>
        public BundledTransmitterData(string txName)
        {
            _transmitterName = txName;
            _pairList = new List<BundledTransmitterPairData>();
            _position = new Coord3D();
            _rotation = new Coord3D();
        }

        #endregion Construction and destruction
        #region Member Properties

        /// <summary>
        /// Gets and sets the name of the transmitter contained in the class instance.
        /// </summary>
        public string Name
        {
            get { return _transmitterName; }
            set { _transmitterName = value; }
        }

        /// <summary>
        /// Gets and sets the number of times the transmitter has been measured with 
        /// error RMS values outside tolerance.
        /// </summary>
        public int OutToleranceNumbert
        {
            get { return _outToleranceNumber; }
            set { _outToleranceNumber = value; }
        }

        /// <summary>
        /// Gets and sets the number of times the transmitter has been measured with 
        /// error RMS values inside tolerance.
        /// </summary>
        public int InToleranceNumbert
        {
            get { return _inToleranceNumber; }
            set { _inToleranceNumber = value; }
        }

        /// <summary>
        /// Indicates if the transmitter is calibrated.
        /// </summary>
        public bool Calibrated
        {
            get { return _calibrated; }
            set { _calibrated = value; }
        }

        /// <summary>
        /// Gets and sets the calibrated position of the transmitter.
        /// </summary>
        public Coord3D Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Gets and sets the calibrated rotation of the transmitter.
        /// </summary>
        public Coord3D Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        /// <summary>
        /// Gets and sets the error RMS of the position.
        /// </summary>
        public double ErrorRMS
        {
            get { return _errorRMS; }
            set { _errorRMS = value; }
        }

        /// <summary>
        /// Gets and sets the calibration error.
        /// </summary>
        public double CalibrationError
        {
            get { return _calibrationError; }
            set { _calibrationError = value; }
        }

        /// <summary>
        /// Public property gets the pair list of all transmitters that has been paired together with
        /// the transmitter of the instance
        /// </summary>
        public List<BundledTransmitterPairData> PairList
        {
            get { return _pairList; }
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
            // Field order is name, out count, in count, RMS, calibrated flag, position, rotation,
            // calibration error, then pair count and pairs; Deserialize reads them back in this
            // same order.
            data.AddRange(ObjectSerializer.Serialize(_transmitterName));
            data.AddRange(ObjectSerializer.Serialize(_outToleranceNumber));
            data.AddRange(ObjectSerializer.Serialize(_inToleranceNumber));
            data.AddRange(ObjectSerializer.Serialize(_errorRMS));
            data.AddRange(ObjectSerializer.Serialize(_calibrated));
            data.AddRange(_position.Serialize());
            data.AddRange(_rotation.Serialize());
            data.AddRange(ObjectSerializer.Serialize(_calibrationError));
            data.AddRange(ObjectSerializer.Serialize(_pairList.Count));
            foreach (BundledTransmitterPairData pairData in _pairList)
                data.AddRange(pairData.Serialize());
            return data.ToArray();
        }

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        public void Deserialize(byte[] data, ref int index)
        {
            _transmitterName = ObjectSerializer.DeserializeString(data, ref index);
            _outToleranceNumber = ObjectSerializer.DeserializeInt32(data, ref index);
            _inToleranceNumber = ObjectSerializer.DeserializeInt32(data, ref index);
            _errorRMS = ObjectSerializer.DeserializeDouble(data, ref index);
            _calibrated = ObjectSerializer.DeserializeBoolean(data, ref index);
            _position.Deserialize(data, ref index);
            _rotation.Deserialize(data, ref index);
            _calibrationError = ObjectSerializer.DeserializeDouble(data, ref index);

            int count = ObjectSerializer.DeserializeInt32(data, ref index);
            // Cleared even with a count of zero, so the pairs match the data read.
            _pairList.Clear();
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    BundledTransmitterPairData pairData = new BundledTransmitterPairData();
                    pairData.Deserialize(data, ref index);
                    _pairList.Add(pairData);
                }
            }
        }

        #endregion ISerialize Members
    }
}
