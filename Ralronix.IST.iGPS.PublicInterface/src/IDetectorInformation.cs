namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Detector health together with its network rms error value.
    /// </summary>
    public interface IDetectorInformation
    {
        IDetectorHealth Health { get; }
        double Error { get; } // network rms error for this device
    }
}
