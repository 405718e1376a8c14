/*
 * Stores a matrix in a two-dimensional array and gives the dense linear algebra that
 * AsiNewtonRaphsonSolver uses: transpose, products with matrices and vectors, a 1-norm and a
 * Gauss-Jordan inverse. Sizes are fixed at construction and read back from the array's dimensions,
 * so NbRows and NbCols always match the data. Every operation except the indexer setter and
 * AssignCol leaves this matrix unchanged and returns a new object.
 */
using System;

namespace Ralronix.CLR.MathLibCS
{
    /// <summary>
    /// A dense matrix of NbRows x NbCols doubles, all zero at first.
    /// </summary>
    public class AsiMatrix
    {
        private readonly double[,] _values;

        public AsiMatrix(int nbRows, int nbCols)
        {
            // A new double array starts at zero, which Multiply relies on as it accumulates into
            // its result.
            _values = new double[nbRows, nbCols];
        }

        public int NbRows { get { return _values.GetLength(0); } }
        public int NbCols { get { return _values.GetLength(1); } }

        public double this[int row, int col]
        {
            get { return _values[row, col]; }
            set { _values[row, col] = value; }
        }

        /// <summary>
        /// Reads rows 0 to NbRows-1 of one column; AssignCol writes v[0] to v[NbRows-1] back the
        /// same way.
        /// </summary>
        public AsiVectorN ExtractCol(int col)
        {
            AsiVectorN v = new AsiVectorN(NbRows);
            for (int i = 0; i < NbRows; i++)
                v[i] = _values[i, col];
            return v;
        }

        public void AssignCol(int col, AsiVectorN v)
        {
            for (int i = 0; i < NbRows; i++)
                _values[i, col] = v[i];
        }

        internal AsiMatrix Copy()
        {
            AsiMatrix c = new AsiMatrix(NbRows, NbCols);
            // Array.Copy treats both 2-D arrays as one run of elements in row-major order, so the
            // same-sized target gets every entry.
            Array.Copy(_values, c._values, _values.Length);
            return c;
        }

        public AsiMatrix Transpose()
        {
            AsiMatrix t = new AsiMatrix(NbCols, NbRows);
            for (int i = 0; i < NbRows; i++)
                for (int j = 0; j < NbCols; j++)
                    t._values[j, i] = _values[i, j];
            return t;
        }

        /// <summary>
        /// Loops in i-k-j order so a zero entry of this matrix skips its whole inner loop; e.g. a
        /// 2x3 times a 3x4 gives a 2x4.
        /// </summary>
        public AsiMatrix Multiply(AsiMatrix m)
        {
            if (NbCols != m.NbRows)
                throw new ArgumentException("Matrix sizes do not agree.");
            AsiMatrix p = new AsiMatrix(NbRows, m.NbCols);
            for (int i = 0; i < NbRows; i++)
                for (int k = 0; k < NbCols; k++)
                {
                    double a = _values[i, k];
                    if (a == 0.0) continue;
                    for (int j = 0; j < m.NbCols; j++)
                        p._values[i, j] += a * m._values[k, j];
                }
            return p;
        }

        /// <summary>
        /// No size check here; entries v[0] to v[NbCols-1] are read.
        /// </summary>
        internal AsiVectorN Multiply(AsiVectorN v)
        {
            AsiVectorN p = new AsiVectorN(NbRows);
            for (int i = 0; i < NbRows; i++)
            {
                double sum = 0.0;
                for (int j = 0; j < NbCols; j++)
                    sum += _values[i, j] * v[j];
                p[i] = sum;
            }
            return p;
        }

        /// <summary>
        /// Largest column sum of absolute values.
        /// </summary>
        internal double Norm1()
        {
            // E.g. [[1, -2], [3, 4]] has column sums 4 and 6, so the norm is 6.
            double norm = 0.0;
            for (int j = 0; j < NbCols; j++)
            {
                double sum = 0.0;
                for (int i = 0; i < NbRows; i++)
                    sum += Math.Abs(_values[i, j]);
                norm = Math.Max(norm, sum);
            }
            return norm;
        }

        /// <summary>
        /// Gauss-Jordan elimination with partial pivoting. A pivot below 1e-13 of the largest
        /// entry means the matrix is singular (or as good as), and throws InvalidOperationException.
        /// </summary>
        public AsiMatrix Inverse()
        {
            int n = NbRows;
            if (n != NbCols)
                throw new InvalidOperationException("Only a square matrix has an inverse.");
            // Works on a clone so this matrix is unchanged; b starts as the identity and takes
            // every row step applied to a, so when a becomes the identity b is the inverse.
            double[,] a = (double[,])_values.Clone();
            AsiMatrix inv = new AsiMatrix(n, n);
            double[,] b = inv._values;
            // The threshold is relative to the largest entry; e.g. a largest entry of 1e6 rejects
            // pivots at or below 1e-7.
            double largest = 0.0;
            for (int i = 0; i < n; i++)
            {
                b[i, i] = 1.0;
                for (int j = 0; j < n; j++)
                    largest = Math.Max(largest, Math.Abs(a[i, j]));
            }
            for (int col = 0; col < n; col++)
            {
                int pivotRow = col;
                for (int i = col + 1; i < n; i++)
                    if (Math.Abs(a[i, col]) > Math.Abs(a[pivotRow, col]))
                        pivotRow = i;
                double pivot = a[pivotRow, col];
                // Written as !(x > y) so a NaN pivot is also rejected; an all-zero matrix gives
                // largest = 0 and a zero pivot, which throws.
                if (!(Math.Abs(pivot) > 1e-13 * largest))
                    throw new InvalidOperationException("The matrix is singular.");
                // Swaps whole rows in both arrays to keep b in step with a.
                if (pivotRow != col)
                    for (int j = 0; j < n; j++)
                    {
                        double t = a[col, j]; a[col, j] = a[pivotRow, j]; a[pivotRow, j] = t;
                        t = b[col, j]; b[col, j] = b[pivotRow, j]; b[pivotRow, j] = t;
                    }
                for (int j = 0; j < n; j++)
                {
                    a[col, j] /= pivot;
                    b[col, j] /= pivot;
                }
                // Clears this column in every other row, above and below the pivot, which leaves a
                // diagonal rather than triangular.
                for (int i = 0; i < n; i++)
                {
                    double f = a[i, col];
                    if (i == col || f == 0.0) continue;
                    for (int j = 0; j < n; j++)
                    {
                        a[i, j] -= f * a[col, j];
                        b[i, j] -= f * b[col, j];
                    }
                }
            }
            return inv;
        }
    }
}
