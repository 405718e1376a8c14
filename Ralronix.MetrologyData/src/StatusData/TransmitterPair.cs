#region Using Directives

using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;

#endregion Using Directives

namespace Ralronix.MetrologyData.StatusData
{
    /// <summary>
    /// A named transmitter pair seen by a detector or monument; the name travels with it.
    /// </summary>
    [Serializable]
    public class TransmitterPair
    {
        #region Fields

        private string _name;

        #endregion Fields

        #region Constructors

        public TransmitterPair(string name)
        {
            this._name = name;
        }

        #endregion Constructors

        #region Properties

        public string Name
        {
            get { return _name; }
        }

        #endregion Properties

        #region Public Methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            data.AddRange(ObjectSerializer.Serialize(_name));
            return data.ToArray();
        }

        /// <summary> Deserializes data back into class TransmitterPair. </summary>
        /// <param name="data">Serialized TransmitterPair.</param>
        /// <param name="index">Index to the beginning of the TransmitterPair in data.</param>
        public void Deserialize(byte[] data, ref int index)
        {
            _name = ObjectSerializer.DeserializeString(data, ref index);
        }

        #endregion Public Methods
    }
}
