/*
 * Declares a read-only boolean Ret result, implemented by RemoveMeasurementPointMessage.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IRemoveMeasurementPoint
    {
        bool Ret { get; }
    }

}
