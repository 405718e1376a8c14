using System;

namespace Ralronix.Core.Math
{
    /// <summary>
    /// The line P(t) = Centre + t·Vector for t in [LowRange, HighRange]. A new line runs from
    /// Centre - Vector to Centre + Vector (t in [-1, 1]); MakeInfinite opens the range fully.
    /// </summary>
    public class ParametricLine3D
    {
        private Coord3D m_Centre;
        private Vector3D m_Vector;
        private double m_HighRange;
        private double m_LowRange;

        public ParametricLine3D()
        {
            m_Centre = new Coord3D();
            m_Vector = new Vector3D();
            m_LowRange = -1.0;
            m_HighRange = 1.0;
        }

        public Coord3D Centre
        {
            get { return m_Centre; }
            set { m_Centre = value; }
        }

        public Vector3D Vector
        {
            get { return m_Vector; }
            set { m_Vector = value; }
        }

        public double HighRange
        {
            get { return m_HighRange; }
            set { m_HighRange = value; }
        }

        public double LowRange
        {
            get { return m_LowRange; }
            set { m_LowRange = value; }
        }

        /// <summary>
        /// The point at parameter t; the range is not checked.
        /// </summary>
        public Coord3D GetPoint(double t)
        {
            return new Coord3D(m_Centre.X + t * m_Vector.I, m_Centre.Y + t * m_Vector.J, m_Centre.Z + t * m_Vector.K);
        }

        /// <summary>
        /// Makes every parameter valid.
        /// </summary>
        public void MakeInfinite()
        {
            m_LowRange = -double.MaxValue;
            m_HighRange = double.MaxValue;
        }
    }
}
