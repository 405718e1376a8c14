#region Namespaces

using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using System.IO;

#endregion Namespaces

namespace Ralronix.MetrologyData.SetupData
{
    /// <summary>
    /// This class implementes the IMetrologySetupData interface that defines all setup data
    /// neeed by the metrology subsystem.
    /// </summary>
    [Serializable]
    public class MetrologySetupData : IMetrologySetupData
    {
        #region Member Variables

        // User config settings
        private IUserConfigData _configData;

        // Dictionary of frame setup data
        Dictionary<string, IFrameSetupData> _frameTable;

        // Dictionary of transmitter setup data
        Dictionary<string, ITransmitterSetupData> _transmitterTable;

        // Dictionary of detector setup data
        Dictionary<string, IDetectorSetupData> _detectorTable;

        // Dictionary of monument setup data
        Dictionary<string, IMonumentSetupData> _monumentTable;

        // Dictionary of PCE setup data
        Dictionary<string, IPCESetupData> _pceTable;

        // Dictionary of watchAgent setup data associated with each agent ID
        Dictionary<Int32, IWatchAgentSetupData> _watchAgentTable;

        #endregion Member Variables

        #region Construction and destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public MetrologySetupData()
        {
            // Every table starts empty rather than null, so the checks and Serialize can walk them
            // straight after construction.
            _configData = new UserConfigurationData();
            _frameTable = new Dictionary<string, IFrameSetupData>();
            _transmitterTable = new Dictionary<string, ITransmitterSetupData>();
            _detectorTable = new Dictionary<string, IDetectorSetupData>();
            _monumentTable = new Dictionary<string, IMonumentSetupData>();
            _pceTable = new Dictionary<string, IPCESetupData>();
            _watchAgentTable = new Dictionary<int, IWatchAgentSetupData>();
        }

        #endregion Construction and destruction

        #region IMetrologySetupData Members

        /// <summary>
        /// Indicates if all setup items are complete
        /// </summary>
        /// <returns>Null if successful, error message otherwise</returns>
        public string SetupSuccessful
        {
            // Each read re-runs every check, including File.Exists calls, so the result can change
            // between reads as files appear or vanish.
            get { return CheckSetupData(); }
        }

        /// <summary>
        /// Gets the synchromization object for all surveyor related data
        /// </summary>
        public Object SyncRoot
        {
            // The frame table serves as the shared lock object, so callers that lock on SyncRoot
            // and code that locks the frame table directly contend for the same monitor.
            get { return _frameTable; }
        }

        /// <summary>
        /// Gets and sets the user configuration data.
        /// </summary>
        public IUserConfigData UserConfigData
        {
            get { return _configData; }
            set { _configData = value; }
        }

        /// <summary>
        /// Gets the unsorted Frames in a dictionary items
        /// are mapped with a string key with the name of the frame
        /// </summary>
        public Dictionary<string, IFrameSetupData> Frames
        {
            get { return _frameTable; }
        }

        /// <summary>
        /// Gets the unsorted transmitters in a dictionary items
        /// are mapped with a string key with the name of the transmitter
        /// </summary>
        public Dictionary<string, ITransmitterSetupData> Transmitters
        {
            get { return _transmitterTable; }
        }

        /// <summary>
        /// Gets the unsorted PCEs in a dictionary items
        /// are mapped with a string key with the name of the PCE
        /// </summary>
        public Dictionary<string, IPCESetupData> PCEs
        {
            get { return _pceTable; }
        }

        /// <summary>
        /// Gets the unsorted detectors in a dictionary items
        /// are mapped with a string key with the name of the detector
        /// </summary>
        public Dictionary<string, IDetectorSetupData> Detectors
        {
            get { return _detectorTable; }
        }

        /// <summary>
        /// Gets the monuments in a dictionary items
        /// are mapped with a string key with the name of the monument
        /// </summary>
        public Dictionary<string, IMonumentSetupData> Monuments
        {
            get { return _monumentTable; }
        }

        /// <summary>
        /// Gets the watchAgent Setup data dictionary.
        /// </summary>
        public Dictionary<Int32, IWatchAgentSetupData> WatchAgents
        {
            get { return _watchAgentTable; }
        }

        #endregion IMetrologySetupData Members

        #region Methods
        /// <summary>
        /// Method does preliminary setup state checking for a watchAgent configuration StatusData.
        /// </summary>
        /// <returns></returns>
        public string CheckSetupData()
        {
            // Checks run in a fixed order and stop at the first non-empty message, so only one
            // problem is reported per call; an empty string means every check passed.
            string retVal = string.Empty;

            // Test transmitter state
            retVal = CheckTransmitterSetupData();
            if (string.IsNullOrEmpty(retVal))
            {
                // Test monument state
                retVal = CheckMonumentSetupData();
                if (string.IsNullOrEmpty(retVal))
                {
                    // Test detector setup state
                    retVal = CheckDetectorSetupData();
                    if (string.IsNullOrEmpty(retVal))
                    {
                        // Test frame state
                        retVal = CheckFrameSetupData();
                        if (string.IsNullOrEmpty(retVal))
                        {
                            // Test lastly watchAgent objects because they are dependents on the other objects as a
                            // group.
                            retVal = CheckWatchAgentSetupData();
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Method checks the transmitter list for any inconsistenices.  Every correction file
        /// assigned to a transmitter must exist.  If any transmitter has no correction file then
        /// a general transmitter correction file must exist.
        /// </summary>
        /// <returns>string containing error message if the list contains any issues</returns>
        private string CheckTransmitterSetupData()
        {
            bool TransmittersWithoutCorrectionFiles = false;
            // An empty transmitter table is the only table whose emptiness is treated as an error.
            if (_transmitterTable.Count == 0)
                return string.Format("There are no transmitters available");

            // Iterate through all transmitter setup items
            foreach (ITransmitterSetupData tx in _transmitterTable.Values)
            {
                // A transmitter with no file of its own is not an error by itself; it only obliges
                // the default correction file to exist.
                if (string.IsNullOrEmpty(tx.CorrectionFileName))
                {
                    TransmittersWithoutCorrectionFiles = true;
                    continue;
                }
                // File.Exists also returns false for a path the process cannot read, so access
                // problems show up as a missing file.
                if (File.Exists(tx.CorrectionFileName) == false)
                    return string.Format("Transmitter correction file {0} does not exist", tx.CorrectionFileName);            
            }

            // If there is any transmitters without correction files..
            if (TransmittersWithoutCorrectionFiles)
            {
                // Check that a master transmitter correction file exists.
                if (string.IsNullOrEmpty(_configData.DefaultCorrectionFile) ||
                    File.Exists(_configData.DefaultCorrectionFile) == false)
                    return string.Format("Default correction file: {0} does not exist",
                        _configData.DefaultCorrectionFile);
            }

            return string.Empty;
        }


        /// <summary>
        /// Method examins the monument list for any inconsistencies.
        /// </summary>
        /// <returns></returns>
        private string CheckMonumentSetupData()
        {
            // Counts monuments at the origin; zero or one is accepted, two or more are rejected.
            int PositionCount = 0;

            // Iterate through all monuments checking that it has a PCE
            foreach (IMonumentSetupData mon in _monumentTable.Values)
            {
                // A monument with a null PCEName makes ContainsKey throw rather than return an
                // error message.
                if (!_pceTable.ContainsKey(mon.PCEName))
                    return string.Format("PCE {0} attached to monument {1} is not available",
                        mon.PCEName, mon.Name);

                // If position is magnitude 0 the increment count
                if (mon.Position.Location.Magnitude < double.Epsilon)
                    PositionCount++;
            }

            // Magnitude below double.Epsilon means the location is exactly (0, 0, 0), so a
            // monument at (0, 0, 1e-9) is not counted.
            if (PositionCount > 1)
                return string.Format("There are too many ({0}) monumnets are marked as at (0, 0, 0)", PositionCount);

            // If this check succeeds, then there are no inconsistencies in the monument list.
            return string.Empty;
        }

        /// <summary>
        /// Method checks the detector list for any inconsistencies.
        /// </summary>
        /// <returns></returns>
        private string CheckDetectorSetupData()
        {
            // Iterate through all detectors checking that it has a PCE
            foreach (IDetectorSetupData det in _detectorTable.Values)
            {
                // Detectors are checked against the PCE table only; this check does not require a
                // detector to belong to a frame.
                if (!_pceTable.ContainsKey(det.PCEName))
                    return string.Format("PCE {0} attached to detector {1} is not available",
                        det.PCEName, det.Name);
            }

            return string.Empty;
        }

        /// <summary>
        /// Method checks the framelist for any inconsistencies.
        /// </summary>
        /// <returns></returns>
        private string CheckFrameSetupData()
        {
            // Iterate through all frames
            foreach (IFrameSetupData fr in _frameTable.Values)
            {
                // check that a rapid update rate do not equal zero
                if (fr.RapidUpdateRate <= 0)
                    return string.Format("Frame {0}'s update rate value {1} is invalid", fr.Name, fr.RapidUpdateRate);

                // A frame must hold at least one detector, and the loop below requires each one to
                // exist in the detector table.
                if (fr.DetectorPositions.Count == 0)
                    return string.Format("Frame {0} does not have any detectors.", fr.Name);

                // Iterate through all detectors within a frame checking that the detector exists
                foreach (string name in fr.DetectorPositions.Keys)
                {
                    if (!_detectorTable.ContainsKey(name))
                        return string.Format("Detector {0} attached to frame {1} is not available",
                            name, fr.Name);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Method examins the watchAgent setup data for any inconsistencies.
        /// </summary>
        /// <returns></returns>
        private string CheckWatchAgentSetupData()
        {
            // Iterate through all WatchAgents checking for any inconsistencies.
            foreach (IWatchAgentSetupData agent in _watchAgentTable.Values)
            {
                // Check the number of transmitters
                if (agent.Transmitters.Count > _configData.MaxAgentTransmitters)
                    return string.Format("{0} transmitters in group {1} exceeds transmitter limit {2}",
                        agent.Transmitters.Count, agent.AgentID, _configData.MaxAgentTransmitters);

                // Check the number of PCEs
                if (agent.PCEs.Count > _configData.MaxAgentPces)
                    return string.Format("{0} of PCEs in group {1} exceeds group PCE limit {2}",
                        agent.PCEs.Count, agent.AgentID, _configData.MaxAgentPces);

                // Iterate through transmitter id's
                foreach (string txName in agent.Transmitters)
                {
                    // Check that all transmitters exist
                    if (!_transmitterTable.ContainsKey(txName))
                        return string.Format("Transmitter {0} in group {1} is not available",
                            txName, agent.AgentID);
                }

                // Iterate through PCE id's
                foreach (string pceName in agent.PCEs)
                {
                    // Check that all PCEs exist
                    if (!_pceTable.ContainsKey(pceName))
                        return string.Format("PCE {0} in group {1} is not available",
                            pceName, agent.AgentID);
                }
            }
            // Group sizes are checked before names, so an oversized group reports its size even
            // when it also names unknown items.
            return string.Empty;
        }

        #endregion Methods

        #region ISerializable Methods

        /// <summary>
        /// Serializes the current object.
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            // Wire order is config, frames, transmitters, detectors, monuments, PCEs, watch
            // agents, each table prefixed by its count; Deserialize must read back in exactly this
            // order.
            List<byte> data = new List<byte>();

            // Add the config data.
            data.AddRange(((UserConfigurationData)_configData).Serialize());

            // Frames
            data.AddRange(ObjectSerializer.Serialize(_frameTable.Count));
            // The casts to concrete types throw InvalidCastException if a table holds any other
            // implementation of its interface.
            foreach (FrameData frame in _frameTable.Values)
                data.AddRange(frame.Serialize());

            // Transmitters
            data.AddRange(ObjectSerializer.Serialize(_transmitterTable.Count));
            foreach (TransmitterData tx in _transmitterTable.Values)
                data.AddRange(tx.Serialize());

            // Detectors
            data.AddRange(ObjectSerializer.Serialize(_detectorTable.Count));
            foreach (DetectorData det in _detectorTable.Values)
                data.AddRange(det.Serialize());

            // Monuments
            data.AddRange(ObjectSerializer.Serialize(_monumentTable.Count));
            foreach (MonumentData mon in _monumentTable.Values)
                data.AddRange(mon.Serialize());

            // PCEs
            data.AddRange(ObjectSerializer.Serialize(_pceTable.Count));
            foreach (PCEData pce in _pceTable.Values)
                data.AddRange(pce.Serialize());

            // Watch Agent
            data.AddRange(ObjectSerializer.Serialize(_watchAgentTable.Count));
            foreach (WatchAgentData wa in _watchAgentTable.Values)
                data.AddRange(wa.Serialize());

            return data.ToArray();
        }

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        public void Deserialize(byte[] data, ref int index)
        {
            // The index is advanced in place, so the caller can keep reading data that follows
            // this object in the same buffer.
            int count = 0;

            // Config data
            ((UserConfigurationData)_configData).Deserialize(data, ref index);

            // Frames
            count = ObjectSerializer.DeserializeInt32(data, ref index);
            // Each table is cleared only after its count has been read, so a read that fails
            // partway leaves the earlier tables new and the later ones old.
            _frameTable.Clear();
            for (int i = 0; i < count; i++)
            {
                FrameData frame = new FrameData();
                frame.Deserialize(data, ref index);
                // Entries are keyed by the name read from the stream; two entries with the same
                // name make Add throw.
                _frameTable.Add(frame.Name, frame);
            }

            // Transmitters
            count = ObjectSerializer.DeserializeInt32(data, ref index);
            _transmitterTable.Clear();
            for (int i = 0; i < count; i++)
            {
                TransmitterData tx = new TransmitterData();
                tx.Deserialize(data, ref index);
                _transmitterTable.Add(tx.Name, tx);
            }

            // Detectors
            count = ObjectSerializer.DeserializeInt32(data, ref index);
            _detectorTable.Clear();
            for (int i = 0; i < count; i++)
            {
                DetectorData det = new DetectorData();
                det.Deserialize(data, ref index);
                _detectorTable.Add(det.Name, det);
            }

            // Monuments
            count = ObjectSerializer.DeserializeInt32(data, ref index);
            _monumentTable.Clear();
            for (int i = 0; i < count; i++)
            {
                MonumentData mon = new MonumentData();
                mon.Deserialize(data, ref index);
                _monumentTable.Add(mon.Name, mon);
            }

            // PCEs
            count = ObjectSerializer.DeserializeInt32(data, ref index);
            _pceTable.Clear();
            for (int i = 0; i < count; i++)
            {
                PCEData pce = new PCEData();
                pce.Deserialize(data, ref index);
                // PCEs are keyed by PCEName, while the other tables use Name.
                _pceTable.Add(pce.PCEName, pce);
            }

            // Watch Agents
            count = ObjectSerializer.DeserializeInt32(data, ref index);
            _watchAgentTable.Clear();
            for (int i = 0; i < count; i++)
            {
                WatchAgentData wa = new WatchAgentData();
                wa.Deserialize(data, ref index);
                // Watch agents are keyed by AgentID, so two agents with the same ID throw here.
                _watchAgentTable.Add(wa.AgentID, wa);
            }
        }
        #endregion ISerializable Methods
    }
}
