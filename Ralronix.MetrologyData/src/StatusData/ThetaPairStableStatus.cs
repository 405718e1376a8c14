/*
 * Stability states for a theta pair, with the same first seven members in the same order as
 * DetectorStableStatus.
 */
using System;

namespace Ralronix.MetrologyData.StatusData
{
    [Serializable()]
    public enum ThetaPairStableStatus
    {
        Missing,
        Moving,
        Unstable,
        Shifted,
        Adjusted,
        Stable,
        Unknown
    };
}
