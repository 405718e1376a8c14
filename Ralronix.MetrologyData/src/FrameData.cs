using System;
using Ralronix.MetrologyData.SetupData;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Ralronix.MetrologyData
{
    /// <summary>
    /// Setup record for one tracked frame. Serialize and Deserialize must write and read the fields
    /// in the same order, so any new field has to be added at the same place in both.
    /// </summary>
    [Serializable]
    public class FrameData : IFrameSetupData
    {
        #region Protected members

        protected bool _enabled;
        protected bool _rapidUpdate;
        protected string _name;
        protected string _description;
        protected FrameType _type;
        protected Coord3D _translation;
        protected Coord3D _rotation;

        protected bool _validReferencePoint;
        protected Coord3D _referencePosition;

        protected Dictionary<string, Position3D> _detectorPositions;

        //user fits
        protected bool _userPointFits;
        protected List<double> _pointFits;

        protected Coord3D _tipPoint;
        protected bool _validTipPoint;

        protected string _frameDescriptionID;

        protected int _widePulseRejectLimit;
        protected int _narrowPulseRejectLimit;

        protected ushort _laserMT;
        protected ushort _strobMT;
        protected double _rapidUpdateRate;
        protected bool _highAccuracy;
        protected int _outlierCount;
        protected bool _showTimingMonitor;

        protected List<NamedCoord3D> _frameTargets;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FrameData() : this("Default") { }

        /// <summary>
        /// Builds a frame with its defaults, enabled and with empty collections. OutlierCount
        /// starts at -1 and RapidUpdateRate at 40.
        /// </summary>
        public FrameData(string name)
        {
            _name = name;
            _frameDescriptionID = string.Empty;
            _enabled = true; // default is true, always
            _rapidUpdate = false;
            _description = string.Empty;
            _type = FrameType.Unknown;
            _translation = new Coord3D();
            _rotation = new Coord3D();

            _validReferencePoint = false;
            _referencePosition = new Coord3D();

            _detectorPositions = new Dictionary<string, Position3D>();

            //user fits
            _userPointFits = false;
            _pointFits = new List<double>();


            _tipPoint = new Coord3D();
            _validTipPoint = false;

            _widePulseRejectLimit = 0;
            _narrowPulseRejectLimit = 0;

            //Long range sensors uses slower strobe rate for scanning sync
            _laserMT = 600;
            _strobMT = 0;
            _rapidUpdateRate = 40;
            // -1 marks an outlier count that carries no meaningful value. See the OutlierCount
            // property.
            _outlierCount = -1;
            _showTimingMonitor = false;
            _highAccuracy = false;

            _frameTargets = new List<NamedCoord3D>();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public FrameData(FrameData data) : this((IFrameSetupData)data) { }

        /// <summary>
        /// Copies from any setup source. The dictionary and the two lists get new containers, so
        /// adding or removing entries here does not touch the source.
        /// </summary>
        public FrameData(IFrameSetupData data)
        {
            // Strings are immutable, so sharing the references with the source is harmless.
            _name = data.Name;
            _frameDescriptionID = data.FrameDescriptionID;
            _enabled = data.Enabled;
            _rapidUpdate = data.RapidUpdate;
            _description = data.Description;
            _type = data.Type;
            _translation = data.Translation;
            _rotation = data.Rotation;

            _validReferencePoint = data.ValidReferencePoint;
            _referencePosition = data.ReferencePosition;

            // a deep copy of the detectorPositions list is already done because Coord3D is a value type.
            _detectorPositions = new Dictionary<string, Position3D>(data.DetectorPositions);

            _userPointFits = data.UserPointFits;
            // A new list, like UpdateData, so edits here do not touch the source.
            _pointFits = new List<double>(data.PointFits);

            // a deep copy of the tipPoint is already done because Coord3D is a value type.
            _tipPoint = data.TipPoint;
            _validTipPoint = data.ValidTipPoint;

            _widePulseRejectLimit = data.WidePulseRejectLimit;
            _narrowPulseRejectLimit = data.NarrowPulseRejectLimit;

            _laserMT = data.LaserMT;
            _strobMT = data.StrobMT;
            _rapidUpdateRate = data.RapidUpdateRate;
            _outlierCount = data.OutlierCount;
            _showTimingMonitor = data.ShowTimingMonitor;
            _highAccuracy = data.HighAccuracy;

            // Only the list is new here. Each NamedCoord3D element is whatever the list holds, so
            // whether it is shared depends on that type.
            _frameTargets = new List<NamedCoord3D>(data.FrameTargets);
        }
        #endregion

        #region Public Properties

        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        public bool Enabled
        {
            set { _enabled = value; }
            get { return _enabled; }
        }

        public string FrameDescriptionID
        {
            set { _frameDescriptionID = value; }
            get { return _frameDescriptionID; }
        }

        public bool RapidUpdate
        {
            set { _rapidUpdate = value; }
            get { return _rapidUpdate; }
        }

        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }

        public FrameType Type
        {
            set { _type = value; }
            get { return _type; }
        }

        public Coord3D Translation
        {
            set { _translation = value; }
            get { return _translation; }
        }


        public Coord3D Rotation
        {
            set { _rotation = value; }
            get { return _rotation; }
        }

        /// <summary>
        /// This is the user entered reference position value in Translation Units
        /// Only used/passed through measurement 
        /// </summary>
        public bool ValidReferencePoint
        {
            set { _validReferencePoint = value; }
            get { return _validReferencePoint; }
        }

        /// <summary>
        /// This is the user entered reference position value in Translation Units.
        /// Only used/passed through measurement
        /// </summary>
        public Coord3D ReferencePosition 
        {
            set { _referencePosition = value; }
            get { return _referencePosition; }
        }

        public Dictionary<string, Position3D> DetectorPositions
        {
            set { _detectorPositions = value; }
            get { return _detectorPositions; }
        }

        /// <summary>
        /// This is the user entered tip position value in Translation Units
        /// </summary>
        public Coord3D TipPoint
        {
            set { _tipPoint = value; }
            get { return _tipPoint; }
        }

        /// <summary>
        /// This is the user entered tip position value in Translation Units
        /// </summary>
        public bool ValidTipPoint
        {
            set { _validTipPoint = value; }
            get { return _validTipPoint; }
        }

        //user point fits
        public bool UserPointFits
        {
            set { _userPointFits = value; }
            get { return _userPointFits; }
        }
        public List<double> PointFits
        {
            set { _pointFits = value; }
            get { return _pointFits; }
        }

        public int WidePulseRejectLimit
        {
            set { _widePulseRejectLimit = value; }
            get { return _widePulseRejectLimit; }
        }

        public int NarrowPulseRejectLimit
        {
            set { _narrowPulseRejectLimit = value; }
            get { return _narrowPulseRejectLimit; }
        }

        /// <summary>
        /// Laser MT in microseonds. default = 600uS
        /// </summary>
        public ushort LaserMT
        {
            set { _laserMT = value; }
            get { return _laserMT; }
        }

        /// <summary>
        /// Strob MT in microseonds. default = 0
        /// </summary>
        public ushort StrobMT
        {
            set { _strobMT = value; }
            get { return _strobMT; }
        }

        public double RapidUpdateRate
        {
            set { _rapidUpdateRate = value; }
            get { return _rapidUpdateRate; }
        }

        /// <summary>
        /// -1 will have no meaningful value. its here because
        /// Setup data for this frame passed to the geometric solver
        /// doesnt update outlier count
        /// </summary>
        public int OutlierCount
        {
            set { _outlierCount = value; }
            get { return _outlierCount; }
        }

        public bool ShowTimingMonitor
        {
            set { _showTimingMonitor = value; }
            get { return _showTimingMonitor; }
        }

        public bool HighAccuracy
        {
            set { _highAccuracy = value; }
            get { return _highAccuracy; }
        }

        /// <summary>
        /// This is the list of targets assigned to the frame
        /// </summary>
        public List<NamedCoord3D> FrameTargets
        {
            set { _frameTargets = value; }
            get { return _frameTargets; }
        }

        #endregion

        #region public
        /// <summary>
        /// Overwrites every setup field from setupData. Virtual so derived records can extend the
        /// update.
        /// </summary>
        public virtual void UpdateData(IFrameSetupData setupData)
        {
            _name = setupData.Name;
            _frameDescriptionID = setupData.FrameDescriptionID;
            _enabled = setupData.Enabled;
            _rapidUpdate = setupData.RapidUpdate;
            _description = setupData.Description;
            _type = setupData.Type;
            _translation = setupData.Translation;
            _rotation = setupData.Rotation;

            _validReferencePoint = setupData.ValidReferencePoint;
            _referencePosition = setupData.ReferencePosition;

             // a deep copy of the detectorPositions list is already done because Coord3D is a value type.
            _detectorPositions = new Dictionary<string, Position3D>(setupData.DetectorPositions);

            //user fits
            _userPointFits = setupData.UserPointFits;
            // A new list, so later edits to setupData.PointFits do not show up in this frame, and
            // the reverse. The other collections are copied too.
            _pointFits = new List<double>(setupData.PointFits);

            // a deep copy of the tipPoint is already done because Coord3D is a value type.
            _tipPoint = setupData.TipPoint;
            _validTipPoint = setupData.ValidTipPoint;

            _widePulseRejectLimit = setupData.WidePulseRejectLimit;
            _narrowPulseRejectLimit = setupData.NarrowPulseRejectLimit;

            _laserMT = setupData.LaserMT;
            _strobMT = setupData.StrobMT;
            _rapidUpdateRate = setupData.RapidUpdateRate;
            _outlierCount = setupData.OutlierCount;
            _showTimingMonitor = setupData.ShowTimingMonitor;
            _highAccuracy = setupData.HighAccuracy;

            // A new list, so adding or removing targets in the source afterwards does not affect
            // this frame.
            _frameTargets = new List<NamedCoord3D>(setupData.FrameTargets);
        }

        /// <summary>
        /// Copy this object.
        /// </summary>
        /// <returns></returns>
        public FrameData Clone()
        {
            return new FrameData(this);
        }

        /// <summary>
        /// Convert the object to a byte array.
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            // Wire layout: fixed fields first, then each collection as an Int32 count followed by
            // its elements. Deserialize mirrors this order exactly.
            List<byte> message = new List<byte>();

            message.AddRange(ObjectSerializer.Serialize(_enabled));
            message.AddRange(ObjectSerializer.Serialize(_rapidUpdate));
            message.AddRange(ObjectSerializer.Serialize(_name));
            message.AddRange(ObjectSerializer.Serialize(_description));
            message.AddRange(ObjectSerializer.Serialize((int)_type));
            message.AddRange(_translation.Serialize());
            message.AddRange(_rotation.Serialize());

            message.AddRange(ObjectSerializer.Serialize(_validReferencePoint));
            message.AddRange(_referencePosition.Serialize());

            // The count goes first so the reader knows how many key and value pairs follow. For
            // example, 2 detectors give count 2, then key1, pos1, key2, pos2.
            message.AddRange(ObjectSerializer.Serialize(_detectorPositions.Count));

            // Entries are written in dictionary enumeration order. The reader rebuilds the
            // dictionary, so the order carries no meaning.
            foreach (string key in _detectorPositions.Keys)
            {
                message.AddRange(ObjectSerializer.Serialize(key));
                message.AddRange(ObjectSerializer.Serialize(_detectorPositions[key]));
            }

            //user fits
            message.AddRange(ObjectSerializer.Serialize(_userPointFits));
            // Written even when UserPointFits is false, so the layout stays the same whatever the
            // flag is.
            message.AddRange(ObjectSerializer.Serialize(_pointFits.Count));

            foreach (double f in _pointFits)
            {
                double temp = f;
                message.AddRange(ObjectSerializer.Serialize(temp));
            }

            message.AddRange(_tipPoint.Serialize());
            message.AddRange(ObjectSerializer.Serialize(_validTipPoint));
            message.AddRange(ObjectSerializer.Serialize(_frameDescriptionID));
            message.AddRange(ObjectSerializer.Serialize(_widePulseRejectLimit));
            message.AddRange(ObjectSerializer.Serialize(_narrowPulseRejectLimit));
            message.AddRange(ObjectSerializer.Serialize(_laserMT));
            message.AddRange(ObjectSerializer.Serialize(_strobMT));
            message.AddRange(ObjectSerializer.Serialize(_rapidUpdateRate));
            message.AddRange(ObjectSerializer.Serialize(_outlierCount));
            message.AddRange(ObjectSerializer.Serialize(_showTimingMonitor));
            message.AddRange(ObjectSerializer.Serialize(_highAccuracy));

            // Targets are written last. Anything added after them also has to go after them in
            // Deserialize.
            message.AddRange(ObjectSerializer.Serialize(_frameTargets.Count));

            foreach (NamedCoord3D target in _frameTargets)
            {
                message.AddRange(target.Serialize());
            }

            return message.ToArray();
        }

        /// <summary>
        /// Parse the byte array and grab member data.
        /// </summary>
        /// <param name="data">The byte array to parse.</param>
        /// <param name="index">The index into the byte array.</param>
        public void Deserialize(byte[] data, ref int index)
        {
            int count = 0;

            _enabled = ObjectSerializer.DeserializeBoolean(data, ref index);
            _rapidUpdate = ObjectSerializer.DeserializeBoolean(data,ref index);
            _name = ObjectSerializer.DeserializeString(data, ref index);
            _description = ObjectSerializer.DeserializeString(data, ref index);
            _type = (FrameType)ObjectSerializer.DeserializeInt32(data, ref index);
            // Each Coord3D is made new before it is read, so a frame sharing the old one (after
            // UpdateData or the copy constructor) keeps its values.
            _translation = new Coord3D();
            _translation.Deserialize(data, ref index);
            _rotation = new Coord3D();
            _rotation.Deserialize(data, ref index);

            _validReferencePoint = ObjectSerializer.DeserializeBoolean(data, ref index);
            _referencePosition = new Coord3D();
            _referencePosition.Deserialize(data, ref index);

            count = ObjectSerializer.DeserializeInt32(data, ref index);
            // Cleared before filling, so reusing an instance does not keep stale entries. A key
            // that appears twice in the data makes Add throw.
            _detectorPositions.Clear();

            for (int i = 0; i < count; i++)
            {
                string tempKey = ObjectSerializer.DeserializeString(data, ref index);
                Position3D tempValue = new Position3D();
                tempValue.Deserialize(data, ref index);

                _detectorPositions.Add(tempKey, tempValue);
            }

            //user fits
            _userPointFits = ObjectSerializer.DeserializeBoolean(data, ref index);
            count = ObjectSerializer.DeserializeInt32(data, ref index);
            // Fills the list that this frame currently holds. If that list was set through
            // PointFits, the list passed there is changed too.
            _pointFits.Clear();

            for (int i = 0; i < count; i++)
            {
                double temp = ObjectSerializer.DeserializeDouble(data, ref index);
                _pointFits.Add(temp);
            }

            _tipPoint = new Coord3D();
            _tipPoint.Deserialize(data, ref index);
            _validTipPoint = ObjectSerializer.DeserializeBoolean(data, ref index);
            _frameDescriptionID = ObjectSerializer.DeserializeString(data, ref index);
            _widePulseRejectLimit = ObjectSerializer.DeserializeInt32(data, ref index);
            _narrowPulseRejectLimit = ObjectSerializer.DeserializeInt32(data, ref index);
            _laserMT = ObjectSerializer.DeserializeUInt16(data, ref index);
            _strobMT = ObjectSerializer.DeserializeUInt16(data, ref index);
            _rapidUpdateRate = ObjectSerializer.DeserializeDouble(data, ref index);
            _outlierCount = ObjectSerializer.DeserializeInt32(data, ref index);
            _showTimingMonitor = ObjectSerializer.DeserializeBoolean(data, ref index);
            _highAccuracy = ObjectSerializer.DeserializeBoolean(data, ref index);

            count = ObjectSerializer.DeserializeInt32(data, ref index);
            // Cleared on every read, even when the count is 0, so an empty list on the wire
            // empties the targets here.
            _frameTargets.Clear();

            for (int i = 0; i < count; i++)
            {
                NamedCoord3D target = new NamedCoord3D();
                target.Deserialize(data, ref index);

                _frameTargets.Add(target);
            }
        }
        #endregion
    }
}
