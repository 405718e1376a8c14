using System;
using System.Collections.Generic;
using System.Linq;
using Ralronix.MetrologyData.SetupData;
using Ralronix.Core.Communication;


namespace Ralronix.MetrologyData.StatusData
{
    [Serializable]
    public class MonumentStatusData : MonumentData, IMonumentStatusData
    {
        /// <summary>
        /// The list is never null after either constructor, so Serialize can read Count without a
        /// check.
        /// </summary>
        private List<TransmitterPair> _transmitterPairs;
        private MonumentStatus _status;
        private double _error;
        
        #region Constructors
        /// <summary>
        /// Creates a new instance of monument data initalized by the name of the monument
        /// </summary>
        /// <param name="name"> Monument name</param>
        public MonumentStatusData(string name) : base(name)
        {
            _status = MonumentStatus.Unknown;
            // -1 stands for no error computed yet, since a real error value is not expected to be
            // negative.
            _error = -1;
            _transmitterPairs = new List<TransmitterPair>();
        }
        /// <summary>
        /// Copies statusdata of a monument.
        /// </summary>
        /// <param name="data">MonumentStatus data to be copied.</param>
        public MonumentStatusData(MonumentStatusData data) : base(data) 
        {
            _status         = data._status;
            _error          = data._error;
            // A new list, but it holds the same TransmitterPair objects as the source, so changing
            // a pair changes it in both.
            _transmitterPairs = new List<TransmitterPair>(data._transmitterPairs);
        }
        #endregion Constructors
        #region Public Properties
        public List<TransmitterPair> TransmitterPairs
        {
            get {return (_transmitterPairs); }
            set { _transmitterPairs = value; }
        }
        /// <summary>
        /// Monument Status
        /// </summary>
        public MonumentStatus Status
        {
            get {return (_status); }
            set { _status=value; }
        }
        /// <summary>
        /// Monument error
        /// </summary>
        public double Error
        {
            get{return (_error);}
            set { _error = value;}
        }
        #endregion Public Properties

        #region Public methods
        /// <summary> Updates StatusData according to the given statusdata. </summary>
        public void UpdateData(IMonumentStatusData statusData)
        {
        }
        public new MonumentStatusData Clone()
        {
            return new MonumentStatusData(this);   
        }
        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            // Writes the pair count first so Deserialize knows how many pairs to read; after that
            // come status as an int, the error, then the MonumentData fields.
            data.AddRange(ObjectSerializer.Serialize(_transmitterPairs.Count));
            foreach (TransmitterPair pair in _transmitterPairs)
                data.AddRange(pair.Serialize());
            data.AddRange(ObjectSerializer.Serialize((int)_status));
            data.AddRange(ObjectSerializer.Serialize(_error));
            data.AddRange(base.Serialize());
            return data.ToArray();
        }
        /// <summary> Deserializes data back into class MonumentStatusData. </summary>
        /// <param name="data">Serialized MonumentStatusData.</param>
        /// <param name="index">Index to the beginning of the MonumentStatusData in data.</param>
        public new void Deserialize(byte[] data, ref int index)
        {
            int nPairs =ObjectSerializer.DeserializeInt32(data, ref index); 
            // Cleared even with a count of zero, so the pairs match the data read.
            _transmitterPairs.Clear();
            if (nPairs > 0)
            {
                for(int i=0; i< nPairs; i++)
                {
                    TransmitterPair pair = new TransmitterPair("Default");
                    pair.Deserialize(data, ref index);
                    _transmitterPairs.Add(pair);
                }
            }
            // The int is cast without a check, so a value outside MonumentStatus is still
            // accepted.
            _status = (MonumentStatus)ObjectSerializer.DeserializeInt32(data, ref index);
            _error = ObjectSerializer.DeserializeDouble(data, ref index);
            base.Deserialize(data, ref index);
        }
        #endregion Public methods
    }
}
