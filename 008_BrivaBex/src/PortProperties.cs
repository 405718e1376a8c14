using System.IO.Ports;

namespace BrivaBex
{
    /// <summary>
    /// The settings of one serial port. Port applies them in its constructor, so the defaults are
    /// valid ones: 9600 baud, 8 data bits, no parity, one stop bit, RTS off, text mode.
    /// </summary>
    public class PortProperties
    {
        public PortProperties(string portName)
        {
            PortName = portName;
            BaudRate = 9600;
            DataBits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            RequestToSend = false;
            DiscardNull = false;
            DataMode = DataMode.Text;
        }

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public bool RequestToSend { get; set; }
        public bool DiscardNull { get; set; }
        public DataMode DataMode { get; set; }

        /// <summary>
        /// Nothing stores port settings, so every port starts with the defaults.
        /// </summary>
        public static PortProperties ReadPortProperties(string portName)
        {
            return new PortProperties(portName);
        }

        /// <summary>
        /// Nothing reads saved settings back (see ReadPortProperties), so there is nothing to store.
        /// </summary>
        public static void SavePortProperties(PortProperties properties)
        {
        }
    }
}
