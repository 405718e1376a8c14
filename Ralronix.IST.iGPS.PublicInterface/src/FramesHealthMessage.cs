/*
 * Carries health data for a set of frames as message type 10. Serialize writes the frame count and
 * then each FrameInformation's fields. Deserialize clears the list, reads the count and rebuilds
 * that many frames from one shared, advancing index. Each frame holds a name, position, good and
 * poor detector counts and a stable status. The Frames property exposes the frames as a read-only
 * snapshot typed by interface.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Math;
using Ralronix.Core.Communication;
using System.Collections.ObjectModel;
using Ralronix.MetrologyData.StatusData;

namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Sent by the server and contains the information of all frames
    /// </summary>
    public class FramesHealthMessage : ISerializableMessage
    {
        /// <summary>
        /// The unique message id.
        /// </summary>
        public const ushort TypeId = 10;

        /// <summary>
        /// Creates a new instance without frames information.
        /// </summary>
        public FramesHealthMessage()
        {
            // Starts empty so Deserialize can fill it; a default instance serializes to just a
            // zero count.
            frames = new List<FrameInformation>();
        }

        /// <summary>
        /// Creates a new instance with the specified frames information.
        /// </summary>
        /// <param name="frames">The frames information</param>
        public FramesHealthMessage(IList<FrameInformation> frames)
        {
            // Copies the list of references; a null argument throws from the List constructor.
            this.frames = new List<FrameInformation>(frames);
        }

        #region ISerializableMessage Members

        public ushort Type
        {
            get { return FramesHealthMessage.TypeId; }
        }

        /// <summary>
        /// Converter for ConvertAll that only upcasts a FrameInformation to IFrameInformation.
        /// </summary>
        private IFrameInformation ConvertFrameInformationToInterface(FramesHealthMessage.FrameInformation fi)
        {
            return fi;
        }
        /// <summary>
        /// Obtains a copy of the list of information of all frames.
        /// </summary>
        public ReadOnlyCollection<IFrameInformation> Frames
        {
            // ConvertAll makes a new list each time, so the view does not change when frames are
            // later replaced by Deserialize. The elements are still the same FrameInformation
            // objects.
            get { return frames.ConvertAll<IFrameInformation>(this.ConvertFrameInformationToInterface).AsReadOnly(); }
        }

        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>();
            // The count prefix tells Deserialize how many frame blocks follow; two frames give 2,
            // then frame one's fields, then frame two's.
            buffer.AddRange(ObjectSerializer.Serialize(frames.Count));
            foreach (FrameInformation fi in frames)
            {
                buffer.AddRange(fi.Serialize());
            }

            return buffer.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // Clearing first means deserializing into a reused instance replaces the frame list
            // rather than extending it.
            frames.Clear();
            int frCount = ObjectSerializer.DeserializeInt32(data, ref index);
            // Each fi.Deserialize leaves index at the start of the next frame, so frames are read
            // back to back.
            for (int i = 0; i < frCount; i++)
            {
                FrameInformation fi = new FrameInformation();
                fi.Deserialize(data, ref index);
                frames.Add(fi);
            }
        }

        #endregion

        /// <summary>
        /// One frame's data; it is serialized only as part of FramesHealthMessage, with no count or
        /// type written of its own.
        /// </summary>
        public class FrameInformation : IFrameInformation, ISerializableMessage
        {
            /// <summary>
            /// The unique message identifier.
            /// </summary>
            public const ushort TypeId = 99;

            /// <summary>
            /// Creates a new instance.
            /// </summary>
            public FrameInformation()
            {
                // A default frame has an empty name, zero detectors and UnBuildable status until
                // Deserialize overwrites it.
                this.name = string.Empty;
                this.position = new Position3D();
                this.goodDetectors = 0;
                this.poorDetectors = 0;
                this.statusFrame = FrameStableStatus.UnBuildable;
            }

            /// <summary>
            /// Creates a new instance with the specified information.
            /// </summary>
            /// <param name="name">The name of the frame.</param>
            /// <param name="position">The position of the frame.</param>
            /// <param name="goodDetectors">The count of detectors with error under tolerance.</param>
            /// <param name="poorDetectors">The count of detectors with error outside tolerance.</param>
            public FrameInformation(string name, Position3D position, Int32 goodDetectors, Int32 poorDetectors, FrameStableStatus status)
            {
                this.name = name;
                this.position = position;
                this.goodDetectors = goodDetectors;
                this.poorDetectors = poorDetectors;
                this.statusFrame = status;
            }

            #region IFrameInformation Members

            public ushort Type
            {
                get { return FrameInformation.TypeId; }
            }
            public FrameStableStatus Status
            {
                get { return statusFrame; }
            }

            public string Name
            {
                get { return name; }
            }

            public Position3D Position
            {
                get { return position; }
            }

            public Int32 Detectors
            {
                // Derived rather than stored: 3 good and 2 poor detectors give 5. The sum is
                // computed on every read.
                get { return goodDetectors + poorDetectors; }
            }

            public Int32 GoodDetectors
            {
                get { return goodDetectors; }
            }

            public Int32 PoorDetectors
            {
                get { return poorDetectors; }
            }

            #endregion

            #region ISerializableMessage Members



            public byte[] Serialize()
            {
                List<byte> buffer = new List<byte>();
                // The field order is name, position, good count, poor count, status. Deserialize
                // reads the fields in this same order.
                buffer.AddRange(ObjectSerializer.Serialize(name));
                buffer.AddRange(ObjectSerializer.Serialize(position));
                buffer.AddRange(ObjectSerializer.Serialize(goodDetectors));
                buffer.AddRange(ObjectSerializer.Serialize(poorDetectors));
                // The status is written as its int value, so the numeric values of
                // FrameStableStatus members define the wire format.
                buffer.AddRange(ObjectSerializer.Serialize((int)statusFrame));
                return buffer.ToArray();
            }

            public void Deserialize(byte[] data, ref int index)
            {
                name = ObjectSerializer.DeserializeString(data, ref index);
                position = ObjectSerializer.DeserializePosition3D(data, ref index);
                goodDetectors = ObjectSerializer.DeserializeInt32(data, ref index);
                poorDetectors = ObjectSerializer.DeserializeInt32(data, ref index);
                // Casting an int to the enum accepts any value, including ones that match no
                // declared member.
                statusFrame = (FrameStableStatus)ObjectSerializer.DeserializeInt32(data, ref index);
            }

            #endregion

            private string name;
            private Position3D position;
            private Int32 goodDetectors;
            private Int32 poorDetectors;
            private FrameStableStatus statusFrame;
        }

        private List<FrameInformation> frames;
    }
}
