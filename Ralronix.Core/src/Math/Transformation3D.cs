using System;
using System.Collections;

namespace Ralronix.Core.Math
{
    /// <summary>
    /// Basic 3d transformation class.  Can be used for rigid rotation transformations.
    /// </summary>
    public class Transformation3D : ICloneable
    {
		/// <summary>
		/// Transformation state enumeration.
		/// </summary>
        public enum FitState 
        {
            /// <summary>
            /// The transformation was successful.
            /// </summary>
            Success = 0,
            /// <summary>
            /// Unequal number of points in two sets.
            /// </summary>
            ENUMPOINTS = -1,
            /// <summary>
            /// Unrecognized type for input point set.
            /// </summary>
            EDATATYPE = -2,
            /// <summary>
            /// Unable to find solution.
            /// </summary>
            ECALCULATION = -3
        };

        /// <summary>
        /// Defines the transformation matrix.
        /// </summary>
        private double[,] m_Matrix;

        /// <summary>
        /// Initializes a new instance of the <see cref="Transformation3D"/> class.
        /// </summary>
        public Transformation3D()
        {
            // Every instance starts as the identity, so an unfitted transform leaves points
            // unchanged.
            m_Matrix = new double[4, 4];
            Identity();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transformation3D"/> class.
        /// </summary>
        /// <param name="trans">The transformation.</param>
        public Transformation3D(Transformation3D trans)
        {
            m_Matrix = new double[4, 4];
            // Copy data
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m_Matrix[i, j] = trans.m_Matrix[i, j];
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transformation3D"/> class.
        /// </summary>
        /// <param name="mat">The transformation matrix.</param>
        public Transformation3D(Matrix mat)
        {
            // A non-rank-4 matrix leaves m_Matrix null, and any later use of the instance will
            // then throw.
            if (mat.GetRank() != 4)
            {
                m_Matrix = null;
                return;
            }

            m_Matrix = new double[4, 4];

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m_Matrix[i, j] = mat.GetElement(i, j);
                }
            }
        }

        /// <summary>
        /// Clones the specified instance.
        /// </summary>
        /// <returns>A new object that is a copy of the current instance.</returns>
        public object Clone()
        {
            return new Transformation3D(this);
        }

        /// <summary>
        /// Gets the specified matrix element.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        /// <returns>The value in the transformation matrix.</returns>
        public double GetElement(int row, int column)
        {
            if (row < 0 || row > 3 || column < 0 || column > 3)
            {
                // Out-of-range indices read as 0.0 instead of throwing.
                return 0.0;
            }
            return (m_Matrix[row, column]);
        }
        
        /// <summary>
        /// Makes the transform matrix the identity matrix.
        /// </summary>
        public void Identity()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (i == j)
                    {
                        m_Matrix[i, j] = 1.0;
                    }
                    else
                    {
                        m_Matrix[i, j] = 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// Transposes the transformation matrix.
        /// </summary>
        public void Transpose()
        {
            double temp;
            for (int i = 0; i < 4; i++)
            {
                // Only the lower triangle is visited, so each pair is swapped once. Visiting both
                // triangles would swap each pair back.
                for (int j = 0; j < i; j++)
                {
                    temp = m_Matrix[i, j];
                    m_Matrix[i, j] = m_Matrix[j, i];
                    m_Matrix[j, i] = temp;
                }
            }
        }

        /// <summary>
        /// Converts a matrix into a 3D transformation.  The matrix
        /// must be a rank 4 matrix.
        /// </summary>
        /// <param name="inMatrix">The matrix.</param>
        /// <returns>0 for success, -1 if the matrix is not of rank 4.</returns>
        public int FromMatrix(Matrix inMatrix)
        {
            if (inMatrix.GetRank() != 4)
            {
                // On failure the current matrix is left unchanged.
                return (-1);
            }

            // Copy data
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m_Matrix[i, j] = inMatrix.GetElement(i, j);
                }
            }
            return (0);
        }

        /// <summary>
        /// Converts the transformation to a 4x4 matrix.
        /// </summary>
        /// <returns>The matrix.</returns>
        public Matrix GetMatrix()
        {
            return (new Matrix(this));
        }

        /// <summary>
        /// Transforms the specified point.
        /// </summary>
        /// <param name="pt">The point to transform.</param>
        /// <returns>The transformed point.</returns>
        public Coord3D Transform(Coord3D pt)
        {
            double[] outPt = Transform(pt.X, pt.Y, pt.Z);
            return new Coord3D(outPt[0], outPt[1], outPt[2]);
        }

        /// <summary>
        /// Transforms the specified point.
        /// </summary>
        /// <param name="inVec">The vector to transform.</param>
        /// <returns>The transformed vector.</returns>
        public Vector3D Transform(Vector3D inVec)
        {
            double[] outVec = Transform(inVec.I, inVec.J, inVec.K);
            return (new Vector3D(outVec[0], outVec[1], outVec[2]));
        }

        /// <summary>
        /// Transforms the specified point.
        /// </summary>
        /// <param name="pt">The point to transform.</param>
        /// <returns>The transformed point.</returns>
        public NamedCoord3D Transform(NamedCoord3D pt)
        {
            double[] outPt = Transform(pt.X, pt.Y, pt.Z);
            return new NamedCoord3D(outPt[0], outPt[1], outPt[2], pt.Name, pt.Use);
        }

        /// <summary>
        /// Transforms the specified points.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        /// <returns>A 3D array of the new points.</returns>
        protected double[] Transform(double x, double y, double z)
        {
            double[] retVal = new double[3];

            // The point is taken as homogeneous with w = 1, so the translation column is added.
            // Vector3D overloads go through this same path, so vectors get translated too.
            retVal[0] = m_Matrix[0, 0] * x + m_Matrix[0, 1] * y + m_Matrix[0, 2] * z + m_Matrix[0, 3];
            retVal[1] = m_Matrix[1, 0] * x + m_Matrix[1, 1] * y + m_Matrix[1, 2] * z + m_Matrix[1, 3];
            retVal[2] = m_Matrix[2, 0] * x + m_Matrix[2, 1] * y + m_Matrix[2, 2] * z + m_Matrix[2, 3];

            return retVal;
        }

        /// <summary>
        /// Transforms the specified list of points.
        /// </summary>
        /// <param name="ptList">The point list.</param>
        /// <returns>An array list of points.</returns>
        public ArrayList Transform(ArrayList ptList)
        {
            ArrayList outList = new ArrayList();
            for (int i = 0; i < ptList.Count; i++)
            {
                Coord3D targetPoint = ptList[i] as Coord3D;
                NamedCoord3D namedPoint = ptList[i] as NamedCoord3D;
                if (targetPoint != null)
                {
                    outList.Add(this.Transform(targetPoint));
                }
                else
                {
                    // Anything that is not a Coord3D goes to the NamedCoord3D overload. Some types
                    // may match both casts; the Coord3D branch is checked first.
                    outList.Add(this.Transform(namedPoint));
                }
            }
            return outList;
        }

        /// <summary>
        /// Transforms the specified plane.
        /// </summary>
        /// <param name="inPlane">The plane to transform.</param>
        /// <returns>A new transformed plane.</returns>
        public Plane TransformPlane(Plane inPlane)
        {
            double[] outPlane = new double[4];
            Plane outPl = new Plane();
            // Works on a copy because a plane maps by the inverse transpose, and this transform
            // must stay untouched.
            Transformation3D TempTrans = new Transformation3D(this);
            int retVal = TempTrans.Inverse();

            // A non-invertible transform yields null instead of a plane.
            if (retVal >= 0)
            {
                TempTrans.Transpose();
                for (int i = 0; i < 4; i++)
                {
                    outPlane[i] = TempTrans.m_Matrix[i, 0] * inPlane.A +
                        TempTrans.m_Matrix[i, 1] * inPlane.B +
                        TempTrans.m_Matrix[i, 2] * inPlane.C +
                        TempTrans.m_Matrix[i, 3] * inPlane.D;
                }
                outPl.A = outPlane[0];
                outPl.B = outPlane[1];
                outPl.C = outPlane[2];
                outPl.D = outPlane[3];
                outPl.Normalize();
            }
            else
            {
                return null;
            }
            return outPl;
        }

        /// <summary>
        /// Transforms a line.
        /// </summary>
        /// <param name="inLine">The line to transform.</param>
        /// <returns>The transformed line.</returns>
        public ParametricLine3D TransformLine(ParametricLine3D inLine)
        {
            ParametricLine3D outLine = new ParametricLine3D();

            outLine.Centre = this.Transform(inLine.Centre);
            // Transform takes the point path, so the translation (the origin's image) is taken off
            // again: the direction takes the rotation only.
            outLine.Vector = this.Transform(inLine.Vector) - this.Transform(new Vector3D(0.0, 0.0, 0.0));
            outLine.HighRange = inLine.HighRange;
            outLine.LowRange = inLine.LowRange;

            return outLine;
        }

        /// <summary>
        /// Inverses the transform.
        /// </summary>
        /// <returns>0 for success, -1 for failure.</returns>
        public int Inverse()
        {
            Matrix outMatrix = new Matrix(this);
            int retVal = (int)outMatrix.Inverse();
            if (retVal < 0)
            {
                return -1;
            }
            this.FromMatrix(outMatrix);
            return 0;
        }

        /// <summary>
        /// Pre multiplies the transformation by the input transform.
        /// </summary>
        /// <param name="inTrans">The transformation to multiply.</param>
        public void PreMultiply(Transformation3D inTrans)
        {
            double[,] outStore = new double[4, 4];

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    outStore[i, j] = 0.0;
                    for (int k = 0; k < 4; k++)
                    {
                        // Result = inTrans × this, so inTrans is applied after this transform.
                        outStore[i, j] += inTrans.m_Matrix[i, k] * m_Matrix[k, j];
                    }
                }
            }

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m_Matrix[i, j] = outStore[i, j];
                }
            }
        }

        /// <summary>
        /// Post multiplies the transformation by the input transform.
        /// </summary>
        /// <param name="inTrans">The transformation to multiply.</param>
        public void PostMultiply(Transformation3D inTrans)
        {
            double[,] outStore = new double[4, 4];

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    outStore[i, j] = 0.0;
                    for (int k = 0; k < 4; k++)
                    {
                        // Result = this × inTrans, so inTrans is applied to points first.
                        outStore[i, j] += this.m_Matrix[i, k] * inTrans.m_Matrix[k, j];
                    }
                }
            }

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m_Matrix[i, j] = outStore[i, j];
                }
            }
        }

        /// <summary>
        /// Returns a string containing the transformation fit state
        /// </summary>
        /// <param name="inState">The transformation state.</param>
        /// <returns>String based on the transformation state.</returns>
        public string FitStateString(FitState inState)
        {
            switch (inState)
            {
                case FitState.Success:
                    return "Successful best fit";
                case FitState.ENUMPOINTS:
                    return "Unequal number of points in two sets";
                case FitState.EDATATYPE:
                    return "Unrecognized type for input point set";
                case FitState.ECALCULATION:
                    return "Unable to find solution";
            }
            return "Unknown error";
        }

        /// <summary>
        /// Makes this transformation the best fit transform based on the two arraylists
        /// of points.  The two point sets must be of the same type (coord or namedcoord).
        /// </summary>
        /// <param name="refpts">The reference points.</param>
        /// <param name="transpts">The transformed points.</param>
        /// <returns>The transformation state.</returns>
        public FitState BestFit(ArrayList refpts, ArrayList transpts)
        {
            double[,] S;
            double[,] M;
            double[] D;
            double[] B;
            double[] PointOut;
            double axx, ayx, azx, axy;
            int i, j, numpoints;
            int state = 0;
            int largest = 0;

            numpoints = refpts.Count;
            // At least three point pairs are required, with equal counts in both sets.
            if (numpoints != transpts.Count || numpoints < 3)
            {
                return FitState.ENUMPOINTS;
            }
            S = new double[4, 4];
            M = new double[4, 4];
            D = new double[4];
            B = new double[6];
            PointOut = new double[6];

            for (i = 0; i < 6; i++)
            {
                B[i] = 0.0;
            }

            // Calculate the centroids of the point sets
            if (refpts[0] is Coord3D && transpts[0] is Coord3D)
            {
                for (i = 0; i < numpoints; i++)
                {
                    Coord3D TempPoint = refpts[i] as Coord3D;
                    B[0] += TempPoint.X;
                    B[1] += TempPoint.Y;
                    B[2] += TempPoint.Z;

                    TempPoint = transpts[i] as Coord3D;
                    B[3] += TempPoint.X;
                    B[4] += TempPoint.Y;
                    B[5] += TempPoint.Z;

                    state++;
                }
            }
            else if (refpts[0] is NamedCoord3D && transpts[0] is NamedCoord3D)
            {
                for (i = 0; i < numpoints; i++)
                {
                    NamedCoord3D TempPoint = refpts[i] as NamedCoord3D;
                    B[0] += TempPoint.X;
                    B[1] += TempPoint.Y;
                    B[2] += TempPoint.Z;

                    TempPoint = transpts[i] as NamedCoord3D;
                    B[3] += TempPoint.X;
                    B[4] += TempPoint.Y;
                    B[5] += TempPoint.Z;

                    state++;
                }
            }
            else
            {
                return FitState.EDATATYPE;
            }

            for (i = 0; i < 6; i++)
            {
                // Dividing the sums by the count gives the centroids: B[0..2] for the reference
                // set and B[3..5] for the transformed set.
                B[i] /= state;
            }

            // Calculate the elements of the quaternion matrix
            for (i = 0; i < 4; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    S[i, j] = 0.0;
                }
            }

            for (i = 0; i < numpoints; i++)
            {
                if (refpts[i] is Coord3D)
                {
                    Coord3D TempPoint = refpts[i] as Coord3D;

                    PointOut[0] = TempPoint.X;
                    PointOut[1] = TempPoint.Y;
                    PointOut[2] = TempPoint.Z;

                    TempPoint = transpts[i] as Coord3D;
                    PointOut[3] = TempPoint.X;
                    PointOut[4] = TempPoint.Y;
                    PointOut[5] = TempPoint.Z;
                }
                else
                {
                    NamedCoord3D TempPoint = refpts[i] as NamedCoord3D;

                    PointOut[0] = TempPoint.X;
                    PointOut[1] = TempPoint.Y;
                    PointOut[2] = TempPoint.Z;

                    TempPoint = transpts[i] as NamedCoord3D;
                    PointOut[3] = TempPoint.X;
                    PointOut[4] = TempPoint.Y;
                    PointOut[5] = TempPoint.Z;
                }

                for (j = 0; j < 6; j++)
                {
                    // Both points are centred on their centroid, so the rotation fit does not
                    // depend on translation.
                    PointOut[j] -= B[j];
                }

                // These sums build the symmetric 4×4 matrix whose eigenvector of largest
                // eigenvalue is the best-fit unit quaternion.
                S[0, 0] += PointOut[0] * PointOut[3] + PointOut[1] * PointOut[4] + PointOut[2] * PointOut[5];
                S[0, 1] += PointOut[2] * PointOut[4] - PointOut[1] * PointOut[5];
                S[0, 2] += PointOut[0] * PointOut[5] - PointOut[2] * PointOut[3];
                S[0, 3] += PointOut[1] * PointOut[3] - PointOut[0] * PointOut[4];
                S[1, 1] += PointOut[0] * PointOut[3] - PointOut[1] * PointOut[4] - PointOut[2] * PointOut[5];
                S[1, 2] += PointOut[0] * PointOut[4] + PointOut[1] * PointOut[3];
                S[1, 3] += PointOut[2] * PointOut[3] + PointOut[0] * PointOut[5];
                S[2, 2] += PointOut[1] * PointOut[4] - PointOut[0] * PointOut[3] - PointOut[2] * PointOut[5];
                S[2, 3] += PointOut[1] * PointOut[5] + PointOut[2] * PointOut[4];
                S[3, 3] += PointOut[2] * PointOut[5] - PointOut[0] * PointOut[3] - PointOut[1] * PointOut[4];
            }

            // Only the upper triangle was accumulated; mirroring it completes the symmetric matrix
            // that Jacobi needs.
            S[1, 0] = S[0, 1];
            S[2, 0] = S[0, 2];
            S[2, 1] = S[1, 2];
            S[3, 0] = S[0, 3];
            S[3, 1] = S[1, 3];
            S[3, 2] = S[2, 3];

            // Calculate the eigenvectors and eigenvalues of the matrix
            Matrix outMatrix = new Matrix(4, S);
            state = outMatrix.Jacobi(D, M);
            if (state < 0)
            {
                return FitState.ECALCULATION;
            }

            // Finds the largest eigenvalue, which is the one the fit needs.
            for (i = 0; i < 4; i++)
            {
                if (D[i] > D[largest])
                {
                    largest = i;
                }
            }

            // The column of M for that eigenvalue holds the quaternion components, in the order w,
            // x, y, z.
            axx = M[0, largest];
            ayx = M[1, largest];
            azx = M[2, largest];
            axy = M[3, largest];

            // This is the standard rotation matrix of a unit quaternion. The fit maps transformed
            // points onto reference points.
            m_Matrix[0, 0] = axx * axx + ayx * ayx - azx * azx - axy * axy;
            m_Matrix[0, 1] = 2.0 * (ayx * azx - axx * axy);
            m_Matrix[0, 2] = 2.0 * (axx * azx + ayx * axy);
            m_Matrix[1, 0] = 2.0 * (axx * axy + ayx * azx);
            m_Matrix[1, 1] = axx * axx - ayx * ayx + azx * azx - axy * axy;
            m_Matrix[1, 2] = 2.0 * (azx * axy - axx * ayx);
            m_Matrix[2, 0] = 2.0 * (ayx * axy - axx * azx);
            m_Matrix[2, 1] = 2.0 * (axx * ayx + azx * axy);
            m_Matrix[2, 2] = axx * axx - ayx * ayx - azx * azx + axy * axy;

            for (i = 0; i < 3; i++)
            {
                // The translation moves the rotated transformed-set centroid onto the reference
                // centroid: t = Bref − R·Btrans.
                m_Matrix[i, 3] = B[i] - (B[3] * m_Matrix[i, 0] + B[4] * m_Matrix[i, 1] + B[5] * m_Matrix[i, 2]);
            }

            return FitState.Success;
        }

        /// <summary>
        /// Creates a rotational transformation that rotes the input vector to 
        /// be parallel with the z axis.
        /// </summary>
        /// <param name="inVec">The vector.</param>
        public void VectorToZAxis(Vector3D inVec)
        {
            double f;
            double newi = inVec.I;
            double newj = inVec.J;
            double newk = inVec.K;

            // Flipping to positive k keeps 1 + newk at 1 or more, so f never divides by zero. A
            // vector along −Z is treated the same as +Z.
            if (newk < 0.0)
            {
                newi = -newi;
                newj = -newj;
                newk = -newk;
            }

            // The formula assumes inVec has unit length. For example, with (0, 0, 1), f is 0.5 and
            // the result is the identity.
            f = (1.0 / (1.0 + newk));
            this.Identity();
            m_Matrix[0, 0] = (newj * newj + newk * newk + newk) * f;
            m_Matrix[0, 1] = -(newi * newj) * f;
            m_Matrix[0, 2] = -newi;
            m_Matrix[1, 0] = -(newi * newj) * f;
            m_Matrix[1, 1] = (newi * newi + newk * newk + newk) * f;
            m_Matrix[1, 2] = -newj;
            m_Matrix[2, 0] = newi;
            m_Matrix[2, 1] = newj;
            m_Matrix[2, 2] = newk;
        }
        
        /// <summary>
        /// Makes the transformation a rotational transformation that will 
        /// rotate the newZ vector to be parallel with the z axis and will
        /// also rotate the newXZPlane vector to lay in the new XZ plane.
        /// </summary>
        /// <param name="newZ">The new z vector.</param>
        /// <param name="inNewXZPlane">The new XZ vector.</param>
        public void VectorToZAxisAndXPlane(Vector3D newZ, Vector3D inNewXZPlane)
        {
            double[,] angle = new double[4, 4];
            Vector3D cross;
            Vector3D rotateVec;
            Matrix outMatrix;
            Vector3D test;
            double rotateAngle;

            cross = newZ ^ inNewXZPlane;
            // newZ × (newZ × v) is a vector in the plane through newZ and v, perpendicular to
            // newZ.
            rotateVec = newZ ^ cross;
            // If any component points against the in-plane input, the opposite direction is taken
            // instead.
            if ((inNewXZPlane.K * rotateVec.K) < 0.0
                || (inNewXZPlane.I * rotateVec.I) < 0.0
                || (inNewXZPlane.J * rotateVec.J) < 0.0)
            {
                rotateVec = cross ^ newZ;
            }
            
            // First X is aligned to the in-plane direction. A second rotation about X then brings
            // Z onto newZ.
            RotationFromVectors(new Vector3D(1.0, 0.0, 0.0), rotateVec);
            test = this.Transform(new Vector3D( 0.0, 0.0, 1.0));
            rotateAngle = newZ.GetAngleBetweenVectors(test);
            angle[0, 0] = 1.0;
            angle[1, 1] = System.Math.Cos(rotateAngle);
            angle[1, 2] = System.Math.Sin(rotateAngle);
            angle[2, 1] = -System.Math.Sin(rotateAngle);
            angle[2, 2] = System.Math.Cos(rotateAngle);
            angle[3, 3] = 1.0;
            outMatrix = new Matrix(4, angle);

            // The angle matrix is applied after the first rotation, matching a premultiply.
            FromMatrix(outMatrix * GetMatrix());
        }

        /// <summary>
        /// Makes the transformation a rotational transformation that will
        /// rotate the fromVec vector to be parallel with the toVec vector about an
        /// axis in the center.
        /// </summary>
        /// <param name="fromVec">From vector.</param>
        /// <param name="toVec">To vector.</param>
        public void RotationFromVectors(Vector3D fromVec, Vector3D toVec)
        {
            double cosangle, sinangle;
            double ux, uy, uz;

            // Calculate rotation amount
            double angle = fromVec.GetAngleBetweenVectors(toVec);

            Vector3D axis = fromVec ^ toVec;
            // Parallel or antiparallel vectors give a zero cross product, and normalizing it
            // leaves no usable axis.
            axis.Normalize();
            ux = axis.I;
            uy = axis.J;
            uz = axis.K;

            cosangle = System.Math.Cos(angle);
            sinangle = System.Math.Sin(angle);

            double[,] M = new double[4, 4];
            M[0, 0] = ux * ux * (1.0 - cosangle) + cosangle;    // M(1,1)
            M[0, 1] = ux * uy * (1.0 - cosangle) - uz * sinangle;    // M(1,2)
            // This is algebraically ux·uz·(1 − cos) + uy·sin, the same form as the other entries.
            M[0, 2] = uy * sinangle - ux * uz * cosangle + ux * uz;    // M(1,3)
            M[1, 0] = ux * uy * (1.0 - cosangle) + uz * sinangle;    // M(2,1)
            M[1, 1] = uy * uy * (1.0 - cosangle) + cosangle;    // M(2,2)
            M[1, 2] = uy * uz * (1.0 - cosangle) - ux * sinangle;    // M(2,3)
            M[2, 0] = ux * uz * (1.0 - cosangle) - uy * sinangle;    // M(3,1)
            M[2, 1] = uy * uz * (1.0 - cosangle) + ux * sinangle;    // M(3,2)
            M[2, 2] = uz * uz * (1.0 - cosangle) + cosangle;    // M(3,3)
            M[3, 3] = 1.0;

            Matrix outMatrix = new Matrix(4, M);
            this.FromMatrix(outMatrix);
        }

        /// <summary>
        /// Makes the transformation a rotational transformation that
        /// will rotate the x, y, and z axis by the input angles.
        /// </summary>
        /// <param name="angle_x">The angle to rotate in x.</param>
        /// <param name="angle_y">The angle to rotate in y.</param>
        /// <param name="angle_z">The angle to rotate in z.</param>
        public void RotationFromEuler(double angle_x, double angle_y, double angle_z)
        {
            this.Identity();

            double sa = System.Math.Sin(angle_x);
            double ca = System.Math.Cos(angle_x);
            double sb = System.Math.Sin(angle_y);
            double cb = System.Math.Cos(angle_y);
            double sc = System.Math.Sin(angle_z);
            double cc = System.Math.Cos(angle_z);
            double tmpa = ca * sb;
            double tmpb = sa * sb;

            m_Matrix[0, 0] = cb * cc;
            m_Matrix[0, 1] = -cb * sc;
            m_Matrix[0, 2] = -sb;
            m_Matrix[1, 0] = -tmpb * cc + ca * sc;
            m_Matrix[1, 1] = tmpb * sc + ca * cc;
            m_Matrix[1, 2] = -sa * cb;
            m_Matrix[2, 0] = tmpa * cc + sa * sc;
            m_Matrix[2, 1] = -tmpa * sc + sa * cc;
            m_Matrix[2, 2] = ca * cb;
        }

        /// <summary>
        /// Gets the euler angles from rotation matrix.
        /// </summary>
        /// <returns>A list of euler angles as angles in rads.</returns>
        public Vector3D EulerFromRotation()
        {
            double cb;
            Vector3D EulerVector = new Vector3D();

            // In this convention m[0,2] = −sin(y), so y comes from the asin and lies within ±π/2.
            EulerVector.J = -System.Math.Asin(this.m_Matrix[0, 2]);
            cb = System.Math.Cos(EulerVector.J);
            // Near y = ±90° (cos y = 0), x and z cannot be separated, so x is fixed at 0 and all of
            // the rotation goes to z.
            if (System.Math.Abs(cb) > 1.0E-4)
            {
                EulerVector.I = System.Math.Atan2(-m_Matrix[1, 2] / cb, m_Matrix[2, 2] / cb);
                EulerVector.K = System.Math.Atan2(-m_Matrix[0, 1] / cb, m_Matrix[0, 0] / cb);
            }
            else
            {
                EulerVector.I = 0.0;
                EulerVector.K = System.Math.Atan2(m_Matrix[1, 0], m_Matrix[1, 1]);
            }

            return (EulerVector);
        }
    }
}
