namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Marks the request that stops collecting bundle data.
    /// </summary>
    public interface IStopCollectingData
    {
    }
}
