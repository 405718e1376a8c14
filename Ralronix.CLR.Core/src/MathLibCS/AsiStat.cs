using System;
using System.Collections.Generic;

namespace Ralronix.CLR.MathLibCS
{
    /// <summary>
    /// Running statistics of a series of values. Mean, Min and Max are NaN while empty; the
    /// standard deviation is the sample one (n - 1) and 0 below two values.
    /// </summary>
    public class AsiStat
    {
        private int _count;
        private double _mean, _m2, _min, _max, _sumSquares;

        public AsiStat()
        {
            Reset();
        }

        public int Count { get { return _count; } }
        public double Mean { get { return _count == 0 ? double.NaN : _mean; } }
        public double Min { get { return _min; } }
        public double Max { get { return _max; } }

        /// <summary>
        /// Root mean square of the values about zero; 0 while empty.
        /// </summary>
        public double RMS
        {
            get { return _count == 0 ? 0.0 : Math.Sqrt(_sumSquares / _count); }
        }

        public double StandardDeviation
        {
            get { return _count < 2 ? 0.0 : Math.Sqrt(_m2 / (_count - 1)); }
        }

        public virtual void AddValue(double value)
        {
            // Welford's update keeps the spread exact for values far from zero.
            _count++;
            double delta = value - _mean;
            _mean += delta / _count;
            _m2 += delta * (value - _mean);
            _sumSquares += value * value;
            if (_count == 1 || value < _min) _min = value;
            if (_count == 1 || value > _max) _max = value;
        }

        public virtual void Reset()
        {
            _count = 0;
            _mean = _m2 = _sumSquares = 0.0;
            _min = _max = double.NaN;
        }
    }

    /// <summary>
    /// Statistics of the last WindowSize values only.
    /// </summary>
    public class AsiWindowStat : AsiStat
    {
        private readonly Queue<double> _values = new Queue<double>();
        private int _windowSize;

        public AsiWindowStat(int windowSize)
        {
            _windowSize = windowSize;
        }

        /// <summary>
        /// Shrinking the window drops the oldest values at once.
        /// </summary>
        public int WindowSize
        {
            get { return _windowSize; }
            set { _windowSize = value; Recompute(); }
        }

        public override void AddValue(double value)
        {
            _values.Enqueue(value);
            Recompute();
        }

        public override void Reset()
        {
            _values.Clear();
            base.Reset();
        }

        private void Recompute()
        {
            while (_values.Count > _windowSize)
                _values.Dequeue();
            base.Reset();
            foreach (double value in _values)
                base.AddValue(value);
        }
    }
}
