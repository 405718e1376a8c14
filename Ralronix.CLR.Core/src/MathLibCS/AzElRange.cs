using System;

namespace Ralronix.CLR.MathLibCS
{
    /// <summary>
    /// A point in the scanner's spherical coordinates: azimuth and elevation in radians, range in
    /// metres. In Cartesian form X = -R cos(El) sin(Az), Y = R sin(El), Z = R cos(El) cos(Az), so
    /// Y is up and Az = El = 0 looks along Z.
    /// </summary>
    public class AzElRange
    {
        public double Az;
        public double El;
        public double Range;

        public AzElRange() { }

        public AzElRange(double az, double el, double range)
        {
            Az = az; El = el; Range = range;
        }

        public AzElRange(AzElRange aer)
            : this(aer.Az, aer.El, aer.Range)
        {
        }

        public AzElRange(AsiPoint3D pt)
        {
            Set(pt);
        }

        public static AzElRange FromPoint(AsiPoint3D pt)
        {
            return new AzElRange(pt);
        }

        /// <summary>
        /// Takes the spherical form of the point; El stays within [-pi/2, pi/2] (front face).
        /// </summary>
        public void Set(AsiPoint3D pt)
        {
            Range = Math.Sqrt(pt.X * pt.X + pt.Y * pt.Y + pt.Z * pt.Z);
            El = Math.Atan2(pt.Y, Math.Sqrt(pt.X * pt.X + pt.Z * pt.Z));
            Az = Math.Atan2(-pt.X, pt.Z);
        }

        public AsiPoint3D ToAsiPoint3D()
        {
            double cosEl = Math.Cos(El);
            return new AsiPoint3D(-Range * cosEl * Math.Sin(Az), Range * Math.Sin(El), Range * cosEl * Math.Cos(Az));
        }

        /// <summary>
        /// The same point seen from the other face: Az moves by pi (staying within [-pi, pi]) and
        /// El becomes -pi - El. The Cartesian point does not change.
        /// </summary>
        public AzElRange Flip()
        {
            return new AzElRange(Az + (Az < 0 ? Math.PI : -Math.PI), -Math.PI - El, Range);
        }
    }
}
