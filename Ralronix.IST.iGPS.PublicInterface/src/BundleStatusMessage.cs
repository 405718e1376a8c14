/*
 * Carries a list of free network transmitter statuses as message type 200 and converts it to and
 * from bytes. Serialize writes the transmitter count and then each transmitter's fields.
 * Deserialize reads the count and rebuilds that many FreeNetworkTxStatus objects in order, passing
 * one shared index through every read. Each transmitter holds a name, position, out- and
 * in-tolerance counts, an RMS error, a calibration flag and a calibration error. Callers see the
 * transmitters only through the read-only FreeTxStatus view.
 */
using System.Collections.Generic;
using System;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using System.Collections.ObjectModel;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class BundleStatusMessage:ISerializableMessage,IBundleStatus
    {
        public const ushort TypeId = 200;

        public BundleStatusMessage() { }

        public BundleStatusMessage(List<FreeNetworkTxStatus> freeNetworkBundle)
        {
            // Copies the list of references, so changes to the caller's list afterwards do not
            // reach this message. A null argument throws from the List constructor.
            this._freeNetworkBundle = new List<FreeNetworkTxStatus>(freeNetworkBundle);
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TypeId; }
        }

        /// <summary>
        /// Converter for ConvertAll; it returns the same object typed as its interface.
        /// </summary>
        private IFreeNetworkTransmitterBundleStatus ConvertFreeNetworkTxToInterface(FreeNetworkTxStatus fi)
        {
            return fi;
        }
        private List<FreeNetworkTxStatus> _freeNetworkBundle = new List<FreeNetworkTxStatus>();

        public ReadOnlyCollection<IFreeNetworkTransmitterBundleStatus> FreeTxStatus
        {
            get 
            {
                // A new list is built on each read, so the returned read-only collection does not
                // follow later additions to _freeNetworkBundle. Its elements are the stored
                // transmitter objects themselves.
                return _freeNetworkBundle.ConvertAll<IFreeNetworkTransmitterBundleStatus>(this.ConvertFreeNetworkTxToInterface).AsReadOnly();
            }     
        }
    

        public byte[] Serialize()
        {
            List<byte> buffer= new List<byte>();

            //GetFreeCount
            buffer.AddRange(ObjectSerializer.Serialize(this._freeNetworkBundle.Count));
            // With three transmitters the buffer holds the count 3 followed by the three
            // transmitters' field blocks in list order. An empty list produces only the count.
            foreach(FreeNetworkTxStatus r in this._freeNetworkBundle){
                buffer.AddRange(r.Serialize());
            }



            return buffer.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
 
            // The loop runs count times, and each nested Deserialize moves index past one whole
            // transmitter before the next one is read.
            int count = ObjectSerializer.DeserializeInt32(data, ref index);
            for (int i = 0; i < count; i++)
            {
             
                FreeNetworkTxStatus fInfo = new FreeNetworkTxStatus();
                fInfo.Deserialize(data, ref index);
                this._freeNetworkBundle.Add(fInfo);
            }
        }

        #endregion

        public class FreeNetworkTxStatus : IFreeNetworkTransmitterBundleStatus, ISerializableMessage
        {
            public const ushort TypeId = 20;
            private int _outToleranceNumber;
            private int _inToleranceNumber;
            private double _errorEMS;
            private bool _calibrated;
            private double _calibrationError;
            private string _name = string.Empty;
            private Position3D _position = new Position3D();

            public FreeNetworkTxStatus() { }

            /// <summary>
            /// Arguments are stored unchecked; pos is kept by reference assignment rather than
            /// copied here.
            /// </summary>
            public FreeNetworkTxStatus(string name, Position3D pos, int outTolerance,int inTolerance, double errorRMS,
                        bool calibrated, double calibrationError)
            {
                this._name = name;
                this._position = pos;
                this._outToleranceNumber = outTolerance;
                this._inToleranceNumber = inTolerance;
                // The errorRMS argument is kept in _errorEMS, which both the ErrorRMS property and
                // Serialize use.
                this._errorEMS = errorRMS;
                this._calibrated = calibrated;
                this._calibrationError = calibrationError;
            }

            #region ISerializableMessage Members

            public ushort Type
            {
                get { return TypeId; }
            }

            public string Name
            {
                get { return _name; }
            }

            public Position3D Position
            {
                get { return _position; }
            }
		
            public int OutToleranceNumber
            {
                get { return _outToleranceNumber; }
            }
		

            public int InToleranceNumber
            {
                get { return _inToleranceNumber; }
            }
		

            public double ErrorRMS
            {
                get { return _errorEMS; }
            }
		

            public bool Calibrated
            {
                get { return _calibrated; }
            }
		

            public double CalibrationError
            {
                get { return _calibrationError; }
            }

            public byte[] Serialize()
            {
                List<byte> buffer = new List<byte>();
             
                // The wire order is name, position, out-tolerance count, in-tolerance count, RMS
                // error, calibrated flag, calibration error. Deserialize must read the fields in
                // the same sequence, or every later value lands in the wrong field.
                buffer.AddRange(ObjectSerializer.Serialize(_name));
                buffer.AddRange(ObjectSerializer.Serialize(_position));

                buffer.AddRange(ObjectSerializer.Serialize(_outToleranceNumber));
                buffer.AddRange(ObjectSerializer.Serialize(_inToleranceNumber));
                buffer.AddRange(ObjectSerializer.Serialize(_errorEMS));
                buffer.AddRange(ObjectSerializer.Serialize(_calibrated));
                buffer.AddRange(ObjectSerializer.Serialize(_calibrationError));

                return buffer.ToArray();
            }

            public void Deserialize(byte[] data, ref int index)
            {
                // Reads mirror Serialize's order, each one advancing index for the next.
                this._name = ObjectSerializer.DeserializeString(data,ref index);
                this._position = ObjectSerializer.DeserializePosition3D(data,ref index);
               
                this._outToleranceNumber   = ObjectSerializer.DeserializeInt32(data,ref index);
                this._inToleranceNumber = ObjectSerializer.DeserializeInt32(data,ref index);
                this._errorEMS = ObjectSerializer.DeserializeDouble(data,ref index);
                this._calibrated = ObjectSerializer.DeserializeBoolean(data,ref index);
                this._calibrationError = ObjectSerializer.DeserializeDouble(data,ref index);

            }

            #endregion
        }
    }
}
