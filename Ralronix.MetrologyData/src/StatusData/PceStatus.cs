/*
 * Connection states of a PCE, reported through IPCEStatusData.Status.
 */
using System;

namespace Ralronix.MetrologyData.StatusData
{
    [Serializable()]
    public enum PCEStatus
    {
        Connected,
        NotConnected,
        NotResponding,
        Unknown
    };
}
