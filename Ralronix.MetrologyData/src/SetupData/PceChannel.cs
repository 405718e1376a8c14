using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using System.Xml.Serialization;

namespace Ralronix.MetrologyData.SetupData
{
    /// <summary>
    /// Maps a PCE channel to a detector name and that detector's channel number.
    /// </summary>
    [Serializable]
    public class PceChannel
    {
        private string _detectorName;
        private int _detectorChannel;

        public PceChannel(string detectorName, int chnnel)
        {
            _detectorName = detectorName;
            _detectorChannel = chnnel;
        }

        public string DetectorName
        {
            get { return _detectorName; }
            set { _detectorName = value; }
        }

        public int DetectorChannel
        {
            get { return _detectorChannel; }
            set { _detectorChannel = value; }
        }

        #region serialization members
        /// <summary>
        /// Gives "name, channel", for example "D1, 3".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1}", _detectorName, _detectorChannel);
        }

        /// <summary>
        /// Writes the name and then the channel; Deserialize reads them in that order.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            data.AddRange(ObjectSerializer.Serialize(_detectorName));
            data.AddRange(ObjectSerializer.Serialize(_detectorChannel));
            return data.ToArray();
        }

		/// <summary> Deserializes a byte array into class PceChannel.
		/// Doesn't create a new object. Instead updates the private fields
		/// of the object upon which this method is called.
		/// </summary>
		/// <param name="data">byte array. </param>
		/// <param name="index"> index to the begining of PceChannel within the data parameter.</param>
        public void Deserialize(byte[] data, ref int index)
        {
            _detectorName = ObjectSerializer.DeserializeString(data, ref index);
            _detectorChannel = ObjectSerializer.DeserializeInt32(data, ref index);
        }

        #endregion
    }
}
