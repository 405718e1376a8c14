/*
 * Three least-squares fits refine correction terms held in a TMapper, each returning an integer
 * status code. Each method saves the current values of the terms it fits and sets them to zero. It
 * then recalibrates fresh CalDriveFileMeasurement copies with pMap and solves averaged normal
 * equations with SysLinEq. The solution is written back into pMap, and the change from the saved
 * values is checked against limits. CalculateFFCFSBS works on matched front/back measurements of
 * each ball, while CalculateQC_axy and CalculateFBBIB work on pairs of balls seen in the same
 * view. Every filter accepts only Confidence strictly above 50. When nFlagClassify is 0 and the
 * fit scatter is too large, each method sets the worst measurement's Confidence to exactly 50,
 * which drops it from any later pass that uses these filters.
 */
using System;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
  /// <summary>
  /// Calibration calculation methods
  /// </summary>

  public partial class CalCalc
  {
    /// <summary>
    /// Calculate FFC And FSB errors from individual ball measurements
    /// </summary>
    
    private int CalculateFFCFSBS(CalDriveFileMeasurement[] pVec_f, CalDriveFileMeasurement[] pVec_b, TMapper pMap,
      CompOut pCompOut, int nFlagClassify, int nFC_FFC)
    {
      // nFlagClassify = 0: not DVD
      // nFlagClassify = 1: Quick DVD
      // nFlagClassify = 2: full DVD
      //
      // nFC_FFC = 0: ScanArm Class 1,2
      // nFC_FFC = 1: ScanArm Class 3

      int nCountBalls = pVec_f.Length;
      // p and i are reused as equation indices, v as ball index, and nCount counts accepted balls;
      // accepted balls are packed at the front of the per-ball arrays, so only indices below
      // nCount are valid.
      int v, p, i, j;
      int nR = 0;
      int nCount = 0;
      int nEqCount = 10;   // 10 main unknown FFC parameters

      // The extended mode adds dAz_AzS, dAz_AzC, dAz_3AzS and dAz_3AzC as unknowns 10 to 13 of the
      // azimuth system.
      if(nFC_FFC == 1)
      {
        nEqCount = 14;     // 10 main unknown FFC and 4 extended FFC parameters
      }

      // A, X and Y form the 6-unknown elevation system, B, pp and a_W form the nEqCount-unknown
      // azimuth system, and A1, B1 and X1 form the 3-unknown range system.
      double[,] A = new double[6,6];
      double[] B = new double[nEqCount];
      double[] X = new double[6];
      double[] Y = new double[6];
      double[,] A1  = new double[3,3];
      double[] B1  = new double[3];
      double[] X1  = new double[3];


      double[] aD = new double[nCountBalls];
      double[] aw = new double[nCountBalls];
      double[] ax = new double[nCountBalls];
      double[] ay = new double[nCountBalls];
      double[] az = new double[nCountBalls];
      double[] a_cosAz = new double[nCountBalls];
      double[] a_sinAz = new double[nCountBalls];
      double[] ascos2Az = new double[nCountBalls];
      double[] assin2Az = new double[nCountBalls];
      double[] ascos3Az = new double[nCountBalls];

      double[] assin3Az = new double[nCountBalls];

      double[] ascos4Az = new double[nCountBalls];

      double[] assin4Az = new double[nCountBalls];
      double[] a_OMEGA = new double[nCountBalls];
      double[] a_El = new double[nCountBalls];
      double[] a_tgU = new double[nCountBalls];
      double[] a_cos_u = new double[nCountBalls];

      double[] a_El_lim = new double[nCountBalls];
      // a_W holds one ball's design row while the normal equations are summed, then receives the
      // solution of the azimuth system.
      double[] a_W = new double[nEqCount];
      double[,] pp = new double[nEqCount,nEqCount];
 
      CalDriveFileMeasurement p_f1 = null;
      CalDriveFileMeasurement p_b1 = null;

      // Snapshot of the 23 map terms before fitting; at the end each entry is replaced by the
      // absolute change, and the classify checks read it in this index order.
      double[] vecDMap = new double[23];


      vecDMap[0] = pMap.dD1;
      vecDMap[1] = pMap.dD2_a1;
      vecDMap[2] = pMap.dD2_b1;

      vecDMap[3] = pMap.dA1;
      vecDMap[4] = pMap.dA1_a2;
      vecDMap[5] = pMap.dA1_b2;
      vecDMap[6] = pMap.dA1_a4;
      vecDMap[7] = pMap.dA1_b4;

      vecDMap[8] = pMap.dA3;
      vecDMap[9] = pMap.dA3_a2;
      vecDMap[10] = pMap.dA3_b2;
      vecDMap[11] = pMap.dA3_a4;
      vecDMap[12] = pMap.dA3_b4;

      vecDMap[13] = pMap.dA2;

      vecDMap[14] = pMap.dEl_ElS;
      vecDMap[15] = pMap.dEl_2AzS;
      vecDMap[16] = pMap.dEl_2AzC;
      vecDMap[17] = pMap.dEl_4AzS;
      vecDMap[18] = pMap.dEl_4AzC;

      vecDMap[19] = pMap.dAz_AzS;
      vecDMap[20] = pMap.dAz_AzC;
      vecDMap[21] = pMap.dAz_3AzS;
      vecDMap[22] = pMap.dAz_3AzC;

      // FFC Offset Error - excluded from calculations
      pMap.dD1 = 0.0;
      


      // FSB Radius Error - excluded from calculations
      pMap.dD2_a1 = 0.0;
      pMap.dD2_b1 = 0.0;



      // The D terms have just been set to zero, so their fit yields complete values that replace
      // the old ones rather than increments to them.
      for(v = 0; v < nCountBalls; v++)
      {
        // A ball is used only when both its front and back readings have Confidence above 50; a
        // value of exactly 50 means rejected.
        if(pVec_f[v].Confidence > 50.0 && pVec_b[v].Confidence > 50.0)
        {
          p_f1 = new CalDriveFileMeasurement(pVec_f[v]);
          p_f1.Calibrate(pMap);


          p_b1 = new CalDriveFileMeasurement(pVec_b[v]);
          p_b1.Calibrate(pMap);


          // aD is back minus front range, and aw, ax and ay are its coefficients for dD1, dD2_a1
          // and dD2_b1. For example, if sin(a_OMEGA) is 0.5, then 2*(2*0.5 - 1) = 0, so ax and ay
          // vanish and only dD1 can explain that ball's range difference.
          a_OMEGA[nCount] = (PIo4 - p_f1.El/2.0);
          aD[nCount] = p_b1.Range - p_f1.Range;
          aw[nCount] = 2.0*Math.Sin(2.0*a_OMEGA[nCount]);
          ax[nCount] = 2.0*(2.0*Math.Sin(a_OMEGA[nCount]) - 1.0)*Math.Sin(p_f1.Az);
          ay[nCount] = 2.0*(2.0*Math.Sin(a_OMEGA[nCount]) - 1.0)*Math.Cos(p_f1.Az);
          nCount ++;


        }


        // next ball
      }

      // More than 20 usable balls are needed. With fewer, the method returns 18, dD1, dD2_a1 and
      // dD2_b1 stay at the zero set above, and no other term is changed.
      if(nCount > 20.0)
      {

        // Solve equations for FFC FSB
        for(i = 0; i < 3; i++)
        {
          B1[i] = 0.0;
          for(j = 0; j < 3; j++)
          {
            A1[i,j] = 0.0;
          }
        }

        // Only the upper triangle is summed here; the lower half is mirrored after averaging.
        for(v = 0; v < nCount; v++)
        {
          A1[0,0] += aw[v]*aw[v];
          A1[0,1] += aw[v]*ax[v];
          A1[0,2] += aw[v]*ay[v];
          B1[0] += aw[v]*aD[v];

          A1[1,1] += ax[v]*ax[v];
          A1[1,2] += ax[v]*ay[v];
          B1[1] += ax[v]*aD[v];

          A1[2,2] += ay[v]*ay[v];
          B1[2] += ay[v]*aD[v];
        }


        // Dividing by nCount turns the sums into averages; this scales both sides alike and leaves
        // the solution unchanged.
        for(i = 0; i < 3; i++)
        {
          B1[i] = B1[i]/nCount;

          for(j = i; j < 3; j++)
          {
            A1[i,j] = A1[i,j]/nCount;
          }
        }

        for(i = 0; i < 3; i++)
        {
          for(j = 0; j < i; j++)
          {
            A1[i,j] = A1[j,i];
          }
        }

        SysLinEq(A1, B1, X1);



        // The new range terms are stored before the second pass, so that pass calibrates with
        // them.
        pMap.dD1 = X1[0];
        pMap.dD2_a1 = X1[1];
        pMap.dD2_b1 = X1[2];



        // Next pass

        pMap.dA1 = 0.0;
        pMap.dA1_a2 = 0.0;
        pMap.dA1_b2 = 0.0;
        pMap.dA1_a4 = 0.0;
        pMap.dA1_b4 = 0.0;

        pMap.dA3 = 0.0;
        pMap.dA3_a2 = 0.0;
        pMap.dA3_b2 = 0.0;
        pMap.dA3_a4 = 0.0;
        pMap.dA3_b4 = 0.0;

        // The four extended azimuth terms are zeroed only in extended mode; otherwise their
        // current values stay in effect during recalibration.
        if(nFC_FFC == 1)
        {
          pMap.dAz_AzS = 0.0;
          pMap.dAz_AzC = 0.0;
          pMap.dAz_3AzS = 0.0;
          pMap.dAz_3AzC = 0.0;
        }
      

        pMap.dA2 = 0.0;
 

        pMap.dEl_ElS = 0.0;
        pMap.dEl_2AzS = 0.0;
        pMap.dEl_2AzC = 0.0;
        pMap.dEl_4AzS = 0.0;
        pMap.dEl_4AzC = 0.0;


        // Second pass: each accepted ball is recalibrated with the new D terms and with all
        // angular terms being fitted at zero, and front-minus-back azimuth and elevation are
        // collected.
        nCount = 0;
        for(v = 0; v < nCountBalls; v++)
        {
          if(pVec_f[v].Confidence > 50.0 && pVec_b[v].Confidence > 50.0)
          {
            p_f1 = new CalDriveFileMeasurement(pVec_f[v]);
            p_f1.Calibrate(pMap);


            p_b1 = new CalDriveFileMeasurement(pVec_b[v]);
            p_b1.Calibrate(pMap);


            a_OMEGA[nCount] = (PIo4 - p_f1.El/2.0);
            az[nCount] = p_f1.Az - p_b1.Az;
            a_sinAz[nCount] = Math.Sin(p_f1.Az);
            a_cosAz[nCount] =  Math.Cos(p_f1.Az);
            assin2Az[nCount] = Math.Sin(2.0*p_f1.Az);
            ascos2Az[nCount] = Math.Cos(2.0*p_f1.Az);
            assin3Az[nCount] = Math.Sin(3.0*p_f1.Az);
            ascos3Az[nCount] = Math.Cos(3.0*p_f1.Az);
            assin4Az[nCount] = Math.Sin(4.0*p_f1.Az);
            ascos4Az[nCount] = Math.Cos(4.0*p_f1.Az);

            a_El[nCount] = p_f1.El - p_b1.El;
            a_El_lim[nCount] = Math.Sin(a_OMEGA[nCount]);
            a_cos_u[nCount] =  Math.Cos(a_OMEGA[nCount]);
            // a_tgU is sin(a_OMEGA)/cos(a_OMEGA), the weight of the dA1 family in the azimuth
            // model.
            a_tgU[nCount] = a_El_lim[nCount]/a_cos_u[nCount];

            nCount ++;
          }


          // next ball
        }




        // Solve equations for FFC FSB
        for(i = 0; i < nEqCount; i++)
        {
          B[i] = 0.0;

          for(j = 0; j < nEqCount; j++)
          {
            pp[i,j] = 0.0;
          }
        }




        for(i = 0; i < 6; i++)
        {
          X[i] = 0.0;

          for(j = 0; j < 6; j++)
          {
            A[i,j] = 0.0;
          }
        }

        // Design row for the azimuth difference. Entries 0-4 are a_tgU times 1, sin2Az, cos2Az,
        // sin4Az and cos4Az. Entries 5-9 are the same harmonics times -1/cos(a_OMEGA). In extended
        // mode, entries 10-13 are the first and third azimuth harmonics.
        for(v = 0; v < nCount; v++)
        {
          a_W[0] = a_tgU[v];
          a_W[1] = a_tgU[v]*assin2Az[v];
          a_W[2] = a_tgU[v]*ascos2Az[v];
          a_W[3] = a_tgU[v]*assin4Az[v];
          a_W[4] = a_tgU[v]*ascos4Az[v];

          a_W[5] = -1.0/a_cos_u[v];
          a_W[6] = -1.0/a_cos_u[v]*assin2Az[v];
          a_W[7] = -1.0/a_cos_u[v]*ascos2Az[v];
          a_W[8] = -1.0/a_cos_u[v]*assin4Az[v];
          a_W[9] = -1.0/a_cos_u[v]*ascos4Az[v];

          if(nFC_FFC == 1)
          {
            a_W[10] = a_sinAz[v];
            a_W[11] = a_cosAz[v];
            a_W[12] = assin3Az[v];
            a_W[13] = ascos3Az[v];
          }

          for(p = 0; p < nEqCount; p++)
          {
            B[p]  += a_W[p]*az[v];

            for(i = 0; i <= p; i++)
            {
              pp[i,p] += a_W[i]*a_W[p];    
            }

          }

          // Column 0 of the elevation system is a constant term, so row 0 sums the bare harmonics
          // and A[0,0] is not summed; it is set to 1.0 after averaging, which equals
          // nCount/nCount.
          A[0,1] += assin2Az[v];
          A[0,2] += ascos2Az[v];
          A[0,3] += a_El_lim[v];
          A[0,4] += assin4Az[v];
          A[0,5] += ascos4Az[v];
          X[0] += a_El[v];

          A[1,1] += assin2Az[v]*assin2Az[v];
          A[1,2] += assin2Az[v]*ascos2Az[v];
          A[1,3] += assin2Az[v]*a_El_lim[v];
          A[1,4] += assin2Az[v]*assin4Az[v];
          A[1,5] += assin2Az[v]*ascos4Az[v];
          X[1] += assin2Az[v]*a_El[v];

          A[2,2] += ascos2Az[v]*ascos2Az[v];
          A[2,3] += ascos2Az[v]*a_El_lim[v];
          A[2,4] += ascos2Az[v]*assin4Az[v];
          A[2,5] += ascos2Az[v]*ascos4Az[v];
          X[2] += ascos2Az[v]*a_El[v];

          A[3,3] += a_El_lim[v]*a_El_lim[v];
          A[3,4] += a_El_lim[v]*assin4Az[v];
          A[3,5] += a_El_lim[v]*ascos4Az[v];
          X[3] += a_El_lim[v]*a_El[v];

          A[4,4] += assin4Az[v]*assin4Az[v];
          A[4,5] += assin4Az[v]*ascos4Az[v];
          X[4] += assin4Az[v]*a_El[v];

          A[5,5] += ascos4Az[v]*ascos4Az[v];
          X[5] += ascos4Az[v]*a_El[v];
        }


        // The right-hand sides are divided by 2*nCount but the matrices only by nCount, so both
        // solutions are half a plain least-squares fit of the differences. For example, if every
        // az equals 2*c*a_W[0], the solved a_W[0] is c.
        for(p = 0; p < nEqCount; p++)
        {
          B[p] = B[p]/(2.0*nCount);

          for(i = p; i < nEqCount; i++)
          {
            pp[p,i] = pp[p,i]/nCount;
          }
        }

        for(p = 0; p < nEqCount; p++)
        {

          for(i = 0; i < p; i++)
          {
            pp[p,i] = pp[i,p];
          }
        }

        for(i = 0; i < 6; i++)
        {
          X[i] = X[i]/(2.0*nCount);

          for(j = i; j < 6; j++)
          {
            A[i,j] = A[i,j]/nCount;
          }
        }

        // Must follow the averaging loop, which would otherwise divide this diagonal entry by
        // nCount.
        A[0,0] = 1.0;

        for(i = 0; i < 6; i++)
        {
          for(j = 0; j < i; j++)
          {
            A[i,j] = A[j,i];
          }
        }




        // The azimuth solution overwrites a_W, replacing the last ball's design row.
        SysLinEq(pp, B, a_W);
        SysLinEq(A, X, Y);


        // Every solved term is scaled by R2D before being stored. Y[3] goes to dEl_ElS even though
        // its column is sin(a_OMEGA), and dA2 additionally takes half of Y[0].
        pMap.dA1 = R2D*a_W[0];
        pMap.dA1_a2 = R2D*a_W[1];
        pMap.dA1_b2 = R2D*a_W[2];
        pMap.dA1_a4 = R2D*a_W[3];
        pMap.dA1_b4 = R2D*a_W[4];

        pMap.dA3 = R2D*a_W[5];
        pMap.dA3_a2 = R2D*a_W[6];
        pMap.dA3_b2 = R2D*a_W[7];
        pMap.dA3_a4 = R2D*a_W[8];
        pMap.dA3_b4 = R2D*a_W[9];
        
        if(nFC_FFC == 1)
        {
          pMap.dAz_AzS = R2D*a_W[10];
          pMap.dAz_AzC = R2D*a_W[11];
          pMap.dAz_3AzS = R2D*(a_W[12]);
          pMap.dAz_3AzC = R2D*(a_W[13]);
        }

        pMap.dA2 = 0.5*R2D*Y[0];
 
        pMap.dEl_2AzS = R2D*Y[1];
        pMap.dEl_2AzC = R2D*Y[2];
        pMap.dEl_ElS = R2D*(Y[3]);
        pMap.dEl_4AzS = R2D*(Y[4]);
        pMap.dEl_4AzC = R2D*(Y[5]);



        // Third pass: with all new terms applied, the front/back differences give the residual
        // scatter, and maxp records the input index of the ball whose two calibrated points are
        // farthest apart.
        double maxd = -100.0;
        double sumX = 0.0, sumY = 0.0, sumZ = 0.0;
        double d;

        double dx, dy, dz;
        int maxp = 0;

        nCount = 0;
        for(v = 0; v < nCountBalls; v++)
        {
          if(pVec_f[v].Confidence > 50.0 && pVec_b[v].Confidence > 50.0)
          {
            // nCount is incremented before use here, but it ends with the same count as in the
            // earlier passes.
            nCount ++;

            p_f1 = new CalDriveFileMeasurement(pVec_f[v]);
            p_f1.Calibrate(pMap);


            p_b1 = new CalDriveFileMeasurement(pVec_b[v]);
            p_b1.Calibrate(pMap);

            dx = p_f1.Range - p_b1.Range;
            sumX += dx*dx;

            dy = p_f1.Az - p_b1.Az;
            sumY += dy*dy;

            dz = p_f1.El - p_b1.El;
            sumZ += dz*dz;

            d = p_f1.Point.Distance(p_b1.Point);

            if(d > maxd)
            {
              maxd = d;
              maxp = v;
            }


          }

        }
        // The standard deviations use nCount - 1; the azimuth and elevation values are scaled by
        // R2D.
        pCompOut.m_dStdR_fb = Math.Sqrt(sumX/(nCount - 1));
        pCompOut.m_dStdAz_fb = R2D*Math.Sqrt(sumY/(nCount - 1));
        pCompOut.m_dStdEl_fb = R2D*Math.Sqrt(sumZ/(nCount - 1));

        // Only in mode 0 with any scatter above its limit: the worst ball's front and back
        // Confidence drop to 50, so the next pass excludes it, and the method returns 1.
        if((nFlagClassify == 0) && ((pCompOut.m_dStdR_fb > 1.27e-05) || 
           (pCompOut.m_dStdAz_fb > R2D*DANTH/2.0) || (pCompOut.m_dStdEl_fb > R2D*DANTH/2.0)))
        {
          pVec_f[maxp].Confidence = 50.0;
          pVec_b[maxp].Confidence = 50.0;
          nR=1;
        }


      }
      else
      {
        nR = 18;  // too few points
      }



      // This runs on both branches. On the too-few-balls branch it measures the change caused by
      // zeroing the D terms.
      vecDMap[0] = Math.Abs(vecDMap[0] - pMap.dD1);
      vecDMap[1] = Math.Abs(vecDMap[1] - pMap.dD2_a1);
      vecDMap[2] = Math.Abs(vecDMap[2] - pMap.dD2_b1);

      vecDMap[3] = Math.Abs(vecDMap[3] - pMap.dA1);
      vecDMap[4] = Math.Abs(vecDMap[4] - pMap.dA1_a2);
      vecDMap[5] = Math.Abs(vecDMap[5] - pMap.dA1_b2);
      vecDMap[6] = Math.Abs(vecDMap[6] - pMap.dA1_a4);
      vecDMap[7] = Math.Abs(vecDMap[7] - pMap.dA1_b4);

      vecDMap[8] = Math.Abs(vecDMap[8] - pMap.dA3);
      vecDMap[9] = Math.Abs(vecDMap[9] - pMap.dA3_a2);
      vecDMap[10] = Math.Abs(vecDMap[10] - pMap.dA3_b2);
      vecDMap[11] = Math.Abs(vecDMap[11] - pMap.dA3_a4);
      vecDMap[12] = Math.Abs(vecDMap[12] - pMap.dA3_b4);

      vecDMap[13] = Math.Abs(vecDMap[13] - pMap.dA2);

      vecDMap[14] = Math.Abs(vecDMap[14] - pMap.dEl_ElS);
      vecDMap[15] = Math.Abs(vecDMap[15] - pMap.dEl_2AzS);
      vecDMap[16] = Math.Abs(vecDMap[16] - pMap.dEl_2AzC);
      vecDMap[17] = Math.Abs(vecDMap[17] - pMap.dEl_4AzS);
      vecDMap[18] = Math.Abs(vecDMap[18] - pMap.dEl_4AzC);

      vecDMap[19] = Math.Abs(vecDMap[19] - pMap.dAz_AzS);
      vecDMap[20] = Math.Abs(vecDMap[20] - pMap.dAz_AzC);
      vecDMap[21] = Math.Abs(vecDMap[21] - pMap.dAz_3AzS);
      vecDMap[22] = Math.Abs(vecDMap[22] - pMap.dAz_3AzC);



      // Classify modes only. maxPND covers indices 1 and 2 (dD2_a1 and dD2_b1, not dD1), and
      // maxAzEl covers indices 3 to 22 except 13 (dA2). Either limit sets code 2, overriding 1 or
      // 18.
      if(nFlagClassify != 0)
      {
        double maxPND = -100;
        double maxAzEl = -100;

        for(i = 1; i < 3; i++)
        {
          if(vecDMap[i] > maxPND)
            maxPND = vecDMap[i];
        }


        for(i = 3; i < 23; i++)
        {
          if(vecDMap[i] > maxAzEl & i != 13)
            maxAzEl = vecDMap[i];
        }

        if(maxPND > 5.08e-07)
        {
          nR = 2;
        }

        if(maxAzEl > R2D*DANTH/50)
        {
          nR = 2;
        }


      }

      return nR;
    }

    /// <summary>
    /// Calculate Ax and Ay errors from ball-to-ball measurements
    /// </summary>

    private int CalculateQC_axy(CalDriveFileMeasurement[] pVecIn, int nCountViews, int[] pnAzIB, 
      TMapper pMap, CompOut pCompOut, int nFlagClassify)
    {
      // Measurements are stored view by view: ball i of view v is at index i +
      // v*nCountBallsInView.
      int nCountBallsInView = pVecIn.Length/nCountViews;
      int v, w, i, j, k;
      int nR = 0;
      int nErr = 0;
      int nCount = 0;
      int nBB;
      int nBBS = 0;
      int maxp = 0;
      int maxp2 = 0;
      int nCount1 = 0;
      double dA1, dD, dD9Pos, dMethodDist;
      double tau1, tau2, dC, cos_t1, cos_t2, cos_2_t1, cos_2_t2, sin_2_t1, sin_2_t2;
      double sinAz1, sinAz2, cosAz1, cosAz2, sin2Az1, sin2Az2;
      double xZ1, xZ2, xX1, xX2, xY1, xY2;
      double yZ1, yZ2, yX1, yX2, yY1, yY2;
      double avDD = 0.0, avD0 = 0.0, avD1 = 0.0;


      double delta = 0.0, maxdelta = -100.0;

      double[,] A = new double[2,2];
      double[] B = new double[2];
      double[] X = new double[2];

      CalDriveFileMeasurement p_f1;
      CalDriveFileMeasurement p_b1;

      // Upper bound on pair-view samples. For example, 5 balls in 3 views give 5*4*3/2 = 30.
      nBB = nCountBallsInView*(nCountBallsInView - 1)*nCountViews/2;

      double[] D = new double[nBB];
      double[] DC = new double[nBB];
      double[] D0 = new double[nBB];
      double[] D1 = new double[nBB];
      double[] aExY = new double[2];


      // dAx and dAy are saved for the change check and zeroed, so calibration runs without them
      // and the fit yields their full values.
      aExY[0] = pMap.dAx;
      aExY[1] = pMap.dAy;
      pMap.dAx = 0.0;
      pMap.dAy = 0.0;


      for(i = 0; i < nCountBallsInView; i++)
      {
        for(j = i + 1; j < nCountBallsInView; j++)
        {
          if(pnAzIB[nR] == 0)
          {
            w = 0;

            for(v = 0; v < nCountViews; v++)
            {
              int v1n, v2n;
              v1n = i + v*nCountBallsInView;
              v2n = j + v*nCountBallsInView;


              // Both balls are calibrated before the Confidence test, and the test reads the
              // calibrated copies.
              p_f1 = new CalDriveFileMeasurement(pVecIn[v1n]);
              p_f1.Calibrate(pMap);


              p_b1 = new CalDriveFileMeasurement(pVecIn[v2n]);
              p_b1.Calibrate(pMap);



              tau1 = PIo4 - p_f1.El/2.0;
              tau2 = PIo4 - p_b1.El/2.0;

              cos_t1 = Math.Cos(tau1);
              cos_t2 = Math.Cos(tau2);

              sin_2_t1 = Math.Sin(2.0*tau1);
              sin_2_t2 = Math.Sin(2.0*tau2);
              cos_2_t1 = Math.Cos(2.0*tau1);
              cos_2_t2 = Math.Cos(2.0*tau2);

              sinAz1 = Math.Sin(p_f1.Az);
              sinAz2 = Math.Sin(p_b1.Az);
      
              cosAz1 = Math.Cos(p_f1.Az);
              cosAz2 = Math.Cos(p_b1.Az);

              sin2Az1 = Math.Sin(2.0*p_f1.Az);
              sin2Az2 = Math.Sin(2.0*p_b1.Az);

              // derivatives by Ax
              xZ1 = -p_f1.Range*cos_t1*cos_t1*sin2Az1;
              xZ2 = -p_b1.Range*cos_t2*cos_t2*sin2Az2;

              xX1 = p_f1.Range*(cos_2_t1*sinAz1*sinAz1 - cosAz1*cosAz1);
              xX2 = p_b1.Range*(cos_2_t2*sinAz2*sinAz2 - cosAz2*cosAz2);

              xY1 = p_f1.Range*sin_2_t1*sinAz1;
              xY2 = p_b1.Range*sin_2_t2*sinAz2;

              // derivatives by Ay
              yZ1 = -p_f1.Range*(cos_2_t1*cosAz1*cosAz1 - sinAz1*sinAz1);
              yZ2 = -p_b1.Range*(cos_2_t2*cosAz2*cosAz2 - sinAz2*sinAz2);

              yX1 = p_f1.Range*cos_t1*cos_t1*sin2Az1;
              yX2 = p_b1.Range*cos_t2*cos_t2*sin2Az2;

              yY1 = p_f1.Range*sin_2_t1*cosAz1;
              yY2 = p_b1.Range*sin_2_t2*cosAz2;

              // dA1, dMethodDist and dC are the Z, X and Y differences between the two balls. D is
              // their squared distance, and D0 and D1 are its derivatives with respect to Ax and
              // Ay, built from the per-ball terms above.
              dA1 = p_f1.Z - p_b1.Z;
              dMethodDist = p_f1.X - p_b1.X; 
              dC = p_f1.Y - p_b1.Y;


              if(p_f1.Confidence > 50.0 && p_b1.Confidence > 50.0)
              {
                D[nCount] = dA1*dA1 + dMethodDist*dMethodDist + dC*dC;
                D0[nCount] = 2.0*(dA1*(xZ1 - xZ2) + dMethodDist*(xX1 - xX2) + dC*(xY1 - xY2));
                D1[nCount] = 2.0*(dA1*(yZ1 - yZ2) + dMethodDist*(yX1 - yX2) + dC*(yY1 - yY2));
                nCount ++;
                w++;
              }

            }

            // A pair needs more than 2 accepted views. Its samples are centered on the pair's own
            // mean, so the unknown true pair distance cancels out. For example, with w = 4 and
            // nCount = 14, w becomes 10 and indices 10 to 13 are centered. With 2 or fewer views,
            // nCount is rolled back and the samples are discarded.
            if(w > 2)
            {
              w = nCount - w;
              avDD = Average(D, w, nCount);
              avD0 = Average(D0, w, nCount);
              avD1 = Average(D1, w, nCount);

              for(k = w; k < nCount; k++)
              {
                D[k] -= avDD;
                D0[k] -= avD0;
                D1[k] -= avD1;
              }
            }
            else
            {
              nCount -= w;
            }
          }

          nR ++;
        }

      }


      // The averaged normal equations for Ax and Ay are built from all centered samples; A[1,0] is
      // already set here, so the symmetry loop below only repeats that copy.
      A[0,0] = AverageProduct(D0, D0, 0, nCount);
      A[0,1] = A[1,0] = AverageProduct(D0, D1, 0, nCount);
      B[0] = AverageProduct(D0, D, 0, nCount);
      A[1,1] = AverageProduct(D1, D1, 0, nCount);
      B[1] = AverageProduct(D1, D, 0, nCount);



      for(i = 0; i < 2; i++)
      {
        for(j = i + 1; j < 2; j++)
        {
          A[j,i] = A[i,j];
        }
      }

      
      SysLinEq(A, B, X);
      // The signs are negated and the values scaled by R2D to give the stored terms.
      pMap.dAx = -R2D*X[0];
      pMap.dAy = -R2D*X[1];


      aExY[0] = Math.Abs(aExY[0] - pMap.dAx);
      aExY[1] = Math.Abs(aExY[1] - pMap.dAy);

      double maxAxy = -100.0;
      for(i = 0; i < 2; i++)
      {
        if(aExY[i] > maxAxy)
          maxAxy = aExY[i];
      }


      // An Ax or Ay change beyond the limit sets error 26. The scatter test below can add 21 to
      // it, giving 47.
      if(maxAxy > R2D*DANTH/50)
      {
        nErr = 26;
      }



      // Second pass: pair distances are recomputed with the new Ax and Ay and centered per pair.
      // delta accumulates the squared deviations, and maxdelta tracks the largest deviation across
      // all pairs, not per pair.
      maxdelta = -100.0;

      nCount1 = nR = 0;

      nBBS = 0;
      for(i = 0; i < nCountBallsInView; i++)
      {
        for(j = i + 1; j < nCountBallsInView; j++)
        {
          if(pnAzIB[nR] == 0)
          {
            nBBS ++;
            w = 0;

            for(v = 0; v < nCountViews; v++)
            {
              int v1n, v2n;
              v1n = i + v*nCountBallsInView;
              v2n = j + v*nCountBallsInView;


              p_f1 = new CalDriveFileMeasurement(pVecIn[v1n]);
              p_f1.Calibrate(pMap);


              p_b1 = new CalDriveFileMeasurement(pVecIn[v2n]);
              p_b1.Calibrate(pMap);


              // This filter reads the input array's Confidence, not the calibrated copies.
              if(pVecIn[v1n].Confidence > 50.0 && pVecIn[v2n].Confidence > 50.0)
              {
                dD9Pos = p_f1.Point.Distance(p_b1.Point);
                DC[nCount1] = dD9Pos; 
                nCount1 ++;
                w ++;
              }

            }

            if(w > 2)
            {
              w = nCount1 - w;
              dD = Average(DC, w, nCount1);

              int nmax = -1;
              for(k = w; k < nCount1; k++)
              {
                DC[k] -= dD;
                delta += DC[k]*DC[k];
      
                if(Math.Abs(DC[k]) > maxdelta)
                {
                  maxdelta = Math.Abs(DC[k]);
                  nmax = k;
                }
              }
      
              // nmax is set only when this pair holds a new overall maximum. Its view is found by
              // walking the accepted views in the same order until the offset nnm matches nmax -
              // w.
              if(nmax > -1)
              {
                int nnm = 0;

                for(v = 0; v < nCountViews; v++)
                {
                  int v1n, v2n;
                  v1n = i + v*nCountBallsInView;
                  v2n = j + v*nCountBallsInView;


                  if(pVecIn[v1n].Confidence > 50.0 && pVecIn[v2n].Confidence > 50.0)
                  {
                    if(nmax == (w + nnm))
                    {
                      maxp = v1n;
                      maxp2 = v2n;
                      break;
                    }
                    nnm ++;
                  }
                }
              }
            }
            else
            {
              nCount1 -= w;
            }

          }

          nR ++;
        }

      }

      pCompOut.m_dStdaxay = Math.Sqrt(delta/(nCount1 - 1));
      // Rejection needs more than 70% of possible samples to survive. For example, 10 pairs in 4
      // views need more than 28. Both balls of the worst view are then set to Confidence 50.
      if(nFlagClassify == 0 && nCount1 > 0.7*nBBS*nCountViews && pCompOut.m_dStdaxay > 1.27e-05)
      {
        pVecIn[maxp].Confidence = 50.0;
        pVecIn[maxp2].Confidence = 50.0;
        nErr += 21;
      }
      return nErr;
    }

    /// <summary>
    /// Calculate elevation dependent A, B and D errors from ball-to-ball measurements
    /// </summary>

    private int CalculateFBBIB(CalDriveFileMeasurement[] pVec, TMapper pMap, int nCountBalls, int nCountViews,
      CompOut pCompOut, int nFlagClassify)
    {
      int i, j;
      int maxp = 0;
      int nErr = 0;
      int nM;

      double[,] A = new double[3,3];
      double[] B = new double[3];
      double[] X = new double[3];
 
      double arg;
      double maxD = -100.0;



      double AZ1, AZ2, El1, El2;
      double El1_2, El1_3, El2_2, El2_3;
      double curRho;
      double deltaZ, deltaX, deltaY;
      double Cos2AZ1, Cos2AZ2, fiMinus1, fiMinus2, fiZMinus1, fiZMinus2;
      double w_A, w_B, w_D;

      // nBB bounds the samples using the same view-major layout, with nCountBalls balls per view.
      int nBB = nCountBalls*(nCountBalls -1)*nCountViews/2;

      double[] D = new double[nBB];
      double[] DC = new double[nBB];
      double[] D_A = new double[nBB];
      double[] D_B = new double[nBB];
      double[] D_D = new double[nBB];
      double[] v_A = new double[nBB];
      double[] v = new double[nBB];

      CalDriveFileMeasurement p_f1, p_b1;
      double[] vecMinus = new double[3];

      // The three terms are saved for the change check and zeroed along with dEl_ElC, which this
      // method does not assign again.
      vecMinus[0] = pMap.dA_minus;
      vecMinus[1] = pMap.dB_minus;
      vecMinus[2] = pMap.dD_minus;

      pMap.dEl_ElC = 0.0;
      pMap.dA_minus = 0.0;
      pMap.dB_minus = 0.0;
      pMap.dD_minus = 0.0;

      int num = 0;  // point number
      int newPair;
      int axisNumber;

      // A pair qualifies only if more than 3 views have both balls with Confidence above 50 and
      // uncalibrated elevations differing by more than 0.17455. The same test is repeated in the
      // sample loop and in the rejection search, so the sample order matches.
      for(i = 0; i < (nCountBalls - 1); i++)
      {
        for(j = i + 1; j < nCountBalls; j++)
        {
          int nCountCommonViews = 0;
          int viewN;  // view number

          for(viewN = 0; viewN < nCountViews; viewN++)
          {
            int ind1, ind2;
            ind1 = i + viewN*nCountBalls;
            ind2 = j + viewN*nCountBalls;


            if(pVec[ind1].Confidence > 50.0 && pVec[ind2].Confidence > 50.0) 
            {
              if(Math.Abs(pVec[ind1].El - pVec[ind2].El) > 0.17455)
              {
                nCountCommonViews ++;
              }
            }
          }

          if(nCountCommonViews > 3)
          {
            // newPair is the first sample index of this pair, used to center only its own samples.
            newPair = num;


            for(viewN = 0; viewN < nCountViews; viewN++)
            {
              int ind1, ind2;
              ind1 = i + viewN*nCountBalls;
              ind2 = j + viewN*nCountBalls;


              if(pVec[ind1].Confidence > 50.0 && pVec[ind2].Confidence > 50.0) 
              {
                if(Math.Abs(pVec[ind1].El - pVec[ind2].El) > 0.17455)
                {



                  p_f1 = new CalDriveFileMeasurement(pVec[ind1]);
                  p_f1.Calibrate(pMap);


                  p_b1 = new CalDriveFileMeasurement(pVec[ind2]);
                  p_b1.Calibrate(pMap);


                  AZ1 = p_f1.Az;
                  El1 = p_f1.El;

                  AZ2 = p_b1.Az;
                  El2 = p_b1.El;

                  El1_2 = El1*El1;
                  El1_3 = El1*El1_2;
                  El2_2 = El2*El2;
                  El2_3 = El2*El2_2;

                  curRho = p_f1.Range;

                  fiMinus1 = -curRho*Math.Cos(AZ1)*Math.Sin(El1);
                  fiMinus2 = -p_b1.Range*Math.Cos(AZ2)*Math.Sin(El2);

                  fiZMinus1 = curRho*Math.Sin(AZ1)*Math.Sin(El1);
                  fiZMinus2 = p_b1.Range*Math.Sin(AZ2)*Math.Sin(El2);

                  Cos2AZ1 = curRho*Math.Cos(El1);
                  Cos2AZ2 = p_b1.Range*Math.Cos(El2);

                  deltaZ = p_f1.Z - p_b1.Z;
                  deltaX = p_f1.X - p_b1.X;
                  deltaY = p_f1.Y - p_b1.Y;

                  D[num] = deltaZ*deltaZ + deltaX*deltaX + deltaY*deltaY;

                  // D_A, D_B and D_D weight the same geometric terms by El, El squared and El
                  // cubed, giving first-, second- and third-order elevation terms in the squared
                  // distance.
                  D_A[num] = 2.0*deltaZ*(fiMinus1*El1 - fiMinus2*El2) + 
                    2.0*deltaX*(fiZMinus1*El1 - fiZMinus2*El2) +
                    2.0*deltaY*(Cos2AZ1*El1 - Cos2AZ2*El2);

                  D_B[num] = 2.0*deltaZ*(fiMinus1*El1_2 - fiMinus2*El2_2) + 
                    2.0*deltaX*(fiZMinus1*El1_2 - fiZMinus2*El2_2) +
                    2.0*deltaY*(Cos2AZ1*El1_2 - Cos2AZ2*El2_2);

                  D_D[num] = 2.0*deltaZ*(fiMinus1*El1_3 - fiMinus2*El2_3) +
                    2.0*deltaX*(fiZMinus1*El1_3 - fiZMinus2*El2_3) +
                    2.0*deltaY*(Cos2AZ1*El1_3 - Cos2AZ2*El2_3);

                  num ++;
                }
              }
            }

            arg = Average(D, newPair, num);
            w_A = Average(D_A, newPair, num);
            w_B = Average(D_B, newPair, num);
            w_D = Average(D_D, newPair, num);

            for(axisNumber = newPair; axisNumber < num; axisNumber++)
            {
              DC[axisNumber] = D[axisNumber] - arg;
              D_A[axisNumber] = D_A[axisNumber] - w_A;
              D_B[axisNumber] = D_B[axisNumber] - w_B;
              D_D[axisNumber] = D_D[axisNumber] - w_D;
            }
          }
        }
      }


      A[0,0] = AverageProduct(D_A, D_A, 0, num);
      A[0,1] = AverageProduct(D_A, D_B, 0, num);
      A[0,2] = AverageProduct(D_A, D_D, 0, num);
      B[0]   = AverageProduct(D_A, DC, 0, num);

      A[1,0] = A[0,1];
      A[1,1] = AverageProduct(D_B, D_B, 0, num);
      A[1,2] = AverageProduct(D_B, D_D, 0, num);
      B[1]   = AverageProduct(D_B, DC, 0, num);


      A[2,2] = AverageProduct(D_D, D_D, 0, num);
      B[2]   = AverageProduct(D_D, DC, 0, num);



      A[2,0] = A[0,2];
      A[2,1] = A[1,2];

 

      SysLinEq(A, B, X);
      pMap.dA_minus = X[1];
      pMap.dB_minus = X[0];
      pMap.dD_minus = X[2];



      double sum = 0.0;
      for(i = 0; i < num; i ++)
      {
        v_A[i] = DC[i] - pMap.dB_minus*D_A[i] - pMap.dA_minus*D_B[i] - pMap.dD_minus*D_D[i];
        // Dividing by 2*sqrt(D) turns a squared-distance residual into a first-order distance
        // residual, because a change in distance d changes D by about 2*d times that change.
        v[i] = v_A[i]/(2.0*Math.Sqrt(D[i]));
        sum += v[i]*v[i];
        if(Math.Abs(v[i]) > maxD)
        {
          maxD = Math.Abs(v[i]);
          maxp = i;
        }
      }




      pCompOut.m_dStdFBBIB = Math.Sqrt(sum/(num - 1));

      vecMinus[0] -= pMap.dA_minus;
      vecMinus[1] -= pMap.dB_minus;
      vecMinus[2] -= pMap.dD_minus;


      // arg is the Euclidean norm of the change in the three terms; in classify modes it sets code
      // 2 when above the limit.
      arg = Math.Sqrt(vecMinus[0]*vecMinus[0] + vecMinus[1]*vecMinus[1] + vecMinus[2]*vecMinus[2]);

      if(nFlagClassify != 0 && arg > 1.308e-07)
      {
        nErr = 2;
      }


      // In mode 0 with scatter above the limit, the loops replay the sample order to find sample
      // maxp. nM counts qualifying samples, and once it passes maxp the remaining pairs are
      // skipped. Both balls of that view are set to Confidence 50, and the method returns 1.
      if(nFlagClassify == 0 && pCompOut.m_dStdFBBIB > 1.27e-05)
      {
        nM = 0;
        for(i = 0; i < (nCountBalls - 1); i++)
        {
          for(j = i + 1; j < nCountBalls; j++)
          {
            int nCountCommonViews = 0;
            int viewN;  // view number

            for(viewN = 0; viewN < nCountViews; viewN++)
            {
              int ind1, ind2;
              ind1 = i + viewN*nCountBalls;
              ind2 = j + viewN*nCountBalls;


              if(pVec[ind1].Confidence > 50.0 && pVec[ind2].Confidence > 50.0) 
              {
                if(Math.Abs(pVec[ind1].El - pVec[ind2].El) > 0.17455)
                {
                  nCountCommonViews ++;
                }
              }
            }

            if(nCountCommonViews > 3 && nM <= maxp)
            {

              for(viewN = 0; viewN < nCountViews; viewN++)
              {
                int ind1, ind2;
                ind1 = i + viewN*nCountBalls;
                ind2 = j + viewN*nCountBalls;


                if(pVec[ind1].Confidence > 50.0 && pVec[ind2].Confidence > 50.0) 
                {
                  if(Math.Abs(pVec[ind1].El - pVec[ind2].El) > 0.17455)
                  {
                    if(nM == maxp)
                    {
                      pVec[ind1].Confidence = 50.0;
                      pVec[ind2].Confidence = 50.0;
                      nErr = 1;
                      nM ++;
                      break;
                    }
                    nM ++;

                  }
                }
              }

            }
          }
        }

      }



      return nErr;
    }


  }
}
