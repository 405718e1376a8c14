/*
 * Extends DetectorData with the detector's transmitter pairs and a stable status, which starts as
 * Unknown. Clone, Serialize and Deserialize hide the base members with new, so a call made through
 * a DetectorData reference uses the base versions and the base format. The derived binary layout
 * puts these fields before the base class bytes, in the same order on write and read.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using Ralronix.MetrologyData.SetupData;
using System.Linq;

#endregion Using Directives

namespace Ralronix.MetrologyData.StatusData
{
    [Serializable]
    public class DetectorStatusData : DetectorData, IDetectorStatusData
    {
        #region Fields

        private List<TransmitterPair> _transmitterPairs;
        private DetectorStableStatus _status;

        #endregion Fields

        #region Constructors

        public DetectorStatusData(string name)
            : base (name)
        {
            this._transmitterPairs = new List<TransmitterPair>();
            this._status = DetectorStableStatus.Unknown;
        }

        public DetectorStatusData(DetectorStatusData data)
            : base(data)
        {
            // The list is new, so adding or removing pairs here leaves the source's list
            // unchanged.
            this._transmitterPairs = new List<TransmitterPair>(data._transmitterPairs);
            this._status = data._status;
        }

        #endregion Constructors

        #region Properties

        public DetectorStableStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public List<TransmitterPair> TransmitterPairs
        {
            get { return _transmitterPairs; }
            set { _transmitterPairs = value; }
        }

        #endregion Properties

        #region Public Methods

        internal void UpdateData(IDetectorStatusData statusData)
        {
        }

        /// <summary>
        /// Returns a copy made by the copy constructor. It hides the base Clone instead of
        /// overriding it.
        /// </summary>
        public new DetectorStatusData Clone()
        {
            return new DetectorStatusData(this);
        }

        #endregion Public Methods

        /// <summary>
        /// The layout is pair count, each pair's bytes, status as an int, and then the DetectorData
        /// bytes. Deserialize depends on this order.
        /// </summary>
        public new byte[] Serialize()
        {
            List<byte> rt = new List<byte>();

            rt.AddRange(ObjectSerializer.Serialize(_transmitterPairs.Count));
            foreach (TransmitterPair pair in _transmitterPairs)
            {
                rt.AddRange(pair.Serialize());
            }
            rt.AddRange(ObjectSerializer.Serialize((int)_status));

            rt.AddRange(base.Serialize());

            return rt.ToArray();
        }

        

        #region ISerialize<DetectorStatusData> Members

        public new void Deserialize(byte[] data, ref int index)
        {
            int count = ObjectSerializer.DeserializeInt32(data, ref index);

            // Cleared even with a count of zero, so the pairs match the data read.
            _transmitterPairs.Clear();
            // A count of zero or less reads no pairs, and reading moves straight on to the status.
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // Each pair is built with the name "Default" and then filled from the data.
                    TransmitterPair pair = new TransmitterPair("Default");
                    pair.Deserialize(data, ref index);
                    _transmitterPairs.Add(pair);
                }
            }

            _status = (DetectorStableStatus)ObjectSerializer.DeserializeInt32(data, ref index);

            // The base fields come last, matching Serialize.
            base.Deserialize(data, ref index);
        }

        #endregion ISerialize<DetectorStatusData> Members
    }
}
