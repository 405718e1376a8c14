using System;

namespace Ralronix.CLR.MathLibCS
{
    /// <summary>
    /// A vector of n doubles, all zero at first.
    /// </summary>
    public class AsiVectorN : ICloneable
    {
        private readonly double[] _values;

        public AsiVectorN(int n)
        {
            _values = new double[n];
        }

        public double this[int i]
        {
            get { return _values[i]; }
            set { _values[i] = value; }
        }

        public int Dimension { get { return _values.Length; } }

        public double LengthSquared()
        {
            double sum = 0.0;
            foreach (double v in _values)
                sum += v * v;
            return sum;
        }

        /// <summary>
        /// A new vector of length 1 in the same direction; a zero vector stays zero.
        /// </summary>
        public AsiVectorN Unitize()
        {
            double length = Math.Sqrt(LengthSquared());
            AsiVectorN unit = new AsiVectorN(_values.Length);
            if (length > 0.0)
                for (int i = 0; i < _values.Length; i++)
                    unit._values[i] = _values[i] / length;
            return unit;
        }

        public object Clone()
        {
            AsiVectorN copy = new AsiVectorN(_values.Length);
            _values.CopyTo(copy._values, 0);
            return copy;
        }
    }
}
