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

        public object Clone()
        {
            AsiVectorN copy = new AsiVectorN(_values.Length);
            _values.CopyTo(copy._values, 0);
            return copy;
        }
    }
}
