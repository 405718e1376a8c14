using System;

namespace Ralronix.CLR.MathLibCS
{
    /// <summary>
    /// A 3x3 rotation. Its angles Rx, Ry, Rz describe R = Rz(Rz) * Ry(Ry) * Rx(Rx), turning about
    /// the fixed X axis first.
    /// </summary>
    public class AsiRotationMatrix
    {
        private readonly double[,] _m;

        public AsiRotationMatrix()
            : this(new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } })
        {
        }

        internal AsiRotationMatrix(double[,] m)
        {
            _m = (double[,])m.Clone();
        }

        internal AsiRotationMatrix(double rx, double ry, double rz)
        {
            double cx = Math.Cos(rx), sx = Math.Sin(rx);
            double cy = Math.Cos(ry), sy = Math.Sin(ry);
            double cz = Math.Cos(rz), sz = Math.Sin(rz);
            _m = new double[,] {
                { cz * cy, cz * sy * sx - sz * cx, cz * sy * cx + sz * sx },
                { sz * cy, sz * sy * sx + cz * cx, sz * sy * cx - cz * sx },
                { -sy, cy * sx, cy * cx } };
        }

        public double Rx { get { return Math.Atan2(_m[2, 1], _m[2, 2]); } }
        public double Ry { get { return Math.Atan2(-_m[2, 0], Math.Sqrt(_m[2, 1] * _m[2, 1] + _m[2, 2] * _m[2, 2])); } }
        public double Rz { get { return Math.Atan2(_m[1, 0], _m[0, 0]); } }

        /// <summary>
        /// The inverse rotation.
        /// </summary>
        public AsiRotationMatrix Transpose()
        {
            double[,] t = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    t[i, j] = _m[j, i];
            return new AsiRotationMatrix(t);
        }

        public AsiVector3D Multiply(AsiVector3D v)
        {
            return new AsiVector3D(
                _m[0, 0] * v.X + _m[0, 1] * v.Y + _m[0, 2] * v.Z,
                _m[1, 0] * v.X + _m[1, 1] * v.Y + _m[1, 2] * v.Z,
                _m[2, 0] * v.X + _m[2, 1] * v.Y + _m[2, 2] * v.Z);
        }
    }

    /// <summary>
    /// A rigid transform: Multiply(p) = Matrix * p + Origin, InverseMultiply(p) = Matrix^T * (p - Origin).
    /// A new one is the identity.
    /// </summary>
    public class AsiTransformationMatrix
    {
        private AsiRotationMatrix _matrix = new AsiRotationMatrix();
        private readonly AsiPoint3D _origin = new AsiPoint3D();

        public AsiTransformationMatrix() { }

        public AsiTransformationMatrix(AsiTransformationMatrix source)
        {
            _matrix = source._matrix;
            _origin = new AsiPoint3D(source._origin);
        }

        public AsiPoint3D Origin { get { return _origin; } }

        public AsiRotationMatrix Matrix { get { return _matrix; } }

        public void SetTransform(double x, double y, double z, double rx, double ry, double rz)
        {
            _origin.XYZ(x, y, z);
            _matrix = new AsiRotationMatrix(rx, ry, rz);
        }

        internal void SetTransform(double[,] rotation, AsiPoint3D origin)
        {
            _origin.XYZ(origin.X, origin.Y, origin.Z);
            _matrix = new AsiRotationMatrix(rotation);
        }

        public AsiPoint3D Multiply(AsiPoint3D pt)
        {
            AsiVector3D v = _matrix.Multiply(new AsiVector3D(pt.X, pt.Y, pt.Z));
            return new AsiPoint3D(v.X + _origin.X, v.Y + _origin.Y, v.Z + _origin.Z);
        }

        public AsiPoint3D InverseMultiply(AsiPoint3D pt)
        {
            AsiVector3D v = _matrix.Transpose().Multiply(new AsiVector3D(_origin, pt));
            return new AsiPoint3D(v.X, v.Y, v.Z);
        }
    }

    /// <summary>
    /// The rotation of an AsiABGTransformationMatrix, kept as its three angles:
    /// M = [[cB cG, cB sG, -sB], [-cA sG + sA sB cG, cA cG + sA sB sG, sA cB], [sA sG + cA sB cG, -sA cG + cA sB sG, cA cB]].
    /// </summary>
    public class AsiABGRotationMatrix
    {
        private readonly double _alpha, _beta, _gamma;

        internal AsiABGRotationMatrix(double alpha, double beta, double gamma)
        {
            _alpha = alpha; _beta = beta; _gamma = gamma;
        }

        public double Alpha { get { return _alpha; } }
        public double Beta { get { return _beta; } }
        public double Gamma { get { return _gamma; } }

        internal double[,] Elements()
        {
            double ca = Math.Cos(_alpha), sa = Math.Sin(_alpha);
            double cb = Math.Cos(_beta), sb = Math.Sin(_beta);
            double cg = Math.Cos(_gamma), sg = Math.Sin(_gamma);
            return new double[,] {
                { cb * cg, cb * sg, -sb },
                { -ca * sg + sa * sb * cg, ca * cg + sa * sb * sg, sa * cb },
                { sa * sg + ca * sb * cg, -sa * cg + ca * sb * sg, ca * cb } };
        }
    }

    /// <summary>
    /// A rigid transform given by an origin and the angles alpha, beta, gamma (radians):
    /// Multiply(p) = M * p + Origin, InverseMultiply(p) = M^T * (p - Origin). A new one is the
    /// identity.
    /// </summary>
    public class AsiABGTransformationMatrix
    {
        private AsiABGRotationMatrix _matrix = new AsiABGRotationMatrix(0, 0, 0);
        private readonly AsiPoint3D _origin = new AsiPoint3D();

        public AsiABGTransformationMatrix() { }

        public AsiABGTransformationMatrix(AsiABGTransformationMatrix source)
        {
            SetTransform(source);
        }

        public AsiPoint3D Origin { get { return _origin; } }

        public AsiABGRotationMatrix Matrix { get { return _matrix; } }

        public void SetTransform(double x, double y, double z, double alpha, double beta, double gamma)
        {
            _origin.XYZ(x, y, z);
            _matrix = new AsiABGRotationMatrix(alpha, beta, gamma);
        }

        /// <summary>
        /// vals holds x, y, z, alpha, beta, gamma.
        /// </summary>
        public void SetTransform(double[] vals)
        {
            SetTransform(vals[0], vals[1], vals[2], vals[3], vals[4], vals[5]);
        }

        /// <summary>
        /// Copies the other transform's values; the two stay separate objects.
        /// </summary>
        public void SetTransform(AsiABGTransformationMatrix source)
        {
            SetTransform(source._origin.X, source._origin.Y, source._origin.Z,
                         source._matrix.Alpha, source._matrix.Beta, source._matrix.Gamma);
        }

        public void Reset()
        {
            SetTransform(0, 0, 0, 0, 0, 0);
        }

        public AsiPoint3D Multiply(AsiPoint3D pt)
        {
            double[,] m = _matrix.Elements();
            return new AsiPoint3D(
                m[0, 0] * pt.X + m[0, 1] * pt.Y + m[0, 2] * pt.Z + _origin.X,
                m[1, 0] * pt.X + m[1, 1] * pt.Y + m[1, 2] * pt.Z + _origin.Y,
                m[2, 0] * pt.X + m[2, 1] * pt.Y + m[2, 2] * pt.Z + _origin.Z);
        }

        public AsiPoint3D InverseMultiply(AsiPoint3D pt)
        {
            double[,] m = _matrix.Elements();
            double x = pt.X - _origin.X, y = pt.Y - _origin.Y, z = pt.Z - _origin.Z;
            return new AsiPoint3D(
                m[0, 0] * x + m[1, 0] * y + m[2, 0] * z,
                m[0, 1] * x + m[1, 1] * y + m[2, 1] * z,
                m[0, 2] * x + m[1, 2] * y + m[2, 2] * z);
        }
    }
}
