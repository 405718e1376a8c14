namespace BrivaBex
{
    /// <summary>
    /// How a Port reads and writes: Text lines ended by CR LF, or raw bytes.
    /// </summary>
    public enum DataMode
    {
        Text,
        Binary
    }
}
