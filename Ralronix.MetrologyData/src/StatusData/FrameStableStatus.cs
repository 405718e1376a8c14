/*
 * Stability states for a frame; reordering members changes their underlying int values.
 */
using System;

namespace Ralronix.MetrologyData.StatusData
{
    [Serializable()]
    public enum FrameStableStatus
    {
        Moving,
        Stable,
        Unknown,
        NotSet,
        UnBuildable
    };
}
