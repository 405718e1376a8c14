/*
 * Fits 38 correction coefficients of pMap by least squares, using the same ball pairs measured in
 * several views, then checks the fit and can flag the worst measurement pair. The current
 * coefficients are saved and then zeroed. For every included pair and every view where both
 * measurements pass the confidence test, both measurements are calibrated and a row is built from
 * their squared distance and 38 coefficient terms. Each pair's rows are then centred on their own
 * means, so only differences between views enter the fit. SysLinEq solves the averaged normal
 * equations, and the solution is written back into pMap; a large change against the saved values
 * sets code 26. A second pass recalibrates with the new coefficients, stores the spread of pair
 * distances in m_dStdaxay, and, when nFlagClassify is 0, can lower the confidence of the two
 * inputs behind the largest deviation and add 21.
 */
using System;
using System.Xml.Serialization;

using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
	public partial class CalCalc
	{
/// <summary>
/// pVecIn holds nCountBalls entries per view, indexed ball + view * nCountBalls, and pnAzIB has one
/// entry per ball pair. pMap is overwritten with the new coefficients, and one pair of pVecIn
/// entries may get a lower confidence. Returns 0, 21, 26 or 47.
/// </summary>
private int CalculateFFC9axy123( CalDriveFileMeasurement [] pVecIn,
                                 int nCountBalls,
                                 int nCountViews, 
                                 int [] pnAzIB,
                                 TMapper pMap,
                                 CompOut pCompOut,
                                 int nFlagClassify)
{
  int i, j, k, l;

  // Moves through pnAzIB one step per pair, in (i, j > i) order, whether or not the pair is used;
  // with 4 balls, the pairs (0,1), (0,2), (0,3), (1,2), (1,3) and (2,3) get 0 to 5.
  int nBallB = 0;
  int nFirstBall, nSecondBall;
  // Next free row in the shared row arrays. It grows only for views that pass the confidence test,
  // and it is rolled back when a pair keeps too few rows.
  int nGood = 0;
  int nCountMeasurements, nCountCombinations;
  int nBadFirstBall = 0;
  int nBadSecondBall = 0;
  int nResult = 0;

  double anglemin, angleplus, sinmin, sinplus, cosmin, cosplus, sinmin2, sinplus2, cosmin2, cosplus2;

  // SumW adds up squared distance residuals over every kept pair in the second pass.
  double SumW = 0.0;
  // Starts below any absolute value and is not reset for each pair, so the last row recorded as
  // bad is the largest deviation over all pairs.
  double dMaxDeviation = -100.0;
  double SumMean;

  // One row per pair per view is the most there can be, so nGood cannot pass this size; with 4
  // balls and 3 views it is 4*3*3/2 = 18.
  nCountCombinations = nCountBalls * ( nCountBalls -1 ) * nCountViews / 2;
  CalDriveFileMeasurement vector1 = null, vector2 = null;
  double[] array2D = new double[ nCountCombinations ];
  double[] distArray = new double[ nCountCombinations ];
  double[] dKAx = new double[ nCountCombinations ];
  double[] dKAy = new double[ nCountCombinations ];
  double[] dK1a1 = new double[ nCountCombinations ];
  double[] dK1b1 = new double[ nCountCombinations ];
  double[] dK1a3 = new double[ nCountCombinations ];
  double[] dK1b3 = new double[ nCountCombinations ];
  double[] dK1a5 = new double[ nCountCombinations ];
  double[] dK1b5 = new double[ nCountCombinations ];
  double[] dK1a7 = new double[ nCountCombinations ];
  double[] dK1b7 = new double[ nCountCombinations ];
  double[] dK1a9 = new double[ nCountCombinations ];
  double[] dK1b9 = new double[ nCountCombinations ];
  double[] dK2a3 = new double[ nCountCombinations ];
  double[] dK2b3 = new double[ nCountCombinations ];
  double[] dK2a5 = new double[ nCountCombinations ];
  double[] dK2b5 = new double[ nCountCombinations ];
  double[] dK2a7 = new double[ nCountCombinations ];
  double[] dK2b7 = new double[ nCountCombinations ];
  double[] dK2a9 = new double[ nCountCombinations ];
  double[] dK2b9 = new double[ nCountCombinations ];
  double[] dK3a1 = new double[ nCountCombinations ];
  double[] dK3b1 = new double[ nCountCombinations ];
  double[] dK3a3 = new double[ nCountCombinations ];
  double[] dK3b3 = new double[ nCountCombinations ];
  double[] dK3a5 = new double[ nCountCombinations ];
  double[] dK3b5 = new double[ nCountCombinations ];
  double[] dK3a7 = new double[ nCountCombinations ];
  double[] dK3b7 = new double[ nCountCombinations ];
  double[] dK3a9 = new double[ nCountCombinations ];
  double[] dK3b9 = new double[ nCountCombinations ];
  double[] dKAz2Sin = new double[ nCountCombinations ];
  double[] dKAz2Cos = new double[ nCountCombinations ];
  double[] dKAz4Sin = new double[ nCountCombinations ];
  double[] dKAz4Cos = new double[ nCountCombinations ];
  double[] dKAz6Sin = new double[ nCountCombinations ];
  double[] dKAz6Cos = new double[ nCountCombinations ];
  double[] dKAz8Sin = new double[ nCountCombinations ];
  double[] dKAz8Cos = new double[ nCountCombinations ];
  // One slot per coefficient. A is the normal matrix, dY the right side, and X the solution.
  double[] dY = new double[ 38 ];
  double[] X = new double[ 38 ];
  double[,] A = new double[38,38];
  double[] offsetArray = new double[ 38 ];

  // columns of the equation system, in the order of the mapper coefficients
  double[][] columns = {
    dKAx, dKAy,
    dK1a1, dK1b1, dK1a3, dK1b3,
    dK2a3, dK2b3,
    dK3a1, dK3b1, dK3a3, dK3b3,
    dKAz2Sin, dKAz2Cos, dKAz4Sin, dKAz4Cos,
    dK1a5, dK1b5, dK1a7, dK1b7, dK1a9, dK1b9,
    dK2a5, dK2b5, dK2a7, dK2b7, dK2a9, dK2b9,
    dK3a5, dK3b5, dK3a7, dK3b7, dK3a9, dK3b9,
    dKAz6Sin, dKAz6Cos, dKAz8Sin, dKAz8Cos };

  // Keeps the coefficients as they were on entry. After the fit, the same array holds each
  // coefficient's absolute change.
  offsetArray[0] = pMap.dAx;
  offsetArray[1] = pMap.dAy;
  offsetArray[2] = pMap.dA1_a1;
  offsetArray[3] = pMap.dA1_b1;
  offsetArray[4] = pMap.dA1_a3;
  offsetArray[5] = pMap.dA1_b3;
  offsetArray[6] = pMap.dA2_a3;
  offsetArray[7] = pMap.dA2_b3;
  offsetArray[8] = pMap.dA3_a1;
  offsetArray[9] = pMap.dA3_b1;
  offsetArray[10] = pMap.dA3_a3;
  offsetArray[11] = pMap.dA3_b3;
  offsetArray[12] = pMap.dAz_2AzS;
  offsetArray[13] = pMap.dAz_2AzC;
  offsetArray[14] = pMap.dAz_4AzS;
  offsetArray[15] = pMap.dAz_4AzC;
  offsetArray[16] = pMap.dA1_a5;
  offsetArray[17] = pMap.dA1_b5;
  offsetArray[18] = pMap.dA1_a7;
  offsetArray[19] = pMap.dA1_b7;
  offsetArray[20] = pMap.dA1_a9;
  offsetArray[21] = pMap.dA1_b9;
  offsetArray[22] = pMap.dA2_a5;
  offsetArray[23] = pMap.dA2_b5;
  offsetArray[24] = pMap.dA2_a7;
  offsetArray[25] = pMap.dA2_b7;
  offsetArray[26] = pMap.dA2_a9;
  offsetArray[27] = pMap.dA2_b9;
  offsetArray[28] = pMap.dA3_a5;
  offsetArray[29] = pMap.dA3_b5;
  offsetArray[30] = pMap.dA3_a7;
  offsetArray[31] = pMap.dA3_b7;
  offsetArray[32] = pMap.dA3_a9;
  offsetArray[33] = pMap.dA3_b9;
  offsetArray[34] = pMap.dAz_6AzS;
  offsetArray[35] = pMap.dAz_6AzC;
  offsetArray[36] = pMap.dAz_8AzS;
  offsetArray[37] = pMap.dAz_8AzC;

  // First-pass rows come from measurements calibrated with these terms at zero, and the solution
  // written later replaces the old values instead of adding to them.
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
  pMap.dA1_a7 = 0.0;
  pMap.dA1_b7 = 0.0;
  pMap.dA1_a9 = 0.0;
  pMap.dA1_b9 = 0.0;
  pMap.dA2_a5 = 0.0;
  pMap.dA2_b5 = 0.0;
  pMap.dA2_a7 = 0.0;
  pMap.dA2_b7 = 0.0;
  pMap.dA2_a9 = 0.0;
  pMap.dA2_b9 = 0.0;
  pMap.dA3_a5 = 0.0;
  pMap.dA3_b5 = 0.0;
  pMap.dA3_a7 = 0.0;
  pMap.dA3_b7 = 0.0;
  pMap.dA3_a9 = 0.0;
  pMap.dA3_b9 = 0.0;
  pMap.dAz_6AzS = 0.0;
  pMap.dAz_6AzC = 0.0;
  pMap.dAz_8AzS = 0.0;
  pMap.dAz_8AzC = 0.0;

  // First pass: build one equation row for each pair and view.
  for( i = 0; i < nCountBalls; i ++ )
    for( j = i + 1; j < nCountBalls; j ++ )
    {
      // Pairs with a nonzero pnAzIB entry are skipped completely.
      if( pnAzIB[nBallB] == 0 )
      {
        nCountMeasurements = 0;

        for( k = 0; k < nCountViews; k ++ )
        {
          // Example: ball 2 in view 1 with 4 balls uses entry 2 + 1*4 = 6.
          nFirstBall = i + k * nCountBalls;
          nSecondBall = j + k * nCountBalls;
          // measurements from current view (or dive)
          vector1 = new CalDriveFileMeasurement( pVecIn[ nFirstBall ]);
          // Calibration here uses pMap with its 38 fitted coefficients set to zero.
          vector1.Calibrate(pMap);
          vector2 = new CalDriveFileMeasurement( pVecIn[ nSecondBall ]);
          vector2.Calibrate(pMap);

          //measurements combination and generation strings for equation system
	  anglemin = PIo4 - vector1.El / 2.0;
	  // Names ending in min belong to vector1 and names ending in plus belong to vector2. The
	  // elevation is halved and subtracted from PIo4, and both the single and the double of this
	  // angle are used below.
	  angleplus = PIo4 - vector2.El / 2.0;
	  sinmin = Math.Sin(anglemin);
	  sinplus = Math.Sin(angleplus);
	  cosmin = Math.Cos(anglemin);
	  cosplus = Math.Cos(angleplus);
	  sinmin2 = Math.Sin(2.0*anglemin);
	  sinplus2 = Math.Sin(2.0*angleplus);
	  cosmin2 = Math.Cos(2.0*anglemin);
	  cosplus2 = Math.Cos(2.0*angleplus);

	  // Multiples 1 to 9 of each azimuth. The odd multiples go into the K1, K2 and K3 columns, and
	  // the even multiples 2, 4, 6 and 8 go into the Az columns.
	  double sinAz1min = Math.Sin(vector1.Az);
	  double sinAz1plus = Math.Sin(vector2.Az);
	  double cosAz1min = Math.Cos(vector1.Az);
	  double cosAz1plus = Math.Cos(vector2.Az);

	  double sinAz2min = Math.Sin(2.0*vector1.Az);
	  double sinAz2plus = Math.Sin(2.0*vector2.Az);
	  double cosAz2min = Math.Cos(2.0*vector1.Az);
	  double cosAz2plus = Math.Cos(2.0*vector2.Az);

	  double sinAz3min = Math.Sin(3.0*vector1.Az);
	  double sinAz3plus = Math.Sin(3.0*vector2.Az);
	  double cosAz3min = Math.Cos(3.0*vector1.Az);
	  double cosAz3plus = Math.Cos(3.0*vector2.Az);

	  double sinAz4min = Math.Sin(4.0*vector1.Az);
	  double sinAz4plus = Math.Sin(4.0*vector2.Az);
	  double cosAz4min = Math.Cos(4.0*vector1.Az);
	  double cosAz4plus = Math.Cos(4.0*vector2.Az);

	  double sinAz5min = Math.Sin(5.0*vector1.Az);
	  double sinAz5plus = Math.Sin(5.0*vector2.Az);
	  double cosAz5min = Math.Cos(5.0*vector1.Az);
	  double cosAz5plus = Math.Cos(5.0*vector2.Az);

	  double sinAz6min = Math.Sin(6.0*vector1.Az);
	  double sinAz6plus = Math.Sin(6.0*vector2.Az);
	  double cosAz6min = Math.Cos(6.0*vector1.Az);
	  double cosAz6plus = Math.Cos(6.0*vector2.Az);

	  double sinAz7min = Math.Sin(7.0*vector1.Az);
	  double sinAz7plus = Math.Sin(7.0*vector2.Az);
	  double cosAz7min = Math.Cos(7.0*vector1.Az);
	  double cosAz7plus = Math.Cos(7.0*vector2.Az);

	  double sinAz8min = Math.Sin(8.0*vector1.Az);
	  double sinAz8plus = Math.Sin(8.0*vector2.Az);
	  double cosAz8min = Math.Cos(8.0*vector1.Az);
	  double cosAz8plus = Math.Cos(8.0*vector2.Az);

	  double sinAz9min = Math.Sin(9.0*vector1.Az);
	  double sinAz9plus = Math.Sin(9.0*vector2.Az);
	  double cosAz9min = Math.Cos(9.0*vector1.Az);
	  double cosAz9plus = Math.Cos(9.0*vector2.Az);

	  // Range-scaled terms for the Ax and Ay columns. In each triple, the first term is paired
	  // with drz, the second with drx and the third with dry.
	  double h01min = -vector1.Range*cosmin*cosmin*sinAz2min;
	  double h01plus = -vector2.Range*cosplus*cosplus*sinAz2plus;
	  double k01min = vector1.Range*(cosmin2*sinAz1min*sinAz1min-cosAz1min*cosAz1min);
	  double k01plus = vector2.Range*(cosplus2*sinAz1plus*sinAz1plus-cosAz1plus*cosAz1plus);
	  double l01min = vector1.Range*sinmin2*sinAz1min;
	  double l01plus = vector2.Range*sinplus2*sinAz1plus;

	  double s01min = -vector1.Range*(cosmin2*cosAz1min*cosAz1min-sinAz1min*sinAz1min);
	  double s01plus = -vector2.Range*(cosplus2*cosAz1plus*cosAz1plus-sinAz1plus*sinAz1plus);
	  double t01min = vector1.Range*cosmin*cosmin*sinAz2min;
	  double t01plus = vector2.Range*cosplus*cosplus*sinAz2plus;
	  double u01min = vector1.Range*sinmin2*cosAz1min;
	  double u01plus = vector2.Range*sinplus2*cosAz1plus;

	  // h02 and k02 feed the K1 columns, n02, q02 and r02 feed the K2 columns, and o02 and p02
	  // feed the K3 columns.
	  double h02min = 2.0*vector1.Range*sinmin*sinmin*sinAz1min;
	  double h02plus = 2.0*vector2.Range*sinplus*sinplus*sinAz1plus;
	  double k02min = 2.0*vector1.Range*sinmin*sinmin*cosAz1min;
	  double k02plus = 2.0*vector2.Range*sinplus*sinplus*cosAz1plus;

	  double n02min = 2.0*vector1.Range*cosmin2*cosAz1min;
	  double n02plus = 2.0*vector2.Range*cosplus2*cosAz1plus;
	  double q02min = -2.0*vector1.Range*cosmin2*sinAz1min;
	  double q02plus = -2.0*vector2.Range*cosplus2*sinAz1plus;
	  double r02min = -2.0*vector1.Range*sinmin2;
	  double r02plus = -2.0*vector2.Range*sinplus2;

	  double o02min = -2.0*vector1.Range*sinmin*sinAz1min;
	  double o02plus = -2.0*vector2.Range*sinplus*sinAz1plus;
	  double p02min = -2.0*vector1.Range*sinmin*cosAz1min;
	  double p02plus = -2.0*vector2.Range*sinplus*cosAz1plus;

	  // Difference between the two calibrated points of the pair in this view.
	  double drx = vector1.X - vector2.X;
	  double dry = vector1.Y - vector2.Y;
	  double drz = vector1.Z - vector2.Z;

          // Both values must be strictly above 50, so a measurement at exactly 50.0, the value
          // this method gives flagged inputs, is left out.
          if( vector1.Confidence > 50.0 && vector2.Confidence > 50.0 )
          {
	    // array2D is the right side of the fit. Every column below has the form 2*(drz*(term1 -
	    // term2) + drx*(...) + dry*(...)), the shape of the derivative of the squared distance.
	    array2D[nGood] = drz * drz + drx * drx + dry * dry;
	    dKAx[nGood] = 2.0*(drz*(h01min - h01plus) + drx*(k01min - k01plus) + dry*(l01min - l01plus));
	    dKAy[nGood] = 2.0*(drz*(s01min - s01plus) + drx*(t01min - t01plus) + dry*(u01min - u01plus));

	    // K1 and K3 columns have no dry part; only the z and x differences contribute.
	    dK1a1[nGood] = 2.0*(drz*(h02min*sinAz1min - h02plus*sinAz1plus) + drx*(k02min*sinAz1min - k02plus*sinAz1plus));
	    dK1b1[nGood] = 2.0*(drz*(h02min*cosAz1min - h02plus*cosAz1plus) + drx*(k02min*cosAz1min - k02plus*cosAz1plus));
	    dK1a3[nGood] = 2.0*(drz*(h02min*sinAz3min - h02plus*sinAz3plus) + drx*(k02min*sinAz3min - k02plus*sinAz3plus));
	    dK1b3[nGood] = 2.0*(drz*(h02min*cosAz3min - h02plus*cosAz3plus) + drx*(k02min*cosAz3min - k02plus*cosAz3plus));
	    dK1a5[nGood] = 2.0*(drz*(h02min*sinAz5min - h02plus*sinAz5plus) + drx*(k02min*sinAz5min - k02plus*sinAz5plus));
	    dK1b5[nGood] = 2.0*(drz*(h02min*cosAz5min - h02plus*cosAz5plus) + drx*(k02min*cosAz5min - k02plus*cosAz5plus));
	    dK1a7[nGood] = 2.0*(drz*(h02min*sinAz7min - h02plus*sinAz7plus) + drx*(k02min*sinAz7min - k02plus*sinAz7plus));
	    dK1b7[nGood] = 2.0*(drz*(h02min*cosAz7min - h02plus*cosAz7plus) + drx*(k02min*cosAz7min - k02plus*cosAz7plus));
	    dK1a9[nGood] = 2.0*(drz*(h02min*sinAz9min - h02plus*sinAz9plus) + drx*(k02min*sinAz9min - k02plus*sinAz9plus));
	    dK1b9[nGood] = 2.0*(drz*(h02min*cosAz9min - h02plus*cosAz9plus) + drx*(k02min*cosAz9min - k02plus*cosAz9plus));

	    // K2 columns are the only harmonic columns that also use dry.
	    dK2a3[nGood] = 2.0*(drz*(n02min*sinAz3min - n02plus*sinAz3plus) + drx*(q02min*sinAz3min - q02plus*sinAz3plus) + dry*(r02min*sinAz3min - r02plus*sinAz3plus));
	    dK2b3[nGood] = 2.0*(drz*(n02min*cosAz3min - n02plus*cosAz3plus) + drx*(q02min*cosAz3min - q02plus*cosAz3plus) + dry*(r02min*cosAz3min - r02plus*cosAz3plus));
	    dK2a5[nGood] = 2.0*(drz*(n02min*sinAz5min - n02plus*sinAz5plus) + drx*(q02min*sinAz5min - q02plus*sinAz5plus) + dry*(r02min*sinAz5min - r02plus*sinAz5plus));
	    dK2b5[nGood] = 2.0*(drz*(n02min*cosAz5min - n02plus*cosAz5plus) + drx*(q02min*cosAz5min - q02plus*cosAz5plus) + dry*(r02min*cosAz5min - r02plus*cosAz5plus));
	    dK2a7[nGood] = 2.0*(drz*(n02min*sinAz7min - n02plus*sinAz7plus) + drx*(q02min*sinAz7min - q02plus*sinAz7plus) + dry*(r02min*sinAz7min - r02plus*sinAz7plus));
	    dK2b7[nGood] = 2.0*(drz*(n02min*cosAz7min - n02plus*cosAz7plus) + drx*(q02min*cosAz7min - q02plus*cosAz7plus) + dry*(r02min*cosAz7min - r02plus*cosAz7plus));
	    dK2a9[nGood] = 2.0*(drz*(n02min*sinAz9min - n02plus*sinAz9plus) + drx*(q02min*sinAz9min - q02plus*sinAz9plus) + dry*(r02min*sinAz9min - r02plus*sinAz9plus));
	    dK2b9[nGood] = 2.0*(drz*(n02min*cosAz9min - n02plus*cosAz9plus) + drx*(q02min*cosAz9min - q02plus*cosAz9plus) + dry*(r02min*cosAz9min - r02plus*cosAz9plus));

	    dK3a1[nGood] = 2.0*(drz*(o02min*sinAz1min - o02plus*sinAz1plus) + drx*(p02min*sinAz1min - p02plus*sinAz1plus));
	    dK3b1[nGood] = 2.0*(drz*(o02min*cosAz1min - o02plus*cosAz1plus) + drx*(p02min*cosAz1min - p02plus*cosAz1plus));
	    dK3a3[nGood] = 2.0*(drz*(o02min*sinAz3min - o02plus*sinAz3plus) + drx*(p02min*sinAz3min - p02plus*sinAz3plus));
	    dK3b3[nGood] = 2.0*(drz*(o02min*cosAz3min - o02plus*cosAz3plus) + drx*(p02min*cosAz3min - p02plus*cosAz3plus));
	    dK3a5[nGood] = 2.0*(drz*(o02min*sinAz5min - o02plus*sinAz5plus) + drx*(p02min*sinAz5min - p02plus*sinAz5plus));
	    dK3b5[nGood] = 2.0*(drz*(o02min*cosAz5min - o02plus*cosAz5plus) + drx*(p02min*cosAz5min - p02plus*cosAz5plus));
	    dK3a7[nGood] = 2.0*(drz*(o02min*sinAz7min - o02plus*sinAz7plus) + drx*(p02min*sinAz7min - p02plus*sinAz7plus));
	    dK3b7[nGood] = 2.0*(drz*(o02min*cosAz7min - o02plus*cosAz7plus) + drx*(p02min*cosAz7min - p02plus*cosAz7plus));
	    dK3a9[nGood] = 2.0*(drz*(o02min*sinAz9min - o02plus*sinAz9plus) + drx*(p02min*sinAz9min - p02plus*sinAz9plus));
	    dK3b9[nGood] = 2.0*(drz*(o02min*cosAz9min - o02plus*cosAz9plus) + drx*(p02min*cosAz9min - p02plus*cosAz9plus));

	    // Az columns use the X and Z coordinates directly instead of Range-scaled terms, and Y
	    // does not appear.
	    dKAz2Sin[nGood] = 2.0*(drz*(vector1.X*sinAz2min - vector2.X*sinAz2plus) - drx*(vector1.Z*sinAz2min - vector2.Z*sinAz2plus));
	    dKAz2Cos[nGood] = 2.0*(drz*(vector1.X*cosAz2min - vector2.X*cosAz2plus) - drx*(vector1.Z*cosAz2min - vector2.Z*cosAz2plus));
	    dKAz4Sin[nGood] = 2.0*(drz*(vector1.X*sinAz4min - vector2.X*sinAz4plus) - drx*(vector1.Z*sinAz4min - vector2.Z*sinAz4plus));
	    dKAz4Cos[nGood] = 2.0*(drz*(vector1.X*cosAz4min - vector2.X*cosAz4plus) - drx*(vector1.Z*cosAz4min - vector2.Z*cosAz4plus));
	    dKAz6Sin[nGood] = 2.0*(drz*(vector1.X*sinAz6min - vector2.X*sinAz6plus) - drx*(vector1.Z*sinAz6min - vector2.Z*sinAz6plus));
	    dKAz6Cos[nGood] = 2.0*(drz*(vector1.X*cosAz6min - vector2.X*cosAz6plus) - drx*(vector1.Z*cosAz6min - vector2.Z*cosAz6plus));
	    dKAz8Sin[nGood] = 2.0*(drz*(vector1.X*sinAz8min - vector2.X*sinAz8plus) - drx*(vector1.Z*sinAz8min - vector2.Z*sinAz8plus));
	    dKAz8Cos[nGood] = 2.0*(drz*(vector1.X*cosAz8min - vector2.X*cosAz8plus) - drx*(vector1.Z*cosAz8min - vector2.Z*cosAz8plus));

            // Both counters advance together, so nCountMeasurements counts this pair's rows only.
            nGood ++;
            nCountMeasurements++;
          }        
        }

        // A pair needs at least 3 accepted views. Otherwise its rows are dropped by moving nGood
        // back, and the next pair overwrites them.
        if( nCountMeasurements > 2 )
        {
          // Turns the count into the index where this pair's rows start: nGood 8 after 3 rows
          // gives rows 5 to 7.
          nCountMeasurements = nGood - nCountMeasurements;

          // Subtracting the pair's mean squared distance removes the unknown true distance, so
          // only the change between views stays in the fit.
          SumMean = Average( array2D, nCountMeasurements, nGood );
          for( k = nCountMeasurements; k < nGood; k ++ )
            array2D[ k ] -= SumMean;

          // Every column is centred the same way so it matches the centred right side.
          for( l = 0; l < 38; l ++ )
          {
            double dMean = Average( columns[l], nCountMeasurements, nGood );
            for( k = nCountMeasurements; k < nGood; k ++ )
              columns[l][ k ] -= dMean;
          }
        }
        else
          nGood -= nCountMeasurements;
      }

      nBallB ++;
    }

  // Fills the upper triangle with averaged products taken over rows 0 to nGood of all kept pairs.
  for( k = 0; k < 38; k ++ )
  {
    for( l = k; l < 38; l ++ )
      A[k,l] = AverageProduct(columns[k], columns[l], 0, nGood);
    dY[k] = AverageProduct(columns[k], array2D, 0, nGood);
  }

  // Copies the upper triangle into the lower one to make A symmetric.
  for(k=0; k < 38; k ++)
    for(l = k + 1; l < 38; l ++)
      A[l,k] = A[k,l];

  // Solves A X = dY for X.
  SysLinEq(A, dY, X);

  // Each new coefficient is -X scaled by R2D. The index order must stay the same as in columns and
  // offsetArray.
  pMap.dAx = -X[0] * R2D;
  pMap.dAy = -X[1] * R2D;
  pMap.dA1_a1 = -X[2] * R2D;
  pMap.dA1_b1 = -X[3] * R2D;
  pMap.dA1_a3 = -X[4] * R2D;
  pMap.dA1_b3 = -X[5] * R2D;
  pMap.dA2_a3 = -X[6] * R2D;
  pMap.dA2_b3 = -X[7] * R2D;
  pMap.dA3_a1 = -X[8] * R2D;
  pMap.dA3_b1 = -X[9] * R2D;
  pMap.dA3_a3 = -X[10] * R2D;
  pMap.dA3_b3 = -X[11] * R2D;
  pMap.dAz_2AzS = -X[12] * R2D;
  pMap.dAz_2AzC = -X[13] * R2D;
  pMap.dAz_4AzS = -X[14] * R2D;
  pMap.dAz_4AzC = -X[15] * R2D;
  pMap.dA1_a5 = -X[16] * R2D;
  pMap.dA1_b5 = -X[17] * R2D;
  pMap.dA1_a7 = -X[18] * R2D;
  pMap.dA1_b7 = -X[19] * R2D;
  pMap.dA1_a9 = -X[20] * R2D;
  pMap.dA1_b9 = -X[21] * R2D;
  pMap.dA2_a5 = -X[22] * R2D;
  pMap.dA2_b5 = -X[23] * R2D;
  pMap.dA2_a7 = -X[24] * R2D;
  pMap.dA2_b7 = -X[25] * R2D;
  pMap.dA2_a9 = -X[26] * R2D;
  pMap.dA2_b9 = -X[27] * R2D;
  pMap.dA3_a5 = -X[28] * R2D;
  pMap.dA3_b5 = -X[29] * R2D;
  pMap.dA3_a7 = -X[30] * R2D;
  pMap.dA3_b7 = -X[31] * R2D;
  pMap.dA3_a9 = -X[32] * R2D;
  pMap.dA3_b9 = -X[33] * R2D;
  pMap.dAz_6AzS = -X[34] * R2D;
  pMap.dAz_6AzC = -X[35] * R2D;
  pMap.dAz_8AzS = -X[36] * R2D;
  pMap.dAz_8AzC = -X[37] * R2D;

  // Absolute change of each coefficient against its value on entry.
  offsetArray[0] = Math.Abs(offsetArray[0] - pMap.dAx );
  offsetArray[1] = Math.Abs(offsetArray[1] - pMap.dAy );
  offsetArray[2] = Math.Abs(offsetArray[2] - pMap.dA1_a1 );
  offsetArray[3] = Math.Abs(offsetArray[3] - pMap.dA1_b1 );
  offsetArray[4] = Math.Abs(offsetArray[4] - pMap.dA1_a3 );
  offsetArray[5] = Math.Abs(offsetArray[5] - pMap.dA1_b3 );
  offsetArray[6] = Math.Abs(offsetArray[6] - pMap.dA2_a3 );
  offsetArray[7] = Math.Abs(offsetArray[7] - pMap.dA2_b3 );
  offsetArray[8] = Math.Abs(offsetArray[8] - pMap.dA3_a1 );
  offsetArray[9] = Math.Abs(offsetArray[9] - pMap.dA3_b1 );
  offsetArray[10] = Math.Abs(offsetArray[10] - pMap.dA3_a3 );
  offsetArray[11] = Math.Abs(offsetArray[11] - pMap.dA3_b3 );
  offsetArray[12] = Math.Abs(offsetArray[12] - pMap.dAz_2AzS );
  offsetArray[13] = Math.Abs(offsetArray[13] - pMap.dAz_2AzC );
  offsetArray[14] = Math.Abs(offsetArray[14] - pMap.dAz_4AzS );
  offsetArray[15] = Math.Abs(offsetArray[15] - pMap.dAz_4AzC );
  offsetArray[16] = Math.Abs(offsetArray[16] - pMap.dA1_a5 );
  offsetArray[17] = Math.Abs(offsetArray[17] - pMap.dA1_b5 );
  offsetArray[18] = Math.Abs(offsetArray[18] - pMap.dA1_a7 );
  offsetArray[19] = Math.Abs(offsetArray[19] - pMap.dA1_b7 );
  offsetArray[20] = Math.Abs(offsetArray[20] - pMap.dA1_a9 );
  offsetArray[21] = Math.Abs(offsetArray[21] - pMap.dA1_b9 );
  offsetArray[22] = Math.Abs(offsetArray[22] - pMap.dA2_a5 );
  offsetArray[23] = Math.Abs(offsetArray[23] - pMap.dA2_b5 );
  offsetArray[24] = Math.Abs(offsetArray[24] - pMap.dA2_a7 );
  offsetArray[25] = Math.Abs(offsetArray[25] - pMap.dA2_b7 );
  offsetArray[26] = Math.Abs(offsetArray[26] - pMap.dA2_a9 );
  offsetArray[27] = Math.Abs(offsetArray[27] - pMap.dA2_b9 );
  offsetArray[28] = Math.Abs(offsetArray[28] - pMap.dA3_a5 );
  offsetArray[29] = Math.Abs(offsetArray[29] - pMap.dA3_b5 );
  offsetArray[30] = Math.Abs(offsetArray[30] - pMap.dA3_a7 );
  offsetArray[31] = Math.Abs(offsetArray[31] - pMap.dA3_b7 );
  offsetArray[32] = Math.Abs(offsetArray[32] - pMap.dA3_a9 );
  offsetArray[33] = Math.Abs(offsetArray[33] - pMap.dA3_b9 );
  offsetArray[34] = Math.Abs(offsetArray[34] - pMap.dAz_6AzS );
  offsetArray[35] = Math.Abs(offsetArray[35] - pMap.dAz_6AzC );
  offsetArray[36] = Math.Abs(offsetArray[36] - pMap.dAz_8AzS );
  offsetArray[37] = Math.Abs(offsetArray[37] - pMap.dAz_8AzC );

  // Largest of the 38 changes; the start value of -100 makes sure the first change is taken.
  double tmpSumW = -100.0;
  for( k = 0; k < 38; k++ )
    if( offsetArray[k] > tmpSumW )
      tmpSumW = offsetArray[k];

  // Code 26 means that at least one coefficient moved by more than R2D*DANTH/50.
  if( tmpSumW > R2D * DANTH / 50.0 )
    nResult = 26;

  // Second pass: residuals of pair distances under the new coefficients. nCountPairs counts
  // included pairs even when all their views fail the confidence test.
  nGood = 0;
  nBallB = 0;
  int nCountPairs = 0;
  for( i = 0; i < nCountBalls; i ++ )
    for( j = i + 1; j < nCountBalls; j ++ )
    {
      if( pnAzIB[nBallB] == 0 )
      {
        nCountPairs ++;
        nCountMeasurements = 0;
        for( k = 0; k < nCountViews; k ++ )
        {
          nFirstBall = i + k * nCountBalls;
          nSecondBall = j + k * nCountBalls;
          // measurements from current view (or dive)

          vector1 = new CalDriveFileMeasurement( pVecIn[ nFirstBall ]);
          // Calibration now uses the coefficients just fitted.
          vector1.Calibrate(pMap);
          vector2 = new CalDriveFileMeasurement( pVecIn[ nSecondBall ]);
          vector2.Calibrate(pMap);

          // This test uses the pVecIn entries, and the loop that maps back to a view below uses
          // the same test, so the view counting stays aligned.
          if( pVecIn[ nFirstBall ].Confidence > 50.0 && 
          		pVecIn[ nSecondBall ].Confidence > 50.0 )
          {
            distArray[ nGood ] = vector1.Point.Distance( vector2.Point);

            nCountMeasurements++;
            nGood ++;
          }        
        }

        if( nCountMeasurements > 2 )
        {
          // Start of this pair's block, as in the first pass.
          nCountMeasurements = nGood - nCountMeasurements;
          int nBadPoint = -1;
          // Each distance is replaced by its deviation from the pair's mean distance.
          SumMean = Average( distArray, nCountMeasurements, nGood );

          for( k = nCountMeasurements; k < nGood; k ++ )
          {
            distArray[ k ] -= SumMean;
            SumW += distArray[ k ] * distArray[ k ];
            // The comparison is strict, so an equal later deviation keeps the earlier row.
            // nBadPoint stays -1 when no row of this pair beats the largest deviation of earlier
            // pairs.
            if( Math.Abs(distArray[ k ]) > dMaxDeviation )
            {
              dMaxDeviation = Math.Abs(distArray[ k ]);
              nBadPoint = k;
            }
          }

          // Finds the view behind the absolute row index by repeating the confidence test while
          // nCountMeasurements counts up from the block start. With a block start of 5 and
          // nBadPoint 6, this is the second accepted view.
          if( nBadPoint > -1 )
          {
            for( k = 0; k < nCountViews; k ++ )
            {
              nFirstBall = i + k * nCountBalls;
              nSecondBall = j + k * nCountBalls;
              // measurements from current view (or dive)
              if( pVecIn[ nFirstBall ].Confidence > 50.0 && 
              		pVecIn[ nSecondBall ].Confidence > 50.0 )
              {
                // Stores the two pVecIn indexes. Only a later pair with a larger deviation
                // replaces them.
                if( nBadPoint == nCountMeasurements )
                {
                  nBadFirstBall = nFirstBall;
                  nBadSecondBall = nSecondBall;
                  break;
                }

                nCountMeasurements ++;
              }        
            }
          }
        }
        else
          nGood -= nCountMeasurements;
      }
      
      nBallB ++;
    }

  // Standard deviation of the distance residuals over all kept rows, with nGood - 1 as divisor.
  pCompOut.m_dStdaxay = Math.Sqrt( SumW /( nGood - 1.0 ));

  // Flags only when nFlagClassify is 0, when more than 70% of the possible rows were kept, and
  // when the spread is above 1.27e-05. With 6 included pairs and 3 views, 0.7*18 = 12.6, so 13
  // rows are needed.
  if( nFlagClassify == 0 )
    if( nGood > 0.7 * nCountPairs * nCountViews &&
          pCompOut.m_dStdaxay > 1.27e-05 )
    {
      // At 50.0 both inputs fail the strict test above 50 in later calls and drop out of the fit.
      pVecIn[nBadFirstBall].Confidence = 50.0;
      pVecIn[nBadSecondBall].Confidence = 50.0;
      nResult += 21;
    }

  // 0 means no finding, 26 a large coefficient change, 21 flagged inputs, and 47 both.
  return nResult;
}
	}
}
