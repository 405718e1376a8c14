/*
 * Carries a frame's tracked state as event arguments: name, moving flag, error, position,
 * rotation, a stored low-accuracy flag, a SystemStatus summary and a FrameFilterTip result. Each
 * of the three classes writes its fields through ObjectSerializer and reads them back in the same
 * order. The frame record nests the system status and then the tip after its own fields, so the
 * three formats must stay in step. Deserialize writes into the objects already held instead of
 * creating new ones.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using Ralronix.MetrologyData.SetupData;
using System.Linq;

#endregion Using Directives

namespace Ralronix.MetrologyData.StatusData
{
    /// <summary>
    /// After construction its fields change only through Deserialize.
    /// </summary>
    [Serializable]
    public class FrameFilterTip
    {
        private bool _pointLocated;
        private double _pointResolution;
        private bool _reportingTipFilter;
        private Coord3D _tipPoint;

        public FrameFilterTip(bool reportTip, bool located, double resolution, Coord3D point)
        {
            this._reportingTipFilter = reportTip;
            this._pointLocated = located;
            this._pointResolution = resolution;
            this._tipPoint = point;
        }

        public double PointResolution
        {
            get { return _pointResolution; }
        }

        public bool ReportingTipFilter
        {
            get { return _reportingTipFilter; }
        }

        public bool PointLocated
        {
            get { return _pointLocated; }
        }

        /// <summary>
        /// Reports low accuracy when no point was located, or when the resolution exceeds 500 /
        /// 3000000, which is about 1.667e-4. A located point with resolution 1e-4 gives false, and
        /// one with 2e-4 gives true.
        /// </summary>
        public bool LowAccuracy
        {
            get
            {
                if (!_pointLocated)
                    return true;
                return _pointResolution > (500.0 / 3000000.0);
            }
        }
        public Coord3D TipPoint
        {
            get { return _tipPoint; }
        }

        /// <summary>
        /// Written in the order resolution, reporting flag, located flag, tip point. This differs
        /// from the constructor's argument order, and Deserialize follows the written order.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> rt = new List<byte>();

            rt.AddRange(ObjectSerializer.Serialize(this._pointResolution));

            rt.AddRange(ObjectSerializer.Serialize(this._reportingTipFilter));

            rt.AddRange(ObjectSerializer.Serialize(this._pointLocated));

            rt.AddRange(this._tipPoint.Serialize());

            return rt.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            this._pointResolution = ObjectSerializer.DeserializeDouble(data, ref index);

            this._reportingTipFilter = ObjectSerializer.DeserializeBoolean(data, ref index);

            this._pointLocated = ObjectSerializer.DeserializeBoolean(data, ref index);

            // Reads into the Coord3D already held rather than creating a new one.
            this._tipPoint.Deserialize(data, ref index);
        }

    }

    /// <summary>
    /// Summarizes the system: calibrated and total transmitters, stable and total monuments, the
    /// worst calibrated transmitter's name and error, and an instance count per unstable monument
    /// name.
    /// </summary>
    [Serializable]
    public class SystemStatus
    {
        private int _calibratedTransmitters;
        private int _totalTransmitters;
        private int _stableMonuments;
        private int _totalMonuments;

        private string _worstCalibratedTransmitterName;
        private double _worstCalibratedTransmitterError;

        private Dictionary<string, int> _unstableMonumentsInstanceList;

        public SystemStatus()
        {
            this._calibratedTransmitters = 0;
            this._totalTransmitters = 0;
            this._stableMonuments = 0;
            this._totalMonuments = 0;

            this._worstCalibratedTransmitterName = "";
            this._worstCalibratedTransmitterError = 0.0;

            this._unstableMonumentsInstanceList = new Dictionary<string, int>();
        }

        public int CalibratedTransmitters
        {
            get { return _calibratedTransmitters; }
            set { _calibratedTransmitters = value; }
        }

        public int TotalTransmitters
        {
            get { return _totalTransmitters; }
            set { _totalTransmitters = value; }
        }

        public int StableMonuments
        {
            get { return _stableMonuments; }
            set { _stableMonuments = value; }
        }

        public int TotalMonuments
        {
            get { return _totalMonuments; }
            set { _totalMonuments = value; }
        }

        public string WorstCalibratedTransmitterName
        {
            get { return _worstCalibratedTransmitterName; }
            set { _worstCalibratedTransmitterName = value; }
        }

        public double WorstCalibratedTransmitterError
        {
            get { return _worstCalibratedTransmitterError; }
            set { _worstCalibratedTransmitterError = value; }
        }

        public Dictionary<string, int> UnstableMonumentsInstanceList
        {
            get { return _unstableMonumentsInstanceList; }
            set { _unstableMonumentsInstanceList = value; }
        }

        /// <summary>
        /// Sums the per-name counts. An empty map gives 0, and {A: 2, B: 3} gives 5.
        /// </summary>
        public int UnstableMonumentsInstances
        {
            get
            {
                int rt = 0;
                foreach(int i in _unstableMonumentsInstanceList.Values)
                {
                    rt += i;
                }
                return rt;
            }
        }

        #region Public Methods

        public byte[] Serialize()
        {
            List<byte> rt = new List<byte>();

            rt.AddRange(ObjectSerializer.Serialize(this._calibratedTransmitters));
            rt.AddRange(ObjectSerializer.Serialize(this._totalTransmitters));
            rt.AddRange(ObjectSerializer.Serialize(this._stableMonuments));
            rt.AddRange(ObjectSerializer.Serialize(this._totalMonuments));
            rt.AddRange(ObjectSerializer.Serialize(this._worstCalibratedTransmitterName));
            rt.AddRange(ObjectSerializer.Serialize(this._worstCalibratedTransmitterError));

            // The entry count is followed by one name and value pair per entry, in the
            // dictionary's enumeration order.
            rt.AddRange(ObjectSerializer.Serialize(this._unstableMonumentsInstanceList.Count));
            foreach (string name in this._unstableMonumentsInstanceList.Keys)
            {
                rt.AddRange(ObjectSerializer.Serialize(name));
                rt.AddRange(ObjectSerializer.Serialize(this._unstableMonumentsInstanceList[name]));
            }

            return rt.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            this._calibratedTransmitters = ObjectSerializer.DeserializeInt32(data,ref index);
            this._totalTransmitters = ObjectSerializer.DeserializeInt32(data, ref index);
            this._stableMonuments = ObjectSerializer.DeserializeInt32(data, ref index);
            this._totalMonuments = ObjectSerializer.DeserializeInt32(data, ref index);
            this._worstCalibratedTransmitterName = ObjectSerializer.DeserializeString(data, ref index);
            this._worstCalibratedTransmitterError = ObjectSerializer.DeserializeDouble(data, ref index);
            
            int count = ObjectSerializer.DeserializeInt32(data, ref index);
            // The existing dictionary is reused. A repeated name in the data throws
            // ArgumentException from Add.
            this._unstableMonumentsInstanceList.Clear();
            for (int i = 0; i < count; i++)
            {
                string name = ObjectSerializer.DeserializeString(data, ref index);
                int val = ObjectSerializer.DeserializeInt32(data, ref index);
                this._unstableMonumentsInstanceList.Add(name, val);
            }
        }

        #endregion Public Methods
    }

    [Serializable]
    public class FrameStatusContextData : EventArgs
    {
        private FrameFilterTip _tipFilterPoint;
        private SystemStatus _systemStatus;
        private string _frameName;
        private bool _moving;
        private double _error;
        private Coord3D _framePosition;
        private Coord3D _frameRotation;
        private bool _lowAccuracy;

        /// <summary>
        /// The default is an unnamed frame marked as moving, with zero error and new position and
        /// rotation values.
        /// </summary>
        public FrameStatusContextData()
            :this("", true, 0.0, new Coord3D(), new Coord3D())
        {

        }

        public FrameStatusContextData(Coord3D position, Coord3D rotation)
            : this("", true, 0.0, position, rotation)
        {

        }
        
        /// <summary>
        /// Starts with an empty system status and a tip that is neither reporting nor located, so
        /// the tip's LowAccuracy is true. The frame's own LowAccuracy is a separate stored flag,
        /// starts false and is not derived from the tip.
        /// </summary>
        public FrameStatusContextData(string name, bool moving, double error, Coord3D position, Coord3D rotation)
        {
            this._frameName = name;
            this._moving = moving;
            this._error = error;
            this._framePosition = position;
            this._frameRotation = rotation;
            this._lowAccuracy = false;
            this._systemStatus = new SystemStatus();
            this._tipFilterPoint = new FrameFilterTip(false, false, 0.0, new Coord3D());
        }

        /// <summary>
        /// Name, moving, error, position and rotation have no setters, so only the constructor or
        /// Deserialize changes them.
        /// </summary>
        public string FrameName
        {
            get { return _frameName; }
        }

        public bool Moving
        {
            get { return _moving; }
        }

        public double Error
        {
            get { return _error; }
        }

        public Coord3D FramePosition
        {
            get { return _framePosition; }
        }

        public Coord3D FrameRotation
        {
            get { return _frameRotation; }
        }

        public bool LowAccuracy
        {
            get { return _lowAccuracy; }
            set { _lowAccuracy = value; }
        }

        public SystemStatus SystemStatus
        {
            get { return _systemStatus; }
            set { _systemStatus = value; }
        }

        public FrameFilterTip TipFilterPoint
        {
            get { return _tipFilterPoint; }
            set { _tipFilterPoint = value; }
        }

        /// <summary>
        /// The layout is name, moving, error, low-accuracy flag, position, rotation, system status
        /// and tip. Deserialize reads in this order.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> rt = new List<byte>();

            rt.AddRange(ObjectSerializer.Serialize(this._frameName));

            rt.AddRange(ObjectSerializer.Serialize(this._moving));

            rt.AddRange(ObjectSerializer.Serialize(this._error));

            rt.AddRange(ObjectSerializer.Serialize(this._lowAccuracy));

            rt.AddRange(this._framePosition.Serialize());

            rt.AddRange(this._frameRotation.Serialize());

            rt.AddRange(this._systemStatus.Serialize());

            rt.AddRange(this._tipFilterPoint.Serialize());

            return rt.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            this._frameName = ObjectSerializer.DeserializeString(data, ref index);

            this._moving = ObjectSerializer.DeserializeBoolean(data, ref index);

            this._error = ObjectSerializer.DeserializeDouble(data, ref index);

            this._lowAccuracy = ObjectSerializer.DeserializeBoolean(data, ref index);

            this._framePosition.Deserialize(data, ref index);

            this._frameRotation.Deserialize(data, ref index);

            // The nested objects are overwritten in place, so existing references to them see the
            // new values. If either has been set to null, this throws NullReferenceException.
            this._systemStatus.Deserialize(data, ref index);

            this._tipFilterPoint.Deserialize(data, ref index);
        }
    }
}
