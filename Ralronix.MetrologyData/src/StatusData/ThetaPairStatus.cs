/*
 * Holds the status of one detector and transmitter pairing and turns it into bytes and back.
 * ThetaPairStatus keeps the two names, a sample size, a stability state and a multipath value.
 * ThetaPairStatusData adds two theta readings, two widths, a strobe width and an update time. Both
 * classes copy through a copy constructor that Clone calls. Both write their fields with
 * ObjectSerializer in a fixed order that Deserialize must read in the same order, moving a shared
 * index forward; the derived class handles the base fields first and then its own.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Math;
using Ralronix.Core.Communication;

namespace Ralronix.MetrologyData.StatusData
{
    public class ThetaPairStatus
    {
        #region Private members

        private string _detectorName;
        private string _transmitterName;
        /// <summary>
        /// Stored and sent as a double, so a reader must use DeserializeDouble for it.
        /// </summary>
        private double _sampleSize;
        private ThetaPairStableStatus _stableStatus;
        private double _multiPath;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ThetaPairStatus()
        {
            _detectorName = string.Empty;
            _transmitterName = string.Empty;
            _sampleSize = 0;
            // A new instance reads as Unknown, so StableStatusString gives "Unknown" until a
            // status is set or deserialized.
            _stableStatus = ThetaPairStableStatus.Unknown;
            _multiPath = 0.0;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public ThetaPairStatus(ThetaPairStatus data)
        {
            // Every field is a string or a value type, so nothing in the copy can be changed
            // through the source.
            _detectorName = data._detectorName;
            _transmitterName = data._transmitterName;
            _sampleSize = data._sampleSize;
            _stableStatus = data._stableStatus;
            _multiPath = data._multiPath;
        }
        #endregion

        #region Public Properties

        public string DetectorName
        {
            set { _detectorName = value; }
            get { return _detectorName; }
        }

        public string TransmitterName
        {
            set { _transmitterName = value; }
            get { return _transmitterName; }
        }

        public double SampleSize
        {
            set { _sampleSize = value; }
            get { return _sampleSize; }
        }

        public ThetaPairStableStatus StableStatus
        {
            set { _stableStatus = value; }
            get { return _stableStatus; }
        }

        /// <summary>
        /// Gives the enum member's name as text for the seven states handled below.
        /// </summary>
        public string StableStatusString
        {
            get
            {
                string status = string.Empty;

                // A status not listed here leaves the result empty. One example is an int read by
                // Deserialize that matches no enum member.
                switch (_stableStatus)
                {
                    case ThetaPairStableStatus.Missing:
                        status = "Missing";
                        break;
                    case ThetaPairStableStatus.Moving:
                        status = "Moving";
                        break;
                    case ThetaPairStableStatus.Unstable:
                        status = "Unstable";
                        break;
                    case ThetaPairStableStatus.Shifted:
                        status = "Shifted";
                        break;
                    case ThetaPairStableStatus.Adjusted:
                        status = "Adjusted";
                        break;
                    case ThetaPairStableStatus.Stable:
                        status = "Stable";
                        break;
                    case ThetaPairStableStatus.Unknown:
                        status = "Unknown";
                        break;
                }

                return status;
            }
        }

        public double MultiPath
        {
            set { _multiPath = value; }
            get { return _multiPath; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns an independent copy made by the copy constructor.
        /// </summary>
        public ThetaPairStatus Clone()
        {
            return new ThetaPairStatus(this);
        }
            
        #endregion

        #region Serialization

        /// <summary>
        /// Convert the object to a byte array.
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            // Writes the detector name, transmitter name, sample size, status and multipath in the
            // order Deserialize reads them. Changing the order or a field type on one side breaks
            // reading of every field after it.
            List<byte> message = new List<byte>();

            message.AddRange(ObjectSerializer.Serialize(_detectorName));
            message.AddRange(ObjectSerializer.Serialize(_transmitterName));
            message.AddRange(ObjectSerializer.Serialize(_sampleSize));
            // The status goes out as its int value, and Deserialize casts it back without checking
            // it.
            message.AddRange(ObjectSerializer.Serialize((int)_stableStatus));
            message.AddRange(ObjectSerializer.Serialize(_multiPath));

            return message.ToArray();
        }

        /// <summary>
        /// Parse the byte array and grab member data.
        /// </summary>
        /// <param name="data">The byte array to parse.</param>
        /// <param name="index">The index into the byte array.</param>
        public void Deserialize(byte[] data, ref int index)
        {
            // Leaves index just past the last field read, so the caller can go on to read the next
            // object from the same array.
            _detectorName = ObjectSerializer.DeserializeString(data, ref index);
            _transmitterName = ObjectSerializer.DeserializeString(data, ref index);
            _sampleSize = ObjectSerializer.DeserializeDouble(data, ref index);
            _stableStatus = (ThetaPairStableStatus)ObjectSerializer.DeserializeInt32(data, ref index);
            _multiPath = ObjectSerializer.DeserializeDouble(data, ref index);
        }
       #endregion
    }

    /// <summary>
    /// Adds the raw per-pair readings to the status. Its default constructor runs the base one
    /// first, so names start empty and the status starts as Unknown.
    /// </summary>
    [Serializable]
    public class ThetaPairStatusData : ThetaPairStatus
    {
        #region Private members

        private double _theta1;
        private double _theta2;
        private double _width1;
        private double _width2;
        private double _strobeWidth;
        private long _updateTime;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ThetaPairStatusData()
        {
            _theta1 = 0.0;
            _theta2 = 0.0;
            _width1 = 0.0;
            _width2 = 0.0;
            _strobeWidth = 0.0;
            _updateTime = 0;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public ThetaPairStatusData(ThetaPairStatusData data) : base(data)
        {
            // The base copy constructor has already copied the shared fields before these lines
            // run.
            _theta1 = data._theta1;
            _theta2 = data._theta2;
            _width1 = data._width1;
            _width2 = data._width2;
            _strobeWidth = data._strobeWidth;
            _updateTime = data._updateTime;
        }
        #endregion

        #region Public Properties

        public double Theta1
        {
            set { _theta1 = value; }
            get { return _theta1; }
        }

        public double Theta2
        {
            set { _theta2 = value; }
            get { return _theta2; }
        }

        public double Width1
        {
            set { _width1 = value; }
            get { return _width1; }
        }

        public double Width2
        {
            set { _width2 = value; }
            get { return _width2; }
        }

        public double StrobeWidth
        {
            set { _strobeWidth = value; }
            get { return _strobeWidth; }
        }

        public long UpdateTime
        {
            set { _updateTime = value; }
            get { return _updateTime; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Declared with new, so it hides the base Clone. A call through a ThetaPairStatus
        /// reference runs the base version, which returns a ThetaPairStatus holding only the base
        /// fields.
        /// </summary>
        public new ThetaPairStatusData Clone()
        {
            return new ThetaPairStatusData(this);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Convert the object to a byte array.
        /// </summary>
        /// <returns></returns>
        public new byte[] Serialize()
        {
            // The bytes are the base layout followed by six fields. A reader must use this class's
            // Deserialize, because the hidden base one would stop after the shared fields; the
            // same hiding rule as Clone applies.
            List<byte> message = new List<byte>();

            //add detector and transmitter data
            message.AddRange(base.Serialize());
            message.AddRange(ObjectSerializer.Serialize(_theta1));
            message.AddRange(ObjectSerializer.Serialize(_theta2));
            message.AddRange(ObjectSerializer.Serialize(_width1));
            message.AddRange(ObjectSerializer.Serialize(_width2));
            message.AddRange(ObjectSerializer.Serialize(_strobeWidth));
            // The update time is a long, so it must be read back with DeserializeInt64 to keep the
            // index aligned.
            message.AddRange(ObjectSerializer.Serialize(_updateTime));

            return message.ToArray();
        }

        /// <summary>
        /// Parse the byte array and grab member data.
        /// </summary>
        /// <param name="data">The byte array to parse.</param>
        /// <param name="index">The index into the byte array.</param>
        public new void Deserialize(byte[] data, ref int index)
        {
            //parse detector and transmitter data
             base.Deserialize(data, ref index);

            // Reads the six fields in the order Serialize wrote them, after the base call has
            // moved index past the shared fields.
            _theta1 = ObjectSerializer.DeserializeDouble(data, ref index);
            _theta2 = ObjectSerializer.DeserializeDouble(data, ref index);
            _width1 = ObjectSerializer.DeserializeDouble(data, ref index);
            _width2 = ObjectSerializer.DeserializeDouble(data, ref index);
            _strobeWidth = ObjectSerializer.DeserializeDouble(data, ref index);
            _updateTime = ObjectSerializer.DeserializeInt64(data, ref index);
        }
        #endregion
    }
}
