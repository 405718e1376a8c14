/*
 * Declares one read-only boolean, SurveyorStatus, for implementers to expose.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IQuarrySurveyorStatusMessage
    {
        bool SurveyorStatus { get; }
    }
}
