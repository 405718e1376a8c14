/*
 * Holds one agent's setup: an integer ID and the names of the transmitters and PCEs linked to it.
 * The copy constructor, Clone and UpdateData each build new lists from the source's lists.
 * Serialize writes the ID, then the transmitter count and names, then the PCE count and names.
 * Deserialize reads that same order from a buffer and advances the caller's index past it.
 */
using System;
using System.Collections.Generic;
using Ralronix.MetrologyData.SetupData;
using Ralronix.Core.Communication;

namespace Ralronix.MetrologyData
{
    [Serializable()]
    public class WatchAgentData : IWatchAgentSetupData
    {
        #region private variables
        private int _agentID;
        private List<String> _transmitters;
        private List<String> _pces;
        #endregion

        #region initialize
        /// <summary>
        /// The parameterless constructor gives the agent the ID -1 and two empty lists.
        /// </summary>
        public WatchAgentData()
            : this(-1)
        {

        }

        public WatchAgentData(int id)
        {
            this._agentID = id;
            this._transmitters = new List<string>();
            this._pces = new List<string>();

        }

        public WatchAgentData(WatchAgentData data)
        {
            this._agentID = data.AgentID;
            this._transmitters = new List<string>(data.Transmitters);
            // New lists are built here, so adding or removing names on the copy does not change
            // the source.
            this._pces = new List<string>(data.PCEs);
        }
        #endregion

        #region IWatchAgentSetupData Members

        public int AgentID
        {
            get
            {
                return _agentID;
            }
            set
            {
                _agentID = value;
            }
        }

        /// <summary>
        /// Like the Transmitters setter, this keeps the given list itself rather than a copy. A
        /// null list makes Serialize and Deserialize throw.
        /// </summary>
        public List<string> PCEs
        {
            get
            {
                return _pces;
            }
            set
            {
                _pces = value;
            }
        }

        public List<string> Transmitters
        {
            get
            {
                return _transmitters;
            }
            set
            {
                _transmitters = value;
            }
        }

        /// <summary>
        /// The ID and the PCE and transmitter lists are overwritten.
        /// </summary>
        public void UpdateData(IWatchAgentSetupData setupData)
        {
            this._agentID = setupData.AgentID;
            // Both lists are rebuilt, so later changes to the source's lists do not reach this
            // object. A null source list makes the List constructor throw after the ID has already
            // been overwritten.
            this._pces = new List<string>(setupData.PCEs);
            this._transmitters = new List<string>(setupData.Transmitters);
        }

        public WatchAgentData Clone()
        {
            WatchAgentData newAgent = new WatchAgentData(this);
            return newAgent;
        }

        public byte[] Serialize()
        {
            List<byte> result = new List<byte>();

            result.AddRange(ObjectSerializer.Serialize(this._agentID));
            // Each list is written as a count followed by its names, so Deserialize knows how many
            // strings to read. An empty list writes only a count of 0.
            result.AddRange(ObjectSerializer.Serialize(this._transmitters.Count));
            foreach (String name in this._transmitters)
            {
                result.AddRange(ObjectSerializer.Serialize(name));
            }
            result.AddRange(ObjectSerializer.Serialize(this._pces.Count));
            foreach (String name in this._pces)
            {
                result.AddRange(ObjectSerializer.Serialize(name));
            }

            return result.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            this._agentID = ObjectSerializer.DeserializeInt32(data, ref index);
            // The count variable is reused for the PCE list below. Each list is cleared before it
            // is filled, so the old names are replaced rather than added to.
            int count = ObjectSerializer.DeserializeInt32(data, ref index);
            this._transmitters.Clear();
            for (int idx = 0; idx < count; idx++)
            {
                String name = ObjectSerializer.DeserializeString(data, ref index);
                this._transmitters.Add(name);
            }
            count = ObjectSerializer.DeserializeInt32(data, ref index);
            this._pces.Clear();
            for (int idx = 0; idx < count; idx++)
            {
                String name = ObjectSerializer.DeserializeString(data, ref index);
                this._pces.Add(name);
            }
        }

        #endregion
    }
}
