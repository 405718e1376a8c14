/*
 * Contract for the program-wide user settings. It holds limits on agents and detector sampling,
 * frame and detector validity thresholds, bundling, logging and replay switches, endpoints for a
 * frame manager and a watch agent, and paths for correction and estimator files. Every member is
 * read-write, so any holder of the interface can change any setting.
 */
namespace Ralronix.MetrologyData.SetupData
{
    public interface IUserConfigData
    {
        bool EnableGrouping { get; set; }
        /// <summary>
        /// Per-agent and per-detector limits; the contract gives no unit or allowed range, so
        /// callers should check values before use.
        /// </summary>
        int MaxAgentPces { get; set; }
        int MaxAgentTransmitters { get; set; }
        int MaxDetectorSampleCount { get; set; }
        int MaxDetectorSampleTime { get; set; }

        bool UseTransmitterOffsetCone { get; set; }
        bool TransmitterRotationOptimization { get; set; }

        /// <summary>
        /// Frame limits are plain numbers with no unit stated in this contract.
        /// </summary>
        double FrameMinTriangulationAngle { get; set; }
        int FrameMinValidRayCount { get; set; }
        bool DetectorTrangulation { get; set; }
        bool UseOutlierScaling { get; set; }
        double FarFieldExponent { get; set; }
        

        /// <summary>
        /// Each endpoint is a separate string address and int port, as with the watch agent
        /// settings below.
        /// </summary>
        string FrameManagerAddress { get; set; }
        int FrameManagerPort { get; set; }
        bool ReportScaleBarErrors { get; set; }

        string ReferenceFrameName { get; set; }

        double FrameBounceTol { get; set; }

        /// <summary>
        /// Detector validity limits are doubles; nothing in the contract ensures that the minimum
        /// stays below the maximum.
        /// </summary>
        double DetectorMinValidDist { get; set; }
        double DetectorMaxValidDist { get; set; }
        double DetectorMaxValidPitch { get; set; }
        double DetectorMaxValidPlaneOffset { get; set; }
        double TransmitterAcceptableError { get; set; }

        int UpdateInterval { get; set; }
        bool UseBundling { get; set; }
        int BundlingIterations { get; set; }
        bool ContinuousDataLog { get; set; }
        string StrobeEstimatorFile { get; set; }
        string PitchRollCorrectorFile { get; set; }
        bool UseMUXReferenceDetectors { get; set; }

        int NoiseFloor { get; set; }
        int NoiseThreshold { get; set; }

        string CorrectionFilePath { get; set; }
        string IgnoredRayFilePath{get;set;}

        /// <summary>
        /// Log-related switches; the play time scale further down is a double, so fractional scales
        /// can be stored.
        /// </summary>
        bool RuningFromLog { get; set; }
        bool RecycleLogData { get; set; }
        string LocalMacAddress { get; set; }

        string DefaultCorrectionFile { get; set; }
        string WatchAgentAddress { get; set; }
        int WatchAgentPort { get; set; }
        int DefaultPceFilterInterval { get; set; }

        double LogDataPlayTimeScale { get; set; }
        bool InitiallyStartSurveyor { get; set; }

        bool ShowTimeSyncStatus { get; set; }
    }
}
