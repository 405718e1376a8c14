/*
 * Partial CalCalc methods that quality-check sets of calibration measurements and turn the results
 * into error codes and a final confidence score. Measurements are stored view by view, so entry
 * ball + view * nCountBalls is one ball in one view. The Confidence field is shared state across
 * the methods: values above 50 count as usable, and a rejected entry is set to exactly 50 or
 * lowered by 50. CalculateQC_axy fits two axis values into the TMapper from ball-pair distances by
 * a 2x2 least-squares solve through SysLinEq, and Average, AverageProduct, StdInterball,
 * MeanStdArray and the vector-averaging helpers compute the spreads that FinalValidate grades.
 * Methods return 0 on success or a nonzero code, and the spreads they compute are written into
 * CompOut fields.
 */
namespace Ralronix.CLR.Core
{
    using System;
    using System.Collections.Generic;
    using Ralronix.CLR.MathLibCS;

    using System.Diagnostics;

    /// <summary>
    /// Performs the QC calculations.
    /// </summary>
    public partial class CalCalc
    {
        /// <summary>
        /// Calculates the qc and candidate axay values
        /// </summary>
        int CalculateQC_axy(CalDriveFileMeasurement[] pVecIn, int nCountBalls, int nCountViews, int[] pnAzIB, TMapper pMap, CompOut pCompOut, int nFlagClassify)
        {
            // Pair indices i0 < k, view n and the two row counters u (rows kept over all pairs)
            // and v (rows kept for the current pair) drive both passes below; w collects the
            // return code.
            int k, n, l;
            int i0;
            int cc = 0;
            int r, s;
            int u = 0;
            int v;
            int w = 0;
            int x;
            int i3 = 0, i4 = 0;
            int nPairs;
            int nWorst;
            double di, dj, cil, cjl, s2il, s2jl, c2il, c2jl;
            double sil, sjl, cal, caj, s2al, s2aj;
            double c0xi, c0xj, c0yi, c0yj, c0zi, c0zj;
            double c1xi, c1xj, c1yi, c1yj, c1zi, c1zj;
            double rx, ry, rz;
            double aa, bb, dc, dMean;
            double dSumSq = 0.0;
            double dMaxDev = -100.0;
            double arel; /* returns worst value */
            double[,] A = new double[2, 2]; // 2x2
            double[] B = new double[2]; // 2
            double[] AX = new double[2]; // 2

            // Upper bound on stored rows, one per ball pair per view; for example 4 balls and 3
            // views give 4 * 3 * 3 / 2 = 18 slots.
            x = nCountBalls * (nCountBalls - 1) * nCountViews / 2;

            CalDriveFileMeasurement Vij, Vik;
            double[] d_dist = new double[x], d_dist2 = new double[x], d_c1 = new double[x], d_c2 = new double[x];
            double[] d_xa2 = new double[2];

            // The previous dAx/dAy are saved so the change produced by this fit can be measured
            // later.
            d_xa2[0] = pMap.dAx;
            d_xa2[1] = pMap.dAy;
            // Zeroing both values makes every Calibrate call in the first pass run with no axis
            // correction, so each row's coefficients are measured against an uncorrected baseline.
            pMap.dAx = 0.0; pMap.dAy = 0.0;

            // Pairs are visited in the order (0,1), (0,2), … (1,2), …, which is the same order
            // pnAzIB and the counter cc use; the second pass repeats this order exactly.
            for (i0 = 0; i0 < nCountBalls; i0++)
                for (k = i0 + 1; k < nCountBalls; k++)
                {
                    // Only pairs whose pnAzIB entry is zero take part; cc still advances for
                    // skipped pairs so later entries stay aligned.
                    if (pnAzIB[cc] == 0)
                    {
                        for (v = 0, n = 0; n < nCountViews; n++)
                        {
                            // r and s are the same two balls in view n.
                            r = i0 + n * nCountBalls;
                            s = k + n * nCountBalls;
                            // Calibrate is applied to a new CalDriveFileMeasurement built from the
                            // input entry, not to pVecIn directly.
                            Vij = new CalDriveFileMeasurement(pVecIn[r]);
                            Vij.Calibrate(pMap);

                            Vik = new CalDriveFileMeasurement(pVecIn[s]);
                            Vik.Calibrate(pMap);

                            // Half-angle terms built from PIo4 and the calibrated elevation; their
                            // cosines and double-angle sines and cosines feed the coefficient
                            // formulas below.
                            di = PIo4 - Vij.El / 2.0;
                            dj = PIo4 - Vik.El / 2.0;

                            cil = Math.Cos(di);
                            cjl = Math.Cos(dj);
                            s2il = Math.Sin(2.0 * di);
                            s2jl = Math.Sin(2.0 * dj);
                            c2il = Math.Cos(2.0 * di);
                            c2jl = Math.Cos(2.0 * dj);
                            sil = Math.Sin(Vij.Az);
                            sjl = Math.Sin(Vik.Az);
                            cal = Math.Cos(Vij.Az);
                            caj = Math.Cos(Vik.Az);
                            s2al = Math.Sin(2.0 * Vij.Az);
                            s2aj = Math.Sin(2.0 * Vik.Az);

                            // Each range-scaled term pairs with one axis of the difference vector;
                            // the c0 terms form the column for the first unknown (d_c1) and the c1
                            // terms the column for the second (d_c2).
                            c0xi = -Vij.Range * cil * cil * s2al;
                            c0xj = -Vik.Range * cjl * cjl * s2aj;
                            c0yi = Vij.Range * (c2il * sil * sil - cal * cal);
                            c0yj = Vik.Range * (c2jl * sjl * sjl - caj * caj);
                            c0zi = Vij.Range * s2il * sil;
                            c0zj = Vik.Range * s2jl * sjl;
                            c1xi = -Vij.Range * (c2il * cal * cal - sil * sil);
                            c1xj = -Vik.Range * (c2jl * caj * caj - sjl * sjl);
                            c1yi = Vij.Range * cil * cil * s2al;
                            c1yj = Vik.Range * cjl * cjl * s2aj;
                            c1zi = Vij.Range * s2il * cal;
                            c1zj = Vik.Range * s2jl * caj;

                            // rx takes the Z difference and ry the X difference, so each of rx,
                            // ry, rz pairs with the matching c?x, c?y, c?z terms above.
                            rx = Vij.Z - Vik.Z;
                            ry = Vij.X - Vik.X;
                            rz = Vij.Y - Vik.Y;

                            // A row is kept only when both calibrated measurements have confidence
                            // above 50; u and v advance together so the pair's rows occupy the
                            // last v slots before u.
                            if (Vij.Confidence > 50.0)
                                if (Vik.Confidence > 50.0)
                                    //
                                    // Keep values for statistical calculations
                                    //
                                {
                                    // Squared separation of the two balls, the right-hand side of
                                    // the linearised system.
                                    d_dist[u] = rx * rx + ry * ry + rz * rz;
                                    // Each coefficient is 2 r·Δc for its column, the first-order
                                    // change in squared distance per unit of that unknown.
                                    d_c1[u] = 2.0 * (rx * (c0xi - c0xj) + ry * (c0yi - c0yj) + rz * (c0zi - c0zj));
                                    d_c2[u] = 2.0 * (rx * (c1xi - c1xj) + ry * (c1yi - c1yj) + rz * (c1zi - c1zj));
                                    u++;
                                    v++;
                                }
                        }
                        // A pair needs at least 3 usable views; otherwise its rows are dropped by
                        // rewinding u by v.
                        if (v > 2)
                        {
                            // v becomes this pair's first row index; for example, if u is 10 after
                            // 4 rows were added, rows 6 to 9 belong to the pair.
                            v = u - v;
                            //
                            // Compute mean values and offsets for the given IB to be consistent
                            // with the rest of the measurements
                            //
                            aa = Average(d_dist, v, u);
                            bb = Average(d_c1, v, u);
                            dc = Average(d_c2, v, u);

                            // Subtracting the pair's own means removes its unknown true
                            // separation, so only the variation across views drives the fit.
                            for (l = v; l < u; l++)
                            {
                                d_dist[l] -= aa;
                                d_c1[l] -= bb;
                                d_c2[l] -= dc;
                            }
                        }
                        else u -= v;
                    }
                    // Advances for every pair, used or not, to stay in step with pnAzIB.
                    cc++;
                }
            //
            // Solve the LSQ system
            //
            A[0, 0] = AverageProduct(d_c1, d_c1, 0, u);
            A[0, 1] = AverageProduct(d_c1, d_c2, 0, u);
            B[0] = AverageProduct(d_c1, d_dist, 0, u);
            A[1, 1] = AverageProduct(d_c2, d_c2, 0, u);
            B[1] = AverageProduct(d_c2, d_dist, 0, u);
            // Mirrors the upper triangle into the lower so A is symmetric before solving.
            for (l = 0; l < 2; l++)
                for (n = l + 1; n < 2; n++)
                    A[n, l] = A[l, n];

            // SysLinEq overwrites A and B and writes the two-element solution into AX.
            SysLinEq(A, B, AX);

            // The solution is negated and scaled by R2D before being stored back into pMap; the
            // second pass calibrates with these new values.
            pMap.dAx = -R2D * AX[0];
            pMap.dAy = -R2D * AX[1];
            // d_xa2 now holds the absolute change from the values pMap had on entry; arel becomes
            // the larger of the two.
            d_xa2[0] = Math.Abs(d_xa2[0] - pMap.dAx);
            d_xa2[1] = Math.Abs(d_xa2[1] - pMap.dAy);

            for (arel = -100.0, l = 0; l < 2; l++)
                if (d_xa2[l] > arel) arel = d_xa2[l];

            // A change larger than R2D * DANTH / 50 sets code 26.
            if (arel > R2D * DANTH / 50.0) w = 26;

            //
            //Compute the worst stdbp value 	
            //
            u = 0;
            // Second pass: counters are reset and the same pair walk recomputes true distances
            // with the updated pMap.
            cc = 0;
            nPairs = 0;
            for (i0 = 0; i0 < nCountBalls; i0++)
                for (k = i0 + 1; k < nCountBalls; k++)
                {
                    if (pnAzIB[cc] == 0)
                    {
                        // nPairs counts every pair selected by pnAzIB, whether or not it has
                        // enough views, and is used for the 70% row check later.
                        nPairs++;
                        for (v = 0, n = 0; n < nCountViews; n++)
                        {
                            r = i0 + n * nCountBalls;
                            s = k + n * nCountBalls;
                            Vij = new CalDriveFileMeasurement(pVecIn[r]);
                            Vij.Calibrate(pMap);

                            Vik = new CalDriveFileMeasurement(pVecIn[s]);
                            Vik.Calibrate(pMap);

                            // The test reads pVecIn's confidence, which is the same value copied
                            // into Vij and Vik.
                            if (pVecIn[r].Confidence > 50.0)
                                if (pVecIn[s].Confidence > 50.0)
                                    //
                                    // Keep values for statistical calculations
                                    // Compute the distances
                                    //
                                {
                                    // Stores the plain Euclidean distance between the two
                                    // calibrated points; each pair's rows are centred below.
                                    d_dist2[u] = Vij.Point.Distance(Vik.Point);
                                    u++;
                                    v++;
                                }
                        }

                        // The same 3-view minimum as in the first pass; shorter pairs are
                        // discarded by rewinding u.
                        if (v > 2)
                        {
                            v = u - v;

                            // Each pair is centred on its own mean distance, so dSumSq collects
                            // deviations across all pairs without mixing their different
                            // separations.
                            dMean = Average(d_dist2, v, u);
                            //
                            // Compute mean values and offsets for the given IB to be consistent with the rest of the measurements
                            //
                            nWorst = -1;
                            // dMaxDev is not reset between pairs, so nWorst is set only when a row
                            // of this pair beats every earlier deviation; i3 and i4 end up naming
                            // the single worst row overall.
                            for (l = v; l < u; l++)
                            {
                                d_dist2[l] -= dMean;
                                dSumSq += d_dist2[l] * d_dist2[l];
                                if (Math.Abs(d_dist2[l]) > dMaxDev)
                                {
                                    dMaxDev = Math.Abs(d_dist2[l]);
                                    nWorst = l;
                                }
                            }

                            // Maps the worst row back to input indices by walking the views again
                            // with v counting qualifying rows from the pair's first row index;
                            // when it reaches nWorst, r and s are the two measurements of that
                            // row.
                            if (nWorst > -1)
                                for (n = 0; n < nCountViews; n++)
                                {
                                    r = i0 + n * nCountBalls;
                                    s = k + n * nCountBalls;
                                    if (pVecIn[r].Confidence > 50.0)
                                        if (pVecIn[s].Confidence > 50.0)
                                        {
                                            if (nWorst == v)
                                            {
                                                i4 = r;
                                                i3 = s;
                                                break;
                                            }
                                            v++;
                                        }
                                }

                        }
                        else u -= v;
                    }
                    cc++;
                }
            // Sample standard deviation of all centred distances kept in this pass.
            pCompOut.m_dStdaxay = Math.Sqrt(dSumSq / (u - 1));

            // Flags the worst pair only when classification is off, more than 70% of the possible
            // pair-views were kept, and the spread exceeds 1.27e-5.
            if (nFlagClassify == 0 && u > 0.7 * nPairs * nCountViews && pCompOut.m_dStdaxay > 1.27e-5)
            //
            // No classified data and excessive std(axay)
            //
            {
                // Setting confidence to exactly 50 fails every "> 50" test, removing both
                // measurements from later passes; i3 and i4 are 0 if no worst row was found.
                pVecIn[i4].Confidence = 50.0;
                pVecIn[i3].Confidence = 50.0;
                // Adds 21 on top of any 26 set earlier, so the code can be 0, 21, 26 or 47.
                w += 21;
            }
            //
            return w;
        }


        /// <summary>
        /// Finds the set of candidate IB173 measurement pairs.
        /// </summary>
        int ClassifyPairs(CalDriveFileMeasurement[] pVec, ref CalDriveFileMeasurement[] pVec_pairs, int n1, int n2, int nFlagUpdate)
        {
            // Entries i + n1 and i + n2 are read relative to each trihedral entry i.
            int a = pVec.Length;
            int i0 = 0;
            List<CalDriveFileMeasurement> vecPairsList = new List<CalDriveFileMeasurement>();

            int w;
            int i;

            // 19 is returned unless enough matching triplets are found.
            w = 19;
            // The bound keeps i + n2 below a; a match needs a trihedral at i and two front-site
            // shiny tooling balls above 50 confidence at offsets n1 and n2.
            for (i = 0; i < a - n2; i++)
                if (pVec[i].TargetType == TargetType.TGT_TRIHEDRAL_110)
                    if (pVec[i + n1].TargetType == TargetType.TGT_TOOLING_BALL_SHINY)
                        if (pVec[i + n1].FrontSite)
                            if (pVec[i + n2].TargetType == TargetType.TGT_TOOLING_BALL_SHINY)
                                if (pVec[i + n2].FrontSite)
                                    if (pVec[i + n1].Confidence > 50.0)
                                        if (pVec[i + n2].Confidence > 50.0)
                                        {
                                            // With nFlagUpdate 0, the i0-th stored pair in
                                            // pVec_pairs is read at indices 2*i0 and 2*i0+1, and
                                            // each current measurement whose stored counterpart is
                                            // at or below 50 is lowered by 50, dropping it out of
                                            // the usable range.
                                            if (nFlagUpdate == 0)
                                            {
                                                if (pVec_pairs[2 * i0].Confidence <= 50.0)
                                                    if (pVec[i + n1].Confidence > 50.0)
                                                        pVec[i + n1].Confidence -= 50.0;
                                                if (pVec_pairs[2 * i0 + 1].Confidence <= 50.0)
                                                    if (pVec[i + n2].Confidence > 50.0)
                                                        pVec[i + n2].Confidence -= 50.0;
                                            }
                                            else
                                            {
                                                // With nFlagUpdate above 0, copies of both balls are
                                                // appended, two per match, building the new pairs
                                                // array.
                                                vecPairsList.Add(new CalDriveFileMeasurement(pVec[i + n1]));
                                                vecPairsList.Add(new CalDriveFileMeasurement(pVec[i + n2]));
                                            }
                                            // i0 counts matches in both modes and doubles as the
                                            // index into the stored pairs.
                                            i0++;
                                        }
            // More than NEQMIN matches clears the error code.
            if (i0 > NEQMIN)
                w = 0;
            // pVec_pairs is replaced only in update mode; in mode 0 it is read but left as it was.
            if (nFlagUpdate > 0)
                pVec_pairs = vecPairsList.ToArray();
            return w;
        }


        /// <summary>
        /// Finds the candidate outside balls (FBBs)
        /// </summary>
        int ClassifyOutside(CalDriveFileMeasurement[] pVecOut1, CalDriveFileMeasurement[] pVecOut2, CalDriveFileMeasurement[] pVecOut)
        {
            // Each outside array holds two balls per measurement, so n1 / 2 and n2 / 2 are the
            // measurement counts passed to the averaging helpers.
            int n1 = pVecOut1.Length;
            int n2 = pVecOut2.Length;
            int j;
            int i;
            int w = 0, i0 = 0;
            double[] d_err = new double[2];

            CalDriveFileMeasurement[] vec_aux = new CalDriveFileMeasurement[2];

            //
            // Pair of outside balls list
            //
            w = AverageVectorArray(vec_aux, pVecOut1, 2, n1 / 2, d_err);           /* produces averages */
            // The loop stops when RefineVectorArray rejects nothing or after the counter limit;
            // with n1 = 20 the limit is 6, so Refine runs at most 7 times.
            if (w == 0)
            {
                while (RefineVectorArray(vec_aux, pVecOut1, 2, n1 / 2, d_err) > 0 && i0 < n1 / 2 - 4) i0++;

                // Each of the two balls whose remaining spread exceeds 1.27e-5 adds 10 to the
                // code.
                for (j = 0; j < 2; j++)
                    if (d_err[j] > 1.27e-5)
                        w = w + 10;
            }

            // The first set's averaged balls go to pVecOut[0] and [1], the second set's to [2] and
            // [3].
            pVecOut[0] = new CalDriveFileMeasurement(vec_aux[0]);
            pVecOut[1] = new CalDriveFileMeasurement(vec_aux[1]);

            i0 = 0;
            // w is assigned again from the second set's averaging.
            w = AverageVectorArray(vec_aux, pVecOut2, 2, n2 / 2, d_err);
            if (w == 0)
            {
                while (RefineVectorArray(vec_aux, pVecOut2, 2, n2 / 2, d_err) > 0 && i0 < n1 / 2 - 4) i0++;

                // Each ball of the second set above the threshold adds 11.
                for (j = 0; j < 2; j++)
                    if (d_err[j] > 1.27e-5) w = w + 11;
            }

            pVecOut[2] = new CalDriveFileMeasurement(vec_aux[0]);
            pVecOut[3] = new CalDriveFileMeasurement(vec_aux[1]);	/* keep candidates	*/
            // Entries set to exactly 50 by refinement are raised to 60, which passes the "> 50"
            // tests used elsewhere in this class.
            for (i = 0; i < n1; i++)
                if (pVecOut1[i].Confidence == 50.0)
                    pVecOut1[i].Confidence = 60.0;
            for (i = 0; i < n2; i++)
                if (pVecOut2[i].Confidence == 50.0)
                    pVecOut2[i].Confidence = 60.0;

            return w;
        }


        /// <summary>
        /// Computes a double average over a range of values in an array
        /// </summary>
        static double Average(double[] dArray, int nNi, int nNf)
        {
            // Averages the half-open range [nNi, nNf).
            double u = 0.0;
            for (int i = nNi; i < nNf; i++)
                u += (dArray[i]);
            // An empty range divides 0.0 by 0 and yields NaN.
            return u / (nNf - nNi);
        }

        /// <summary>
        /// Mean of element-wise products over [nNi, nNf); CalculateQC_axy uses it to fill the
        /// normal-equation matrix and right-hand side.
        /// </summary>
        static double AverageProduct(double[] dArray1, double[] dArray2, int nNi, int nNf)
        {
            double u = 0.0;
            for (int i = nNi; i < nNf; i++)
                u += (dArray1[i] * dArray2[i]);
            return u / (nNf - nNi);
        }


        /// <summary>
        /// Grades each spread in pCompOut against a lower and an upper threshold and stores the
        /// resulting score in m_nConf; nFCQC selects the step size and which spreads take part, and
        /// nOut 0 enables trace output.
        /// </summary>
        void FinalValidate(CalDriveFileMeasurement[] pVector, int nCountViews, TMapper pMap, CompOut pCompOut, int nFCQC, int nOut)
        {
            int nCount = pVector.Length;
            // The score w starts at 50 and each passing spread raises it.
            int w = 50, i;
            // c is the score a failing spread drops w to; d is the largest step a spread can add.
            int c = 12, d = 10;
            // a1 and a are the lower thresholds for distance spreads, AZ (scaled by R2D) the lower
            // threshold for angle spreads.
            double a1 = 1.27E-5, a = 6.35E-6, AZ = 3.27E-6;
            //
            // Compute new deviations for checking after calibration
            //
            // Threshold values
            // Reset d (measurement-specific threshold values)
            if (nFCQC == 1) d = 6;
            if (nFCQC == 2) d = 4;
            if (nFCQC == 3) d = 5;
            // The whole if-else chain is guarded by nOut == 0.
            if (nOut == 0)
				if (nFCQC == 3) Trace.WriteLine (" EXP COMP OUTPUT: ");
                else if (nFCQC == 2) Trace.WriteLine (" COMP COMP OUTPUT: ");
                    else if (nFCQC == 1) Trace.WriteLine (" FULL COMP OUTPUT: ");
                        else if (nFCQC == 0) Trace.WriteLine (" QUICK COMP OUTPUT: ");
            // Range spread: above DRTH drops w to c; between a and DRTH the step shrinks as the
            // spread grows; at or below a the full d is added.
            if (pCompOut.m_dStdR_fb > DRTH)
                w = c;
            else
                if (pCompOut.m_dStdR_fb > a)
                w = w + d - (int)(d * (pCompOut.m_dStdR_fb - a) / a) - 1;
            else w = w + d;
            if (nOut == 0)
                Trace.WriteLine (string.Format(" FSBS: std(R)  = {0:R}; LTH = {1:R}; UTH = {2:R} (micron)", 1.0e6 * pCompOut.m_dStdR_fb, 1.0e6 * a, 1.0e6 * DRTH));

            // The pattern for every later spread: above the upper threshold, w becomes c if it was
            // higher, or drops by one if already at or below c. While w stays above c, a spread s
            // over the lower threshold t adds d − (int)(d(s − t)/t) − 1; for example d = 10 and s
            // = 1.5t add 10 − 5 − 1 = 4, while s = 4t adds −21. At or below t, d is added.
            if (pCompOut.m_dStdAz_fb > 2.0 * R2D * DANTH)
                if (w <= c)
                    w--;
                else
                    w = c;
            // Once w has fallen to c or lower, no spread can raise it, and each later failure only
            // lowers it further.
            if (w > c)
                if (pCompOut.m_dStdAz_fb > R2D * AZ)
                    w = w + d - (int)(d * (pCompOut.m_dStdAz_fb - R2D * AZ) / (R2D * AZ)) - 1;
                else
                    w = w + d;
            if (nOut == 0)
                Trace.WriteLine (string.Format(" FSBS: std(Az)  = {0:R}; LTH = {1:R}; UTH = {2:R} (mdeg)", 1000.0 * pCompOut.m_dStdAz_fb, 1000.0 * R2D * AZ, 2000.0 * R2D * DANTH));

            if (pCompOut.m_dStdEl_fb > 2.0 * R2D * DANTH)
                if (w <= c)
                    w--;
                else
                    w = c;
            if (w > c)
                if (pCompOut.m_dStdEl_fb > R2D * AZ)
                    w = w + d - (int)(d * (pCompOut.m_dStdEl_fb - R2D * AZ) / (R2D * AZ)) - 1;
                else
                    w = w + d;
            if (nOut == 0)
                Trace.WriteLine(string.Format (" FSBS: std(El)  = {0:R}; LTH = {1:R}; UTH = {2:R} (mdeg)", (1000.0 * pCompOut.m_dStdEl_fb), (1000.0 * R2D * AZ), (2000.0 * R2D * DANTH)));
            // The x0y0 spread is graded in every mode except 0.
            if (nFCQC != 0)
            {
                if (pCompOut.m_dStdx0y0 > 50.8e-06)
                    if (w <= c)
                        w--;
                    else
                        w = c;
                if (w > c)
                    if (pCompOut.m_dStdx0y0 > a1)
                        w = w + d - (int)(d * (pCompOut.m_dStdx0y0 - a1) / a1) - 1;
                    else
                        w = w + d;
                if (nOut == 0)
                    Trace.WriteLine(string.Format (" std(IB_x0y0)  = {0:R}; LTH = {1:R}; UTH = {2:R} (micron)",1.0e6 * pCompOut.m_dStdx0y0, (1.0e6 * a1), (50.8e-6 * 1.0e6)));
            }
            // The axay spread set by CalculateQC_axy is graded in every mode.
            if (pCompOut.m_dStdaxay > 50.8e-06)
                if (w <= c)
                    w--;
                else
                    w = c;
            if (w > c)
                if (pCompOut.m_dStdaxay > a1)
                    w = w + d - (int)(d * (pCompOut.m_dStdaxay - a1) / a1) - 1;
                else
                    w = w + d;
            if (nOut == 0)
                Trace.WriteLine(string.Format (" std(IB_axay)  = {0:R}; LTH = {1:R}; UTH = {2:R}",(1.0e6 * pCompOut.m_dStdaxay), (1.0e6 * a1), (50.8e-6 * 1.0e6)));

            // Fiber separations

            CalDriveFileMeasurement[] vectNom = new CalDriveFileMeasurement[nCount];
            // Calibrated copies keep pVector unchanged while inter-ball spreads are computed.
            for (i = 0; i < nCount; i++)
            {
                vectNom[i] = new CalDriveFileMeasurement(pVector[i]);
                vectNom[i].Calibrate(pMap);
            }

            // All four calls fill CompOut fields for both sites, but only m_dStdInside_f_out
            // (front site, flag 1) is graded below.
            StdInterball(vectNom, nCountViews, true, pCompOut, 0);
            StdInterball(vectNom, nCountViews, false, pCompOut, 0);
            StdInterball(vectNom, nCountViews, true, pCompOut, 1);
            StdInterball(vectNom, nCountViews, false, pCompOut, 1);
            // Same grading as above, applied to the front-site inter-ball spread.
            if (pCompOut.m_dStdInside_f_out > 50.8e-06)
                if (w <= c)
                    w = w - 1;
                else
                    w = c;
            if (w > c)
                if (pCompOut.m_dStdInside_f_out > a1)
                    w = w + d - (int)(d * (pCompOut.m_dStdInside_f_out - a1) / a1) - 1;
                else
                    w = w + d;
            if (nOut == 0)
                Trace.WriteLine(string.Format ("std(FS IB)  = {0:R}; LTH = {1:R}; UTH = {2:R} (micron)", (1.0e6 * pCompOut.m_dStdInside_f_out), (1.0e6 * a1), (50.8e-6 * 1.0e6)));

            // Modes 1 to 3 also grade the inside and outside spreads.
            if (nFCQC >= 1)
            {
                if (pCompOut.m_dStd2 > 50.8e-06)
                    if (w <= c)
                        w--;
                    else
                        w = c;
                if (w > c)
                    if (pCompOut.m_dStd2 > a1)
                        w = w + d - (int)(d * (pCompOut.m_dStd2 - a1) / a1) - 1;
                    else
                        w = w + d;
                if (nOut == 0)
                    Trace.WriteLine(string.Format ("std(IN)  = {0:R}; LTH = {1:R}; UTH = {2:R} (micron)", (1.0e6 * pCompOut.m_dStd2) , (1.0e6 * a1), ( 50.8e-6 * 1.0e6)));
                if (pCompOut.m_dStdOutside > DRTH)
                    if (w <= c)
                        w--;
                    else
                        w = c;
                if (w > c)
                    if (pCompOut.m_dStdOutside > a)
                        w = w + d - (int)(d * (pCompOut.m_dStdOutside - a) / a) - 1;
                    else
                        w = w + d;
                if (nOut == 0)
                    Trace.WriteLine(string.Format (" std(OUT)  = {0:R}; LTH = {1:R}; UTH = {2:R} (micron)",(1.0e6 * pCompOut.m_dStdOutside) , (1.0e6 * a) ,(1.0e6 * DRTH)));
            }

            // Modes 2 and 3 also grade the extra inside and outside spreads.
            if (nFCQC >= 2)
            {
                if (pCompOut.m_dStd_cm > 50.8e-06)
                    if (w <= c)
                        w = w - 1;
                    else
                        w = c;
                if (w > c)
                    if (pCompOut.m_dStd_cm > a1)
                        w = w + d - (int)(d * (pCompOut.m_dStd_cm - a1) / a1) - 1;
                    else
                        w = w + d;
                if (nOut == 0)
                    Trace.WriteLine(string.Format (" std(ExtraIN) = {0:R}; LTH = {1:R}; UTH = {2:R} (micron)",(1.0e6 * pCompOut.m_dStd_cm), (1.0e6 * a1), (50.8e-6*1.0e6)));
                if (pCompOut.m_dStdExtraOutside > DRTH)
                    if (w <= c)
                        w--;
                    else
                        w = c;
                if (w > c)
                    if (pCompOut.m_dStdExtraOutside > a)
                        w = w + d - (int)(d * (pCompOut.m_dStdExtraOutside - a) / a) - 1;
                    else
                        w = w + d;
                if (nOut == 0)
                    Trace.WriteLine(string.Format ("std(ExtraOUT)  = {0:R}; LTH = {1:R}; UTH = {2:R} (micron)",(1.0e6 * pCompOut.m_dStdExtraOutside),(1.0e6 * a),(1.0e6 * DRTH)));
            }

            // The FBB spreads are graded only in mode 2.
            if (nFCQC == 2)
            {
                if (pCompOut.m_dStdElFBB_fb > 2.0 * R2D * DANTH)
                    if (w <= c)
                        w--;
                    else
                        w = c;
                if (w > c)
                    if (pCompOut.m_dStdElFBB_fb > R2D * AZ)
                        w = w + d - (int)(d * (pCompOut.m_dStdElFBB_fb - R2D * AZ) / (R2D * AZ)) - 1;
                    else
                        w = w + d;
                if (nOut == 0)
                    Trace.WriteLine(string.Format (" FBB FSBS: std(El)  = {0:R}; LTH = {1:R}; UTH = {2:R} (mdeg)", ( (1000.0 * pCompOut.m_dStdElFBB_fb)), (1000.0 * R2D * AZ), (2000.0 * R2D * DANTH)));
                if (pCompOut.m_dStdFBBIB > 50.8e-06)
                    if (w <= c)
                        w--;
                    else
                        w = c;
                if (w > c)
                    if (pCompOut.m_dStdFBBIB > a1)
                        w = w + d - (int)(d * (pCompOut.m_dStdFBBIB - a1) / a1) - 1;
                    else
                        w = w + d;
                if (nOut == 0)
                    Trace.WriteLine(string.Format (" std(FBB IB)  = {0:R}; LTH = {1:R}; UTH = {2:R} (micron)", (1.0e6 * pCompOut.m_dStdFBBIB) , (1.0e6 * a1) ,(50.8e-6 * 1.0e6)));
            }

            // The final score is stored in CompOut.
            pCompOut.m_nConf = w;
            if (nOut == 0)
                Trace.WriteLine(string.Format (" CONFIDENCE = {0}", pCompOut.m_nConf));
        }


        /// <summary>
        /// Linear equation solver. Solves a system of linear equations
        /// </summary>
        public static void SysLinEq(double[,] a, double[] b, double[] x)
        {
            // The system size comes from x's length; a and b are overwritten.
            int n = x.Length;
            int i, j, k;
            // Elimination runs from the last index down, with no pivoting, so a zero diagonal
            // entry divides by zero. Entry a[k, j] is the coefficient of x[k] in equation j, so a
            // symmetric matrix like CalculateQC_axy's gives the ordinary solution.
            for (i = n - 1; i > 0; i--)
                for (j = 0; j < i; j++)
                {
                    b[j] = b[j] - a[i, j] * b[i] / a[i, i];
                    for (k = 0; k < i; k++)
                        a[k, j] = a[k, j] - a[i, j] * a[k, i] / a[i, i];
                }

            // Substitution then runs upward from x[0]. For n = 2 this gives x0 = (b0 −
            // a10·b1/a11)/(a00 − a10·a01/a11) and x1 = (b1 − a01·x0)/a11.
            x[0] = b[0] / a[0, 0];
            for (j = 1; j <= n - 1; j++)
            {
                double d0 = 0;
                for (k = 0; k < j; k++)
                    d0 = d0 + (x[k] * a[k, j]);
                x[j] = (b[j] - d0) / a[j, j];
            }
        }


        /// <summary>
        /// Computes the mean and standard deviation of the interball distance for either the front or back sites
        /// </summary>
        int StdInterball(CalDriveFileMeasurement[] pVecIn, int nCountViews, bool bFrontSite, CompOut pCompOut, int nFlagUpdate)
        {
            // Returns 0 when at least one ball pair produced a spread, otherwise 29.
            int nCount = pVecIn.Length;

            int i, i0, i1, i2;
            int n = 0, nPairs = 0;
            int i3, i4;
            // With nFlagUpdate 0 the threshold is −50, so any confidence above −50 counts; with
            // nFlagUpdate above 0 only values above 80 count.
            int nMinConfidence = -50;
            double d0 = 0.0;
            double djll, dill;
            double[] d_dist = new double[nCountViews];

            // nFlagUpdate also decides which CompOut fields receive the results below.
            if (nFlagUpdate > 0)
                nMinConfidence = 80;
            // i3 is the number of entries per view; offsets i1 < i2 start at 1 and are tested on
            // the first view block, so the pair must be shiny tooling balls on the requested site.
            for (i3 = nCount / nCountViews, i1 = 1; i1 < i3; i1++)
                for (i2 = i1 + 1; i2 < i3; i2++)
                    if (pVecIn[i1].TargetType == TargetType.TGT_TOOLING_BALL_SHINY)
                        if (pVecIn[i1].FrontSite == bFrontSite)
                            if (pVecIn[i2].TargetType == TargetType.TGT_TOOLING_BALL_SHINY)
                                if (pVecIn[i2].FrontSite == bFrontSite)
                                {
                                    // For each trihedral entry i0, the balls at i0 + i1 and i0 +
                                    // i2 are measured; d_dist holds one distance per qualifying
                                    // trihedral, up to nCountViews.
                                    for (i4 = 0, i0 = 0; i0 < nCount; i0++)
                                        if (pVecIn[i0].TargetType == TargetType.TGT_TRIHEDRAL_110)
                                            if (pVecIn[i0 + i1].Confidence > nMinConfidence)
                                                if (pVecIn[i0 + i2].Confidence > nMinConfidence)
                                                {
                                                    d_dist[i4] = pVecIn[i0 + i1].Point.Distance(pVecIn[i0 + i2].Point);
                                                    i4++;
                                                }
                                    // A pair needs more than two distances; its standard deviation
                                    // goes into the sum, and its mean and worst index are
                                    // discarded.
                                    if (i4 > 2)
                                    {
                                        // The out parameter i is overwritten here and reset before
                                        // returning.
                                        MeanStdArray(d_dist, i4, out dill, out djll, out i);
                                        nPairs++;
                                        d0 += djll;
                                    }
                                }

            // d0 becomes the mean of the per-pair deviations; n counts every qualifying ball entry
            // on the site across all views.
            if (nPairs > 0)
            {
                // The count uses the same site and confidence rules as the pair selection.
                for (i0 = 0; i0 < nCount; i0++)
                    if (pVecIn[i0].TargetType == TargetType.TGT_TOOLING_BALL_SHINY)
                        if (pVecIn[i0].FrontSite == bFrontSite)
                            if (pVecIn[i0].Confidence > nMinConfidence)
                                n++;
                // For example, three pairs with deviations 2, 3 and 4 micron give 3 micron.
                d0 /= nPairs;
                if (bFrontSite)
                    if (nFlagUpdate == 0)
                    {
                        pCompOut.m_dStdInside_f = d0;
                        pCompOut.m_n_f = n;
                    }
                if (!bFrontSite)
                    if (nFlagUpdate == 0)
                    {
                        pCompOut.m_dStdInside_b = d0;
                        pCompOut.m_n_b = n;
                    }
                if (bFrontSite)
                    if (nFlagUpdate > 0)
                    {
                        pCompOut.m_dStdInside_f_out = d0;
                        pCompOut.m_n_f_out = n;
                    }
                if (!bFrontSite)
                    if (nFlagUpdate > 0)
                    {
                        pCompOut.m_dStdInside_b_out = d0;
                        pCompOut.m_n_b_out = n;
                    }
                i = 0;
            }
            else
            {
                // No pair had enough distances; CompOut is left unchanged.
                i = 29;
            }
            return i;
        }


        /// <summary>
        /// Calculates the mean and standard deviation of an array (used to calculate std(R_FS))
        /// </summary>
        int MeanStdArray(double[] pdArray, int nCount, out double pdArrayMean, out double pdArrayStd, out int pnOut)
        {
            // The out parameters are zeroed first so the early return still leaves defined values.
            pdArrayMean = pdArrayStd = 0.0;
            pnOut = 0;

            double dArrayMean = 0.0, dArrayStd = 0.0;
            double d2;
            double d_max = -1000.0;
            // An empty array returns 1; callers that check only the out values see zeros.
            if (nCount < 1)
                return 1;

            int i0;
            for (i0 = 0; i0 < nCount; i0++)
                dArrayMean = dArrayMean + pdArray[i0];
            dArrayMean = dArrayMean / nCount;
            for (i0 = 0; i0 < nCount; i0++)
            {
                // pnOut ends as the index of the largest absolute deviation, the first one on
                // ties.
                d2 = Math.Abs(dArrayMean - pdArray[i0]);
                dArrayStd = dArrayStd + d2 * d2;
                if (d2 > d_max)
                {
                    d_max = d2;
                    pnOut = i0;
                };
            }
            // Sample deviation with divisor nCount − 1; with one value this is 0/0, giving NaN.
            dArrayStd = Math.Sqrt(Math.Abs(dArrayStd / (nCount - 1)));
            pdArrayMean = dArrayMean;
            pdArrayStd = dArrayStd;
            return 0;
        }


        /// <summary>
        /// Calculates angle between 2 points (ie between 2 vectors)
        /// </summary>
        static double InterVectorAngle(CalDriveFileMeasurement Vec1, CalDriveFileMeasurement Vec2)
        {
            // Angle in radians from the dot product divided by the two Range values, so Range must
            // match each point's length; rounding past ±1 makes Math.Acos return NaN.
            return Math.Acos((Vec1.Point.X * Vec2.Point.X + Vec1.Point.Y * Vec2.Point.Y + Vec1.Point.Z * Vec2.Point.Z) / (Vec1.Range * Vec2.Range));
        }

        /// <summary>
        /// Calculates the average vector of a CalDriveFileMeasurement array
        /// </summary>
        int AverageVectorArray(CalDriveFileMeasurement[] pVec_av, CalDriveFileMeasurement[] pVec, int nCountBalls, int nCountMeas, double[] d_stdBP)
        {
            // i counts balls with no usable measurement and is returned; 0 means every ball was
            // averaged.
            int i = 0;
            int j, k;
            int n = 0;

            // Average the vector
            for (j = 0; j < nCountBalls; j++)
            {
                // Each average is built from the ball's first entry, keeping its other fields, and
                // then has its summed fields cleared.
                pVec_av [j] = new CalDriveFileMeasurement (pVec [j]);
                pVec_av [j].Range = 0.0;
                pVec_av [j].Az = 0.0;
                pVec_av [j].El = 0.0;
                pVec_av [j].Confidence = 99.0;
                pVec_av [j].Temperature = 0.0;
                n = 0;
                for (k = 0; k < nCountMeas; k++)
                {
                    int i1 = j + k * nCountBalls;
                    // Only measurements above 50 confidence enter the sums.
                    if (pVec [i1].Confidence > 50.0)
                    {
                        pVec_av [j].Range = pVec_av [j].Range + pVec [i1].Range;
                        pVec_av [j].Az = pVec_av [j].Az + pVec [i1].Az;
                        pVec_av [j].El = pVec_av [j].El + pVec [i1].El;
                        pVec_av [j].Temperature = pVec_av [j].Temperature + pVec [i1].Temperature;
                        n++;
                    }
                }
                // Range, Az and El are averaged component by component, and the Cartesian point is
                // rebuilt from them below.
                if (n > 0)
                {
                    pVec_av [j].Range /= n;
                    pVec_av [j].Az /= n;
                    pVec_av [j].El /= n;
                    pVec_av [j].Temperature = pVec_av [j].Temperature / n;
                }
                else // no qualified measurement at all                                                             
                {
                    // Confidence 1 marks a ball without data, so the deviation pass below skips
                    // it.
                    i = i + 1;
                    pVec_av [j].Confidence = 1.0;
                    continue;
                }
            }

            //
            //STDBP =  sum_U(PHOTO[j][k]-MEAN[j])^2/(N-N_A-1)
            //
            for (j = 0; j < nCountBalls; j++)
            {
                // The deviation is the root of summed squared 3D distances from the averaged point
                // over n − 1 usable measurements.
                d_stdBP [j] = 0.0;
                if (pVec_av [j].Confidence > 50.0)
                {
                    // The average's Point and each used measurement's Point are rebuilt from their
                    // AER values, so distances agree with the averaged angles and ranges.
                    pVec_av [j].Point = pVec_av [j].AER.ToAsiPoint3D ();					/* Added 03/24/04 to ensure Cartesian/AER consistency	*/
                    n = 0;
                    for (k = 0; k < nCountMeas; k++)
                    {
                        int i1 = j + k * nCountBalls;
                        if (pVec [i1].Confidence > 50.0)
                        {
                            n++;
                            pVec [i1].Point = pVec [i1].AER.ToAsiPoint3D ();				/* Added 03/24/04 to ensure Cartesian/AER consistency	*/
                            double tx, ty, tz;
                            tx = pVec_av [j].X - pVec [i1].X;
                            ty = pVec_av [j].Y - pVec [i1].Y;
                            tz = pVec_av [j].Z - pVec [i1].Z;
                            d_stdBP [j] = d_stdBP [j] + (tx * tx + ty * ty + tz * tz);
                        }
                    }
                }
                // One usable measurement makes the divisor zero.
                d_stdBP [j] = Math.Sqrt (d_stdBP [j] / (n - 1));
            }
            return i;
        }


        /// <summary>
        /// Refines a vector array. Rejects the outliers in the array
        /// </summary>
        int RefineVectorArray(CalDriveFileMeasurement[] pVec_av, CalDriveFileMeasurement[] pVec, int nCountBalls, int nCountMeas, double[] d_stdBP)
        {
            int i, j, k;
            int n = 0;
            int nOut = 0;
            double d0;
            // Only balls whose spread exceeds DRTH / 4 lose a measurement, and at most one per
            // ball per call.
            for (i = 0; i < nCountBalls; i++)
                if (d_stdBP[i] > DRTH / 4.0)
                {
                    d0 = -100.0;
                    // Finds the usable measurement farthest from the ball's averaged point.
                    for (j = 0; j < nCountMeas; j++)
                    {
                        k = i + j * nCountBalls;
                        if (pVec[k].Confidence > 50.0)
                        {
                            double dist = pVec[k].Point.Distance(pVec_av[i].Point);

                            if (dist > d0)
                            {
                                d0 = dist;
                                n = k;
                            }
                        }
                    }
                    {
                        // Confidence 50 fails every "> 50" test, so the next averaging excludes
                        // this measurement.
                        pVec[n].Confidence = 50.0;
                        nOut++;
                    }
                }
            // Averages and d_stdBP are recomputed in place, which is what lets ClassifyOutside's
            // loop see the reduced spread.
            if (nOut > 0)
                AverageVectorArray(pVec_av, pVec, nCountBalls, nCountMeas, d_stdBP);
            return nOut;
        }


        /// <summary>
        /// Computes swing angle residuals and determines if there are 2 arrays of 5 FBBs (ie back/front outside data sets), in order to be able to compute FBB-FBB distances.
        /// </summary>
        public static int EvaluateOutside(CalDriveFileMeasurement[] pVecNom, AsiABGTransformationMatrix pParms, CompOut pCompOut)
        {
            //	Checks whether we have two sets of FBB and returns further comments.
            //	It also finds the pair of FBBs closest to the BP.
            //  The pair is then used as reference for the aax calculations.
            //  
            int nCount = pVecNom.Length;
            int i, j;
            // Return code: 2 means no non-trihedral pair is within DANOUTH, 1 means some pair is
            // within it, 0 means such a pair is also more than 4.0 apart.
            int pnEvaluateOutside = 2;
            double d0;
            double angle_min = 10000.0;
            double angle;
            // a scratch array of CalDriveFileMeasurement for nondestructive manipulation
            CalDriveFileMeasurement[] nomObs = new CalDriveFileMeasurement [nCount];
            // The work is done on copies so pVecNom itself is left unchanged.
            for (i = 0; i < nCount; i++)
            {
                nomObs [i] = new CalDriveFileMeasurement (pVecNom [i]);
                // With a transform, each copy's Point is pParms applied to the nominal point, and
                // its AER is rebuilt from that point so Range stays consistent with it for
                // InterVectorAngle.
                if (pParms != null)
                {
                    nomObs [i].Point = pParms.Multiply (pVecNom [i].PointNom);
                    nomObs [i].AER = AzElRange.FromPoint (nomObs [i].Point);
                }
            }

            // Every unordered pair of non-trihedral entries is examined.
            for (i = 0; i < nCount; i++)
                for (j = i + 1; j < nCount; j++)
                    if (nomObs[i].TargetType != TargetType.TGT_TRIHEDRAL_110)
                        if (nomObs[j].TargetType != TargetType.TGT_TRIHEDRAL_110)
                            //
                            // None of the 2 vectors are BP (trihedral target)
                            //
                        {
                            // The angle and the distance are both taken between the transformed
                            // points.
                            angle = InterVectorAngle(nomObs[i], nomObs[j]);
                            d0 =  nomObs[i].Point .Distance(nomObs[j].Point);
                            // Only pairs under the angle threshold can change the result.
                            if (Math.Abs(angle) < DANOUTH)
                            // If angle initially < 20 degree, then check which 2 FBBs are receiving light (ie receiving light from outside measurement point)
                            //
                            {
                                // Once the code has reached 0, a later close pair cannot raise it
                                // back to 1.
                                if (pnEvaluateOutside != 0)
                                    pnEvaluateOutside = 1;

                                // Among pairs farther apart than 4.0, only a smaller angle than
                                // any seen so far replaces the stored pair.
                                if ((d0 > 4.0)
                                    //
                                    // If there are at least 2 FBB points receiving light
                                    //
                                    && (Math.Abs(angle) < angle_min))
                                // If they haven't been checked already for the outisde points. (angle_min gets set to the angle just reviewed)
                                //
                                {
                                    // For example, pairs at angles 0.3 and then 0.2, both farther
                                    // apart than 4.0, store the second pair's indices.
                                    pnEvaluateOutside = 0;
                                    angle_min = Math.Abs(angle);
                                    pCompOut.m_n1_d2 = i; pCompOut.m_n2_d2 = j;
                                }  // Store the corresponding points, but don't exit loops, keep looking for more FBBs.	
                            }
                        }

            // The stored indices are meaningful only when 0 is returned.
            return pnEvaluateOutside;
        }
    }
}
