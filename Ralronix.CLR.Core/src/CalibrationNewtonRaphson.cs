using System.Collections.Generic;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
	/// <summary>
	/// This class represetns the Newton-Raphson solution to find our calibration parameters.
	/// We solve using control points from each view as represented on the drive.
	/// </summary>
	class CalibrationNewtonRaphson : AsiNewtonRaphsonSolver
	{
		/// <summary>
		/// Maximum number of iteration loops allowed in the Newton Raphson.
		/// </summary>
		private const int CALIBRATION_MAX_NEWTON_LOOPS = 200;
		/// <summary>
		/// This represents the condition that allows us to stop searching in the newton raphson
		/// for a solution.
		/// </summary>
		private const double CALIBRATION_STOP_CONDITION = 1e-7;

		private List<CalibrationControlPt> _controlPtList;
		private CalibrationParameters _parameters;

		/// <summary>
		/// Constructor that takes the list of control points for the scanner and all its views.
		/// </summary>
		/// <param name="numEqns">Represents the number of equations we may want to calculate,
		/// mainly for future expandability</param>
		/// <param name="parameters">The calibration parameters, which give the number of
		/// values to solve for and are used in the calculation.</param>
		/// <param name="controlPtList">The lits of calibration control points.</param>
		public CalibrationNewtonRaphson(int numEqns, CalibrationParameters parameters,
			List<CalibrationControlPt> controlPtList)
			: base(numEqns, parameters.NbSolves(),
			CALIBRATION_STOP_CONDITION, CALIBRATION_MAX_NEWTON_LOOPS, true, new AsiJacobianAndFCol())
		{
			// The list is kept by reference, so points added to or removed from it later change
			// both the residual vector and the RMS.
			_controlPtList = controlPtList;
			_parameters = parameters;
		}

		/// <summary>
		/// Gives the RMS of the calibration.
		/// </summary>
		/// <returns>The root means square of the calibration in the calibration units.</returns>
		public double RMS()
		{
			AsiStat stat = new AsiStat();

			// This vector is never filled or read, so the RMS below depends only on the control
			// point errors.
			AsiVectorN deltaList = new AsiVectorN(_parameters.NbSolves());

			foreach (CalibrationControlPt controlPt in _controlPtList)
			{
				double xError = 0.0;
				double yError = 0.0;
				double zError = 0.0;

				// The return value is ignored, so a point whose compensation fails still
				// contributes its errors to the RMS.
				controlPt.CalculateErrorValues(_parameters, out xError, out yError, out zError);

				// X, Y and Z errors are pooled into one statistic, so the RMS is over 3N values;
				// for example 10 control points give 30 samples.
				stat.AddValue(xError);
				stat.AddValue(yError);
				stat.AddValue(zError);
			}
			// The RMS uses whatever deltas were last set by FillFunc, so call it after solving to
			// report the final fit.
			return stat.RMS;
		}
		
		public List<CalibrationControlPt> ControlPtList
		{
			get { return _controlPtList; }
		}

		/// <summary>
		/// Fills in the functional vector that will be used to calculate the jacobian.
		/// </summary>
		/// <param name="x">The delta vector (values of the deltas to be modified).</param>
		/// <returns>A filled in functional vector.</returns>
		public override AsiVectorN FillFunc(AsiVectorN x)
		{
			// The vector is sized by NumberOfEquations but three entries are written per control
			// point, so that count must be at least three times the number of points or indexing
			// runs past the end.
			AsiVectorN f = new AsiVectorN(NumberOfEquations);
			// Deltas must be applied before any error is computed, because CalculateErrorValues
			// reads the parameters' current state.
			_parameters.SetDeltas(x);
			int ctr = 0;
			foreach (CalibrationControlPt controlPt in _controlPtList)
			{
				double xError = 0.0;
				double yError = 0.0;
				double zError = 0.0;

				controlPt.CalculateErrorValues(_parameters, out xError, out yError, out zError);

				// Residuals are laid out as X, Y, Z per point in list order, so point k occupies
				// entries 3k, 3k+1 and 3k+2.
				f[ctr] = xError;
				ctr++;
				f[ctr] = yError;
				ctr++;
				f[ctr] = zError;
				ctr++;

			}
			return f;
		}
	}
}
