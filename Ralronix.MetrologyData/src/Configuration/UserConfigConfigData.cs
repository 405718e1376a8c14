/*
 * Exposes the user settings as read/write properties that keep no state of their own: every getter
 * and setter forwards straight to the matching member of _UserConfigConfig, a public
 * IUserConfigData field that starts as a new UserConfigurationData. Because the class both
 * implements IUserConfigData and wraps one, it can stand in wherever that interface is expected,
 * while the values live in the wrapped object. Replacing the field redirects every property at
 * once, so later reads come from the new object and earlier writes stay with the old one.
 */
using Ralronix.Core.Configuration;
using Ralronix.MetrologyData.SetupData;
using System.CodeDom.Compiler;
using System.Configuration;

namespace Ralronix.MetrologyData.Configuration
{
	/// <summary>
	/// This class holds the user configuration config data.
	/// </summary>
	public class UserConfigConfigData : ConfigurationContainer, IUserConfigData
	{

		/// <summary>
		/// Reads and writes go through to _UserConfigConfig with no check or conversion, so a value
		/// set here is exactly what the backing object holds, and any other holder of that object
		/// sees it.
		/// </summary>
		public bool InitiallyStartSurveyor 
		{
			get
			{return _UserConfigConfig.InitiallyStartSurveyor;}
			set
			{_UserConfigConfig.InitiallyStartSurveyor = value;}
		}
		
		public bool EnableGrouping 
		{
			get
			{return _UserConfigConfig.EnableGrouping;}
			set
			{_UserConfigConfig.EnableGrouping = value;}
		}
		
		/// <summary>
		/// MaxAgentPces in this App instance.
		/// </summary>
		public int MaxAgentPces 
		{
			// No limit is enforced here; zero or negative counts reach the backing object
			// unchanged.
			get
			{return _UserConfigConfig.MaxAgentPces;}
			set
			{_UserConfigConfig.MaxAgentPces = value;}
		}
		
		/// <summary>
		/// MaxAgentTransmitters in this App instance.
		/// </summary>
		public int MaxAgentTransmitters 
		{
			get
			{return _UserConfigConfig.MaxAgentTransmitters;}
			set
			{_UserConfigConfig.MaxAgentTransmitters = value;}
		}
		
		/// <summary>
		/// MaxSampleCount.
		/// </summary>
		public int MaxDetectorSampleCount 
		{
			// Count and time are stored separately; setting one does not change the other.
			get
			{return _UserConfigConfig.MaxDetectorSampleCount;}
			set
			{_UserConfigConfig.MaxDetectorSampleCount = value;}
		}
		
		/// <summary>
		/// MaxSampleTime.
		/// </summary>
		public int MaxDetectorSampleTime
		{
			get
			{return _UserConfigConfig.MaxDetectorSampleTime;}
			set
			{_UserConfigConfig.MaxDetectorSampleTime = value;}
		}
		
		public bool UseTransmitterOffsetCone 
		{
			get
			{return _UserConfigConfig.UseTransmitterOffsetCone;}
			set
			{_UserConfigConfig.UseTransmitterOffsetCone = value;}
		}
		
		/// <summary>
		/// If transmitters allow to change rotation.
		/// </summary>
		public bool TransmitterRotationOptimization 
		{
			get
			{return _UserConfigConfig.TransmitterRotationOptimization;}
			set
			{_UserConfigConfig.TransmitterRotationOptimization = value;}
		}
		
		/// <summary>
		/// Frames: min allowable trangulation angle between 2 rays .
		/// </summary>
		/// <value>The frame min triangulation angle.</value>
		public double FrameMinTriangulationAngle 
		{
			// Passed through as a plain double; no unit conversion or range check happens in this
			// class.
			get
			{return _UserConfigConfig.FrameMinTriangulationAngle;}
			set
			{_UserConfigConfig.FrameMinTriangulationAngle = value;}
		}


		public int FrameMinValidRayCount 
		{
			get
			{return _UserConfigConfig.FrameMinValidRayCount;}
			set
			{_UserConfigConfig.FrameMinValidRayCount = value;}
		}
		
		/// <summary>
		/// The property name, spelling included, matches the IUserConfigData member it implements,
		/// so renaming it means renaming the interface member and the backing member too.
		/// </summary>
		public bool DetectorTrangulation 
		{
			get
			{return _UserConfigConfig.DetectorTrangulation;}
			set
			{_UserConfigConfig.DetectorTrangulation = value;}
		}
		
		public bool UseOutlierScaling 
		{
			get
			{return _UserConfigConfig.UseOutlierScaling;}
			set
			{_UserConfigConfig.UseOutlierScaling = value;}
		}
		
		public double FarFieldExponent 
		{
			get
			{return _UserConfigConfig.FarFieldExponent;}
			set
			{_UserConfigConfig.FarFieldExponent = value;}
		}


		/// <summary>
		/// FrameManager IP address on local network.
		/// </summary>
		public string FrameManagerAddress 
		{
			// The address string is passed through unparsed; no format check happens here.
			get
			{return _UserConfigConfig.FrameManagerAddress;}
			set
			{_UserConfigConfig.FrameManagerAddress = value;}
		}
		
		/// <summary>
		/// FrameManager Port on local network.
		/// </summary>
		public int FrameManagerPort 
		{
			// Any int is accepted, including values outside the valid port range.
			get
			{return _UserConfigConfig.FrameManagerPort;}
			set
			{_UserConfigConfig.FrameManagerPort = value;}
		}
		
		public bool ReportScaleBarErrors
		{
			get
			{return _UserConfigConfig.ReportScaleBarErrors;}
			set
			{_UserConfigConfig.ReportScaleBarErrors = value;}
		}
		
		public string ReferenceFrameName 
		{
			get
			{return _UserConfigConfig.ReferenceFrameName;}
			set
			{_UserConfigConfig.ReferenceFrameName = value;}
		}

		public double FrameBounceTol
		{
			get
			{return _UserConfigConfig.FrameBounceTol;}
			set
			{_UserConfigConfig.FrameBounceTol = value;}
		}
		
		/// <summary>
		/// Min and max distance are set independently; nothing here keeps DetectorMinValidDist
		/// below DetectorMaxValidDist.
		/// </summary>
		public double DetectorMinValidDist 
		{
			get
			{return _UserConfigConfig.DetectorMinValidDist;}
			set
			{_UserConfigConfig.DetectorMinValidDist = value;}
		}
		
		public double DetectorMaxValidDist 
		{
			get
			{return _UserConfigConfig.DetectorMaxValidDist;}
			set
			{_UserConfigConfig.DetectorMaxValidDist = value;}
		}
		
		public double DetectorMaxValidPitch 
		{
			get
			{return _UserConfigConfig.DetectorMaxValidPitch;}
			set
			{_UserConfigConfig.DetectorMaxValidPitch = value;}
		}

		public double DetectorMaxValidPlaneOffset
		{
			get
			{return _UserConfigConfig.DetectorMaxValidPlaneOffset;}
			set
			{_UserConfigConfig.DetectorMaxValidPlaneOffset = value;}
		}
		
		public double TransmitterAcceptableError 
		{
			get
			{return _UserConfigConfig.TransmitterAcceptableError;}
			set
			{_UserConfigConfig.TransmitterAcceptableError = value;}
		}
		
		/// <summary>
		/// Stored as a plain int; no unit is applied or checked in this class.
		/// </summary>
		public int UpdateInterval 
		{
			get
			{return _UserConfigConfig.UpdateInterval;}
			set
			{_UserConfigConfig.UpdateInterval = value;}
		}

		public bool UseBundling
		{
			get
			{return _UserConfigConfig.UseBundling;}
			set
			{_UserConfigConfig.UseBundling = value;}
		}
		
		/// <summary>
		/// The iteration count is held apart from UseBundling; setting it does not turn bundling
		/// on.
		/// </summary>
		public int BundlingIterations
		{
			get
			{return _UserConfigConfig.BundlingIterations;}
			set
			{_UserConfigConfig.BundlingIterations = value;}
		}
		
		public bool ContinuousDataLog 
		{
			get
			{return _UserConfigConfig.ContinuousDataLog;}
			set
			{_UserConfigConfig.ContinuousDataLog = value;}
		}


		/// <summary>
		/// File paths are stored as given; nothing in this class checks that the file exists or can
		/// be read.
		/// </summary>
		public string StrobeEstimatorFile
		{
			get
			{return _UserConfigConfig.StrobeEstimatorFile;}
			set
			{_UserConfigConfig.StrobeEstimatorFile = value;}
		}
		
		public string PitchRollCorrectorFile
		{
			get
			{return _UserConfigConfig.PitchRollCorrectorFile;}
			set
			{_UserConfigConfig.PitchRollCorrectorFile = value;}
		}
		
		public bool UseMUXReferenceDetectors 
		{
			get
			{return _UserConfigConfig.UseMUXReferenceDetectors;}
			set
			{_UserConfigConfig.UseMUXReferenceDetectors = value;}
		}

		
		public int NoiseFloor 
		{
			get
			{return _UserConfigConfig.NoiseFloor;}
			set
			{_UserConfigConfig.NoiseFloor = value;}
		}
		
		/// <summary>
		/// NoiseFloor and NoiseThreshold are independent values; no ordering between them is kept
		/// here.
		/// </summary>
		public int NoiseThreshold
		{
			get
			{return _UserConfigConfig.NoiseThreshold;}
			set
			{_UserConfigConfig.NoiseThreshold = value;}
		}


		public string CorrectionFilePath 
		{
			get
			{return _UserConfigConfig.CorrectionFilePath;}
			set
			{_UserConfigConfig.CorrectionFilePath = value;}
		}
		
		public string IgnoredRayFilePath
		{
			get
			{return _UserConfigConfig.IgnoredRayFilePath;}
			set
			{_UserConfigConfig.IgnoredRayFilePath = value;}
		}
		
		/// <summary>
		/// The name is kept as spelled, as with DetectorTrangulation, because it must match the
		/// interface member.
		/// </summary>
		public bool RuningFromLog 
		{
			get
			{return _UserConfigConfig.RuningFromLog;}
			set
			{_UserConfigConfig.RuningFromLog = value;}
		}

		
		public string LocalMacAddress 
		{
			get
			{return _UserConfigConfig.LocalMacAddress;}
			set
			{_UserConfigConfig.LocalMacAddress = value;}
		}

		public string DefaultCorrectionFile
		{
			get
			{return _UserConfigConfig.DefaultCorrectionFile;}
			set
			{_UserConfigConfig.DefaultCorrectionFile = value;}
		}
		
		/// <summary>
		/// Address and port of the watch agent are separate settings, so changing one leaves the
		/// other as it was.
		/// </summary>
		public string WatchAgentAddress 
		{
			get
			{return _UserConfigConfig.WatchAgentAddress;}
			set
			{_UserConfigConfig.WatchAgentAddress = value;}
		}

		
		public int WatchAgentPort 
		{
			get
			{return _UserConfigConfig.WatchAgentPort;}
			set
			{_UserConfigConfig.WatchAgentPort = value;}
		}
		
		
		public int DefaultPceFilterInterval 
		{
			get
			{return _UserConfigConfig.DefaultPceFilterInterval;}
			set
			{_UserConfigConfig.DefaultPceFilterInterval = value;}
		}
		
		public double LogDataPlayTimeScale 
		{
			get
			{return _UserConfigConfig.LogDataPlayTimeScale;}
			set
			{_UserConfigConfig.LogDataPlayTimeScale = value;}
		}
		
		public bool RecycleLogData
		{
			get
			{return _UserConfigConfig.RecycleLogData;}
			set
			{_UserConfigConfig.RecycleLogData = value;}
		}


		/// <summary>
		/// A new setting needs a member on IUserConfigData, a matching one on the class assigned to
		/// _UserConfigConfig and a forwarding property here, or the interface is not satisfied.
		/// </summary>
		public bool ShowTimeSyncStatus
		{
			get
			{return _UserConfigConfig.ShowTimeSyncStatus;}
			set
			{_UserConfigConfig.ShowTimeSyncStatus = value;}
		}
		

		// A reference to UserConfigData.
		public IUserConfigData _UserConfigConfig = new UserConfigurationData();
	}
}
