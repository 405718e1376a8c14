/*
 * Describes a PCE by name, status, agent id, PCEType, detector mux index and active index,
 * together with its detectors' health.
 */
using Ralronix.MetrologyData.StatusData;
using Ralronix.MetrologyData;
using System.Collections.ObjectModel;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IPceHealth
    {
        string Name { get; }
        PCEStatus Status { get; }
        int AgentID { get; }
        PCEType PCEType { get; }
        int DetectorMuxIndex { get; }
        int PceActiveIndex { get; }
        ReadOnlyCollection<IDetectorHealth> Detectors { get; }
    }

}
