/*
 * Holds a named 3D point with a Use flag around a Coord3D it owns, and passes coordinate reads,
 * writes, magnitude and normalisation to that Coord3D. Adds arithmetic operators, tolerance-based
 * equality, a text Parse and a binary Serialize/Deserialize pair that reads fields back in the
 * order they were written.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Ralronix.Core.Communication;

namespace Ralronix.Core.Math
{
    [Serializable]
    public class NamedCoord3D : IEquatable<NamedCoord3D>, ICloneable
    {
        private string _Name;

        /// <summary>
        /// Every constructor creates its own Coord3D, so two instances never share coordinate
        /// storage.
        /// </summary>
        private Coord3D _Data;

        private bool _Use;

        public NamedCoord3D()
        {
            _Data = new Coord3D();
            _Name = string.Empty;
            _Use = true;
        }

        public NamedCoord3D(NamedCoord3D inCoord)
        {
            _Name = inCoord.Name;
            _Use = inCoord.Use;
            // Copies the coordinate values into a new Coord3D rather than sharing the source's
            // one.
            _Data = new Coord3D(inCoord.X, inCoord.Y, inCoord.Z);
        }

        public NamedCoord3D(Double x, Double y, Double z, string ptName, bool Use)
        {
            _Name = ptName;
            _Data = new Coord3D(x, y, z);
            _Use = Use;
        }

        public NamedCoord3D(Coord3D coord, string ptName, bool Use)
        {
            _Name = ptName;
            _Use = Use;
            _Data = new Coord3D(coord.X, coord.Y, coord.Z);
        }

        /// <summary>
        /// 复制一份拷贝。
        /// </summary>
        /// <returns>返回新的拷贝。</returns>
        public object Clone()
        {
            // Goes through the constructor that copies the coordinates, so the clone and this
            // instance change independently.
            return new NamedCoord3D(_Data, _Name, _Use);
        }

        public Double X
        {
            get
            {
                return _Data.X;
            }
            set
            {
                // Setters write into the owned Coord3D, so the point changes in place.
                _Data.X = value;
            }
        }

        public Double Y
        {
            get
            {
                return _Data.Y;
            }
            set
            {
                _Data.Y = value;
            }
        }

        public Double Z
        {
            get
            {
                return _Data.Z;
            }
            set
            {
                _Data.Z = value;
            }
        }

        public Double Magnitude
        {
            get
            {
                return _Data.Magnitude;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        public bool Use
        {
            get
            {
                return _Use;
            }
            set
            {
                _Use = value;
            }
        }

        public void Normalize()
        {
            _Data.Normalize();
        }

        #region Operator
        public static NamedCoord3D operator +(NamedCoord3D l, NamedCoord3D r)
        {
            // The binary operators return new instances that take Name and Use from the left
            // operand; the right operand's name and flag are dropped.
            return new NamedCoord3D(l.X + r.X, l.Y + r.Y, l.Z + r.Z, l._Name, l._Use);
        }

        public static NamedCoord3D operator -(NamedCoord3D l, NamedCoord3D r)
        {
            return new NamedCoord3D(l.X - r.X, l.Y - r.Y, l.Z - r.Z, l._Name, l._Use);
        }

        /// <summary>
        /// The dot product: (1,2,3)*(4,5,6) is 4+10+18 = 32.
        /// </summary>
        public static Double operator *(NamedCoord3D l, NamedCoord3D r)
        {
            return l.X * r.X + l.Y * r.Y + l.Z * r.Z;
        }

        /// <summary>
        /// The cross product: (1,0,0)^(0,1,0) gives (0,0,1).
        /// </summary>
        public static NamedCoord3D operator ^(NamedCoord3D l, NamedCoord3D r)
        {
            return new NamedCoord3D(l.Y * r.Z - l.Z * r.Y,
                       l.Z * r.X - l.X * r.Z,
                       l.X * r.Y - l.Y * r.X, l._Name, l._Use);
        }

        public static NamedCoord3D operator *(NamedCoord3D coord, Double scaleFactor)
        {
            return new NamedCoord3D(coord.X * scaleFactor, coord.Y * scaleFactor, coord.Z * scaleFactor, coord._Name, coord._Use);
        }
        #endregion

        /// <summary>
        /// 对Coord3D进行线性变换。
        /// </summary>
        /// <param name="scaleFactor">缩放因子值。</param>
        public void LinearScale(Double scaleFactor)
        {
            // Scales in place, whereas operator * returns a new scaled point.
            _Data.X *= scaleFactor;
            _Data.Y *= scaleFactor;
            _Data.Z *= scaleFactor;
        }

        public override string ToString()
        {
            // Name comes first, then the Coord3D's own text, then the Use flag.
            return string.Format("{0},{1},{2}", _Name, _Data.ToString(), _Use.ToString());
        }

        public bool Equals(NamedCoord3D other)
        {
            // Each coordinate difference must be below Tolerance, and Name and Use must match
            // exactly.
            return (System.Math.Abs(this.X - other.X) < Tolerance) &&
                   (System.Math.Abs(this.Y - other.Y) < Tolerance) &&
                   (System.Math.Abs(this.Z - other.Z) < Tolerance) &&
                   (this.Name == other.Name) &&
                   (this.Use == other.Use);
        }

        /// <summary>
        /// Shared by all instances; with the default Double.Epsilon, finite coordinates are equal
        /// only when their difference is exactly zero.
        /// </summary>
        static public Double Tolerance = Double.Epsilon;

        /// <summary>
        /// Every parenthesis is removed, the text is split on commas, and exactly five parts are
        /// read as name, X, Y, Z and Use; "(P1,1.5,2,3,True)" gives name P1 at (1.5,2,3) with Use
        /// true. Any other number of parts returns a default point with an empty name and Use true.
        /// </summary>
        public static NamedCoord3D Parse(string value)
        {
            NamedCoord3D retVal = new NamedCoord3D();

            value = value.Replace("(", "");
            value = value.Replace(")", "");

            if (value.Length > 0)
            {
                string[] splitContent = value.Split(new char[] { ',' });

                if (splitContent.Length == 5)
                {
                    retVal.Name = splitContent[0];
                    // The coordinates are parsed with the invariant culture, so '.' is always the
                    // decimal separator.
                    retVal.X = Double.Parse(splitContent[1], CultureInfo.InvariantCulture);
                    retVal.Y = Double.Parse(splitContent[2], CultureInfo.InvariantCulture);
                    retVal.Z = Double.Parse(splitContent[3], CultureInfo.InvariantCulture);
                    retVal.Use = Boolean.Parse(splitContent[4]);
                }
            }

            return retVal;
        }

        public byte[] Serialize()
        {
            List<byte> retValue = new List<byte>();

            // The order here is Name, coordinates, Use, and Deserialize must read back in that
            // same order.
            retValue.AddRange(ObjectSerializer.Serialize(_Name));
            retValue.AddRange(_Data.Serialize());
            retValue.AddRange(ObjectSerializer.Serialize(_Use));

            return retValue.ToArray();
        }

        /// <summary>
        /// Reads from data at index and moves index past each field, so a caller can read several
        /// values one after another from one buffer.
        /// </summary>
        public void Deserialize(byte[] data, ref int index)
        {
            _Name = ObjectSerializer.DeserializeString(data, ref index);
            _Data.Deserialize(data, ref index);
            _Use = ObjectSerializer.DeserializeBoolean(data, ref index);
        }
    }
}
