/*
 * Exposes a single metrology device status object through StatusData.
 */
using Ralronix.MetrologyData.StatusData;
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IMetrologyStatusDataAll
    {
        IMetrologyDeviceStatus StatusData { get; }
    }
}
