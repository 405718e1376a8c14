/*
 * Describes a detector by name, with its visible transmitters and an error lookup for each
 * transmitter.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IDetectorHealth
    {
        string Name { get; }
        int TransmittersCount { get; }
        string[] VisibleTransmitters { get; }
        double GetTransmitterError(string transmitterName);
    }

}
