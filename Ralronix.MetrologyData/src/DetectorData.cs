using System;
using System.Collections.Generic;
using System.Linq;
using Ralronix.MetrologyData.SetupData;
using Ralronix.Core.Communication;

namespace Ralronix.MetrologyData
{
    /// <summary>
    /// Holds a detector's name, description and the name of its PCE, and writes them to bytes and
    /// reads them back.
    /// </summary>
    [Serializable]
    public class DetectorData : IDetectorSetupData
    {        
        protected string _name;
        protected string _description;
        protected string _pceName;

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public DetectorData()
        {
            _name = "Default";
            this.Description = string.Empty;
            _pceName = string.Empty;
        }
        /// <summary>
        /// Creates a new instance of detector data
        /// </summary>
        /// <param name="name"> Detector name</param>
        public DetectorData(string name)
        {
            _name = name;
            this.Description = string.Empty;
            _pceName = string.Empty;
        }
        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="data"> </param>
        public DetectorData(DetectorData data)
        {
            _name = data.Name;
            this.Description = data.Description;
            _pceName = data.PCEName;
            
        }
        /// <summary>
        /// Initializes a new instance using IDetectorSetupData
        /// </summary>
        /// <param name="Idata"></param>
        public DetectorData(IDetectorSetupData Idata)
        {
            _name = Idata.Name;
            this.Description = Idata.Description;
            _pceName = Idata.PCEName;
        }
        /// <summary>
        /// Initializes a new instance using IMonumentSetupData
        /// </summary>
        /// <param name="Idata"></param>
        public DetectorData(IMonumentSetupData Idata)
        {
            _name = Idata.Name;
            this.Description = Idata.Description;
            _pceName = Idata.PCEName;
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// Detector name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Detector description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Post cessing element name associated with this detector
        /// </summary>
        public string PCEName
        {
            get {return _pceName;}
            set { _pceName=value; }
        }
        #endregion Public Properties

        #region Public methods

        /// <summary>
        /// Update data using the given new settings data!
        /// Since we can not explicitly control which properties are changed, we will update all the immutable properties
        /// only validated settings will be updated.
        /// </summary>
        /// <param name="setupData"></param>
        public void UpdateData(IDetectorSetupData setupData)
        {
            _name = setupData.Name;
            _description = setupData.Description;
            _pceName = setupData.PCEName;
        }
        /// <summary>
        /// Non-virtual, so a DetectorData-typed reference to a derived object still returns a plain
        /// DetectorData carrying only the three string fields.
        /// </summary>
        public DetectorData Clone()
        {
            return new DetectorData(this);
        }
        /// <summary>
        /// Serialization
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            // Fields are written in a fixed order (name, description, PCE name) and Deserialize
            // reads them back in that same order, so adding or moving a field means changing both
            // methods together.
            List<byte> data = new List<byte>();
            data.AddRange(ObjectSerializer.Serialize(_name));
            data.AddRange(ObjectSerializer.Serialize(_description));
            data.AddRange(ObjectSerializer.Serialize(_pceName));
            return data.ToArray();
        }
        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        public void Deserialize(byte[] data, ref int index)
        {
            // Reads from data starting at index and leaves index just past the three strings, so a
            // caller can go on to read whatever follows in the same buffer.
            _name = ObjectSerializer.DeserializeString(data, ref index);
            _description = ObjectSerializer.DeserializeString(data, ref index);
            _pceName = ObjectSerializer.DeserializeString(data, ref index);
        }
        #endregion Public Methods
    }
}
