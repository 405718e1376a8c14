using System;
using System.Collections.Generic;
using Ralronix.MetrologyData.StatusData;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Health report for one transmitter pair. Serialize and Deserialize must keep the same field
    /// order, because the byte stream carries no field tags.
    /// </summary>
    public class TransmitterPairHealthMessage : ISerializableMessage, ITransmitterPairHealth
    {
        public const ushort TypeId = 15;
        /// <summary>
        /// The defaults read as "no data": NaN for the measured values, Ignored set, and a status
        /// of no transmitters.
        /// </summary>
        public TransmitterPairHealthMessage()
        {
            name = string.Empty;
            status = DetectorStableStatus.BadNoTransmitters;
            sampleSize = double.NaN;
            resolution = double.NaN;
            ignored = true;
            multiPath = double.NaN;
        }

        public TransmitterPairHealthMessage(string name, DetectorStableStatus status, double sampleSize
            , double resolution, bool ignored, double multiPath)
        {
            this.name = name;
            this.status = status;
            this.sampleSize = sampleSize;
            this.resolution = resolution;
            this.ignored = ignored;
            this.multiPath = multiPath;
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TransmitterPairHealthMessage.TypeId; }
        }

        public string Name
        {
            get { return name; }
        }

        public DetectorStableStatus Status
        {
            get { return status; }
        }

        /// <summary>
        /// Obtains the count of samples supporting the calculation of the system resolution 
        /// for this transmitter pair, over the preceding time-span window.
        /// </summary>
        public double SampleSize
        {
            get { return sampleSize; }
        }

        /// <summary>
        /// Obtains the standard deviation of a statistical analysis of the angle  measurements 
        /// made by a receiver to a beam from the selected transmitter pair
        /// </summary>
        public double Resolution
        {
            get { return resolution; }
        }

        /// <summary>
        /// Determines if data of this transmitter pair is being ignored.
        /// </summary>
        public bool Ignored
        {
            get { return ignored; }
        }

        /// <summary>
        /// Obtains the angle, in seconds of arc, the transmitter or monument indicated in the Session Configuration must be offset in order to account for stray probable additional reflected beams;
        /// if a null Sensor is indicated in the Session Configuration, this value will be 0.0.
        /// </summary>
        public double MultiPath
        {
            get { return multiPath; }
        }

        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            buffer.AddRange(ObjectSerializer.Serialize(name));
            // The status goes on the wire as an Int32, so the enum's numeric values are part of
            // the format.
            buffer.AddRange(ObjectSerializer.Serialize((int)status));
            buffer.AddRange(ObjectSerializer.Serialize(sampleSize));
            buffer.AddRange(ObjectSerializer.Serialize(resolution));
            buffer.AddRange(ObjectSerializer.Serialize(ignored));
            buffer.AddRange(ObjectSerializer.Serialize(multiPath));

            return buffer.ToArray();
        }

        /// <summary>
        /// Reads fields in exactly the order Serialize writes them and advances index past them, so
        /// a caller can read further messages from the same buffer.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            name = ObjectSerializer.DeserializeString(data, ref index);
            // Any Int32 casts without a range check, so an unknown value becomes an undefined
            // DetectorStableStatus rather than an error.
            status = (DetectorStableStatus)ObjectSerializer.DeserializeInt32(data, ref index);
            sampleSize = ObjectSerializer.DeserializeDouble(data, ref index);
            resolution = ObjectSerializer.DeserializeDouble(data, ref index);
            ignored = ObjectSerializer.DeserializeBoolean(data, ref index);
            multiPath = ObjectSerializer.DeserializeDouble(data, ref index);
        }

        #endregion

        private string name;
        private DetectorStableStatus status;
        private double sampleSize;
        private double resolution;
        private bool ignored;
        private double multiPath;
    }
}
