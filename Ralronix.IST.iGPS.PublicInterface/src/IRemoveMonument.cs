/*
 * Declares a read-only boolean Ret result, implemented by RemoveMonumentMessage.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IRemoveMonument
    {
        bool Ret { get; }
    }

}
