using System;
using System.Text;

namespace BrivaBex
{
    /// <summary>
    /// One chunk of data read from or written to a serial port, as text and as bytes. A PortData
    /// made with no data is not valid.
    /// </summary>
    public class PortData : ICloneable
    {
        string _dataText;
        byte[] _dataBytes;
        bool _validData;

        public PortData()
        {
            _dataText = string.Empty;
            _dataBytes = new byte[0];
            _validData = false;
        }

        public PortData(string text)
        {
            _dataText = text;
            _dataBytes = Encoding.ASCII.GetBytes(text);
            _validData = true;
        }

        public PortData(byte[] data)
        {
            _dataBytes = data;
            _dataText = Encoding.ASCII.GetString(data);
            _validData = true;
        }

        public bool ValidData
        {
            get
            {
                return _validData;
            }
            set
            {
                _validData = value;
            }
        }

        public string DataText
        {
            get
            {
                return _dataText;
            }
        }

        public byte[] DataBytes
        {
            get
            {
                return _dataBytes;
            }
        }

        public object Clone()
        {
            PortData copy = new PortData();
            copy._dataText = _dataText;
            copy._dataBytes = (byte[])_dataBytes.Clone();
            copy._validData = _validData;
            return copy;
        }

        /// <summary>
        /// The received text, which FormAvailableFrames compares with the button names.
        /// </summary>
        public override string ToString()
        {
            return _dataText;
        }
    }
}
