/*
 * Holds a pose as two Coord3D values, a location and a rotation, with X, Y, Z and Rx, Ry, Rz
 * reading and writing their components. Equality and hash use both parts, the + and - operators
 * work part by part, and Parse reads text of the form ToString writes. Serialize and Deserialize
 * hand each part to Coord3D in the order location then rotation, so both sides must keep that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Ralronix.Core.Math
{
    public class Position3D : IEquatable<Position3D>, ICloneable
    {
        private Coord3D location;
        private Coord3D rotation;

        public Position3D()
        {
            location = new Coord3D();
            rotation = new Coord3D();
        }

        public Position3D(double x, double y, double z, double rX, double rY, double rZ)
        {
            location = new Coord3D(x, y, z);
            rotation = new Coord3D(rX, rY, rZ);
        }

        public Position3D(Coord3D location, Coord3D rotation)
        {
            // The position gets new Coord3D values filled from the arguments' components rather
            // than holding the arguments themselves.
            this.location = new Coord3D(location.X, location.Y, location.Z);
            this.rotation = new Coord3D(rotation.X, rotation.Y, rotation.Z);
        }

        public Coord3D Location
        {
            get { return location; }
            set { location = value; }
        }

        public Coord3D Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        #region Coord
        public double X
        {
            get { return location.X; }
            set { location.X = value; }
        }

        public double Y
        {
            get { return location.Y; }
            set { location.Y = value; }
        }

        public double Z
        {
            get { return location.Z; }
            set { location.Z = value; }
        }

        public double Rx
        {
            get { return rotation.X; }
            set { rotation.X = value; }
        }

        public double Ry
        {
            get { return rotation.Y; }
            set { rotation.Y = value; }
        }

        public double Rz
        {
            get { return rotation.Z; }
            set { rotation.Z = value; }
        }
        #endregion

        #region IEquatable<Position3D> Members

        public bool Equals(Position3D other)
        {
            return location.Equals(other.location) && rotation.Equals(other.rotation);
        }

        public override string ToString()
        {
            return string.Format("Location {0} Rotation {1}", location, rotation);
        }
        public override bool Equals(object obj)
        {
            Position3D o = obj as Position3D;
            // A null or any object that is not a Position3D compares unequal.
            if (o == null) return false;
            return Equals(o);
        }
        public static Position3D Parse(string value)
        {
            Position3D p = new Position3D();
            // For "Location (1, 2, 3) Rotation (4, 5, 6)" the labels and brackets go, leaving "1,
            // 2, 3 4, 5, 6", and then the commas become spaces.
            value = value.Replace("Location ", "");
            value = value.Replace("Rotation ", "");
            value = value.Replace("(", "");
            value = value.Replace(")", "");
            // Spaces after commas become double spaces; the empty tokens they yield are dropped.
            value = value.Replace(",", " ");
            if (value.Length > 0)
            {
                string[] components = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Any token count other than six leaves every component at the parameterless
                // constructor's values; a token that is not a number makes double.Parse throw.
                if (components.Length == 6)
                {
                    // Invariant culture, as Coord3D.ToString writes the numbers.
                    p.X = double.Parse(components[0], CultureInfo.InvariantCulture);
                    p.Y = double.Parse(components[1], CultureInfo.InvariantCulture);
                    p.Z = double.Parse(components[2], CultureInfo.InvariantCulture);
                    p.Rx = double.Parse(components[3], CultureInfo.InvariantCulture);
                    p.Ry = double.Parse(components[4], CultureInfo.InvariantCulture);
                    p.Rz = double.Parse(components[5], CultureInfo.InvariantCulture);
                }
            }
            return p;
        }
        #endregion

        public override int GetHashCode()
        {
            // XOR of both parts' hashes, so positions equal by Equals share a hash as long as
            // Coord3D's own hash follows its Equals.
            return location.GetHashCode() ^ rotation.GetHashCode();
        }

        public static Position3D operator +(Position3D l, Position3D r)
        {
            // Adds locations to locations and rotations to rotations with Coord3D's operators; the
            // result goes through the copying constructor.
            return new Position3D(l.location + r.location, l.rotation + r.rotation);
        }

        public static Position3D operator -(Position3D l, Position3D r)
        {
            return new Position3D(l.location - r.location, l.rotation - r.rotation);
        }


        #region ICloneable Members

        public object Clone()
        {
            // Clone goes through the copying constructor, so changes to the clone's components do
            // not reach this position.
            return new Position3D(location, rotation);
        }

        #endregion

        #region ***********Serialization***********

        public byte[] Serialize()
        {
            List<byte> tmpPacket = new List<byte>();

            tmpPacket.AddRange(location.Serialize());
            tmpPacket.AddRange(rotation.Serialize());

            return tmpPacket.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // Reads into the existing location and rotation rather than creating new ones,
            // advancing index past both parts.
            location.Deserialize(data, ref index);
            rotation.Deserialize(data, ref index);
        }

        #endregion
    }
}
