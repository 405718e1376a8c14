/*
 * Requires implementers to expose one read-only boolean result, Ret.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IEnableFrame
    {
        bool Ret { get; } 
    }

}
