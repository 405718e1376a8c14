/*
 * Collects pairs of measured and control points and fits a rotation and translation that maps the
 * control set onto the measured set. GenerateTransformationFromMeasuredToControl centres both sets
 * on their centroids and sums the cross-covariance of the centred pairs. It builds Horn's
 * symmetric 4x4 matrix from that sum, and LargestEigenvector takes its dominant eigenvector as the
 * unit quaternion of the rotation. The translation then carries the rotated control centroid onto
 * the measured centroid, and the residuals of every pair under the finished transform are reduced
 * to RMS figures. Pairs are added with AddControlPoint before the fit.
 */
using System;
using System.Collections.Generic;

namespace Ralronix.CLR.MathLibCS
{
    /// <summary>
    /// Best-fit rigid transform between pairs of measured and control points (Horn's unit
    /// quaternion method). The result T maps control onto measured, T.Multiply(control) ~ measured,
    /// so T.InverseMultiply(measured) ~ control.
    /// </summary>
    public class AsiLeastSquaresTransformation
    {
        private readonly List<AsiPoint3D> _measured = new List<AsiPoint3D>();
        private readonly List<AsiPoint3D> _control = new List<AsiPoint3D>();
        private bool _bFitWithScale;

        /// <summary>
        /// AsiTransformationMatrix holds no scale, so the fit is always rigid.
        /// </summary>
        public bool FitWithScale
        {
            get { return _bFitWithScale; }
            set { _bFitWithScale = value; }
        }

        /// <summary>
        /// Adds to both lists together, so index i in each always names the same pair; nothing here
        /// removes pairs, so a fit uses every pair added so far.
        /// </summary>
        public void AddControlPoint(AsiPoint3D measured, AsiPoint3D control)
        {
            _measured.Add(measured);
            _control.Add(control);
        }

        /// <summary>
        /// Writes the fit into transform (the object passed in is changed) and the residuals into
        /// rms: 0-2 the RMS of the X, Y, Z residuals in mm, 3-5 the RMS of the small rotations
        /// about X, Y, Z that the residuals imply about the centroid, in mrad. Returns false with
        /// fewer than three pairs, leaving both unchanged.
        /// </summary>
        public bool GenerateTransformationFromMeasuredToControl(ref AsiTransformationMatrix transform, ref AsiVectorN rms)
        {
            int n = _measured.Count;
            if (n < 3)
                return false;

            // Centroids of both sets; e.g. control points (0,0,0), (2,0,0) and (0,2,0) give cc =
            // (2/3, 2/3, 0).
            AsiPoint3D cc = new AsiPoint3D(), cm = new AsiPoint3D();
            for (int i = 0; i < n; i++)
            {
                cc += _control[i];
                cm += _measured[i];
            }
            cc /= n;
            cm /= n;

            // s[j,k] sums a_j*b_k, with control offsets as rows and measured offsets as columns;
            // this orientation is what makes the quaternion rotate control onto measured rather
            // than the reverse.
            double[,] s = new double[3, 3];
            for (int i = 0; i < n; i++)
            {
                double[] a = { _control[i].X - cc.X, _control[i].Y - cc.Y, _control[i].Z - cc.Z };
                double[] b = { _measured[i].X - cm.X, _measured[i].Y - cm.Y, _measured[i].Z - cm.Z };
                for (int j = 0; j < 3; j++)
                    for (int k = 0; k < 3; k++)
                        s[j, k] += a[j] * b[k];
            }

            // The eigenvector of this matrix's largest eigenvalue is the unit quaternion (q0, qx,
            // qy, qz) that maximises the summed dot products of rotated control offsets with
            // measured offsets.
            double[,] nm = {
                { s[0, 0] + s[1, 1] + s[2, 2], s[1, 2] - s[2, 1], s[2, 0] - s[0, 2], s[0, 1] - s[1, 0] },
                { s[1, 2] - s[2, 1], s[0, 0] - s[1, 1] - s[2, 2], s[0, 1] + s[1, 0], s[2, 0] + s[0, 2] },
                { s[2, 0] - s[0, 2], s[0, 1] + s[1, 0], -s[0, 0] + s[1, 1] - s[2, 2], s[1, 2] + s[2, 1] },
                { s[0, 1] - s[1, 0], s[2, 0] + s[0, 2], s[1, 2] + s[2, 1], -s[0, 0] - s[1, 1] + s[2, 2] } };
            // LargestEigenvector returns unit length, and the sign of q does not matter because
            // every entry of r is quadratic in q.
            double[] q = LargestEigenvector(nm);
            double q0 = q[0], qx = q[1], qy = q[2], qz = q[3];
            // Rotation matrix of the unit quaternion; q = (1,0,0,0) gives the identity, and q =
            // (0.7071, 0, 0, 0.7071) gives r[0,0] = 0 and r[1,0] = 1, so X turns onto Y.
            double[,] r = {
                { q0 * q0 + qx * qx - qy * qy - qz * qz, 2 * (qx * qy - q0 * qz), 2 * (qx * qz + q0 * qy) },
                { 2 * (qy * qx + q0 * qz), q0 * q0 - qx * qx + qy * qy - qz * qz, 2 * (qy * qz - q0 * qx) },
                { 2 * (qz * qx - q0 * qy), 2 * (qz * qy + q0 * qx), q0 * q0 - qx * qx - qy * qy + qz * qz } };
            // Translation is the measured centroid minus the rotated control centroid, so the fit
            // maps cc exactly onto cm.
            AsiPoint3D origin = new AsiPoint3D(
                cm.X - (r[0, 0] * cc.X + r[0, 1] * cc.Y + r[0, 2] * cc.Z),
                cm.Y - (r[1, 0] * cc.X + r[1, 1] * cc.Y + r[1, 2] * cc.Z),
                cm.Z - (r[2, 0] * cc.X + r[2, 1] * cc.Y + r[2, 2] * cc.Z));
            // The residual loop below reads the fit back through transform.Multiply, so it relies
            // on SetTransform holding r and origin as given.
            transform.SetTransform(r, origin);

            double[] sum = new double[6];
            for (int i = 0; i < n; i++)
            {
                // e is the residual, measured minus fitted; a is the fitted point's offset from
                // the measured centroid, the lever arm for the implied rotation.
                AsiPoint3D fit = transform.Multiply(_control[i]);
                double ex = _measured[i].X - fit.X, ey = _measured[i].Y - fit.Y, ez = _measured[i].Z - fit.Z;
                double ax = fit.X - cm.X, ay = fit.Y - cm.Y, az = fit.Z - cm.Z;
                double a2 = ax * ax + ay * ay + az * az;
                sum[0] += ex * ex; sum[1] += ey * ey; sum[2] += ez * ez;
                // A point that lands exactly on the centroid implies no rotation and is skipped,
                // but the RMS below still divides by all n, so it counts as zero.
                if (a2 > 0)
                {
                    // The small rotation w with w x a = e is (a x e) / |a|^2.
                    double wx = (ay * ez - az * ey) / a2, wy = (az * ex - ax * ez) / a2, wz = (ax * ey - ay * ex) / a2;
                    sum[3] += wx * wx; sum[4] += wy * wy; sum[5] += wz * wz;
                }
            }
            // The factor 1000 turns metres into millimetres and radians into milliradians; e.g. an
            // X residual of 1e-4 m at every point gives rms[0] = 0.1.
            for (int i = 0; i < 6; i++)
                rms[i] = 1000.0 * Math.Sqrt(sum[i] / n);
            return true;
        }

        /// <summary>
        /// Unit eigenvector of the largest eigenvalue of a symmetric 4x4 matrix (cyclic Jacobi).
        /// </summary>
        private static double[] LargestEigenvector(double[,] a)
        {
            // v starts as the identity and gathers every rotation, so its columns end as the
            // eigenvectors while a is turned in place toward a diagonal matrix.
            double[,] v = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };
            // At most 50 sweeps; a sweep ends the loop early once the squared entries above the
            // diagonal sum below 1e-30.
            for (int sweep = 0; sweep < 50; sweep++)
            {
                double off = 0;
                for (int p = 0; p < 3; p++)
                    for (int q = p + 1; q < 4; q++)
                        off += a[p, q] * a[p, q];
                if (off < 1e-30)
                    break;
                for (int p = 0; p < 3; p++)
                {
                    for (int q = p + 1; q < 4; q++)
                    {
                        // A zero entry needs no rotation, and skipping it avoids dividing by zero
                        // in theta.
                        if (a[p, q] == 0)
                            continue;
                        // t is the tangent of the smaller angle that zeroes a[p,q]; equal
                        // diagonals give theta = 0 and t = 1, a 45-degree turn.
                        double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
                        double t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
                        // Rotating columns p and q here and rows p and q next gives the full
                        // similarity transform; both halves are needed to keep a symmetric.
                        for (int k = 0; k < 4; k++)
                        {
                            double akp = a[k, p], akq = a[k, q];
                            a[k, p] = c * akp - s * akq;
                            a[k, q] = s * akp + c * akq;
                        }
                        for (int k = 0; k < 4; k++)
                        {
                            double apk = a[p, k], aqk = a[q, k];
                            a[p, k] = c * apk - s * aqk;
                            a[q, k] = s * apk + c * aqk;
                        }
                        for (int k = 0; k < 4; k++)
                        {
                            double vkp = v[k, p], vkq = v[k, q];
                            v[k, p] = c * vkp - s * vkq;
                            v[k, q] = s * vkp + c * vkq;
                        }
                    }
                }
            }
            // After the sweeps the diagonal holds the eigenvalues, and column best of v is the
            // eigenvector of the largest one.
            int best = 0;
            for (int i = 1; i < 4; i++)
                if (a[i, i] > a[best, best])
                    best = i;
            double[] e = new double[4];
            double len = 0;
            for (int i = 0; i < 4; i++)
            {
                e[i] = v[i, best];
                len += e[i] * e[i];
            }
            // Rotations keep the columns of v at unit length in exact arithmetic; this division
            // removes the rounding drift.
            len = Math.Sqrt(len);
            for (int i = 0; i < 4; i++)
                e[i] /= len;
            return e;
        }
    }
}
