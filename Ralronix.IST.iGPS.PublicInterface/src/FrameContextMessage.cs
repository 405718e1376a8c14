/*
 * Wraps a frame status context as a message with type id 333. Serialize hands off entirely to the
 * context's own Serialize. Deserialize fills the existing context object in place and then takes
 * the name from the context's frame name, so the name given to the constructor isn't part of the
 * byte form.
 */
using System;
using Ralronix.Core.Math;
using Ralronix.MetrologyData.StatusData;
using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class FrameContextMessage : ISerializableMessage
    {
        #region Constructors

        public FrameContextMessage()
        {
            // Deserialize writes into this object rather than replacing it, so the parameterless
            // constructor must supply one before decoding.
            context = new FrameStatusContextData();
            name = string.Empty;
        }

        public FrameContextMessage(string name, FrameStatusContextData context)
        {
            this.context = context;
            this.name = name;

        }

        #endregion

        #region Members

        public const ushort TypeId = 333;

        FrameStatusContextData context;
        string name;

        // ISerializableMessage members

        public ushort Type
        {
            get { return FrameContextMessage.TypeId; }
        }

        public string Name
        {
            get { return name; }
        }

        public FrameStatusContextData FrameContext
        {
            get { return context; }
        }

        #endregion

        #region Methods

        // ISerializableMessage methods

        public byte[] Serialize()
        {
            // serialize all framecontext data
            return context.Serialize();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // read back all framecontext data
            context.Deserialize(data, ref index);
            name = context.FrameName;

        }

        #endregion

    }
}
