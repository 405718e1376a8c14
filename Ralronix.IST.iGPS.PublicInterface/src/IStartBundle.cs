/*
 * Declares one read-only boolean, Alltransmitter, for implementers to expose.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IStartBundle
    {
        bool Alltransmitter { get; }
    }
}
