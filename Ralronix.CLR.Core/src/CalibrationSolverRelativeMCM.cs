/*
 * Picks, one at a time, which calibration parameters to solve by fitting confident tracker
 * measurements with a Newton-Raphson solver, and scores measurement agreement as a percentage.
 * Solve builds control points and an equation count from the drive files. It then runs a greedy
 * forward selection: each round trial-solves every remaining candidate with the parameters already
 * chosen, keeps the one with the lowest RMS, and drops candidates strongly correlated with it.
 * SolveSolution replaces _solver and overwrites _toSolve, the metrics and the parameters' computed
 * values on each call, so GetSolution and ControlPts reflect whichever solve ran last.
 */
using System;
using System.Collections.Generic;
using Ralronix.CLR.MathLibCS;
using System.Xml.XPath;

namespace Ralronix.CLR.Core
{
    public class CalibrationSolverRelativeMCM
    {

        /// <summary>
        /// Drive files held by reference as passed to the constructor; Solve reads their
        /// measurements to build control points.
        /// </summary>
        List<CalDriveFile> _compensation;
        /// <summary>
        /// Replaced by every SolveSolution call, so it always holds the most recent trial or final
        /// solve.
        /// </summary>
        CalibrationRelativeMCMNewtonRaphson _solver;

        /// <summary>
        /// Solution vector of the last SolveSolution run; GetSolution turns it into deltas.
        /// </summary>
        AsiVectorN _toSolve;
        /// <summary>
        /// Per-parameter uncertainty of the last successful solve, pushed into the parameters
        /// through SetMetrics.
        /// </summary>
        AsiVectorN _metric;

        /// <summary>
        /// Residual standard error of the last successful solve, used to scale each entry of
        /// _metric.
        /// </summary>
        double _lastMetric = 0.0;
        double _lastConditionNumber = 0.0;

        public CalibrationSolverRelativeMCM(List<CalDriveFile> comp)
        {
            _compensation = comp;            
        }

        public event NewtonRaphsonSolverProgressEvent CalibrationProgressEvent;

        /// <summary>
        /// Throws until Solve has run at least once, because _solver is only created inside
        /// SolveSolution.
        /// </summary>
        public List<CalibrationRelativeMCMControlPt> ControlPts { get { return _solver.ControlPtList; } }

        internal CalibrationRelativeMCMNewtonRaphson Solver { get { return _solver; } }

        public double SolvingMetric { get { return _lastMetric; } }
        public double SolvingConditionNumber { get { return _lastConditionNumber; } }

        /// <summary>
        /// Must follow Solve: applies the last solve's vector as deltas and loads them into the
        /// configuration. Returns true in every case.
        /// </summary>
        public bool GetSolution(CalibrationRelativeMCMParameters parameters, TMapper cfgCompensation)
        {
            parameters.SetDeltas(_toSolve);
            parameters.LoadConfigWithDeltas(cfgCompensation);

            return true;
        }

        /// <summary>
        /// Appends each accepted parameter to orderSolved and its RMS to rms in the same order;
        /// originalRMS is the RMS with no non-view parameter solved.
        /// </summary>
        public bool Solve(CalibrationRelativeMCMParameters parameters, List<SolvingParameter> orderSolved, List<double> rms, out double originalRMS)
        {

            List<CalibrationRelativeMCMControlPt> controlPtList = new List<CalibrationRelativeMCMControlPt>();

            int nbEquations = 0;

            // Count nb equations / variables + Create necessary array of tracker results
            for (int q = 0; q < _compensation.Count; q++)
            {
                // Only measurements with Confidence above 50 take part; their order here defines
                // the item indices stored in each control point.
                List<CalDriveFileMeasurement> measurementsConfident = new List<CalDriveFileMeasurement>();
                foreach (CalDriveFileMeasurement m in _compensation[q].Measurements)
                {
                    if (m.Confidence > 50)
                        measurementsConfident.Add(m);
                }

                if (measurementsConfident.Count > 0)
                {
                    int item = 0;
                    // item counts confident measurements only, so it is the index of measurement i
                    // within measurementsConfident.
                    for (int i = 0; i < _compensation[q].Measurements.Count; i++)
                    {
                        if (_compensation[q].Measurements[i].Confidence > 50)
                        {
                            int match = -1;
                            int itemFront = 0;
                            // Only front-site measurements search for a partner; the loop
                            // condition skips the search entirely otherwise.
                            for (int j = 0; (_compensation[q].Measurements[i].FrontSite && j < _compensation[q].Measurements.Count); j++)
                            {
                                if (_compensation[q].Measurements[j].Confidence > 50)
                                {
                                    // A partner is a confident back-site measurement whose nominal
                                    // point lies within 1e-6 of this one's.
                                    if (!_compensation[q].Measurements[j].FrontSite && _compensation[q].Measurements[i].PointNom.Distance(_compensation[q].Measurements[j].PointNom) < 1e-6)
                                    {
                                        match = itemFront;
                                        break;
                                    }
                                    // itemFront advances only on confident measurements, so match
                                    // ends up as the partner's index in measurementsConfident.
                                    itemFront++;
                                }
                            }

                            // A front/back pair contributes 4 equations, a lone measurement 1.
                            // Example: confident front A paired with confident back C gives A 4
                            // and C 1, so 5 in all.
                            nbEquations += (match >= 0) ? 4 : 1;

                            CalibrationRelativeMCMControlPt ctrlPt = new CalibrationRelativeMCMControlPt(q, i, item, match, measurementsConfident);
                            controlPtList.Add(ctrlPt);

                            item++;
                        }
                    }
                }

            }

            CalibrationRelativeMCMNewtonRaphson solver = new CalibrationRelativeMCMNewtonRaphson(nbEquations, parameters, controlPtList);
            AsiVectorN toSolve = new AsiVectorN(parameters.NbSolves());
            SolvingParameterCollection tempParam = new SolvingParameterCollection();
            foreach (SolvingParameter s in parameters.SolvingParameters)
            {
                if (s.ToBeSolved)
                    tempParam.Add(s);
            }
            // Jacobian evaluated once at a new vector of length NbSolves(), only to measure how
            // alike the parameter columns are.
            AsiMatrix jacobian = solver.CalcJacobian(toSolve);
            // unitize j
            for (int i = 0; i < jacobian.NbCols; i++)
            {
                // Scaling each column to unit length makes every entry of JᵀJ the cosine between
                // two parameter columns.
                AsiVectorN col = jacobian.ExtractCol(i);
                col = col.Unitize();
                jacobian.AssignCol(i, col);
            }
            AsiMatrix trans = jacobian.Transpose();
            AsiMatrix jTransJ = trans.Multiply(jacobian);
            // Mat_JTJWithDelta contain a non-weighted correlation coefficient
            for (int i = 0; i < jTransJ.NbRows; i++)
            {
                for (int k = 0; k < jTransJ.NbCols; k++)
                {
                    // Taking absolute values lets a strong negative correlation count the same as
                    // a positive one in the 0.95 test below.
                    jTransJ[i, k] = Math.Abs(jTransJ[i, k]); 
                }
            }

            // dont solve for views
            SolvingParameterCollection toUse = parameters.NonViewSolvingParameters();

            #region  Solving

            SolvingParameterCollection toChoose = parameters.NonViewSolvingParameters();
            SolvingParameterCollection chosen = new SolvingParameterCollection();

            double refRMSmin = double.MaxValue;
            double refMetricFactor;

            // Disabling every non-view parameter first makes originalRMS the baseline before any
            // of them is solved.
            for (int i = 0; i < toUse.Count; i++)
                toUse[i].ToBeSolved = false;

            // Baseline solve; toSolve is null, so the metric factor it returns stays at
            // double.MaxValue.
            SolveSolution(nbEquations, controlPtList, parameters, null, out refMetricFactor, out originalRMS);

            //..........................................
            // A. Start reorder (if at least 1 solving)
            //..........................................

            if (toUse.Count > 0)
            {
                // Marked solvable once so NbSolves() counts them, then narrowed each round to the
                // chosen set.
                for (int i = 0; i < toUse.Count; i++)
                    toUse[i].ToBeSolved = true;

                bool isFinished = false;

                while (true)
                {
                    if (isFinished) break;

                    // READ : toUse is the total parameters to solve
                    // toChoose is the parameters to choose amongst to solve

                    // solve only the parameters already chosen
                    for (int i = 0; i < toUse.Count; i++)
                        toUse[i].ToBeSolved = chosen.Contains(toUse[i]);

                    // Parallel lists: entry i holds the metric factor and RMS of trial-solving
                    // toChoose[i] with the chosen set.
                    List<double> refMins = new List<double>();
                    List<double> refRmses = new List<double>();

                    for (int i = 0; i < toChoose.Count; i++)
                    {
                        // Each candidate is switched on for just its own trial solve and switched
                        // off again afterwards.
                        toChoose[i].ToBeSolved = true;

                        double min;
                        double tempRMS;

                        SolveSolution(nbEquations, controlPtList, parameters, toChoose[i], out min, out tempRMS);

                        refMins.Add(min);
                        refRmses.Add(tempRMS);

                        toChoose[i].ToBeSolved = false;
                    }

                    // Look for arg(min rms) 
                    int minIDX = 0;
                    // With no candidates left the list is empty, minRMS stays at double.MaxValue
                    // and the test below ends the loop; short-circuit evaluation keeps refMins
                    // from being indexed.
                    double minRMS = refRmses.Count > 0 ? refRmses[0] : double.MaxValue;
                    for (int i = 1; i < refRmses.Count; i++)
                    {
                        if (refRmses[i] < minRMS)
                        {
                            minRMS = refRmses[i];
                            minIDX = i;
                        }
                    }

                    // A candidate is accepted only if it lowers the best RMS so far and its solved
                    // value exceeds its own uncertainty (|delta / metric| > 1).
                    if (minRMS < refRMSmin && refMins[minIDX] > 1.0)
                    {
                        SolvingParameter p = toChoose[minIDX];
                        orderSolved.Add(p);
                        rms.Add(minRMS);
                        chosen.Add(toChoose[minIDX]);
                        toChoose.RemoveAt(minIDX);

                        refRMSmin = minRMS;

                        // drop the parameters strongly correlated with the chosen one
                        for (int i = toChoose.Count - 1; i >= 0; i--)
                        {
                            SolvingParameter other = toChoose[i];
                            // Candidates whose absolute cosine with the accepted parameter exceeds
                            // 0.95 are removed; iterating backwards keeps the indices valid while
                            // removing.
                            if (Correlation(jTransJ, tempParam, p, other) > 0.95)
                                toChoose.Remove(other);
                        }
                    }
                    else // stop evaluate : last calculated RMS stay in memory
                    {
                        isFinished = true;
                        double dum1;
                        double dum2;
                        // Re-solves with the chosen set only, so _solver, _toSolve and the
                        // parameters' metrics reflect the final selection rather than the last
                        // trial.
                        SolveSolution(nbEquations, controlPtList, parameters, null, out dum1, out dum2);
                    }
                }
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Reads the JᵀJ entry at the positions of both parameters in collectionOrder. Returns 0
        /// when a position falls beyond the matrix size.
        /// </summary>
        private double Correlation(AsiMatrix matrix, SolvingParameterCollection collectionOrder, SolvingParameter p1, SolvingParameter p2)
        {
            double retval = 0.0;


            int idx1 = collectionOrder.IndexOf(p1);
            int idx2 = collectionOrder.IndexOf(p2);

            if (idx1 < matrix.NbRows && idx2 < matrix.NbCols)
                retval = matrix[idx1, idx2];

            return retval;
        }

        /// <summary>
        /// minMetricFactor and RMS start at double.MaxValue and change only after a successful
        /// solve; minMetricFactor is set only when toSolve is non-null.
        /// </summary>
        private void SolveSolution(int nbEquations, List<CalibrationRelativeMCMControlPt> controlPtList, CalibrationRelativeMCMParameters parameters, SolvingParameter toSolve, out double minMetricFactor, out double RMS)
        {
            int nbSolves = parameters.NbSolves();

            // New solver using new solving systems
            _solver = new CalibrationRelativeMCMNewtonRaphson(nbEquations, parameters, controlPtList);

            minMetricFactor = double.MaxValue;
            RMS = double.MaxValue;

            // Check if there are solves
            if (nbSolves > 0 && controlPtList.Count >= nbSolves)
            {
                // Metrics and computed values of all parameters are cleared so a failed solve
                // leaves no values from an earlier trial.
                foreach (SolvingParameter sp in parameters.SolvingParameters)
                {
                    sp.Metric = 0.0;
                    sp.ComputedValue = 0.0;
                }

                // Subscribed only for this solve and removed below; an equal delegate on the same
                // target and method removes it.
                _solver.ProgressEvent += new NewtonRaphsonSolverProgressEvent(_solver_ProgressEvent);

                // Call Solving
                _toSolve = new AsiVectorN(nbSolves);

                if (_solver.Solve(ref _toSolve, 0, 1))
                {
                    _solver.CopyJToLastJ();
                    _solver.CopyFToLastF();

                    // Sum of squared residuals divided by degrees of freedom. Example: 10
                    // residuals, 2 unknowns, squared length 0.08 gives sqrt(0.08 / 8) = 0.1.
                    _lastMetric = Math.Sqrt(_solver.LastF.LengthSquared() / (_solver.LastF.Dimension - nbSolves));
                    _lastConditionNumber = _solver.LastConditionNumber;

                    // Create Xk+1 based on Xk + DeltaX and create P
                    AsiMatrix lastJ = _solver.LastJ;
                    AsiMatrix trans = lastJ.Transpose();
                    AsiMatrix matrJTJ = trans.Multiply(lastJ);
                    AsiMatrix JTJi = matrJTJ.Inverse();
                    _metric = new AsiVectorN(nbSolves);

                    // METRIC vector
                    SolvingParameterCollection solvingParameterCollection = parameters.NonViewSolvingParameters();
                    int solveIndex = solvingParameterCollection.IndexOf(toSolve);

                    for (int i = 0; i < nbSolves; i++)
                    {
                        // Uncertainty of unknown i: residual standard error times the square root
                        // of the matching diagonal entry of (JᵀJ)⁻¹.
                        _metric[i] = _lastMetric * Math.Sqrt(JTJi[i, i]);

                        // min(|delta x/metric x|)
                        if (toSolve != null && i == solveIndex && _metric[i] > 0.0)
                        {
                            // Ratio of the solved value to its uncertainty, read at the
                            // candidate's position in the non-view collection.
                            double val = Math.Abs(_toSolve[i] / _metric[i]);
                            if (val < minMetricFactor)
                                minMetricFactor = val;
                        }
                    }

                    parameters.SetMetrics(_metric);
                    parameters.SetComputedValues(_toSolve);
                }

                _solver.ProgressEvent -= new NewtonRaphsonSolverProgressEvent(_solver_ProgressEvent);
            }

            // Read from the newest solver even when the solve was skipped or failed.
            RMS = Solver.RMS();

        }

        void _solver_ProgressEvent(AsiNewtonRaphsonSolver sender, AsiProgressEventArgs e)
        {
            FireProgressEvent(sender, e);
        }

        void FireProgressEvent(AsiNewtonRaphsonSolver sender, AsiProgressEventArgs e)
        {
            // Invokes each subscriber on its own, so one that throws is unsubscribed and the
            // others still receive this and later events.
            if (CalibrationProgressEvent != null)
            {
                Delegate[] subscribers = CalibrationProgressEvent.GetInvocationList();
                foreach (NewtonRaphsonSolverProgressEvent subscriber in subscribers)
                {
                    try
                    {
                        subscriber(sender, e);
                    }
                    catch (Exception)
                    {
                        CalibrationProgressEvent -= subscriber;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the percentage (0–100) of indexes where the measured and nominal COG-to-point
        /// distances agree within a threshold. All four collections need at least cogNominal.Count
        /// entries; empty input gives 0/0, which is NaN.
        /// </summary>
        public static double ComputeConfidence(AsiPoint3DCollection cogNominal, AsiPoint3DCollection cogMeasured, AsiPoint3DCollection nominal, AsiPoint3DCollection measured)
        {

            const double P90_TRACKER_ERROR2 = 1.1519236e-11;

            const double P90_DERR_COG2 = 4.99849e-11;

            double confidence = 0.0;

            int inToleranceCount = 0;
            int outOfToleranceCount = 0;
            AsiPoint3D nominalFrame = new AsiPoint3D(0.0, 0.0, 0.0);

            for (int i = 0; i < cogNominal.Count; i++)
            {
                // distance of nominal point to origin
                double LengthOfPframProbe2ToOriginal = nominalFrame.Distance(cogNominal[i]);
                double LengthOfPframTargetToOriginal = nominalFrame.Distance(nominal[i]);

                //threshold on measure = 3 * sigma = {
                        // Wt2 * (A2 + B2) = probing error
                        // Wm2 * (A2 + B2) = pin diameter etc interacting with above
                        // Wnom2 = nominal evaluation
                        // sqrt[Wt2 * (A2 + B2)] * sqrt[Wm2 * (A2 + B2)]=Wt * Wm * (A2 + B2)
                        // }

                double threshold = 3 * Math.Sqrt(P90_TRACKER_ERROR2 * (LengthOfPframProbe2ToOriginal * LengthOfPframProbe2ToOriginal + LengthOfPframTargetToOriginal * LengthOfPframTargetToOriginal) + P90_DERR_COG2);

                // actual error = abs(norm(cog_meas - meas) - norm(cog_nominal - nominal))
                double error = Math.Abs(cogMeasured[i].Distance(measured[i]) - cogNominal[i].Distance(nominal[i]));

                if (error <= threshold)
                {
                    inToleranceCount++;
                }
                else
                {
                    outOfToleranceCount++;
                }

            }

            // Example: 3 of 4 points in tolerance gives 3 / 4 × 100 = 75.
            confidence = ((double)inToleranceCount / (double)(inToleranceCount + outOfToleranceCount)) * 100.0;

            return confidence;

        }

        /// <summary>
        /// Same percentage scheme, comparing each front-site point directly with the back-site
        /// point at the same index; backsite needs at least frontsite.Count entries, and empty
        /// input gives NaN.
        /// </summary>
        public static double ComputeConfidenceFSBS(AsiPoint3DCollection frontsite, AsiPoint3DCollection backsite)
        {

            const double P90_TRACKER_ERROR2 = 1.1519236e-11;

            double confidence = 0.0;

            int inToleranceCount = 0;
            int outOfToleranceCount = 0;
            AsiPoint3D nominalFrame = new AsiPoint3D(0.0, 0.0, 0.0);

            for (int i = 0; i < frontsite.Count; i++)
            {
                // distance of nominal point to origin
                double LengthOfPframProbe2ToOriginal = nominalFrame.Distance(frontsite[i]);
                double LengthOfPframTargetToOriginal = nominalFrame.Distance(backsite[i]);

                //threshold on measure = 3 * sigma = {
                // Wt2 * (A2 + B2) = probing error
                // Wm2 * (A2 + B2) = pin diameter etc interacting with above
                // Wnom2 = nominal evaluation
                // sqrt[Wt2 * (A2 + B2)] * sqrt[Wm2 * (A2 + B2)]=Wt * Wm * (A2 + B2)
                // }

                double threshold = 3 * Math.Sqrt(P90_TRACKER_ERROR2 * (LengthOfPframProbe2ToOriginal * LengthOfPframProbe2ToOriginal + LengthOfPframTargetToOriginal * LengthOfPframTargetToOriginal));

                // The error is the full distance between the two points, since a front and back
                // measurement of one target should coincide.
                double error = frontsite[i].Distance(backsite[i]);

                if (error <= threshold)
                {
                    inToleranceCount++;
                }
                else
                {
                    outOfToleranceCount++;
                }

            }

            confidence = ((double)inToleranceCount / (double)(inToleranceCount + outOfToleranceCount)) * 100.0;

            return confidence;

        }

    }
}
