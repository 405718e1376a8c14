/*
 * Carries a metrology setup data object, read through the SetupData property.
 */
using Ralronix.MetrologyData.SetupData;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IUploadSetupData
    {
        IMetrologySetupData SetupData { get; }
    }
}
