using System;

namespace Ralronix.Core.Math
{
    /// <summary>
    /// A square n×n matrix. The constructors copy their input, so the caller's array is never
    /// changed by Inverse or Jacobi.
    /// </summary>
    public class Matrix
    {
        private int m_N;
        private double[,] m_Data;

        /// <summary>
        /// An n×n matrix holding a copy of the first n rows and columns of data.
        /// </summary>
        public Matrix(int n, double[,] data)
        {
            m_N = n;
            m_Data = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    m_Data[i, j] = data[i, j];
                }
            }
        }

        /// <summary>
        /// The 4×4 matrix of a transformation.
        /// </summary>
        public Matrix(Transformation3D trans)
        {
            m_N = 4;
            m_Data = new double[4, 4];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m_Data[i, j] = trans.GetElement(i, j);
                }
            }
        }

        /// <summary>
        /// The order n of the matrix.
        /// </summary>
        public int GetRank()
        {
            return m_N;
        }

        public double GetElement(int row, int column)
        {
            return m_Data[row, column];
        }

        /// <summary>
        /// Inverts the matrix in place by Gauss-Jordan elimination with partial pivoting.
        /// </summary>
        /// <returns>0 on success, -1 if the matrix is singular (it is then left unchanged).</returns>
        public int Inverse()
        {
            int n = m_N;
            double[,] a = new double[n, 2 * n];
            double scale = 0.0;
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    a[i, j] = m_Data[i, j];
                    scale = System.Math.Max(scale, System.Math.Abs(m_Data[i, j]));
                }
                a[i, n + i] = 1.0;
            }

            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < n; row++)
                {
                    if (System.Math.Abs(a[row, col]) > System.Math.Abs(a[pivot, col]))
                    {
                        pivot = row;
                    }
                }
                // Relative test, so that rounding noise in a singular matrix is not taken as a pivot.
                if (System.Math.Abs(a[pivot, col]) <= 1.0e-12 * scale || scale == 0.0)
                {
                    return -1;
                }

                for (int j = 0; j < 2 * n; j++)
                {
                    double tmp = a[col, j];
                    a[col, j] = a[pivot, j];
                    a[pivot, j] = tmp;
                }
                double div = a[col, col];
                for (int j = 0; j < 2 * n; j++)
                {
                    a[col, j] /= div;
                }
                for (int row = 0; row < n; row++)
                {
                    if (row == col || a[row, col] == 0.0)
                    {
                        continue;
                    }
                    double factor = a[row, col];
                    for (int j = 0; j < 2 * n; j++)
                    {
                        a[row, j] -= factor * a[col, j];
                    }
                }
            }

            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    m_Data[i, j] = a[i, n + j];
                }
            }
            return 0;
        }

        /// <summary>
        /// Eigenvalues and eigenvectors of a symmetric matrix by cyclic Jacobi rotations. The
        /// matrix itself is not changed.
        /// </summary>
        /// <param name="eigenvalues">Receives the n eigenvalues.</param>
        /// <param name="eigenvectors">Receives the eigenvectors in its columns (column k belongs
        /// to eigenvalue k).</param>
        /// <returns>0 on success, -1 if it does not converge.</returns>
        public int Jacobi(double[] eigenvalues, double[,] eigenvectors)
        {
            int n = m_N;
            double[,] a = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    a[i, j] = m_Data[i, j];
                    eigenvectors[i, j] = (i == j) ? 1.0 : 0.0;
                }
            }

            for (int sweep = 0; sweep < 100; sweep++)
            {
                double off = 0.0;
                double diag = 0.0;
                for (int i = 0; i < n; i++)
                {
                    diag += a[i, i] * a[i, i];
                    for (int j = i + 1; j < n; j++)
                    {
                        off += a[i, j] * a[i, j];
                    }
                }
                if (off <= 1.0e-30 * diag || off == 0.0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        eigenvalues[i] = a[i, i];
                    }
                    return 0;
                }

                for (int p = 0; p < n - 1; p++)
                {
                    for (int q = p + 1; q < n; q++)
                    {
                        if (a[p, q] == 0.0)
                        {
                            continue;
                        }
                        // Rotation angle that zeroes a[p,q].
                        double theta = (a[q, q] - a[p, p]) / (2.0 * a[p, q]);
                        double t = System.Math.Sign(theta) / (System.Math.Abs(theta) + System.Math.Sqrt(theta * theta + 1.0));
                        if (theta == 0.0)
                        {
                            t = 1.0;
                        }
                        double c = 1.0 / System.Math.Sqrt(t * t + 1.0);
                        double s = t * c;

                        for (int k = 0; k < n; k++)
                        {
                            double akp = a[k, p];
                            double akq = a[k, q];
                            a[k, p] = c * akp - s * akq;
                            a[k, q] = s * akp + c * akq;
                        }
                        for (int k = 0; k < n; k++)
                        {
                            double apk = a[p, k];
                            double aqk = a[q, k];
                            a[p, k] = c * apk - s * aqk;
                            a[q, k] = s * apk + c * aqk;
                        }
                        for (int k = 0; k < n; k++)
                        {
                            double vkp = eigenvectors[k, p];
                            double vkq = eigenvectors[k, q];
                            eigenvectors[k, p] = c * vkp - s * vkq;
                            eigenvectors[k, q] = s * vkp + c * vkq;
                        }
                    }
                }
            }
            return -1;
        }

        public static Matrix operator *(Matrix l, Matrix r)
        {
            int n = l.m_N;
            double[,] result = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    for (int k = 0; k < n; k++)
                    {
                        result[i, j] += l.m_Data[i, k] * r.m_Data[k, j];
                    }
                }
            }
            return new Matrix(n, result);
        }
    }
}
