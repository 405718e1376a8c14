/*
 * Records the result for one detector and transmitter pair: its error and whether it was used.
 * Supports copying, a text form and byte serialization in the order detector name, transmitter
 * name, error, used.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.MetrologyData.StatusData
{
	[Serializable]
	public class RayStatusData
	{
		private string _detectorName;
		private string _transmitterName;
		private double _error;
		private bool _used;

		public RayStatusData(string detectorName, string transmitterName)
		{
			_detectorName = detectorName;
			_transmitterName = transmitterName;
			_used = false;
			_error = 0;
		}
		public string DetectorName
		{
			get { return (_detectorName); }
		}

		public string TransmitterName
		{
			get { return (_transmitterName); }
		}

		public double Error
		{
			get { return (_error); }
			set { _error = value; }
		}

		public bool Used
		{
			get { return (_used); }
			set { _used = value; }
		}

		/// <summary>
		/// Builds a separate object with the same four fields, so changing Error or Used on the
		/// copy leaves this one unchanged.
		/// </summary>
		public object Clone()
		{
			RayStatusData data = new RayStatusData(_detectorName, _transmitterName);
			data._error = _error;
			data._used = _used;
			return data;
		}

		public override string ToString()
		{
			// Detector D1, transmitter T2 and error 0.5 give " D1-T2 Error: 0.5", with a leading
			// space; Used is not shown.
			string msg = string.Format(" {0}-{1} Error: {2}", _detectorName, _transmitterName, _error);
			return msg;
		}

		public byte[] Serialize()
		{
			List<byte> data = new List<byte>();
			data.AddRange(ObjectSerializer.Serialize(_detectorName));
			data.AddRange(ObjectSerializer.Serialize(_transmitterName));
			data.AddRange(ObjectSerializer.Serialize(_error));
			data.AddRange(ObjectSerializer.Serialize(_used));
			return data.ToArray();
		}

		/// <summary> Deserializes data back into class RayStatusData. </summary>
		/// <param name="data">Serialized RayStatusData.</param>
		/// <param name="index">Index to the beginning of the RayStatusData in data.</param>
		public void Deserialize(byte[] data, ref int index)
		{
			// The names have no setters, so this is the only way to change them after
			// construction.
			_detectorName = ObjectSerializer.DeserializeString(data, ref index);
			_transmitterName = ObjectSerializer.DeserializeString(data, ref index);
			_error = ObjectSerializer.DeserializeDouble(data, ref index);
			_used = ObjectSerializer.DeserializeBoolean(data, ref index);
		}
	
    }
}
