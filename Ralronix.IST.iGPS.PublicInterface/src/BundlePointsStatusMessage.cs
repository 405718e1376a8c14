/*
 * Carries a list of free network point statuses as message type 206 and converts it to and from
 * bytes. Serialize writes the point count and then each point's own fields. Deserialize reads the
 * count and rebuilds that many FreeNetworkPointStatus objects in the same order, each read moving
 * one shared index forward. The nested point class holds a frame name, measurement id, position,
 * calibration flag and calibration error. Callers reach the points only through the read-only
 * FreePointStatus view.
 */
using System.Collections.Generic;
using System;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using System.Collections.ObjectModel;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class BundlePointsStatusMessage:ISerializableMessage,IBundlePointsStatus
    {
        public const ushort TypeId = 206;

        public BundlePointsStatusMessage() { }

        public BundlePointsStatusMessage(List<FreeNetworkPointStatus> freeNetworkPoints)
        {
            // Copies the caller's list, so later adds or removes on that list do not change this
            // message. The point objects themselves are shared, and a null list throws from the
            // List constructor.
            this._freeNetworkPoints= new List<FreeNetworkPointStatus>(freeNetworkPoints);
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TypeId; }
        }

        /// <summary>
        /// Used as the ConvertAll converter; it only upcasts each point to the interface it already
        /// implements.
        /// </summary>
        private IFreeNetworkPointBundleStatus ConvertFreeNetworkPointToInterface(FreeNetworkPointStatus fi)
        {
            return fi;
        }
        private List<FreeNetworkPointStatus> _freeNetworkPoints = new List<FreeNetworkPointStatus>();

        public ReadOnlyCollection<IFreeNetworkPointBundleStatus> FreePointStatus
        {
            get 
            {
                // ConvertAll builds a new list on every read, so the returned collection is a
                // snapshot. Points added to this message afterwards do not appear in a view taken
                // earlier, while each element is the same object held here.
                return _freeNetworkPoints.ConvertAll<IFreeNetworkPointBundleStatus>(this.ConvertFreeNetworkPointToInterface).AsReadOnly();
            }     
        }
    

        public byte[] Serialize()
        {
            List<byte> buffer= new List<byte>();

            //GetFreeCount
            buffer.AddRange(ObjectSerializer.Serialize(this._freeNetworkPoints.Count));
            // The count goes first so the reader knows how many points follow. An empty list
            // writes only a count of zero, and two points write the count 2, then all of point
            // one's fields, then all of point two's.
            foreach(FreeNetworkPointStatus np in this._freeNetworkPoints){
                buffer.AddRange(np.Serialize());
            }



            return buffer.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // The count read here decides how many points are rebuilt. Each point's Deserialize
            // leaves index where the next point begins, so the loop reads them back to back.
            int count = ObjectSerializer.DeserializeInt32(data, ref index);
            for (int i = 0; i < count; i++)
            {
                
                FreeNetworkPointStatus fInfo = new FreeNetworkPointStatus();
                fInfo.Deserialize(data, ref index);
                this._freeNetworkPoints.Add(fInfo);
            }
        }

        #endregion

        public class FreeNetworkPointStatus : IFreeNetworkPointBundleStatus, ISerializableMessage
        {
            public const ushort TypeId = 20;
            private int _measurementID;
            private bool _calibrated;
            private double _calibrationError;
            private string _FrameName = string.Empty;
            private Position3D _position = new Position3D();

            public FreeNetworkPointStatus() { }

            /// <summary>
            /// Values are stored as given without checks; pos is kept by assignment, not copied
            /// here.
            /// </summary>
            public FreeNetworkPointStatus(string FrameName, int measurementID, Position3D pos, 
                        bool calibrated, double calibrationError)
            {
                this._FrameName = FrameName;
                this._measurementID = measurementID;
                this._position = pos;
                this._calibrated = calibrated;
                this._calibrationError = calibrationError;
            }

            #region ISerializableMessage Members

            public ushort Type
            {
                get { return TypeId; }
            }

            public string FrameName
            {
                get { return _FrameName; }
            }

            public int MeasurementID
            {
                get { return _measurementID; }
            }

            public Position3D Position
            {
                get { return _position; }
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

                // The field order is name, measurement id, position, calibrated flag, calibration
                // error. Deserialize reads the fields in this exact order, so changing one side
                // alone shifts every later field.
                buffer.AddRange(ObjectSerializer.Serialize(_FrameName));
                buffer.AddRange(ObjectSerializer.Serialize(_measurementID));
                buffer.AddRange(ObjectSerializer.Serialize(_position));
                buffer.AddRange(ObjectSerializer.Serialize(_calibrated));
                buffer.AddRange(ObjectSerializer.Serialize(_calibrationError));

                return buffer.ToArray();
            }

            public void Deserialize(byte[] data, ref int index)
            {
                // Each call starts at index and leaves it at the next field, which the following
                // read depends on.
                this._FrameName = ObjectSerializer.DeserializeString(data,ref index);
                this._measurementID = ObjectSerializer.DeserializeInt32(data, ref index);
                this._position = ObjectSerializer.DeserializePosition3D(data,ref index);
                this._calibrated = ObjectSerializer.DeserializeBoolean(data,ref index);
                this._calibrationError = ObjectSerializer.DeserializeDouble(data,ref index);
            }

            #endregion
        }
    }
}
