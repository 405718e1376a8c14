namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Marks the request that starts collecting bundle data.
    /// </summary>
    public interface IStartCollectingData
    {
    }
}
