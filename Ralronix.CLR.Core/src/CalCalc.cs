/*
 * Fits a kinematic map (TMapper) to calibration drive-file measurements by alternating calls to
 * solver routines of the partial class; each routine returns a code, and the loops drive the sum
 * of those codes to zero. FullFullComp checks view coverage, splits measurements into matched
 * front and back sites, and runs generic-, 6- and 9-parameter FSBS passes. It then works through
 * staged criteria: each stage tests one criterion with mode 0 and, while that test asks for more,
 * re-solves all criteria with mode 1 on pMap_back, copying the result into pMap only when the
 * joint sum is not positive. QuickCompInsertion applies a shorter form of the same
 * check-then-solve pattern to a single array. State is shared through pCompOut
 * (AcceptFlyingAllViews sets m_nEndOnView, which later passes read), the NEQMIN field, and
 * confidence values written back onto the caller's measurements, where 50 or less (18 for an
 * unmatched front site) keeps a point out of tests that require more than 50.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
    /// <summary>
    /// Class CalCalc is used to accumulate kinematic parameters from a CAL drive file
    /// </summary>
    public partial class CalCalc
    {
        //   
        //  Constants
        //   
        /// <summary>
        /// Tower angle tolerance
        /// </summary>
        private const double DANTH = 6.54e-06;
        /// <summary>
        /// Tower angle value tolerance
        /// </summary>
        private const double DANOUTH = 0.3491;
        /// <summary>
        /// Roll Tilt Tolerance
        /// </summary>
        private const double DRTH = 25.4E-6;
        /// <summary>
        /// Roll Tilt Tolerance
        /// </summary>
        private const double DROUTH = 4;


        /// <summary>
        /// Performs a full-full comp calcuation to determine KMap values for the provided nest-of-20 and 101-point cube
        /// </summary>
        /// <param name="pVecIn">F1-B6 and Front1 measurements for nest-of-20</param>
        /// <param name="pVecOut">Front1 and Back1 measurements for 101-point cube</param>
        /// <param name="pVecExtraOut">Front2 and Back2 measurements for 101-point cube</param>
        /// <param name="pVecFBB">F5-B5 measurements for FBB/FCK. Null if nFBB_CK = 2.</param>
        /// <param name="nCountBallsFBB">Number of balls in the FBB or per face on the FCK</param>
        /// <param name="pMap">Input + Output. Input is typically the Initial k-map from corba. Output is the solved k-map of interest.</param>
        /// <param name="pCompOut">Output KMap comp processing statistics</param>
        /// <param name="nFBB_CK">2=Do not include FBB or FCK in debug solve, 1=Include FCK in FBB and 101-point cube, 0=Include FBB sperately and include Back2 in 101-point cube</param>
        /// <param name="sixonly">Indicates use only 6 rigid body calibration parameters</param>
        /// <returns></returns>
        public Int32 FullFullComp(CalDriveFileMeasurement[] pVecIn, CalDriveFileMeasurement[] pVecOut,
            CalDriveFileMeasurement[] pVecExtraOut, CalDriveFileMeasurement[] pVecFBB, int nCountBallsFBB, 
            TMapper pMap, CompOut pCompOut, int nFBB_CK, bool sixonly)
        {
            // nn later holds the number of FBB views and n1 the number of front-site shiny balls
            // found before the first trihedral; both become loop bounds and solver arguments
            // further down.
            int nn = 0, n1 = 0;
            int nLenIn = pVecIn.Length;
            int nLenOut = pVecOut.Length;
            int nLenExtra = pVecExtraOut.Length;
            // pVecFBB may be null, giving length 0; the code reads pvecFCK_f, pvecFCK_b and
            // pVecFBB_Local only under nFBB_CK checks that exclude the value 2.
            int nLenFBB = (pVecFBB == null) ? 0 : pVecFBB.Length;
            int n, m;
            int nStop = 0;
            int nLoopCounter = 0;
            int nLoopCounterAdjust = 0;
            // Caps each inner joint-solve loop. The exit tests differ: "counter++ < limit" allows
            // 50 passes, while "counter++ > limit" breaks on the 52nd pass.
            int nLimitLoopCounter = 50;
            // These flags pick the FFC variant everywhere below: nLast6orNine == 0 selects the 9
            // variant, otherwise keep69 == 0 selects the 6 variant, otherwise the generic variant
            // runs. The starting values 1, 1, 0 mean the first pass is generic.
            int nLast6orNine = 1, keep69 = 1, nRepeat = 0;
            int i, nCode;

            CalDriveFileMeasurement[] pvec_f = null, pvecFCK_f = null, pvecFCK_b=null, pVecFBB_Local=null;
            CalDriveFileMeasurement[] Case_f_out = null;
            CalDriveFileMeasurement[] pVecIn_f = null;
            // Filled by ClassifyOutside and read only by Calculate_bEl, which is used when nFBB_CK
            // == 2.
            CalDriveFileMeasurement[] vecEl = new CalDriveFileMeasurement[4];

            // NTRI is also the nSep argument given to AcceptViews below, so the number of
            // trihedral views fixes how many azimuth sectors must be covered.
            Int32 NTRI = 0;
            
            
            //
            // Count trihedrals on pVecIn -- This determines the number of views in Group 1
            for (n = 0, NTRI = 0; n < nLenIn; n++)
                if (pVecIn[n].TargetType == TargetType.TGT_TRIHEDRAL_110)
                    NTRI++;
            //

            //
            // Select views in pVecFBB to use in this calc
            if (nFBB_CK != 2)
            {
                // nn = number of Group 2 views in pVecFBB. This is needed because FBB's BallNumber counter might not start over for each new angled view
                nn = nLenFBB / (2 * nCountBallsFBB);

                // Accept the correct number of clusters, with correct separation; error 1-5
                double deldummy = 0;
                // Besides returning codes 1 to 5, AcceptFlyingAllViews stores the end-on view
                // index in pCompOut.m_nEndOnView, which the confidence demotion just below and on
                // every repeat pass depends on. The elevation gap it reports is discarded.
                nStop = AcceptFlyingAllViews(pVecFBB, nCountBallsFBB, ref deldummy, pCompOut);

                // With bUpdate true this builds new arrays, index-aligned: pvecFCK_b[n] is the
                // back site paired with front site pvecFCK_f[n].
                ClassifyFSBS(pVecFBB, ref pvecFCK_f, ref pvecFCK_b, true);
                // pVecFBB_Local holds objects built separately from the front sites and is never
                // rebuilt, so the later reclassifications that replace pvecFCK_f leave the array
                // used by CalculateFCKIB as it is.
                pVecFBB_Local = new CalDriveFileMeasurement[pvecFCK_f.Length];
                for (n = 0; n < pvecFCK_f.Length; n++)
                {
                    pVecFBB_Local[n] = new CalDriveFileMeasurement(pvecFCK_f[n]);
                    // Back sites of the end-on view drop to confidence 50, below the "> 50"
                    // acceptance used elsewhere. With 6 balls per face and m_nEndOnView = 2,
                    // indices 12 to 17 are affected, which assumes each view contributes exactly
                    // nCountBallsFBB front sites.
                    if (n >= nCountBallsFBB * pCompOut.m_nEndOnView && n < nCountBallsFBB * (pCompOut.m_nEndOnView + 1))
                        pvecFCK_b[n].Confidence = 50;
                }   
            }
            //          

            //
            // Determine NEQMIN, the minimum number of FFC equations (equal to all trihedrals or 3 less than that)
            NEQMIN = NTRI - 3;
            // With NTRI = 9 NEQMIN stays 6; with NTRI = 8 it would be 5, so it becomes 8.
            if (NEQMIN < 6)
                NEQMIN = NTRI; // Even if 3d calibration info is missing (no trihedrals), we need at least 6 FFC equations
            //        

            //
            // Count nests in pVecIn
            for (n = 1, n1 = 0; n < nLenIn; n++)
            {
                // Scanning starts at index 1 and stops at the first trihedral, so n1 counts
                // front-site shiny balls of the leading nest without examining index 0.
                if (pVecIn[n].TargetType == TargetType.TGT_TOOLING_BALL_SHINY && pVecIn[n].FrontSite) n1++;
                if (pVecIn[n].TargetType == TargetType.TGT_TRIHEDRAL_110) break;
            }
            // xvec and yvec start sized for one pair per trihedral side (2 * NTRI) and are passed
            // by ref to ClassifyPairs below.
            CalDriveFileMeasurement[] vecin_pairs = null, xvec = new CalDriveFileMeasurement[2 * NTRI],
                                        yvec = new CalDriveFileMeasurement[2 * NTRI];
            // One slot per unordered pair of nest balls: n1 = 5 gives 10 slots; n1 of 0 or 1 gives
            // an empty array.
            int[] pairstrip = new int[n1 * (n1 - 1) / 2];
            // Accept the views of pVecIn; error 9-16
            nStop += AcceptViews(pVecIn, 9, 8);
            
            // Classification runs even when nStop is already nonzero; the early return comes after
            // it. The returned code is the sum of both acceptance results, for example 2 from the
            // FBB check plus 10 (sector 1 empty) from AcceptViews gives 12.
            ClassifyFSBS(pVecIn, ref pvec_f, ref Case_f_out, true);
            // pVecIn_f is built once from the first classification and is not rebuilt on repeat
            // passes; only Calculate_bEl reads it.
            pVecIn_f = new CalDriveFileMeasurement[pvec_f.Length];
            for (n = 0; n < pvec_f.Length; n++)
                pVecIn_f[n] = new CalDriveFileMeasurement(pvec_f[n]);
            //

            if (nStop != 0)
                return (nStop);

            //
            // First FFC
            while ((!sixonly && nLast6orNine == 1) || (sixonly && keep69 == 1))
            {
                //
                // Repeated passes: first 6dof, then 9dof. Classify views again.
                if (nRepeat == 1)
                {
                    // Only in sixonly mode, a repeat pass stops early once both fb standard
                    // deviations (azimuth and elevation) fall below the DANTH tolerance scaled by
                    // R2D. Because && binds tighter than ||, the second clause reads keep69 == 0
                    // && sixonly.
                    if ((sixonly && pCompOut.m_dStdAz_fb < R2D * DANTH && pCompOut.m_dStdEl_fb < R2D * DANTH)
                        || keep69 == 0 && sixonly != false)
                        break;
                    // Pass sequence: without sixonly it runs generic, then 6 (keep69 = 0), then 9
                    // (nLast6orNine = 0), and the while condition then fails. With sixonly it runs
                    // generic, then 6 at most, because keep69 = 0 ends the outer loop. The flags
                    // left behind fix which variant every later stage uses.
                    if (keep69 == 1)
                        keep69 = 0;
                    else
                    {
                        keep69 = 1;
                        nLast6orNine = 0;
                    }

                    // A fresh classification resets confidences on the new FBB copies, so the
                    // end-on demotion has to be applied again on each repeat pass.
                    if (nFBB_CK != 2)
                    {
                        ClassifyFSBS(pVecFBB, ref pvecFCK_f, ref pvecFCK_b, true);
                        for (n = 0; n < pvecFCK_f.Length; n++)
                        {
                            if (n >= nCountBallsFBB * pCompOut.m_nEndOnView && n < nCountBallsFBB * (pCompOut.m_nEndOnView + 1))
                                pvecFCK_b[n].Confidence = 50;    
                        }        
                    }
                    // Rebuilt from pVecIn, so the confidence of 18 that an earlier classification
                    // wrote onto unmatched originals carries into the new copies.
                    ClassifyFSBS(pVecIn, ref pvec_f, ref Case_f_out, true);
                }
                // This joint FBB+FFC FSBS solve runs until the summed code is zero or the cap is
                // hit, and is skipped when nFBB_CK == 2. On repeat passes nLoopCounter is not
                // reset first, so it continues from the count left by the previous pass's last
                // loop.
                nCode = 1;
                while (nCode != 0 && nLoopCounter++ < nLimitLoopCounter && nFBB_CK!=2)
                {
                    nCode = CalculateFBBFSBS(pvecFCK_f, pvecFCK_b, pMap, pCompOut, 1);
                    if (nLast6orNine == 0)
                        nCode += CalculateFFCFSBS9(pvec_f, Case_f_out, pMap, pCompOut, 1);
                    else if (keep69 == 0)
                        nCode += CalculateFFCFSBS6(pvec_f, Case_f_out, pMap, pCompOut, 1);
                    else
                        nCode += CalculateFFCFSBS(pvec_f, Case_f_out, pMap, pCompOut, 1, 1);
                }

                // Both counters restart so the next stage gets its own budget.
                nLoopCounter = 0;
                nLoopCounterAdjust = 0;

                // Example bound: 6 balls and 10 views give 0.1 * 6 * 10 = 6, so at most 6 mode-0
                // checks. nLoopCounterAdjust is not reset inside this loop, so its 50-pass budget
                // is shared by all checks here.
                i = 1;
                while (i == 1 && nLoopCounter++ < 0.1 * nCountBallsFBB * nn && nFBB_CK!=2)
                {
                    // A mode-0 return of 1 means the FBB criterion wants another round; any other
                    // value ends this stage after the joint solve that follows.
                    i = CalculateFBBFSBS(pvecFCK_f, pvecFCK_b, pMap, pCompOut, 0);
                    nCode = 1;
                    while (nCode != 0 && nLoopCounterAdjust++ < nLimitLoopCounter) 
                    {
                        nCode = CalculateFBBFSBS(pvecFCK_f, pvecFCK_b, pMap, pCompOut, 1);
                        if (nLast6orNine == 0)
                            nCode += CalculateFFCFSBS9(pvec_f, Case_f_out, pMap, pCompOut, 1);
                        else if (keep69 == 0)
                            nCode += CalculateFFCFSBS6(pvec_f, Case_f_out, pMap, pCompOut, 1);
                        else
                            nCode += CalculateFFCFSBS(pvec_f, Case_f_out, pMap, pCompOut, 1, 1);
                    }
                }

                // Reset again for the FFC-check stage.
                nLoopCounter = 0;
                nLoopCounterAdjust = 0;

                i = 1;
                // Bound example: n1 = 5 and NTRI = 8 give 0.05 * 5 * 8 = 2, so at most 2 FFC
                // checks.
                while (i == 1 && nLoopCounter++ < 0.05 * n1 * NTRI)
                {
                    if (nLast6orNine == 0)
                        i = CalculateFFCFSBS9(pvec_f, Case_f_out, pMap, pCompOut, 0);
                    else if (keep69 == 0)
                        i = CalculateFFCFSBS6(pvec_f, Case_f_out, pMap, pCompOut, 0);
                    else
                        i = CalculateFFCFSBS(pvec_f, Case_f_out, pMap, pCompOut, 0, 1);
                    // When nFBB_CK == 2 this joint solve is skipped, so the mode-0 FFC check
                    // simply repeats up to the bound without any re-solve between checks.
                    nCode = 1;
                    while (nCode != 0 && nLoopCounterAdjust++ < nLimitLoopCounter && nFBB_CK!=2)
                    {
                        nCode = CalculateFBBFSBS(pvecFCK_f, pvecFCK_b, pMap, pCompOut, 1);
                        if (nLast6orNine == 0)
                            nCode += CalculateFFCFSBS9(pvec_f, Case_f_out, pMap, pCompOut, 1);
                        else if (keep69 == 0)
                            nCode += CalculateFFCFSBS6(pvec_f, Case_f_out, pMap, pCompOut, 1);
                        else
                            nCode += CalculateFFCFSBS(pvec_f, Case_f_out, pMap, pCompOut, 1, 1);
                    }
                }
                // From here on, each further pass goes through the flag switch at the top of the
                // loop.
                nRepeat = 1;
            }
            //
            //
            // Classify VecIn into pairs
            nStop = ClassifyPairs(pVecIn, ref vecin_pairs, pCompOut.m_n1_x0y0, pCompOut.m_n2_x0y0, 1);
            // A positive classification code ends the comp and is returned unchanged.
            if (nStop > 0) // error 30
                return (nStop);
            //

            //
            // Classify Pairs into IBpairs
            nStop = ClassifyIBPairs(pvec_f, pairstrip, n1);
            // The ClassifyIBPairs code is raised by one before it is returned.
            if (nStop > 0) // error 31
            {
                ++nStop;
                return (nStop);
            }
            //

            //
            // Classify vecIn into x and y (d1 and d3)
            nStop = ClassifyPairs(pVecIn, ref xvec, pCompOut.m_n1_d2, pCompOut.m_n2_d2, 1);
            // Pairs for the d2 criterion use the m_n1_d2/m_n2_d2 indices from pCompOut; a failing
            // code is raised by two.
            if (nStop > 0)
            {
                nStop += 2; // error 32
                return (nStop);
            }
            
            // Pairs for the cm criterion; a failing code is raised by three.
            nStop = ClassifyPairs(pVecIn, ref yvec, pCompOut.m_n1_cm, pCompOut.m_n2_cm, 1);
            if (nStop > 0)
            {
                nStop += 3; // error 33
                return (nStop);
            }

            //
            // Classify outside measurements
            nStop = ClassifyOutside(pVecOut, pVecExtraOut, vecEl);
            //

            // Spherical mirror calc
            nLoopCounter = 0;
            // nStop is overwritten here, so only the vecEl array filled by ClassifyOutside is used
            // afterwards. The -50 only guarantees entry into the loop.
            nStop = -50;
            // First joint solve of every criterion in mode 1: x0y0; FBB or FCK IB for nFBB_CK 0 or
            // 1; the axy123 FFC variant chosen by the flags; d2; then bEl when nFBB_CK == 2,
            // otherwise cm.
            while (nStop != 0)
            {
                nStop = Calculate_x0y0(vecin_pairs, pMap, pCompOut, 1);
                if (nFBB_CK == 0)
                    nStop += CalculateFBBIB(pvecFCK_f, pMap, nCountBallsFBB, nn, pCompOut, 1);
                if (nFBB_CK == 1)
                    nStop += CalculateFCKIB(pVecFBB_Local, pMap, nCountBallsFBB, nn, pCompOut, 1);
                if (nLast6orNine == 0)
                    nStop += CalculateFFC9axy123(pvec_f, n1, NTRI, pairstrip, pMap, pCompOut, 1);
                else if (keep69 == 0)
                    nStop += CalculateFFC6axy123(pvec_f, n1, NTRI, pairstrip, pMap, pCompOut, 1);
                else
                    nStop += CalculateFFCaxy123(pvec_f, n1, NTRI, pairstrip, pMap, pCompOut, 1, 1);
                nStop += Calculate_d2(pVecOut, xvec, pMap, pCompOut, 1);
                if(nFBB_CK == 2)
                    nStop += Calculate_bEl(vecEl, pVecIn_f, NTRI, n1, pMap, pCompOut, 1);
                else
                    nStop += Calculate_cm(pVecExtraOut, yvec, pMap, pCompOut, 1);
                if (nLoopCounter++ > nLimitLoopCounter)
                    break;
            }
            // Only a positive leftover sum aborts. A zero or negative nStop is kept until the end,
            // where it decides the return value.
            if (nStop > 0)
                return (nStop);

            // Each stage below repeats this pattern: a mode-0 check on pMap, a joint solve on
            // pMap_back, and a commit only when the joint sum is not positive. The outer loop has
            // no cap, so it ends only when the check returns 0 or a joint solve fails.
            while (Calculate_x0y0(vecin_pairs, pMap, pCompOut, 0) > 0)
            {
                nLoopCounter = 0;
                int nCalcErrorCode = -50;
                // The joint solve works on pMap_back; pMap receives its values only through
                // CopyFrom below, so a failed solve leaves pMap with its values from before this
                // round.
                TMapper pMap_back = new TMapper(pMap);
                while (nCalcErrorCode != 0)
                {
                    nCalcErrorCode = Calculate_x0y0(vecin_pairs, pMap_back, pCompOut, 1);
                    if (nFBB_CK == 0)
                        nCalcErrorCode += CalculateFBBIB(pvecFCK_f, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nFBB_CK == 1)
                        nCalcErrorCode += CalculateFCKIB(pVecFBB_Local, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nLast6orNine == 0)
                        nCalcErrorCode += CalculateFFC9axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else if (keep69 == 0)
                        nCalcErrorCode += CalculateFFC6axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else
                        nCalcErrorCode += CalculateFFCaxy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1, 1);
                    nCalcErrorCode += Calculate_d2(pVecOut, xvec, pMap_back, pCompOut, 1);
                    if (nFBB_CK == 2)
                        nCalcErrorCode += Calculate_bEl(vecEl, pVecIn_f, NTRI, n1, pMap_back, pCompOut, 1);
                    else
                        nCalcErrorCode += Calculate_cm(pVecExtraOut, yvec, pMap_back, pCompOut, 1);
                    if (nLoopCounter++ > nLimitLoopCounter)
                    {
                        break;
                    }
                }
                // A positive sum after the cap counts as failure: pMap keeps its previous values
                // and the stage ends.
                if (nCalcErrorCode > 0)
                {
                    break;
                }
                pMap.CopyFrom(pMap_back);
            }
            //

            //
            // FBB/FCK   
            nLoopCounter = 0;
            // nLoopCounterAdjust is not reset inside this stage, so one 50-pass budget covers all
            // of its joint solves.
            nLoopCounterAdjust = 0;

            // Bound example: 6 balls and 10 views give 0.05 * 6 * 10 = 3 checks. The stage is
            // skipped when nFBB_CK == 2.
            i = 1;
            while (i == 1 && nLoopCounter++ < 0.05 * nCountBallsFBB * nn
                && nFBB_CK!=2)
            {
                // The mode-0 check uses the FBB IB routine for nFBB_CK 0 and the FCK IB routine
                // for 1; a return of 0 ends the stage.
                if (nFBB_CK == 0)
                    i = CalculateFBBIB(pvecFCK_f, pMap, nCountBallsFBB, nn, pCompOut, 0);
                if (nFBB_CK == 1)
                    i = CalculateFCKIB(pVecFBB_Local, pMap, nCountBallsFBB, nn, pCompOut, 0);
                if (i == 0)
                    break;
                int nCalcErrorCode = -50;
                TMapper pMap_back = new TMapper(pMap);
                while (nCalcErrorCode != 0)
                {
                    nCalcErrorCode = Calculate_x0y0(vecin_pairs, pMap_back, pCompOut, 1);
                    if (nFBB_CK == 0)
                        nCalcErrorCode += CalculateFBBIB(pvecFCK_f, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nFBB_CK == 1)
                        nCalcErrorCode += CalculateFCKIB(pVecFBB_Local, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nLast6orNine == 0)
                        nCalcErrorCode += CalculateFFC9axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else if (keep69 == 0)
                        nCalcErrorCode += CalculateFFC6axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else
                        nCalcErrorCode += CalculateFFCaxy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1, 1);
                    nCalcErrorCode += Calculate_d2(pVecOut, xvec, pMap_back, pCompOut, 1);
                    // This stage always calls Calculate_cm, not Calculate_bEl, because the loop
                    // condition already excludes nFBB_CK == 2.
                    nCalcErrorCode += Calculate_cm(pVecExtraOut, yvec, pMap_back, pCompOut, 1);
                    if (nLoopCounterAdjust++ > nLimitLoopCounter)
                        break;
                }
                if (nCalcErrorCode > 0)
                    break;
                pMap.CopyFrom(pMap_back);
            }
            //

            //
            // X and Y FFC
            i = 1;
            // The mode-0 check is the axy123 variant chosen by the flags; a return of 0 means the
            // X and Y criterion is met and the stage ends.
            while (i == 1)
            {
                if (nLast6orNine == 0)
                {
                    if (CalculateFFC9axy123(pvec_f, n1, NTRI, pairstrip, pMap, pCompOut, 0) == 0)
                        break;
                }
                else if (keep69 == 0)
                {
                    if (CalculateFFC6axy123(pvec_f, n1, NTRI, pairstrip, pMap, pCompOut, 0) == 0)
                        break;
                }
                else
                {
                    if (CalculateFFCaxy123(pvec_f, n1, NTRI, pairstrip, pMap, pCompOut, 0 , 1) == 0)
                        break;
                }

                // Unlike the FBB stage, the inner counter restarts for every outer round here.
                nLoopCounter = 0;
                int nCalcErrorCode = -50;
                TMapper pMap_back = new TMapper(pMap); 
                while (nCalcErrorCode != 0)
                {
                    nCalcErrorCode = Calculate_x0y0(vecin_pairs, pMap_back, pCompOut, 1);
                    if (nFBB_CK == 0)
                        nCalcErrorCode += CalculateFBBIB(pvecFCK_f, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nFBB_CK==1)
                        nCalcErrorCode += CalculateFCKIB(pVecFBB_Local, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nLast6orNine == 0)
                        nCalcErrorCode += CalculateFFC9axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else if (keep69 == 0)
                        nCalcErrorCode += CalculateFFC6axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else
                       nCalcErrorCode += CalculateFFCaxy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1 , 1);
                    nCalcErrorCode += Calculate_d2(pVecOut, xvec, pMap_back, pCompOut, 1);
                    if (nFBB_CK == 2)
                        nCalcErrorCode += Calculate_bEl(vecEl, pVecIn_f, NTRI, n1, pMap_back, pCompOut, 1);
                    else
                        nCalcErrorCode += Calculate_cm(pVecExtraOut, yvec, pMap_back, pCompOut, 1);
                    if (nLoopCounter++ > nLimitLoopCounter)
                    {
                        break;
                    }
                }
                if (nCalcErrorCode > 0)
                {
                    break;
                }
                pMap.CopyFrom(pMap_back);    
            }
            //

            //
            // Isometric FFC
            while (Calculate_d2(pVecOut, xvec, pMap, pCompOut, 0) > 0)
            {
                // Entered while the mode-0 d2 check reports a positive code; the joint solve is
                // the same as in the other stages.
                nLoopCounter = 0;
                int nCalcErrorCode = -50;
                TMapper pMap_back = new TMapper(pMap);
                while (nCalcErrorCode != 0)
                {
                    nCalcErrorCode = Calculate_x0y0(vecin_pairs, pMap_back, pCompOut, 1);
                    if (nFBB_CK == 0)
                        nCalcErrorCode += CalculateFBBIB(pvecFCK_f, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nFBB_CK == 1)
                        nCalcErrorCode += CalculateFCKIB(pVecFBB_Local, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nLast6orNine == 0)
                        nCalcErrorCode += CalculateFFC9axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else if (keep69 == 0)
                        nCalcErrorCode += CalculateFFC6axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else
                        nCalcErrorCode += CalculateFFCaxy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1 , 1);
                    nCalcErrorCode += Calculate_d2(pVecOut, xvec, pMap_back, pCompOut, 1);
                    if (nFBB_CK == 2)
                        nCalcErrorCode += Calculate_bEl(vecEl, pVecIn_f, NTRI, n1, pMap_back, pCompOut, 1);
                    else
                        nCalcErrorCode += Calculate_cm(pVecExtraOut, yvec, pMap_back, pCompOut, 1);
                    if (nLoopCounter++ > nLimitLoopCounter)
                    {
                        break;
                    }
                }
                if (nCalcErrorCode > 0)
                {
                    break;
                }
                pMap.CopyFrom(pMap_back);
        
            }
        
            // m is never changed, so each of the two parallelity loops ends only through its own
            // breaks, and nFBB_CK decides which one runs.
            m = 1;

            //
            // Parallelity FFC-- only valid for nFBB_CK !=2
            while (m > 0 && nFBB_CK != 2)
            {
                // In this loop nFBB_CK is 0 or 1, so the criterion is cm and the joint solve ends
                // with Calculate_cm.
                if (Calculate_cm(pVecExtraOut, yvec, pMap, pCompOut, 0) == 0)
                    break;


                nLoopCounter = 0;
                int nCalcErrorCode = -50;
                TMapper pMap_back = new TMapper(pMap);
                while (nCalcErrorCode != 0)
                {
                    nCalcErrorCode = Calculate_x0y0(vecin_pairs, pMap_back, pCompOut, 1);
                    if (nFBB_CK == 0)
                        nCalcErrorCode += CalculateFBBIB(pvecFCK_f, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nFBB_CK == 1)
                        nCalcErrorCode += CalculateFCKIB(pVecFBB_Local, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nLast6orNine == 0)
                        nCalcErrorCode += CalculateFFC9axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else if (keep69 == 0)
                        nCalcErrorCode += CalculateFFC6axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else
                        nCalcErrorCode += CalculateFFCaxy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1 , 1);
                    nCalcErrorCode += Calculate_d2(pVecOut, xvec, pMap_back, pCompOut, 1);
                    nCalcErrorCode += Calculate_cm(pVecExtraOut, yvec, pMap_back, pCompOut, 1);
                    if (nLoopCounter++ > nLimitLoopCounter)
                    {
                        break;
                    }
                }
                if (nCalcErrorCode > 0)
                {
                    break;
                }
                pMap.CopyFrom(pMap_back);
            }
            //

            //
            // Parallelity-el FFC  --for nFBB_CK == 2
            while (m > 0 && nFBB_CK == 2)
            {
                // With nFBB_CK == 2 the criterion is bEl, built from vecEl and the first-pass
                // front copies in pVecIn_f.
                if (Calculate_bEl(vecEl, pVecIn_f, NTRI, n1, pMap, pCompOut, 0) == 0)
                    break;

                nLoopCounter = 0;
                int nCalcErrorCode = -50;
                TMapper pMap_back = new TMapper(pMap);
                while (nCalcErrorCode != 0)
                {
                    nCalcErrorCode = Calculate_x0y0(vecin_pairs, pMap_back, pCompOut, 1);
                    if (nFBB_CK == 0)
                        nCalcErrorCode += CalculateFBBIB(pvecFCK_f, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nFBB_CK == 1)
                        nCalcErrorCode += CalculateFCKIB(pVecFBB_Local, pMap_back, nCountBallsFBB, nn, pCompOut, 1);
                    if (nLast6orNine == 0)
                        nCalcErrorCode += CalculateFFC9axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else if (keep69 == 0)
                        nCalcErrorCode += CalculateFFC6axy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1);
                    else
                        nCalcErrorCode += CalculateFFCaxy123(pvec_f, n1, NTRI, pairstrip, pMap_back, pCompOut, 1, 1);
                    nCalcErrorCode += Calculate_d2(pVecOut, xvec, pMap_back, pCompOut, 1);
                    nCalcErrorCode += Calculate_bEl(vecEl, pVecIn_f, NTRI, n1, pMap_back, pCompOut, 1);
                    if (nLoopCounter++ > nLimitLoopCounter)
                    {
                        break;
                    }
                }
                if (nCalcErrorCode > 0)
                {
                    break;
                }
                pMap.CopyFrom(pMap_back);
            }
            //

            //
            //
            // Debug/Final FFC
            int nCalcErrorCodeFinal = 100;
            // Starting at 100 only forces entry into the loop; it is overwritten on the first
            // pass.
            nLoopCounter = 0;
            // The final joint solve combines the FSBS terms and the IB/axy/d2/cm-or-bEl terms on a
            // separate map, pMap_forDebug.
            TMapper pMap_forDebug = new TMapper(pMap);
            while (nCalcErrorCodeFinal != 0)
            {
                // With no FBB or FCK (nFBB_CK == 2) the FBB FSBS term is replaced by 0.
                if(nFBB_CK == 2)
                    nCalcErrorCodeFinal = 0;
                else
                    nCalcErrorCodeFinal = CalculateFBBFSBS(pvecFCK_f, pvecFCK_b, pMap_forDebug, pCompOut, 1);
                if (nLast6orNine == 0)
                    nCalcErrorCodeFinal += CalculateFFCFSBS9(pvec_f, Case_f_out, pMap_forDebug, pCompOut, 1);
                else if (keep69 == 0)
                    nCalcErrorCodeFinal += CalculateFFCFSBS6(pvec_f, Case_f_out, pMap_forDebug, pCompOut, 1);
                else
                   nCalcErrorCodeFinal += CalculateFFCFSBS(pvec_f, Case_f_out, pMap_forDebug, pCompOut, 1, 1);
                nCalcErrorCodeFinal += Calculate_x0y0(vecin_pairs, pMap_forDebug, pCompOut, 1);
                if (nFBB_CK == 0)
                    nCalcErrorCodeFinal += CalculateFBBIB(pvecFCK_f, pMap_forDebug, nCountBallsFBB, nn, pCompOut, 1);
                if (nFBB_CK == 1)
                    nCalcErrorCodeFinal += CalculateFCKIB(pVecFBB_Local, pMap_forDebug, nCountBallsFBB, nn, pCompOut, 1);
                if (nLast6orNine == 0)
                    nCalcErrorCodeFinal += CalculateFFC9axy123(pvec_f, n1, NTRI, pairstrip, pMap_forDebug, pCompOut, 1);
                else if (keep69 == 0)
                    nCalcErrorCodeFinal += CalculateFFC6axy123(pvec_f, n1, NTRI, pairstrip, pMap_forDebug, pCompOut, 1);
                else
                   nCalcErrorCodeFinal += CalculateFFCaxy123(pvec_f, n1, NTRI, pairstrip, pMap_forDebug, pCompOut, 1 , 1);
                nCalcErrorCodeFinal += Calculate_d2(pVecOut, xvec, pMap_forDebug, pCompOut, 1);
                if (nFBB_CK == 2)
                    nCalcErrorCodeFinal += Calculate_bEl(vecEl, pVecIn_f, NTRI, n1, pMap_forDebug, pCompOut, 1);
                else
                    nCalcErrorCodeFinal += Calculate_cm(pVecExtraOut, yvec, pMap_forDebug, pCompOut, 1);
                nLoopCounter++;
                // If the cap is reached first, the loop ends with a nonzero sum and pMap is not
                // updated from pMap_forDebug.
                if (nLoopCounter > nLimitLoopCounter)
                {
                    break; // nCalcErrorCode != 0 will be true here
                }
            }
            // The final map is committed only when the sum is exactly zero; a negative sum also
            // leaves pMap unchanged.
            if (nCalcErrorCodeFinal == 0)
            {
                // With bUpdate false the classifiers sync existing arrays, and ClassifyFSBS writes
                // confidence 50 back onto pVecIn entries whose front or back copy ended at 50 or
                // less. The ClassifyPairs codes are ignored at this point.
                pMap.CopyFrom(pMap_forDebug);
                //
                //
                // Re-classify pVecIn
                ClassifyFSBS(pVecIn, ref pvec_f, ref Case_f_out, false);
                ClassifyPairs(pVecIn, ref vecin_pairs, pCompOut.m_n1_x0y0, pCompOut.m_n2_x0y0, 0);
                ClassifyPairs(pVecIn, ref xvec, pCompOut.m_n1_d2, pCompOut.m_n2_d2, 0);
                ClassifyPairs(pVecIn, ref yvec, pCompOut.m_n1_cm, pCompOut.m_n2_cm, 0);
                // The mode argument nFBB_CK + 1 gives 1, 2 or 3.
                FinalValidate(pVecIn, NTRI, pMap, pCompOut, nFBB_CK + 1, 1);
            }

            // nStop still holds the result of the first joint solve, which is zero or negative
            // here. Zero becomes 0 or -1 depending on pMap.Valid(); a negative value is returned
            // as it is.
            if (nStop == 0)
            {
                nStop = pMap.Valid() ? 0 : -1;
            }

            return (nStop);
        }




        /// <summary>
        /// Quick comp of a single array: counts trihedrals and nest balls, checks azimuth coverage,
        /// alternates QC FSBS and axy solves directly on pMap, then resyncs confidences and
        /// validates. It returns 0, the AcceptViews or ClassifyIBPairs code, or the sum left when
        /// the final joint loop hits its cap.
        /// </summary>
        public int QuickCompInsertion(CalDriveFileMeasurement[] pVec, TMapper pMap, CompOut pQCOut)
        {
            Int32 nLen = pVec.Length;
            int n;
            int nStop = 0, nLoopCounter = 0;
            int nLimitLoopCounter = 50;
            CalDriveFileMeasurement[] pvec_f = null, pvec_b = null;

            Int32 NTRI = 0;
            for (n = 0, NTRI = 0; n < nLen; n++)
                if (pVec[n].TargetType == TargetType.TGT_TRIHEDRAL_110)
                    NTRI++;

            // As in FullFullComp, index 0 is skipped and counting stops at the first trihedral.
            int n1 = 0;
            for (n = 1; n < nLen; n++)
            {
                if (pVec[n].TargetType == TargetType.TGT_TOOLING_BALL_SHINY && pVec[n].FrontSite) n1++;
                if (pVec[n].TargetType == TargetType.TGT_TRIHEDRAL_110) break;
            }
            // Without trihedrals, nest geometry is derived instead. If the drive file has 12
            // measurements, n1 = 6, and a 96-entry array gives NTRI = 96 / 12 = 8 nests.
            if (NTRI == 0 && nLen > 0)
            {
                if (pVec[0].DriveFile != null)
                {
                    n1 = pVec[0].DriveFile.Measurements.Count / 2; // Divide by 2 because we only want Front sites to determine number of balls per nest.
                    NTRI = nLen / (n1 * 2);
                }
                else
                {
                    // Without a drive file, NTRI counts front sites whose name matches the first
                    // entry, one per nest: 8 matches in 96 entries give n1 = 96 / 16 = 6.
                    string nest_i_name = pVec[0].TargetName;
                    for (int i = 0; i < nLen; i++)
                    {
                        if (pVec[i].FrontSite && pVec[i].TargetName == nest_i_name)
                            NTRI++;    
                    }
                    n1 = nLen / (NTRI* 2);
                }
            }
            int[] pairstrip = new int[n1 * (n1 - 1) / 2];

            // Each nest is treated as one azimuth sector, and the first empty sector k yields code
            // 7 + k.
            nStop = AcceptViews(pVec, 7, NTRI);

            ClassifyFSBS(pVec, ref pvec_f, ref pvec_b, true);
            // The initial mode-1 solve runs even when nStop is nonzero; its return value is
            // ignored.
            CalculateQCFSBSa(pvec_f, pvec_b, pMap, pQCOut, 1);
            // The loop body runs at most once because it always ends with a break, so it acts as a
            // block guarded by nStop == 0.
            while (nStop == 0)
            {
                nLoopCounter = 0;
                // Bound example: 0.1 * 8 * 6 = 4.8 allows 5 continuations; the check is called
                // before the counter test, so it runs once more than that.
                while (CalculateQCFSBSa(pvec_f, pvec_b, pMap, pQCOut, 0) == 1 && nLoopCounter++ < 0.1 * NTRI * n1)
                    continue;

                // A nonzero code from this ends the comp and is returned.
                nStop = ClassifyIBPairs(pvec_f, pairstrip, n1);
                if (nStop != 0)
                    break;

                // The axy refinement loop that follows has no counter and ends only when the
                // mode-0 check returns 0 or less.
                CalculateQC_axy(pvec_f, n1, NTRI, pairstrip, pMap, pQCOut, 1);
                while (CalculateQC_axy(pvec_f, n1, NTRI, pairstrip, pMap, pQCOut, 0) > 0)
                    continue;

                // 100 only forces entry. nLoopCounter keeps the count from the FSBS loop above, so
                // those passes reduce this loop's 50-pass budget.
                nStop = 100;
                while (nStop != 0)
                {
                    // nStop is reset each pass; if the cap ends the loop, the leftover sum is what
                    // the method returns.
                    nStop = 0;
                    nStop += CalculateQCFSBSa(pvec_f, pvec_b, pMap, pQCOut, 1);
                    nStop += CalculateQC_axy(pvec_f, n1, NTRI, pairstrip, pMap, pQCOut, 1);

                    nLoopCounter++;
                    if (nLoopCounter > nLimitLoopCounter)
                        break;
                }

                // The sync pass writes confidence 50 back onto pVec where a front or back copy was
                // at 50 or less, before FinalValidate reads pVec.
                ClassifyFSBS(pVec, ref pvec_f, ref pvec_b, false);
                FinalValidate(pVec, NTRI, pMap, pQCOut, 0, 0);
                break;
            }
            return (nStop);
        }


        /// <summary>
        /// Check to ensure measurements to survey all angular sectors of the eval field exist in pVec
        /// </summary>
        /// <param name="pVec">Array of drive file measurements from the 101-point cube, into which nests should be inserted</param>
        /// <param name="nFlag_0">Return value if nSep is 0</param>
        /// <param name="nSep">Number of angular subsections into which to divide eval field and the number of reference measurements during the calc</param>
        /// <returns></returns>
        private int AcceptViews(CalDriveFileMeasurement[] pVec, int nFlag_0, int nSep)
        {
            // Counts, for each of nSep equal azimuth sectors, the accepted views falling inside
            // it, and returns nFlag_0 + k for the first empty sector k, or 0 when all are covered.
            int nLen = pVec.Length;
            int n, k;
            int nStop = 0;
            double az21, az_l, az_u;
            // The 5-degree margin widens each sector on both sides, so neighbouring sectors
            // overlap and a view near a boundary can count in two of them.
            double naz = 5 * D2R;
            // With nSep = 8 the width is 45 degrees: sector 0 spans about -185 to -130 degrees and
            // sector 1 about -140 to -85 degrees, in radians as Az is compared.
            az21 = 2 * Math.PI / (double)nSep;
            int[] nAZ = new int[nSep];
            for (k = 0; k < nSep; k++)
                nAZ[k] = 0;
            bool IsTri = false;
            // The loop stops at the first trihedral, so IsTri only records whether any trihedral
            // is present.
            for (n = 0; n < nLen && !IsTri; n++)
                IsTri = pVec[n].TargetType == TargetType.TGT_TRIHEDRAL_110;
            if (IsTri)
            {
                for (n = 0; n < nLen; n++)
                {
                    // Only trihedrals with confidence above 50 count toward coverage.
                    if (pVec[n].Confidence > 50 && pVec[n].TargetType == TargetType.TGT_TRIHEDRAL_110)
                    {
                        for (k = 0; k < nSep; k++)
                        {
                            az_l = -Math.PI - naz + k * az21;
                            az_u = -Math.PI + naz + (k + 1) * az21;
                            if (pVec[n].Az > az_l && pVec[n].Az < az_u)
                                nAZ[k] += 1;
                        }
                    }
                }
            }
            else
            {
                // Without trihedrals, one entry per view is sampled: 96 entries and nSep = 8 give
                // a step of 12, testing entries 0, 12, ..., 84.
                int majorindex = nLen / nSep;
                for (n = 0; n < nLen; n+=majorindex)
                {
                    if (pVec[n].Confidence > 50)
                    {
                        for (k = 0; k < nSep; k++)
                        {
                            az_l = -Math.PI - naz + k * az21;
                            az_u = -Math.PI + naz + (k + 1) * az21;
                            if (pVec[n].Az > az_l && pVec[n].Az < az_u)
                                nAZ[k] += 1;
                        }
                    }
                }
            }
            for (k = 0; k < nSep; k++)
            {
                if (nAZ[k] == 0)
                {
                    // FullFullComp passes 9, so an empty sector 3 yields 12.
                    nStop = nFlag_0 + k;
                    break;
                }
            }
            return (nStop);
        }

        /// <summary>
        /// Accepts or rejects a set of FBB measurements, used for checking if data input to CalCalc is valid.
        /// </summary>
        /// <param name="pVecFCK">Measurements from the FBB</param>
        /// <param name="nCountBalls">Number of beads in the FBB measurement face</param>
        /// <param name="pdElGap">Return argument. Gap in degrees in views</param>
        /// <param name="pCompOut">Return argument. Indicates if calc was successful and details if not</param>
        /// <returns></returns>
        private int AcceptFlyingAllViews(CalDriveFileMeasurement[] pVecFCK, int nCountBalls, ref double pdElGap, CompOut pCompOut)
        {
            // Checks FBB views: enough views, an end-on view, elevation reaching both limits, and
            // no elevation gap. Codes 1 to 5 report the first failure, and pdElGap receives the
            // gap position in degrees for code 4.
            int l, l2, n;
            int m = 0;
            int m1 = 0, m2 = 0, m3 = 0, m5 = 0, nStop = 0;
            int nLen = pVecFCK.Length;
            // Each view holds 2 * nCountBalls entries (front and back per ball): 120 entries with
            // 6 balls give 10 views.
            int nLen_2 = (int)(nLen / (2.0 * nCountBalls));
            int nNSector;
            // Faces with at least 3 balls need 3 views; smaller ones need 7. Fewer views give code
            // 1 before m_nEndOnView is touched.
            if (nCountBalls >= 3)
                nNSector = 3;
            else
                nNSector = 7;
            if (nLen_2 < nNSector)
            {
                nStop = 1;
                return (nStop);
            }
            double diag = (-100);
            double l12;
            double diag_max = 100;
            // Within the first view only, this finds the two confident front-site shiny balls
            // farthest apart; their offsets m1 and m2 are reused in every view.
            for (l = 0; l < 2 * nCountBalls; l++)
            {
                for (l2 = l + 1; l2 < 2 * nCountBalls; l2++)
                {
                    if (pVecFCK[l].TargetType == TargetType.TGT_TOOLING_BALL_SHINY && pVecFCK[l].FrontSite)
                    {
                        if (pVecFCK[l2].TargetType == TargetType.TGT_TOOLING_BALL_SHINY && pVecFCK[l2].FrontSite)
                        {
                            if (pVecFCK[l].Confidence > 50.0 && pVecFCK[l2].Confidence > 50.0)
                            {
                                l12 = pVecFCK[l].Point.Distance(pVecFCK[l2].Point);
                                if (l12 > diag)
                                {
                                    diag = l12;
                                    m1 = l;
                                    m2 = l2;
                                }
                            }
                        }
                    }
                }
            }

            double l4;
            // -100 marks "no end-on view" until a view passes the angle threshold below.
            pCompOut.m_nEndOnView = -100;
            // For every view, the angle between the same two balls is measured; the confident view
            // with the smallest angle becomes the candidate m5.
            for (n = 0; n < nLen_2; n++)
            {
                l = n * 2 * nCountBalls + m1;
                l2 = n * 2 * nCountBalls + m2;
                l4 = InterVectorAngle(pVecFCK[l], pVecFCK[l2]);
                if (l4 < diag_max && pVecFCK[l].Confidence > 50.0 && pVecFCK[l2].Confidence > 50.0)
                {
                    diag_max = l4;
                    m5 = n;
                }
            }
            // If no view gets below this threshold, including the case where no view had both
            // balls confident, the method returns code 5.
            if (diag_max < 0.17455)
                pCompOut.m_nEndOnView = m5;
            else
            {
                nStop = 5;
                return (nStop);
            }

            // There is one slot per view except the end-on one; lower bounds start at 100 and
            // upper bounds at -100 so the first value replaces them.
            double[] el_l = new double[nLen_2 - 1];
            double[] el_u = new double[nLen_2 - 1];
            for (l = 0; l < nLen_2 - 1; l++)
            {
                el_l[l] = (100);
                el_u[l] = (-100);
            }

            // This gathers the min and max El of front-site shiny balls outside the end-on view; m
            // moves to the next slot after every nCountBalls such balls, so each view must supply
            // exactly that many.
            for (l = 0; l < nLen; l++)
            {
                if (pVecFCK[l].TargetType == TargetType.TGT_TOOLING_BALL_SHINY && pVecFCK[l].FrontSite)
                {
                    if (l < m5 * 2 * nCountBalls || l >= (m5 + 1) * 2 * nCountBalls)
                    {
                        if (pVecFCK[l].El > el_u[m])
                            el_u[m] = pVecFCK[l].El;
                        if (pVecFCK[l].El < el_l[m])
                            el_l[m] = pVecFCK[l].El;
                        m3++;
                        if (m3 == nCountBalls)
                        {
                            m3 = 0;
                            m++;
                        }
                    }
                }
            }

            // Bubble sort by lower bound that carries each upper bound with it, repeating until a
            // full pass makes no swap; diag is reused as the swap temporary.
            int h = 10;
            while (h != 0)
            {
                h = 0;
                for (l = 1; l < nLen_2 - 1; l++)
                {
                    if (el_l[l - 1] > el_l[l])
                    {
                        diag = el_l[l];
                        el_l[l] = el_l[l - 1];
                        el_l[l - 1] = diag;
                        diag = el_u[l];
                        el_u[l] = el_u[l - 1];
                        el_u[l - 1] = diag;
                        h++;
                    }
                }
            }
            // Code 2 means the lowest lower bound stays above -0.6982. Code 3 means the upper
            // bound of the view with the highest lower bound stays below 0.6982.
            if (el_l[0] > -0.6982)
                nStop = 2;
            if (el_u[nLen_2 - 2] < 0.6982 && (nStop == 0))
                nStop = 3;
            if (nStop == 0)
            {
                // Consecutive sorted views must overlap within the threshold. For example, upper
                // 0.30 followed by lower 0.50 exceeds 0.47455, so the method sets code 4 and
                // pdElGap = R2D * 0.40.
                for (l = 1; l < nLen_2 - 1; l++)
                {
                    if (el_l[l] > el_u[l - 1] + 0.17455)
                    {
                        pdElGap = R2D * (el_l[l] + el_u[l - 1]) * 0.5;
                        nStop = 4;
                        break;
                    }
                }
            }

            return (nStop);
        }

        /// <summary>
        /// Classifies all measurements in pVec into two vectors, front and back sites, and a map of the FBB point id to each vector.
        /// This must be done before distance checks or FSBS calcs.
        /// </summary>
        /// <param name="pVec">Original array of everything that has been measured</param>
        /// <param name="pVec_f">Return argument. Measurements taken on the front face</param>
        /// <param name="pVec_b">Return argument. Array of the spheres from which the readings in pVec_f were respective else-wise measured. A trueset of FBB/FCK values.</param>
        /// <param name="bUpdate">Indicates if we are creating new arrays (typically the case at program start) OR simply synch'in thangs</param>
        private int ClassifyFSBS(CalDriveFileMeasurement[] pVec, ref CalDriveFileMeasurement[] pVec_f,
                                ref CalDriveFileMeasurement[] pVec_b, bool bUpdate)
        {
            // With bUpdate true it builds index-aligned front and back copies; with false it
            // copies low confidences from existing copies back onto pVec. It returns 1 when fewer
            // than two front sites are processed, and no caller in this class reads that value.
            List<CalDriveFileMeasurement> c_f = new List<CalDriveFileMeasurement>();
            List<CalDriveFileMeasurement> c_b = new List<CalDriveFileMeasurement>();
            int nLen = pVec.Length;
            int n, k, n10 = 0;
            int n1 = 0;
            int l;
            // Matching tolerances are 1 degree in Az and El (converted with D2R) and 0.01 in
            // Range.
            double d1 = D2R * 1, d2 = .01;
            if (bUpdate)
            {
                for (n = 0; n < nLen; n++)
                {
                    if (pVec[n].FrontSite && pVec[n].TargetType == TargetType.TGT_TOOLING_BALL_SHINY)
                    {
                        l = 0;
                        c_f.Add(new CalDriveFileMeasurement(pVec[n]));
                        // The search starts just past the last matched back site, so back sites
                        // are consumed in order and none is paired twice. For example, a front
                        // site matched to index 10 makes the next search start at 11.
                        for (k = n1; k < nLen; k++)
                        {
                            if (Math.Abs(pVec[n].Range - pVec[k].Range) < d2 && Math.Abs(pVec[n].Az - pVec[k].Az) < d1 && Math.Abs(pVec[n].El - pVec[k].El) < d1)
                            {
                                if (pVec[k].TargetType == TargetType.TGT_TOOLING_BALL_SHINY && !pVec[k].FrontSite)
                                {
                                    c_b.Add(new CalDriveFileMeasurement(pVec[k]));
                                    n1 = k + 1;
                                    l = 1;
                                    break;
                                }
                            }
                        }
                        // With no back match, the front site stands in as its own back entry, and
                        // confidence 18 is written onto both copies and onto the caller's pVec
                        // entry, so later classifications from pVec inherit it.
                        if (l == 0)
                        {
                            c_b.Add(new CalDriveFileMeasurement(pVec[n]));
                            c_b[n10].Confidence = 18.0;
                            c_f[n10].Confidence = 18.0;
                            pVec[n].Confidence = 18.0;
                        }
                        n10++;
                    }
                }
                pVec_f = c_f.ToArray();
                pVec_b = c_b.ToArray();
            }
            // The sync branch assumes pVec_f and pVec_b come from an earlier bUpdate call on the
            // same pVec, indexed in front-site order by n10.
            if(!bUpdate)
            {
                int n2 = 0;
                // n2 counts consecutive front-site entries after index 0, up to the first back
                // site or trihedral; entry n + n2 is then taken as the partner of front site n.
                for (n = 1; n < nLen; n++)
                {
                    if (pVec[n].TargetType == TargetType.TGT_TRIHEDRAL_110)
                        break;
                    if (pVec[n].FrontSite == false)
                        break;
                    n2 += 1;
                }
                for (n = 0; n < nLen; n++)
                {
                    if (pVec[n].TargetType == TargetType.TGT_TOOLING_BALL_SHINY && pVec[n].FrontSite)
                    {
                        // Confidence is only lowered, to 50, and only where the classified copy is
                        // at 50 or less; confidences at or below 50 on pVec stay as they are.
                        if (pVec_f[n10].Confidence <= 50.0 && pVec[n].Confidence > 50.0)
                            pVec[n].Confidence = 50.0;
                        if (pVec_b[n10].Confidence <= 50.0 && pVec[n + n2].Confidence > 50.0)
                            pVec[n + n2].Confidence = 50.0;
                        n10++;
                    }
                }
                
            }
            // n10 counts processed front sites in whichever branch ran.
            if (n10 < 2)
                return 1;
            return 0;
        }
    }

}
