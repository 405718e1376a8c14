/*
 * Stores a polynomial surface z = sum of c[i,j]·x^i·y^j as a grid of coefficients, where XOrder
 * and YOrder are the number of powers kept for each variable. SurfaceValue evaluates it, and
 * FitToPointsMethod finds the coefficients by least squares: it builds the normal equations from
 * the points, inverts them with Matrix and multiplies the inverse by the right-hand side. The
 * coefficients change only when a fit succeeds.
 */
using System;
using System.Collections;

namespace Ralronix.Core.Math
{
    /// <summary>
    /// PolynomialSurface表示高阶多项式曲面。
    /// </summary>
    public class PolynomialSurface : ICloneable
    {
        /// <summary>
        /// 拟合方法。
        /// </summary>
        public enum PolySurfaceFitMethod
        {
            /// <summary>
            /// 矩阵求逆法。
            /// </summary>
            POLYSURF_MATINV_METHOD = 0
        }

        /// <summary>
        /// The number of coefficients along X; index i holds powers up to x^(m_XOrder-1).
        /// </summary>
        private int m_XOrder;
        private int m_YOrder;
        /// <summary>
        /// m_PolyCoef[i, j] is the coefficient of x^i·y^j.
        /// </summary>
        private double[,] m_PolyCoef;

        /// <summary>
        /// PolynomialSurface内容构造函数。
        /// </summary>
        public PolynomialSurface()
        {
            // An empty surface: SurfaceValue returns 0 and any fit returns -1.
            m_XOrder = m_YOrder = 0;
            m_PolyCoef = null;
        }

        /// <summary>
        /// PolynomialSurface构造函数。
        /// </summary>
        /// <param name="xorder">变量X的阶。</param>
        /// <param name="yorder">变量Y的阶。</param>
        public PolynomialSurface(int xorder, int yorder)
        {
            m_XOrder = xorder;
            m_YOrder = yorder;
            m_PolyCoef = new double[m_XOrder, m_YOrder];
            Clear();
        }

        /// <summary>
        /// PolynomialSurface拷贝构造函数。
        /// </summary>
        /// <param name="inPolySurf">被拷贝的曲面。</param>
        public PolynomialSurface(PolynomialSurface inPolySurf)
        {
            m_XOrder = inPolySurf.m_XOrder;
            m_YOrder = inPolySurf.m_YOrder;
            // Copies every coefficient into a new array, so the copy and the source do not share
            // storage.
            m_PolyCoef = new double[m_XOrder, m_YOrder];
            for (int i = 0; i < m_XOrder; ++i)
            {
                for (int j = 0; j < m_YOrder; ++j)
                {
                    m_PolyCoef[i, j] = inPolySurf.m_PolyCoef[i, j];
                }
            }
        }

        /// <summary>
        /// 复制一份拷贝。
        /// </summary>
        /// <returns>返回新的拷贝。</returns>
        public object Clone( )
        {
            return new PolynomialSurface(this);
        }

        /// <summary>
        /// 获得X的阶。
        /// </summary>
        public double XOrder
        {
            // The integer count is returned as a double.
            get
            {
                return m_XOrder;
            }
        }

        /// <summary>
        /// 获得Y的阶。
        /// </summary>
        public double YOrder
        {
            get
            {
                return m_YOrder;
            }
        }

        /// <summary>
        /// 清零。
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < m_XOrder; ++i)
            {
                for (int j = 0; j < m_YOrder; ++j)
                {
                    m_PolyCoef[i, j] = 0.0;
                }
            }
        }

        /// <summary>
        /// 设置系数。
        /// </summary>
        /// <param name="xindex">X的系数序号。</param>
        /// <param name="yindex">Y的系数序号。</param>
        /// <param name="newval">新的系数值。</param>
        public void SetCoefficient(int xindex, int yindex, double newval)
        {
            // Indexes outside the grid are ignored without any error.
            if(xindex >= 0 && xindex < m_XOrder && yindex >= 0 && yindex < m_YOrder)
            {
                m_PolyCoef[xindex, yindex] = newval;
            }
        }

        /// <summary>
        /// 获得系数。
        /// </summary>
        /// <param name="xindex">X的系数序号。</param>
        /// <param name="yindex">Y的系数序号。</param>
        /// <returns>传入序号的系数。</returns>
        public double GetCoefficient(int xindex, int yindex)
        {
            if (xindex >= 0 && xindex < m_XOrder && yindex >= 0 && yindex < m_YOrder)
            {
                return m_PolyCoef[xindex, yindex];
            }

            // NaN marks an index outside the grid.
            return double.NaN;
        }

        /// <summary>
        /// 根据传入的变量X、Y值计算曲面方程的Z值。
        /// </summary>
        /// <param name="xval">变量X的值。</param>
        /// <param name="yval">变量Y的值。</param>
        /// <returns>传入变量所对应的Z值。</returns>
        public double SurfaceValue(double xval, double yval)
        {
            // Powers are built as the loops run. With coefficients c00=1, c01=2, c10=3, c11=4 at
            // x=2, y=3, the terms are 1 + 2·3 + 3·2 + 4·2·3 = 37.
            double val = 0.0;
            double xval2 = 1.0;

            for (int i = 0; i < m_XOrder; ++i)
            {
                double yval2 = 1.0;
                for (int j = 0; j < m_YOrder; ++j)
                {
                    val += m_PolyCoef[i, j] * yval2 * xval2;
                    yval2 *= yval;
                }
                xval2 *= xval;
            }

            return val;
        }

        /// <summary>
        /// 给定一批点来拟合曲面方程。
        /// </summary>
        /// <param name="pointSet">输入点集。</param>
        /// <returns>成功时返回0，失败时返回负值。</returns>
        public int FitToPoints(ArrayList pointSet)
        {
            return FitToPointsMethod(pointSet, PolySurfaceFitMethod.POLYSURF_MATINV_METHOD);
        }

        /// <summary>
        /// 给定一批点来达合曲面方程，并且设置拟合方法。
        /// </summary>
        /// <param name="pointSet">输入点集。</param>
        /// <param name="method">拟合方法。</param>
        /// <returns>成功时返回0，失败时返回负值。</returns>
        public int FitToPointsMethod(ArrayList pointSet, PolySurfaceFitMethod method)
        {
            // -1 means the surface has no coefficients to fit.
            if (m_XOrder <= 0 || m_YOrder <= 0)
            {
                return -1;
            }

            // The number of unknowns; a 3×2 surface needs at least 6 points, and fewer returns -2.
            int size = m_XOrder * m_YOrder;
            int count = pointSet.Count;
            if (count < size)
            {
                return -2;
            }

            double x, y, z;

            // matx accumulates the sum of b·bᵀ and yval the sum of b·z, where b is each point's
            // vector of basis terms.
            double[,] matx = new double[size, size];
            double[] yval = new double[size];
            double[] xval = new double[size];

            // reset matx and yval
            for (int i = 0; i < size; ++i)
            {
                for (int j = 0; j < size; ++j)
                {
                    matx[i, j] = 0.0;
                }
                yval[i] = 0.0;
            }

            for (int k = 0; k < count; ++k) // storing xval to calculate matx
            {
                // An element that is not a Coord3D is read as a NamedCoord3D.
                if (pointSet[k] is Coord3D)
                {
                    Coord3D curData = pointSet[k] as Coord3D;
                    x = curData.X;
                    y = curData.Y;
                    z = curData.Z;
                }
                else
                {
                    NamedCoord3D curData = pointSet[k] as NamedCoord3D;
                    x = curData.X;
                    y = curData.Y;
                    z = curData.Z;
                }

                // Each basis term starts at 1 before the powers of x and y are multiplied in.
                for (int i = 0; i < size; ++i)
                {
                    xval[i] = 1.0;
                }

                // Term k = i·m_YOrder + j is multiplied by x^i here and by y^j in the next loop;
                // for a 2×2 surface b becomes [1, y, x, xy].
                double val = x;
                for (int i = 1; i < m_XOrder; ++i)
                {
                    for (int j = 0; j < m_YOrder; ++j)
                    {
                        xval[j + i * m_YOrder] *= val;
                    }
                    val *= x;
                }

                val = y;
                for (int i = 1; i < m_YOrder; ++i)
                {
                    for (int j = 0; j < m_XOrder; ++j)
                    {
                        xval[j * m_YOrder + i] *= val;
                    }
                    val *= y;
                }

                for (int i = 0; i < size; ++i)
                {
                    yval[i] += xval[i] * z;
                    for (int j = 0; j < size; ++j)
                    {
                        matx[i, j] += xval[i] * xval[j];
                    }
                }
            }

            Matrix matxm = new Matrix(size, matx);
            // -3 is returned when Inverse, cast to int, reports a negative result; m_PolyCoef is
            // still unchanged at this point.
            if((int)matxm.Inverse() < 0)
            {
                return -3;
            }

            // Each coefficient is one row of matxm, as left by Inverse, multiplied by yval; index
            // i goes to [i / m_YOrder, i % m_YOrder], so with m_YOrder 2 index 3 is c[1,1].
            for (int i = 0; i < size; ++i)
            {
                double val = 0.0;
                for (int j = 0; j < size; ++j)
                {
                    val += matxm.GetElement(i, j) * yval[j];
                }
                m_PolyCoef[i / m_YOrder, i % m_YOrder] = val;
            }

            return 0;
        }
    }
}
