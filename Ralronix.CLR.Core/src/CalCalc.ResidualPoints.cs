/*
 * Splits the inner measurements into groups, fits one transformation per group and averages the
 * groups into a shared set of reference points, then writes per-measurement results. Groups are
 * matched by position: the m-th measurement of every group is treated as the same target, and
 * group 0 seeds the references. Each pass fits every group onto the current references, maps each
 * confident point back through its group's inverse transform and takes the per-index mean as the
 * new references, until the points settle or the pass limit is reached.
 */
using System;
using System.Collections.Generic;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
    public partial class CalCalc
    {


        #region Constructors

            // Requires at least six pairs for a unique solution 
            //(the matrix is always singular because rotation about the probe axes does not effect measurement.
            int NEQMIN = 6;

            public CalCalc()
            {
            }

        #endregion Constructors


        #region Public methods

            /// <summary>
            /// Appends to origin, truth and measured without clearing them, one entry each per
            /// grouped measurement with Confidence above 50, so the three collections stay
            /// index-aligned with each other.
            /// </summary>
            public void ResidualPoints(List<CalDriveFileMeasurement> inner, List<CalDriveFileMeasurement> outer, List <CalDriveFileMeasurement> outerextra, List<CalDriveFileMeasurement> fbb, TMapper Mapper, 
                AsiPoint3DCollection origin, AsiPoint3DCollection truth, AsiPoint3DCollection measured)
            {
                //build separate lists for each inside measurement

                AsiPoint3D p_temp;

                List<List<CalDriveFileMeasurement>> lCalfile = new List<List<CalDriveFileMeasurement>>();
                List<AsiTransformationMatrix> TransformList = new List<AsiTransformationMatrix>();

                if (inner != null)
                {
                    if (inner.Count > 0)
                    {
                        // A leading group is opened only when the list does not start with a
                        // TGT_TRIHEDRAL_110 entry; each such entry then opens a new group and is
                        // not itself stored. For types A A T A T A, with T the trihedral type,
                        // this gives the groups {A,A}, {A}, {A}.
                        if (inner[0].TargetType != TargetType.TGT_TRIHEDRAL_110)
                            lCalfile.Add(new List<CalDriveFileMeasurement>());
                    }

                    for (int n = 0; n < inner.Count; n++)
                    {
                        if (inner[n].TargetType == TargetType.TGT_TRIHEDRAL_110)
                            lCalfile.Add(new List<CalDriveFileMeasurement>());
                        else if (!inner[n].DriftVerification)
                        {
                            // Drift-verification shots are left out of the fit. With a null or
                            // empty inner list, lCalfile stays empty and the method returns
                            // without adding output.
                            lCalfile[lCalfile.Count -1].Add(inner[n]);
                        }

                    }
                }

                foreach (List<CalDriveFileMeasurement> list in lCalfile)
                {
                    TransformList.Add(new AsiTransformationMatrix());
                    foreach (CalDriveFileMeasurement measure in list)
                    {
                        measure.Calibrate(true, Mapper);
                    }
                }

                 if (lCalfile.Count == 0)
                     return;

                 // Seeded from group 0 by index, so group 0 sets how many reference points exist;
                 // New and Count below use the same length.
                 AsiPoint3DCollection truePoints = new AsiPoint3DCollection();

                 //Start with first set of points as truth
                 for (int n = 0; n < lCalfile[0].Count; n++)
                     truePoints.Add(lCalfile[0][n].Point);

                 double dDrift = 1;
            
                int nCount = 0;

                // dDrift starts at 1 to force the first pass; each pass sets it to the largest
                // distance any reference point moved, and the loop stops once that is at most 4e-6
                // or after 200 passes.
                while (dDrift > 4.0e-6 && nCount < 200)
                {
                    nCount++;
                    for (int n = 0; n < lCalfile.Count; n++)
                    {
                        AsiLeastSquaresTransformation lsMatrix = new AsiLeastSquaresTransformation();

                        for (int m = 0; m < lCalfile[n].Count; m++)
                        {
                            // Only measurements with Confidence above 50 enter the fit, the
                            // averaging and the output; the same test is repeated in all three
                            // loops.
                            if (lCalfile[n][m].Confidence > 50.0)
                                lsMatrix.AddControlPoint(lCalfile[n][m].Point, truePoints[m]);
                        }

                        AsiTransformationMatrix m_aOdM = TransformList[n];
                        // Scale is not fitted.
                        lsMatrix.FitWithScale = false;
                        AsiVectorN rfRMSE = new AsiVectorN(6);
                        //smallest RMS error in (mm, mrad)

                        lsMatrix.GenerateTransformationFromMeasuredToControl(ref m_aOdM, ref rfRMSE);

                    }
              
                    AsiPoint3DCollection New = new AsiPoint3DCollection();
                    List<int> Count =  new  List<int>();

                    for (int n = 0; n < lCalfile[0].Count; n++)
                    {
                        New.Add(new AsiPoint3D());
                        Count.Add(0);
                    }

                    for (int n = 0; n < lCalfile.Count; n++)
                    {
                        for (int m = 0; m < lCalfile[n].Count; m++)
                        {
                            if (lCalfile[n][m].Confidence > 50.0)
                            {
                                p_temp = TransformList[n].InverseMultiply(lCalfile[n][m].Point);
                                New[m] += p_temp;
                                Count[m] += 1;
                            }
                        }
                    }
                    dDrift = 0;
                    for (int n = 0; n < New.Count; n++)
                    {
                        // Mean over the groups that passed the confidence test for point n: if
                        // only groups 0 and 2 pass for n = 3, New[3] is the sum of their two
                        // back-mapped points and Count[3] is 2, giving their midpoint.
                        New[n] = New[n] / Count[n];
                        double dTemp = New[n].Distance(truePoints[n]);
                        if (dTemp > dDrift)
                            dDrift = dTemp;

                        truePoints[n] = New[n];
                    }

                }

                for (int n = 0; n < lCalfile.Count; n++)
                {
                    for (int m = 0; m < lCalfile[n].Count; m++)
                    {
                        if (lCalfile[n][m].Confidence > 50.0)
                        {
                          
                            p_temp = TransformList[n].InverseMultiply(lCalfile[n][m].Point);

                            // Each output row pairs the group transform's origin, the converged
                            // reference point for that index and the measurement mapped back
                            // through the final transform.
                            origin.Add(TransformList[n].Origin.Clone() as AsiPoint3D);
                            truth.Add(truePoints[m].Clone() as AsiPoint3D);
                            measured.Add(p_temp);
                        }
                    }
                }
         
            }



        #endregion Public methods

        #region Public properties
       
    
        #endregion Public properties

        #region Private methods


        #endregion Private methods

        #region Private properties

        /// <summary>
        /// Conversion factors: an angle in degrees times D2R gives radians, so 90 * D2R is π/2; R2D
        /// reverses it, and PIo4 is π/4.
        /// </summary>
        static readonly double D2R  = Math.PI/180;
        static readonly double R2D  = 180/Math.PI;
        static readonly double PIo4 = Math.PI/4;


      
        #endregion Private properties

    }
}
