/*
 * Turns a Position3D and primitive values into bytes and back, with BitConverter setting each
 * width and the machine's byte order. Each Deserialize method reads at index and moves it past
 * what it read, so a caller chains reads with one shared index and must read fields in the order
 * they were written. A Position3D goes out as six doubles, X, Y, Z, Rx, Ry, Rz, 48 bytes in all; a
 * string goes out as a 4-byte byte count followed by its UTF-16 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ralronix.Core.Math;

namespace Ralronix.Core.Communication
{
    public static class ObjectSerializer
    {
        static ObjectSerializer()
        {
        }
        public static byte[] Serialize(Position3D position)
        {
            // A null position writes no bytes at all, so nothing in the stream marks it and a
            // reader sees whatever follows.
            if (position == null) return new byte[0];
            List<byte> bytes = new List<byte>();
            bytes.AddRange(Serialize(position.X));
            bytes.AddRange(Serialize(position.Y));
            bytes.AddRange(Serialize(position.Z));
            bytes.AddRange(Serialize(position.Rx));
            bytes.AddRange(Serialize(position.Ry));
            bytes.AddRange(Serialize(position.Rz));
            return bytes.ToArray();
        }
        public static Position3D DeserializePosition3D(byte[] data, ref int index)
        {
            // Six doubles of 8 bytes need 48 bytes from index on; with only 40 left, for instance,
            // this returns null and leaves index where it was.
            if ((data.Length - index) < 6 * 8) return null;
            Position3D p = new Position3D();
            p.X = DeserializeDouble(data, ref index);
            p.Y = DeserializeDouble(data, ref index);
            p.Z = DeserializeDouble(data, ref index);
            p.Rx = DeserializeDouble(data, ref index);
            p.Ry = DeserializeDouble(data, ref index);
            p.Rz = DeserializeDouble(data, ref index);
            return p;
        }
        #region ***********Serialization Methods***********

        public static byte[] Serialize(string value)
        {
            // Encoding.Unicode is UTF-16 little-endian, so "abc" gives 6 bytes; a null string
            // makes GetBytes throw.
            byte[] strBytes = Encoding.Unicode.GetBytes(value);

            List<byte> bytes = new List<byte>(strBytes.Length + 4);
            // The prefix counts bytes, not characters: "abc" is written as the length 6 and then 6
            // bytes, 10 bytes in all, and an empty string as only the 4-byte prefix.
            bytes.AddRange(Serialize(strBytes.Length));
            if (strBytes.Length > 0)
            {
                bytes.AddRange(strBytes);
            }

            return bytes.ToArray();
        }

        public static string DeserializeString(byte[] data, ref int index)
        {
            int count = DeserializeInt32(data, ref index);
            string value = string.Empty;
            // A zero or negative count reads nothing and returns an empty string, with index moved
            // only past the 4-byte prefix.
            if (count > 0)
            {
                value = Encoding.Unicode.GetString(data, index, count);
                index = index + count;
            }
            return value;
        }

        public static byte[] Serialize(char value)
        {
            return BitConverter.GetBytes(value);
        }

        public static char DeserializeChar(byte[] data, ref int index)
        {
            // BitConverter throws if fewer bytes than the type's width remain after index; index
            // is advanced only after a successful read.
            char result = BitConverter.ToChar(data, index);
            index += 2;
            return result;
        }

        public static byte[] Serialize(bool value)
        {
            // BitConverter writes a bool as one byte, which is why DeserializeBoolean advances
            // index by 1.
            return BitConverter.GetBytes(value);
        }

        public static bool DeserializeBoolean(byte[] data, ref int index)
        {
            bool result = BitConverter.ToBoolean(data, index);
            index += 1;
            return result;
        }

        public static byte[] Serialize(short value)
        {
            return BitConverter.GetBytes(value);
        }

        public static short DeserializeInt16(byte[] data, ref int index)
        {
            short result = BitConverter.ToInt16(data, index);
            index += 2;
            return result;
        }

        public static byte[] Serialize(int value)
        {
            return BitConverter.GetBytes(value);
        }

        public static int DeserializeInt32(byte[] data, ref int index)
        {
            int result = BitConverter.ToInt32(data, index);
            index += 4;
            return result;
        }

        public static byte[] Serialize(long value)
        {
            return BitConverter.GetBytes(value);
        }

        public static long DeserializeInt64(byte[] data, ref int index)
        {
            long result = BitConverter.ToInt64(data, index);
            index += 8;
            return result;
        }

        public static byte[] Serialize(ushort value)
        {
            return BitConverter.GetBytes(value);
        }

        public static ushort DeserializeUInt16(byte[] data, ref int index)
        {
            ushort result = BitConverter.ToUInt16(data, index);
            index += 2;
            return result;
        }

        public static byte[] Serialize(uint value)
        {
            return BitConverter.GetBytes(value);
        }

        public static uint DeserializeUInt32(byte[] data, ref int index)
        {
            uint result = BitConverter.ToUInt32(data, index);
            index += 4;
            return result;
        }

        public static byte[] Serialize(ulong value)
        {
            return BitConverter.GetBytes(value);
        }

        public static ulong DeserializeUInt64(byte[] data, ref int index)
        {
            ulong result = BitConverter.ToUInt64(data, index);
            index += 8;
            return result;
        }

        public static byte[] Serialize(double value)
        {
            return BitConverter.GetBytes(value);
        }

        public static double DeserializeDouble(byte[] data, ref int index)
        {
            // Eight bytes per double, the width DeserializePosition3D relies on for its 48-byte
            // check.
            double result = BitConverter.ToDouble(data, index);
            index += 8;
            return result;
        }

        public static byte[] Serialize(float value)
        {
            return BitConverter.GetBytes(value);
        }

        public static float DeserializeSingle(byte[] data, ref int index)
        {
            float result = BitConverter.ToSingle(data, index);
            index += 4;
            return result;
        }

        #endregion
    }
}
