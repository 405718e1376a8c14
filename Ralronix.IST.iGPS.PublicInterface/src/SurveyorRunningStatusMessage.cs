/*
 * Message type 513 carrying one boolean, Started, set at construction and written and read as a
 * single serialized value. It implements only ISerializableMessage, with no separate read
 * interface.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class SurveyorRunningStatusMessage : ISerializableMessage
    {

        public const ushort TypeId = 513;
        private bool _started;

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TypeId; }
        }


        /// <summary>
        /// Started defaults to false until set by the other constructor or by Deserialize.
        /// </summary>
        public SurveyorRunningStatusMessage()
        {
            _started = false;
        }

        public SurveyorRunningStatusMessage(bool started)
        {
            _started = started;
        }

        public bool Started
        {
            get
            {
                return _started;
            }
        }

        public byte[] Serialize()
        {

            List<byte> buffer = new List<byte>();
            buffer.AddRange(ObjectSerializer.Serialize(_started));
            return buffer.ToArray();

        }

        public void Deserialize(byte[] data, ref int index)
        {


            // Reads the single flag that Serialize writes and advances index past it.
            _started = ObjectSerializer.DeserializeBoolean(data, ref index);
        
        }

        #endregion

    }
}
