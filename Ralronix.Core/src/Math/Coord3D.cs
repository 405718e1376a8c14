using System;
using System.Collections.Generic;
using System.Globalization;

namespace Ralronix.Core.Math
{
    /// <summary>
    /// A 3D point (or direction) with value equality. Its text form is "(x,y,z)" in the invariant
    /// culture, which Parse, Position3D.Parse and NamedCoord3D.Parse read back; its binary form is
    /// X, Y, Z as three BitConverter doubles (24 bytes).
    /// </summary>
    [Serializable]
    public class Coord3D : IEquatable<Coord3D>
    {
        private double m_X;
        private double m_Y;
        private double m_Z;

        public Coord3D()
        {
            m_X = m_Y = m_Z = 0.0;
        }

        public Coord3D(double x, double y, double z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
        }

        public double X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public double Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public double Z
        {
            get { return m_Z; }
            set { m_Z = value; }
        }

        /// <summary>
        /// The distance from the origin.
        /// </summary>
        public double Magnitude
        {
            get { return System.Math.Sqrt(m_X * m_X + m_Y * m_Y + m_Z * m_Z); }
        }

        /// <summary>
        /// Scales to unit length; a zero coordinate is left as it is, as Vector3D.Normalize does.
        /// </summary>
        public void Normalize()
        {
            double magnitude = Magnitude;
            if (magnitude != 0)
            {
                m_X /= magnitude;
                m_Y /= magnitude;
                m_Z /= magnitude;
            }
        }

        #region Operator
        public static Coord3D operator +(Coord3D l, Coord3D r)
        {
            return new Coord3D(l.m_X + r.m_X, l.m_Y + r.m_Y, l.m_Z + r.m_Z);
        }

        public static Coord3D operator -(Coord3D l, Coord3D r)
        {
            return new Coord3D(l.m_X - r.m_X, l.m_Y - r.m_Y, l.m_Z - r.m_Z);
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static double operator *(Coord3D l, Coord3D r)
        {
            return l.m_X * r.m_X + l.m_Y * r.m_Y + l.m_Z * r.m_Z;
        }

        public static Coord3D operator *(Coord3D coord, double scaleFactor)
        {
            return new Coord3D(coord.m_X * scaleFactor, coord.m_Y * scaleFactor, coord.m_Z * scaleFactor);
        }
        #endregion

        #region Equality and text
        public bool Equals(Coord3D other)
        {
            return (other != null) && m_X.Equals(other.m_X) && m_Y.Equals(other.m_Y) && m_Z.Equals(other.m_Z);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Coord3D);
        }

        public override int GetHashCode()
        {
            return m_X.GetHashCode() ^ (m_Y.GetHashCode() * 397) ^ (m_Z.GetHashCode() * 7919);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:R},{1:R},{2:R})", m_X, m_Y, m_Z);
        }

        /// <summary>
        /// Reads the ToString format; the brackets are optional. Any input that does not split into
        /// three numbers yields a zero coordinate, as Position3D.Parse does.
        /// </summary>
        public static Coord3D Parse(string value)
        {
            Coord3D retVal = new Coord3D();
            string[] components = value.Replace("(", "").Replace(")", "").Split(',');
            if (components.Length == 3)
            {
                retVal.m_X = double.Parse(components[0], CultureInfo.InvariantCulture);
                retVal.m_Y = double.Parse(components[1], CultureInfo.InvariantCulture);
                retVal.m_Z = double.Parse(components[2], CultureInfo.InvariantCulture);
            }
            return retVal;
        }
        #endregion

        #region Serialization
        public byte[] Serialize()
        {
            List<byte> data = new List<byte>(24);
            data.AddRange(BitConverter.GetBytes(m_X));
            data.AddRange(BitConverter.GetBytes(m_Y));
            data.AddRange(BitConverter.GetBytes(m_Z));
            return data.ToArray();
        }

        /// <summary>
        /// Reads X, Y, Z and advances index past them.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            m_X = BitConverter.ToDouble(data, index);
            m_Y = BitConverter.ToDouble(data, index + 8);
            m_Z = BitConverter.ToDouble(data, index + 16);
            index += 24;
        }
        #endregion
    }
}
