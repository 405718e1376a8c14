/*
 * Keeps one dictionary of serial ports keyed by name, filled by a lazily created shared manager
 * that adds a Port for each name the system reports and hands ports out by name or by enumeration
 * position. Each Port wraps a SerialPort, applies properties loaded at construction, and collects
 * incoming data either from the SerialPort.DataReceived event or, on Mono, from a polling thread.
 * Both paths go through ReadDataFromPort under one lock and store the latest valid result, which
 * callers fetch with GetLastReceivedData or receive through the DataAvailable event.
 * StartListening must open the port before any data flows, and StopListening closes it, which also
 * ends the polling loop.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Runtime.CompilerServices;

namespace BrivaBex
{
    public class SerialPortsManager
    {
        /// <summary>
        /// Set by the first GetPortManager call and returned from then on; the public constructor
        /// still lets other code build separate managers with their own dictionaries.
        /// </summary>
        static SerialPortsManager _instance;
        Dictionary<string, Port> _comPorts;

        public static SerialPortsManager GetPortManager()
        {
            if (_instance == null)
            {
                _instance = new SerialPortsManager();
            }

            return _instance;
        }

        public Dictionary<string, Port> ComPorts
        {
            get 
            {
                return _comPorts;
            }
        }

        public SerialPortsManager()
        {
            _comPorts = new Dictionary<string, Port>();

            ReScanAttachedPorts();
        }

        /// <summary>
        /// Only adds names not yet present, so existing Port objects keep their state and a port
        /// that has vanished stays listed; a first scan of COM1 and COM3 followed by one of COM1
        /// and COM4 leaves COM1, COM3 and COM4.
        /// </summary>
        public void ReScanAttachedPorts()
        {
            string[] portNames = SerialPort.GetPortNames();

            foreach (string  portName in portNames)
            {
                if (!_comPorts.ContainsKey(portName))
                {
                    _comPorts.Add(portName, new Port(portName));
                }
            }
        }

        public Port this[string portName]
        {
            get
            {
                if (_comPorts.ContainsKey(portName))
                {
                    return _comPorts[portName];
                }

                throw new ArgumentException(portName + " is not an availabnle port");
            }
        }

        /// <summary>
        /// Counts through the values in dictionary enumeration order until the count equals index.
        /// A negative index passes the Count check but never matches, so it also ends in
        /// ArgumentException.
        /// </summary>
        public Port this[int index]
        {
            get
            {
                if (_comPorts.Count > index)
                {
                    int count = 0;
                    foreach (Port port in _comPorts.Values)
                    {
                        if (count == index)
                        {
                            return port;
                        }
                        count++;
                    }
                }

                throw new ArgumentException(index.ToString() + " is not an availabnle port");
            }
        }

        public int Count 
        { 
            get
            {
                return _comPorts.Count;
            }
        }

        /// <summary>
        /// Closes every port that is open; the ports stay in the dictionary and StartListening can
        /// open them again.
        /// </summary>
        public void Dispose()
        {
            foreach (Port port in _comPorts.Values)
            {
                if (port.IsListening())
                {
                    port.StopListening();
                }
            }
        }
    }

    /// <summary>
    /// Owns one SerialPort and the last valid data read from it; _dataLock guards _lastReceivedData
    /// and _partialLine between callers and the receive thread.
    /// </summary>
    public class Port
    {
        /// <summary>
        /// Named after the upper-cased port name, so every process creating a Port for the same
        /// name opens the same system mutex; it is created unowned.
        /// </summary>
        Mutex _portMutex;

        string _portName;

        PortData _lastReceivedData;

        // Text mode: the start of a line whose CR LF has not arrived yet.
        string _partialLine = "";

        readonly object _dataLock = new object();
        
        SerialPort _serialPort;
        

        PortProperties _portProperties;

        public string PortName
        {
            get
            {
                return _portName;
            }
        }
        

        /// <summary>
        /// If the stored data is not valid, reads the port first; ReadData takes _dataLock again,
        /// which works because a Monitor lock is reentrant for the thread holding it. markRead set
        /// to true clears validity, so the next call reads the port again.
        /// </summary>
        public PortData GetLastReceivedData(bool markRead)
        {
            PortData ret;
            // The lock is a dedicated object shared with ReadData and the receive handler.
            lock (_dataLock)
            {
                if (!_lastReceivedData.ValidData)
                {
                    ReadData();
                }

                ret = (_lastReceivedData.Clone() as PortData);

                if (markRead)
                {
                    _lastReceivedData.ValidData = false;
                }
            }
            return ret;
        }

        public void ClearLastReceivedData()
        {
            lock (_dataLock)
            {
                _lastReceivedData.ValidData = false;
            }
        }

        // Define the event handler
        private event PortDataReceived DataReceived;

        // Define the event accessors
        public event PortDataReceived DataAvailable
        {
            // Synchronized on an instance accessor locks on this Port, so adding and removing
            // subscribers happen one at a time.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this.DataReceived += value;
            }

            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this.DataReceived -= value;
            }
        }

        public SerialPort SerialPort
        {
            get
            {
                return _serialPort;
            }
        }

        public PortProperties PortProperties
        {
            get
            {
                return _portProperties;
            }
            set
            {
                _portProperties = value;
            }
        }

        /// <summary>
        /// Edits whichever PortProperties object is current, so after SetProperties it changes the
        /// newly assigned object.
        /// </summary>
        public DataMode DataMode
        {
            get
            {
                return _portProperties.DataMode;
            }
            set
            {
                _portProperties.DataMode = value;
            }
        }

        /// <summary>
        /// ReadProperties runs last because SetProperties writes to _serialPort, which must exist
        /// by then; it replaces the PortProperties created a few lines earlier.
        /// </summary>
        public Port(string portName)
        {
            _portName = portName;

            _portProperties = new PortProperties(portName);

            // Create the serial port
            _serialPort = new SerialPort(portName);

            _lastReceivedData = new PortData();

            // Attach a method to be called
            //  when there is data waiting in the port's buffer
            _serialPort.DataReceived += new
                SerialDataReceivedEventHandler(port_DataReceived);

            //handler for errors
            _serialPort.ErrorReceived += new SerialErrorReceivedEventHandler(_serialPort_ErrorReceived);

            //handler for pin changed
            _serialPort.PinChanged += new SerialPinChangedEventHandler(_serialPort_PinChanged);
            
            _portMutex = new Mutex(false, _portName.ToUpper());

            ReadProperties();
        }

        public bool StartListening()
        {
            if (!_serialPort.IsOpen)
            {
                // Begin communications
                _serialPort.Open();
                // Drops text left from an earlier session so it is not put in front of the first
                // new line.
                _partialLine = "";

                // RTS and DiscardNull are applied here on every open, not in SetProperties.
                _serialPort.RtsEnable = _portProperties.RequestToSend;
                try
                {
                    _serialPort.DiscardNull = _portProperties.DiscardNull;
                }
                catch (NotImplementedException) { } // Mono has no DiscardNull setter.

                // Mono never raises SerialPort.DataReceived, so the port is polled instead.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    // A background thread does not keep the process alive, and its loop ends once
                    // the port is closed.
                    Thread poll = new Thread(PollReceivedData);
                    poll.IsBackground = true;
                    poll.Start();
                }
            }

            return _serialPort.IsOpen;
        }

        public bool StopListening()
        {
            if (_serialPort.IsOpen)
            {
                // Close port
                _serialPort.Close();
            }

            return !_serialPort.IsOpen;
        }

        public bool IsListening()
        {
            return _serialPort.IsOpen;
        }

        /// <summary>
        /// In text mode the command goes out as the PortData's text, otherwise as its bytes.
        /// </summary>
        public void SendData(string cmd)
        {
            PortData portData = new PortData(cmd);

            if (DataMode == DataMode.Text)
            {
                _serialPort.Write(portData.DataText);
            }
            else
            {
                _serialPort.Write(portData.DataBytes, 0, portData.DataBytes.Length);
            }
        }


        /// <summary>
        /// Replaces the stored data only when the read gave valid data; the clone is returned
        /// either way, so callers check ValidData.
        /// </summary>
        public PortData ReadData()
        {
            PortData ret;
            lock (_dataLock)
            {
                ret = ReadDataFromPort();

                if (ret.ValidData)
                {
                    _lastReceivedData = ret;
                }
            }

            return ret.Clone() as PortData;
        }

        /// <summary>
        /// Runs on the SerialPort event thread or the polling thread; the event is raised after the
        /// lock is released, so slow subscribers do not hold up other readers of the stored data.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            PortData portData;
            lock (_dataLock)
            {
                portData = ReadDataFromPort();

                if (portData.ValidData)
                {
                    _lastReceivedData = portData;
                }
            }

            if (portData.ValidData)
            {
                // Raise the event to notify subscribers.
                RaiseDataReceived(portData.Clone() as PortData);
            }
        }


        /// <summary>
        /// Stands in for the DataReceived event while the port is open.
        /// </summary>
        private void PollReceivedData()
        {
            while (_serialPort.IsOpen)
            {
                try
                {
                    // Calls the handler only when bytes are waiting; the null event arguments are
                    // not used by it.
                    if (_serialPort.BytesToRead > 0)
                    {
                        port_DataReceived(_serialPort, null);
                    }
                }
                catch (InvalidOperationException) { } // closed meanwhile
                catch (System.IO.IOException) { }
                // Checks for data about every 20 ms while the port is open.
                Thread.Sleep(20);
            }
        }

        private PortData ReadDataFromPort()
        {
            PortData portData = new PortData();

            if (DataMode == DataMode.Text)
            {
                // Text mode hands over the accumulated text once it ends with CR LF; a line whose
                // end has not arrived yet is kept, and the next read goes on with it.
                string fullData = _partialLine;
                // Example: "12.5\r" arrives and is kept as the partial line with no valid data;
                // "\n" arrives next, the text becomes "12.5\r\n" and is handed over as "12.5". If
                // "A\r\nB\r\n" arrives at once, one PortData holds "A\r\nB", since only the
                // trailing CR LF is trimmed.
                int bytes = _serialPort.BytesToRead;
                if (bytes > 0)
                {
                    do
                    {
                        fullData += _serialPort.ReadExisting();

                    } while (!fullData.EndsWith("\r\n") && _serialPort.BytesToRead > 0);

                    _partialLine = fullData.EndsWith("\r\n") ? "" : fullData;
                    if (_partialLine.Length == 0)
                    {
                        portData = new PortData(fullData.TrimEnd('\r', '\n'));
                    }
                }
            }
            else
            {
                // Reads exactly the number of bytes reported as waiting, then empties the input
                // buffer.
                int bytes = _serialPort.BytesToRead;

                if (bytes > 0)
                {
                    byte[] buffer = new byte[bytes];

                    _serialPort.Read(buffer, 0, bytes);

                    _serialPort.DiscardInBuffer();

                    portData = new PortData(buffer);
                }
            }

            return portData;
        }

        /// <summary>
        /// Subscribers receive this Port as sender and run on the thread that read the data.
        /// </summary>
        protected void RaiseDataReceived(PortData data)
        {
            // If there are any subscribers…
            if (DataReceived != null)
            {
                DataReceived(this, data);
            }
        }




        void _serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            
        }

        void _serialPort_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            
        }





        /// <summary>
        /// Only parity, baud rate, data bits and stop bits are copied to the SerialPort; handshake
        /// is set to none whatever the properties say.
        /// </summary>
        public void SetProperties(PortProperties properties)
        {
            _portProperties = properties;

            _serialPort.Parity = _portProperties.Parity;
            _serialPort.BaudRate = _portProperties.BaudRate;
            _serialPort.DataBits = _portProperties.DataBits;
            _serialPort.StopBits = _portProperties.StopBits;

            _serialPort.Handshake = Handshake.None;
        }

        void ReadProperties()
        {
            _portProperties = PortProperties.ReadPortProperties(PortName);

            SetProperties(_portProperties);
        }

        /// <summary>
        /// Writes the current properties through PortProperties.SavePortProperties.
        /// </summary>
        void SaveProperties()
        {
            PortProperties.SavePortProperties(_portProperties);
        }

        /// <summary>
        /// Removing new delegate instances works because delegates compare equal when target and
        /// method match.
        /// </summary>
        public void Dispose()
        {
            // The mutex is never acquired here, so its handle is only closed.
            _portMutex.Close();

            _serialPort.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
            _serialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(_serialPort_ErrorReceived);
            _serialPort.PinChanged -= new SerialPinChangedEventHandler(_serialPort_PinChanged);
        }
    }
}
