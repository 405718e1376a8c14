/*
 * Numbers the request kinds as 16-bit codes in blocks of 4096: frame queries and subscriptions,
 * health checks, bundle calibration, and setup data with metrology-server control.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// The ushort underlying type caps every code at 65535, so at most fifteen blocks of 4096 fit
    /// above Empty.
    /// </summary>
    public enum Request : ushort
    {
        /// <summary>
        /// Zero lies outside every block, so it differs from all real requests and is also what
        /// default(Request) yields.
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Each block starts at a multiple of 4096 (0x1000), so the top four bits name the group
        /// and the low twelve bits the entry; 4097 is 0x1001, the second frame request.
        /// </summary>
        GetAvailableFrames = 4096,
        GetFramePosition = 4097,
        SetReferenceFrame = 4098,
        GetDelta = 4099,
        RegisterForFrameUpdates = 4100,
        UnRegisterForFrameUpdates = 4101,
        GetFrameByDescriptionID = 4102,
        RegisterForFrameContextUpdates = 4103,
        UnRegisterForFrameContextUpdates = 4104,

        /// <summary>
        /// For example, GetTransmitterHealth 8197 is 0x2005, the sixth entry of the health block.
        /// </summary>
        CheckIGpsHealth = 8192,
        CheckIGpsTransmittersHealth = 8193,
        CheckIGpsMonumentsHealth = 8194,
        CheckFrameHealth = 8195,
        GetTransmittersHealth = 8196,
        GetTransmitterHealth = 8197,
        GetMonumentsHealth = 8198,
        GetMonumentHealth = 8199,
        GetFramesHealth = 8200,
        GetFrameHealth = 8201,
        GetDetectorHealth = 8202,
        GetGpsNetworkHealth = 8203,
        GetDetectorTransmittersHealth = 8204,
        GetDetectorsTransmittersHealth = 8205,
        GetMonumentTransmittersHealth = 8206,
        GetMonumentsTransmittersHealth = 8207,
        CompleteStatusData = 8208,
        ThetaPairStatus = 8209,
        ThetaPairStatusData = 8210,

        GetBundleStatus = 12288,
        GetBundlePointsStatus = 12289,
        StartBundle = 12290,
        ResetBundle = 12291,
        StartCollectingData = 12292,
        StopCollectingData = 12293,
        AddMeasurementPoint = 12294,
        RemoveMeasurementPoint = 12295,
        SetBundleFrameReference = 12296,
        AddMonument = 12297,
        RemoveMonument = 12298,
        EnableFrame = 12299,
        DisableFrame = 12300,
        RegisterForCalibrationUpdates = 12301,
        UnRegisterForCalibrationUpdates = 12302,
        LoadBundleData = 12303,
        SaveBundleData = 12304,

        /// <summary>
        /// The 0x4000 block holds setup data and, from 16386 on, metrology-server control and
        /// status.
        /// </summary>
        CompleteSetupData = 16384,
        UploadSetupData = 16385,

        StartMetrologyServer = 16386,
        StopMetrologyServer = 16387,
        QuarrySurveyorStatus = 16388
    }
}
