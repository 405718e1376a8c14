/*
 * Exposes one read-only metrology setup data object through SetupData.
 */
using Ralronix.MetrologyData.SetupData;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface ICompleteSetupData
    {
        IMetrologySetupData SetupData { get; }
    }
}
