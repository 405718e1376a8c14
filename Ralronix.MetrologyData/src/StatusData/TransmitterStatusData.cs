/*
 * Adds transmitter status to the transmitter setup data: an error value, a calibrated flag and a
 * list of monument status entries. The copy constructor and Clone copy both the status part and
 * the base part. Serialize writes the status fields first and the base TransmitterData bytes after
 * them, and Deserialize reads back in that same order while advancing the caller's index. Clone,
 * Serialize and Deserialize are declared with new, so a call made through a TransmitterData
 * reference runs the base versions and skips the status fields.
 */
using System;
using System.Collections.Generic;

namespace Ralronix.MetrologyData.StatusData
{
    [Serializable()]
    public class TransmitterStatusData: TransmitterData, ITransmitterStatusData
    {
        private double _error;
        private Boolean _calibrated;
        private List<MonumentStatusData> _monuments;

        public TransmitterStatusData(String name)
            :base(name)
        {
            // The error starts at -1 until a value is set or read from data.
            _error = -1;
            _calibrated = false;
            _monuments = new List<MonumentStatusData>();
        }

        public TransmitterStatusData(TransmitterStatusData data)
            : base(data)
        {
            _error = data._error;
            _calibrated = data._calibrated;
            // A new list is built here, so adding or removing monuments on the copy leaves the
            // source's list unchanged.
            _monuments = new List<MonumentStatusData>(data._monuments);
        }

        public double Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        public Boolean Calibrated
        {
            get
            {
                return _calibrated;
            }
            set
            {
                _calibrated = value;
            }
        }

        /// <summary>
        /// There is no setter, but the getter returns the live list, so callers add and remove
        /// monuments in place.
        /// </summary>
        public List<MonumentStatusData> Monuments
        {
            get
            {
                return _monuments;
            }
        }

        public void UpdateData(ITransmitterStatusData statusData)
        {
            
        }

        public new TransmitterStatusData Clone()
        {
            TransmitterStatusData newTransmitter =
                  new TransmitterStatusData(this);

            return newTransmitter;
        }

        /// <summary>
        /// The byte layout is error, calibrated flag, monument count, each monument's bytes, and
        /// then the base transmitter bytes. Deserialize depends on exactly this order.
        /// </summary>
        public new byte[] Serialize()
        {
            List<byte> result = new List<byte>();
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._error));
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._calibrated));
            result.AddRange(Core.Communication.ObjectSerializer.Serialize(this._monuments.Count));
            foreach(MonumentStatusData data in this._monuments)
            {
                result.AddRange(data.Serialize());
            }
            result.AddRange(base.Serialize());
            return result.ToArray();
        }

        public new void Deserialize(byte[] data, ref int index)
        {
            _error = Core.Communication.ObjectSerializer.DeserializeDouble(data, ref index);
            _calibrated = Core.Communication.ObjectSerializer.DeserializeBoolean(data, ref index);
            int count = Core.Communication.ObjectSerializer.DeserializeInt32(data, ref index);
            // Cleared even with a count of zero, so the monuments match the data read.
            this._monuments.Clear();
            if(count > 0)
            {
                for(int idx = 0; idx < count; idx++)
                {
                    // Each monument is created with the name "Default" and is then filled from the
                    // buffer at the current index.
                    MonumentStatusData monData = new MonumentStatusData("Default");
                    monData.Deserialize(data, ref index);
                    this._monuments.Add(monData);
                }
            }
            // The base fields are read last, which matches where Serialize wrote them.
            base.Deserialize(data, ref index);
        }

    }
}
