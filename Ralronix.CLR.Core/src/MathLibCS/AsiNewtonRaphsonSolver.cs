using System;

namespace Ralronix.CLR.MathLibCS
{
    public delegate void NewtonRaphsonSolverProgressEvent(AsiNewtonRaphsonSolver sender, AsiProgressEventArgs e);

    /// <summary>
    /// Raised once a loop of AsiNewtonRaphsonSolver.Solve (every progressStep loops).
    /// </summary>
    public class AsiProgressEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The Jacobian and the residual column (F) of the solver's latest loop.
    /// </summary>
    public class AsiJacobianAndFCol
    {
        internal AsiMatrix J;
        internal AsiVectorN F;
    }

    /// <summary>
    /// Newton-Raphson (Gauss-Newton) solver of an over-determined system F(x) = 0 in the least
    /// squares sense: each loop takes dx = -(J^T J)^-1 J^T F over a numerical Jacobian J, until the
    /// step is shorter than the stop condition. A subclass gives F through FillFunc.
    /// </summary>
    public abstract class AsiNewtonRaphsonSolver
    {
        private readonly int _numEquations;
        private readonly int _numUnknowns;
        private readonly double _stopCondition;
        private readonly int _maxLoops;
        private readonly bool _centralDifference;
        private readonly AsiJacobianAndFCol _current;
        private AsiMatrix _lastJ;
        private AsiVectorN _lastF;
        private double _lastConditionNumber;

        public event NewtonRaphsonSolverProgressEvent ProgressEvent;

        /// <param name="centralDifference">True: the Jacobian is taken by central differences,
        /// false: by forward differences.</param>
        /// <param name="current">Holds the Jacobian and F of the latest loop.</param>
        protected AsiNewtonRaphsonSolver(int numEquations, int numUnknowns, double stopCondition, int maxLoops,
            bool centralDifference, AsiJacobianAndFCol current)
        {
            _numEquations = numEquations;
            _numUnknowns = numUnknowns;
            _stopCondition = stopCondition;
            _maxLoops = maxLoops;
            _centralDifference = centralDifference;
            _current = current;
        }

        public int NumberOfEquations { get { return _numEquations; } }

        /// <summary>
        /// The residuals F(x), NumberOfEquations long.
        /// </summary>
        public abstract AsiVectorN FillFunc(AsiVectorN x);

        /// <summary>
        /// dF/dx by finite differences, with a step of 1e-6 (scaled by |x| above 1).
        /// </summary>
        public AsiMatrix CalcJacobian(AsiVectorN x)
        {
            AsiMatrix jacobian = new AsiMatrix(_numEquations, _numUnknowns);
            AsiVectorN xh = x.Clone() as AsiVectorN;
            AsiVectorN f0 = _centralDifference ? null : FillFunc(x);
            for (int j = 0; j < _numUnknowns; j++)
            {
                double h = 1e-6 * Math.Max(1.0, Math.Abs(x[j]));
                xh[j] = x[j] + h;
                AsiVectorN fPlus = FillFunc(xh);
                xh[j] = x[j] - h;
                AsiVectorN fMinus = _centralDifference ? FillFunc(xh) : f0;
                xh[j] = x[j];
                double width = _centralDifference ? 2.0 * h : h;
                for (int i = 0; i < _numEquations; i++)
                    jacobian[i, j] = (fPlus[i] - fMinus[i]) / width;
            }
            return jacobian;
        }

        /// <summary>
        /// Steps x until a step is shorter than the stop condition. Returns false if the normal
        /// matrix J^T J is singular (rank-poor Jacobian), the step is not finite, or maxLoops pass
        /// without convergence; x then holds the last iterate.
        /// </summary>
        /// <param name="minLoops">Loops always taken before the stop condition is tested.</param>
        /// <param name="progressStep">ProgressEvent is raised every progressStep loops (none if 0).</param>
        public bool Solve(ref AsiVectorN x, int minLoops, int progressStep)
        {
            for (int loop = 1; loop <= _maxLoops; loop++)
            {
                _current.J = CalcJacobian(x);
                _current.F = FillFunc(x);
                AsiMatrix jt = _current.J.Transpose();
                AsiMatrix normal = jt.Multiply(_current.J);
                AsiMatrix inverse;
                try
                {
                    inverse = normal.Inverse();
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
                _lastConditionNumber = normal.Norm1() * inverse.Norm1();
                AsiVectorN step = inverse.Multiply(jt.Multiply(_current.F));
                double stepLength = Math.Sqrt(step.LengthSquared());
                if (double.IsNaN(stepLength) || double.IsInfinity(stepLength))
                    return false;
                for (int i = 0; i < _numUnknowns; i++)
                    x[i] -= step[i];
                if (progressStep > 0 && loop % progressStep == 0 && ProgressEvent != null)
                    ProgressEvent(this, new AsiProgressEventArgs());
                if (loop >= minLoops && stepLength < _stopCondition)
                {
                    // F (and the subclass's state) follow the final x.
                    _current.F = FillFunc(x);
                    return true;
                }
            }
            return false;
        }

        public void CopyJToLastJ()
        {
            _lastJ = _current.J.Copy();
        }

        public void CopyFToLastF()
        {
            _lastF = _current.F.Clone() as AsiVectorN;
        }

        public AsiMatrix LastJ { get { return _lastJ; } }
        public AsiVectorN LastF { get { return _lastF; } }

        /// <summary>
        /// 1-norm condition number of J^T J in the latest loop.
        /// </summary>
        public double LastConditionNumber { get { return _lastConditionNumber; } }
    }
}
