/*
 * Defines the point and displacement types of the geometry library. AsiPoint3D can be changed
 * through its setters and XYZ, while AsiVector3D is fixed once built. Every operator returns a new
 * point and leaves its operands unchanged, so code such as the least-squares fit can sum centroids
 * with += without altering the points it holds.
 */
using System;
using System.Collections.Generic;

namespace Ralronix.CLR.MathLibCS
{
    /// <summary>
    /// Base of the geometric types.
    /// </summary>
    public abstract class GeomBase
    {
        /// <summary>
        /// Shortest distance from this element to the point.
        /// </summary>
        public abstract double Distance(AsiPoint3D pt);
    }

    /// <summary>
    /// A point in Cartesian space (metres).
    /// </summary>
    public class AsiPoint3D : GeomBase, ICloneable
    {
        private double _x, _y, _z;

        public AsiPoint3D() { }

        /// <summary>
        /// Sets the coordinates through XYZ, the same path later updates can use.
        /// </summary>
        public AsiPoint3D(double x, double y, double z)
        {
            XYZ(x, y, z);
        }

        public AsiPoint3D(AsiPoint3D pt)
            : this(pt.X, pt.Y, pt.Z)
        {
        }

        public double X { get { return _x; } set { _x = value; } }
        public double Y { get { return _y; } set { _y = value; } }
        public double Z { get { return _z; } set { _z = value; } }

        public void XYZ(double x, double y, double z)
        {
            _x = x; _y = y; _z = z;
        }

        public object Clone()
        {
            // Builds a new point through the copy constructor, so changing the clone leaves this
            // point as it was.
            return new AsiPoint3D(this);
        }

        public override double Distance(AsiPoint3D pt)
        {
            // E.g. from (0,0,0) to (3,4,0) gives 5.
            double dx = pt.X - _x, dy = pt.Y - _y, dz = pt.Z - _z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public static AsiPoint3D operator +(AsiPoint3D a, AsiPoint3D b)
        {
            return new AsiPoint3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static AsiPoint3D operator +(AsiPoint3D pt, AsiVector3D vec)
        {
            return new AsiPoint3D(pt.X + vec.X, pt.Y + vec.Y, pt.Z + vec.Z);
        }

        /// <summary>
        /// Division follows double rules: dividing by zero gives infinities or NaN rather than an
        /// exception.
        /// </summary>
        public static AsiPoint3D operator /(AsiPoint3D pt, double d)
        {
            return new AsiPoint3D(pt.X / d, pt.Y / d, pt.Z / d);
        }
    }

    /// <summary>
    /// A displacement in Cartesian space.
    /// </summary>
    public class AsiVector3D
    {
        private readonly double _x, _y, _z;

        /// <summary>
        /// The vector that leads from one point to the other.
        /// </summary>
        public AsiVector3D(AsiPoint3D from, AsiPoint3D to)
            : this(to.X - from.X, to.Y - from.Y, to.Z - from.Z)
        {
        }

        /// <summary>
        /// Internal, so outside this assembly a vector can only be built from two points.
        /// </summary>
        internal AsiVector3D(double x, double y, double z)
        {
            _x = x; _y = y; _z = z;
        }

        public double X { get { return _x; } }
        public double Y { get { return _y; } }
        public double Z { get { return _z; } }
    }

    public class AsiPoint3DCollection : List<AsiPoint3D>
    {
    }
}
