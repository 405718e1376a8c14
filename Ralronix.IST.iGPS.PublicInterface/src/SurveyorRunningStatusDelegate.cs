/*
 * Signature for handlers of surveyor running-state changes; the flag is named started.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public delegate void SurveyorRunningStatusDelegate(bool started);
}
