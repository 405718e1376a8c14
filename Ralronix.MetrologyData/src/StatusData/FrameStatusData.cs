using System;
using System.Collections.Generic;
using Ralronix.MetrologyData.SetupData;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    /// <summary>
    /// Live status of a frame. Adds the stable status, the error and the per-ray status to the
    /// setup record.
    /// </summary>
    [Serializable]
    public class FrameStatusData : FrameData, IFrameStatusData
    {
		#region Private members

        private FrameStableStatus _status;
        private double _error;
        private List<RayStatusData> _detectorTransmitterRays;
		#endregion
		
		#region Constructors
        /// <summary>
        /// Error starts at -1 and Status at Unknown until real values are set.
        /// </summary>
        public FrameStatusData(string name) : base(name)
		{
            _error = -1;
            _status = FrameStableStatus.Unknown;
            _detectorTransmitterRays = new List<RayStatusData>();
		}
		
		/// <summary>
		/// Copy constructor.
		/// </summary>
		public FrameStatusData(FrameStatusData data) : base(data)
		{
            _error = data._error;
            _status = data._status;
            // A new list container. The RayStatusData elements are the same entries the source
            // list holds.
            _detectorTransmitterRays = new List<RayStatusData>(data._detectorTransmitterRays);
		}
		#endregion
		
		#region Public Properties

        public FrameStableStatus Status
        {
            set { _status = value; }
            get { return _status; }
        }

        public double Error
        {
            set { _error = value; }
            get { return _error; }
        }

        /// <summary>
        /// Return list of the detectors
        /// </summary>
        public List<RayStatusData> DetectorTransmitterRays
        {
            // No setter. Callers change the contents of the list, not the list instance.
            get { return _detectorTransmitterRays; }
        }

        /// <summary>
        /// Copy this object.
        /// </summary>
        /// <returns></returns>
        public FrameStatusData Clone()
        {
            return new FrameStatusData(this);
        }

        /// <summary>
        /// <para>
        /// Return the name list of the detectors from the detectorPositions dictionary
        /// </para>
        /// </summary>
        public List<string> Detectors
        {
            // A snapshot of the keys. Changing the returned list does not change
            // DetectorPositions.
            get { return new List<string>(this.DetectorPositions.Keys); }
        }
        #endregion
		
		#region UpdateData
		/// <summary>
		/// Updates only the live fields: name, pose, status, error and rays. All other setup fields
		/// keep their current values.
		/// </summary>
		internal void UpdateData(IFrameStatusData statusData)
		{
            _name = statusData.Name;
            _translation = statusData.Translation;
            _rotation = statusData.Rotation;
            _status = statusData.Status;
            _error = statusData.Error;
            _detectorTransmitterRays = new List<RayStatusData>(statusData.DetectorTransmitterRays);
		}
		#endregion

        #region Serialization
        /// <summary>
        /// Convert the object to a byte array.
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            // The status fields come first and the base FrameData bytes follow. Deserialize reads
            // them in that same order.
            List<byte> message = new List<byte>();
            message.AddRange(ObjectSerializer.Serialize((int)_status));
            message.AddRange(ObjectSerializer.Serialize(_error));
            message.AddRange(ObjectSerializer.Serialize(_detectorTransmitterRays.Count));

            foreach (RayStatusData ray in _detectorTransmitterRays)
            {
                message.AddRange(ray.Serialize());
            }

			//base.Serialize will serialize the rest of the members
            message.AddRange(base.Serialize());

            return message.ToArray();
        }

        /// <summary>
        /// Parse the byte array and grab member data.
        /// </summary>
        /// <param name="data">The byte array to parse.</param>
        /// <param name="index">The index into the byte array.</param>
        public void Deserialize(byte[] data, ref int index)
        {
            _status = (FrameStableStatus)ObjectSerializer.DeserializeInt32(data, ref index);
            _error = ObjectSerializer.DeserializeDouble(data, ref index);

            int listCount = ObjectSerializer.DeserializeInt32(data, ref index);

            // Cleared even with a count of zero, so the rays match the data read.
            _detectorTransmitterRays.Clear();
            if (listCount > 0)
            {
                for (int i = 0; i < listCount; i++)
                {
                    // The placeholder names are overwritten by ray.Deserialize.
                    RayStatusData ray = new RayStatusData("Default", "Default");
                    ray.Deserialize(data, ref index);

                    _detectorTransmitterRays.Add(ray);
                }
            }

			//base.Deserialize will deserialize the rest of the members
            base.Deserialize(data, ref index);
        }
        #endregion
    }
}
