using Ralronix.Core.Math;
using System.Collections.ObjectModel;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Transmitter health, listing visible monuments by name and the detector health seen for this
    /// transmitter.
    /// </summary>
    public interface ITransmitterHealth
    {
        string Name { get; }
        Position3D Position { get; } // position info for the transmitter
        double Error { get; } // error bundle rms 
        ReadOnlyCollection<string> VisibleMonuments { get; }
        ReadOnlyCollection<IDetectorHealth> Detectors { get; }
    }
}
