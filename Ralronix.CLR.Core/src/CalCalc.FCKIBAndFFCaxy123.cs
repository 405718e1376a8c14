/*
 * Fits calibration corrections in a TMapper by least squares, using how the distance between two
 * measured balls changes across views, then uses the fit residuals to demote one outlier pair of
 * measurements. Both methods follow one pattern: save the mapper's current coefficients, zero the
 * ones being solved, and calibrate copies of each measurement with that mapper. For every accepted
 * pair and view they build a squared pair distance and one sensitivity column per coefficient,
 * solve the averaged normal equations with SysLinEq, and write the solution back into the mapper.
 * A measurement sits at index ball + view × nCountBalls and counts only when its Confidence
 * exceeds 50; demotion sets Confidence to exactly 50 so later fits skip it. Each method writes a
 * spread statistic into the CompOut and returns a flag code.
 */
using System;
using System.Xml.Serialization;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
    public partial class CalCalc
    {
        /// <summary>
        /// Solves dB_minus, dA_minus and dD_minus, the coefficients whose columns weight per-point
        /// factors by El, El² and El³, and changes pMap in place: dEl_ElC is zeroed and the three
        /// coefficients are replaced. Returns 1 when an outlier pair was demoted, which happens
        /// only with nFlagClassify 0. Returns 2 when the coefficients moved by more than 1.308E-7
        /// from their previous values, which happens only with nFlagClassify nonzero. Otherwise
        /// returns 0. pVec must hold nCountViews blocks of nCountBalls measurements.
        /// </summary>
        private int CalculateFCKIB(CalDriveFileMeasurement[] pVec /*measurements in current context*/, TMapper pMap /*new mapper*/, int nCountBalls, int nCountViews, CompOut pCompOut, int nFlagClassify)
        {
            int i, j, k, l, p, q;
            // t counts accepted rows, so it is the used length of IB, residIB and vB1..vB3.
            int t = 0;
            int flag = 0;
            int c;
            int maxIndex = 0;
            int d = 0;
            double[,] A = new double[3, 3];
            double[] B = new double[3];
            double[] X = new double[3];
            double[] predOffset = new double[3];
            double maxAbsV = -100;
            double offsetmag;

            // c is the number of ball pairs times the number of views, the most rows the fit can
            // take; e.g. 4 balls and 5 views give 4·3·5/2 = 30.
            c = nCountBalls * (nCountBalls - 1) * nCountViews / 2;

            double dTmp1, dTmp2, sbR1, ch1, ch2, ce1, ce2, cn1, cn2, ss1, ss2, sp1, sp2, sn1, sn2;

            CalDriveFileMeasurement pM1, pM2;
            double[] IB = new double[c];
            double[] residIB = new double[c];

            double[] vB1 = new double[c];
            double[] vB2 = new double[c];
            double[] vB3 = new double[c];

            // One slot per ball pair, filled in the same i < j order in which d counts pairs in
            // the fit loop.
            double[] empIB = (new double[(nCountBalls * (nCountBalls - 1)) / 2]);

            //compute empirical IBs

            pMap.dEl_ElC = 0;
            // Reference distances come from the single view pCompOut.m_nEndOnView, whose block
            // starts at nCountBalls × m_nEndOnView. They are computed before the three
            // coefficients are cleared, so they use the mapper's prior values of those terms, with
            // dEl_ElC already zeroed.
            for (i = 0; i < nCountBalls; i++)
            {
                pM1 = new CalDriveFileMeasurement(pVec[nCountBalls * pCompOut.m_nEndOnView + i]);
                pM1.Calibrate(pMap);

                for (j = i + 1; j < nCountBalls; j++)
                {
                    pM2 = new CalDriveFileMeasurement(pVec[nCountBalls * pCompOut.m_nEndOnView + j]);
                    pM2.Calibrate(pMap);

                    // d numbers the pairs (0,1), (0,2), …, (1,2), …; with 3 balls the pairs get 0,
                    // 1 and 2.
                    empIB[d++] = pM1.Point.Distance(pM2.Point);
                }
            }

            // The previous coefficients are kept so their change can be measured after the fit.
            predOffset[0] = pMap.dA_minus;
            predOffset[1] = pMap.dB_minus;
            predOffset[2] = pMap.dD_minus;

            // Zeroing these makes every Calibrate in the fit loop run without them, so the
            // solution gives their whole values rather than increments to the old ones.
            pMap.dA_minus = pMap.dB_minus = pMap.dD_minus = 0;

            d = 0;

            // Rows are filled pair by pair and, within a pair, view by view. The outlier search at
            // the end walks the same order with the same tests, so its counter l matches the row
            // index t.
            for (i = 0; i < nCountBalls; i++)
            {
                for (j = i + 1; j < nCountBalls; j++)
                {
                    for (k = 0; k < nCountViews; k++)
                    {
                        // Index = ball + view × nCountBalls; e.g. ball 2 in view 3 with 5 balls is
                        // measurement 17.
                        p = i + k * nCountBalls;
                        q = j + k * nCountBalls;
                        
                        pM1 = new CalDriveFileMeasurement(pVec[p]); //current drive file measurement layer on the stack
                        pM1.Calibrate(pMap);
                        pM2 = new CalDriveFileMeasurement(pVec[q]); //current drive file measurement layer on the stack
                        pM2.Calibrate(pMap);

                        // Coordinate differences of the two points, in Z, X, Y order; each is
                        // later multiplied with the ss, sp or sn factors respectively.
                        dTmp1 = pM1.Z - pM2.Z;
                        dTmp2 = pM1.X - pM2.X;
                        sbR1 = pM1.Y - pM2.Y;

                        // ch1, ch2 and ce1 are El, El² and El³ of the first point; ce2, cn2 and
                        // cn1 are the same powers for the second point.
                        ch1 = pM1.El;
                        ch2 = ch1 * ch1;
                        ce1 = pM1.El * ch2;

                        ce2 = pM2.El;
                        cn2 = ce2 * ce2;
                        cn1 = ce2 * cn2;

                        // Per-point factors built from Range, Az and El; each sensitivity column
                        // multiplies them by a power of that point's own El.
                        ss1 = -pM1.Range * System.Math.Cos(pM1.Az) * System.Math.Sin(pM1.El);
                        ss2 = -pM2.Range * System.Math.Cos(pM2.Az) * System.Math.Sin(pM2.El);

                        sp1 = pM1.Range * System.Math.Sin(pM1.Az) * System.Math.Sin(pM1.El);
                        sp2 = pM2.Range * System.Math.Sin(pM2.Az) * System.Math.Sin(pM2.El);

                        sn1 = pM1.Range * System.Math.Cos(pM1.El);
                        sn2 = pM2.Range * System.Math.Cos(pM2.El);

                        // These tests read the stored pVec entries, not the calibrated copies. A
                        // pair in a view is used only when both confidences exceed 50 and the two
                        // elevations differ by more than 0.17455.
                        if (pVec[p].Confidence > 50 && pVec[q].Confidence > 50)
                        {
                            if (System.Math.Abs(pVec[p].El - pVec[q].El) > 0.17455)
                            {                               
                                // IB holds the squared distance computed without the three
                                // corrections. residIB subtracts the square of the pair's
                                // reference distance, so all views of one pair share the value
                                // empIB[d].
                                IB[t] = (dTmp1 * dTmp1) + (dTmp2 * dTmp2) + (sbR1 * sbR1);
                                residIB[t] = IB[t] - (empIB[d] * empIB[d]);

                                // For n = 1, 2, 3 the column is 2·Σ difference × (factor₁·El₁ⁿ −
                                // factor₂·El₂ⁿ) over the Z, X and Y terms. These are the design
                                // columns whose fitted combination is later subtracted from
                                // residIB.
                                vB1[t] = 2 * dTmp1 * (ss1 * ch1 - ss2 * ce2) + 2 * dTmp2 * (sp1 * ch1 - sp2 * ce2) + 2 * sbR1 * (sn1 * ch1 - sn2 * ce2);
                                vB2[t] = 2 * dTmp1 * (ss1 * ch2 - ss2 * cn2) + 2 * dTmp2 * (sp1 * ch2 - sp2 * cn2) + 2 * sbR1 * (sn1 * ch2 - sn2 * cn2);
                                vB3[t] = 2 * dTmp1 * (ss1 * ce1 - ss2 * cn1) + 2 * dTmp2 * (sp1 * ce1 - sp2 * cn1) + 2 * sbR1 * (sn1 * ce1 - sn2 * cn1);

                                t++;
                            }
                        }

                    }
                    // d advances once per pair after all of its views, whether or not any view was
                    // accepted, so it stays aligned with empIB.
                    d++;
                }
            }

            // These are the normal equations of fitting residIB on vB1..vB3. Using averages scales
            // A and B by the same factor, so the solution is the same as with plain sums. Only the
            // upper triangle is computed and the lower triangle is mirrored from it.
            A[0, 0] = AverageProduct(vB1, vB1, 0, t);
            A[0, 1] = AverageProduct(vB1, vB2, 0, t);
            A[0, 2] = AverageProduct(vB1, vB3, 0, t);
            B[0] = AverageProduct(vB1, residIB, 0, t);

            A[1, 0] = A[0, 1];
            A[1, 1] = AverageProduct(vB2, vB2, 0, t);
            A[1, 2] = AverageProduct(vB2, vB3, 0, t);
            B[1] = AverageProduct(vB2, residIB, 0, t);

            A[2, 0] = A[0, 2];
            A[2, 1] = A[1, 2];
            A[2, 2] = AverageProduct(vB3, vB3, 0, t);
            B[2] = AverageProduct(vB3, residIB, 0, t);

            // X is read afterwards as the solution of A·X = B.
            SysLinEq(A, B, X);

            // X[0] belongs to the vB1 (El) column and goes to dB_minus, X[1] to vB2 (El²) and
            // dA_minus, and X[2] to vB3 (El³) and dD_minus. The residual update below must use the
            // same pairing.
            pMap.dA_minus = X[1];
            pMap.dB_minus = X[0];
            pMap.dD_minus = X[2];

            double sum = 0;
            for (i = 0; i < t; i++)
            {
                // The residual left after the fit, in squared-distance units, is divided by 2·√IB
                // to give an approximate distance residual, since d(r²) = 2r·dr; e.g. a squared
                // residual of 0.008 at distance 2 (IB 4) gives 0.008 / 4 = 0.002. IB is reused to
                // hold these values.
                residIB[i] = residIB[i] - pMap.dB_minus * vB1[i] - pMap.dA_minus * vB2[i] - pMap.dD_minus * vB3[i];
                IB[i] = residIB[i] / (2 * System.Math.Sqrt(IB[i]));

                sum += IB[i] * IB[i];

                // maxAbsV starts at −100, so the first row always becomes the maximum; because the
                // test is strict, maxIndex ends at the first row with the largest magnitude.
                if (System.Math.Abs(IB[i]) > maxAbsV)
                {
                    maxAbsV = System.Math.Abs(IB[i]);
                    maxIndex = i;
                }
            }

            // Standard deviation of the distance residuals with a t − 1 divisor, so at least two
            // accepted rows are needed.
            pCompOut.m_dStdFBBIB = System.Math.Sqrt(sum / (t - 1));

            // predOffset becomes old minus new coefficients, and offsetmag is the Euclidean length
            // of that change.
            predOffset[0] -= pMap.dA_minus;
            predOffset[1] -= pMap.dB_minus;
            predOffset[2] -= pMap.dD_minus;

            offsetmag = System.Math.Sqrt(predOffset[0] * predOffset[0] + predOffset[1] * predOffset[1] + predOffset[2] * predOffset[2]);


            // With classification on, only the size of the coefficient change is tested, and no
            // measurement is demoted.
            if ((nFlagClassify != 0) && (offsetmag > 1.308E-7))
                flag = 2;

            // With classification off and a spread above 1.27E-5, row maxIndex is located again by
            // replaying the fit loop's order and tests.
            if ((nFlagClassify == 0) && (pCompOut.m_dStdFBBIB > 1.27E-5))
            {
                l = 0;
                for (i = 0; i < nCountBalls; i++)
                {
                    for (j = i + 1; j < nCountBalls; j++)
                    {
                        for (k = 0; k < nCountViews; k++)
                        {
                            p = i + k * nCountBalls;
                            q = j + k * nCountBalls;
                            if (pVec[p].Confidence > 50 && pVec[q].Confidence > 50)
                            {
                                if (System.Math.Abs(pVec[p].El - pVec[q].El) > 0.17455)
                                {
                                    if (l == maxIndex)
                                    {
                                        // Confidence 50 fails the > 50 test in later fits, so both
                                        // measurements of that pair in that view drop out. After
                                        // this, l is past maxIndex, so only one pair is demoted;
                                        // break leaves only the view loop.
                                        pVec[p].Confidence = 50;
                                        pVec[q].Confidence = 50;
                                        flag = 1;
                                        l++;
                                        break;
                                    }
                                    else
                                        l++;
                                }
                            }
                        }
                    }
                }
            }
            // Flags 1 and 2 need opposite values of nFlagClassify, so they never occur together.
            return flag;
        }


        /// <summary>
        /// Fits 12 coefficients (dAx, dAy and the dA1_, dA2_ and dA3_ terms), or 16 when nFC_FFC is
        /// 1, adding the four dAz_ harmonic terms. Only pairs whose pnAzIB entry is 0 are used;
        /// pnAzIB has one entry per ball pair in i &lt; j order. Writes m_dStdaxay and returns 0,
        /// 21, 26 or 47 (26 + 21).
        /// </summary>
        private int CalculateFFCaxy123(CalDriveFileMeasurement[] pVecIn, int nCountBalls, int nCountViews, int[] pnAzIB, TMapper pMap, CompOut pCompOut, int nFlagClassify, int nFC_FFC)
        {
            int i, j, k, l, of;
            int d = 0;
            int p, q;
            int t = 0;
            int c;
            int count = 0;

            int p1 = 0;
            int p2 = 0;

            int flag = 0;

            // nFCoefs sets the size of A, B and X: 12 by default, 16 with nFC_FFC equal to 1.
            int nFCoefs = 12;
            double sina1, sina2, cosa1, cosa2, sin2a1, sin2a2, cos2a2, cos2a1, sinAz1, sinAz2, cosAz1, cosAz2, sin2Az1, sin2Az2, cos2Az2, cos2Az1, sin3Az1, sin3Az2, cos3Az1, cos3Az2;
            double sin4Az1 = 0, sin4Az2 = 0, cos4Az1 = 0, cos4Az2 = 0;
            double maxAbsV = -100;
            double rmsaxay = 0;

            double v111, v112, v121, v122, v131, v132, v141, v142, v231, v232, v331, v332, v431, v432, v531, v532, v611, v612, v621, v622, v631, v632, v641, v642, v711, v712;
            double dZ, dX, dY;
            double meanIB, meanV1, meanV2, meanV3, meanV4, meanV5, meanV6, meanV7, meanV8, meanV9, meanV10, meanV11, meanV12;
            double meanV13 = 0, meanV14 = 0, meanV15 = 0, meanV16 = 0;


            if (nFC_FFC == 1)
                nFCoefs = 16;

            // c is the same upper bound on rows as in CalculateFCKIB: ball pairs times views.
            c = (nCountBalls * (nCountBalls - 1) * nCountViews) / 2;
            CalDriveFileMeasurement pM1, pM2;
            double[] IB = new double[c];
            // empIB is not used in the fit. The second pass uses it to buffer distances recomputed
            // with the new coefficients.
            double[] empIB = new double[c];
            double[] v1 = new double[c];
            double[] v2 = new double[c];
            double[] v3 = new double[c];
            double[] v4 = new double[c];
            double[] v5 = new double[c];
            double[] v6 = new double[c];
            double[] v7 = new double[c];
            double[] v8 = new double[c];
            double[] v9 = new double[c];
            double[] v10 = new double[c];
            double[] v11 = new double[c];
            double[] v12 = new double[c];
            double[] v_2AzS = new double[c];
            double[] v_2AzC = new double[c];
            double[] v_4AzS = new double[c];
            double[] v_4AzC = new double[c];
            double[] B = new double[nFCoefs];
            double[] X = new double[nFCoefs];
            double[,] A = new double[nFCoefs, nFCoefs];
            // Always 16 slots, so the final comparison includes the harmonic terms even when they
            // are not refitted.
            double[] predFCoef = new double[16];


            // Snapshot of the prior coefficients, compared with the fitted ones after the solve.
            predFCoef[0] = pMap.dAx;
            predFCoef[1] = pMap.dAy;
            predFCoef[2] = pMap.dA1_a1;//dA1
            predFCoef[3] = pMap.dA1_b1;//dB1
            predFCoef[4] = pMap.dA1_a3;
            predFCoef[5] = pMap.dA1_b3;
            predFCoef[6] = pMap.dA2_a3;//dA2
            predFCoef[7] = pMap.dA2_b3;//dB2
            predFCoef[8] = pMap.dA3_a1;
            predFCoef[9] = pMap.dA3_b1;
            predFCoef[10] = pMap.dA3_a3;
            predFCoef[11] = pMap.dA3_b3;
            predFCoef[12] = pMap.dAz_2AzS;
            predFCoef[13] = pMap.dAz_2AzC;
            predFCoef[14] = pMap.dAz_4AzS;
            predFCoef[15] = pMap.dAz_4AzC;

            // Zeroing makes the calibrations in the fit loop leave these terms out, so the
            // solution gives their whole values.
            pMap.dAx = 0;
            pMap.dAy = 0;
            pMap.dA1_a1 = 0;
            pMap.dA1_b1 = 0;
            pMap.dA1_a3 = 0;
            pMap.dA1_b3 = 0;
            pMap.dA2_a3 = 0;
            pMap.dA2_b3 = 0;
            pMap.dA3_a1 = 0;
            pMap.dA3_b1 = 0;
            pMap.dA3_a3 = 0;
            pMap.dA3_b3 = 0;

            // The four harmonic terms are zeroed and refitted only in 16-coefficient mode;
            // otherwise the mapper keeps their values unchanged.
            if (nFC_FFC == 1)
            {
                pMap.dAz_2AzS = 0;
                pMap.dAz_2AzC = 0;
                pMap.dAz_4AzS = 0;
                pMap.dAz_4AzC = 0;
            }

            for (i = 0; i < nCountBalls; i++)
            {
                for (j = i + 1; j < nCountBalls; j++)
                {
                    // Pairs with a nonzero pnAzIB[d] are skipped entirely, but d still advances at
                    // the end of each pair.
                    if (pnAzIB[d] == 0)
                    {
                        // of counts this pair's accepted views, which is the length of its block
                        // of rows ending at t.
                        of = 0;
                        for (k = 0; k < nCountViews; k++)
                        {
                            p = i + k * nCountBalls;
                            q = j + k * nCountBalls;
                            pM1 = new CalDriveFileMeasurement(pVecIn[p]);
                            pM1.Calibrate(pMap);
                            pM2 = new CalDriveFileMeasurement(pVecIn[q]);
                            pM2.Calibrate(pMap);

                            // Uses the angle a = PIo4 − El/2 and its double, plus multiples 1 to 3
                            // of Az (and 4 when the harmonics are fitted), for each point.
                            sina1 = Math.Sin(PIo4 - pM1.El / 2);
                            sina2 = Math.Sin(PIo4 - pM2.El / 2);
                            cosa1 = Math.Cos(PIo4 - pM1.El / 2);
                            cosa2 = Math.Cos(PIo4 - pM2.El / 2);
                            sin2a1 = Math.Sin(2 * (PIo4 - pM1.El / 2));
                            sin2a2 = Math.Sin(2 * (PIo4 - pM2.El / 2));
                            cos2a2 = Math.Cos(2 * (PIo4 - pM2.El / 2));
                            cos2a1 = Math.Cos(2 * (PIo4 - pM1.El / 2));

                            sinAz1 = Math.Sin(pM1.Az);
                            sinAz2 = Math.Sin(pM2.Az);
                            cosAz1 = Math.Cos(pM1.Az);
                            cosAz2 = Math.Cos(pM2.Az);
                            sin2Az1 = Math.Sin(2 * pM1.Az);
                            sin2Az2 = Math.Sin(2 * pM2.Az);
                            cos2Az2 = Math.Cos(2 * pM2.Az);
                            cos2Az1 = Math.Cos(2 * pM1.Az);
                            sin3Az1 = Math.Sin(3 * pM1.Az);
                            sin3Az2 = Math.Sin(3 * pM2.Az);
                            cos3Az1 = Math.Cos(3 * pM1.Az);
                            cos3Az2 = Math.Cos(3 * pM2.Az);
                            if (nFC_FFC == 1)
                            {
                                sin4Az1 = Math.Sin(4 * pM1.Az);
                                sin4Az2 = Math.Sin(4 * pM2.Az);
                                cos4Az1 = Math.Cos(4 * pM1.Az);
                                cos4Az2 = Math.Cos(4 * pM2.Az);
                            }

                            // Per-point factors built from Range and those trig terms; in each
                            // column the second point's factor is subtracted from the first
                            // point's and multiplied by dZ, dX or dY.
                            v111 = -pM1.Range * cosa1 * cosa1 * sin2Az1;
                            v112 = -pM2.Range * cosa2 * cosa2 * sin2Az2;
                            v121 = pM1.Range * (cos2a1 * sinAz1 * sinAz1 - cosAz1 * cosAz1);
                            v122 = pM2.Range * (cos2a2 * sinAz2 * sinAz2 - cosAz2 * cosAz2);
                            v131 = pM1.Range * sin2a1 * sinAz1;
                            v132 = pM2.Range * sin2a2 * sinAz2;
                            v141 = -pM1.Range * (cos2a1 * cosAz1 * cosAz1 - sinAz1 * sinAz1);
                            v142 = -pM2.Range * (cos2a2 * cosAz2 * cosAz2 - sinAz2 * sinAz2);
                            v231 = pM1.Range * cosa1 * cosa1 * sin2Az1;
                            v232 = pM2.Range * cosa2 * cosa2 * sin2Az2;
                            v331 = pM1.Range * sin2a1 * cosAz1;
                            v332 = pM2.Range * sin2a2 * cosAz2;
                            v431 = 2 * pM1.Range * sina1 * sina1 * sinAz1;
                            v432 = 2 * pM2.Range * sina2 * sina2 * sinAz2;
                            v531 = 2 * pM1.Range * sina1 * sina1 * cosAz1;
                            v532 = 2 * pM2.Range * sina2 * sina2 * cosAz2;
                            v611 = 2 * pM1.Range * cos2a1 * cosAz1;
                            v612 = 2 * pM2.Range * cos2a2 * cosAz2;
                            v621 = -2 * pM1.Range * cos2a1 * sinAz1;
                            v622 = -2 * pM2.Range * cos2a2 * sinAz2;
                            v631 = -2 * pM1.Range * sin2a1;
                            v632 = -2 * pM2.Range * sin2a2;
                            v641 = -2 * pM1.Range * sina1 * sinAz1;
                            v642 = -2 * pM2.Range * sina2 * sinAz2;
                            v711 = -2 * pM1.Range * sina1 * cosAz1;
                            v712 = -2 * pM2.Range * sina2 * cosAz2;

                            dZ = pM1.Z - pM2.Z;
                            dX = pM1.X - pM2.X;
                            dY = pM1.Y - pM2.Y;

                            // This test reads the calibrated copies' Confidence, while the second
                            // pass reads pVecIn; unlike CalculateFCKIB, there is no elevation
                            // test.
                            if (pM1.Confidence > 50 && pM2.Confidence > 50)
                            {
                                IB[t] = dZ * dZ + dX * dX + dY * dY;

                                // v1..v12 follow the order of X[0]..X[11]; e.g. v3 to v6 weight
                                // the v431 and v531 factors by sin Az, cos Az, sin 3Az and cos 3Az
                                // of each point.
                                v1[t] = 2 * ((dZ * (v111 - v112) + dX * (v121 - v122) + dY * (v131 - v132)));
                                v2[t] = 2 * ((dZ * (v141 - v142) + dX * (v231 - v232) + dY * (v331 - v332)));
                                v3[t] = 2 * (dZ * (v431 * sinAz1 - v432 * sinAz2) + dX * (v531 * sinAz1 - v532 * sinAz2));
                                v4[t] = 2 * (dZ * (v431 * cosAz1 - v432 * cosAz2) + dX * (v531 * cosAz1 - v532 * cosAz2));
                                v5[t] = 2 * (dZ * (v431 * sin3Az1 - v432 * sin3Az2) + dX * (v531 * sin3Az1 - v532 * sin3Az2));
                                v6[t] = 2 * (dZ * (v431 * cos3Az1 - v432 * cos3Az2) + dX * (v531 * cos3Az1 - v532 * cos3Az2));
                                v7[t] = 2 * (dZ * (v611 * sin3Az1 - v612 * sin3Az2) + dX * (v621 * sin3Az1 - v622 * sin3Az2) + dY * (v631 * sin3Az1 - v632 * sin3Az2));
                                v8[t] = 2 * (dZ * (v611 * cos3Az1 - v612 * cos3Az2) + dX * (v621 * cos3Az1 - v622 * cos3Az2) + dY * (v631 * cos3Az1 - v632 * cos3Az2));


                                v9[t] = 2 * (dZ * (v641 * sinAz1 - v642 * sinAz2) + dX * (v711 * sinAz1 - v712 * sinAz2));
                                v10[t] = 2 * (dZ * (v641 * cosAz1 - v642 * cosAz2) + dX * (v711 * cosAz1 - v712 * cosAz2));
                                v11[t] = 2 * (dZ * (v641 * sin3Az1 - v642 * sin3Az2) + dX * (v711 * sin3Az1 - v712 * sin3Az2));
                                v12[t] = 2 * (dZ * (v641 * cos3Az1 - v642 * cos3Az2) + dX * (v711 * cos3Az1 - v712 * cos3Az2));

                                if (nFC_FFC == 1)
                                {
                                    // Each harmonic column is 2·(dZ·(X₁·h₁ − X₂·h₂) − dX·(Z₁·h₁ −
                                    // Z₂·h₂)), where h is the sine or cosine of 2Az or 4Az for
                                    // each point.
                                    v_2AzS[t] = 2 * ((dZ * (pM1.X * sin2Az1 - pM2.X * sin2Az2)) - (dX * (pM1.Z * sin2Az1 - pM2.Z * sin2Az2)));
                                    v_2AzC[t] = 2 * ((dZ * (pM1.X * cos2Az1 - pM2.X * cos2Az2)) - (dX * (pM1.Z * cos2Az1 - pM2.Z * cos2Az2)));

                                    v_4AzS[t] = 2 * ((dZ * (pM1.X * sin4Az1 - pM2.X * sin4Az2)) - (dX * (pM1.Z * sin4Az1 - pM2.Z * sin4Az2)));
                                    v_4AzC[t] = 2 * ((dZ * (pM1.X * cos4Az1 - pM2.X * cos4Az2)) - (dX * (pM1.Z * cos4Az1 - pM2.Z * cos4Az2)));
                                }
                                t++;
                                of++;
                            }
                        }
                        // A pair's block is kept only with three or more accepted views.
                        // Subtracting the block mean from IB and every column removes anything
                        // constant for that pair, so the fit uses only how the squared distance
                        // varies across views and needs no reference distance. A block with fewer
                        // views is dropped by winding t back, and the next pair overwrites it.
                        if (of > 2)
                        {
                            // of now marks the block start; e.g. t = 17 with 4 accepted views
                            // gives 13, covering rows 13 to 16.
                            of = t - of;
                            meanIB = Average(IB, of, t);
                            meanV1 = Average(v1, of, t);
                            meanV2 = Average(v2, of, t);
                            meanV3 = Average(v3, of, t);
                            meanV4 = Average(v4, of, t);
                            meanV5 = Average(v5, of, t);
                            meanV6 = Average(v6, of, t);
                            meanV7 = Average(v7, of, t);
                            meanV8 = Average(v8, of, t);
                            meanV9 = Average(v9, of, t);
                            meanV10 = Average(v10, of, t);
                            meanV11 = Average(v11, of, t);
                            meanV12 = Average(v12, of, t);
                            if (nFC_FFC == 1)
                            {
                                meanV13 = Average(v_2AzS, of, t);
                                meanV14 = Average(v_2AzC, of, t);
                                meanV15 = Average(v_4AzS, of, t);
                                meanV16 = Average(v_4AzC, of, t);
                            }
                            for (l = of; l < t; l++)
                            {
                                IB[l] = IB[l] - meanIB;
                                v1[l] = v1[l] - meanV1;
                                v2[l] = v2[l] - meanV2;
                                v3[l] = v3[l] - meanV3;
                                v4[l] = v4[l] - meanV4;
                                v5[l] = v5[l] - meanV5;
                                v6[l] = v6[l] - meanV6;
                                v7[l] = v7[l] - meanV7;
                                v8[l] = v8[l] - meanV8;
                                v9[l] = v9[l] - meanV9;
                                v10[l] = v10[l] - meanV10;
                                v11[l] = v11[l] - meanV11;
                                v12[l] = v12[l] - meanV12;
                                if (nFC_FFC == 1)
                                {
                                    v_2AzS[l] = v_2AzS[l] - meanV13;
                                    v_2AzC[l] = v_2AzC[l] - meanV14;
                                    v_4AzS[l] = v_4AzS[l] - meanV15;
                                    v_4AzC[l] = v_4AzC[l] - meanV16;
                                }
                            }
                        }
                        else
                            t = t - of;

                    }
                    d++;


                }
            }

            // Upper triangle of the averaged normal equations, with B built from products with the
            // centered IB; the lower triangle is mirrored after the 16-coefficient block.
            A[0, 0] = AverageProduct(v1, v1, 0, t);
            A[0, 1] = AverageProduct(v1, v2, 0, t);
            A[0, 2] = AverageProduct(v1, v3, 0, t);
            A[0, 3] = AverageProduct(v1, v4, 0, t);
            A[0, 4] = AverageProduct(v1, v5, 0, t);
            A[0, 5] = AverageProduct(v1, v6, 0, t);
            A[0, 6] = AverageProduct(v1, v7, 0, t);
            A[0, 7] = AverageProduct(v1, v8, 0, t);
            A[0, 8] = AverageProduct(v1, v9, 0, t);
            A[0, 9] = AverageProduct(v1, v10, 0, t);
            A[0, 10] = AverageProduct(v1, v11, 0, t);
            A[0, 11] = AverageProduct(v1, v12, 0, t);
            B[0] = AverageProduct(v1, IB, 0, t);
            A[1, 1] = AverageProduct(v2, v2, 0, t);
            A[1, 2] = AverageProduct(v2, v3, 0, t);
            A[1, 3] = AverageProduct(v2, v4, 0, t);
            A[1, 4] = AverageProduct(v2, v5, 0, t);
            A[1, 5] = AverageProduct(v2, v6, 0, t);
            A[1, 6] = AverageProduct(v2, v7, 0, t);
            A[1, 7] = AverageProduct(v2, v8, 0, t);
            A[1, 8] = AverageProduct(v2, v9, 0, t);
            A[1, 9] = AverageProduct(v2, v10, 0, t);
            A[1, 10] = AverageProduct(v2, v11, 0, t);
            A[1, 11] = AverageProduct(v2, v12, 0, t);
            B[1] = AverageProduct(v2, IB, 0, t);
            A[2, 2] = AverageProduct(v3, v3, 0, t);
            A[2, 3] = AverageProduct(v3, v4, 0, t);
            A[2, 4] = AverageProduct(v3, v5, 0, t);
            A[2, 5] = AverageProduct(v3, v6, 0, t);
            A[2, 6] = AverageProduct(v3, v7, 0, t);
            A[2, 7] = AverageProduct(v3, v8, 0, t);
            A[2, 8] = AverageProduct(v3, v9, 0, t);
            A[2, 9] = AverageProduct(v3, v10, 0, t);
            A[2, 10] = AverageProduct(v3, v11, 0, t);
            A[2, 11] = AverageProduct(v3, v12, 0, t);
            B[2] = AverageProduct(v3, IB, 0, t);
            A[3, 3] = AverageProduct(v4, v4, 0, t);
            A[3, 4] = AverageProduct(v4, v5, 0, t);
            A[3, 5] = AverageProduct(v4, v6, 0, t);
            A[3, 6] = AverageProduct(v4, v7, 0, t);
            A[3, 7] = AverageProduct(v4, v8, 0, t);
            A[3, 8] = AverageProduct(v4, v9, 0, t);
            A[3, 9] = AverageProduct(v4, v10, 0, t);
            A[3, 10] = AverageProduct(v4, v11, 0, t);
            A[3, 11] = AverageProduct(v4, v12, 0, t);
            B[3] = AverageProduct(v4, IB, 0, t);
            A[4, 4] = AverageProduct(v5, v5, 0, t);
            A[4, 5] = AverageProduct(v5, v6, 0, t);
            A[4, 6] = AverageProduct(v5, v7, 0, t);
            A[4, 7] = AverageProduct(v5, v8, 0, t);
            A[4, 8] = AverageProduct(v5, v9, 0, t);
            A[4, 9] = AverageProduct(v5, v10, 0, t);
            A[4, 10] = AverageProduct(v5, v11, 0, t);
            A[4, 11] = AverageProduct(v5, v12, 0, t);
            B[4] = AverageProduct(v5, IB, 0, t);
            A[5, 5] = AverageProduct(v6, v6, 0, t);
            A[5, 6] = AverageProduct(v6, v7, 0, t);
            A[5, 7] = AverageProduct(v6, v8, 0, t);
            A[5, 8] = AverageProduct(v6, v9, 0, t);
            A[5, 9] = AverageProduct(v6, v10, 0, t);
            A[5, 10] = AverageProduct(v6, v11, 0, t);
            A[5, 11] = AverageProduct(v6, v12, 0, t);
            B[5] = AverageProduct(v6, IB, 0, t);
            A[6, 6] = AverageProduct(v7, v7, 0, t);
            A[6, 7] = AverageProduct(v7, v8, 0, t);
            A[6, 8] = AverageProduct(v7, v9, 0, t);
            A[6, 9] = AverageProduct(v7, v10, 0, t);
            A[6, 10] = AverageProduct(v7, v11, 0, t);
            A[6, 11] = AverageProduct(v7, v12, 0, t);
            B[6] = AverageProduct(v7, IB, 0, t);
            A[7, 7] = AverageProduct(v8, v8, 0, t);
            A[7, 8] = AverageProduct(v8, v9, 0, t);
            A[7, 9] = AverageProduct(v8, v10, 0, t);
            A[7, 10] = AverageProduct(v8, v11, 0, t);
            A[7, 11] = AverageProduct(v8, v12, 0, t);
            B[7] = AverageProduct(v8, IB, 0, t);
            A[8, 8] = AverageProduct(v9, v9, 0, t);
            A[8, 9] = AverageProduct(v9, v10, 0, t);
            A[8, 10] = AverageProduct(v9, v11, 0, t);
            A[8, 11] = AverageProduct(v9, v12, 0, t);
            B[8] = AverageProduct(v9, IB, 0, t);
            A[9, 9] = AverageProduct(v10, v10, 0, t);
            A[9, 10] = AverageProduct(v10, v11, 0, t);
            A[9, 11] = AverageProduct(v10, v12, 0, t);
            B[9] = AverageProduct(v10, IB, 0, t);
            A[10, 10] = AverageProduct(v11, v11, 0, t);
            A[10, 11] = AverageProduct(v11, v12, 0, t);
            B[10] = AverageProduct(v11, IB, 0, t);
            A[11, 11] = AverageProduct(v12, v12, 0, t);
            B[11] = AverageProduct(v12, IB, 0, t);
            // Extra rows and columns for the four harmonic terms, only in 16-coefficient mode.
            if (nFC_FFC == 1)
            {
                A[0, 12] = AverageProduct(v1, v_2AzS, 0, t);
                A[0, 13] = AverageProduct(v1, v_2AzC, 0, t);
                A[0, 14] = AverageProduct(v1, v_4AzS, 0, t);
                A[0, 15] = AverageProduct(v1, v_4AzC, 0, t);
                A[1, 12] = AverageProduct(v2, v_2AzS, 0, t);
                A[1, 13] = AverageProduct(v2, v_2AzC, 0, t);
                A[1, 14] = AverageProduct(v2, v_4AzS, 0, t);
                A[1, 15] = AverageProduct(v2, v_4AzC, 0, t);
                A[2, 12] = AverageProduct(v3, v_2AzS, 0, t);
                A[2, 13] = AverageProduct(v3, v_2AzC, 0, t);
                A[2, 14] = AverageProduct(v3, v_4AzS, 0, t);
                A[2, 15] = AverageProduct(v3, v_4AzC, 0, t);
                A[3, 12] = AverageProduct(v4, v_2AzS, 0, t);
                A[3, 13] = AverageProduct(v4, v_2AzC, 0, t);
                A[3, 14] = AverageProduct(v4, v_4AzS, 0, t);
                A[3, 15] = AverageProduct(v4, v_4AzC, 0, t);
                A[4, 12] = AverageProduct(v5, v_2AzS, 0, t);
                A[4, 13] = AverageProduct(v5, v_2AzC, 0, t);
                A[4, 14] = AverageProduct(v5, v_4AzS, 0, t);
                A[4, 15] = AverageProduct(v5, v_4AzC, 0, t);
                A[5, 12] = AverageProduct(v6, v_2AzS, 0, t);
                A[5, 13] = AverageProduct(v6, v_2AzC, 0, t);
                A[5, 14] = AverageProduct(v6, v_4AzS, 0, t);
                A[5, 15] = AverageProduct(v6, v_4AzC, 0, t);
                A[6, 12] = AverageProduct(v7, v_2AzS, 0, t);
                A[6, 13] = AverageProduct(v7, v_2AzC, 0, t);
                A[6, 14] = AverageProduct(v7, v_4AzS, 0, t);
                A[6, 15] = AverageProduct(v7, v_4AzC, 0, t);
                A[7, 12] = AverageProduct(v8, v_2AzS, 0, t);
                A[7, 13] = AverageProduct(v8, v_2AzC, 0, t);
                A[7, 14] = AverageProduct(v8, v_4AzS, 0, t);
                A[7, 15] = AverageProduct(v8, v_4AzC, 0, t);
                A[8, 12] = AverageProduct(v9, v_2AzS, 0, t);
                A[8, 13] = AverageProduct(v9, v_2AzC, 0, t);
                A[8, 14] = AverageProduct(v9, v_4AzS, 0, t);
                A[8, 15] = AverageProduct(v9, v_4AzC, 0, t);
                A[9, 12] = AverageProduct(v10, v_2AzS, 0, t);
                A[9, 13] = AverageProduct(v10, v_2AzC, 0, t);
                A[9, 14] = AverageProduct(v10, v_4AzS, 0, t);
                A[9, 15] = AverageProduct(v10, v_4AzC, 0, t);
                A[10, 12] = AverageProduct(v11, v_2AzS, 0, t);
                A[10, 13] = AverageProduct(v11, v_2AzC, 0, t);
                A[10, 14] = AverageProduct(v11, v_4AzS, 0, t);
                A[10, 15] = AverageProduct(v11, v_4AzC, 0, t);
                A[11, 12] = AverageProduct(v12, v_2AzS, 0, t);
                A[11, 13] = AverageProduct(v12, v_2AzC, 0, t);
                A[11, 14] = AverageProduct(v12, v_4AzS, 0, t);
                A[11, 15] = AverageProduct(v12, v_4AzC, 0, t);
                A[12, 12] = AverageProduct(v_2AzS, v_2AzS, 0, t);
                A[12, 13] = AverageProduct(v_2AzS, v_2AzC, 0, t);
                A[12, 14] = AverageProduct(v_2AzS, v_4AzS, 0, t);
                A[12, 15] = AverageProduct(v_2AzS, v_4AzC, 0, t);
                B[12] = AverageProduct(v_2AzS, IB, 0, t);
                A[13, 13] = AverageProduct(v_2AzC, v_2AzC, 0, t);
                A[13, 14] = AverageProduct(v_2AzC, v_4AzS, 0, t);
                A[13, 15] = AverageProduct(v_2AzC, v_4AzC, 0, t);
                B[13] = AverageProduct(v_2AzC, IB, 0, t);
                A[14, 14] = AverageProduct(v_4AzS, v_4AzS, 0, t);
                A[14, 15] = AverageProduct(v_4AzS, v_4AzC, 0, t);
                B[14] = AverageProduct(v_4AzS, IB, 0, t);
                A[15, 15] = AverageProduct(v_4AzC, v_4AzC, 0, t);
                B[15] = AverageProduct(v_4AzC, IB, 0, t);
            }

            // Completes the symmetric matrix for either size before solving.
            for (k = 0; k < nFCoefs; k++)
                for (l = k + 1; l < nFCoefs; l++)
                    A[l, k] = A[k, l];

            double[] residFCoef = new double[16];

            SysLinEq(A, B, X);
            // Each solution value is stored negated and scaled by R2D; X indices follow v1..v12,
            // then v_2AzS, v_2AzC, v_4AzS and v_4AzC.
            pMap.dAx = -R2D * X[0];
            pMap.dAy = -R2D * X[1];
            pMap.dA1_a1 = -R2D * X[2];
            pMap.dA1_b1 = -R2D * X[3];
            pMap.dA1_a3 = -R2D * X[4];
            pMap.dA1_b3 = -R2D * X[5];
            pMap.dA2_a3 = -R2D * X[6];
            pMap.dA2_b3 = -R2D * X[7];
            pMap.dA3_a1 = -R2D * X[8];
            pMap.dA3_b1 = -R2D * X[9];
            pMap.dA3_a3 = -R2D * X[10];
            pMap.dA3_b3 = -R2D * X[11];

            if (nFC_FFC == 1)
            {
                pMap.dAz_2AzS = -R2D * X[12];
                pMap.dAz_2AzC = -R2D * X[13];
                pMap.dAz_4AzS = -R2D * X[14];
                pMap.dAz_4AzC = -R2D * X[15];
            }


            // Absolute change of each coefficient; entries 12 to 15 are zero when nFC_FFC is not
            // 1, because those mapper fields were left untouched.
            residFCoef[0] = Math.Abs(predFCoef[0] - pMap.dAx);
            residFCoef[1] = Math.Abs(predFCoef[1] - pMap.dAy);
            residFCoef[2] = Math.Abs(predFCoef[2] - pMap.dA1_a1);
            residFCoef[3] = Math.Abs(predFCoef[3] - pMap.dA1_b1);
            residFCoef[4] = Math.Abs(predFCoef[4] - pMap.dA1_a3);
            residFCoef[5] = Math.Abs(predFCoef[5] - pMap.dA1_b3);
            residFCoef[6] = Math.Abs(predFCoef[6] - pMap.dA2_a3);
            residFCoef[7] = Math.Abs(predFCoef[7] - pMap.dA2_b3);
            residFCoef[8] = Math.Abs(predFCoef[8] - pMap.dA3_a1);
            residFCoef[9] = Math.Abs(predFCoef[9] - pMap.dA3_b1);
            residFCoef[10] = Math.Abs(predFCoef[10] - pMap.dA3_a3);
            residFCoef[11] = Math.Abs(predFCoef[11] - pMap.dA3_b3);
            residFCoef[12] = Math.Abs(predFCoef[12] - pMap.dAz_2AzS);
            residFCoef[13] = Math.Abs(predFCoef[13] - pMap.dAz_2AzC);
            residFCoef[14] = Math.Abs(predFCoef[14] - pMap.dAz_4AzS);
            residFCoef[15] = Math.Abs(predFCoef[15] - pMap.dAz_4AzC);
            // Starting at −100 makes the maximum come from the 16 non-negative differences.
            double maxFCbias = -100;
            for (i = 0; i < 16; i++)
                if (residFCoef[i] > maxFCbias) { maxFCbias = residFCoef[i]; }

            // Any coefficient moving by more than R2D × DANTH / 50 sets flag 26, whatever
            // nFlagClassify is.
            if (maxFCbias > R2D * DANTH / 50)
                flag = 26;

            // The second pass recomputes plain distances with the updated mapper to measure the
            // remaining spread and find the worst measurement; all counters restart.
            t = 0;
            d = 0;
            count = 0;

            for (i = 0; i < nCountBalls; i++)
            {
                for (j = i + 1; j < nCountBalls; j++)
                {
                    if (pnAzIB[d] == 0)
                    {
                        // count is the number of eligible pairs, used in the coverage test at the
                        // end.
                        count++;
                        of = 0;
                        for (k = 0; k < nCountViews; k++)
                        {
                            p = i + k * nCountBalls;
                            q = j + k * nCountBalls;
                            pM1 = new CalDriveFileMeasurement(pVecIn[p]);
                            pM1.Calibrate(pMap);
                            pM2 = new CalDriveFileMeasurement(pVecIn[q]);
                            pM2.Calibrate(pMap);
                            if (pVecIn[p].Confidence > 50 && pVecIn[q].Confidence > 50)
                            {
                                // This is a calibrated distance, not a squared one.
                                empIB[t] = pM1.Point.Distance(pM2.Point);

                                t++;
                                of++;
                            }
                        }
                        // Same rule of at least three views: the block's distances are centered on
                        // their mean, and their squares are added to rmsaxay.
                        if (of > 2)
                        {
                            of = t - of;
                            double dTmp1 = Average(empIB, of, t);
                            // maxAbsV is not reset per pair, so maxIB stays −1 unless this pair
                            // holds a new overall largest deviation. p1 and p2 therefore end as
                            // the measurements behind the largest deviation across all pairs.
                            int maxIB = -1;
                            for (l = of; l < t; l++)
                            {
                                empIB[l] -= dTmp1;
                                rmsaxay += empIB[l] * empIB[l];
                                if (System.Math.Abs(empIB[l]) > maxAbsV)
                                {
                                    maxAbsV = System.Math.Abs(empIB[l]);
                                    maxIB = l;
                                }
                            }

                            // determining which points to discard if the maximum residual is large.
                            if (maxIB > -1)
                            {
                                // Replays this pair's views with the same confidence test,
                                // advancing of from the block start until it equals maxIB, to map
                                // that row back to measurement indices.
                                k = 0;
                                while (k < nCountViews)
                                {
                                    p = i + (k * nCountBalls);
                                    q = j + (k * nCountBalls);
                                    if (pVecIn[p].Confidence > 50 && pVecIn[q].Confidence > 50)
                                    {
                                        if (maxIB == of)
                                        {
                                            p1 = p;
                                            p2 = q;
                                            break;
                                        }
                                        else
                                        {
                                            of++;
                                        }
                                    }
                                    k++;
                                }
                            }
                        }
                        else
                        {
                            // With fewer than three accepted views, the pair's rows are discarded.
                            t -= of;
                        }
                    }
                    d++;
                }
            }
            // Spread of the centered distances over the kept rows, with a t − 1 divisor.
            pCompOut.m_dStdaxay = Math.Sqrt(rmsaxay / (t - 1));

            // Demotion needs classification off, more than 70% of the possible rows of eligible
            // pairs kept, and a spread above 1.27E-5. For example, 6 pairs × 5 views = 30 possible
            // rows, so t must exceed 21.
            if (nFlagClassify == 0 && t > 0.7 * count * nCountViews
                && pCompOut.m_dStdaxay > 1.27E-5)
            {
                pVecIn[p1].Confidence = 50;
                pVecIn[p2].Confidence = 50;
                // Adding rather than assigning keeps a flag 26 already set, giving 47.
                flag += 21;
            }

            return flag;
        }
    }
}
