using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Ralronix.MetrologyData.SetupData;
using Ralronix.Core.Communication;

namespace Ralronix.MetrologyData
{
	/// <summary>
	/// Settings on a user or machine basis.
	/// Specifies how metrology data is acquired, read and stored.
	/// </summary>
	[Serializable]
	public class UserConfigurationData : IUserConfigData
	{
		#region Data Members

		private bool _initiallyStartSurveyor;
		private bool _enableGrouping;
		private int _maxAgentTransmitters;
		private int _maxAgentPces;
		private double _transmitterAcceptableError;
		public int _updateInterval;
		private bool _useBundling;
		private bool _reportScaleBarErrors;
		private int _noiseFloor;
		private int _noiseThreshold;
		private string _correctionFilePath;
		private string _ignoredRayFilePath;
		private string _strobeEstimatorFile;
		private bool _runingFromLog;
		private string _localMacAddress;
		private double _frameBounceTol;
		private bool _useOutlierScaling;
		private string _frameManagerAddress;
		private int _frameManagerPort;
		private string _watchAgentAddress;
		private int _watchAgentPort;
		private string _referenceFrameName;
		private string _pitchRollCorrectorFile;
		private int _defaultPceFilterInterval;
		private double _logDataPlayTimeScale;
		private int _maxDetectorSampleCount;
		private int _maxDetectorSampleTime;
		private bool _useTransmitterOffsetCone;
		private bool _transmitterRotationOptimization;
		private double _frameMinTriangulationAngle;
		private int _frameMinValidRayCount;
		private bool _detectorTrangulation;
		private double _farFieldExponent;
		private double _detectorMinValidDist;
		private double _detectorMaxValidDist;
		public double _detectorMaxValidPitch;
		private double _detectorMaxValidPlaneOffset;
		private int _bundlingIterations;
		private bool _continuousDataLog;
		private bool _useMUXReferenceDetectors;
		private bool _recycleLogData;
		private bool _showTimeSyncStatus;
		private string _defaultCorrectionFile = "Detector.cor";

		#endregion

		#region Constructors

		/// <summary>
		/// The one and only constructor.
		/// </summary>
		public UserConfigurationData()
		{
			_initiallyStartSurveyor		= true;
			_enableGrouping				= false;
			_maxAgentPces				= 16;
			_maxAgentTransmitters		= 30;
			_localMacAddress			= "";
			_continuousDataLog			= true;
			_runingFromLog				= false;
			// Default pitch limit is pi/4 radians, i.e. 45 degrees off the plane normal.
			_detectorMaxValidPitch		= 0.7853981633974483;
		    // Default plane offset limit is pi/9 radians, i.e. 20 degrees.
		    _detectorMaxValidPlaneOffset= 0.3490658503988659;
			// Together with the minimum below this gives an accepted range of 14 to 80 in whatever
			// unit rays are measured in; keep the minimum no larger than the maximum or no
			// intersection can pass.
			_detectorMaxValidDist		= 80;
			_detectorMinValidDist		= 14;
			_detectorTrangulation		= true;
			_farFieldExponent			= 1;
			// A multicast group address; the matching port is set a few lines below and both
			// travel together in Serialize.
			_frameManagerAddress		= "225.0.1.8";
			_watchAgentAddress          = "";
			_frameManagerPort			= 49493;
            // A negative port marks the watch agent endpoint as not yet assigned; the address
            // starts empty for the same reason.
            _watchAgentPort             = -1;
			_correctionFilePath			= string.Empty;
			_ignoredRayFilePath			= string.Empty;
			_pitchRollCorrectorFile		= string.Empty;
			_strobeEstimatorFile		= string.Empty;
			_referenceFrameName			= string.Empty;
			// Repeats the field initializer, so the default holds whichever way the field is
			// reached.
			_defaultCorrectionFile		= "Detector.cor";
			_updateInterval				= 1;
			_useBundling				= false;
			_bundlingIterations			= 3;
			// Written as a ratio so the count is visible: 16/3840 is about 0.004167.
			_frameBounceTol				= 16.0/3840.0;
			// Default minimum triangulation angle is 2*pi/9 radians, i.e. 40 degrees.
			_frameMinTriangulationAngle = 0.6981317007977318;
			// Three rays is the default minimum before a frame is triangulated.
			_frameMinValidRayCount		= 3;
			_maxDetectorSampleCount		= 40;
			_maxDetectorSampleTime		= 2;
			_noiseFloor					= 800;
			_noiseThreshold				= 30;
			_reportScaleBarErrors		= true;
			// Written as a ratio: 16/2400 is about 0.006667, so this default is looser than the
			// frame bounce tolerance of 16/3840.
			_transmitterAcceptableError = 16.0/2400;
			_transmitterRotationOptimization = false;
			_useMUXReferenceDetectors	= false;
			_useOutlierScaling			= true;
			_useTransmitterOffsetCone	= false;
			_logDataPlayTimeScale		= 1;
			_recycleLogData				= false;
			_showTimeSyncStatus			= false;
            _defaultPceFilterInterval   = 50;
		}

		/// <summary>
		/// The copy constructor.
		/// </summary>
		/// <param name="data">Data source.</param>
		public UserConfigurationData(UserConfigurationData data)
		{
			// Goes through the property setter instead of the field; the result is the same while
			// the setter only stores the value.
			InitiallyStartSurveyor		= data._initiallyStartSurveyor;
			_bundlingIterations			= data._bundlingIterations;
			_continuousDataLog			= data._continuousDataLog;
			_detectorMaxValidDist		= data._detectorMaxValidDist;
			_detectorMaxValidPitch		= data._detectorMaxValidPitch;
			_detectorMaxValidPlaneOffset= data._detectorMaxValidPlaneOffset;
			_detectorMinValidDist		= data._detectorMinValidDist;
			_detectorTrangulation		= data._detectorTrangulation;
			_enableGrouping				= data._enableGrouping;
			_farFieldExponent			= data._farFieldExponent;
			_frameBounceTol				= data._frameBounceTol;
			_frameManagerAddress		= data._frameManagerAddress;
			_frameManagerPort			= data._frameManagerPort;
			// These two are read through the properties rather than the fields, which gives the
			// same values as long as the getters return the fields unchanged.
			_watchAgentAddress          = data.WatchAgentAddress;
			_watchAgentPort             = data.WatchAgentPort;
			_frameMinTriangulationAngle	= data._frameMinTriangulationAngle;
			_frameMinValidRayCount		= data._frameMinValidRayCount;
			_pitchRollCorrectorFile		= data._pitchRollCorrectorFile;
			_strobeEstimatorFile		= data._strobeEstimatorFile;
			_maxAgentPces				= data._maxAgentPces;
			_maxAgentTransmitters		= data._maxAgentTransmitters;
			_maxDetectorSampleCount		= data._maxDetectorSampleCount;
			_maxDetectorSampleTime		= data._maxDetectorSampleTime;
			_noiseFloor					= data._noiseFloor;
			_noiseThreshold				= data._noiseThreshold;
			_referenceFrameName			= data._referenceFrameName;
			_reportScaleBarErrors		= data._reportScaleBarErrors;
			_transmitterAcceptableError	= data._transmitterAcceptableError;
			_transmitterRotationOptimization = data._transmitterRotationOptimization;
			_updateInterval				= data._updateInterval;
			_useBundling				= data._useBundling;
			_useMUXReferenceDetectors	= data._useMUXReferenceDetectors;
			_useOutlierScaling			= data._useOutlierScaling;
			_useTransmitterOffsetCone	= data._useTransmitterOffsetCone;
			_correctionFilePath			= data._correctionFilePath;
			_ignoredRayFilePath			= data._ignoredRayFilePath;
			_runingFromLog				= data._runingFromLog;
			_localMacAddress			= data._localMacAddress;
			_defaultCorrectionFile		= data._defaultCorrectionFile;
			_logDataPlayTimeScale		= data._logDataPlayTimeScale;
			_recycleLogData				= data._recycleLogData;
			_showTimeSyncStatus			= data._showTimeSyncStatus;
            // Every field set in the default constructor must also be copied here, or Clone
            // returns that field at its type default (false, 0 or null) instead of the source
            // value.
            _defaultPceFilterInterval   = data._defaultPceFilterInterval;
            
		}

		#endregion

		#region Properties

		/// <summary>
		/// True if surveyor application should be automatically started when measurement server starts.
		/// </summary>
		public bool InitiallyStartSurveyor
		{
			get
			{
				return _initiallyStartSurveyor;
			}
			set
			{
				_initiallyStartSurveyor = value;
			}
		}

		/// <summary>
		/// True if Metrologist is to auto-group PCEs into scale bars
		/// </summary>
		public bool EnableGrouping
		{
			get
			{
				return _enableGrouping;
			}
			set
			{
				_enableGrouping = value;
			}
		}

		/// <summary>
		/// The maximum number of PCEs a frame agent allows.
		/// </summary>
		public int MaxAgentPces
		{
			get
			{
				return _maxAgentPces;
			}
			set
			{
				_maxAgentPces = value;
			}
		}

		/// <summary>
		/// The maximum number of transmitters a frame agent allows.
		/// </summary>
		public int MaxAgentTransmitters
		{
			get
			{
				return _maxAgentTransmitters;
			}
			set
			{
				_maxAgentTransmitters = value;
			}
		}

		/// <summary>
		/// The maximum number of measurements frame managers use to emulate a detector measurement.
		/// </summary>
		public int MaxDetectorSampleCount
		{
			get
			{
				return _maxDetectorSampleCount;
			}
			set
			{
				_maxDetectorSampleCount = value;
			}
		}

		/// <summary>
		/// The maximum number of seconds for a sample set. A sample set terminates if maxDetectorSampleCount or maxDetectorSampleTime are violated.
		/// </summary>
		public int MaxDetectorSampleTime
		{
			get
			{
				return _maxDetectorSampleTime;
			}
			set
			{
				_maxDetectorSampleTime = value;
			}
		}

		/// <summary>
		/// If true we take into account initil transmitter pointing when searching for lasing transmitters.
		/// </summary>
		public bool UseTransmitterOffsetCone
		{
			get
			{
				return _useTransmitterOffsetCone;
			}
			set
			{
				_useTransmitterOffsetCone = value;
			}
		}

		/// <summary>
		/// If true we attempt to optimize transmitter rotation when calculating frame ray intersections.
		/// </summary>
		public bool TransmitterRotationOptimization
		{
			get
			{
				return _transmitterRotationOptimization;
			}
			set
			{
				_transmitterRotationOptimization = value;
			}
		}

		/// <summary>
		/// Defines the minimum triangulation angle required when triangulating frames.
		/// </summary>
		public double FrameMinTriangulationAngle
		{
			get
			{
				return _frameMinTriangulationAngle;
			}
			set
			{
				_frameMinTriangulationAngle = value;
			}
		}

		/// <summary>
		/// Defines the minimum number of valid rays before we can to triangulate a frame.
		/// </summary>
		public int FrameMinValidRayCount
		{
			get
			{
				return _frameMinValidRayCount;
			}
			set
			{
				_frameMinValidRayCount = value;
			}
		}

		/// <summary>
		/// If true we can to triangulate detector passes (such as a reverse configuration test).  
		/// If false always do ray matching (very slow). You would do this if the customer detector failure was such that all their 
		/// passes are bogus.
		/// </summary>
		public bool DetectorTrangulation
		{
			get
			{
				return _detectorTrangulation;
			}
			set
			{
				_detectorTrangulation = value;
			}
		}

        /// <summary>
        /// If true we reject many measurements that have large residuals.  If false no data rejected.
        /// This should be true when all the detector pass residua are represenative of actual data (no lens look
		/// angle component)
        /// </summary>
        public bool UseOutlierScaling
        {
            get
            {
                return _useOutlierScaling;
            }
            set
            {
                _useOutlierScaling = value;
            }
        }

		/// <summary>
		/// Exponent applied to angular distance when weighting mathecing frames so that 
		/// such as to downweight distant frames.  The default value is 1.
		/// </summary>
		public double FarFieldExponent
		{
			get
			{
				return _farFieldExponent;
			}
			set
			{
				_farFieldExponent = value;
			}
		}

		/// <summary>
		/// IP address for sending multicast frame data.
		/// </summary>
		public string FrameManagerAddress
		{
			get
			{
				return _frameManagerAddress;
			}
			set
			{
				_frameManagerAddress = value;
			}
		}

		/// <summary>
		/// Port for sending multicast frame data.
		/// </summary>
		public int FrameManagerPort
		{
			get
			{
				return _frameManagerPort;
			}
			set
			{
				_frameManagerPort = value;
			}
		}

        /// <summary>
        /// IP address for sending multicast frame data requested by Watcher Agent. This is set by WatcherAgentListener
        /// </summary>
        public string WatchAgentAddress
        {
            get
            {
                return _watchAgentAddress;
            }
            set
            {
                _watchAgentAddress = value;
            }
        }

        /// <summary>
        /// Port for sending multicast frame data. This is set by WatcherAgentListener
        /// </summary>
        public int WatchAgentPort
        {
            get
            {
                return _watchAgentPort;
            }
            set
            {
                _watchAgentPort = value;
            }
        }
        
		/// <summary>
		/// if true actual scalebar lengths are compared to measured values and RMS's reported when the scalebar is saved.
		/// </summary>
		public bool ReportScaleBarErrors
		{
			get
			{
				return _reportScaleBarErrors;
			}
			set
			{
				_reportScaleBarErrors = value;
			}
		}

		/// <summary>
		/// Specifies the name of the reference frame.
		/// </summary>
		public string ReferenceFrameName
		{
			get
			{
				return _referenceFrameName;
			}
			set
			{
				_referenceFrameName = value;
			}
		}

		/// <summary>
		/// Defines the tolerance used when triangulating frames.
		/// </summary>
		public double FrameBounceTol
		{
			get
			{
				return _frameBounceTol;
			}
			set
			{
				_frameBounceTol = value;
			}
		}

		/// <summary>
		/// Minimum valid distance. We validate a ray intersection if it's greater or equal to this value.
		/// </summary>
		public double DetectorMinValidDist
		{
			get
			{
				return _detectorMinValidDist;
			}
			set
			{
				_detectorMinValidDist = value;
			}
		}

		/// <summary>
		/// Maximum valid distance. We validate a ray intersection if it's less than or equal to this value.
		/// </summary>
		public double DetectorMaxValidDist
		{
			get
			{
				return _detectorMaxValidDist;
			}
			set
			{
				_detectorMaxValidDist = value;
			}
		}

		/// <summary>
		/// Maximum absolute off-axis angle from plane normal we accept when validating a ray.
		/// </summary>
		public double DetectorMaxValidPitch
		{
			get
			{
				return _detectorMaxValidPitch;
			}
			set
			{
				_detectorMaxValidPitch = value;
			}
		}

		/// <summary>
		/// Maximum absolute off-axis angle from plane when validating a ray.
		/// </summary>
		public double DetectorMaxValidPlaneOffset
		{
			get
			{
				return _detectorMaxValidPlaneOffset;
			}
			set
			{
				_detectorMaxValidPlaneOffset = value;
			}
		}

		/// <summary>
		/// Defines the maximum mismatch between calculated and measured samples sets during a bundling adjustment. 
		/// </summary>
		public double TransmitterAcceptableError
		{
			get
			{
				return _transmitterAcceptableError;
			}
			set
			{
				_transmitterAcceptableError = value;
			}
		}

		/// <summary>
		/// Sets the global coordinate update rate in units seconds.
		/// </summary>
		/// <value>The update interval.</value>
		public int UpdateInterval
		{
			get
			{
				return _updateInterval;
			}
			set
			{
				_updateInterval = value;
			}
		}

		/// <summary>
		/// Turns on/off bundling capabilities.
		/// </summary>
		public bool UseBundling
		{
			get
			{
				return _useBundling;
			}
			set
			{
				_useBundling = value;
			}
		}

		/// <summary>
		/// Defines the maximum number of bundling iterations.
		/// </summary>
		public int BundlingIterations
		{
			get
			{
				return _bundlingIterations;
			}
			set
			{
				_bundlingIterations = value;
			}
		}

		/// <summary>
		/// Specifies if we log data in a continuous loop, or only log data from the previous session.
		/// </summary>
		public bool ContinuousDataLog
		{
			get
			{
				return _continuousDataLog;
			}
			set
			{
				_continuousDataLog = value;
			}
		}

		/// <summary>
		/// Specifies the default detector correction file.
		/// </summary>
		public string DefaultCorrectionFile
		{
			get
			{
				return _defaultCorrectionFile;
			}
			set
			{
				_defaultCorrectionFile = value;
			}
		}

		/// <summary>
		/// Specifies if we use a strobe estimator.
		/// </summary>
		public string StrobeEstimatorFile
		{
			get
			{
				return _strobeEstimatorFile;
			}
			set
			{
				_strobeEstimatorFile = value;
			}
		}

		/// <summary>
		/// Specifies the pitch and roll corrector file name.
		/// </summary>
		public string PitchRollCorrectorFile
		{
			get
			{
				return _pitchRollCorrectorFile;
			}
			set
			{
				_pitchRollCorrectorFile = value;
			}
		}

		/// <summary>
		/// Specifies if we can to use metrology frame.  If false, then this is a DLS.
		/// </summary>
		public bool UseMUXReferenceDetectors
		{
			get
			{
				return _useMUXReferenceDetectors;
			}
			set
			{
				_useMUXReferenceDetectors = value;
			}
		}

		/// <summary>
		/// Lowest acceptable ambient value.
		/// </summary>
		public int NoiseFloor
		{
			get
			{
				return _noiseFloor;
			}
			set
			{
				_noiseFloor = value;
			}
		}

		/// <summary>
		/// Maximum dynamic range a sample can have within a sample bucket.
		/// </summary>
		public int NoiseThreshold
		{
			get
			{
				return _noiseThreshold;
			}
			set
			{
				_noiseThreshold = value;
			}
		}

		/// <summary>
		/// Path to pce corrections.  This is typically a symlink, and is not set by user interface.
		/// </summary>
		public string CorrectionFilePath
		{
			get
			{
				return _correctionFilePath;
			}
			set
			{
				_correctionFilePath = value;
			}
		}

		/// <summary>
		/// Path to ignored rays.  This is typically a symlink, and is not set by use interface.
		/// </summary>
		public string IgnoredRayFilePath
		{
			get
			{
				return _ignoredRayFilePath;
			}
			set
			{
				_ignoredRayFilePath = value;
			}
		}

		/// <summary>
		/// Set by user interface when playing back log file.
		/// </summary>
		public bool RuningFromLog
		{
			get 
			{ 
				return _runingFromLog; 
			}
			set 
			{ 
				_runingFromLog = value; 
			}
		}

		/// <summary>
		/// For identifying a unique computer.
		/// </summary>
		public string LocalMacAddress
		{
			 get
			 {
				 return _localMacAddress;
			 }
			 set
			 {
				_localMacAddress = value;
			 }
		}

        /// <summary>
        /// For centralized pce ignore on boot functionality
        /// </summary>
        public int DefaultPceFilterInterval
        {
            get
            {
                return _defaultPceFilterInterval;
            }
            set
            {
                _defaultPceFilterInterval = value;
            }
        }

		/// <summary>
		/// If RunningFrom log then this is the log data playback scale.
		/// </summary>
		public double LogDataPlayTimeScale
		{
			get
			{
				return _logDataPlayTimeScale;
			}
			set
			{
				_logDataPlayTimeScale = value;
			}
		}

		/// <summary>
		/// Set buy the use to instruct some Metrologist utilities whether to recycle log file data or not.
		/// </summary>
		public bool RecycleLogData
		{
			get
			{
				return _recycleLogData;
			}
			set
			{
				_recycleLogData = value;
			}
		}

		/// <summary>
		/// If true then measurement data time and computer time are compared so
		/// that we can diagnose time synchronization problems.
		/// </summary>
		public bool ShowTimeSyncStatus
		{
			get
			{
				return _showTimeSyncStatus;
			}
			set
			{
				_showTimeSyncStatus = value;
			}
		}

		#endregion

		#region Interface

		/// <summary>
		/// Clones a copy of itself.
		/// </summary>
		/// <returns>A copy.</returns>
		public virtual object Clone()
		{
			// Copy is shallow for the string fields, which are immutable, so the clone shares no
			// mutable state with this instance.
			return new UserConfigurationData(this);
		}

		/// <summary>
		/// Serializes its data members for transmission over the network. 
		/// </summary>
		/// <returns>Array representing serialized data members.</returns>
		public byte[] Serialize()
		{
			// The byte layout is positional with no field names or version marker: Deserialize
			// must read the same types in exactly this order. Adding, removing or reordering a
			// field here needs the matching change there, and both ends of a network link must
			// agree on the layout.
			List<byte> bytes = new List<byte>();
            
			bytes.AddRange(ObjectSerializer.Serialize(_initiallyStartSurveyor));
			bytes.AddRange(ObjectSerializer.Serialize(_enableGrouping));
			bytes.AddRange(ObjectSerializer.Serialize(_maxAgentTransmitters));
			bytes.AddRange(ObjectSerializer.Serialize(_maxAgentPces));
			bytes.AddRange(ObjectSerializer.Serialize(_transmitterAcceptableError));
			bytes.AddRange(ObjectSerializer.Serialize(_updateInterval));
			bytes.AddRange(ObjectSerializer.Serialize(_useBundling));
			bytes.AddRange(ObjectSerializer.Serialize(_reportScaleBarErrors));
			bytes.AddRange(ObjectSerializer.Serialize(_noiseFloor));
			bytes.AddRange(ObjectSerializer.Serialize(_noiseThreshold));
			// The default correction file is written before the correction file path, unlike the
			// field order above; Deserialize follows this same order.
			bytes.AddRange(ObjectSerializer.Serialize(_defaultCorrectionFile));
			bytes.AddRange(ObjectSerializer.Serialize(_correctionFilePath));
			bytes.AddRange(ObjectSerializer.Serialize(_ignoredRayFilePath));
			bytes.AddRange(ObjectSerializer.Serialize(_strobeEstimatorFile));
			bytes.AddRange(ObjectSerializer.Serialize(_runingFromLog));
			bytes.AddRange(ObjectSerializer.Serialize(_localMacAddress));
			bytes.AddRange(ObjectSerializer.Serialize(_frameBounceTol));
			bytes.AddRange(ObjectSerializer.Serialize(_useOutlierScaling));
			bytes.AddRange(ObjectSerializer.Serialize(_frameManagerAddress));
			bytes.AddRange(ObjectSerializer.Serialize(_frameManagerPort));
            // The watch agent pair sits between the frame manager port and the reference frame
            // name, and Deserialize reads it at the same position.
            bytes.AddRange(ObjectSerializer.Serialize(_watchAgentAddress));
            bytes.AddRange(ObjectSerializer.Serialize(_watchAgentPort));
			bytes.AddRange(ObjectSerializer.Serialize(_referenceFrameName));
			bytes.AddRange(ObjectSerializer.Serialize(_pitchRollCorrectorFile));
            // Filter interval comes before the log playback scale here, so any insertion has to
            // keep this relative order on both sides.
            bytes.AddRange(ObjectSerializer.Serialize(_defaultPceFilterInterval));
			bytes.AddRange(ObjectSerializer.Serialize(_logDataPlayTimeScale));
			bytes.AddRange(ObjectSerializer.Serialize(_maxDetectorSampleCount));
			bytes.AddRange(ObjectSerializer.Serialize(_maxDetectorSampleTime));
			bytes.AddRange(ObjectSerializer.Serialize(_useTransmitterOffsetCone));
			bytes.AddRange(ObjectSerializer.Serialize(_transmitterRotationOptimization));
			bytes.AddRange(ObjectSerializer.Serialize(_frameMinTriangulationAngle));
			bytes.AddRange(ObjectSerializer.Serialize(_frameMinValidRayCount));
			bytes.AddRange(ObjectSerializer.Serialize(_detectorTrangulation));
			bytes.AddRange(ObjectSerializer.Serialize(_farFieldExponent));
			bytes.AddRange(ObjectSerializer.Serialize(_detectorMinValidDist));
			bytes.AddRange(ObjectSerializer.Serialize(_detectorMaxValidDist));
			bytes.AddRange(ObjectSerializer.Serialize(_detectorMaxValidPitch));
			bytes.AddRange(ObjectSerializer.Serialize(_detectorMaxValidPlaneOffset));
			bytes.AddRange(ObjectSerializer.Serialize(_bundlingIterations));
			bytes.AddRange(ObjectSerializer.Serialize(_continuousDataLog));
			bytes.AddRange(ObjectSerializer.Serialize(_useMUXReferenceDetectors));
			bytes.AddRange(ObjectSerializer.Serialize(_recycleLogData));
			// Last field written; Deserialize must stop after reading it so that index is left
			// just past this object for any data that follows.
			bytes.AddRange(ObjectSerializer.Serialize(_showTimeSyncStatus));
            return bytes.ToArray();
		}


		/// <summary>
		/// Loads its data members from the specified serialized array.
		/// </summary>
		/// <param name="data">serialized array</param>
		/// <param name="index">array index to start at</param>
		public void Deserialize(byte[] data, ref int index)
		{
			// Reads fields in exactly the order Serialize writes them; a mismatch in order or type
			// shifts every later field and reads the wrong bytes. index advances past each value,
			// so on return it points just after this object's data, letting callers read more data
			// from the same array.
			_initiallyStartSurveyor	= ObjectSerializer.DeserializeBoolean(data, ref index);
			_enableGrouping	= ObjectSerializer.DeserializeBoolean(data, ref index);
			_maxAgentTransmitters = ObjectSerializer.DeserializeInt32(data, ref index);
			_maxAgentPces = ObjectSerializer.DeserializeInt32(data, ref index);
			_transmitterAcceptableError = ObjectSerializer.DeserializeDouble(data, ref index);
			_updateInterval = ObjectSerializer.DeserializeInt32(data, ref index);
			_useBundling = ObjectSerializer.DeserializeBoolean(data, ref index);
			_reportScaleBarErrors = ObjectSerializer.DeserializeBoolean(data, ref index);
			_noiseFloor = ObjectSerializer.DeserializeInt32(data, ref index);
			_noiseThreshold = ObjectSerializer.DeserializeInt32(data, ref index);
			// Strings are read back in the order written: default correction file first, then
			// correction path, ignored ray path and strobe estimator file.
			_defaultCorrectionFile = ObjectSerializer.DeserializeString(data, ref index);
			_correctionFilePath = ObjectSerializer.DeserializeString(data, ref index);
			_ignoredRayFilePath = ObjectSerializer.DeserializeString(data, ref index);
			_strobeEstimatorFile = ObjectSerializer.DeserializeString(data, ref index);
			_runingFromLog = ObjectSerializer.DeserializeBoolean(data, ref index);
			_localMacAddress = ObjectSerializer.DeserializeString(data, ref index);
			_frameBounceTol  = ObjectSerializer.DeserializeDouble(data, ref index);
			_useOutlierScaling = ObjectSerializer.DeserializeBoolean(data, ref index);
			_frameManagerAddress = ObjectSerializer.DeserializeString(data, ref index);
			_frameManagerPort = ObjectSerializer.DeserializeInt32(data, ref index);
            // Watch agent address and port overwrite whatever the receiver had, including a port
            // of -1 meaning unassigned.
            _watchAgentAddress = ObjectSerializer.DeserializeString(data, ref index);
            _watchAgentPort = ObjectSerializer.DeserializeInt32(data, ref index);
			_referenceFrameName = ObjectSerializer.DeserializeString(data, ref index);
			_pitchRollCorrectorFile = ObjectSerializer.DeserializeString(data, ref index);
            _defaultPceFilterInterval = ObjectSerializer.DeserializeInt32(data, ref index);
			_logDataPlayTimeScale = ObjectSerializer.DeserializeDouble(data, ref index);
			_maxDetectorSampleCount	= ObjectSerializer.DeserializeInt32(data, ref index);
			_maxDetectorSampleTime = ObjectSerializer.DeserializeInt32(data, ref index);
			_useTransmitterOffsetCone = ObjectSerializer.DeserializeBoolean(data, ref index);
			_transmitterRotationOptimization = ObjectSerializer.DeserializeBoolean(data, ref index);
			_frameMinTriangulationAngle = ObjectSerializer.DeserializeDouble(data, ref index);
			_frameMinValidRayCount = ObjectSerializer.DeserializeInt32(data, ref index);
			_detectorTrangulation = ObjectSerializer.DeserializeBoolean(data, ref index);
			_farFieldExponent = ObjectSerializer.DeserializeDouble(data, ref index);
			_detectorMinValidDist = ObjectSerializer.DeserializeDouble(data, ref index);
			_detectorMaxValidDist = ObjectSerializer.DeserializeDouble(data, ref index);
			_detectorMaxValidPitch = ObjectSerializer.DeserializeDouble(data, ref index);
			_detectorMaxValidPlaneOffset = ObjectSerializer.DeserializeDouble(data, ref index);
			_bundlingIterations = ObjectSerializer.DeserializeInt32(data, ref index);
			_continuousDataLog = ObjectSerializer.DeserializeBoolean(data, ref index);
			_useMUXReferenceDetectors = ObjectSerializer.DeserializeBoolean(data, ref index);
			_recycleLogData = ObjectSerializer.DeserializeBoolean(data, ref index);
			// Fields not carried in the stream keep their current values; every field Serialize
			// writes is read here, so a received object matches the sender.
			_showTimeSyncStatus = ObjectSerializer.DeserializeBoolean(data, ref index);
		}
		#endregion
	}

}
