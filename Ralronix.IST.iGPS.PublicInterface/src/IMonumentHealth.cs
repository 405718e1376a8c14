/*
 * Describes a monument by name, position and error, plus the health of each transmitter it can
 * see.
 */
using Ralronix.Core.Math;
using System.Collections.ObjectModel;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IMonumentHealth
    {
        string Name { get; }
        Position3D Position { get; }  // position info for the monument
        double Error { get; } 
        ReadOnlyCollection<ITransmitterHealth> VisibleTransmitters { get; }
    }

}
