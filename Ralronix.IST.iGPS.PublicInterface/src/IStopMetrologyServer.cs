/*
 * Declares a read-only boolean Ret result, implemented by StopMetrologyServerMessage.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IStopMetrologyServer
    {
        bool Ret { get; } 
    }
}
