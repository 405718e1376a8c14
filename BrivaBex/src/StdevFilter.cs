using System.Collections.Generic;

using Ralronix.Core.Math;

namespace BrivaBex
{
    /// <summary>
    /// Keeps a window of the last WindowLength poses. By default it drops a pose whose location
    /// lies more than FilterWindow standard deviations from the window's mean location and passes
    /// the others unchanged; with SmoothOnly it drops nothing and returns the window's mean pose.
    /// </summary>
    public class StdevFilter
    {
        List<Position3D> _window = new List<Position3D>();
        int _rejectedInARow;
        int _windowLength;
        int _filterWindow;
        bool _smoothOnly;

        public StdevFilter()
        {
            _windowLength = 10;
            _filterWindow = 3;
            _smoothOnly = false;
        }

        /// <summary>
        /// Number of samples averaged.
        /// </summary>
        public int WindowLength
        {
            get
            {
                return _windowLength;
            }
            set
            {
                _windowLength = value;
            }
        }

        /// <summary>
        /// Tolerance, in standard deviations of the window, beyond which a sample is an outlier.
        /// </summary>
        public int FilterWindow
        {
            get
            {
                return _filterWindow;
            }
            set
            {
                _filterWindow = value;
            }
        }

        /// <summary>
        /// True to average the window, with no outlier rejection.
        /// </summary>
        public bool SmoothOnly
        {
            get
            {
                return _smoothOnly;
            }
            set
            {
                _smoothOnly = value;
            }
        }

        /// <summary>
        /// Adds the pose to the window and returns it (the window's mean with SmoothOnly), or null
        /// when the pose is rejected as an outlier. WindowLength rejections in a row mean the
        /// frame has moved: the window then starts again from the new pose.
        /// </summary>
        public Position3D Filter(Position3D position)
        {
            int length = System.Math.Max(1, WindowLength);

            if (!SmoothOnly && _window.Count >= length && IsOutlier(position))
            {
                _rejectedInARow++;
                if (_rejectedInARow < length)
                {
                    return null;
                }
                _window.Clear();
            }
            _rejectedInARow = 0;

            _window.Add((Position3D)position.Clone());
            while (_window.Count > length)
            {
                _window.RemoveAt(0);
            }
            return SmoothOnly ? Mean(_window) : (Position3D)position.Clone();
        }

        /// <summary>
        /// Empties the window, so later samples are not averaged with earlier ones.
        /// </summary>
        public void Reset()
        {
            _window.Clear();
            _rejectedInARow = 0;
        }

        private bool IsOutlier(Position3D position)
        {
            Position3D mean = Mean(_window);
            double sumSquares = 0;
            foreach (Position3D p in _window)
            {
                sumSquares += SquaredDistance(p, mean);
            }
            double stdev = System.Math.Sqrt(sumSquares / _window.Count);
            return System.Math.Sqrt(SquaredDistance(position, mean)) > FilterWindow * stdev;
        }

        private static double SquaredDistance(Position3D a, Position3D b)
        {
            double dx = a.X - b.X;
            double dy = a.Y - b.Y;
            double dz = a.Z - b.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// Component-wise mean of the poses; a default pose for an empty list.
        /// </summary>
        internal static Position3D Mean(IList<Position3D> positions)
        {
            Position3D mean = new Position3D();
            if (positions.Count == 0)
            {
                return mean;
            }
            foreach (Position3D p in positions)
            {
                mean.X += p.X;
                mean.Y += p.Y;
                mean.Z += p.Z;
                mean.Rx += p.Rx;
                mean.Ry += p.Ry;
                mean.Rz += p.Rz;
            }
            int n = positions.Count;
            return new Position3D(mean.X / n, mean.Y / n, mean.Z / n, mean.Rx / n, mean.Ry / n, mean.Rz / n);
        }
    }
}
