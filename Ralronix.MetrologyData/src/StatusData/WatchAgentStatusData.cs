/*
 * Extends WatchAgentData with an active flag, which the default and id constructors set to false
 * and the copy constructor copies. Clone, Serialize and Deserialize hide the base members with
 * new. The binary layout writes the flag before the base bytes, and Deserialize reads it back
 * first.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using System.Linq;

#endregion Using Directives

namespace Ralronix.MetrologyData.StatusData
{
    [Serializable]
    public class WatchAgentStatusData : WatchAgentData, IWatchAgentStatusData
    {
        #region Fields

        private bool _isActive;
 
        #endregion Fields

        #region Constructors

        public WatchAgentStatusData()
            : base()
        {
            this._isActive = false;
        }

        public WatchAgentStatusData(int id)
            : base(id)
        {
            this._isActive = false;
        }

        public WatchAgentStatusData(WatchAgentStatusData data)
            : base(data)
        {
            this._isActive = data._isActive;
        }

        #endregion Constructors

        #region Properties

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        #endregion Properties

        #region Public Methods

        internal void UpdateData(IWatchAgentStatusData statusData)
        {
            
        }

        /// <summary>
        /// Returns a copy made by the copy constructor, including the active flag.
        /// </summary>
        public new WatchAgentStatusData Clone()
        {
            return new WatchAgentStatusData(this);
        }

        #endregion Public Methods

        #region ISerialize<WatchAgentStatusData> Members

        /// <summary>
        /// The active flag comes first, followed by the WatchAgentData bytes. Deserialize must keep
        /// this order.
        /// </summary>
        public new byte[] Serialize()
        {
            List<byte> rt = new List<byte>();

            rt.AddRange(ObjectSerializer.Serialize(this._isActive));
            rt.AddRange(base.Serialize());

            return rt.ToArray();
        }

        public new void Deserialize(byte[] data, ref int index)
        {
            this._isActive = ObjectSerializer.DeserializeBoolean(data, ref index);
            base.Deserialize(data, ref index);
        }

        #endregion ISerialize<WatchAgentStatusData> Members
    }
}
