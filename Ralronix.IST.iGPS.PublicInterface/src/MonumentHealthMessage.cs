using System;
using System.Collections.Generic;
using Ralronix.Core.Communication;
using System.Collections.ObjectModel;
using Ralronix.Core.Math;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Sent by the server for each monument and contains its information (e.g.: the id, name, position, error)
    /// </summary>
    public class MonumentHealthMessage : ISerializableMessage, IMonumentHealth
    {
        /// <summary>
        /// The message unique id
        /// </summary>
        public const ushort TypeId = 9;


        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public MonumentHealthMessage()
        {
            // The defaults avoid null members, so Serialize works on an instance that was never
            // filled in.
            this.name = string.Empty;
            this.position = new Position3D();
            this.error = 0.0;
            this.visibleTransmitters = new List<TransmitterHealthMessage>();
        }

        /// <summary>
        /// Creates a new instance with the specified information.
        /// </summary>
        /// <param name="name">The name of the monument.</param>
        /// <param name="position">The position of the monument.</param>
        /// <param name="error">The RMS error of the position monument estimation.</param>
        /// <param name="visibleTransmitters">The information from all visibles transmitters for this monument.</param>
        public MonumentHealthMessage(string name, Position3D position, double error, IEnumerable<TransmitterHealthMessage> visibleTransmitters)
        {
            this.name = name;
            this.position = position;
            this.error = error;
            // Copies the sequence, so the caller's collection can change without affecting this
            // message.
            this.visibleTransmitters = new List<TransmitterHealthMessage>(visibleTransmitters);
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return MonumentHealthMessage.TypeId; }
        }

        public string Name
        {
            get { return name; }
        }

        public Position3D Position
        {
            get { return position; }
        }

        public Double Error
        {
            get { return error; }
        }

        public ReadOnlyCollection<ITransmitterHealth> VisibleTransmitters
        {
            // Each call returns a fresh read-only view typed as the interface.
            get { return visibleTransmitters.ConvertAll<ITransmitterHealth>(this.TransmitterMessageToInterfaceConverter).AsReadOnly(); }
        }

        private ITransmitterHealth TransmitterMessageToInterfaceConverter(TransmitterHealthMessage msg)
        {
            return msg;
        }

        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            buffer.AddRange(ObjectSerializer.Serialize(name));
            buffer.AddRange(ObjectSerializer.Serialize(position));
            buffer.AddRange(ObjectSerializer.Serialize(error));

            // The count comes before the nested transmitter records, so the reader knows how many
            // to read.
            buffer.AddRange(ObjectSerializer.Serialize(visibleTransmitters.Count));
            foreach (TransmitterHealthMessage t in visibleTransmitters)
            {
                buffer.AddRange(t.Serialize());
            }

            return buffer.ToArray();
        }

        /// <summary>
        /// Appends transmitters without clearing, so reusing an instance keeps the earlier entries.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            name = ObjectSerializer.DeserializeString(data, ref index);
            position = ObjectSerializer.DeserializePosition3D(data, ref index);
            error = ObjectSerializer.DeserializeDouble(data, ref index);

            int transCount = ObjectSerializer.DeserializeInt32(data, ref index);
            for (int i = 0; i < transCount; i++)
            {
                TransmitterHealthMessage th = new TransmitterHealthMessage();
                th.Deserialize(data, ref index);
                visibleTransmitters.Add(th);
            }
        }

        #endregion

        private string name;
        private Position3D position;
        private double error;
        private List<TransmitterHealthMessage> visibleTransmitters;
    }
}
