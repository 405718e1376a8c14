/*
 * Six monument states; unlike the other status enums here, it lacks the Serializable attribute.
 */
namespace Ralronix.MetrologyData.StatusData
{
    public enum MonumentStatus
    {
        Missing, Moving, Shifted, Stable, Omitted, Unknown
    };
}
