/*
 * Declares a single read-only boolean property, Ret, that implementers must expose.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IAddMonument
    {
        bool Ret { get; } 
    }
}
