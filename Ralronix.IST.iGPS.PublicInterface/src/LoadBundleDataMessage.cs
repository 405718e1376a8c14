/*
 * Carries a single error message string as a message with type id 305, written and read through
 * ObjectSerializer.
 */
using System;
using System.Collections.Generic;

using Ralronix.Core.Math;
using Ralronix.MetrologyData.StatusData;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class LoadBundleDataMessage : ISerializableMessage
    {
        #region Constructors

        /// <summary>
        /// This is the only constructor, so an instance to Deserialize into must first be built
        /// with some string, which decoding then replaces.
        /// </summary>
        public LoadBundleDataMessage(string errorMessage)
        {
            this.errorMessage = errorMessage;
        }

        #endregion

        #region Members

        public const ushort TypeId = 305;

        string errorMessage;

        // ISerializableMessage members

        public ushort Type
        {
            get { return LoadBundleDataMessage.TypeId; }
        }
      
        #endregion

        #region Methods

        // ISerializableMessage methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();


            data.AddRange(ObjectSerializer.Serialize(errorMessage));            
            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // Reads exactly one string and leaves index just past it.
            errorMessage = ObjectSerializer.DeserializeString(data, ref index);
            return;
        }


        #endregion

    }
}
