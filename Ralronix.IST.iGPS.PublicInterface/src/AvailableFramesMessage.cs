/*
 * Packs a list of frame names, sent as message type 2, into bytes: a 4-byte count, then for each
 * name a 4-byte byte length and its UTF-16 text. Deserialize reads that layout from a shared
 * buffer and advances the caller's index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Ralronix.Core;
using Ralronix.Core.Communication;
using Ralronix.MetrologyData;

namespace Ralronix.IST.iGPS.PublicInterface
{
	public class AvailableFramesMessage : ISerializableMessage
	{
		public const ushort TypeId = 2;

        List<string> availableFrames;

        public AvailableFramesMessage()
        {
            availableFrames = new List<string>();
        }

		public AvailableFramesMessage(IEnumerable<string> availableFrames)
		{
			this.availableFrames = new List<string>(availableFrames);
		}

        public UInt16 Type { get => TypeId; }

        public ReadOnlyCollection<string> AvailableFrames { get => availableFrames.AsReadOnly(); }

        public byte[] Serialize()
        {
            List<byte> byteList = new List<byte>();

            byteList.AddRange(BitConverter.GetBytes(availableFrames.Count));

            foreach (string frame in availableFrames)
            {
                var frameBytes = Encoding.Unicode.GetBytes(frame);
                // The prefix counts bytes, not characters: "AB" encodes to 4 bytes, so 4 is
                // written.
                byteList.AddRange(BitConverter.GetBytes(frameBytes.Length));
                byteList.AddRange(frameBytes);
            }
           
            return byteList.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            var length = BitConverter.ToInt32(data, index);
            // Each entry starts right after the count, and index ends just past the last string
            // for the next reader.
            index += 4;

            for (int i=0; i < length; ++i)
            {
                var stringLength = BitConverter.ToInt32(data, index);
                index += 4;
                // Reads stringLength bytes as UTF-16, matching the byte-length prefix written by
                // Serialize.
                availableFrames.Add(Encoding.Unicode.GetString(data, index, stringLength));
                index += stringLength;
            }
        }
    }
}
