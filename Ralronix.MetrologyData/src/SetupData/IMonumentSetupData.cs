/*
 * Contract for a detector's setup that adds an enable flag, a position, and temperature values
 * with a switch for temperature compensation.
 */
using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.SetupData
{
    public interface IMonumentSetupData : IDetectorSetupData
    {
        bool Enabled { get; set; }
        Position3D Position { set; get; }
        double MeasuredTemp { set; get; }
        double CET { set; get; }
        double CurrentTemp { get; set; }
        bool UseTempCompensation { get; set; }
    }
}
