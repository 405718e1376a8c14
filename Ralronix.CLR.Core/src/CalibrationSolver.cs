/*
 * Fits calibration corrections to drive-file measurements by enabling solving parameters one at a
 * time. Solve turns each measurement with confidence above 50 into a control point that gives
 * three equations. It then adds the candidate parameter whose trial solve gives the lowest RMS, as
 * long as that RMS beats the previous best and the parameter's value exceeds its standard error.
 * Candidates strongly correlated with an accepted parameter are dropped. Each trial goes through
 * SolveSolution, which rebuilds _solver and stores the solution vector, fit metrics and standard
 * errors used by the properties and GetSolution. Progress from the inner solver is relayed through
 * CalibrationProgressEvent.
 */
using System;
using System.Collections.Generic;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
    public class CalibrationSolver
    {
        /// <summary>
        /// Drive files whose measurements become control points; the list index is passed as each
        /// control point's first constructor argument.
        /// </summary>
        private List<CalDriveFile> _compensation;
        /// <summary>
        /// Replaced on every SolveSolution call, so ControlPts and Solver reflect the most recent
        /// trial solve and are null before Solve runs.
        /// </summary>
        private CalibrationNewtonRaphson _solver;
        /// <summary>
        /// Solution vector of the latest solve, with one entry per unknown; GetSolution applies it
        /// as deltas.
        /// </summary>
        private AsiVectorN _toSolve;
        /// <summary>
        /// Standard error per unknown: the residual standard error times the square root of the
        /// matching diagonal entry of the inverse of J transposed times J.
        /// </summary>
        private AsiVectorN _metric;
        /// <summary>
        /// Residual standard error and condition number of the latest successful solve; a failed
        /// solve leaves both unchanged.
        /// </summary>
        private double _lastMetric;
        private double _lastConditionNumber;

        public event NewtonRaphsonSolverProgressEvent CalibrationProgressEvent;

        public CalibrationSolver(List<CalDriveFile> comp)
        {
            this._compensation = comp;
        }

        public List<CalibrationControlPt> ControlPts
        {
            get { return this._solver.ControlPtList; }
        }

        internal CalibrationNewtonRaphson Solver
        {
            get { return this._solver; }
        }

        public double SolvingMetric
        {
            get { return this._lastMetric; }
        }

        public double SolvingConditionNumber
        {
            get { return this._lastConditionNumber; }
        }

        /// <summary>
        /// Applies the last stored solution as parameter deltas and loads them into cfgCompensation
        /// at index 0 with a new transformation matrix. It needs a prior Solve so that _toSolve is
        /// set, and it always returns true.
        /// </summary>
        public bool GetSolution(CalibrationParameters parameters, TMapper cfgCompensation)
        {
            AsiTransformationMatrix matrix = new AsiTransformationMatrix();
            parameters.SetDeltas(this._toSolve);
            parameters.LoadConfigWithDeltas(0, cfgCompensation, matrix);
            return true;
        }

        /// <summary>
        /// Performs forward stepwise selection. orderSolved and rms receive matching entries, each
        /// accepted parameter and the RMS it achieved, in acceptance order. originalRMS is the RMS
        /// with every non-view parameter disabled.
        /// </summary>
        public bool Solve(CalibrationParameters parameters, List<SolvingParameter> orderSolved, List<double> rms, out double originalRMS)
        {
            List<CalibrationControlPt> controlPts = new List<CalibrationControlPt>();
            for (int i = 0; i < this._compensation.Count; i++)
                foreach (CalDriveFileMeasurement measurement in this._compensation[i].Measurements)
                    if (measurement.Confidence > 50)
                        controlPts.Add(new CalibrationControlPt(i, measurement, measurement.PointNom));

            // Each control point supplies three residual equations; this local solver is only used
            // for the starting Jacobian.
            CalibrationNewtonRaphson solver = new CalibrationNewtonRaphson(controlPts.Count * 3, parameters, controlPts);
            AsiVectorN toSolve = new AsiVectorN(parameters.NbSolves());

            //compute the unsolved jacobian in order to extract the order of the solve
            SolvingParameterCollection solvingCol = new SolvingParameterCollection();
            // The Jacobian's column order follows the parameters enabled at this moment, so
            // solvingCol maps a parameter to its row and column in the correlation matrix built
            // below.
            foreach (SolvingParameter param in parameters.SolvingParameters)
                if (param.ToBeSolved)
                    solvingCol.Add(param);
            AsiMatrix jacobian = solver.CalcJacobian(toSolve);
            // Scaling each column to unit length makes each entry of J transposed times J the
            // cosine between two parameters' sensitivity columns. Taking absolute values turns
            // this into a correlation from 0 to 1, whatever the sign.
            for (int dim = 0; dim < jacobian.NbCols; dim++)
            {
                AsiVectorN rowVector = jacobian.ExtractCol(dim);
                rowVector = rowVector.Unitize();
                jacobian.AssignCol(dim, rowVector);
            }
            AsiMatrix jacobianT = jacobian.Transpose();
            AsiMatrix product = jacobianT.Multiply(jacobian);
            for (int dim = 0; dim < product.NbRows; dim++)
                for (int col = 0; col < product.NbCols; col++)
                    product[dim, col] = Math.Abs(product[dim, col]);

            bool stopSolving = false;

            SolvingParameterCollection solvingParameters = parameters.NonViewSolvingParameters();
            SolvingParameterCollection parameterToOrder = parameters.NonViewSolvingParameters();
            SolvingParameterCollection parametersSolved = new SolvingParameterCollection();
            double minRmsTest = double.MaxValue; //we use this in the for loop so we dont rescan all RMS values to find min
            // Disabling all non-view parameters gives the baseline fit, whose RMS is reported as
            // originalRMS.
            foreach (SolvingParameter param in solvingParameters)
                param.ToBeSolved = false;
            double ope1;
            this.SolveSolution(controlPts, parameters, null, out ope1, out originalRMS);
            foreach (SolvingParameter param in solvingParameters)
                param.ToBeSolved = true;
            while (!stopSolving)
            {
                // Resets the flags so only accepted parameters are active before each candidate is
                // tried on top of them.
                foreach (SolvingParameter param in solvingParameters)
                    param.ToBeSolved = parametersSolved.Contains(param);
                List<double> metricFactor = new List<double>();
                List<double> rmsTest = new List<double>();
                // Each candidate is enabled alone, solved, then disabled again, so the trials do
                // not accumulate.
                foreach (SolvingParameter parameterToAdd in parameterToOrder)
                {
                    parameterToAdd.ToBeSolved = true;
                    double factor, newRMS;
                    this.SolveSolution(controlPts, parameters, parameterToAdd, out factor, out newRMS);
                    metricFactor.Add(factor);
                    rmsTest.Add(newRMS);
                    parameterToAdd.ToBeSolved = false;
                }
                int indexToMinRms = 0;
                // With no candidate left, nothing is accepted and the else branch re-solves the final set.
                double minRmsInLoop = rmsTest.Count > 0 ? rmsTest[0] : double.MaxValue;
                for (int i = 1; i < rmsTest.Count; i++)
                    if (rmsTest[i] < minRmsInLoop)
                    {
                        minRmsInLoop = rmsTest[i];
                        indexToMinRms = i;
                    }
                // Acceptance needs both an RMS improvement and a value more than one standard
                // error from zero; for example, value 0.003 with standard error 0.001 gives factor
                // 3 and passes. A failed trial reports RMS MaxValue, which can never be below
                // minRmsTest.
                if (minRmsInLoop < minRmsTest && metricFactor[indexToMinRms] > 1.0d)
                {
                    //we converge so solved this one
                    SolvingParameter toCheck = parameterToOrder[indexToMinRms];
                    orderSolved.Add(toCheck);
                    rms.Add(minRmsInLoop);
                    parametersSolved.Add(parameterToOrder[indexToMinRms]);
                    parameterToOrder.RemoveAt(indexToMinRms);
                    minRmsTest = minRmsInLoop;
                    //Check if correlation, if  so we remove parameter on correlation
                    for (int i = parameterToOrder.Count - 1; i >= 0; i--)
                    {
                        SolvingParameter parameter = parameterToOrder[i];
                        if (Correlation(product, solvingCol, toCheck, parameter) > 0.95)
                            parameterToOrder.Remove(parameter);
                    }
                }
                else
                {
                    //we don't converge finish work
                    stopSolving = true;
                    double factor, finalRMS;
                    // Only accepted parameters are enabled here, so this final solve leaves
                    // _solver, _toSolve and the parameters' metrics and computed values for that
                    // set.
                    this.SolveSolution(controlPts, parameters, null, out factor, out finalRMS);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the entry of the absolute cosine matrix for two parameters by their positions in
        /// collectionOrder, and returns 0 when either position lies beyond the matrix.
        /// </summary>
        private double Correlation(AsiMatrix matrix, SolvingParameterCollection collectionOrder, SolvingParameter p1, SolvingParameter p2)
        {
            double retVal = 0;
            int index1 = collectionOrder.IndexOf(p1);
            int index2 = collectionOrder.IndexOf(p2);
            if (index1 < matrix.NbRows && index2 < matrix.NbCols)
                retVal = matrix[index1, index2];
            return retVal;
        }

        /// <summary>
        /// Rebuilds _solver and solves the currently enabled parameters. It reports the RMS and,
        /// for toSolve, the ratio of its value to its standard error. Both outputs stay MaxValue
        /// when there are no unknowns, fewer equations than unknowns, or the solve fails.
        /// </summary>
        private void SolveSolution(List<CalibrationControlPt> controlPtList, CalibrationParameters parameters, SolvingParameter toSolve, out double minMetricFactor, out double RMS)
        {
            int solveCount = parameters.NbSolves();
            this._solver = new CalibrationNewtonRaphson(controlPtList.Count * 3, parameters, controlPtList);
            minMetricFactor = Double.MaxValue;
            RMS = Double.MaxValue;
            if (solveCount > 0 && controlPtList.Count * 3 >= solveCount)
            {
                //make sure metric count is initialize
                foreach (SolvingParameter param in parameters.SolvingParameters)
                {
                    // Cleared so that parameters left out of this solve keep no values from an
                    // earlier trial.
                    param.Metric = 0;
                    param.ComputedValue = 0;
                }
                this._solver.ProgressEvent += new NewtonRaphsonSolverProgressEvent(_solver_ProgressEvent);
                this._toSolve = new AsiVectorN(solveCount);
                if (this._solver.Solve(ref this._toSolve, 0, 1))
                {
                    this._solver.CopyJToLastJ();
                    this._solver.CopyFToLastF();
                    // Residual standard error with degrees of freedom: for 30 residuals and 6
                    // unknowns, the squared length is divided by 24 before taking the square root.
                    this._lastMetric = Math.Sqrt(this._solver.LastF.LengthSquared() / (this._solver.LastF.Dimension - solveCount));
                    this._lastConditionNumber = this._solver.LastConditionNumber;
                    //Metric
                    AsiMatrix J = this._solver.LastJ;
                    AsiMatrix Jtranspose = J.Transpose();
                    AsiMatrix JtJ = Jtranspose.Multiply(J);
                    AsiMatrix U = JtJ.Inverse();
                    this._metric = new AsiVectorN(solveCount);
                    SolvingParameterCollection parametersToSolve = parameters.NonViewSolvingParameters();
                    // Non-view parameters occupy the last entries of the solve vector, so offset
                    // shifts their collection index into it; with 8 unknowns and 5 non-view
                    // parameters, candidate 2 is entry 5.
                    int offset = solveCount - parametersToSolve.Count;
                    int index = parametersToSolve.IndexOf(toSolve);
                    for (int i = 0; i < solveCount; i++)
                    {
                        this._metric[i] = this._lastMetric * Math.Sqrt(U[i, i]);
                        if (toSolve != null && i == index + offset && this._metric[i] > 0)
                        {
                            // Magnitude of the value in units of its standard error. Only the
                            // candidate's entry is measured, and requiring a positive error avoids
                            // division by zero.
                            double val = Math.Abs(this._toSolve[i] / this._metric[i]);
                            if (val < minMetricFactor)
                                minMetricFactor = val;
                        }
                    }
                    parameters.SetMetrics(this._metric);
                    parameters.SetComputedValues(this._toSolve);
                    RMS = Solver.RMS();
                }
                // A new delegate with the same target and method removes the earlier subscription,
                // because delegates compare by target and method.
                this._solver.ProgressEvent -= new NewtonRaphsonSolverProgressEvent(_solver_ProgressEvent);
            }
        }

        private void _solver_ProgressEvent(AsiNewtonRaphsonSolver sender, AsiProgressEventArgs e)
        {
            this.FireProgressEvent(sender, e);
        }

        /// <summary>
        /// Invokes subscribers one by one, so a handler that throws is unsubscribed and the
        /// remaining handlers are still called.
        /// </summary>
        private void FireProgressEvent(AsiNewtonRaphsonSolver sender, AsiProgressEventArgs e)
        {
            if (this.CalibrationProgressEvent != null)
            {
                Delegate[] delegateArray = this.CalibrationProgressEvent.GetInvocationList();
                for (int i = 0; i < delegateArray.Length; i++)
                {
                    NewtonRaphsonSolverProgressEvent del = (NewtonRaphsonSolverProgressEvent)delegateArray[i];
                    try
                    {
                        del(sender, e);
                    }
                    catch (Exception)
                    {
                        this.CalibrationProgressEvent -= del;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the percentage of points whose measured position lies within a tolerance of the
        /// true one; the tolerance grows with the point's distance from origin. The three
        /// collections are matched by index over truth's count.
        /// </summary>
        public static double ComputeConfidence(AsiPoint3DCollection origin, AsiPoint3DCollection truth, AsiPoint3DCollection measured)
        {
            double percentConfidence = 0.0d;
            int countFalse = 0;
            int countTrue = 0;
            for (int i = 0; i < truth.Count; i++)
            {
                double distOriginTruth = origin[i].Distance(truth[i]);
                // For a distance of 1000: 2 × (0.0102)² = 2.0808e-4, and (0.003765)² ≈ 1.4175e-5,
                // so the sum is about 2.2226e-4 and the tolerance is about 0.0149.
                double UU = Math.Sqrt(2.0d * Math.Pow((1.02e-5d * distOriginTruth), 2) + Math.Pow(1.5e-5d + (3.75e-6d * distOriginTruth), 2));
                double distMeasure = truth[i].Distance(measured[i]);
                if (distMeasure <= UU)
                    countTrue++;
                else
                    countFalse++;
            }
            // An empty truth collection gives 0 / 0, so the result is NaN.
            percentConfidence = ((double)countTrue / ((double)countTrue + (double)countFalse)) * 100.0d;
            return percentConfidence;
        }


    }
}
