/*
 * Fits pointing-correction coefficients in a TMapper from paired front and back measurements, then
 * reports the fit quality and whether the coefficients moved. Each pass keeps only the pairs where
 * both measurements have Confidence above 50, builds a copy of each, and calls Calibrate on the
 * copy with the current map. A 3-term least-squares fit on range differences sets dD1, dD2_a1 and
 * dD2_b1. A second pass then fits 20 azimuth terms and 8 elevation terms, with all earlier values
 * of those 28 coefficients cleared. A final pass measures the front-back spread, may lower the
 * Confidence of the worst pair, and compares the new coefficients with a snapshot taken at entry.
 */
using System;

namespace Ralronix.CLR.Core
{
    using System;
    public partial class CalCalc
    {
          /// <summary>
          /// Changes pMap in place and writes the three spread figures into pCompOut. With
          /// nFlagClassify 0 it may set both Confidence values of one pair to 50.0. It returns 0
          /// for a clean fit, 1 when the worst pair was set aside, 18 when too few pairs passed the
          /// filter, and 2 when a nonzero nFlagClassify sees any coefficient change beyond its
          /// threshold.
          /// </summary>
          private int CalculateFFCFSBS6(CalDriveFileMeasurement[] pVec_f, CalDriveFileMeasurement[] pVec_b,
              TMapper pMap, CompOut pCompOut, int nFlagClassify)
          {
              // The count comes from pVec_f only, and pVec_b is read with the same index, so
              // pVec_b must be at least as long and pair i is pVec_f[i] with pVec_b[i].
              int nPoints = pVec_f.Length;
              int i, j, k, l;
              int nRetCode = 0, nCntValid = 0;
              // One column per azimuth basis term in the 20x20 normal equations.
              int nDim_Az = 20;
              // One column per elevation basis term in the 8x8 normal equations.
              int nDim_El = 8;
              double E;
              double[,] A = new double[3, 3];
              double[] B = new double[3];
              double[] EqlTel = new double[3];
              // These per-point arrays are filled only up to nCntValid and are reused between
              // passes, so S1, C1 and C2 hold different basis terms in the first and second fits.
              double[] Az_Diff = new double[nPoints];
              double[] Ey = new double[nPoints];
              double[] Elev_Diff = new double[nPoints];
              double[] S1 = new double[nPoints];
              double[] C1 = new double[nPoints];
              double[] S2 = new double[nPoints];
              double[] C2 = new double[nPoints];
              double[] S3 = new double[nPoints];
              double[] C3 = new double[nPoints];
              double[] S4 = new double[nPoints];
              double[] C4 = new double[nPoints];
              double[] S5 = new double[nPoints];
              double[] C5 = new double[nPoints];
              double[] S6 = new double[nPoints];
              double[] C6 = new double[nPoints];
              double[] SW1 = new double[nPoints];
              double[] CW1 = new double[nPoints];
              double[] TW1 = new double[nPoints];
              double[] B2 = new double[nDim_Az];
              double[] EqlTel2 = new double[nDim_Az];
              double[,] A2 = new double[nDim_Az, nDim_Az];
              double[] B3 = new double[nDim_El];
              double[] EqlTel3 = new double[nDim_El];
              double[,] A3 = new double[nDim_El, nDim_El];
              CalDriveFileMeasurement pF = null, pB = null;
              //
              //  Save Initial CSMU Coeffs
              //
              double[] dSave = new double[31];
              // The snapshot order sets the indices used at the end. Index 0 holds dD1, indices 1
              // and 2 hold dD2_a1 and dD2_b1, and indices 3 to 30 hold the coefficients of the
              // second fit.
              dSave[0] = pMap.dD1;
              dSave[1] = pMap.dD2_a1;
              dSave[2] = pMap.dD2_b1;
              dSave[3] = pMap.dA1;
              dSave[4] = pMap.dA1_a2;
              dSave[5] = pMap.dA1_b2;
              dSave[6] = pMap.dA1_a4;
              dSave[7] = pMap.dA1_b4;
              dSave[8] = pMap.dA3;
              dSave[9] = pMap.dA3_a2;
              dSave[10] = pMap.dA3_b2;
              dSave[11] = pMap.dA3_a4;
              dSave[12] = pMap.dA3_b4;
              dSave[13] = pMap.dA2;
              dSave[14] = pMap.dEl_ElS;
              dSave[15] = pMap.dEl_2AzS;
              dSave[16] = pMap.dEl_2AzC;
              dSave[17] = pMap.dEl_4AzS;
              dSave[18] = pMap.dEl_4AzC;
              dSave[19] = pMap.dAz_AzS;
              dSave[20] = pMap.dAz_AzC;
              dSave[21] = pMap.dAz_3AzS;
              dSave[22] = pMap.dAz_3AzC;

              dSave[23] = pMap.dA1_a6;
              dSave[24] = pMap.dA1_b6;
              dSave[25] = pMap.dA3_a6;
              dSave[26] = pMap.dA3_b6;
              dSave[27] = pMap.dEl_6AzS;
              dSave[28] = pMap.dEl_6AzC;
              dSave[29] = pMap.dAz_5AzS;
              dSave[30] = pMap.dAz_5AzC;
              //
              //  First solve fitting of T. & D.L. Also get fitting for a1 & b1
              //
              pMap.dD1 = 0.0;
              // The first pass calibrates with these three set to zero, so the range differences
              // carry their whole effect. If the fit is skipped with code 18, the three stay zero.
              pMap.dD2_a1 = 0.0;
              pMap.dD2_b1 = 0.0;
              for (i = 0; i < nPoints; i++)
              {
                  // The same strict filter is used in all three passes, so each pass counts the
                  // same pairs. A Confidence of exactly 50.0 is excluded.
                  if (pVec_f[i].Confidence > 50.0 && pVec_b[i].Confidence > 50.0)
                  {
                      // Calibrate runs on a new CalDriveFileMeasurement built from the array
                      // element, not on the element itself.
                      pF = new CalDriveFileMeasurement(pVec_f[i]);
                      pF.Calibrate(pMap);
                      pB = new CalDriveFileMeasurement(pVec_b[i]);
                      pB.Calibrate(pMap);
                      // E is derived from the front elevation only and feeds every
                      // elevation-dependent basis term in both fits.
                      E = PIo4 - pF.El / 2.0;
                      // The back range minus the front range is fitted against three columns:
                      // 2·sin(2E), plus sin Az and cos Az each weighted by 2·(2·sin E − 1).
                      Az_Diff[nCntValid] = pB.Range - pF.Range;
                      S1[nCntValid] = 2.0 * Math.Sin(2.0 * E);
                      C1[nCntValid] = 2.0 * (2.0 * Math.Sin(E) - 1.0) * Math.Sin(pF.Az);
                      C2[nCntValid] = 2.0 * (2.0 * Math.Sin(E) - 1.0) * Math.Cos(pF.Az);
                      nCntValid++;
                  }
              }
              // More than 20 usable pairs are needed; with 20 or fewer, no fit is done and the
              // method returns 18.
              if (nCntValid > 20)
              {
                  for (j = 0; j < 3; j++)
                  {
                      B[j] = 0.0;
                      for (k = 0; k < 3; k++)
                          A[j, k] = 0.0;
                  }
                  // Only the upper triangle and the right-hand side are summed; the lower triangle
                  // is copied from the upper one after averaging.
                  for (i = 0; i < nCntValid; i++)
                  {
                      A[0, 0] += S1[i] * S1[i];
                      A[0, 1] += S1[i] * C1[i];
                      A[0, 2] += S1[i] * C2[i];
                      B[0] += S1[i] * Az_Diff[i];
                      A[1, 1] += C1[i] * C1[i];
                      A[1, 2] += C1[i] * C2[i];
                      B[1] += C1[i] * Az_Diff[i];
                      A[2, 2] += C2[i] * C2[i];
                      B[2] += C2[i] * Az_Diff[i];
                  }
                  for (j = 0; j < 3; j++)
                  {
                      // Both sides are divided by the same count, so the solution is the same as
                      // with raw sums; this only keeps the values in scale.
                      B[j] /= ((double)nCntValid);
                      for (k = j; k < 3; k++)
                          A[j, k] /= ((double)nCntValid);
                  }
                  //
                  // Fill in symmetric matrix
                  //
                  for (j = 0; j < 3; j++)
                      for (k = 0; k < j; k++)
                          A[j, k] = A[k, j];
                  // The three fitted values are read back from EqlTel in column order.
                  SysLinEq(A, B, EqlTel);
                  //
                  // Load Result  The_TMount  a1  b1
                  //
                  pMap.dD1 = EqlTel[0];
                  pMap.dD2_a1 = EqlTel[1];
                  pMap.dD2_b1 = EqlTel[2];
                  //
                  // Now, zero CSMU parameters and solve fitting for d1, d2 and CSMU Effects
                  // on Az & El
                  //
                  pMap.dA1 = 0.0;
                  // All 28 second-fit coefficients, including dA1 above, are cleared. The next
                  // pass then calibrates with only the new dD1, dD2_a1 and dD2_b1, so the azimuth
                  // and elevation differences hold the full effect of the terms being fitted.
                  pMap.dA1_a2 = 0.0;
                  pMap.dA1_b2 = 0.0;
                  pMap.dA1_a4 = 0.0;
                  pMap.dA1_b4 = 0.0;
                  pMap.dA1_a6 = 0.0;
                  pMap.dA1_b6 = 0.0;
                  pMap.dA3 = 0.0;
                  pMap.dA3_a2 = 0.0;
                  pMap.dA3_b2 = 0.0;
                  pMap.dA3_a4 = 0.0;
                  pMap.dA3_b4 = 0.0;
                  pMap.dA3_a6 = 0.0;
                  pMap.dA3_b6 = 0.0;
                  pMap.dAz_AzS = 0.0;
                  pMap.dAz_AzC = 0.0;
                  pMap.dAz_3AzS = 0.0;
                  pMap.dAz_3AzC = 0.0;
                  pMap.dAz_5AzS = 0.0;
                  pMap.dAz_5AzC = 0.0;
                  pMap.dA2 = 0.0;
                  pMap.dEl_ElS = 0.0;
                  pMap.dEl_2AzS = 0.0;
                  pMap.dEl_2AzC = 0.0;
                  pMap.dEl_4AzS = 0.0;
                  pMap.dEl_4AzC = 0.0;
                  pMap.dEl_6AzS = 0.0;
                  pMap.dEl_6AzC = 0.0;
                  // The count restarts; because the filter is unchanged, it reaches the same value
                  // as in the first pass.
                  nCntValid = 0;
                  for (i = 0; i < nPoints; i++)
                  {
                      if (pVec_f[i].Confidence > 50.0 && pVec_b[i].Confidence > 50.0)
                      {
                          pF = new CalDriveFileMeasurement(pVec_f[i]);
                          pF.Calibrate(pMap);
                          pB = new CalDriveFileMeasurement(pVec_b[i]);
                          pB.Calibrate(pMap);
                          E = PIo4 - pF.El / 2.0;
                          // Front minus back is used here, the reverse of the sign taken for range
                          // in the first pass.
                          Ey[nCntValid] = pF.Az - pB.Az;
                          S1[nCntValid] = Math.Sin(pF.Az);
                          C1[nCntValid] = Math.Cos(pF.Az);
                          S2[nCntValid] = Math.Sin(2.0 * pF.Az);
                          C2[nCntValid] = Math.Cos(2.0 * pF.Az);
                          S3[nCntValid] = Math.Sin(3.0 * pF.Az);
                          C3[nCntValid] = Math.Cos(3.0 * pF.Az);
                          S4[nCntValid] = Math.Sin(4.0 * pF.Az);
                          C4[nCntValid] = Math.Cos(4.0 * pF.Az);
                          S5[nCntValid] = Math.Sin(5.0 * pF.Az);
                          C5[nCntValid] = Math.Cos(5.0 * pF.Az);
                          S6[nCntValid] = Math.Sin(6.0 * pF.Az);
                          C6[nCntValid] = Math.Cos(6.0 * pF.Az);
                          Elev_Diff[nCntValid] = pF.El - pB.El;
                          SW1[nCntValid] = Math.Sin(E);
                          CW1[nCntValid] = Math.Cos(E);
                          // TW1 is tan E, and CW1 divides the A3 terms of the azimuth basis.
                          TW1[nCntValid] = SW1[nCntValid] / CW1[nCntValid];
                          nCntValid++;
                      }
                  }
              
                  // The right-hand sides and both full matrices are cleared before summing.
                  for (j = 0; j < nDim_Az; j++)
                  {
                      B2[j] = 0.0;
                      for (k = 0; k < nDim_Az; k++)
                          A2[j, k] = 0.0;
                  }
                  for (j = 0; j < nDim_El; j++)
                  {
                      B3[j] = 0.0;
                      for (k = 0; k < nDim_El; k++)
                          A3[j, k] = 0.0;
                  }
                  for (i = 0; i < nCntValid; i++)
                  {
                      // EqlTel2 serves as the basis row of point i here; after SysLinEq it holds
                      // the solution. Columns 0–4 and 14–15 scale by tan E, columns 5–9 and 16–17
                      // by −1/cos E, and columns 10–13 and 18–19 are odd azimuth harmonics with no
                      // elevation factor.
                      EqlTel2[0] = TW1[i];
                      EqlTel2[1] = TW1[i] * S2[i];
                      EqlTel2[2] = TW1[i] * C2[i];
                      EqlTel2[3] = TW1[i] * S4[i];
                      EqlTel2[4] = TW1[i] * C4[i];
                      EqlTel2[5] = -1.0 / CW1[i];
                      EqlTel2[6] = -1.0 / CW1[i] * S2[i];
                      EqlTel2[7] = -1.0 / CW1[i] * C2[i];
                      EqlTel2[8] = -1.0 / CW1[i] * S4[i];
                      EqlTel2[9] = -1.0 / CW1[i] * C4[i];
                      EqlTel2[10] = S1[i];
                      EqlTel2[11] = C1[i];
                      EqlTel2[12] = S3[i];
                      EqlTel2[13] = C3[i];
                      EqlTel2[14] = TW1[i] * S6[i];
                      EqlTel2[15] = TW1[i] * C6[i];
                      EqlTel2[16] = -1.0 / CW1[i] * S6[i];
                      EqlTel2[17] = -1.0 / CW1[i] * C6[i];
                      EqlTel2[18] = S5[i];
                      EqlTel2[19] = C5[i];
                      for (l = 0; l < nDim_Az; l++)
                      {
                          B2[l] += EqlTel2[l] * Ey[i];
                          // Only the entries with k ≤ l are summed; the lower part is filled by
                          // the mirror loop further down.
                          for (k = 0; k <= l; k++)
                              A2[k, l] += EqlTel2[k] * EqlTel2[l];
                      }
                      // Elevation column 0 is a constant 1, so row 0 sums the other columns alone
                      // and B3[0] sums the raw differences. A3[0,0] is never summed here.
                      A3[0, 1] += S2[i];
                      A3[0, 2] += C2[i];
                      A3[0, 3] += SW1[i];
                      A3[0, 4] += S4[i];
                      A3[0, 5] += C4[i];
                      A3[0, 6] += S6[i];
                      A3[0, 7] += C6[i];
                      B3[0] += Elev_Diff[i];
         
                      A3[1, 1] += S2[i] * S2[i];
                      A3[1, 2] += S2[i] * C2[i];
                      A3[1, 3] += S2[i] * SW1[i];
                      A3[1, 4] += S2[i] * S4[i];
                      A3[1, 5] += S2[i] * C4[i];
                      A3[1, 6] += S2[i] * S6[i];
                      A3[1, 7] += S2[i] * C6[i];
                      B3[1] += S2[i] * Elev_Diff[i];
                      A3[2, 2] += C2[i] * C2[i];
                      A3[2, 3] += C2[i] * SW1[i];
                      A3[2, 4] += C2[i] * S4[i];
                      A3[2, 5] += C2[i] * C4[i];
                      A3[2, 6] += C2[i] * S6[i];
                      A3[2, 7] += C2[i] * C6[i];
                      B3[2] += C2[i] * Elev_Diff[i];
                      A3[3, 3] += SW1[i] * SW1[i];
                      A3[3, 4] += SW1[i] * S4[i];
                      A3[3, 5] += SW1[i] * C4[i];
                      A3[3, 6] += SW1[i] * S6[i];
                      A3[3, 7] += SW1[i] * C6[i];
                      B3[3] += SW1[i] * Elev_Diff[i];
                      A3[4, 4] += S4[i] * S4[i];
                      A3[4, 5] += S4[i] * C4[i];
                      A3[4, 6] += S4[i] * S6[i];
                      A3[4, 7] += S4[i] * C6[i];
                      B3[4] += S4[i] * Elev_Diff[i];
                      A3[5, 5] += C4[i] * C4[i];
                      A3[5, 6] += C4[i] * S6[i];
                      A3[5, 7] += C4[i] * C6[i];
                      B3[5] += C4[i] * Elev_Diff[i];
                      A3[6, 6] += S6[i] * S6[i];
                      A3[6, 7] += S6[i] * C6[i];
                      B3[6] += S6[i] * Elev_Diff[i];
                      A3[7, 7] += C6[i] * C6[i];
                      B3[7] += C6[i] * Elev_Diff[i];
                  }
                  for (j = 0; j < nDim_Az; j++)
                  {
                      // The right-hand side is divided by 2n while the matrix is divided by n. The
                      // solved coefficients therefore fit half of each front-minus-back
                      // difference.
                      B2[j] /= (2.0 * ((double)nCntValid));
                      for (k = j; k < nDim_Az; k++)
                          A2[j, k] /= ((double)nCntValid);
                  }
                  //
                  // Fill in symmetric matrix
                  //
                  for (j = 0; j < nDim_Az; j++)
                      for (k = 0; k < j; k++)
                          A2[j, k] = A2[k, j];
                  //
                  // Normalize Elevation Arrays
                  for (j = 0; j < nDim_El; j++)
                  {
                      B3[j] /= (2.0 * ((double)nCntValid));
                      for (k = j; k < nDim_El; k++)
                          A3[j, k] /= ((double)nCntValid);
                  }
                  // The constant column has an averaged self-product of exactly n/n = 1, so it is
                  // set directly, after the normalizing loop has left it at zero.
                  A3[0, 0] = (1.0);
                  //
                  // Fill in symmetric matrix
                  //
                  for (j = 0; j < nDim_El; j++)
                      for (k = 0; k < j; k++)
                          A3[j, k] = A3[k, j];
                  //
                  // Solve for A1 & A3 corrections
                  //
                  SysLinEq(A2, B2, EqlTel2);
                  // Each solver call writes into a separate vector, so the azimuth solution in
                  // EqlTel2 and the elevation solution in EqlTel3 stay apart.
                  SysLinEq(A3, B3, EqlTel3);
                  //
                  // Load Result A1  A3
                  //
                  pMap.dA1 = R2D * EqlTel2[0];
                  // Each azimuth solution entry is scaled by R2D and stored under the coefficient
                  // that matches its column; columns 14–19 go to the 6th and 5th harmonic terms.
                  pMap.dA1_a2 = R2D * EqlTel2[1];
                  pMap.dA1_b2 = R2D * EqlTel2[2];
                  pMap.dA1_a4 = R2D * EqlTel2[3];
                  pMap.dA1_b4 = R2D * EqlTel2[4];
                  pMap.dA3 = R2D * EqlTel2[5];
                  pMap.dA3_a2 = R2D * EqlTel2[6];
                  pMap.dA3_b2 = R2D * EqlTel2[7];
                  pMap.dA3_a4 = R2D * EqlTel2[8];
                  pMap.dA3_b4 = R2D * EqlTel2[9];
                  pMap.dAz_AzS = R2D * EqlTel2[10];
                  pMap.dAz_AzC = R2D * EqlTel2[11];
                  pMap.dAz_3AzS = R2D * EqlTel2[12];
                  pMap.dAz_3AzC = R2D * EqlTel2[13];
                  pMap.dA1_a6 = R2D * EqlTel2[14];
                  pMap.dA1_b6 = R2D * EqlTel2[15];
                  pMap.dA3_a6 = R2D * EqlTel2[16];
                  pMap.dA3_b6 = R2D * EqlTel2[17];
                  pMap.dAz_5AzS = R2D * EqlTel2[18];
                  pMap.dAz_5AzC = R2D * EqlTel2[19];

                  // Only the constant elevation term gets an extra 0.5. Example: if every
                  // Elev_Diff is 0.004 and the other columns average to zero, then B3[0] = 0.002,
                  // the solution is 0.002, and dA2 = R2D·0.001.
                  pMap.dA2 = 0.5 * R2D * EqlTel3[0];
                  pMap.dEl_2AzS = R2D * EqlTel3[1];
                  pMap.dEl_2AzC = R2D * EqlTel3[2];
                  pMap.dEl_ElS = R2D * EqlTel3[3];
                  pMap.dEl_4AzS = R2D * EqlTel3[4];
                  pMap.dEl_4AzC = R2D * EqlTel3[5];
                  pMap.dEl_6AzS = R2D * EqlTel3[6];
                  pMap.dEl_6AzC = R2D * EqlTel3[7];
              
                  //
                  // Finally, Report results
                  double dMaxDist = -100.0, dSumR2 = 0.0, dSumAz2 = 0.0, dSumEl2 = 0.0, dDist, de, da, dl;
                  // The final pass recalibrates every usable pair with the fitted map to measure
                  // what spread remains.
                  int nWorstIdx = 0;
                  nCntValid = 0;
                  for (i = 0; i < nPoints; i++)
                  {
                      if (pVec_f[i].Confidence > 50.0 && pVec_b[i].Confidence > 50.0)
                      {
                          nCntValid++;
                          pF = new CalDriveFileMeasurement(pVec_f[i]);
                          pF.Calibrate(pMap);
                          pB = new CalDriveFileMeasurement(pVec_b[i]);
                          pB.Calibrate(pMap);
                          de = pF.Range - pB.Range;
                          dSumR2 += de * de;
                          da = pF.Az - pB.Az;
                          dSumAz2 += da * da;
                          dl = pF.El - pB.El;
                          dSumEl2 += dl * dl;
                          // The worst pair is the one whose calibrated front and back points lie
                          // farthest apart. With the start value of −100, the first usable pair
                          // always sets it.
                          dDist = pF.Point.Distance(pB.Point);
                          if (dDist > dMaxDist)
                          {
                              dMaxDist = dDist;
                              nWorstIdx = i;
                          }
                      }
                  }
                  // The count is above 20 here, so n − 1 is at least 20. Example: 25 pairs with
                  // squared range differences summing to 0.0024 give sqrt(0.0024/24) = 0.01.
                  pCompOut.m_dStdR_fb = Math.Sqrt(dSumR2 / (nCntValid - 1));
                  pCompOut.m_dStdAz_fb = R2D * Math.Sqrt(dSumAz2 / (nCntValid - 1));
                  pCompOut.m_dStdEl_fb = R2D * Math.Sqrt(dSumEl2 / (nCntValid - 1));

                  // With nFlagClassify 0, if any spread exceeds its limit, the worst pair is set
                  // to 50.0. The strict filter then drops it on the next call, so the caller can
                  // repeat until 0 is returned.
                  if (nFlagClassify == 0 && (pCompOut.m_dStdR_fb > 12.7E-6 || pCompOut.m_dStdAz_fb > R2D * DANTH / 2.0 || pCompOut.m_dStdEl_fb > R2D * DANTH / 2.0))
                  {
                      pVec_f[nWorstIdx].Confidence = 50.0;
                      pVec_b[nWorstIdx].Confidence = 50.0;
                      nRetCode = 1;
                  }
              }
              else
              {
                  // In this case pMap keeps dD1, dD2_a1 and dD2_b1 at zero and its other 28
                  // coefficients unchanged.
                  nRetCode = 18;
              }
              //
              // Calculate absolute differences between coeffs
              //
              dSave[0] = Math.Abs(dSave[0] - pMap.dD1);
              // From here on, each dSave entry holds the absolute change of its coefficient
              // between entry and now.
              dSave[1] = Math.Abs(dSave[1] - pMap.dD2_a1);
              dSave[2] = Math.Abs(dSave[2] - pMap.dD2_b1);
              dSave[3] = Math.Abs(dSave[3] - pMap.dA1);
              dSave[4] = Math.Abs(dSave[4] - pMap.dA1_a2);
              dSave[5] = Math.Abs(dSave[5] - pMap.dA1_b2);
              dSave[6] = Math.Abs(dSave[6] - pMap.dA1_a4);
              dSave[7] = Math.Abs(dSave[7] - pMap.dA1_b4);
              dSave[8] = Math.Abs(dSave[8] - pMap.dA3);
              dSave[9] = Math.Abs(dSave[9] - pMap.dA3_a2);
              dSave[10] = Math.Abs(dSave[10] - pMap.dA3_b2);
              dSave[11] = Math.Abs(dSave[11] - pMap.dA3_a4);
              dSave[12] = Math.Abs(dSave[12] - pMap.dA3_b4);
              dSave[13] = Math.Abs(dSave[13] - pMap.dA2);
              dSave[14] = Math.Abs(dSave[14] - pMap.dEl_ElS);
              dSave[15] = Math.Abs(dSave[15] - pMap.dEl_2AzS);
              dSave[16] = Math.Abs(dSave[16] - pMap.dEl_2AzC);
              dSave[17] = Math.Abs(dSave[17] - pMap.dEl_4AzS);
              dSave[18] = Math.Abs(dSave[18] - pMap.dEl_4AzC);
              dSave[19] = Math.Abs(dSave[19] - pMap.dAz_AzS);
              dSave[20] = Math.Abs(dSave[20] - pMap.dAz_AzC);
              dSave[21] = Math.Abs(dSave[21] - pMap.dAz_3AzS);
              dSave[22] = Math.Abs(dSave[22] - pMap.dAz_3AzC);

              dSave[23] = Math.Abs(dSave[23] - pMap.dA1_a6);
              dSave[24] = Math.Abs(dSave[24] - pMap.dA1_b6);
              dSave[25] = Math.Abs(dSave[25] - pMap.dA3_a6);
              dSave[26] = Math.Abs(dSave[26] - pMap.dA3_b6);
              dSave[27] = Math.Abs(dSave[27] - pMap.dEl_6AzS);
              dSave[28] = Math.Abs(dSave[28] - pMap.dEl_6AzC);
              dSave[29] = Math.Abs(dSave[29] - pMap.dAz_5AzS);
              dSave[30] = Math.Abs(dSave[30] - pMap.dAz_5AzC);
              //
              //  If we are to suggest classification change
              //
              if (nFlagClassify != 0)
              {
                  double dMaxTT = -100.0, dMaxCSMU = -100.0;
                  // The loop starts at 1, so the change in dD1 (index 0) is not tested; only
                  // dD2_a1 and dD2_b1 count toward dMaxTT.
                  for (i = 1; i < 3; i++)
                  {
                      if (dSave[i] > dMaxTT) dMaxTT = dSave[i];
                  }
                  for (i = 3; i < 31; i++)
                  {
                      if (dSave[i] > dMaxCSMU) dMaxCSMU = dSave[i];
                  }
                  // Absolute changes are never negative, so the −100 start values are always
                  // replaced. Code 2 can replace an 18 set earlier, because the first three
                  // coefficients were zeroed even when the fit was skipped.
                  if (dMaxTT > 0.000000508 || dMaxCSMU > R2D * DANTH / 50.0)
                  {
                      nRetCode = 2;
                  }
              }
              // Only one code is returned: 2 overrides 18, and code 1 cannot occur when
              // nFlagClassify is nonzero.
              return nRetCode;
          }

    }
}
