using System.IO.Ports;

namespace BrivaBex
{
    /// <summary>
    /// The settings of one serial port. Port applies them in its constructor, so the defaults are
    /// valid ones: 9600 baud, 8 data bits, no parity, one stop bit, RTS off, text mode.
    /// </summary>
    public class PortProperties
    {
        string _portName;
        int _baudRate;
        int _dataBits;
        Parity _parity;
        StopBits _stopBits;
        bool _requestToSend;
        bool _discardNull;
        DataMode _dataMode;

        public PortProperties(string portName)
        {
            _portName = portName;
            _baudRate = 9600;
            _dataBits = 8;
            _parity = Parity.None;
            _stopBits = StopBits.One;
            _requestToSend = false;
            _discardNull = false;
            _dataMode = DataMode.Text;
        }

        public string PortName
        {
            get
            {
                return _portName;
            }
            set
            {
                _portName = value;
            }
        }

        public int BaudRate
        {
            get
            {
                return _baudRate;
            }
            set
            {
                _baudRate = value;
            }
        }

        public int DataBits
        {
            get
            {
                return _dataBits;
            }
            set
            {
                _dataBits = value;
            }
        }

        public Parity Parity
        {
            get
            {
                return _parity;
            }
            set
            {
                _parity = value;
            }
        }

        public StopBits StopBits
        {
            get
            {
                return _stopBits;
            }
            set
            {
                _stopBits = value;
            }
        }

        public bool RequestToSend
        {
            get
            {
                return _requestToSend;
            }
            set
            {
                _requestToSend = value;
            }
        }

        public bool DiscardNull
        {
            get
            {
                return _discardNull;
            }
            set
            {
                _discardNull = value;
            }
        }

        public DataMode DataMode
        {
            get
            {
                return _dataMode;
            }
            set
            {
                _dataMode = value;
            }
        }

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
