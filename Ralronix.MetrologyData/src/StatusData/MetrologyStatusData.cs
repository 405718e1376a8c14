/*
 * Gathers the status of a whole metrology system into one container: the active watch agent ids,
 * counts of calibrated transmitters and stable monuments, and keyed tables of frame, transmitter,
 * detector, monument, PCE and watch agent status. Callers fill the tables through the properties,
 * which hand out the live dictionaries. Serialize flattens everything into one byte array, which
 * Deserialize on another instance rebuilds in place. Both methods walk the same fixed order of
 * sections, so adding, removing or reordering a section in one needs the same change in the other.
 * Table keys are not written; Deserialize rebuilds each key from the entry it just read.
 */
using System;
using System.Collections.Generic;
using Ralronix.MetrologyData.SetupData;
using Ralronix.Core.Communication;

namespace Ralronix.MetrologyData.StatusData
{
	public class MetrologyStatusData : IMetrologyDeviceStatus
	{
		private List<int> _activeAgents;
		private int _calibratedTransmitters;
		private int _stableMonuments;

		internal Dictionary<string, IFrameStatusData> _frameTable;
		internal Dictionary<string, ITransmitterStatusData> _transmitterTable;
        internal Dictionary<string, IDetectorStatusData> _detectorTable;
        internal Dictionary<string, IMonumentStatusData> _monumentTable;
        internal Dictionary<string, IPCEStatusData> _pceTable;
		internal Dictionary<int, IWatchAgentStatusData> _watchAgentTable;

		public MetrologyStatusData() 
		{
			_activeAgents = new List<int>();
			_calibratedTransmitters = 0;
			_stableMonuments = 0;
			_frameTable = new Dictionary<string, IFrameStatusData>();
			_transmitterTable = new Dictionary<string, ITransmitterStatusData>();
			_detectorTable = new Dictionary<string, IDetectorStatusData>();
			_monumentTable = new Dictionary<string, IMonumentStatusData>();
			_pceTable = new Dictionary<string, IPCEStatusData>();
			_watchAgentTable = new Dictionary<int, IWatchAgentStatusData>();
		}

		/// <summary>
		/// Returns the frame table's instance, the same object that Frames exposes, so code that
		/// locks on SyncRoot and code that locks on Frames share one lock.
		/// </summary>
		public object SyncRoot
		{
			get { return _frameTable; }
		}

		#region IMetrologyDeviceStatus Members

		#region -------------get/set methods

		/// <summary>
		/// Returns the live list; changes made through it appear in the next Serialize.
		/// </summary>
		public List<int> ActiveWatchAgents
		{
			get { return _activeAgents; }
		}
		/// <summary> Number of stabilized monuments. </summary>
		public int StableMonuments
		{
			get { return _stableMonuments; }
			set { _stableMonuments = value; }
		}

		/// <summary> Total number of monuments in the system </summary>
		public int TotalMonuments
		{
			// Derived from the monument table on each read, while StableMonuments is a stored
			// value that callers set.
			get { return _monumentTable.Count; }
		}

		/// <summary> Total number of calibrated (self) transmitters.</summary>
		public int CalibratedTransmitters
		{
			get { return _calibratedTransmitters; }
			set { _calibratedTransmitters = value; }
		}

		/// <summary> Total number of transmitters. </summary>
		public int TotalTransmitters
		{
			get { return _transmitterTable.Count; }
		}

		/// <summary> List of existing frame status data.</summary>
		public Dictionary<string, IFrameStatusData> Frames
		{
			get { return _frameTable; }
		}

		/// <summary> List of existing transmitter status data.</summary>
		public Dictionary<string, ITransmitterStatusData> Transmitters
		{
			get { return _transmitterTable; }
		}

        /// <summary> List of existing PCE status data.</summary>
        public Dictionary<string, IPCEStatusData> PCEs
        {
            get { return _pceTable; }
        }

        /// <summary> List of existing detectors.</summary> 

        public Dictionary<string, IDetectorStatusData> Detectors
        {
            get { return _detectorTable; }
         }

        /// <summary> List of existing monument status data.</summary>
        public Dictionary<string, IMonumentStatusData> Monuments
        {
            get { return _monumentTable; }
        }

		/// <summary> List of existing watch agents. </summary>
		public Dictionary<int, IWatchAgentStatusData> WatchAgents
		{
			get { return _watchAgentTable; }
		}

		#endregion ------------

		#endregion

		#region IMetrologyStatus Members

		public object Clone()
		{
			return new MetrologyStatusData();
		}

		/// <summary> Serialize all objects in the container. </summary>
		public byte[] Serialize()
		{
			List<byte> data = new List<byte>();

			// The count precedes the ids so the reader knows how many to take; agents 3 and 7 are
			// written as 2, 3, 7.
			data.AddRange(ObjectSerializer.Serialize(_activeAgents.Count));
			foreach (int val in _activeAgents)
				data.AddRange(ObjectSerializer.Serialize(val));

			data.AddRange(ObjectSerializer.Serialize(_calibratedTransmitters));
			data.AddRange(ObjectSerializer.Serialize(_stableMonuments));

			// Each table is written as its count followed by its entries' own bytes, in the
			// dictionary's enumeration order; the string or int keys are left out.
			data.AddRange(ObjectSerializer.Serialize(_frameTable.Count));
			foreach (KeyValuePair<string, IFrameStatusData> p in _frameTable)
			 	data.AddRange(p.Value.Serialize());

			data.AddRange(ObjectSerializer.Serialize(_transmitterTable.Count));
			foreach (KeyValuePair<string, ITransmitterStatusData> p in _transmitterTable)
					data.AddRange(p.Value.Serialize());

				data.AddRange(ObjectSerializer.Serialize(_detectorTable.Count));
				foreach (KeyValuePair<string, IDetectorStatusData> p in _detectorTable)
					data.AddRange(p.Value.Serialize());

				data.AddRange(ObjectSerializer.Serialize(_monumentTable.Count));
				foreach (KeyValuePair<string, IMonumentStatusData> p in _monumentTable)
                    data.AddRange(p.Value.Serialize());

				data.AddRange(ObjectSerializer.Serialize(_pceTable.Count));
				foreach (KeyValuePair<string, IPCEStatusData> p in _pceTable)
					data.AddRange(p.Value.Serialize());

				// Watch agents come last; any new section must be added at the same position in
				// Deserialize.
				data.AddRange(ObjectSerializer.Serialize(_watchAgentTable.Count));
				foreach (KeyValuePair<int, IWatchAgentStatusData> p in _watchAgentTable)
					data.AddRange(p.Value.Serialize());

			return data.ToArray();
		}
        /// <summary> Deserialize back into original objects. </summary>
		/// <param name="data"></param>
		/// <param name="index"></param>
		public void Deserialize(byte[] data, ref int index)
		{
			// Reads the sections in exactly the order Serialize wrote them, advancing index
			// through each one; a wrong count or field size shifts every section that follows.
			int count = ObjectSerializer.DeserializeInt32(data, ref index);
            // Each list and table is cleared even with a count of zero, so a table that was empty
            // when sent empties the receiver's table too. The same holds for every section below.
            _activeAgents.Clear();
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    int val = ObjectSerializer.DeserializeInt32(data, ref index);
                    _activeAgents.Add(val);
                }
            }

			// The two counts are read back as plain values; they are not recomputed from the
			// tables that follow.
			_calibratedTransmitters = ObjectSerializer.DeserializeInt32(data, ref index);
			_stableMonuments = ObjectSerializer.DeserializeInt32(data, ref index);

			count = ObjectSerializer.DeserializeInt32(data, ref index);
            _frameTable.Clear();
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
					// Each entry starts with a placeholder name and then reads its own fields. The
					// key is taken from Name after that read, so an entry stored under a different
					// key on the sender comes back under its Name.
					IFrameStatusData val = new FrameStatusData("Default");
                    val.Deserialize(data, ref index);
                    // Dictionary.Add throws if two entries in the data share a Name. That leaves
                    // this table partly filled and the later tables still holding their old
                    // entries.
                    _frameTable.Add(val.Name, val);
                }
            }

			count = ObjectSerializer.DeserializeInt32(data, ref index);
			_transmitterTable.Clear();
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					ITransmitterStatusData val = new TransmitterStatusData("Default");
					val.Deserialize(data, ref index);
					_transmitterTable.Add(val.Name, val);
				}
			}

				count = ObjectSerializer.DeserializeInt32(data, ref index);
                _detectorTable.Clear();
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        IDetectorStatusData val = new DetectorStatusData("Default");
                        val.Deserialize(data, ref index);
                        _detectorTable.Add(val.Name, val);
                     }
               	 }

				count = ObjectSerializer.DeserializeInt32(data, ref index);
                _monumentTable.Clear();
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        IMonumentStatusData val = new MonumentStatusData("Default");
                        val.Deserialize(data, ref index);
                        _monumentTable.Add(val.Name, val);
             		}
               	}

				count = ObjectSerializer.DeserializeInt32(data, ref index);
				_pceTable.Clear();
				if (count > 0)
				{
					for (int i = 0; i < count; i++)
					{
						IPCEStatusData val = new PCEStatusData();
						val.Deserialize(data, ref index);
						// PCE entries are keyed by PCEName rather than Name.
						_pceTable.Add(val.PCEName, val);
					}
                }

				count = ObjectSerializer.DeserializeInt32(data, ref index);
                _watchAgentTable.Clear();
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        IWatchAgentStatusData val = new WatchAgentStatusData();
                        val.Deserialize(data, ref index);
                        // Watch agents are keyed by their integer AgentID, matching the int-keyed
                        // table.
                        _watchAgentTable.Add(val.AgentID, val);
                    }
                }

		}
        #endregion
	}
}
