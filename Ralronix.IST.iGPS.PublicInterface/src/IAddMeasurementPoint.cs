/*
 * Declares one read-only boolean, Ret, for implementers to report a result.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IAddMeasurementPoint
    {
        bool Ret { get; }
    }
}
