/*
 * Describes a frame's name, stable status and detectors, with a lookup of each detector's health
 * by name.
 */
using Ralronix.Core.Math;
using Ralronix.MetrologyData.StatusData;


namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IFrameHealth
    {
        string Name { get; }
        int DetectorsCount { get; }
        string[] Detectors { get; }
        IDetectorHealth GetDetectorHealth(string detectorName);

        FrameStableStatus Status { get; }
    }

}
