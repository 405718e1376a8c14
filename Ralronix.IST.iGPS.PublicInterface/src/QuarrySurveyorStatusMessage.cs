/*
 * Message type 302 carrying one boolean surveyor status. The status is set by a constructor,
 * exposed read-only through SurveyorStatus, and written and read as a single serialized value.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class QuarrySurveyorStatusMessage : ISerializableMessage, IQuarrySurveyorStatusMessage
    {

        public const ushort TypeId = 302;
        private bool _surveyorStatus;

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return TypeId; }
        }


        /// <summary>
        /// The default status is false, which Deserialize later overwrites with the value read.
        /// </summary>
        public QuarrySurveyorStatusMessage()
        {
            _surveyorStatus = false;
        }

        public QuarrySurveyorStatusMessage(bool status)
        {
            _surveyorStatus = status;
        }

        public bool SurveyorStatus
        {
            get
            {
                return _surveyorStatus;
            }
        }

        public byte[] Serialize()
        {

            List<byte> buffer = new List<byte>();
            // The whole payload is this one boolean, so Deserialize reads exactly one value back.
            buffer.AddRange(ObjectSerializer.Serialize(_surveyorStatus));
            return buffer.ToArray();

        }

        public void Deserialize(byte[] data, ref int index)
        {


            _surveyorStatus = ObjectSerializer.DeserializeBoolean(data, ref index);
        
        }

        #endregion

    }
}
