/*
 * Describes one PCE unit: its agent, type, name, description, TCP or serial connection and a map
 * of its detector channels keyed by detector name. The unit can be built empty, from an
 * IPCESetupData or from another PCEData, and UpdateData overwrites every field the same way the
 * copy constructors set them. The channel count comes from the connection kind and the type, and
 * the next free channel is the lowest number not used by any detector. Serialize and Deserialize
 * write and read the fields in one fixed order through ObjectSerializer, so the two methods must
 * change together.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Ralronix.Core.Communication;
using Ralronix.MetrologyData.SetupData;
using System.Linq;

#endregion Using Directives

namespace Ralronix.MetrologyData
{
    [Serializable]
    public class PCEData : IPCESetupData
    {
        #region Constants

        public const int _portG5 = 1036;
        /// <summary>
        /// GetTotalChannelNumber compares the TCP port with this value, and the default constructor
        /// uses it.
        /// </summary>
        public const int _portG3 = 1035;

        #endregion

        #region Fields

        /// <summary>
        /// Set to -1 by the main constructor.
        /// </summary>
        protected int _agentID;
        protected PCEType _pceType;
        protected string _pceName;
        protected string _pceDescription;

        protected int _tcpPort;
        protected string _ipAddress;
        /// <summary>
        /// A value above zero marks a serial connection in GetTotalChannelNumber. Zero, the
        /// default, means the TCP port decides.
        /// </summary>
        protected int _comPort;

        /// <summary>
        /// Keyed by detector name. Deserialize rebuilds the keys from each channel's DetectorName.
        /// </summary>
        private Dictionary<string, PceChannel> _detectors;

        private bool _communicating;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The default is an unnamed BlackSun unit on the G3 port with an empty address, which
        /// gives two channels.
        /// </summary>
        public PCEData()
            : this("", PCEType.BlackSun, _portG3, "")
        { }

        public PCEData(string name, PCEType type, int port, string address)
        {
            this._agentID = -1;
            this._pceDescription = string.Empty;

            this._pceType = type;
            this._pceName = name;

            this._tcpPort = port;
            this._ipAddress = address;

            this._detectors = new Dictionary<string, PceChannel>();

            this._communicating = false;

            this._comPort = 0;
        }

        /// <summary>
        /// The detector map is a new dictionary, so adding or removing entries here leaves the
        /// source map unchanged. A null Detectors on the source throws ArgumentNullException.
        /// </summary>
        public PCEData(IPCESetupData data)
        {
            this._agentID = data.AgentID;
            this._pceType = data.PCEType;
            this._pceName = data.PCEName;
            this._pceDescription = data.PCEDescription;

            this._tcpPort = data.TcpPort;
            this._ipAddress = data.IpAddress;

            this._detectors = new Dictionary<string, PceChannel>(data.Detectors);

            this._communicating = data.Communicating;

            this._comPort = data.ComPort;
        }

        /// <summary>
        /// Reads the private fields of the other instance directly. Clone relies on this
        /// constructor.
        /// </summary>
        public PCEData(PCEData data)
        {
            this._agentID = data.AgentID;
            this._pceType = data.PCEType;
            this._pceName = data.PCEName;
            this._pceDescription = data._pceDescription;

            this._tcpPort = data.TcpPort;
            this._ipAddress = data.IpAddress;

            this._detectors = new Dictionary<string, PceChannel>(data._detectors);

            this._communicating = data.Communicating;

            this._comPort = data.ComPort;
        }

        #endregion

        #region Properties

        public int AgentID
        {
            get { return this._agentID; }
            set { this._agentID = value; }
        }
        public PCEType PCEType
        {
            get { return this._pceType; }
            set { this._pceType = value; }
        }
        public string PCEName
        {
            get { return this._pceName; }
            set { this._pceName = value; }
        }
        public string PCEDescription
        {
            get { return this._pceDescription; }
            set { this._pceDescription = value; }
        }
        public int TcpPort
        {
            get { return this._tcpPort; }
            set { this._tcpPort = value; }
        }
        public string IpAddress
        {
            get { return this._ipAddress; }
            set { this._ipAddress = value; }
        }

        /// <summary>
        /// The setter stores the given dictionary itself without copying it. A null value makes
        /// GetNextAvailableChannel and Serialize throw.
        /// </summary>
        public Dictionary<string, PceChannel> Detectors
        {
            get { return this._detectors; }
            set { _detectors = value; }
        }
        public bool Communicating
        {
            get { return _communicating; }
            set { _communicating = value; }
        }
        public int ComPort
        {
            get
            {
                return this._comPort;
            }
            set
            {
                this._comPort = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Virtual, so PCEStatusData can extend it. Every field is replaced, and the detector map
        /// becomes a fresh copy of the one in setupData.
        /// </summary>
        public virtual void UpdateData(IPCESetupData setupData)
        {
            this._pceName = setupData.PCEName;
            this._pceDescription = setupData.PCEDescription;
            this._agentID = setupData.AgentID;
            this._communicating = setupData.Communicating;
            this._ipAddress = setupData.IpAddress;
            this._pceType = setupData.PCEType;
            this._tcpPort = setupData.TcpPort;
            this._comPort = setupData.ComPort;
            this._detectors = new Dictionary<string, PceChannel>(setupData.Detectors);
        }

        public PCEData Clone()
        {
            return new PCEData(this);
        }

        /// <summary>
        /// Tries each channel number from 0 up to the total minus one, checking it against every
        /// detector. For example, with four channels and detectors on 0 and 2, the result is 1.
        /// When every number is taken, an Exception is thrown.
        /// </summary>
        public int GetNextAvailableChannel()
        {
            int totalChannel = GetTotalChannelNumber();

            for (int i = 0; i < totalChannel; i++)
            {
                bool found = false;
                foreach (PceChannel channel in _detectors.Values)
                {
                    if (channel.DetectorChannel == i)
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    return i;
                }
            }

            throw new Exception("No available channel.");
        }

        /// <summary>
        /// With a serial connection, BlackSun has 2 channels and any other type has 4. Over TCP,
        /// only BlackSun on the G3 port has 2, so BlackSun on port 1036 has 4.
        /// </summary>
        public int GetTotalChannelNumber()
        {
            int totalChannel = 0;
            if(this._comPort > 0)
            {
                //Serial
                switch(this._pceType)
                {
                    case PCEType.BlackSun:
                        totalChannel = 2;
                        break;
                    default:
                        totalChannel = 4;
                        break;
                }
            }
            else if(this._tcpPort == _portG3 && this._pceType == PCEType.BlackSun)
            {
                totalChannel = 2;
            }
            else
            {
                totalChannel = 4;
            }

            return totalChannel;
        }

        #endregion Public Methods

        #region ISerialize<PCEData> Members

        /// <summary>
        /// The layout is agent id, type as an int, name, description, TCP port, address, COM port,
        /// detector count, each channel's bytes and then the communicating flag. Deserialize must
        /// read the same sequence.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> rt = new List<byte>();

            rt.AddRange(ObjectSerializer.Serialize(this._agentID));
            rt.AddRange(ObjectSerializer.Serialize((int)this._pceType));
            rt.AddRange(ObjectSerializer.Serialize(this._pceName));
            rt.AddRange(ObjectSerializer.Serialize(this._pceDescription));

            rt.AddRange(ObjectSerializer.Serialize(this._tcpPort));
            rt.AddRange(ObjectSerializer.Serialize(this._ipAddress));
            rt.AddRange(ObjectSerializer.Serialize(this._comPort));

            // The count comes first so that Deserialize knows how many channel records follow.
            // Keys are not written, because they are rebuilt from the channel names.
            rt.AddRange(ObjectSerializer.Serialize(_detectors.Count));

            foreach (PceChannel channel in _detectors.Values)
            {
                rt.AddRange(channel.Serialize());
            }

            rt.AddRange(ObjectSerializer.Serialize(this._communicating));

            return rt.ToArray();
        }

        /// <summary>
        /// Reading starts at index, and index is advanced past every byte consumed, so later
        /// readers can continue from the same array.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            _agentID = ObjectSerializer.DeserializeInt32(data, ref index);
            _pceType = (PCEType)ObjectSerializer.DeserializeInt32(data, ref index);
            _pceName = ObjectSerializer.DeserializeString(data, ref index);
            _pceDescription = ObjectSerializer.DeserializeString(data, ref index);

            _tcpPort = ObjectSerializer.DeserializeInt32(data, ref index);
            _ipAddress = ObjectSerializer.DeserializeString(data, ref index);
            _comPort = ObjectSerializer.DeserializeInt32(data, ref index);

            int count = ObjectSerializer.DeserializeInt32(data, ref index);

            // The existing dictionary is cleared and refilled rather than replaced, so code
            // holding a reference to it sees the new contents.
            _detectors.Clear();

            for (int i = 0; i < count; i++)
            {
                PceChannel channel = new PceChannel("", 0);
                channel.Deserialize(data, ref index);
                // Two channels with the same DetectorName make Add throw ArgumentException.
                _detectors.Add(channel.DetectorName, channel);
            }

            _communicating = ObjectSerializer.DeserializeBoolean(data, ref index);
        }

        #endregion ISerialize<PCEData> Members
    }
}
