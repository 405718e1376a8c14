/*
 * Extends PCEData with a PCE status, a detector mux index and an active index. Copying, cloning
 * and serialization carry these three values along with the base setup. The binary layout writes
 * the three values before the PCEData bytes, and Deserialize reads them in the same order.
 * Detectors, Clone, Serialize and Deserialize hide the base members with new. Through a PCEData
 * reference, callers therefore get the base dictionary and the base format.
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
    public class PCEStatusData : PCEData, IPCEStatusData
    {
        #region Fields

        private PCEStatus _status;

        private int _detectorMuxIndex;

        private int _pceActiveIndex;
 
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Status and both indices keep their default values, which are the enum's zero value and
        /// 0.
        /// </summary>
        public PCEStatusData()
            : base()
        {
        }

        public PCEStatusData(PCEStatusData data)
            : base(data)
        {
            this._pceName = data._pceName;
            this._status = data._status;

            this._detectorMuxIndex = data._detectorMuxIndex;
            this._pceActiveIndex = data._pceActiveIndex;
        }

        #endregion Constructors

        #region Properties

        public PCEStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public int DetectorMuxIndex
        {
            get { return _detectorMuxIndex; }
            set { _detectorMuxIndex = value; }
        }

        public int PceActiveIndex
        {
            get { return _pceActiveIndex; }
            set { _pceActiveIndex = value; }
        }

        /// <summary>
        /// Returns a new list of detector names on each call, so changing the list does not change
        /// the detector map. The map itself is still reachable through a PCEData reference.
        /// </summary>
        public List<string> Detectors
        {
            get { return new List<string>(base.Detectors.Keys); }
        }

        #endregion Properties

        #region Public Methods

        public new PCEStatusData Clone()
        {
            return new PCEStatusData(this);
        }

        /// <summary>
        /// Only the base setup fields are replaced. Status and both indices keep their current
        /// values.
        /// </summary>
        public override void UpdateData(IPCESetupData setupData)
        {
            base.UpdateData(setupData);
        }

        #endregion Public Methods

        #region ISerialize<PCEStatusData> Members

        /// <summary>
        /// The layout is status as an int, mux index, active index, and then the PCEData bytes.
        /// </summary>
        public new byte[] Serialize()
        {
            List<byte> rt = new List<byte>();

            rt.AddRange(ObjectSerializer.Serialize((int)this._status));
            rt.AddRange(ObjectSerializer.Serialize(this._detectorMuxIndex));
            rt.AddRange(ObjectSerializer.Serialize(this._pceActiveIndex));
            rt.AddRange(base.Serialize());

            return rt.ToArray();
        }

        public new void Deserialize(byte[] data, ref int index)
        {
            this._status = (PCEStatus)ObjectSerializer.DeserializeInt32(data, ref index);
            this._detectorMuxIndex = ObjectSerializer.DeserializeInt32(data, ref index);
            this._pceActiveIndex = ObjectSerializer.DeserializeInt32(data, ref index);
            base.Deserialize(data, ref index);
        }

        #endregion ISerialize<PCEStatusData> Members
    }
}
