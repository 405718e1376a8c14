/*
 * Re-estimates the 24 axis-correction parameters of a TMapper from ball measurements taken in
 * several views, then grades the result and may mark the worst measurement pair so later runs skip
 * it. CalculateFFC6axy123 saves and zeroes the map, calibrates every enabled ball pair in every
 * view against it, and builds one row per pair-view where both confidences exceed 50: a squared
 * separation plus 24 derivative terms. Each separation's rows are centered on their own mean, so
 * only variation across views counts. Averaged products of these columns form symmetric normal
 * equations that SysLinEq solves, and the negated, R2D-scaled solution is written back into the
 * map. A second pass recalibrates with the new map, measures how each separation's distance
 * spreads across views, writes the standard deviation to pCompOut, and returns 26 when any
 * parameter moved more than R2D * DANTH / 50, plus 21 when it bumps a pair.
 */
using System;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
	/// <summary>
	/// Summary description for CalCalc.
	/// </summary>
	///
	public partial class CalCalc
	{
		///////////////////////////////////////////////////////////////////////////////
		/// CalculateFFC6axy123
		///
		/// Processes data for axis vector calibration using the 6-axy redundancy
		/// method.  The map parameters are cleared, the normal equations built from
		/// all ball separations are solved, and the map is loaded with the new
		/// estimate.  The largest change against the starting map parameters and
		/// the standard deviation of the separations are used to classify the
		/// drive result.
		///
		/// Arguments:	pVecIn - array of drive measurements
		///				nCountBalls - number of balls per view
		///				nCountViews - number of views
		///				pnAzIB - flags per ball separation, 0 means the
		///						 separation is used
		///				pMap - the map whose parameters are recalculated
		///				pCompOut - the output computation result structure
		///				nFlagClassify - 0 allows the worst pair of balls to be bumped
		///
		/// Returns:	0 on success,
		///				26 if the map changed too much, plus 21 if balls were bumped
		/////////////////////////////////////////////////////////////////////////////////
		private int CalculateFFC6axy123(
			CalDriveFileMeasurement[] pVecIn,
			int nCountBalls,
			int nCountViews,
			int[] pnAzIB,
			TMapper pMap,
			CompOut pCompOut,
			int nFlagClassify)
		{
			// i is the row counter shared by all separations: it counts kept pair-view rows and is
			// rolled back when a separation has too few. nSepArg walks pnAzIB in pair order. j
			// counts qualifying views for one separation and later becomes that separation's block
			// start.
			int i, m, n, j, k, nCountSep, nSepArg = 0, ret = 0;
			int iDistMax, nB, nM, nM2;
			// iBallMax and iBallMax2 start at 0 and change only when the second pass locates a new
			// worst deviation.
			int iBallMax = 0, iBallMax2 = 0;
			double d2b, sd2, az1, az2;
			double cosz, cosz2, cos2z, cos2z2, cos3z, cos3z2, cos4z, cos4z2, cos5z, cos5z2, cos6z, cos6z2;
			double cosh, cosh2, cos2h, cos2h2;
			double sinz, sinz2, sin2z, sin2z2, sin3z, sin3z2, sin4z, sin4z2, sin5z, sin5z2, sin6z, sin6z2;
			double sinh, sinh2, sin2h, sin2h2;
			double c1, c2, c3, c4, c5, c6, c7, c8, c9, c10, c11, c12;
			double[] d, d2;
			double[] d2g, d3, d4, d5, d6, d7, d8;
			double[] d9, d10, d11, d12;
			double[] d17, d18, d19, d20, d21, d22, d23;
			double[] dA3_a5, dA3_b5, dA3_a3, dA3_b3, dA3_a1, dA3_b1;
			double a1, a2, del, d1a, d1b, d2a, d4a, d4b, a8, a9, a10, a11, a12;
			// dmax accumulates a sum of squared distance deviations, not a maximum. dMaxErr starts
			// below any absolute value, so the first deviation seen always becomes the largest,
			// and it is never reset between separations.
			double dmax = 0.0, dMaxErr = -100.0;
			CalDriveFileMeasurement vec1, vec2;
			// pdAztableStart first holds the starting map values and is later overwritten with the
			// absolute change of each one; its order matches the map writes after SysLinEq.
			double[] pdAztableStart = new double[24];
			// NDp fixes the number of unknowns: dTD is the NDp by NDp normal matrix, pXYZerr its
			// right-hand side and pdAbcd the solution.
			int NDp = 24;  // size of derivative array
			double[] pdAbcd = new double[NDp];
			double[] pXYZerr = new double[NDp];
			double[,] dTD = new double[NDp,NDp];
			
			// Load the pdAztableStart array with the map parameters
			// before they are changed
			pdAztableStart[0] = pMap.dAx;
			pdAztableStart[1] = pMap.dAy;
			pdAztableStart[2] = pMap.dA1_a1;
			pdAztableStart[3] = pMap.dA1_b1;
			pdAztableStart[4] = pMap.dA1_a3;
			pdAztableStart[5] = pMap.dA1_b3;
			pdAztableStart[6] = pMap.dA2_a3;
			pdAztableStart[7] = pMap.dA2_b3;
			pdAztableStart[8] = pMap.dA3_a1;
			pdAztableStart[9] = pMap.dA3_b1;
			pdAztableStart[10] = pMap.dA3_a3;
			pdAztableStart[11] = pMap.dA3_b3;
			pdAztableStart[12] = pMap.dAz_2AzS;
			pdAztableStart[13] = pMap.dAz_2AzC;
			pdAztableStart[14] = pMap.dAz_4AzS;
			pdAztableStart[15] = pMap.dAz_4AzC;
			pdAztableStart[16] = pMap.dA1_a5;
			pdAztableStart[17] = pMap.dA1_b5;
			pdAztableStart[18] = pMap.dA2_a5;
			pdAztableStart[19] = pMap.dA2_b5;
			pdAztableStart[20] = pMap.dA3_a5;
			pdAztableStart[21] = pMap.dA3_b5;
			pdAztableStart[22] = pMap.dAz_6AzS;
			pdAztableStart[23] = pMap.dAz_6AzC;

			// initialize the map parameter for recalculation
			pMap.dAx = 0.0;
			pMap.dAy = 0.0;
			pMap.dA1_a1 = 0.0;
			pMap.dA1_b1 = 0.0;
			pMap.dA1_a3 = 0.0;
			pMap.dA1_b3 = 0.0;
			pMap.dA2_a3 = 0.0;
			pMap.dA2_b3 = 0.0;
			pMap.dA3_a1 = 0.0;
			pMap.dA3_b1 = 0.0;
			pMap.dA3_a3 = 0.0;
			pMap.dA3_b3 = 0.0;
			pMap.dAz_2AzS = 0.0;
			pMap.dAz_2AzC = 0.0;
			pMap.dAz_4AzS = 0.0;
			pMap.dAz_4AzC = 0.0;
			pMap.dA1_a5 = 0.0;
			pMap.dA1_b5 = 0.0;
			pMap.dA2_a5 = 0.0;
			pMap.dA2_b5 = 0.0;
			pMap.dA3_a5 = 0.0;
			pMap.dA3_b5 = 0.0;
			pMap.dAz_6AzS = 0.0;
			pMap.dAz_6AzC = 0.0;

			// one data point per ball separation and view
			n = nCountBalls * (nCountBalls - 1) * nCountViews / 2;

			// Worked count: 4 balls and 6 views give 4 * 3 * 6 / 2 = 36 rows, the most the loops
			// can fill, since each kept pair-view writes one row. From the pair loop on, n is
			// reused as the second ball index, so the sizes must be allocated here, before the
			// loop.
			d = new double [n];
			d2 = new double [n];
			d2g = new double [n];
			d3 = new double[n];
			d4 = new double[n];
			d5 = new double[n];
			d6 = new double[n];
			d7 = new double[n];
			d8 = new double[n];
			d9 = new double[n];
			d10 = new double[n];
			d11 = new double[n];
			d12 = new double[n];
			d17 = new double[n];
			d18 = new double[n];
			d19 = new double[n];
			d20 = new double[n];
			d21 = new double[n];
			d22 = new double[n];
			d23 = new double[n];
			dA3_a5 = new double[n];
			dA3_b5 = new double[n];
			dA3_a3 = new double[n];
			dA3_b3 = new double[n];
			dA3_a1 = new double[n];
			dA3_b1 = new double[n];

			// Accumulate the contributions to matrices and right hand side
			// using all the ball separations in all the views.
			i = 0;
			// Pairs are visited with m < n, so for 4 balls nSepArg runs 0 to 5 over (0,1), (0,2),
			// (0,3), (1,2), (1,3), (2,3). pnAzIB must follow this same order and hold one entry
			// per pair.
			for (m = 0; m < nCountBalls; m++)
			{
				for (n = m + 1; n < nCountBalls; n++)
				{
					// A nonzero flag skips the separation entirely, though nSepArg still advances
					// below.
					if (pnAzIB[nSepArg] == 0)
					{
						j = 0;
						for (nB = 0; nB < nCountViews; nB++)
						{
							// Measurements are stored view by view with nCountBalls entries each,
							// so ball m in view nB sits at m + nB * nCountBalls; for example, ball
							// 2 in view 3 with 4 balls is index 14.
							nM = m + nB * nCountBalls;
							nM2 = n + nB * nCountBalls;
							
							vec1 = new CalDriveFileMeasurement(pVecIn[nM]);
							// At this point every map parameter is zero, so Calibrate works from
							// the cleared map and the derivatives are taken about it rather than
							// about the starting values.
							vec1.Calibrate(pMap);
							vec2 = new CalDriveFileMeasurement(pVecIn[nM2]);
							vec2.Calibrate(pMap);
							
							// az1 and az2 come from elevation: half of El subtracted from PIo4.
							// They feed the sinz, cosz, sin2z and cos2z terms only.
							az1 = PIo4 - vec1.El / 2.0;
							az2 = PIo4 - vec2.El / 2.0;
							
							sinz  = Math.Sin(az1);
							sinz2 = Math.Sin(az2);
							cosz  = Math.Cos(az1);
							cosz2 = Math.Cos(az2);

							sin2z  = Math.Sin(2.0 * az1);
							sin2z2 = Math.Sin(2.0 * az2);
							cos2z  = Math.Cos(2.0 * az1);
							cos2z2 = Math.Cos(2.0 * az2);

							// sinh, cosh, sin2h and cos2h use azimuth. Despite their names, the 3z
							// to 6z groups below are also azimuth multiples, not multiples of az1.
							sinh   = Math.Sin(vec1.Az);
							sinh2  = Math.Sin(vec2.Az);
							cosh   = Math.Cos(vec1.Az);
							cosh2  = Math.Cos(vec2.Az);

							sin2h  = Math.Sin(2.0 * vec1.Az);
							sin2h2 = Math.Sin(2.0 * vec2.Az);
							cos2h  = Math.Cos(2.0 * vec1.Az);
							cos2h2 = Math.Cos(2.0 * vec2.Az);

							sin3z  = Math.Sin(3.0 * vec1.Az);
							sin3z2 = Math.Sin(3.0 * vec2.Az);
							cos3z  = Math.Cos(3.0 * vec1.Az);
							cos3z2 = Math.Cos(3.0 * vec2.Az);

							sin4z  = Math.Sin(4.0 * vec1.Az);
							sin4z2 = Math.Sin(4.0 * vec2.Az);
							cos4z  = Math.Cos(4.0 * vec1.Az);
							cos4z2 = Math.Cos(4.0 * vec2.Az);

							sin5z  = Math.Sin(5.0 * vec1.Az);
							sin5z2 = Math.Sin(5.0 * vec2.Az);
							cos5z  = Math.Cos(5.0 * vec1.Az);
							cos5z2 = Math.Cos(5.0 * vec2.Az);

							sin6z  = Math.Sin(6.0 * vec1.Az);
							sin6z2 = Math.Sin(6.0 * vec2.Az);
							cos6z  = Math.Cos(6.0 * vec1.Az);
							cos6z2 = Math.Cos(6.0 * vec2.Az);

							// c1 through c12 combine range with these angles into per-point
							// coefficients. Odd numbers belong to vec1 and even numbers to vec2,
							// and only their differences enter the rows below.
							c1  = -vec1.Range * cosz * cosz * sin2h;
							c2 = -vec2.Range * cosz2 * cosz2 * sin2h2;

							c3  = vec1.Range * (cos2z * sinh * sinh - cosh * cosh);
							c4 = vec2.Range * (cos2z2 * sinh2 * sinh2 - cosh2 * cosh2);

							c5  = vec1.Range * sin2z * sinh;
							c6 = vec2.Range * sin2z2 * sinh2;

							c7  = -vec1.Range * (cos2z * cosh * cosh - sinh * sinh);
							c8 = -vec2.Range * (cos2z2 * cosh2 * cosh2 - sinh2 * sinh2);

							c9  = vec1.Range * cosz * cosz * sin2h;
							c10 = vec2.Range * cosz2 * cosz2 * sin2h2;

							c11  = vec1.Range * sin2z * cosh;
							c12 = vec2.Range * sin2z2 * cosh2;

							// The _call1 and _call2 pairs are further per-point factors for vec1
							// and vec2. Each is multiplied by several azimuth harmonics below, so
							// one factor serves several columns.
							double dA3_a5_call1 = 2.0 * vec1.Range * sinz * sinz * sinh;
							double dA3_a5_call2 = 2.0 * vec2.Range * sinz2 * sinz2 * sinh2;

							double dA3_b5_call1  = 2.0 * vec1.Range * sinz * sinz * cosh;
							double dA3_b5_call2 = 2.0 * vec2.Range * sinz2 * sinz2 * cosh2;

							double dA3_b3_call1  = 2.0 * vec1.Range * cos2z * cosh;
							double dA3_b3_call2 = 2.0 * vec2.Range * cos2z2 * cosh2;

							double dA3_a3_call1  = -2.0 * vec1.Range * cos2z * sinh;
							double dA3_a3_call2 = -2.0 * vec2.Range * cos2z2 * sinh2;

							double dA3_a1_call1  = -2.0 * vec1.Range * sin2z;
							double dA3_a1_call2 = -2.0 * vec2.Range * sin2z2;

							double dA3_a1_call3  = -2.0 * vec1.Range * sinz * sinh;
							double dA3_a1_call4 = -2.0 * vec2.Range * sinz2 * sinh2;

							double dA3_a1_call5  = -2.0 * vec1.Range * sinz * cosh;
							double dA3_a1_call6 = -2.0 * vec2.Range * sinz2 * cosh2;

							// sd2 is the Z difference. Together with the X and Y differences it
							// forms both the squared separation and the chain-rule weights. The
							// derivative of a squared distance is twice the coordinate difference
							// times the difference of the two points' derivatives, which is the
							// pattern of every row below.
							sd2 =(vec1.Z - vec2.Z);
							// Only pairs where both calibrated measurements report confidence
							// above 50 produce a row; a rejected view leaves i and j unchanged.
							if ((vec1.Confidence > 50.0) && (vec2.Confidence > 50.0))
							{
								// d holds the squared separation, the observed value the fit
								// explains. Each following array holds one derivative column, one
								// per unknown.
								d[i] = sd2 * sd2 + (vec1.X - vec2.X) * (vec1.X - vec2.X) + (vec1.Y - vec2.Y) * (vec1.Y - vec2.Y);
								// d2g and d3 use the c1 to c12 coefficients and carry terms for
								// all three coordinate differences.
								d2g[i] = 2.0 * (sd2 * (c1 - c2) + (vec1.X - vec2.X) * (c3 - c4) + (vec1.Y - vec2.Y) * (c5 - c6));
								d3[i] = 2.0 * (sd2 * (c7 - c8) + (vec1.X - vec2.X) * (c9  - c10) + (vec1.Y - vec2.Y) * (c11 - c12));
								// d4 to d7, d21 and d22 use only the Z and X differences, scaled
								// by the sin-squared elevation factors and azimuth harmonics 1, 3
								// and 5.
								d4[i] = 2.0 * (sd2 * (dA3_a5_call1 * sinh - dA3_a5_call2 * sinh2) + (vec1.X - vec2.X) * (dA3_b5_call1 * sinh - dA3_b5_call2 * sinh2));
								d5[i] = 2.0 * (sd2 * (dA3_a5_call1 * cosh - dA3_a5_call2 * cosh2) + (vec1.X - vec2.X) * (dA3_b5_call1 * cosh - dA3_b5_call2 * cosh2));
								d6[i] = 2.0 * (sd2 * (dA3_a5_call1 * sin3z - dA3_a5_call2 * sin3z2) + (vec1.X - vec2.X) * (dA3_b5_call1 * sin3z - dA3_b5_call2 * sin3z2));
								d7[i] = 2.0 * (sd2 * (dA3_a5_call1 * cos3z - dA3_a5_call2 * cos3z2) + (vec1.X - vec2.X) * (dA3_b5_call1 * cos3z - dA3_b5_call2 * cos3z2));
								d21[i] = 2.0 * (sd2 * (dA3_a5_call1 * sin5z - dA3_a5_call2 * sin5z2) + (vec1.X - vec2.X) * (dA3_b5_call1 * sin5z - dA3_b5_call2 * sin5z2));
								d22[i] = 2.0 * (sd2 * (dA3_a5_call1 * cos5z - dA3_a5_call2 * cos5z2) + (vec1.X - vec2.X) * (dA3_b5_call1 * cos5z - dA3_b5_call2 * cos5z2));
								// dA3_a5, dA3_b5, d23 and d8 also add a Y-difference term, using
								// the dA3_b3, dA3_a3 and dA3_a1 factors against azimuth harmonics
								// 3 and 5.
								dA3_a5[i] = 2.0 * (sd2 * (dA3_b3_call1 * sin3z - dA3_b3_call2 * sin3z2) + (vec1.X - vec2.X) * (dA3_a3_call1 * sin3z - dA3_a3_call2 * sin3z2) + (vec1.Y - vec2.Y) * (dA3_a1_call1 * sin3z - dA3_a1_call2 * sin3z2));
								dA3_b5[i] = 2.0 * (sd2 * (dA3_b3_call1 * cos3z - dA3_b3_call2 * cos3z2) + (vec1.X - vec2.X) * (dA3_a3_call1 * cos3z - dA3_a3_call2 * cos3z2) + (vec1.Y - vec2.Y) * (dA3_a1_call1 * cos3z - dA3_a1_call2 * cos3z2));
								d23[i] = 2.0 * (sd2 * (dA3_b3_call1 * sin5z - dA3_b3_call2 * sin5z2) + (vec1.X - vec2.X) * (dA3_a3_call1 * sin5z - dA3_a3_call2 * sin5z2) + (vec1.Y - vec2.Y) * (dA3_a1_call1 * sin5z - dA3_a1_call2 * sin5z2));
								d8[i] = 2.0 * (sd2 * (dA3_b3_call1 * cos5z - dA3_b3_call2 * cos5z2) + (vec1.X - vec2.X) * (dA3_a3_call1 * cos5z - dA3_a3_call2 * cos5z2) + (vec1.Y - vec2.Y) * (dA3_a1_call1 * cos5z - dA3_a1_call2 * cos5z2));
								// dA3_a3 through d10 reuse the _call3 to _call6 factors with
								// azimuth harmonics 1, 3 and 5, again without a Y term.
								dA3_a3[i] = 2.0 * (sd2 * (dA3_a1_call3 * sinh - dA3_a1_call4 * sinh2) + (vec1.X - vec2.X) * (dA3_a1_call5 * sinh - dA3_a1_call6 * sinh2));
								dA3_b3[i] = 2.0 * (sd2 * (dA3_a1_call3 * cosh - dA3_a1_call4 * cosh2) + (vec1.X - vec2.X) * (dA3_a1_call5 * cosh - dA3_a1_call6 * cosh2));
								dA3_a1[i] = 2.0 * (sd2 * (dA3_a1_call3 * sin3z - dA3_a1_call4 * sin3z2) + (vec1.X - vec2.X) * (dA3_a1_call5 * sin3z - dA3_a1_call6 * sin3z2));
								dA3_b1[i] = 2.0 * (sd2 * (dA3_a1_call3 * cos3z - dA3_a1_call4 * cos3z2) + (vec1.X - vec2.X) * (dA3_a1_call5 * cos3z - dA3_a1_call6 * cos3z2));
								d9[i] = 2.0 * (sd2 * (dA3_a1_call3 * sin5z - dA3_a1_call4 * sin5z2) + (vec1.X - vec2.X) * (dA3_a1_call5 * sin5z - dA3_a1_call6 * sin5z2));
								d10[i] = 2.0 * (sd2 * (dA3_a1_call3 * cos5z - dA3_a1_call4 * cos5z2) + (vec1.X - vec2.X) * (dA3_a1_call5 * cos5z - dA3_a1_call6 * cos5z2));
								// d17 to d12 use the X and Z coordinates themselves rather than
								// range factors, against azimuth harmonics 2, 4 and 6.
								d17[i] = 2.0 * (sd2 * (vec1.X * sin2h - vec2.X * sin2h2) - (vec1.X - vec2.X) * (vec1.Z * sin2h - vec2.Z * sin2h2)); 
								d18[i] = 2.0 * (sd2 * (vec1.X * cos2h - vec2.X * cos2h2) - (vec1.X - vec2.X) * (vec1.Z * cos2h - vec2.Z * cos2h2));
								d19[i] = 2.0 * (sd2 * (vec1.X * sin4z - vec2.X * sin4z2) - (vec1.X - vec2.X) * (vec1.Z * sin4z - vec2.Z * sin4z2));
								d20[i] = 2.0 * (sd2 * (vec1.X * cos4z - vec2.X * cos4z2) - (vec1.X - vec2.X) * (vec1.Z * cos4z - vec2.Z * cos4z2));
								d11[i] = 2.0 * (sd2 * (vec1.X * sin6z - vec2.X * sin6z2) - (vec1.X - vec2.X) * (vec1.Z * sin6z - vec2.Z * sin6z2));
								d12[i] = 2.0 * (sd2 * (vec1.X * cos6z - vec2.X * cos6z2) - (vec1.X - vec2.X) * (vec1.Z * cos6z - vec2.Z * cos6z2));
								// i advances across all separations and views, but j only within
								// this separation. After the view loop, the last j rows of the
								// arrays therefore belong to this separation.
								i++;
								j++;
							}
						}
						
						if (j > 2)  // do not use less than 3 measurements for computation
						{
							// j becomes the index of this separation's first row; for example, i =
							// 10 with 5 qualifying views gives the block 5 to 9.
							j = i - j;
							
							// Each column is averaged over just this separation's block, so
							// subtracting the mean removes the unknown true separation length. a1
							// to a12, c1 to c11 and the d-named scalars are reused here to hold
							// block means.
							a1 = Average (d, j, i);
							a2 = Average (d2g, j, i); 
							c1 = Average (d3, j, i);
							c2 = Average (d4, j, i);
							c3 = Average (d5, j, i);
							c4 = Average (d6, j, i);
							c5 = Average (d7, j, i);
							c6 = Average (dA3_a5, j, i);
							c7 = Average (dA3_b5, j, i);
							c8 = Average (dA3_a3, j, i);
							c9 = Average (dA3_b3, j, i);
							c10 = Average (dA3_a1, j, i);
							c11 = Average (dA3_b1, j, i);
							del = Average (d17, j, i);
							d1a = Average (d18, j, i);
							d1b = Average (d19, j, i);
							d2a = Average (d20, j, i);
							d2b = Average (d21, j, i);
							d4a = Average (d22, j, i);
							d4b = Average (d23, j, i);
							a8 = Average (d8, j, i);
							a9 = Average (d9, j, i);
							a10 = Average (d10, j, i);
							a11 = Average (d11, j, i);
							a12 = Average (d12, j, i);

							// All 25 arrays are centered, each with its own mean; skipping one
							// would leave an offset in that column of the normal matrix.
							for (k = j; k < i; k++)
							{
								d[k] = d[k] - a1;
								d2g[k] = d2g[k] - a2;
								d3[k] = d3[k] - c1;
								d4[k] = d4[k] - c2;
								d5[k] = d5[k] - c3;
								d6[k] = d6[k] - c4;
								d7[k] = d7[k] - c5;
								dA3_a5[k] = dA3_a5[k] - c6;
								dA3_a3[k] = dA3_a3[k] - c8;
								dA3_a1[k] = dA3_a1[k] - c10;
								d17[k] = d17[k] - del;
								d18[k] = d18[k] - d1a;
								d19[k] = d19[k] - d1b;
								d20[k] = d20[k] - d2a;
								d21[k] = d21[k] - d2b;
								d22[k] = d22[k] - d4a;
								d23[k] = d23[k] - d4b;

								dA3_b5[k] = dA3_b5[k] - c7;
								dA3_b3[k] = dA3_b3[k] - c9;
								dA3_b1[k] = dA3_b1[k] - c11;

								d8[k] = d8[k] - a8;
								d9[k] = d9[k] - a9;
								d10[k] = d10[k] - a10;
								d11[k] = d11[k] - a11;
								d12[k] = d12[k] - a12;
							}
						}
						else
						{
							// With fewer than three qualifying views, the separation's rows are
							// dropped by rolling i back. The next separation overwrites them, so
							// they never reach the matrix.
							i -= j;
						}
					}
					// nSepArg advances for every pair, used or skipped, which keeps it aligned
					// with pnAzIB.
					nSepArg++;
				}
			}
		
			// create the matrices that give the correction parameters
		
			dTD[0, 0] = AverageProduct (d2g,  d2g, 0, i);
			// Column order fixes unknown order: d2g is unknown 0, d3 is 1, d4 to d7 are 2 to 5,
			// the six dA3_ arrays are 6 to 11, d17 to d23 are 12 to 18, and d8 to d12 are 19 to
			// 23. The same order is used in every row and in the map writes after the solve.
			dTD[0, 1] = AverageProduct (d2g,  d3,  0, i);
			dTD[0, 2] = AverageProduct (d2g,  d4,  0, i);
			dTD[0, 3] = AverageProduct (d2g,  d5,  0, i);
			dTD[0, 4] = AverageProduct (d2g,  d6,  0, i);
			dTD[0, 5] = AverageProduct (d2g,  d7,  0, i);
			dTD[0, 6] = AverageProduct (d2g,  dA3_a5,  0, i);
			dTD[0, 7] = AverageProduct (d2g,  dA3_b5,  0, i);
			dTD[0, 8] = AverageProduct (d2g,  dA3_a3,  0, i);
			dTD[0, 9] = AverageProduct (d2g,  dA3_b3,  0, i);
			dTD[0, 10] = AverageProduct (d2g,  dA3_a1,  0, i);
			dTD[0, 11] = AverageProduct (d2g,  dA3_b1,  0, i);
			dTD[0, 12] = AverageProduct (d2g,  d17, 0, i);
			dTD[0, 13] = AverageProduct (d2g,  d18, 0, i);
			dTD[0, 14] = AverageProduct (d2g,  d19, 0, i);
			dTD[0, 15] = AverageProduct (d2g,  d20, 0, i);
			dTD[0, 16] = AverageProduct (d2g,  d21, 0, i);
			dTD[0, 17] = AverageProduct (d2g,  d22, 0, i);
			dTD[0, 18] = AverageProduct (d2g,  d23, 0, i);
			dTD[0, 19] = AverageProduct (d2g,  d8, 0, i);
			dTD[0, 20] = AverageProduct (d2g,  d9, 0, i);
			dTD[0, 21] = AverageProduct (d2g,  d10, 0, i);
			dTD[0, 22] = AverageProduct (d2g,  d11, 0, i);
			dTD[0, 23] = AverageProduct (d2g,  d12, 0, i);
			// pXYZerr pairs each derivative column with the centered squared separations over rows
			// 0 to i, giving the right-hand side of the least-squares normal equations.
			pXYZerr[0] = AverageProduct (d2g,  d, 0, i);

			// Only the diagonal and upper triangle are computed; each row starts at its own
			// diagonal.
			dTD[1, 1] = AverageProduct (d3,  d3,  0, i);
			dTD[1, 2] = AverageProduct (d3,  d4,  0, i);
			dTD[1, 3] = AverageProduct (d3,  d5,  0, i);
			dTD[1, 4] = AverageProduct (d3,  d6,  0, i);
			dTD[1, 5] = AverageProduct (d3,  d7,  0, i);
			dTD[1, 6] = AverageProduct (d3,  dA3_a5,  0, i);
			dTD[1, 7] = AverageProduct (d3,  dA3_b5,  0, i);
			dTD[1, 8] = AverageProduct (d3,  dA3_a3,  0, i);
			dTD[1, 9] = AverageProduct (d3,  dA3_b3,  0, i);
			dTD[1, 10] = AverageProduct (d3,  dA3_a1,  0, i);
			dTD[1, 11] = AverageProduct (d3,  dA3_b1,  0, i);
			dTD[1, 12] = AverageProduct (d3,  d17, 0, i);
			dTD[1, 13] = AverageProduct (d3,  d18, 0, i);
			dTD[1, 14] = AverageProduct (d3,  d19, 0, i);
			dTD[1, 15] = AverageProduct (d3,  d20, 0, i);
			dTD[1, 16] = AverageProduct (d3,  d21, 0, i);
			dTD[1, 17] = AverageProduct (d3,  d22, 0, i);
			dTD[1, 18] = AverageProduct (d3,  d23, 0, i);
			dTD[1, 19] = AverageProduct (d3,  d8, 0, i);
			dTD[1, 20] = AverageProduct (d3,  d9, 0, i);
			dTD[1, 21] = AverageProduct (d3,  d10, 0, i);
			dTD[1, 22] = AverageProduct (d3,  d11, 0, i);
			dTD[1, 23] = AverageProduct (d3,  d12, 0, i);
			pXYZerr[1] = AverageProduct (d3,  d, 0, i); 

			dTD[2, 2] = AverageProduct (d4,  d4,  0, i);
			dTD[2, 3] = AverageProduct (d4,  d5,  0, i);
			dTD[2, 4] = AverageProduct (d4,  d6,  0, i);
			dTD[2, 5] = AverageProduct (d4,  d7,  0, i);
			dTD[2, 6] = AverageProduct (d4,  dA3_a5,  0, i);
			dTD[2, 7] = AverageProduct (d4,  dA3_b5,  0, i);
			dTD[2, 8] = AverageProduct (d4,  dA3_a3,  0, i);
			dTD[2, 9] = AverageProduct (d4,  dA3_b3,  0, i);
			dTD[2, 10] = AverageProduct (d4,  dA3_a1,  0, i);
			dTD[2, 11] = AverageProduct (d4,  dA3_b1,  0, i);
			dTD[2, 12] = AverageProduct (d4,  d17, 0, i);
			dTD[2, 13] = AverageProduct (d4,  d18, 0, i);
			dTD[2, 14] = AverageProduct (d4,  d19, 0, i);
			dTD[2, 15] = AverageProduct (d4,  d20, 0, i);
			dTD[2, 16] = AverageProduct (d4,  d21, 0, i);
			dTD[2, 17] = AverageProduct (d4,  d22, 0, i);
			dTD[2, 18] = AverageProduct (d4,  d23, 0, i);
			dTD[2, 19] = AverageProduct (d4,  d8, 0, i);
			dTD[2, 20] = AverageProduct (d4,  d9, 0, i);
			dTD[2, 21] = AverageProduct (d4,  d10, 0, i);
			dTD[2, 22] = AverageProduct (d4,  d11, 0, i);
			dTD[2, 23] = AverageProduct (d4,  d12, 0, i);
			pXYZerr[2] = AverageProduct (d4,  d, 0, i);

			dTD[3, 3] = AverageProduct (d5,  d5,  0, i);
			dTD[3, 4] = AverageProduct (d5,  d6,  0, i);
			dTD[3, 5] = AverageProduct (d5,  d7,  0, i);
			dTD[3, 6] = AverageProduct (d5,  dA3_a5,  0, i);
			dTD[3, 7] = AverageProduct (d5,  dA3_b5,  0, i);
			dTD[3, 8] = AverageProduct (d5,  dA3_a3,  0, i);
			dTD[3, 9] = AverageProduct (d5,  dA3_b3,  0, i);
			dTD[3, 10] = AverageProduct (d5,  dA3_a1,  0, i);
			dTD[3, 11] = AverageProduct (d5,  dA3_b1,  0, i);
			dTD[3, 12] = AverageProduct (d5,  d17, 0, i);
			dTD[3, 13] = AverageProduct (d5,  d18, 0, i);
			dTD[3, 14] = AverageProduct (d5,  d19, 0, i);
			dTD[3, 15] = AverageProduct (d5,  d20, 0, i);
			dTD[3, 16] = AverageProduct (d5,  d21, 0, i);
			dTD[3, 17] = AverageProduct (d5,  d22, 0, i);
			dTD[3, 18] = AverageProduct (d5,  d23, 0, i);
			dTD[3, 19] = AverageProduct (d5,  d8, 0, i);
			dTD[3, 20] = AverageProduct (d5,  d9, 0, i);
			dTD[3, 21] = AverageProduct (d5,  d10, 0, i);
			dTD[3, 22] = AverageProduct (d5,  d11, 0, i);
			dTD[3, 23] = AverageProduct (d5,  d12, 0, i);
			pXYZerr[3] = AverageProduct (d5,  d, 0, i);

			dTD[4, 4] = AverageProduct (d6,  d6,  0, i);
			dTD[4, 5] = AverageProduct (d6,  d7,  0, i);
			dTD[4, 6] = AverageProduct (d6,  dA3_a5,  0, i);
			dTD[4, 7] = AverageProduct (d6,  dA3_b5,  0, i);
			dTD[4, 8] = AverageProduct (d6,  dA3_a3,  0, i);
			dTD[4, 9] = AverageProduct (d6,  dA3_b3,  0, i);
			dTD[4, 10] = AverageProduct (d6,  dA3_a1,  0, i);
			dTD[4, 11] = AverageProduct (d6,  dA3_b1,  0, i);
			dTD[4, 12] = AverageProduct (d6,  d17, 0, i);
			dTD[4, 13] = AverageProduct (d6,  d18, 0, i);
			dTD[4, 14] = AverageProduct (d6,  d19, 0, i);
			dTD[4, 15] = AverageProduct (d6,  d20, 0, i);
			dTD[4, 16] = AverageProduct (d6,  d21, 0, i);
			dTD[4, 17] = AverageProduct (d6,  d22, 0, i);
			dTD[4, 18] = AverageProduct (d6,  d23, 0, i);
			dTD[4, 19] = AverageProduct (d6,  d8, 0, i);
			dTD[4, 20] = AverageProduct (d6,  d9, 0, i);
			dTD[4, 21] = AverageProduct (d6,  d10, 0, i);
			dTD[4, 22] = AverageProduct (d6,  d11, 0, i);
			dTD[4, 23] = AverageProduct (d6,  d12, 0, i);
			pXYZerr[4] = AverageProduct (d6,  d, 0, i);
	
			dTD[5, 5] = AverageProduct (d7,  d7,  0, i);
			dTD[5, 6] = AverageProduct (d7,  dA3_a5,  0, i);
			dTD[5, 7] = AverageProduct (d7,  dA3_b5,  0, i);
			dTD[5, 8] = AverageProduct (d7,  dA3_a3,  0, i);
			dTD[5, 9] = AverageProduct (d7,  dA3_b3,  0, i);
			dTD[5, 10] = AverageProduct (d7,  dA3_a1,  0, i);
			dTD[5, 11] = AverageProduct (d7,  dA3_b1,  0, i);
			dTD[5, 12] = AverageProduct (d7,  d17, 0, i);
			dTD[5, 13] = AverageProduct (d7,  d18, 0, i);
			dTD[5, 14] = AverageProduct (d7,  d19, 0, i);
			dTD[5, 15] = AverageProduct (d7,  d20, 0, i);
			dTD[5, 16] = AverageProduct (d7,  d21, 0, i);
			dTD[5, 17] = AverageProduct (d7,  d22, 0, i);
			dTD[5, 18] = AverageProduct (d7,  d23, 0, i);
			dTD[5, 19] = AverageProduct (d7,  d8, 0, i);
			dTD[5, 20] = AverageProduct (d7,  d9, 0, i);
			dTD[5, 21] = AverageProduct (d7,  d10, 0, i);
			dTD[5, 22] = AverageProduct (d7,  d11, 0, i);
			dTD[5, 23] = AverageProduct (d7,  d12, 0, i);
			pXYZerr[5] = AverageProduct (d7,  d, 0, i);

			dTD[6, 6] = AverageProduct (dA3_a5,  dA3_a5,  0, i);
			dTD[6, 7] = AverageProduct (dA3_a5,  dA3_b5,  0, i);
			dTD[6, 8] = AverageProduct (dA3_a5,  dA3_a3,  0, i);
			dTD[6, 9] = AverageProduct (dA3_a5,  dA3_b3,  0, i);
			dTD[6, 10] = AverageProduct (dA3_a5,  dA3_a1,  0, i);
			dTD[6, 11] = AverageProduct (dA3_a5,  dA3_b1,  0, i);
			dTD[6, 12] = AverageProduct (dA3_a5,  d17, 0, i);
			dTD[6, 13] = AverageProduct (dA3_a5,  d18, 0, i);
			dTD[6, 14] = AverageProduct (dA3_a5,  d19, 0, i);
			dTD[6, 15] = AverageProduct (dA3_a5,  d20, 0, i);
			dTD[6, 16] = AverageProduct (dA3_a5,  d21, 0, i);
			dTD[6, 17] = AverageProduct (dA3_a5,  d22, 0, i);
			dTD[6, 18] = AverageProduct (dA3_a5,  d23, 0, i);
			dTD[6, 19] = AverageProduct (dA3_a5,  d8, 0, i);
			dTD[6, 20] = AverageProduct (dA3_a5,  d9, 0, i);
			dTD[6, 21] = AverageProduct (dA3_a5,  d10, 0, i);
			dTD[6, 22] = AverageProduct (dA3_a5,  d11, 0, i);
			dTD[6, 23] = AverageProduct (dA3_a5,  d12, 0, i);
			pXYZerr[6] = AverageProduct (dA3_a5,  d, 0, i);

			dTD[7, 7] = AverageProduct (dA3_b5,  dA3_b5,  0, i);
			dTD[7, 8] = AverageProduct (dA3_b5,  dA3_a3,  0, i);
			dTD[7, 9] = AverageProduct (dA3_b5,  dA3_b3,  0, i);
			dTD[7, 10] = AverageProduct (dA3_b5,  dA3_a1,  0, i);
			dTD[7, 11] = AverageProduct (dA3_b5,  dA3_b1,  0, i);
			dTD[7, 12] = AverageProduct (dA3_b5,  d17, 0, i);
			dTD[7, 13] = AverageProduct (dA3_b5,  d18, 0, i);
			dTD[7, 14] = AverageProduct (dA3_b5,  d19, 0, i);
			dTD[7, 15] = AverageProduct (dA3_b5,  d20, 0, i);
			dTD[7, 16] = AverageProduct (dA3_b5,  d21, 0, i);
			dTD[7, 17] = AverageProduct (dA3_b5,  d22, 0, i);
			dTD[7, 18] = AverageProduct (dA3_b5,  d23, 0, i);
			dTD[7, 19] = AverageProduct (dA3_b5,  d8, 0, i);
			dTD[7, 20] = AverageProduct (dA3_b5,  d9, 0, i);
			dTD[7, 21] = AverageProduct (dA3_b5,  d10, 0, i);
			dTD[7, 22] = AverageProduct (dA3_b5,  d11, 0, i);
			dTD[7, 23] = AverageProduct (dA3_b5,  d12, 0, i);
			pXYZerr[7] = AverageProduct (dA3_b5,  d, 0, i);	

			dTD[8, 8] = AverageProduct (dA3_a3,  dA3_a3,  0, i);
			dTD[8, 9] = AverageProduct (dA3_a3,  dA3_b3,  0, i);
			dTD[8, 10] = AverageProduct (dA3_a3,  dA3_a1,  0, i);
			dTD[8, 11] = AverageProduct (dA3_a3,  dA3_b1,  0, i);
			dTD[8, 12] = AverageProduct (dA3_a3,  d17, 0, i);
			dTD[8, 13] = AverageProduct (dA3_a3,  d18, 0, i);
			dTD[8, 14] = AverageProduct (dA3_a3,  d19, 0, i);
			dTD[8, 15] = AverageProduct (dA3_a3,  d20, 0, i);
			dTD[8, 16] = AverageProduct (dA3_a3,  d21, 0, i);
			dTD[8, 17] = AverageProduct (dA3_a3,  d22, 0, i);
			dTD[8, 18] = AverageProduct (dA3_a3,  d23, 0, i);
			dTD[8, 19] = AverageProduct (dA3_a3,  d8, 0, i);
			dTD[8, 20] = AverageProduct (dA3_a3,  d9, 0, i);
			dTD[8, 21] = AverageProduct (dA3_a3,  d10, 0, i);
			dTD[8, 22] = AverageProduct (dA3_a3,  d11, 0, i);
			dTD[8, 23] = AverageProduct (dA3_a3,  d12, 0, i);
			pXYZerr[8] = AverageProduct (dA3_a3,  d, 0, i);

			dTD[9, 9] = AverageProduct (dA3_b3,  dA3_b3,  0, i);
			dTD[9, 10] = AverageProduct (dA3_b3,  dA3_a1,  0, i);
			dTD[9, 11] = AverageProduct (dA3_b3,  dA3_b1,  0, i);
			dTD[9, 12] = AverageProduct (dA3_b3,  d17, 0, i);
			dTD[9, 13] = AverageProduct (dA3_b3,  d18, 0, i);
			dTD[9, 14] = AverageProduct (dA3_b3,  d19, 0, i);
			dTD[9, 15] = AverageProduct (dA3_b3,  d20, 0, i);
			dTD[9, 16] = AverageProduct (dA3_b3,  d21, 0, i);
			dTD[9, 17] = AverageProduct (dA3_b3,  d22, 0, i);
			dTD[9, 18] = AverageProduct (dA3_b3,  d23, 0, i);
			dTD[9, 19] = AverageProduct (dA3_b3,  d8, 0, i);
			dTD[9, 20] = AverageProduct (dA3_b3,  d9, 0, i);
			dTD[9, 21] = AverageProduct (dA3_b3,  d10, 0, i);
			dTD[9, 22] = AverageProduct (dA3_b3,  d11, 0, i);
			dTD[9, 23] = AverageProduct (dA3_b3,  d12, 0, i);
			pXYZerr[9] = AverageProduct (dA3_b3,  d, 0, i);

			dTD[10, 10] = AverageProduct (dA3_a1,  dA3_a1,  0, i);
			dTD[10, 11] = AverageProduct (dA3_a1,  dA3_b1,  0, i);
			dTD[10, 12] = AverageProduct (dA3_a1,  d17, 0, i);
			dTD[10, 13] = AverageProduct (dA3_a1,  d18, 0, i);
			dTD[10, 14] = AverageProduct (dA3_a1,  d19, 0, i);
			dTD[10, 15] = AverageProduct (dA3_a1,  d20, 0, i);
			dTD[10, 16] = AverageProduct (dA3_a1,  d21, 0, i);
			dTD[10, 17] = AverageProduct (dA3_a1,  d22, 0, i);
			dTD[10, 18] = AverageProduct (dA3_a1,  d23, 0, i);
			dTD[10, 19] = AverageProduct (dA3_a1,  d8, 0, i);
			dTD[10, 20] = AverageProduct (dA3_a1,  d9, 0, i);
			dTD[10, 21] = AverageProduct (dA3_a1,  d10, 0, i);
			dTD[10, 22] = AverageProduct (dA3_a1,  d11, 0, i);
			dTD[10, 23] = AverageProduct (dA3_a1,  d12, 0, i);
			pXYZerr[10] = AverageProduct (dA3_a1,  d, 0, i);

			dTD[11, 11] = AverageProduct (dA3_b1,  dA3_b1,  0, i);
			dTD[11, 12] = AverageProduct (dA3_b1,  d17, 0, i);
			dTD[11, 13] = AverageProduct (dA3_b1,  d18, 0, i);
			dTD[11, 14] = AverageProduct (dA3_b1,  d19, 0, i);
			dTD[11, 15] = AverageProduct (dA3_b1,  d20, 0, i);
			dTD[11, 16] = AverageProduct (dA3_b1,  d21, 0, i);
			dTD[11, 17] = AverageProduct (dA3_b1,  d22, 0, i);
			dTD[11, 18] = AverageProduct (dA3_b1,  d23, 0, i);
			dTD[11, 19] = AverageProduct (dA3_b1,  d8, 0, i);
			dTD[11, 20] = AverageProduct (dA3_b1,  d9, 0, i);
			dTD[11, 21] = AverageProduct (dA3_b1,  d10, 0, i);
			dTD[11, 22] = AverageProduct (dA3_b1,  d11, 0, i);
			dTD[11, 23] = AverageProduct (dA3_b1,  d12, 0, i);
			pXYZerr[11] = AverageProduct (dA3_b1,  d, 0, i);

			dTD[12, 12] = AverageProduct (d17,  d17,  0, i);
			dTD[12, 13] = AverageProduct (d17,  d18,  0, i);
			dTD[12, 14] = AverageProduct (d17,  d19,  0, i);
			dTD[12, 15] = AverageProduct (d17,  d20,  0, i);
			dTD[12, 16] = AverageProduct (d17,  d21,  0, i);
			dTD[12, 17] = AverageProduct (d17,  d22,  0, i);
			dTD[12, 18] = AverageProduct (d17,  d23,  0, i);
			dTD[12, 19] = AverageProduct (d17,  d8,  0, i);
			dTD[12, 20] = AverageProduct (d17,  d9,  0, i);
			dTD[12, 21] = AverageProduct (d17,  d10,  0, i);
			dTD[12, 22] = AverageProduct (d17,  d11,  0, i);
			dTD[12, 23] = AverageProduct (d17,  d12,  0, i);
			pXYZerr[12] = AverageProduct (d17,  d, 0, i);


			dTD[13, 13] = AverageProduct (d18,  d18,  0, i);
			dTD[13, 14] = AverageProduct (d18,  d19,  0, i);
			dTD[13, 15] = AverageProduct (d18,  d20,  0, i);
			dTD[13, 16] = AverageProduct (d18,  d21,  0, i);
			dTD[13, 17] = AverageProduct (d18,  d22,  0, i);
			dTD[13, 18] = AverageProduct (d18,  d23,  0, i);
			dTD[13, 19] = AverageProduct (d18,  d8,  0, i);
			dTD[13, 20] = AverageProduct (d18,  d9,  0, i);
			dTD[13, 21] = AverageProduct (d18,  d10,  0, i);
			dTD[13, 22] = AverageProduct (d18,  d11,  0, i);
			dTD[13, 23] = AverageProduct (d18,  d12,  0, i);
			pXYZerr[13] = AverageProduct (d18,  d, 0, i);

			dTD[14, 14] = AverageProduct (d19,  d19,  0, i);
			dTD[14, 15] = AverageProduct (d19,  d20,  0, i);
			dTD[14, 16] = AverageProduct (d19,  d21,  0, i);
			dTD[14, 17] = AverageProduct (d19,  d22,  0, i);
			dTD[14, 18] = AverageProduct (d19,  d23,  0, i);
			dTD[14, 19] = AverageProduct (d19,  d8,  0, i);
			dTD[14, 20] = AverageProduct (d19,  d9,  0, i);
			dTD[14, 21] = AverageProduct (d19,  d10,  0, i);
			dTD[14, 22] = AverageProduct (d19,  d11,  0, i);
			dTD[14, 23] = AverageProduct (d19,  d12,  0, i);
			pXYZerr[14] = AverageProduct (d19,  d, 0, i);

			dTD[15, 15] = AverageProduct (d20,  d20,  0, i);
			dTD[15, 16] = AverageProduct (d20,  d21,  0, i);
			dTD[15, 17] = AverageProduct (d20,  d22,  0, i);
			dTD[15, 18] = AverageProduct (d20,  d23,  0, i);
			dTD[15, 19] = AverageProduct (d20,  d8,  0, i);
			dTD[15, 20] = AverageProduct (d20,  d9,  0, i);
			dTD[15, 21] = AverageProduct (d20,  d10,  0, i);
			dTD[15, 22] = AverageProduct (d20,  d11,  0, i);
			dTD[15, 23] = AverageProduct (d20,  d12,  0, i);
			pXYZerr[15] = AverageProduct (d20,  d, 0, i);

			dTD[16, 16] = AverageProduct (d21,  d21,  0, i);
			dTD[16, 17] = AverageProduct (d21,  d22,  0, i);
			dTD[16, 18] = AverageProduct (d21,  d23,  0, i);
			dTD[16, 19] = AverageProduct (d21,  d8,  0, i);
			dTD[16, 20] = AverageProduct (d21,  d9,  0, i);
			dTD[16, 21] = AverageProduct (d21,  d10,  0, i);
			dTD[16, 22] = AverageProduct (d21,  d11,  0, i);
			dTD[16, 23] = AverageProduct (d21,  d12,  0, i);
			pXYZerr[16] = AverageProduct (d21,  d, 0, i);

			dTD[17, 17] = AverageProduct (d22,  d22,  0, i);
			dTD[17, 18] = AverageProduct (d22,  d23,  0, i);
			dTD[17, 19] = AverageProduct (d22,  d8,  0, i);
			dTD[17, 20] = AverageProduct (d22,  d9,  0, i);
			dTD[17, 21] = AverageProduct (d22,  d10,  0, i);
			dTD[17, 22] = AverageProduct (d22,  d11,  0, i);
			dTD[17, 23] = AverageProduct (d22,  d12,  0, i);
			pXYZerr[17] = AverageProduct (d22,  d, 0, i);

			dTD[18, 18] = AverageProduct (d23,  d23,  0, i);
			dTD[18, 19] = AverageProduct (d23,  d8,  0, i);
			dTD[18, 20] = AverageProduct (d23,  d9,  0, i);
			dTD[18, 21] = AverageProduct (d23,  d10,  0, i);
			dTD[18, 22] = AverageProduct (d23,  d11,  0, i);
			dTD[18, 23] = AverageProduct (d23,  d12,  0, i);
			pXYZerr[18] = AverageProduct (d23,  d, 0, i);

			dTD[19, 19] = AverageProduct (d8,  d8,  0, i);
			dTD[19, 20] = AverageProduct (d8,  d9,  0, i);
			dTD[19, 21] = AverageProduct (d8,  d10,  0, i);
			dTD[19, 22] = AverageProduct (d8,  d11,  0, i);
			dTD[19, 23] = AverageProduct (d8,  d12,  0, i);
			pXYZerr[19] = AverageProduct (d8,  d, 0, i);

			dTD[20, 20] = AverageProduct (d9,  d9,  0, i);
			dTD[20, 21] = AverageProduct (d9,  d10,  0, i);
			dTD[20, 22] = AverageProduct (d9,  d11,  0, i);
			dTD[20, 23] = AverageProduct (d9,  d12,  0, i);
			pXYZerr[20] = AverageProduct (d9,  d, 0, i);

			dTD[21, 21] = AverageProduct (d10,  d10,  0, i);
			dTD[21, 22] = AverageProduct (d10,  d11,  0, i);
			dTD[21, 23] = AverageProduct (d10,  d12,  0, i);
			pXYZerr[21] = AverageProduct (d10,  d, 0, i);

			dTD[22, 22] = AverageProduct (d11,  d11,  0, i);
			dTD[22, 23] = AverageProduct (d11,  d12,  0, i);
			pXYZerr[22] = AverageProduct (d11,  d, 0, i);

			dTD[23, 23] = AverageProduct (d12,  d12,  0, i);
			pXYZerr[23] = AverageProduct (d12,  d, 0, i);

			// Mirrors the upper triangle into the lower one so SysLinEq receives the full
			// symmetric matrix. This loop reuses i, so the first pass's row count is gone from
			// here on; i is reset to 0 before the second pass.
			for (i = 0; i < NDp; i++)
			{
				for (j = i + 1; j < NDp; j++)
				{
					dTD[j, i] = dTD[i, j];
				}
			}

			// now solve the normal equation to determine correction the map values
			SysLinEq(dTD, pXYZerr, pdAbcd);
		
			// re assign map values subtracting because we want
			// to change the transform map not the measurements.
			pMap.dAx = -R2D * pdAbcd[0];
			// Unknown k goes to the k-th map field, in the same order used when saving
			// pdAztableStart. Reordering either list would compare and store mismatched
			// parameters.
			pMap.dAy = -R2D * pdAbcd[1];
			pMap.dA1_a1 = -R2D * pdAbcd[2];
			pMap.dA1_b1 = -R2D * pdAbcd[3];
			pMap.dA1_a3 = -R2D * pdAbcd[4];
			pMap.dA1_b3 = -R2D * pdAbcd[5];
			pMap.dA2_a3 = -R2D * pdAbcd[6];
			pMap.dA2_b3 = -R2D * pdAbcd[7];
			pMap.dA3_a1 = -R2D * pdAbcd[8];
			pMap.dA3_b1 = -R2D * pdAbcd[9];
			pMap.dA3_a3 = -R2D * pdAbcd[10];
			pMap.dA3_b3 = -R2D * pdAbcd[11];
			pMap.dAz_2AzS = -R2D * pdAbcd[12];
			pMap.dAz_2AzC = -R2D * pdAbcd[13];
			pMap.dAz_4AzS = -R2D * pdAbcd[14];
			pMap.dAz_4AzC = -R2D * pdAbcd[15];
			pMap.dA1_a5 = -R2D * pdAbcd[16];
			pMap.dA1_b5 = -R2D * pdAbcd[17];
			pMap.dA2_a5 = -R2D * pdAbcd[18];
			pMap.dA2_b5 = -R2D * pdAbcd[19];
			pMap.dA3_a5 = -R2D * pdAbcd[20];
			pMap.dA3_b5 = -R2D * pdAbcd[21];
			pMap.dAz_6AzS = -R2D * pdAbcd[22];
			pMap.dAz_6AzC = -R2D * pdAbcd[23];

			// compare the change to az transform difference 
			// with the assumed sytem error level average.
			pdAztableStart[0] = Math.Abs(pdAztableStart[0] - pMap.dAx);
			// From here, pdAztableStart holds the absolute change of each parameter against its
			// starting value.
			pdAztableStart[1] = Math.Abs(pdAztableStart[1] - pMap.dAy);
			pdAztableStart[2] = Math.Abs(pdAztableStart[2] - pMap.dA1_a1);
			pdAztableStart[3] = Math.Abs(pdAztableStart[3] - pMap.dA1_b1);
			pdAztableStart[4] = Math.Abs(pdAztableStart[4] - pMap.dA1_a3);
			pdAztableStart[5] = Math.Abs(pdAztableStart[5] - pMap.dA1_b3);
			pdAztableStart[6] = Math.Abs(pdAztableStart[6] - pMap.dA2_a3);
			pdAztableStart[7] = Math.Abs(pdAztableStart[7] - pMap.dA2_b3);
			pdAztableStart[8] = Math.Abs(pdAztableStart[8] - pMap.dA3_a1);
			pdAztableStart[9] = Math.Abs(pdAztableStart[9] - pMap.dA3_b1);
			pdAztableStart[10] = Math.Abs(pdAztableStart[10] - pMap.dA3_a3);
			pdAztableStart[11] = Math.Abs(pdAztableStart[11] - pMap.dA3_b3);
			pdAztableStart[12] = Math.Abs(pdAztableStart[12] - pMap.dAz_2AzS);
			pdAztableStart[13] = Math.Abs(pdAztableStart[13] - pMap.dAz_2AzC);
			pdAztableStart[14] = Math.Abs(pdAztableStart[14] - pMap.dAz_4AzS);
			pdAztableStart[15] = Math.Abs(pdAztableStart[15] - pMap.dAz_4AzC);
			pdAztableStart[16] = Math.Abs(pdAztableStart[16] - pMap.dA1_a5);
			pdAztableStart[17] = Math.Abs(pdAztableStart[17] - pMap.dA1_b5);
			pdAztableStart[18] = Math.Abs(pdAztableStart[18] - pMap.dA2_a5);
			pdAztableStart[19] = Math.Abs(pdAztableStart[19] - pMap.dA2_b5);
			pdAztableStart[20] = Math.Abs(pdAztableStart[20] - pMap.dA3_a5);
			pdAztableStart[21] = Math.Abs(pdAztableStart[21] - pMap.dA3_b5);
			pdAztableStart[22] = Math.Abs(pdAztableStart[22] - pMap.dAz_6AzS);
			pdAztableStart[23] = Math.Abs(pdAztableStart[23] - pMap.dAz_6AzC);

			// Starting at -100 means the first absolute change always replaces it, so the result
			// is the largest change over all 24 parameters.
			double maxAbsDev = -100.0;
			for (i = 0; i < 24; i++) 
			{
				if (pdAztableStart[i] > maxAbsDev)
					maxAbsDev = pdAztableStart[i];
			}

			// a crude estimate of how well the computation converged.
			// If not decisive, bump some balls out
			if (maxAbsDev > R2D * DANTH / 50.0)
			{
				// For example, a largest change just above R2D * DANTH / 50 gives 26, and the
				// status can still gain 21 below, giving 47.
				ret = 26;  // bump some balls 
			}
			else
				ret = 0;

			// Calculate the SRMS error 
			// Now loop through the balls and get the standard deviation 
			i = 0;
			// The second pass reuses i, nSepArg, j and the pair loops of the first. It therefore
			// visits separations in the same order and applies the same pnAzIB flags and
			// three-view minimum.
			nSepArg = 0;
			nCountSep = 0;
			for (m = 0; m < nCountBalls; m++)
			{
				for (n = m + 1; n < nCountBalls; n++)
				{
					if (pnAzIB[nSepArg] == 0)
					{
						// nCountSep counts the separations enabled by pnAzIB, whether or not they
						// later have three qualifying views; it sets the 70 percent threshold at
						// the end.
						nCountSep++;

						j = 0;
						for (nB = 0; nB < nCountViews; nB++)
						{
							nM = m + nB * nCountBalls;
							nM2 = n + nB * nCountBalls;
							vec1 = new CalDriveFileMeasurement(pVecIn[nM]);
							// Calibrate now uses the map just solved, so these distances show how
							// well the new parameters make each separation agree across views.
							vec1.Calibrate(pMap);
							vec2 = new CalDriveFileMeasurement(pVecIn[nM2]);
							vec2.Calibrate(pMap);
							// This test reads Confidence from pVecIn itself, the same field the
							// final classification lowers to 50.0, so a bumped measurement fails
							// it on any later call.
							if ((pVecIn[nM].Confidence > 50.0)&&(pVecIn[nM2].Confidence > 50.0))
							{
								// d2 gets the plain distance between the two calibrated points,
								// not the squared distance used in the fit.
								d2[i] = ((GeomBase)vec1.Point).Distance(vec2.Point);
								i++;
								j++;
							}
						}

						if (j > 2)  // do not use less than 3 measurements for computation
						{
							j = i - j;

							// Centers the block on this separation's mean distance, which stands
							// in for the unknown true separation.
							d2b = Average (d2, j, i); 

							iDistMax = -1;

							for (k = j; k < i; k++)
							{
								d2[k] = d2[k] - d2b;

								// dmax sums squared deviations across every kept row of every
								// separation, feeding the standard deviation after the loops.
								dmax = dmax + d2[k] * d2[k];

								// Because dMaxErr is not reset per separation, iDistMax stays -1
								// unless this block holds a deviation larger than every earlier
								// one. The pair finally chosen is therefore the worst over all
								// separations.
								if (Math.Abs(d2[k]) > dMaxErr)
								{
									dMaxErr = Math.Abs(d2[k]);
									iDistMax = k;
								}
							}

							// To find which views produced row iDistMax, the view loop is replayed
							// with the same confidence test. j advances from the block start once
							// per qualifying view until it equals iDistMax.
							if (iDistMax > -1)  
							{
								for (nB = 0; nB < nCountViews; nB++)
								{
									nM = m + nB * nCountBalls;
									nM2 = n + nB * nCountBalls;

									if ((pVecIn[nM].Confidence > 50.0)&&(pVecIn[nM2].Confidence > 50.0))
									{
										// For example, with block start 5 and iDistMax 7, the
										// first two qualifying views move j to 7 and the third is
										// recorded.
										if (iDistMax == j)
										{
											// iBallMax and iBallMax2 keep the measurement indices
											// of the worst pair; a later separation with a larger
											// deviation overwrites them.
											iBallMax = nM;
											iBallMax2 = nM2;
											break;
										}

										else
											j++;
									}
								}
							}
						}
						else
						{
							// As in the first pass, rows of a separation with fewer than three
							// qualifying views are discarded and never enter dmax.
							i -= j;
						}
					}
					nSepArg++;
				}
			}
		
			// i is now the total count of kept distances across all separations, and the divisor
			// is that count minus one. For example, 30 rows with a sum of squares of 0.0029 give
			// sqrt(0.0029 / 29) = 0.01.
			pCompOut.m_dStdaxay = Math.Sqrt(dmax / (i - 1));  // use N-1 is the best estimation for dmax
		
			// Bumping needs all three conditions: nFlagClassify of 0, more than 70 percent of the
			// possible rows kept, and a standard deviation above 0.0000127. For example, 6 enabled
			// separations and 6 views give 36 possible rows; 0.7 * 36 = 25.2, so at least 26 must
			// be kept.
			if ((nFlagClassify == 0)&&(i > (0.7 * nCountSep * nCountViews))&&(pCompOut.m_dStdaxay > 0.0000127))
			{
				// Setting Confidence to exactly 50.0 fails the strict greater-than-50 tests, so
				// these two measurements drop out of any later pass over the same pVecIn.
				pVecIn[iBallMax].Confidence = 50.0;
				pVecIn[iBallMax2].Confidence = 50.0;
				// 21 is added on top of any 26 from the convergence check, so the possible returns
				// are 0, 21, 26 and 47.
				ret += 21;  // bump some balls extra 21
			}

			return ret;
		}
	}
}
