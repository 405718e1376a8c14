/*
 * Declares a single read-only boolean result property named Ret.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IDisableFrame
    {
        bool Ret { get; }
    }

}
