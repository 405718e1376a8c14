using System;
using System.Collections.Generic;
using Ralronix.Core.Math;
using Ralronix.MetrologyData.SetupData;
using Ralronix.Core.Communication;

namespace Ralronix.MetrologyData
{
	/// <summary>
    /// Serves as a container class transmitting monument settigs. 
    /// This class is basically a wrapper for IMonumentSetupData. 
	/// </summary>
	[Serializable]
	public class MonumentData : DetectorData, IMonumentSetupData
	{
        Double _measuredTemp, _CET, _currentTemp;
        Boolean _useTempCompensation;
        Boolean _enabled;
        Position3D _position;
		
		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public MonumentData() : base() 
		{
            _measuredTemp = 0;
            _CET = 0;
            _currentTemp = 0;
            _useTempCompensation = false;
            _enabled = true;
            _position = new Position3D();
		}
		/// <summary>
		/// Creates a new instance of monument data initalized by the name of the monument
		/// </summary>
		/// <param name="name"> Monument name</param>
		public MonumentData(string name) : base(name) 
		{
            _measuredTemp = 0;
            _CET = 0;
            _currentTemp = 0;
            _useTempCompensation = false;
            _enabled = true;
            _position = new Position3D();
        }
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="data"> MonumentData to be copied</param>
		public MonumentData(MonumentData data) : base((DetectorData)data) 
		{
            _measuredTemp = data.MeasuredTemp;
            _CET = data.CET;
            _currentTemp = data.CurrentTemp;
            _useTempCompensation = data.UseTempCompensation;
            _enabled = data.Enabled;
            // Copies the coordinates into a new Position3D, so the copy and data do not share one;
            // Clone inherits this.
            _position = (Position3D)data.Position.Clone();
        }
        /// <summary>
        /// Initializes a new instance using IMonumentSetupData
        /// </summary>
        /// <param name="data"></param>
        public MonumentData(IMonumentSetupData data) : base(data)
        {
            _measuredTemp = data.MeasuredTemp;
            _CET = data.CET;
            _currentTemp = data.CurrentTemp;
            _useTempCompensation = data.UseTempCompensation;
            _enabled = data.Enabled;
            _position = data.Position;
        }
          /// <summary>
        /// Initializes a new instance using IDetectorSetupData
        /// </summary>
        /// <param name="data"></param>
        public MonumentData(IDetectorSetupData data) : base(data)
        {   
            _enabled = true;
            _position = new Position3D();
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// Determines if this monument is enabled or used in measurements.
        /// </summary>
        public Boolean Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Position of the monument
        /// </summary>
        public Position3D Position
        {
            get { return _position; }
            set { _position = value;}
        }
        /// <summary>
        /// Local compensation 
        /// </summary>
        public double MeasuredTemp
        {
            get { return _measuredTemp; }
            set { _measuredTemp = value; }
        }
        /// <summary>
        /// Thermal expension coefficient
        /// </summary>
        public double CET
        {
            get { return _CET; }
            set { _CET = value; }
        }
        /// <summary>
        /// Current Temperature
        /// </summary>
        public double CurrentTemp
        {

            get { return _currentTemp; }
            set { _currentTemp = value; }
        }

        /// <summary>
        /// Looks for temperature drift when loading final setup
        /// </summary>
        public bool UseTempCompensation
        {
            get { return _useTempCompensation; }
            set { _useTempCompensation = value; }
        }
        #endregion Public Properties
        /// <summary>
        /// Hides DetectorData.UpdateData by overload; Position is again taken by reference from
        /// setupData.
        /// </summary>
        public void UpdateData(IMonumentSetupData setupData)
        {
            base.UpdateData(setupData);
            _enabled = setupData.Enabled;
            _position = setupData.Position;
            _measuredTemp = setupData.MeasuredTemp;
            _CET = setupData.CET;
            _currentTemp = setupData.CurrentTemp;
            _useTempCompensation = setupData.UseTempCompensation;
        }
        /// <summary>
        /// new hides the base Clone, so the type returned depends on the static type of the
        /// reference it is called on.
        /// </summary>
        public new MonumentData Clone()
        {
            return new MonumentData(this);
        }
        /// <summary>
        /// Serialization
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            // Monument fields go first and the DetectorData fields last; Deserialize below must
            // follow exactly this order or every later value is read from the wrong offset.
            List<byte> data = new List<byte>();
            data.AddRange(ObjectSerializer.Serialize(_enabled));
            data.AddRange(_position.Serialize());
            data.AddRange(ObjectSerializer.Serialize(_measuredTemp));
            data.AddRange(ObjectSerializer.Serialize(_CET));
            data.AddRange(ObjectSerializer.Serialize(_currentTemp));
            data.AddRange(ObjectSerializer.Serialize(_useTempCompensation));
            data.AddRange(base.Serialize());
            return data.ToArray();
        }
        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        public new void Deserialize(byte[] data, ref int index)
        {
            _enabled = ObjectSerializer.DeserializeBoolean(data, ref index);
            // Fills the Position3D object that already exists instead of making a new one, so any
            // instance sharing that reference sees the change.
            _position.Deserialize(data, ref index);
            _measuredTemp = ObjectSerializer.DeserializeDouble(data, ref index);
            _CET = ObjectSerializer.DeserializeDouble(data, ref index);
            _currentTemp = ObjectSerializer.DeserializeDouble(data, ref index);
            _useTempCompensation = ObjectSerializer.DeserializeBoolean(data, ref index);
            base.Deserialize(data, ref index);
        }
	}
}
