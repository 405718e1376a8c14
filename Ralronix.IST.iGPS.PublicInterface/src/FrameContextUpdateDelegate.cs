/*
 * Callback signature taking a frame name and its status context data.
 */
using Ralronix.MetrologyData.StatusData;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public delegate void FrameContextUpdateDelegate(string framename, FrameStatusContextData context);
}
