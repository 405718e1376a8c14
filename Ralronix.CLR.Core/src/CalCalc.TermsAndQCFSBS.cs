/*
 * Fits calibration-map terms in a TMapper from pairs of measured points. Each fit saves the old
 * term, zeroes it, and calibrates copies of the accepted measurements against the current pMap. It
 * relates each pair's squared distance to a sensitivity vector, solves for the term, and writes it
 * back into pMap, with its spread going into CompOut. Because every later calibration reads pMap,
 * terms written by one call affect the fits that follow. When nFlagClassify is 0 and a spread is
 * too large, the worst pair's Confidence drops to 50, which fails every "> 50" filter here, so
 * later calls skip it. Each method returns an integer code, 0 when nothing was flagged.
 */
using System;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
    // ============================================================
    public partial class CalCalc
    {
        // Calibration Calculation
        // -----------------------
        private int Calculate_bEl(CalDriveFileMeasurement[] pVecOut, CalDriveFileMeasurement[] pVecIn,
                                  int nCountViews, int nCountBalls, TMapper pMap, CompOut pCompOut,
                                  int nFlagClassify)
        {
            // Initialize
            int[] pnViews = { pCompOut.m_n1_d2 - 1, pCompOut.m_n2_d2 - 1, pCompOut.m_n1_cm - 1, pCompOut.m_n2_cm - 1 };
            // Calculate_bEl fits dEl_ElC from ball pairs seen in several views, then recomputes
            // the distance spread with the new term and may drop the worst point pair. pnViews
            // above turns four one-based indices in pCompOut into zero-based ball offsets inside a
            // view block. Returns 27 when the term moved more than R2D*DANTH/50 from its old
            // value, and adds 24 when the spread test fails.
            int i, j, k, nError = 0;
            int nCountEqud2 = 0,
                nCntBL = nCountViews - 3;
            // jb counts pairs that passed the filter and indexes pVecR1_2 and pVecR2. It is reset
            // before the second pass, so both passes give the same number to the same pair.
            int jb = 0;			// Index of cm
            int j1, j2;
            int nCountErr = 0;
            int nIndx1=0, nIndx2=0;
            double zab;
            double zx1, zy1, zz1, zx2, zy2, zz2;
            double r1_2, r2, a21, b21, y1;
            // oldEl keeps the previous term for the change check. dMaxResidual tracks the largest
            // residual in the second pass.
            double oldEl = 0; double dMaxResidual = -1000;
            double[] pVecR1_2 = new double[6];
            double[] pVecR2 = new double[6];
            // At most six pairs pass, one per i<j among four views, and each adds at most
            // nCountViews rows, so nCountViews*6 bounds nCountErr.
            int nCountBLV = nCountViews * 6;
            double[] pVec_a = new double[nCountBLV];
            double[] pVec_y = new double[nCountBLV];

            // Clear Systematics and determine b_El
            nError = 0; oldEl = pMap.dEl_ElC;
            // The term is cleared before any Calibrate call here, so the first pass uses positions
            // calibrated without it.
            pMap.dEl_ElC = 0.0e0;
            // The loops visit the pairs (0,1),(0,2),(0,3),(1,2),(1,3),(2,3). The second pass
            // applies the same filter in the same order, so jb points to the same pair in both
            // passes.
            for (i = 0; i < 4; i++) {
                for (j = i+1; j < 4; j++) {
                    // Process only outer balls, at least 3 deg apart and in opposite positions
                    if (Math.Abs(pVecOut[i].Range - pVecOut[j].Range) > 3.0e0 &&
                        Math.Abs(pVecIn[pnViews[i]].El - pVecIn[pnViews[j]].El) > PIo4/2.0e0)
                    {
                        // Ball i
                        CalDriveFileMeasurement @out = new CalDriveFileMeasurement(pVecOut[i]);
                        @out.Calibrate(pMap);
                        // zab is the factor cos(PIo4 - El/2). It scales the angle-dependent vector
                        // (zx, zy, zz) that is dotted with the position difference below.
                        zab = Math.Cos(PIo4 - (@out.El/2.0e0));
                        zx1 = +@out.Range * Math.Cos(@out.Az) * Math.Sin(@out.El) * zab;
                        zy1 = -@out.Range * Math.Sin(@out.Az) * Math.Sin(@out.El) * zab;
                        zz1 = -@out.Range * Math.Cos(@out.El) * zab;
                        // Ball j
                        CalDriveFileMeasurement @out_ = new CalDriveFileMeasurement(pVecOut[j]);
                        @out_.Calibrate(pMap);
                        zab = Math.Cos(PIo4 - (@out_.El / 2.0e0));
                        zx2 = +@out_.Range * Math.Cos(@out_.Az) * Math.Sin(@out_.El) * zab;
                        zy2 = -@out_.Range * Math.Sin(@out_.Az) * Math.Sin(@out_.El) * zab;
                        zz2 = -@out_.Range * Math.Cos(@out_.El) * zab;
                        // a21, b21 and y1 are the X, Y and Z differences of the two calibrated
                        // positions; y1 here is the Z difference.
                        a21 = @out.X - @out_.X;
                        b21 = @out.Y - @out_.Y;
                        y1 = @out.Z - @out_.Z;
                        // pVecR1_2 and pVecR2 hold six slots, one for each of the six ball
                        // pairs that may pass the range and elevation filter.
                        pVecR1_2[jb] = a21 * a21 + b21 * b21 + y1 * y1;
                        // The X difference is paired with zy, Y with zz and Z with zx, giving
                        // 2Δp·Δv. That is the first-order change of the squared distance when each
                        // ball moves by a unit along its vector, since d/dt|Δp+tΔv|² = 2Δp·Δv at t
                        // = 0. These out-view values are the reference that each in-view point is
                        // compared with.
                        pVecR2[jb] = 2.0e0 * a21 * (zy1 - zy2) + 2.0e0 * b21 * (zz1 - zz2) + 2.0e0 * y1 * (zx1 - zx2);
                        // Loop on all the velocity points taken into account
                        for (k = 0; k < nCountViews; k++) {
                            // pVecIn holds nCountViews blocks of nCountBalls entries. For example,
                            // with nCountBalls 8, pnViews[i] 2 and k 3, the index is 2 + 3*8 = 26.
                            j1 = pnViews[i] + k * nCountBalls;
                            j2 = pnViews[j] + k * nCountBalls;
                            // Only points whose Confidence is strictly above 50 count. Lowering a
                            // Confidence to 50 is how a point is dropped on later calls.
                            if (pVecIn[j1].Confidence > 50.0e0 && pVecIn[j2].Confidence > 50.0e0)
                            {
                                // Ball i
                                CalDriveFileMeasurement @in = new CalDriveFileMeasurement(pVecIn[j1]);
                                @in.Calibrate(pMap);
                                zab = Math.Cos(PIo4 - @in.El/2.0e0);
                                zx1 = +@in.Range * Math.Cos(@in.Az) * Math.Sin(@in.El) * zab;
                                zy1 = -@in.Range * Math.Sin(@in.Az) * Math.Sin(@in.El) * zab;
                                zz1 = -@in.Range * Math.Cos(@in.El) * zab;
                                // Ball j
                                CalDriveFileMeasurement in_ = new CalDriveFileMeasurement(pVecIn[j2]);
                                in_.Calibrate(pMap);
                                zab = Math.Cos(PIo4 - (in_.El/2.0e0));
                                zx2 = +in_.Range * Math.Cos(in_.Az) * Math.Sin(in_.El) * zab;
                                zy2 = -in_.Range * Math.Sin(in_.Az) * Math.Sin(in_.El) * zab;
                                zz2 = -in_.Range * Math.Cos(in_.El) * zab;
                                a21 = @in.X - in_.X;
                                b21 = @in.Y - in_.Y;
                                y1 = @in.Z - in_.Z;
                                // Each row pairs a change in squared distance relative to the
                                // reference pair (a) with its sensitivity term (y). pVec_a and
                                // pVec_y are sized nCountViews * 6, one run of velocity points
                                // for each of the six possible pairs.
                                pVec_a[nCountErr] = a21 * a21 + b21 * b21 + y1 * y1 - pVecR1_2[jb];
                                pVec_y[nCountErr] = 2.0e0 * a21 * (zy1 - zy2) + 2.0e0 * b21 * (zz1 - zz2) + 2.0e0 * y1 * (zx1 - zx2) - pVecR2[jb];
                                nCountErr++;
                            }// Velocity balls OK
                        }// for k
                        jb++;	// Next pair
                    }
                }
            }// for i
            // nCountEqud2 is the count that nCountErr must exceed before classification may flag a
            // point. For example, jb 3 and nCountViews 10 give 3*7 - 1 = 20. With fewer than two
            // pairs it is nCntBL instead.
            nCountEqud2 = jb * nCntBL - 1; if (jb < 2) { nCountEqud2 = nCntBL; }

            // Compute b_{El}
            pMap.dEl_ElC = -R2D * AverageProduct(pVec_a, pVec_y, 0, nCountErr) / AverageProduct(pVec_y, pVec_y, 0, nCountErr);  

            // Diagnostic
            if (Math.Abs(pMap.dEl_ElC - oldEl) > R2D * DANTH / 50.0e0) { nError = 27; }

            // Compute d_cm
            pCompOut.m_dStd_cm = 0.0e0; jb = 0; nCountErr = 0;
            for (i = 0; i < 4; i++) {
                for (j = i + 1; j < 4; j++) {
                    // Process only outer balls, at least 3 deg apart and in opposite positions
                    if (Math.Abs(pVecOut[i].Range - pVecOut[j].Range) > 3.0e0 &&
                        Math.Abs(pVecIn[pnViews[i]].El - pVecIn[pnViews[j]].El) > PIo4/2.0e0)
                    {
                        // Ball i
                        CalDriveFileMeasurement @out = new CalDriveFileMeasurement(pVecOut[i]);
                        @out.Calibrate(pMap);
                        // Ball j
                        CalDriveFileMeasurement @out_ = new CalDriveFileMeasurement(pVecOut[j]);
                        @out_.Calibrate(pMap);
                        // Distance
                        a21 = @out.X - @out_.X;
                        b21 = @out.Y - @out_.Y;
                        y1 = @out.Z - @out_.Z;
                        // Only the reference squared distance is needed in this pass; the
                        // sensitivity vectors are not recomputed.
                        pVecR1_2[jb] = a21 * a21 + b21 * b21 + y1 * y1;
                        // Loop on all the velocity points taken into account
                        for (k = 0; k < nCountViews; k++) {
                            j1 = pnViews[i] + k * nCountBalls;
                            j2 = pnViews[j] + k * nCountBalls;
                            if (pVecIn[j1].Confidence > 50.0e0 && pVecIn[j2].Confidence > 50.0e0)
                            {
                                // Ball i
                                CalDriveFileMeasurement @in = new CalDriveFileMeasurement(pVecIn[j1]);
                                @in.Calibrate(pMap);
                                // Ball j
                                CalDriveFileMeasurement in_ = new CalDriveFileMeasurement(pVecIn[j2]);
                                in_.Calibrate(pMap);
                                // Distance
                                a21 = @in.X - in_.X;
                                b21 = @in.Y - in_.Y;
                                y1 = @in.Z - in_.Z;
                                // The squared-distance residual is stored in pVec_a only to pick
                                // the worst point.
                                pVec_a[nCountErr] = a21 * a21 + b21 * b21 + y1 * y1 - pVecR1_2[jb];
                                // Error
                                r1_2 = Math.Sqrt(a21 * a21 + b21 * b21 + y1 * y1);
                                r2 = Math.Sqrt(pVecR1_2[jb]);
                                // r1_2 becomes a plain distance difference. For example, squared
                                // distances 100.04 and 100 give about 10.002 - 10 = 0.002.
                                r1_2 = r1_2 - r2;
                                pCompOut.m_dStd_cm += r1_2 * r1_2;

                                // dMaxResidual starts at -1000, so the first point always becomes
                                // the candidate; afterwards the point with the largest absolute
                                // squared-distance residual is kept as the worst pair.
                                if (Math.Abs(pVec_a[nCountErr]) > dMaxResidual) {
                                    dMaxResidual = Math.Abs(pVec_a[nCountErr]);
                                    nIndx1 = j1; nIndx2 = j2;
                                }

                                nCountErr++;
                            }// Velocity balls OK
                        }// for k
                        jb++;	// Next pair
                    }
                }
            }// for i

            // The spread is the root of the summed squared distance differences over nCountErr -
            // 1.
            pCompOut.m_dStd_cm = Math.Sqrt(pCompOut.m_dStd_cm / (nCountErr - 1));
            if (nFlagClassify == 0) {
                // Flagging needs a spread above 1.27e-5, no code 27 from this call, and more than
                // nCountEqud2 accepted points.
                if (pCompOut.m_dStd_cm > 1.27e-5 && nError == 0 && nCountErr > nCountEqud2) {
                    nError += 24;
                    // Both points of the worst pair get Confidence 50, so every later "> 50"
                    // filter skips them.
                    pVecIn[nIndx1].Confidence = 50.0e0;
                    pVecIn[nIndx2].Confidence = 50.0e0;
                }
            }

            return nError;
        }

        // ............................................................
        private int Calculate_cm(CalDriveFileMeasurement[] pVecOut, CalDriveFileMeasurement[] pVec_cm,
                                 TMapper pMap, CompOut pCompOut, int nFlagClassify)
        {
            // Initialize
            int nCountcm = pVecOut.Length;
            // Calculate_cm estimates dC_minus by combining every accepted reference pair from
            // pVecOut with every accepted pair from pVec_cm. Both arrays are read as consecutive
            // pairs (2i, 2i+1). Returns 21 with fewer than NEQMIN cm pairs and 27 when the term
            // moved more than R2D*DANTH/50, and adds 24 when the spread test fails.
            int nCount__cm = pVec_cm.Length / 2;
            int i, j, nError = 0;
            int jb;
            int nc;
            double x1, y1, z1, x2, y2, z2, a21, b21, y21, F;
            // These arrays are sized to the full pVecOut length, though at most half is filled; nc
            // counts the used entries.
            double[] zR1_2 = new double[nCountcm];
            double[] zy = new double[nCountcm];
            double[] zR1_2_ = new double[nCount__cm];
            double[] zyj_ = new double[nCount__cm];
            double[] zej = new double[nCount__cm];

            // Compute d_cm
            // ------------
            nc = 0; F = pMap.dC_minus; pMap.dC_minus = 0.0e0;
            // pVecOut[i] and pVecOut[i + 1] form one pair, so an odd length would read one past
            // the end.
            for (i = 0; i < nCountcm; i += 2) {
                if (pVecOut[i].Confidence > 50.0e0 && pVecOut[i + 1].Confidence > 50.0e0)
                {
                    // Ball i
                    CalDriveFileMeasurement @out = new CalDriveFileMeasurement(pVecOut[i]);
                    @out.Calibrate(pMap);
                    // Ball j
                    CalDriveFileMeasurement @out_ = new CalDriveFileMeasurement(pVecOut[i + 1]);
                    @out_.Calibrate(pMap);
                    // Distance based on angles
                    z1 = +@out.Range * Math.Cos(@out.Az) * Math.Sin(@out.El);
                    x1 = -@out.Range * Math.Sin(@out.Az) * Math.Sin(@out.El);
                    y1 = -@out.Range * Math.Cos(@out.El);
                    z2 = +@out_.Range * Math.Cos(@out_.Az) * Math.Sin(@out_.El);
                    x2 = -@out_.Range * Math.Sin(@out_.Az) * Math.Sin(@out_.El);
                    y2 = -@out_.Range * Math.Cos(@out_.El);
                    a21 = @out.X - @out_.X;
                    b21 = @out.Y - @out_.Y;
                    y21 = @out.Z - @out_.Z;
                    // 1) Normal Equation
                    zR1_2[nc] = a21 * a21 + b21 * b21 + y21 * y21;
                    // As elsewhere, zy is 2Δp·Δv: the first-order change of the pair's squared
                    // distance per unit of the term.
                    zy[nc] = 2.0e0 * a21 * (x1 - x2) + 2.0e0 * b21 * (y1 - y2) + 2.0e0 * y21 * (z1 - z2);
                    nc++;
                }
            }

            // jb counts the accepted pVec_cm pairs; it must reach NEQMIN for a solution.
            jb = 0;
            for (i = 0; i < nCount__cm; i++)
            {
                if (pVec_cm[2*i].Confidence > 50.0e0 && pVec_cm[2*i+1].Confidence > 50.0e0)
                {
                    // Ball i
                    CalDriveFileMeasurement @out = new CalDriveFileMeasurement(pVec_cm[2*i]);
                    @out.Calibrate(pMap);
                    // Ball j
                    CalDriveFileMeasurement @out_ = new CalDriveFileMeasurement(pVec_cm[2*i + 1]);
                    @out_.Calibrate(pMap);
                    // Distance based on angles
                    z1 = +@out.Range * Math.Cos(@out.Az) * Math.Sin(@out.El);
                    x1 = -@out.Range * Math.Sin(@out.Az) * Math.Sin(@out.El);
                    y1 = -@out.Range * Math.Cos(@out.El);
                    z2 = +@out_.Range * Math.Cos(@out_.Az) * Math.Sin(@out_.El);
                    x2 = -@out_.Range * Math.Sin(@out_.Az) * Math.Sin(@out_.El);
                    y2 = -@out_.Range * Math.Cos(@out_.El);
                    a21 = @out.X - @out_.X;
                    b21 = @out.Y - @out_.Y;
                    y21 = @out.Z - @out_.Z;
                    // 1) Normal Equation
                    zR1_2_[jb] = a21 * a21 + b21 * b21 + y21 * y21;
                    zyj_[jb] = 2.0 * a21 * (x1 - x2) + 2.0 * b21 * (y1 - y2) + 2.0 * y21 * (z1 - z2);
                    jb++;
                }
            }
            if (jb >= NEQMIN) {
                // Solve the System
                int nj = nc * jb;
                double[] zd = new double[nj];
                int nj2 = 0;
                for (i = 0; i < nc; i++)
                {
                    for (j = 0; j < jb; j++)
                    {
                        zd[nj2] = (zR1_2_[j] - zR1_2[i]) / (zy[i] - zyj_[j]);
                        nj2++;
                    }
                }

                // Average and StDev
                double dMean, dSigma;
                // MeanStdArray reduces the nc*jb estimates to one mean and one sigma.
                MeanStdArray(zd, nj, out dMean, out dSigma, out j);
                                
                // Mapping Parameters
                pMap.dC_minus = dMean;
                pCompOut.m_dDcm = dSigma;
                // Both values are scaled by R2D after storing, so the change check at the next
                // step works in the scaled units of F.
                pCompOut.m_dDcm = R2D * pCompOut.m_dDcm;
                pMap.dC_minus = R2D * pMap.dC_minus;

                // Statistical Error
                double dDist = Math.Abs(pMap.dC_minus - F);
                if (dDist > R2D * DANTH / 50.0)
                { nError = 27; }

                // Residual
                // --------
                for (i = 0; i < jb; i++)
                {
                    // Multiplying by D2R brings the term back to the units of zyj_. zej is each cm
                    // pair's squared distance predicted after the correction.
                    zej[i] = zR1_2_[i] + zyj_[i] * D2R * pMap.dC_minus;
                }
                // nc is overwritten here by MeanStdArray's index output. It is used as a pair
                // position when one pair is dropped.
                MeanStdArray(zej, jb, out dMean, out dSigma, out nc);
                // Dividing by 2*sqrt(mean) turns a spread of squared distance into a spread of
                // distance, since δR ≈ δ(R²)/(2R). For example, sigma 0.0004 at mean 100 gives
                // 0.0004/20 = 2e-5, which is above 1.27e-5.
                pCompOut.m_dStd_cm = dSigma / (2.0 * Math.Sqrt(dMean));

                // Classification
                if (jb > NEQMIN && nFlagClassify == 0) {
                    if (pCompOut.m_dStd_cm > 1.27e-5 && nError == 0) {
                        nError += 24;
                        nj = 0;
                        // This walk applies the same filter as the fill loop, counting accepted
                        // pairs in nj. The pair at position nc is the one behind zej[nc], and both
                        // of its points get Confidence 50.
                        for (i = 0; i < nCount__cm; i++)
                        {
                            if (pVec_cm[2*i].Confidence > 50.0e0 && pVec_cm[2*i+1].Confidence > 50.0e0) {
                                if (nj == nc) {
                                    pVec_cm[2 * i].Confidence = 50.0e0; pVec_cm[2 * i + 1].Confidence = 50.0e0;
                                    break;
                                } else {
                                    nj++;
                                }
                            }
                        }
                    }
                }

            } else { nError = 21; }

            return nError;
        }

        // ............................................................
        private int Calculate_x0y0(CalDriveFileMeasurement[] pVec_x0y0, TMapper pMap,
                                   CompOut pCompOut, int nFlagClassify)
        {
            // Initialize Variables
            int nCountx0y0 = pVec_x0y0.Length / 2;
            // Calculate_x0y0 fits dX0 and dY0 together so that d_i + x0 a_i + y0 b_i varies as
            // little as possible over the accepted pairs. Here d is a pair's squared distance, and
            // a and b are its sensitivities to the two terms. Returns 19 with fewer than NEQMIN +
            // 2 pairs and 25 when either term moved more than 5.08e-7, and adds 22 when the spread
            // test fails.
            int i, nCount, nError = 0, diag;
            int nMinPoints;
            double dOldX0, dOldY0, dErr;
            double x01, x02, y01, y02;
            double cEl1, sEl1, sAz1, cAz1, cEl2, sEl2, sAz2, cAz2;
            double dx1_x0, dy1_x0, dz1_x0, dx2_x0, dy2_x0, dz2_x0;
            double dx1_y0, dy1_y0, dz1_y0, dx2_y0, dy2_y0, dz2_y0;
            double sum_a = 0.0, sum_by = 0.0, sum_a2 = 0.0, sum_b2 = 0.0, sum_axby = 0.0;
            double sum_d = 0.0, sum_ad = 0.0, sum_bd = 0.0;
            double a21, b21, y21;
            double det;
            double[] pVec_a = new double[nCountx0y0];
            double[] pVec_by = new double[nCountx0y0];
            double[] pVec_d2 = new double[nCountx0y0];
            double[] pVec_res = new double[nCountx0y0];

            // Least Squares Analysis
            // ----------------------
            nMinPoints = NEQMIN + 2;
            // The old values are kept for the change check, and both terms are zeroed so the
            // calibrations below exclude them.
            dOldX0 = pMap.dX0; dOldY0 = pMap.dY0;
            pMap.dX0 = 0.0; pMap.dY0 = 0.0;
            nCount = 0;
            for (i = 0; i < nCountx0y0; i++)
            {
                if (pVec_x0y0[2 * i].Confidence > 50.0e0 && pVec_x0y0[2 * i + 1].Confidence > 50.0e0)
                {
                    CalDriveFileMeasurement @out = new CalDriveFileMeasurement(pVec_x0y0[2 * i]);
                    @out.Calibrate(pMap);
                    CalDriveFileMeasurement @out_ = new CalDriveFileMeasurement(pVec_x0y0[2 * i + 1]);
                    @out_.Calibrate(pMap);

                    // Some trigonometric values
                    cEl1 = Math.Cos(@out.El); sEl1 = Math.Sin(@out.El);
                    sAz1 = Math.Sin(@out.Az); cAz1 = Math.Cos(@out.Az);
                    cEl2 = Math.Cos(@out_.El); sEl2 = Math.Sin(@out_.El);
                    sAz2 = Math.Sin(@out_.Az); cAz2 = Math.Cos(@out_.Az);

                    // Derivatives of ball 1 with respect to x0 and y0
                    dx1_x0 = (sEl1 + 1.0) * sAz1 * cAz1;
                    dy1_x0 = cEl1 * cAz1;
                    dz1_x0 = -sEl1 * cAz1 * cAz1 + sAz1 * sAz1;
                    dx1_y0 = -sEl1 * sAz1 * sAz1 + cAz1 * cAz1;
                    dy1_y0 = -cEl1 * sAz1;
                    dz1_y0 = (sEl1 + 1.0) * sAz1 * cAz1;

                    // Derivatives of ball 2 with respect to x0 and y0
                    dx2_x0 = (sEl2 + 1.0) * sAz2 * cAz2;
                    dy2_x0 = cEl2 * cAz2;
                    dz2_x0 = -sEl2 * cAz2 * cAz2 + sAz2 * sAz2;
                    dx2_y0 = -sEl2 * sAz2 * sAz2 + cAz2 * cAz2;
                    dy2_y0 = -cEl2 * sAz2;
                    dz2_y0 = (sEl2 + 1.0) * sAz2 * cAz2;

                    // Distance R_12
                    a21 = @out.X - @out_.X;
                    b21 = @out.Y - @out_.Y;
                    y21 = @out.Z - @out_.Z;
                    pVec_d2[nCount] = a21 * a21 + b21 * b21 + y21 * y21;
                    // pVec_a and pVec_by are 2Δp·(∂p1 - ∂p2): the first-order change of d² per
                    // unit of x0 and of y0.
                    pVec_a[nCount]  = 2.0 * a21 * (dx1_x0 - dx2_x0) + 2.0 * b21 * (dy1_x0 - dy2_x0) + 2.0 * y21 * (dz1_x0 - dz2_x0);
                    pVec_by[nCount] = 2.0 * a21 * (dx1_y0 - dx2_y0) + 2.0 * b21 * (dy1_y0 - dy2_y0) + 2.0 * y21 * (dz1_y0 - dz2_y0);

                    // Computations of the sums
                    sum_a += pVec_a[nCount];
                    sum_by += pVec_by[nCount];
                    sum_a2 += pVec_a[nCount] * pVec_a[nCount];
                    sum_b2 += pVec_by[nCount] * pVec_by[nCount];
                    sum_axby += pVec_a[nCount] * pVec_by[nCount];
                    sum_d += pVec_d2[nCount];
                    sum_ad += pVec_a[nCount] * pVec_d2[nCount];
                    sum_bd += pVec_by[nCount] * pVec_d2[nCount];

                    nCount++;
                }
            }
            // Two points more than NEQMIN are needed because two terms and a constant are fitted
            // together.
            if (nCount >= nMinPoints)
            {
                // After these divisions every sum_* holds a mean.
                sum_a /= nCount; sum_by /= nCount;
                sum_a2 /= nCount; sum_b2 /= nCount; sum_axby /= nCount;
                sum_d /= nCount; sum_ad /= nCount; sum_bd /= nCount;

                // Coefficents
                a21 = sum_a * sum_a - sum_a2;
                b21 = sum_by * sum_by - sum_b2;
                y21 = sum_a * sum_by - sum_axby;
                y01 = sum_a * sum_d - sum_ad;
                y02 = sum_by * sum_d - sum_bd;
                // det is zero when a or b does not vary or the two are proportional; the divisions
                // then give infinity or NaN.
                det = a21 * b21 - y21 * y21;

                // Solution of the problem
                pMap.dX0 = (y21 * y02 - y01 * b21) / det;
                pMap.dY0 = (y21 * y01 - y02 * a21) / det;

                // Statistical Error
                dErr = Math.Max(Math.Abs(pMap.dX0 - dOldX0), Math.Abs(pMap.dY0 - dOldY0));
                // The larger of the two absolute changes is compared with 5.08e-7.
                if (dErr > 5.08e-7)
                { nError = 25; }

                // Residual
                // --------
                for (i = 0; i < nCount; i++)
                {
                    // Each residual is the mean of d minus the fitted, centred value of d_i. The
                    // residuals sum to zero by construction.
                    pVec_res[i] = sum_d - pVec_d2[i] - pMap.dX0 * (pVec_a[i] - sum_a) - pMap.dY0 * (pVec_by[i] - sum_by);
                }
                // Mean and Error
                double dMean, dSigma;
                int indx_out;
                MeanStdArray(pVec_res, nCount, out dMean, out dSigma, out indx_out);
                // The sigma is converted from squared distance to distance by dividing by twice
                // the root of the mean squared distance.
                pCompOut.m_dStdx0y0 = dSigma / (2.0 * Math.Sqrt(sum_d));
                // x01 and x02 become the RMS of a and of b. m_dDx0y0 is a quarter of the larger of
                // sigma/RMS(a) and sigma/RMS(b).
                x01 = Math.Sqrt(sum_a2);
                x02 = Math.Sqrt(sum_b2);
                pCompOut.m_dDx0y0 = 0.25 * Math.Max(dSigma / x01, dSigma / x02);

                // Classification
                if (nCount > nMinPoints && nFlagClassify == 0) {
                    if (pCompOut.m_dStdx0y0 > 1.27e-5 && nError == 0) {
                        // Eliminate the worst case and recalculate stdev
                        pVec_res[indx_out] = pVec_res[nCount - 1];
                        MeanStdArray(pVec_res,nCount-1, out dMean, out dSigma, out diag);

                        nError += 22;
                        // nCount is reused as the position counter while walking to the pair at
                        // indx_out, using the same filter as the fill loop.
                        nCount = 0;
                        for (i = 0; i < nCountx0y0; i++)
                        {
                            if (pVec_x0y0[2 * i].Confidence > 50.0e0 && pVec_x0y0[2 * i + 1].Confidence > 50.0e0) {
                                if (nCount == indx_out) {
                                    pVec_x0y0[2 * i].Confidence = 50.0e0; pVec_x0y0[2 * i + 1].Confidence = 50.0e0;
                                    break;
                                } else {
                                    nCount++;
                                }
                            }
                        }

                    }
                }

            } else { nError = 19; }

            return nError;
        }

        // ...............................................................
        private int Calculate_d2(CalDriveFileMeasurement[] pVecOut, CalDriveFileMeasurement[] pVec_d2,
                                 TMapper pMap, CompOut pCompOut, int nFlagClassify)
        {
            // Initialize
            int nCountcm = pVecOut.Length;
            // Calculate_d2 estimates dD2 with the same all-pairs scheme as Calculate_cm. Its
            // sensitivity vectors are built only from angle terms e21 = cos(PIo4 - El/2) and f21 =
            // sin(PIo4 - El/2). The result is kept unscaled. Returns 21 with fewer than NEQMIN
            // pairs and 27 when the term moved more than 5.08e-7, and adds 24 when the spread test
            // fails.
            int nCountiB = pVec_d2.Length / 2;
            int i, nError = 0;
            int nCountEqud2 = 0;
            int nnc;
            int nIndx;
            double e21, f21;
            double x1, y1, z1, x2, y2, z2, a21, b21, y21, F;
            double x01, d_x0, d_y0;
            double[] zR1_2 = new double[nCountcm];
            double[] zy = new double[nCountcm];
            double[] zR1_2_ = new double[nCountiB];
            double[] zy_ = new double[nCountiB];
            double[] zej = new double[nCountiB];

            // Compute d_2
            F = pMap.dD2; pMap.dD2 = 0.0e0;
            nCountEqud2 = 0;
            for (i = 0; i < nCountcm; i += 2) {
                if (pVecOut[i].Confidence > 50.0e0 && pVecOut[i + 1].Confidence > 50.0e0)
                {
                    // Ball i
                    CalDriveFileMeasurement @out = new CalDriveFileMeasurement(pVecOut[i]);
                    @out.Calibrate(pMap);
                    // Ball j
                    CalDriveFileMeasurement @out_ = new CalDriveFileMeasurement(pVecOut[i + 1]);
                    @out_.Calibrate(pMap);
                    // Trigonometric Values
                    d_y0 = Math.Sin(@out.El); e21 = Math.Cos(PIo4 - @out.El/2.0e0); f21 = Math.Sin(PIo4 - @out.El/2.0e0);
                    d_x0 = Math.Sin(@out.Az); x01 = Math.Cos(@out.Az);
                    x1 = 2.0e0 * e21 * (1.0e0 - f21) * x01;
                    z1 = -2.0e0 * e21 * (1.0e0 - f21) * d_x0;
                    y1 = -d_y0 - 2.0e0 * f21;
                    d_x0 = Math.Sin(@out_.Az); x01 = Math.Cos(@out_.Az);
                    d_y0 = Math.Sin(@out_.El); e21 = Math.Cos(PIo4 - @out_.El/2.0e0); f21 = Math.Sin(PIo4 - @out_.El/2.0e0);
                    x2 = 2.0e0 * e21 * (1.0e0 - f21) * x01;
                    z2 = -2.0e0 * e21 * (1.0e0 - f21) * d_x0;
                    y2 = -d_y0 - 2.0e0 * f21;
                    a21 = @out.X - @out_.X;
                    b21 = @out.Y - @out_.Y;
                    y21 = @out.Z - @out_.Z;
                    // 1) Normal Equations
                    zR1_2[nCountEqud2] = a21 * a21 + b21 * b21 + y21 * y21;
                    // The X difference pairs with z, Y with y and Z with x, giving the first-order
                    // change of squared distance per unit of dD2.
                    zy[nCountEqud2] = 2 * a21 * (z1 - z2) +
                              2 * b21 * (y1 - y2) +
                              2 * y21 * (x1 - x2);
                    nCountEqud2++;
                }
            }

            nnc = 0;
            for (i = 0; i < nCountiB; i++)
            {
                if (pVec_d2[2*i].Confidence > 50.0e0 && pVec_d2[2*i + 1].Confidence > 50.0e0)
                {
                    // Ball i
                    CalDriveFileMeasurement @out = new CalDriveFileMeasurement(pVec_d2[2*i]);
                    @out.Calibrate(pMap);
                    // Ball j
                    CalDriveFileMeasurement @out_ = new CalDriveFileMeasurement(pVec_d2[2*i + 1]);
                    @out_.Calibrate(pMap);
                    // Trigonometric Values
                    d_y0 = Math.Sin(@out.El); e21 = Math.Cos(PIo4 - @out.El/2.0e0); f21 = Math.Sin(PIo4 - @out.El/2.0e0);
                    d_x0 = Math.Sin(@out.Az); x01 = Math.Cos(@out.Az);
                    x1 = 2.0e0 * e21 * (1.0e0 - f21) * x01;
                    z1 = -2.0e0 * e21 * (1.0e0 - f21) * d_x0;
                    y1 = -d_y0 - 2.0e0 * f21;
                    d_x0 = Math.Sin(@out_.Az); x01 = Math.Cos(@out_.Az);
                    d_y0 = Math.Sin(@out_.El); e21 = Math.Cos(PIo4 - @out_.El/2.0e0); f21 = Math.Sin(PIo4 - @out_.El/2.0e0);
                    x2 = 2.0e0 * e21 * (1 - f21) * x01;
                    z2 = -2.0e0 * e21 * (1 - f21) * d_x0;
                    y2 = -d_y0 - 2.0e0 * f21;
                    a21 = @out.X - @out_.X;
                    b21 = @out.Y - @out_.Y;
                    y21 = @out.Z - @out_.Z;
                    // 1) Normal Equation
                    zR1_2_[nnc] = a21 * a21 + b21 * b21 + y21 * y21;
                    zy_[nnc] = 2 * a21 * (z1 - z2) +
                               2 * b21 * (y1 - y2) +
                               2 * y21 * (x1 - x2);
                    nnc++;
                }
            }
            if (nnc >= NEQMIN) {

                // Solution of the System
                int nndc = nnc * nCountEqud2;
                double[] zd = new double[nndc];
                int nndc_ = 0;
                for (i = 0; i < nCountEqud2; i++)
                {
                    for (int j = 0; j < nnc; j++)
                    {
                        zd[nndc_] = (zR1_2_[j] - zR1_2[i]) / (zy[i] - zy_[j]);
                        nndc_++;
                    }
                }

                // Average and StDev
                double dMean, dSigma;
                MeanStdArray(zd, nndc, out dMean, out dSigma, out nIndx);

                // Mapping Parameters
                pMap.dD2 = dMean;
                pCompOut.m_dDd2 = dSigma;

                // Statistical Error
                f21 = Math.Abs(pMap.dD2 - F);
                if (f21 > 5.08e-7) { nError = 27; }

                // Residual
                // --------	
                for (i = 0; i < nnc; i++)
                {
                    zej[i] = zR1_2_[i] + zy_[i] * pMap.dD2;
                }
                // nCountEqud2 no longer counts reference pairs; it now holds MeanStdArray's index
                // output, which is used as the position of the pair to drop.
                MeanStdArray(zej, nnc, out dMean, out dSigma, out nCountEqud2);
                // The squared-distance spread is converted to a distance spread by dividing by
                // 2*sqrt(mean).
                pCompOut.m_dStd2 = dSigma / (2.0 * Math.Sqrt(dMean));

                // Classification
                if (nnc > NEQMIN && nFlagClassify == 0) {
                    if (pCompOut.m_dStd2 > 1.27e-5 && nError == 0) {
                        nError += 24;
                        nndc = 0;
                        for (i = 0; i < nCountiB; i++)
                        {
                            if (pVec_d2[2*i].Confidence > 50.0e0 && pVec_d2[2*i+1].Confidence > 50.0e0) {
                                if (nndc == nCountEqud2) {
                                    pVec_d2[2 * i].Confidence = 50.0e0; pVec_d2[2 * i + 1].Confidence = 50.0e0;
                                    break;
                                } else {
                                    nndc++;
                                }
                            }
                        }
                    }
                }

            } else { nError = 21; }
          
            return nError;
        }

        /// <summary>
        /// Replaces the caller's array with a new one of length nNewSize that holds its first
        /// nNewSize entries. nNewSize must not exceed arr.Length, or the copy loop throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void ResizeArray(ref CalDriveFileMeasurement[] arr, int nNewSize)
        {
            CalDriveFileMeasurement[] tempArray = new CalDriveFileMeasurement[nNewSize];
            for (int i = 0; i < nNewSize; i++)
                tempArray[i] = arr[i];

            // Because arr is passed by ref, this assignment changes the caller's variable.
            arr = tempArray;
        }

        // ...............................................................
        private int CalculateQCFSBSa(CalDriveFileMeasurement[] pVec_f, CalDriveFileMeasurement[] pVec_b,
                                     TMapper pMap, CompOut pCompOut, int nFlagClassify)
        {
            // Initialize
            int nCount = pVec_f.Length;
            // CalculateQCFSBSa matches forward and backward measurements by index and works in
            // three stages. First it fits the range term dD1. Then it fits four azimuth and four
            // elevation terms by least squares. Last it measures the spread of forward/backward
            // differences. Returns 3 with fewer than 10 accepted pairs and 1 when classification
            // drops a pair. With nFlagClassify nonzero it returns 2 when the terms changed too
            // much, and 0 otherwise.
            int i, j, k, nError = 0;
            int nCountFB = 0, jj = 0;
            double dA3, dAC, dAS, sum_diff_r = 0.0;
            double dBarr;
            double[,] pA = new double[4, 4];
            double[] pf = new double[4];
            double[] pb = new double[4];
            double[,] pA_old = new double[4, 4];
            double[] pf_old = new double[4];
            double[] pb_old = new double[4];
            // Only dTegi[0] is used, as a scratch value.
            double[] dTegi = new double[nCount];
            double[] zAzi = new double[nCount];
            double[] zBzi = new double[nCount];
            double[] zSzi = new double[nCount];
            double[] zCzi = new double[nCount];
            double[] yi = new double[nCount];
            double[] zSAi = new double[nCount];
            double[] ei = new double[nCount];
            double[] pA2 = new double[nCount];
            double[] pA3 = new double[nCount];
            CalDriveFileMeasurement Fwd;
            CalDriveFileMeasurement Bwd;

            // Store old mapper
            double[] zOldM = { pMap.dD1, pMap.dA1, pMap.dA3, pMap.dA2,
				       pMap.dEl_ElS, pMap.dEl_2AzS, pMap.dEl_2AzC, pMap.dAz_AzS, pMap.dAz_AzC };

            // Solve equation in order to obtain a_d1
            pMap.dD1 = 0.0;
            for (i = 0; i < nCount; i++)
            {
                if (pVec_f[i].Confidence > 50.0e0 && pVec_b[i].Confidence > 50.0e0)
                {
                    nCountFB++;
                    Fwd = new CalDriveFileMeasurement(pVec_f[i]);
                    Fwd.Calibrate(pMap);
                    Bwd = new CalDriveFileMeasurement(pVec_b[i]);
                    Bwd.Calibrate(pMap);
                    // Each pair adds minus half its range difference divided by the cosine of the
                    // forward El. For example, Rf - Rb = 0.002 at El 0 adds -0.001.
                    sum_diff_r += -0.5e0 * (Fwd.Range - Bwd.Range) / Math.Cos(Fwd.El);
                }
            }
            if (nCountFB >= 10) {
                // dD1 becomes the mean over the accepted pairs.
                pMap.dD1 = sum_diff_r / nCountFB;

                // Reset the angular systematics
                pMap.dA1 = 0.0; pMap.dA3 = 0.0; pMap.dAz_AzS = 0.0; pMap.dAz_AzC = 0.0;
                pMap.dA2 = 0.0; pMap.dEl_ElS = 0.0; pMap.dEl_2AzS = 0.0; pMap.dEl_2AzC = 0.0;

                // Store all useful things here
                nCountFB = 0;
                for (i = 0; i < nCount; i++)
                {
                    if (pVec_f[i].Confidence > 50.0e0 && pVec_b[i].Confidence > 50.0e0)
                    {
                        Fwd = new CalDriveFileMeasurement(pVec_f[i]);
                        Fwd.Calibrate(pMap);
                        Bwd = new CalDriveFileMeasurement(pVec_b[i]);
                        Bwd.Calibrate(pMap);
                        // dAS = PIo4 - El/2 is stored through its sine and cosine; yi is their
                        // ratio, the tangent.
                        dAS = PIo4 - Fwd.El / 2.0e0;
                        zAzi[nCountFB] = Fwd.Az - Bwd.Az;
                        zBzi[nCountFB] = Math.Sin(Fwd.Az);
                        zCzi[nCountFB] = Math.Cos(Fwd.Az);
                        zSzi[nCountFB] = Math.Sin(2 * Fwd.Az);
                        pA2[nCountFB] = Math.Cos(2 * Fwd.Az);
                        ei[nCountFB] = Fwd.El - Bwd.El;
                        zSAi[nCountFB] = Math.Sin(dAS);
                        pA3[nCountFB] = Math.Cos(dAS);
                        yi[nCountFB] = zSAi[nCountFB] / pA3[nCountFB];
                        nCountFB++;
                    }
                }
                // Only pf, pf_old, pA and pA_old are zeroed; pb is filled afresh for each point
                // below.
                for (j = 0; j < 4; j++)
                {
                    pf[j] = 0.0; pf_old[j] = 0.0;
                    for (k = 0; k < 4; k++)
                    {
                        pA[j, k] = 0.0; pA_old[j, k] = 0.0;
                    }
                }

                // Computation for mean values
                for (i = 0; i < nCountFB; i++)
                {
                    // The azimuth regressor row is yi, -1/cos(dAS), sin Az and cos Az, fitted to
                    // the azimuth difference zAzi.
                    pb[0] = yi[i]; pb[1] = -1.0 / pA3[i]; pb[2] = zBzi[i]; pb[3] = zCzi[i];
                    for (k = 0; k < 4; k++)
                    {
                        pf[k] += pb[k] * zAzi[i];
                        // Only the upper triangle j <= k is accumulated; it is mirrored into the
                        // lower triangle once averaging is done.
                        for (j = 0; j <= k; j++)
                        {
                            pA[j, k] += pb[j] * pb[k];
                        }
                    }
                    // The elevation system uses the basis 1, sin 2Az, cos 2Az and sin dAS against
                    // the elevation difference. Its upper-triangle entries are written out
                    // directly.
                    pA_old[0, 1] += zSzi[i];
                    pA_old[0, 2] += pA2[i];
                    pA_old[0, 3] += zSAi[i];
                    pf_old[0] += ei[i];
                    pA_old[1, 1] += (zSzi[i] * zSzi[i]);
                    pA_old[1, 2] += zSzi[i] * pA2[i];
                    pA_old[1, 3] += zSzi[i] * zSAi[i];
                    pf_old[1] += zSzi[i] * ei[i];
                    pA_old[2, 2] += pA2[i] * pA2[i];
                    pA_old[2, 3] += pA2[i] * zSAi[i];
                    pf_old[2] += pA2[i] * ei[i];
                    pA_old[3, 3] += zSAi[i] * zSAi[i];
                    pf_old[3] += zSAi[i] * ei[i];
                }

                for (i = 0; i < 4; i++)
                {
                    // The right-hand sides are divided by 2n but the matrices by n, so the solved
                    // coefficients are half a plain fit to the differences. For example, a
                    // constant azimuth difference of 0.002 yields 0.001.
                    pf[i] = pf[i] / (2 * nCountFB);
                    pf_old[i] = pf_old[i] / (2 * nCountFB);
                    for (j = i; j < 4; j++)
                    {
                        pA[i, j] /= nCountFB;
                        pA_old[i, j] /= nCountFB;
                    }
                }
                // The constant basis squared averages to 1, so the entry is set here after the
                // division loop.
                pA_old[0, 0] = 1.0;
                for (i = 0; i < 4; i++)
                {
                    for (j = 0; j < i; j++)
                    {
                        pA[i, j] = pA[j, i];
                        pA_old[i, j] = pA_old[j, i];
                    }
                }

                // Compute systematics
                SysLinEq(pA, pf, pb);
                SysLinEq(pA_old, pf_old, pb_old);

                // Store systematics
                pMap.dA1 = R2D * pb[0]; pMap.dA3 = R2D * pb[1]; pMap.dAz_AzS = R2D * pb[2]; pMap.dAz_AzC = R2D * pb[3];
                // dA2 takes an extra factor of 0.5 on top of R2D.
                pMap.dA2 = 0.5 * R2D * pb_old[0]; pMap.dEl_2AzS = R2D * pb_old[1]; pMap.dEl_2AzC = R2D * pb_old[2]; pMap.dEl_ElS = R2D * pb_old[3];

                // Compute r_fbi, and the errors: always
                double dErr, dMaxErr;
                // dErr starts at -1e2, so the first accepted pair becomes jj. dMaxErr, dAC and dA3
                // are reused to sum the squared range, azimuth and elevation differences.
                dErr = -1e2; dMaxErr = 0.0; dAC = 0.0; dAS = 0.0; dA3 = 0.0; jj = 0;
                nCountFB = 0;
                for (i = 0; i < nCount; i++)
                {
                    if (pVec_f[i].Confidence > 50.0e0 && pVec_b[i].Confidence > 50.0e0)
                    {
                        nCountFB++;
                        Fwd = new CalDriveFileMeasurement(pVec_f[i]);
                        Fwd.Calibrate(pMap);
                        Bwd = new CalDriveFileMeasurement(pVec_b[i]);
                        Bwd.Calibrate(pMap);
                        dBarr = Fwd.Range - Bwd.Range;
                        dMaxErr += dBarr * dBarr;
                        dTegi[0] = Fwd.Az - Bwd.Az;
                        dAC += dTegi[0] * dTegi[0];
                        dTegi[0] = Fwd.El - Bwd.El;
                        dA3 += dTegi[0] * dTegi[0];
                        // jj stores i, an index into the full arrays, not the accepted count, so
                        // it can be used directly to mark the pair.
                        dBarr = Fwd.Point.Distance(Bwd.Point);
                        if (dBarr > dErr) { dErr = dBarr; jj = i; }
                    }
                }
                // Each spread is a root mean square over nCountFB - 1.
                pCompOut.m_dStdR_fb = Math.Sqrt(dMaxErr / (nCountFB - 1));
                pCompOut.m_dStdAz_fb = R2D * Math.Sqrt(dAC / (nCountFB - 1));
                pCompOut.m_dStdEl_fb = R2D * Math.Sqrt(dA3 / (nCountFB - 1));

                // Classification
                // ==============
                if (nFlagClassify == 0) {
                    // Any one spread above its limit is enough to drop the pair with the largest
                    // point distance.
                    if (pCompOut.m_dStdR_fb > 1.27e-5 || pCompOut.m_dStdAz_fb > R2D * DANTH / 2.0 || pCompOut.m_dStdEl_fb > R2D * DANTH / 2.0) {
                        pVec_f[jj].Confidence = 50.0e0; pVec_b[jj].Confidence = 50.0e0;
                        // Recall routine					
                        nError = 1;
                    }
                }

                // Store in an array of errors
                zOldM[0] = Math.Abs(zOldM[0] - pMap.dD1); zOldM[1] = Math.Abs(zOldM[1] - pMap.dA1); zOldM[2] = Math.Abs(zOldM[2] - pMap.dA3);
                zOldM[3] = Math.Abs(zOldM[3] - pMap.dA2); zOldM[4] = Math.Abs(zOldM[4] - pMap.dEl_ElS); zOldM[5] = Math.Abs(zOldM[5] - pMap.dEl_2AzS);
                zOldM[6] = Math.Abs(zOldM[6] - pMap.dEl_2AzC); zOldM[7] = Math.Abs(zOldM[7] - pMap.dAz_AzS); zOldM[8] = Math.Abs(zOldM[8] - pMap.dAz_AzC);

                // Stoping criteria
                // ================	
                if (nFlagClassify != 0) {
                    // dErr takes the change in dD1, and dMaxErr the largest change among the eight
                    // angular terms at indices 1 to 8.
                    dErr = zOldM[0];
                    dMaxErr = -100.0e0;
                    for (i = 1; i < 9; i++) {
                        if (zOldM[i] > dMaxErr && i != 13)
                        {
                            dMaxErr = zOldM[i];
                        }
                    }
                    if (dErr > 5.08e-7 || dMaxErr > R2D * DANTH / 50.0)
                    {
                        nError = 2;
                    }
                }

            } else
            {
                // If less than 10 points => EXIT
                nError = 3;
            }

            return nError;
        }

        // ............................................................
        private int ClassifyIBPairs(CalDriveFileMeasurement[] pVecIn, int[] pnAzIB, int nCountBalls)
        {
            // Initialize
            double dAzMin = (D2R*25.0);
            double dAzMax = (D2R*115.0);

            // ClassifyIBPairs checks the azimuth separation of every pair among the first
            // nCountBalls entries. It writes 0 into pnAzIB for each pair strictly inside the
            // D2R*25 to D2R*115 window and 1 otherwise. nrtrn starts at 20 and is the return value
            // unless enough pairs fall in the window.
            int j, k, i = 0, nCountIB = 0, nrtrn = 20;
            double v;

            // Spatial Location of IB pairs
            for (j = 0; j < nCountBalls; j++)
            {
                for (k = j + 1; k < nCountBalls; k++)
                {
                    v = Math.Abs(pVecIn[j].Az - pVecIn[k].Az);
                    // Separations above D2R*180 are folded. For example, D2R*300 becomes D2R*60,
                    // which is inside the window.
                    if (v > D2R*180.0) { v = Math.Abs(v - D2R*360.0); }
                    if (v > dAzMin && v < dAzMax)
                    {
                        // i runs over the pairs in the order (0,1),(0,2)…, so pnAzIB needs
                        // nCountBalls*(nCountBalls-1)/2 slots.
                        pnAzIB[i] = 0; nCountIB++;
                    } else { pnAzIB[i] = 1; }
                    i++;
                }
            }
            // More than 24 pairs in the window give 0. For example, 8 balls form 28 pairs, of
            // which at least 25 must fall in the window.
            if (nCountIB > 24) { nrtrn = 0; }
            return nrtrn;
        }
    }
}
