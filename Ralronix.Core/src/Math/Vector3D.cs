using System;

namespace Ralronix.Core.Math
{
    /// <summary>
    /// Three-component vector stored as [I, J, K], with in-place and operator forms of the usual
    /// operations.
    /// </summary>
    public class Vector3D : ICloneable
    {
        private double[] m_V = new double[3];

        // Construct a vector using the default constructor. 
        // In this case we want to make it a unit length vector
        // pointing down the Z axis by default.
        public Vector3D()
        {
            // Note that a vector of [0,0,0] is unachievable. 
            // at least for our purpose of using a vector to 
            // describe rotation axis.
            m_V[0] = 0.0; m_V[1] = 0.0; m_V[2] = 1.0;
        }

        /// <summary>
        /// Copies components, so the new vector shares no storage with src.
        /// </summary>
        public Vector3D(Vector3D src)
        {
            for (int i = 0; i < 3; i++)
            {
                this.m_V[i] = src.m_V[i];
            }
        }
        public object Clone()
        {
            return new Vector3D(this);
        }

        // Construct a vector defined by three numbers.
        public Vector3D(double vX, double vY, double vZ)
        {
            m_V[0] = vX; m_V[1] = vY; m_V[2] = vZ;
        }

        // Construct a vector described by two points.
        public Vector3D(double p1X, double p1y, double p1z,
    double p2x, double p2y, double p2z)
        {
            m_V[0] = p2x - p1X; m_V[1] = p2y - p1y; m_V[2] = p2z - p1z;
        }

        // Direct access to the x, y, z members of the vector.
        public double I
        {
            get
            {
                return m_V[0];
            }
            set
            {
                m_V[0] = value;
            }
        }
        public double J
        {
            get
            {
                return m_V[1];
            }
            set
            {
                m_V[1] = value;
            }
        }
        public double K
        {
            get
            {
                return m_V[2];
            }
            set
            {
                m_V[2] = value;
            }
        }

        public double Magnitude
        {
            get
            {
                return System.Math.Sqrt(m_V[0] * m_V[0] + m_V[1] * m_V[1] +
                    m_V[2] * m_V[2]);
            }
        }

        /// <summary>
        /// A zero vector is left unchanged rather than divided by zero, so the result is not always
        /// unit length.
        /// </summary>
        public void Normalize()
        {
            double magnitude = System.Math.Sqrt(m_V[0] * m_V[0] + m_V[1] * m_V[1] +
                                    m_V[2] * m_V[2]);
            if (magnitude != 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    m_V[i] = m_V[i] / magnitude;
                }
            }
        }

        // Copy the contents of one vector into another.
        public void Copy(Vector3D inVec)
        {
            for (int i = 0; i < 3; i++)
            {
                m_V[i] = inVec.m_V[i];
            }
        }

        // Scale a vector by the supplied constant amount.
        public void Scale(double scale)
        {
            for (int i = 0; i < 3; i++)
            {
                m_V[i] = m_V[i] * scale;
            }
        }

        // Determine the angle between two vectors. Returns the angle
        // in the range [0 .. pi].
        public double GetAngleBetweenVectors(Vector3D vector)
        {
            // This is the dot product overload, not scaling.
            double iProd = (this * vector);
            // NaN if either vector has zero length, or if rounding pushes the cosine just outside
            // [-1, 1].
            return System.Math.Acos(iProd / (Magnitude * vector.Magnitude));
        }

        #region ***********Vector operator***********

        // Operator overload to allow vector scaling.
        public static Vector3D operator *(Vector3D l, double scale)
        {
            return new Vector3D(l.m_V[0] * scale, l.m_V[1] * scale, l.m_V[2] * scale);
        }

        /// <summary>
        /// Dot product; two perpendicular vectors give 0.
        /// </summary>
        public static double operator *(Vector3D l, Vector3D r)
        {
            // A.B = (a.i * b.i) + (a.j * b.j) + (a.k * b.k)
            return l.m_V[0] * r.m_V[0] + l.m_V[1] * r.m_V[1] + l.m_V[2] * r.m_V[2];
        }

        public static Vector3D operator ^(Vector3D l, Vector3D r)
        {
            // FYI - This isn't exponation, it's the cross product. 
            return new Vector3D(
          (l.m_V[1] * r.m_V[2]) - (l.m_V[2] * r.m_V[1]),
          (l.m_V[2] * r.m_V[0]) - (l.m_V[0] * r.m_V[2]),
          (l.m_V[0] * r.m_V[1]) - (l.m_V[1] * r.m_V[0]));
        }

        public static Vector3D operator +(Vector3D l, Vector3D r)
        {
            return new Vector3D(l.m_V[0] + r.m_V[0], l.m_V[1] + r.m_V[1], l.m_V[2] + r.m_V[2]);
        }

        public static Vector3D operator -(Vector3D l, Vector3D r)
        {
            return new Vector3D(l.m_V[0] - r.m_V[0], l.m_V[1] - r.m_V[1], l.m_V[2] - r.m_V[2]);
        }

        #endregion

        // Rotate a vector about a vector. 
        public void RotateAboutVector(Vector3D rotVector, double angle)
        {
            // Rodrigues rotation: v cos a + (k x v) sin a + k (k . v)(1 - cos a), with k the
            // normalized axis and angle in radians.
            double cosAngle = System.Math.Cos(angle);
            double sinAngle = System.Math.Sin(angle);

            // A copy of v is taken before this vector is scaled; the cross and axis-parallel
            // terms use it.
            Vector3D UV = this.Clone() as Vector3D;

            // From here on, this holds v cos a.
            this.Scale(cosAngle);

            // Create the perpendicular component
            Vector3D vPerpend = new Vector3D(rotVector);

            // Normalize the perp.
            vPerpend.Normalize();

            // Cross product the U and V
            Vector3D vPerpDelta = vPerpend ^ UV;

            // Multiply the cross product by sin(angle) - scale vector
            vPerpDelta *= sinAngle;

            // Scale the rotation axis component
            vPerpend.Scale((1.0 - cosAngle) * (vPerpend * UV));

            // add the components
            Vector3D xp = this + vPerpDelta + vPerpend;
            // Copy writes into the existing storage, so other references to this vector see the
            // rotated values.
            this.Copy(xp);
        }
    }
}
