namespace BrivaBex
{
    /// <summary>
    /// Raised by Port with the data read from the serial port.
    /// </summary>
    public delegate void PortDataReceived(object sender, PortData data);
}
