/*
 * Pairs a frame name with a 3D position as a message with type id 3. Serialize writes the name and
 * then the position through ObjectSerializer. Deserialize reads them in the same order from the
 * shared index and replaces both fields.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Math;

using Ralronix.Core.Communication;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public class FramePositionMessage : ISerializableMessage
    {
        #region Constructors

        public FramePositionMessage()
        {
            // These defaults give an empty instance that Deserialize can fill.
            position = new Position3D();
            name = string.Empty;
        }

        public FramePositionMessage(string name, Position3D position)
        {
            this.position = position;
            this.name = name;

        }

        #endregion

        #region Members

        public const ushort TypeId = 3;

        Position3D position;
        string name;

        // ISerializableMessage members

        public ushort Type
        {
            get { return FramePositionMessage.TypeId; }
        }

        public string Name
        {
            get { return name; }
        }

        public Position3D Position
        {
            get { return position; }
        }

        #endregion

        #region Methods

        // ISerializableMessage methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();

            // Deserialize must read in this same order, or the position would be decoded from the
            // name's bytes.
            data.AddRange(ObjectSerializer.Serialize(name));
            data.AddRange(ObjectSerializer.Serialize(position));

            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            name = ObjectSerializer.DeserializeString(data, ref index);
            position = ObjectSerializer.DeserializePosition3D(data, ref index);
        }

        #endregion

    }
}
