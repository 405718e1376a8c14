/*
 * Summarizes a frame as read-only properties: name, position, stable status, and counts of all,
 * good and poor detectors.
 */
using Ralronix.Core.Math;
using Ralronix.MetrologyData.StatusData;


namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IFrameInformation
    {
        string Name { get; }
        Position3D Position { get; }
        int Detectors { get; }
        int GoodDetectors { get; }
        int PoorDetectors { get; }
        FrameStableStatus Status { get; }
    }
}
