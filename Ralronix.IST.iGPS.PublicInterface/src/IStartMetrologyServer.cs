/*
 * Declares a read-only boolean Ret result, implemented by StartMetrologyServerMessage.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IStartMetrologyServer
    {
        bool Ret { get; }
    }

}
