/*
 * Fits calibration terms of a TMapper from forward and backward measurements of the same
 * reflectors, paired by array index. Each method edits pMap in place and follows the same steps.
 * It keeps the old values and zeroes the terms it is about to estimate. It then calibrates new
 * measurement objects built from each qualifying pair with that partly zeroed map, fits the
 * forward/backward gaps by least squares through SysLinEq, and writes the scaled solution back. A
 * last pass with the updated map fills standard deviations in CompOut, and it can set a pair's
 * Confidence to 50 so that later "> 50" filters skip it. The integer result is a status code.
 */
using System;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core {
    public partial class CalCalc {
        /// <summary>
        /// Fits dD1 and the elevation polynomial terms dA_plus, dB_plus and dD_plus from pairs
        /// whose Confidence is above 50 in both arrays; pVec_b is indexed up to pVec_f.Length.
        /// Returns 3 when fewer than 10 pairs qualify, 1 when a pair was demoted, 2 when the fitted
        /// terms moved too far, otherwise 0. On the normal return dA2 and dEl_ElS are put back to
        /// their input values.
        /// </summary>
        private int CalculateFBBFSBS(CalDriveFileMeasurement[] pVec_f, CalDriveFileMeasurement[] pVec_b, TMapper pMap,
                                     CompOut pCompOut, int nFlagClassify)
        {
            int nCountReflectors = pVec_f.Length;
            int lIndexReflector;

            int n00 = 0;

            CalDriveFileMeasurement pMeas_f, pMeas_b;
            double dD1 = 0;
            // Snapshot of input terms; only entries 1 to 3 are compared later to measure how far
            // the fit moved dA_plus, dB_plus and dD_plus.
            double[] dValues = new double[5] {
                                                 pMap.dD1,
                                                 pMap.dA_plus,
                                                 pMap.dB_plus,
                                                 pMap.dD_plus,
                                                 pMap.dA2
                                             };

            // dD1 is zeroed before the first pass so Calibrate applies no range offset and the raw
            // forward/backward range gap is seen. If the method then returns 3, pMap.dD1 stays 0
            // and nothing else in pMap is changed.
            pMap.dD1 = 0;
            for (lIndexReflector = 0; lIndexReflector < nCountReflectors; lIndexReflector++) {
                                // Initial point 
                if (pVec_f[lIndexReflector].Confidence > 50 && pVec_b[lIndexReflector].Confidence > 50) {
                    n00++;
                    // Calibrate runs on a new object built from the array entry, not on the entry
                    // itself; the only thing written back to the arrays is Confidence, further
                    // down.
                    pMeas_f = new CalDriveFileMeasurement(pVec_f[lIndexReflector]);
                    pMeas_f.Calibrate(pMap);

                    pMeas_b = new CalDriveFileMeasurement(pVec_b[lIndexReflector]);
                    pMeas_b.Calibrate(pMap);

                    // Each pair adds half the backward-minus-forward range gap divided by the
                    // cosine of the forward elevation. Example: forward range 100.002, backward
                    // 100.000, elevation 0 gives -0.5 * 0.002 / 1 = -0.001.
                    dD1 += -0.5 * (pMeas_f.Range - pMeas_b.Range) / Math.Cos(pMeas_f.El);
                }
            }

            // At least 10 qualifying pairs are needed; this also keeps n00 - 1 above zero in the
            // deviations computed later.
            if (n00 < 10) {
                return 3;
            }

            // The mean per-pair offset becomes dD1, for example a sum of -0.012 over 12 pairs
            // gives -0.001.
            pMap.dD1 = dD1 / n00;
            // The terms to be fitted, and dA2 and dEl_ElS as well, are zeroed so the next pass
            // measures the elevation gap without them; the two extra ones are held in locals and
            // restored at the end.
            pMap.dA_plus = 0;
            pMap.dB_plus = 0;
            pMap.dD_plus = 0;
            double dA2 = pMap.dA2;
            pMap.dA2 = 0;
            double dEl_ElS = pMap.dEl_ElS;
            pMap.dEl_ElS = 0;
            // FBBF:
            int nFlagControl = 0;
            double sumx = 0, sumy = 0, sumz = 0, sumxy = 0, sumxz = 0, sumzz = 0;
            double sdiff = 0, sxdiff = 0, sydiff = 0, szdiff = 0;

            double xi, yi, zi, diff_el;
            double[,] sle = new double[4, 4];
            double[] dsca = new double[4];
            double[] dsca_res = new double[4];

            // Second pass, with the new dD1 applied: gathers power sums of the forward elevation x
            // and sums of the elevation gap times 1, x, x^2 and x^3.
            for (lIndexReflector = 0; lIndexReflector < nCountReflectors; lIndexReflector++) {
                if (pVec_f[lIndexReflector].Confidence > 50 && pVec_b[lIndexReflector].Confidence > 50) {
                    pMeas_f = new CalDriveFileMeasurement(pVec_f[lIndexReflector]);
                    pMeas_f.Calibrate(pMap);
                    pMeas_b = new CalDriveFileMeasurement(pVec_b[lIndexReflector]);
                    pMeas_b.Calibrate(pMap);

                    xi = pMeas_f.El;
                    yi = xi * xi;
                    zi = xi * yi;
                    diff_el = pMeas_f.El - pMeas_b.El;
                    sumx += xi;
                    sumy += yi;
                    sumz += zi;
                    // Since yi is x^2 and zi is x^3, sumxy holds x^4, sumxz holds x^5 and sumzz
                    // holds x^6.
                    sumxy += xi * zi;
                    sumxz += yi * zi;
                    sumzz += zi * zi;
                    sdiff += diff_el;
                    sxdiff += xi * diff_el;
                    sydiff += yi * diff_el;
                    szdiff += zi * diff_el;
                }
            }
            // Normal equations for the cubic least-squares fit gap = c0 + c1 x + c2 x^2 + c3 x^3,
            // every sum divided by n00. Entry [i,j] is the mean of x^(i+j), so each row reuses
            // entries of the row above shifted one place left.
            sle[0, 0] = 1; sle[0, 1] = sumx / n00; sle[0, 2] = sumy / n00; sle[0, 3] = sumz / n00; dsca[0] = sdiff / n00;
            sle[1, 0] = sle[0, 1]; sle[1, 1] = sle[0, 2]; sle[1, 2] = sle[0, 3]; sle[1, 3] = sumxy / n00; dsca[1] = sxdiff / n00;
            sle[2, 0] = sle[0, 2]; sle[2, 1] = sle[1, 2]; sle[2, 2] = sle[1, 3]; sle[2, 3] = sumxz / n00; dsca[2] = sydiff / n00;
            sle[3, 0] = sle[0, 3]; sle[3, 1] = sle[1, 3]; sle[3, 2] = sle[2, 3]; sle[3, 3] = sumzz / n00; dsca[3] = szdiff / n00;

            // dsca_res receives c0, c1, c2, c3.
            SysLinEq(sle, dsca, dsca_res);
            // c0 is scaled by R2D and quartered into dA2; c1, c2 and c3 are halved into dB_plus,
            // dA_plus and dD_plus in that order. This dA2 only affects the statistics pass, since
            // the saved dA2 is restored before returning.
            pMap.dA2 = R2D * dsca_res[0] / 4.0;
            pMap.dB_plus = dsca_res[1] / 2.0;
            pMap.dA_plus = dsca_res[2] / 2.0;
            pMap.dD_plus = dsca_res[3] / 2.0;

            // ------------------------------------------------------------
            // Calculating statistic measurement data
            double maxEl = -100.0;
            // Third pass, with all fitted terms applied: sums of squared forward-minus-backward
            // range, azimuth and elevation gaps, and the pair with the largest absolute elevation
            // gap. maxEl starts at -100, so the first qualifying pair is always taken first.
            double statSumDistance = 0.0, statSumDeltaAz = 0.0, statSumDeltaEl = 0.0;
            double deltaR, deltaAz, deltaEl;
            int worstPointIndex = 0;
            // Recounted for this pass; no Confidence changes between passes, so it equals the
            // earlier count of at least 10.
            n00 = 0;
            for (lIndexReflector = 0; lIndexReflector < nCountReflectors; lIndexReflector++) {
                if (pVec_f[lIndexReflector].Confidence > 50 && pVec_b[lIndexReflector].Confidence > 50) {
                    n00++;

                    pMeas_f = new CalDriveFileMeasurement(pVec_f[lIndexReflector]);
                    pMeas_f.Calibrate(pMap);

                    pMeas_b = new CalDriveFileMeasurement(pVec_b[lIndexReflector]);
                    pMeas_b.Calibrate(pMap);

                    deltaR = pMeas_f.Range - pMeas_b.Range;
                    statSumDistance += deltaR * deltaR;

                    deltaAz = pMeas_f.Az - pMeas_b.Az;
                    statSumDeltaAz += deltaAz * deltaAz;

                    deltaEl = pMeas_f.El - pMeas_b.El;
                    statSumDeltaEl += deltaEl * deltaEl;

                    double distance = pMeas_f.Point.Distance(pMeas_b.Point);
                    if (Math.Abs(deltaEl) > maxEl) {
                        maxEl = Math.Abs(deltaEl);
                        worstPointIndex = lIndexReflector;
                    }
                }
            }

            // Sample standard deviations with n00 - 1. For example, 10 pairs whose squared range
            // gaps sum to 0.0009 give sqrt(0.0001) = 0.01. Azimuth and elevation values are scaled
            // by R2D.
            pCompOut.m_dStdRFBB_fb = Math.Sqrt(statSumDistance / (n00 - 1));
            pCompOut.m_dStdAzFBB_fb = R2D * Math.Sqrt(statSumDeltaAz / (n00 - 1));
            pCompOut.m_dStdElFBB_fb = R2D * Math.Sqrt(statSumDeltaEl / (n00 - 1));
            // Only when nFlagClassify is 0. Both sides carry R2D, so the elevation
            // root-mean-square is in effect compared with DANTH / 2. When it is larger, the pair
            // with the largest elevation gap gets Confidence 50 in both arrays, failing every
            // later "> 50" test, and the result becomes 1.
            if (nFlagClassify == 0 && pCompOut.m_dStdElFBB_fb > R2D * DANTH / 2.0) {
                pVec_f[worstPointIndex].Confidence = 50;
                pVec_b[worstPointIndex].Confidence = 50;
                nFlagControl = 1;
            }

            // Absolute change of each fitted term from its input value.
            dValues[1] = Math.Abs(dValues[1] - pMap.dA_plus);
            dValues[2] = Math.Abs(dValues[2] - pMap.dB_plus);
            dValues[3] = Math.Abs(dValues[3] - pMap.dD_plus);

            // Euclidean size of the change; for example, changes of 1e-7, 0 and 1e-7 give about
            // 1.414e-7, which is above the 1.308e-07 limit.
            double bErr = Math.Sqrt(dValues[1] * dValues[1] + dValues[2] * dValues[2] + dValues[3] * dValues[3]);

            // Only for nonzero nFlagClassify; the two mode tests exclude each other, so at most
            // one of results 1 and 2 is set.
            if (nFlagClassify != 0 && bErr > 1.308e-07) {
                nFlagControl = 2;
            }

            // Restores the two terms saved before the fit, so pMap leaves with its input dA2 and
            // dEl_ElS.
            pMap.dA2 = dA2;
            pMap.dEl_ElS = dEl_ElS;
            return nFlagControl;
        }


        /// <summary>
        /// Calculate transition ket and angels dynamic
        /// </summary>
        private int CalculateFFCFSBS9(CalDriveFileMeasurement[] pVec_f, CalDriveFileMeasurement[] pVec_b, TMapper pMap,
                                      CompOut pCompOut, int nFlagClassify)
        {
            // Two chained fits. The three range terms come first; then 28 azimuth terms and 10
            // elevation terms are fitted with the new range terms applied. pMap ends up holding
            // all 41 new terms unless 28 or fewer pairs qualify.
            int i, j, k;
            int nCountReflectors = pVec_f.Length;
            int nFlagControl = 0;
            int nCountValid = 0;
            // LOOPS10 is the size of the azimuth system and also the pair count that must be
            // exceeded; LOOPS5 is the size of the elevation system.
            int LOOPS10 = 28;
            int LOOPS5 = 10;
            double dW;

            // Coeficientes Distancy correction (R):
            double[,] SLE_A = new double[3, 3];

            // B and R are the right side and the solution of the 3-term range system SLE_A.
            double[] B = new double[3];
            double[] R = new double[3];

            // Dinamic angle:
            double[] ARRAY_A = new double[nCountReflectors];
            // One slot per reflector, filled densely from 0 by nCountValid; only the first
            // nCountValid entries hold data in a pass.
            double[] ARRAY_B = new double[nCountReflectors];
            double[] ARRAY_C = new double[nCountReflectors];
            double[] ARRAY_D = new double[nCountReflectors];
            double[] ARRAY_E = new double[nCountReflectors];
            double[] ARRAY_F = new double[nCountReflectors];
            double[] ARRAY_G = new double[nCountReflectors];

            double[] ARRAY_H = new double[nCountReflectors];
            double[] ARRAY_I = new double[nCountReflectors];
            double[] ARRAY_J = new double[nCountReflectors];
            double[] ARRAY_K = new double[nCountReflectors];
            double[] ARRAY_L = new double[nCountReflectors];
            double[] ARRAY_M = new double[nCountReflectors];
            double[] ARRAY_N = new double[nCountReflectors];

            double[] ARRAY_O = new double[nCountReflectors];
            double[] ARRAY_P = new double[nCountReflectors];
            double[] ARRAY_Q = new double[nCountReflectors];
            double[] ARRAY_R = new double[nCountReflectors];
            double[] ARRAY_S = new double[nCountReflectors];
            double[] ARRAY_T = new double[nCountReflectors];
            double[] ARRAY_U = new double[nCountReflectors];

            double[] ARRAY_V = new double[nCountReflectors];
            double[] ARRAY_W = new double[nCountReflectors];
            double[] ARRAY_X = new double[nCountReflectors];
            double[] ARRAY_Y = new double[nCountReflectors];
            double[] ARRAY_Z = new double[nCountReflectors];
            double[] ARRAY_AA = new double[nCountReflectors];

            // - SLE COEFICIENTS
            double[] BETA1 = new double[LOOPS10];
            // SOLVE1 is first the per-pair row of 28 basis values, then receives the solution of
            // SLE1; all rows are consumed before the solve.
            double[] SOLVE1 = new double[LOOPS10];
            double[,] SLE1 = new double[LOOPS10, LOOPS10];

            double[] BETA2 = new double[LOOPS5];
            double[] SOLVE2 = new double[LOOPS5];
            double[,] SLE2 = new double[LOOPS5, LOOPS5];

            CalDriveFileMeasurement pMeasF = null, pMeasB = null;

            // User data:
            double[] dValues = new double[41] {
                                                  pMap.dD1,

                                                  pMap.dD2_a1,
                                                  pMap.dD2_b1,

                                                  pMap.dA1,
                                                  pMap.dA1_a2,
                                                  pMap.dA1_b2,
                                                  pMap.dA1_a4,
                                                  pMap.dA1_b4,

                                                  pMap.dA3,
                                                  pMap.dA3_a2,
                                                  pMap.dA3_b2,

                                                  pMap.dA3_a4,
                                                  pMap.dA3_b4,

                                                  pMap.dA2,

                                                  // Transition terms elevation 
                                                  pMap.dEl_ElS,

                                                  // Transition azimut first 
                                                  pMap.dEl_2AzS,

                                                  pMap.dEl_2AzC,
                                                  pMap.dEl_4AzS,

                                                  pMap.dEl_4AzC,
                                                  pMap.dAz_AzS,

                                                  pMap.dAz_AzC,
                                                  pMap.dAz_3AzS,
                                                  pMap.dAz_3AzC,

                                                  // Transition orde ket.
                                                  pMap.dA1_a6,
                                                  pMap.dA1_b6,
                                                  pMap.dA3_a6,
                                                  pMap.dA3_b6,

                                                  pMap.dEl_6AzS,
                                                  pMap.dEl_6AzC,
                                                  pMap.dAz_5AzS,
                                                  pMap.dAz_5AzC,

                                                  // ORDER 8
                                                  pMap.dA1_a8,
                                                  pMap.dA1_b8,
                                                  pMap.dA3_a8,
                                                  pMap.dA3_b8,

                                                  pMap.dAz_7AzS,
                                                  pMap.dAz_7AzC,
                                                  pMap.dAz_9AzS,
                                                  pMap.dAz_9AzC,

                                                  pMap.dEl_8AzS,
                                                  pMap.dEl_8AzC
                                              };

            // Only the three range terms are zeroed for the first pass, so Calibrate still applies
            // the input angle terms while the range gap is gathered.
            pMap.dD1 = 0;
            pMap.dD2_a1 = 0;
            pMap.dD2_b1 = 0;
            // --------------------------------------------------------------
            // calcuation of tranformation for distance and error AZIMUT:
            for (i = 0; i < nCountReflectors; i++) {
                // Inital point 
                if (pVec_f[i].Confidence > 50 && pVec_b[i].Confidence > 50) {
                    pMeasF = new CalDriveFileMeasurement(pVec_f[i]);
                    pMeasF.Calibrate(pMap);

                    pMeasB = new CalDriveFileMeasurement(pVec_b[i]);
                    pMeasB.Calibrate(pMap);

                    // dW is PIo4 minus half the forward elevation; all bases in both passes are
                    // built from dW and the forward azimuth.
                    dW = PIo4 - pMeasF.El / 2.0;

                    // The target is backward minus forward range. B, C and D are its three basis
                    // values; C and D split 2(2 sin dW - 1) by the sine and cosine of the azimuth.
                    ARRAY_A[nCountValid] = pMeasB.Range - pMeasF.Range;
                    ARRAY_B[nCountValid] = 2.0 * Math.Sin(2 * dW);
                    ARRAY_C[nCountValid] = 2.0 * (2.0 * Math.Sin(dW) - 1.0) * Math.Sin(pMeasF.Az);
                    ARRAY_D[nCountValid] = 2.0 * (2.0 * Math.Sin(dW) - 1.0) * Math.Cos(pMeasF.Az);

                    nCountValid++;
                }
            }

            // Needs at least 29 pairs. Otherwise the result is 18, and pMap keeps its zeroed range
            // terms with its input angle terms.
            if (nCountValid > LOOPS10) {
                for (i = 0; i < 3; i++) {
                    // Xn * Yn
                    B[i] = 0;
                    for (j = 0; j < 3; j++)
                        SLE_A[i, j] = 0; // Sum(ab^2)
                }

                // Only the upper triangle is summed; it is then divided by the count and mirrored
                // below, giving the mean normal equations for Rb - Rf = r0 B + r1 C + r2 D.
                for (i = 0; i < nCountValid; i++) {
                    SLE_A[0, 0] += ARRAY_B[i] * ARRAY_B[i];
                    SLE_A[0, 1] += ARRAY_B[i] * ARRAY_C[i];
                    SLE_A[0, 2] += ARRAY_B[i] * ARRAY_D[i];

                    B[0] += ARRAY_B[i] * ARRAY_A[i];

                    SLE_A[1, 1] += ARRAY_C[i] * ARRAY_C[i];
                    SLE_A[1, 2] += ARRAY_C[i] * ARRAY_D[i];

                    B[1] += ARRAY_C[i] * ARRAY_A[i];

                    SLE_A[2, 2] += ARRAY_D[i] * ARRAY_D[i];

                    B[2] += ARRAY_D[i] * ARRAY_A[i];
                }

                for (i = 0; i < 3; i++) {
                    B[i] /= nCountValid;
                    for (j = i; j < 3; j++)
                        SLE_A[i, j] /= nCountValid;
                }

                for (i = 0; i < 3; i++)
                    for (j = 0; j < i; j++)
                        SLE_A[i, j] = SLE_A[j, i];

                SysLinEq(SLE_A, B, R);

                // r0, r1 and r2 become dD1, dD2_a1 and dD2_b1 without scaling.
                pMap.dD1 = R[0];
                pMap.dD2_a1 = R[1];
                pMap.dD2_b1 = R[2];
                // All 38 angle terms that the second fit estimates are zeroed, so the next pass
                // sees the angle gaps with only the new range terms applied.
                pMap.dA1 = 0;
                pMap.dA1_a2 = 0;
                pMap.dA1_b2 = 0;
                pMap.dA1_a4 = 0;
                pMap.dA1_b4 = 0;
                pMap.dA1_a6 = 0;
                pMap.dA1_b6 = 0;
                pMap.dA3 = 0;
                pMap.dA3_a2 = 0;
                pMap.dA3_b2 = 0;
                pMap.dA3_a4 = 0;
                pMap.dA3_b4 = 0;
                pMap.dA3_a6 = 0;
                pMap.dA3_b6 = 0;

                pMap.dAz_AzS = 0;
                pMap.dAz_AzC = 0;
                pMap.dAz_3AzS = 0;
                pMap.dAz_3AzC = 0;
                pMap.dAz_5AzS = 0;
                pMap.dAz_5AzC = 0;

                pMap.dA1_a8 = 0;
                pMap.dA1_b8 = 0;
                pMap.dA3_a8 = 0;
                pMap.dA3_b8 = 0;
                pMap.dAz_7AzS = 0;
                pMap.dAz_7AzC = 0;
                pMap.dAz_9AzS = 0;
                pMap.dAz_9AzC = 0;
                pMap.dA2 = 0;
                pMap.dEl_ElS = 0;
                pMap.dEl_2AzS = 0;
                pMap.dEl_2AzC = 0;
                pMap.dEl_4AzS = 0;
                pMap.dEl_4AzC = 0;
                pMap.dEl_6AzS = 0;
                pMap.dEl_6AzC = 0;
                pMap.dEl_8AzS = 0;
                pMap.dEl_8AzC = 0;

                // ------------------------------------------------------------
                // - Second Calcule the Transition error angles
                nCountValid = 0;
                // Second pass gathers these values: the forward-minus-backward azimuth gap E and
                // elevation gap X; sines and cosines of 1 to 9 times the forward azimuth (F/G
                // through V/W); and sin, cos and tan of dW (Z, AA, Y).
                for (i = 0; i < nCountReflectors; i++) {
                    // Initial point 
                    if (pVec_f[i].Confidence > 50 && pVec_b[i].Confidence > 50) {
                        pMeasF = new CalDriveFileMeasurement(pVec_f[i]);
                        pMeasF.Calibrate(pMap);

                        pMeasB = new CalDriveFileMeasurement(pVec_b[i]);
                        pMeasB.Calibrate(pMap);

                        // Corr: 18th Jul 2006
                        dW = PIo4 - pMeasF.El / 2.0;

                        ARRAY_E[nCountValid] = pMeasF.Az - pMeasB.Az;

                        ARRAY_F[nCountValid] = Math.Sin(pMeasF.Az);
                        ARRAY_G[nCountValid] = Math.Cos(pMeasF.Az);

                        ARRAY_H[nCountValid] = Math.Sin(2.0 * pMeasF.Az);
                        ARRAY_I[nCountValid] = Math.Cos(2.0 * pMeasF.Az);

                        ARRAY_J[nCountValid] = Math.Sin(3.0 * pMeasF.Az);
                        ARRAY_K[nCountValid] = Math.Cos(3.0 * pMeasF.Az);

                        ARRAY_L[nCountValid] = Math.Sin(4.0 * pMeasF.Az);
                        ARRAY_M[nCountValid] = Math.Cos(4.0 * pMeasF.Az);

                        ARRAY_N[nCountValid] = Math.Sin(5.0 * pMeasF.Az);
                        ARRAY_O[nCountValid] = Math.Cos(5.0 * pMeasF.Az);

                        ARRAY_P[nCountValid] = Math.Sin(6.0 * pMeasF.Az);
                        ARRAY_Q[nCountValid] = Math.Cos(6.0 * pMeasF.Az);

                        ARRAY_R[nCountValid] = Math.Sin(7.0 * pMeasF.Az);
                        ARRAY_S[nCountValid] = Math.Cos(7.0 * pMeasF.Az);

                        ARRAY_T[nCountValid] = Math.Sin(8.0 * pMeasF.Az);
                        ARRAY_U[nCountValid] = Math.Cos(8.0 * pMeasF.Az);

                        ARRAY_V[nCountValid] = Math.Sin(9.0 * pMeasF.Az);
                        ARRAY_W[nCountValid] = Math.Cos(9.0 * pMeasF.Az);

                        ARRAY_X[nCountValid] = pMeasF.El - pMeasB.El;

                        ARRAY_Z[nCountValid] = Math.Sin(dW);
                        ARRAY_AA[nCountValid] = Math.Cos(dW);

                        // Tan
                        ARRAY_Y[nCountValid] = ARRAY_Z[nCountValid] /
                                               ARRAY_AA[nCountValid];

                        nCountValid++;
                    }
                }

                // Matriz 28 da calcular los transition terms azimut y elevation
                for (i = 0; i < LOOPS10; i++) {
                    // Both systems and their right sides are cleared because only the upper
                    // triangles are accumulated with +=.
                    BETA1[i] = 0;
                    for (j = 0; j < LOOPS10; j++)
                        SLE1[i, j] = 0;
                }

                for (j = 0; j < LOOPS5; j++) {
                    BETA2[j] = 0;
                    for (k = 0; k < LOOPS5; k++)
                        SLE2[j, k] = 0;
                }

                // Per pair, the 28 azimuth basis values come in two groups. The first is tan dW
                // and -1/cos dW, each times 1 and times the sine and cosine of 2, 4, 6 and 8 times
                // the azimuth. The second is the plain sine and cosine of 1, 3, 5, 7 and 9 times
                // the azimuth. Their positions fix which pMap term each solution entry is written
                // to.
                for (i = 0; i < nCountValid; i++) {
                    // 18th Jul 2006
                    // NOTE: X, Y data's:
                    SOLVE1[0] = ARRAY_Y[i];
                    SOLVE1[1] = ARRAY_Y[i] * ARRAY_H[i];
                    SOLVE1[2] = ARRAY_Y[i] * ARRAY_I[i];
                    SOLVE1[3] = ARRAY_Y[i] * ARRAY_L[i];
                    SOLVE1[4] = ARRAY_Y[i] * ARRAY_M[i];

                    SOLVE1[5] = -1.0 / ARRAY_AA[i];
                    SOLVE1[6] = -1.0 / ARRAY_AA[i] * ARRAY_H[i];
                    SOLVE1[7] = -1.0 / ARRAY_AA[i] * ARRAY_I[i];
                    SOLVE1[8] = -1.0 / ARRAY_AA[i] * ARRAY_L[i];
                    SOLVE1[9] = -1.0 / ARRAY_AA[i] * ARRAY_M[i];

                    SOLVE1[10] = ARRAY_F[i];
                    SOLVE1[11] = ARRAY_G[i];

                    SOLVE1[12] = ARRAY_J[i];
                    SOLVE1[13] = ARRAY_K[i];
                    //
                    SOLVE1[14] = ARRAY_Y[i] * ARRAY_P[i];
                    SOLVE1[15] = ARRAY_Y[i] * ARRAY_Q[i];
                    SOLVE1[16] = -1.0 / ARRAY_AA[i] * ARRAY_P[i];
                    SOLVE1[17] = -1.0 / ARRAY_AA[i] * ARRAY_Q[i];
                    SOLVE1[18] = ARRAY_N[i];
                    SOLVE1[19] = ARRAY_O[i];

                    //
                    SOLVE1[20] = ARRAY_Y[i] * ARRAY_T[i];
                    SOLVE1[21] = ARRAY_Y[i] * ARRAY_U[i];
                    SOLVE1[22] = -1.0 / ARRAY_AA[i] * ARRAY_T[i];
                    SOLVE1[23] = -1.0 / ARRAY_AA[i] * ARRAY_U[i];
                    SOLVE1[24] = ARRAY_R[i];
                    SOLVE1[25] = ARRAY_S[i];
                    SOLVE1[26] = ARRAY_V[i];
                    SOLVE1[27] = ARRAY_W[i];

                    // Adds the basis times the azimuth gap into BETA1 and fills SLE1 only for k <=
                    // j.
                    for (j = 0; j < LOOPS10; j++) {
                        BETA1[j] += SOLVE1[j] * ARRAY_E[i];
                        for (k = 0; k <= j; k++)
                            SLE1[k, j] += SOLVE1[k] * SOLVE1[j];
                    }

                    // 02nd Jul 2006
                    SLE2[0, 1] += ARRAY_H[i];
                    // Elevation basis order: 1, sin and cos of 2 Az, sin dW, then sin and cos of
                    // 4, 6 and 8 Az. Row 0 sums each basis alone because basis 0 is 1; [0,0] is
                    // set after the loop.
                    SLE2[0, 2] += ARRAY_I[i];
                    SLE2[0, 3] += ARRAY_Z[i];
                    SLE2[0, 4] += ARRAY_L[i];
                    SLE2[0, 5] += ARRAY_M[i];
                    SLE2[0, 6] += ARRAY_P[i];
                    SLE2[0, 7] += ARRAY_Q[i];
                    SLE2[0, 8] += ARRAY_T[i];
                    SLE2[0, 9] += ARRAY_U[i];

                    // BETA2 accumulates each elevation basis times the elevation gap X.
                    BETA2[0] += ARRAY_X[i];

                    SLE2[1, 1] += ARRAY_H[i] * ARRAY_H[i];
                    SLE2[1, 2] += ARRAY_H[i] * ARRAY_I[i];
                    SLE2[1, 3] += ARRAY_H[i] * ARRAY_Z[i];
                    SLE2[1, 4] += ARRAY_H[i] * ARRAY_L[i];
                    SLE2[1, 5] += ARRAY_H[i] * ARRAY_M[i];
                    SLE2[1, 6] += ARRAY_H[i] * ARRAY_P[i];
                    SLE2[1, 7] += ARRAY_H[i] * ARRAY_Q[i];
                    SLE2[1, 8] += ARRAY_H[i] * ARRAY_T[i];
                    SLE2[1, 9] += ARRAY_H[i] * ARRAY_U[i];

                    BETA2[1] += ARRAY_H[i] * ARRAY_X[i];

                    SLE2[2, 2] += ARRAY_I[i] * ARRAY_I[i];
                    SLE2[2, 3] += ARRAY_I[i] * ARRAY_Z[i];
                    SLE2[2, 4] += ARRAY_I[i] * ARRAY_L[i];
                    SLE2[2, 5] += ARRAY_I[i] * ARRAY_M[i];
                    SLE2[2, 6] += ARRAY_I[i] * ARRAY_P[i];
                    SLE2[2, 7] += ARRAY_I[i] * ARRAY_Q[i];
                    SLE2[2, 8] += ARRAY_I[i] * ARRAY_T[i];
                    SLE2[2, 9] += ARRAY_I[i] * ARRAY_U[i];

                    BETA2[2] += ARRAY_I[i] * ARRAY_X[i];

                    SLE2[3, 3] += ARRAY_Z[i] * ARRAY_Z[i];
                    SLE2[3, 4] += ARRAY_Z[i] * ARRAY_L[i];
                    SLE2[3, 5] += ARRAY_Z[i] * ARRAY_M[i];
                    SLE2[3, 6] += ARRAY_Z[i] * ARRAY_P[i];
                    SLE2[3, 7] += ARRAY_Z[i] * ARRAY_Q[i];
                    SLE2[3, 8] += ARRAY_Z[i] * ARRAY_T[i];
                    SLE2[3, 9] += ARRAY_Z[i] * ARRAY_U[i];

                    BETA2[3] += ARRAY_Z[i] * ARRAY_X[i];

                    SLE2[4, 4] += ARRAY_L[i] * ARRAY_L[i];
                    SLE2[4, 5] += ARRAY_L[i] * ARRAY_M[i];
                    SLE2[4, 6] += ARRAY_L[i] * ARRAY_P[i];
                    SLE2[4, 7] += ARRAY_L[i] * ARRAY_Q[i];
                    SLE2[4, 8] += ARRAY_L[i] * ARRAY_T[i];
                    SLE2[4, 9] += ARRAY_L[i] * ARRAY_U[i];

                    BETA2[4] += ARRAY_L[i] * ARRAY_X[i];

                    SLE2[5, 5] += ARRAY_M[i] * ARRAY_M[i];
                    SLE2[5, 6] += ARRAY_M[i] * ARRAY_P[i];
                    SLE2[5, 7] += ARRAY_M[i] * ARRAY_Q[i];
                    SLE2[5, 8] += ARRAY_M[i] * ARRAY_T[i];
                    SLE2[5, 9] += ARRAY_M[i] * ARRAY_U[i];

                    BETA2[5] += ARRAY_M[i] * ARRAY_X[i];

                    SLE2[6, 6] += ARRAY_P[i] * ARRAY_P[i];
                    SLE2[6, 7] += ARRAY_P[i] * ARRAY_Q[i];
                    SLE2[6, 8] += ARRAY_P[i] * ARRAY_T[i];
                    SLE2[6, 9] += ARRAY_P[i] * ARRAY_U[i];

                    BETA2[6] += ARRAY_P[i] * ARRAY_X[i];

                    SLE2[7, 7] += ARRAY_Q[i] * ARRAY_Q[i];
                    SLE2[7, 8] += ARRAY_Q[i] * ARRAY_T[i];
                    SLE2[7, 9] += ARRAY_Q[i] * ARRAY_U[i];

                    BETA2[7] += ARRAY_Q[i] * ARRAY_X[i];

                    SLE2[8, 8] += ARRAY_T[i] * ARRAY_T[i];
                    SLE2[8, 9] += ARRAY_T[i] * ARRAY_U[i];

                    BETA2[8] += ARRAY_T[i] * ARRAY_X[i];

                    SLE2[9, 9] += ARRAY_U[i] * ARRAY_U[i];

                    BETA2[9] += ARRAY_U[i] * ARRAY_X[i];
                }
                for (i = 0; i < LOOPS10; i++) {
                    // The right side is divided by 2n but the matrix by n, which halves every
                    // solution: a least-squares coefficient of 0.004 comes back from SysLinEq as
                    // 0.002.
                    BETA1[i] /= 2.0 * nCountValid;
                    for (j = i; j < LOOPS10; j++)
                        SLE1[i, j] /= nCountValid;
                }

                for (i = 0; i < LOOPS10; i++)
                    for (j = 0; j < i; j++)
                        SLE1[i, j] = SLE1[j, i];

                for (i = 0; i < LOOPS5; i++) {
                    BETA2[i] /= 2.0 * nCountValid;
                    for (j = i; j < LOOPS5; j++)
                        SLE2[i, j] /= nCountValid;
                }

                // [0,0] is the mean of 1 * 1, which is 1; it was never accumulated.
                SLE2[0, 0] = 1.0;

                for (i = 0; i < LOOPS5; i++)
                    for (j = 0; j < i; j++)
                        SLE2[i, j] = SLE2[j, i];

                // Solve equation
                SysLinEq(SLE1, BETA1, SOLVE1);
                // SOLVE1 and SOLVE2 are overwritten with the solutions; each entry is then scaled
                // by R2D into the pMap term matching its basis position.
                SysLinEq(SLE2, BETA2, SOLVE2);
                // Write into the class
                pMap.dA1 = R2D * SOLVE1[0];
                pMap.dA1_a2 = R2D * SOLVE1[1];
                pMap.dA1_b2 = R2D * SOLVE1[2];
                pMap.dA1_a4 = R2D * SOLVE1[3];
                pMap.dA1_b4 = R2D * SOLVE1[4];
                pMap.dA3 = R2D * SOLVE1[5];
                pMap.dA3_a2 = R2D * SOLVE1[6];
                pMap.dA3_b2 = R2D * SOLVE1[7];
                pMap.dA3_a4 = R2D * SOLVE1[8];
                pMap.dA3_b4 = R2D * SOLVE1[9];
                pMap.dAz_AzS = R2D * SOLVE1[10];
                pMap.dAz_AzC = R2D * SOLVE1[11];
                pMap.dAz_3AzS = R2D * SOLVE1[12];
                pMap.dAz_3AzC = R2D * SOLVE1[13];

                pMap.dA1_a6 = R2D * SOLVE1[14];
                pMap.dA1_b6 = R2D * SOLVE1[15];
                pMap.dA3_a6 = R2D * SOLVE1[16];
                pMap.dA3_b6 = R2D * SOLVE1[17];
                pMap.dAz_5AzS = R2D * SOLVE1[18];
                pMap.dAz_5AzC = R2D * SOLVE1[19];

                pMap.dA1_a8 = R2D * SOLVE1[20];
                pMap.dA1_b8 = R2D * SOLVE1[21];
                pMap.dA3_a8 = R2D * SOLVE1[22];
                pMap.dA3_b8 = R2D * SOLVE1[23];
                pMap.dAz_7AzS = R2D * SOLVE1[24];
                pMap.dAz_7AzC = R2D * SOLVE1[25];
                pMap.dAz_9AzS = R2D * SOLVE1[26];
                pMap.dAz_9AzC = R2D * SOLVE1[27];

                // dA2 comes from the constant elevation basis with an extra factor 0.5; entry 3,
                // the sin dW basis, goes to dEl_ElS.
                pMap.dA2 = 0.5 * R2D * SOLVE2[0];
                pMap.dEl_2AzS = R2D * SOLVE2[1];
                pMap.dEl_2AzC = R2D * SOLVE2[2];
                pMap.dEl_ElS = R2D * SOLVE2[3];
                pMap.dEl_4AzS = R2D * SOLVE2[4];
                pMap.dEl_4AzC = R2D * SOLVE2[5];
                pMap.dEl_6AzS = R2D * SOLVE2[6];
                pMap.dEl_6AzC = R2D * SOLVE2[7];
                pMap.dEl_8AzS = R2D * SOLVE2[8];
                pMap.dEl_8AzC = R2D * SOLVE2[9];

                // Calculating statistic measurement data
                double maxDistance = -100.0;
                // Final pass with all new terms applied. Here the worst pair is the one whose
                // calibrated forward and backward points lie farthest apart by Point.Distance, not
                // the one with the largest single gap.
                double statSumDistance = 0.0, statSumDeltaAz = 0.0, statSumDeltaEl = 0.0;
                double deltaR, deltaAz, deltaEl;

                int worstPointIndex = 0;

                // Recount; Confidence is unchanged since the first pass, so this is at least 29
                // and nCountValid - 1 is positive.
                nCountValid = 0;
                for (i = 0; i < nCountReflectors; i++) {
                    if (pVec_f[i].Confidence > 50 && pVec_b[i].Confidence > 50) {
                        nCountValid++;

                        pMeasF = new CalDriveFileMeasurement(pVec_f[i]);
                        pMeasF.Calibrate(pMap);

                        pMeasB = new CalDriveFileMeasurement(pVec_b[i]);
                        pMeasB.Calibrate(pMap);

                        deltaR = pMeasF.Range - pMeasB.Range;
                        statSumDistance += deltaR * deltaR;


                        deltaAz = pMeasF.Az - pMeasB.Az;
                        statSumDeltaAz += deltaAz * deltaAz;

                        deltaEl = pMeasF.El - pMeasB.El;
                        statSumDeltaEl += deltaEl * deltaEl;

                        double distance = pMeasF.Point.Distance(pMeasB.Point);
                        if (distance > maxDistance) {
                            maxDistance = distance;
                            worstPointIndex = i;
                        }
                    }
                }
                // Sample standard deviations with nCountValid - 1, azimuth and elevation scaled by
                // R2D.
                pCompOut.m_dStdR_fb = Math.Sqrt(statSumDistance / (nCountValid - 1));
                pCompOut.m_dStdAz_fb = R2D * Math.Sqrt(statSumDeltaAz / (nCountValid - 1));
                pCompOut.m_dStdEl_fb = R2D * Math.Sqrt(statSumDeltaEl / (nCountValid - 1));
                // When nFlagClassify is 0, the worst pair is demoted and the result becomes 1 if
                // any one condition holds: range spread above 1.27e-5, or azimuth or elevation
                // spread above R2D * DANTH / 2.
                if (nFlagClassify == 0 && (pCompOut.m_dStdR_fb > 1.27e-5 || pCompOut.m_dStdAz_fb > R2D * DANTH / 2.0 || pCompOut.m_dStdEl_fb > R2D * DANTH / 2.0)) {
                    pVec_f[worstPointIndex].Confidence = 50;
                    pVec_b[worstPointIndex].Confidence = 50;
                    nFlagControl = 1;
                }
            }
            else {
                // Too few pairs: the angle terms keep their input values while the three range
                // terms stay zeroed.
                nFlagControl = 18;
            }

            // Changes are computed after both branches; after the 18 branch they are the size of
            // the input range terms and zero for every angle term.
            dValues[0] = Math.Abs(dValues[0] - pMap.dD1);
            dValues[1] = Math.Abs(dValues[1] - pMap.dD2_a1);
            dValues[2] = Math.Abs(dValues[2] - pMap.dD2_b1);
            dValues[3] = Math.Abs(dValues[3] - pMap.dA1);
            dValues[4] = Math.Abs(dValues[4] - pMap.dA1_a2);
            dValues[5] = Math.Abs(dValues[5] - pMap.dA1_b2);
            dValues[6] = Math.Abs(dValues[6] - pMap.dA1_a4);
            dValues[7] = Math.Abs(dValues[7] - pMap.dA1_b4);
            dValues[8] = Math.Abs(dValues[8] - pMap.dA3);
            dValues[9] = Math.Abs(dValues[9] - pMap.dA3_a2);
            dValues[10] = Math.Abs(dValues[10] - pMap.dA3_b2);
            dValues[11] = Math.Abs(dValues[11] - pMap.dA3_a4);
            dValues[12] = Math.Abs(dValues[12] - pMap.dA3_b4);
            dValues[13] = Math.Abs(dValues[13] - pMap.dA2);
            dValues[14] = Math.Abs(dValues[14] - pMap.dEl_ElS);
            dValues[15] = Math.Abs(dValues[15] - pMap.dEl_2AzS);
            dValues[16] = Math.Abs(dValues[16] - pMap.dEl_2AzC);
            dValues[17] = Math.Abs(dValues[17] - pMap.dEl_4AzS);
            dValues[18] = Math.Abs(dValues[18] - pMap.dEl_4AzC);
            dValues[19] = Math.Abs(dValues[19] - pMap.dAz_AzS);
            dValues[20] = Math.Abs(dValues[20] - pMap.dAz_AzC);
            dValues[21] = Math.Abs(dValues[21] - pMap.dAz_3AzS);
            dValues[22] = Math.Abs(dValues[22] - pMap.dAz_3AzC);
            dValues[23] = Math.Abs(dValues[23] - pMap.dA1_a6);
            dValues[24] = Math.Abs(dValues[24] - pMap.dA1_b6);
            dValues[25] = Math.Abs(dValues[25] - pMap.dA3_a6);
            dValues[26] = Math.Abs(dValues[26] - pMap.dA3_b6);
            dValues[27] = Math.Abs(dValues[27] - pMap.dEl_6AzS);
            dValues[28] = Math.Abs(dValues[28] - pMap.dEl_6AzC);
            dValues[29] = Math.Abs(dValues[29] - pMap.dAz_5AzS);
            dValues[30] = Math.Abs(dValues[30] - pMap.dAz_5AzC);
            dValues[31] = Math.Abs(dValues[31] - pMap.dA1_a8);
            dValues[32] = Math.Abs(dValues[32] - pMap.dA1_b8);
            dValues[33] = Math.Abs(dValues[33] - pMap.dA3_a8);
            dValues[34] = Math.Abs(dValues[34] - pMap.dA3_b8);
            dValues[35] = Math.Abs(dValues[35] - pMap.dAz_7AzS);
            dValues[36] = Math.Abs(dValues[36] - pMap.dAz_7AzC);
            dValues[37] = Math.Abs(dValues[37] - pMap.dAz_9AzS);
            dValues[38] = Math.Abs(dValues[38] - pMap.dAz_9AzC);
            dValues[39] = Math.Abs(dValues[39] - pMap.dEl_8AzS);
            dValues[40] = Math.Abs(dValues[40] - pMap.dEl_8AzC);
            // Only for nonzero nFlagClassify. It takes the largest change of dD2_a1 and dD2_b1
            // (entry 0, dD1, is left out) and the largest change among the 38 angle terms. Passing
            // either limit sets 2, which also replaces an 18.
            if (nFlagClassify != 0) {
                double dMax_R_dang = -100, dMax_ang = -100;

                for (i = 1; i < 3; i++)
                    if (dValues[i] > dMax_R_dang) dMax_R_dang = dValues[i];

                for (i = 3; i < 41; i++)
                    if (dValues[i] > dMax_ang) dMax_ang = dValues[i];

                // Example: a change of 6e-7 in dD2_a1 exceeds 5.08e-7 and gives 2 even if no angle
                // term moved.
                if (dMax_R_dang > 5.08e-7 || dMax_ang > R2D * DANTH / 50) {
                    nFlagControl = 2;
                }
            }

            // Returns 0, 1, 2 or 18.
            return nFlagControl;
        }
    }
}
