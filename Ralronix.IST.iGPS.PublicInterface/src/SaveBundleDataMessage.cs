/*
 * Carries a single error message string as a message with type id 306, encoded by ObjectSerializer
 * in both directions.
 */
using System;
using System.Collections.Generic;

using Ralronix.Core.Math;
using Ralronix.MetrologyData.StatusData;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class SaveBundleDataMessage : ISerializableMessage
    {
        #region Constructors

        /// <summary>
        /// There is no parameterless constructor, so decoding needs an instance already built with
        /// a string, which Deserialize overwrites.
        /// </summary>
        public SaveBundleDataMessage(string errorMessage)
        {
            this.errorMessage = errorMessage;
        }

        #endregion

        #region Members

        public const ushort TypeId = 306;

        string errorMessage;

        // ISerializableMessage members

        public ushort Type
        {
            get { return SaveBundleDataMessage.TypeId; }
        }

        #endregion

        #region Methods

        // ISerializableMessage methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();


            // The string is the whole payload; Deserialize must read exactly one string to stay in
            // step.
            data.AddRange(ObjectSerializer.Serialize(errorMessage));
            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            errorMessage = ObjectSerializer.DeserializeString(data, ref index);
            return;
        }


        #endregion

    }
}
