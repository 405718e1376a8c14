/*
 * Callback signature taking a frame name and that frame's position.
 */
using Ralronix.Core.Math;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public delegate void FrameUpdateDelegate(string frameName, Position3D framePosition);

}
