using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
	/// <summary>
	/// This class stores control points for the optimized solver fit calculations.
	/// </summary>
	public class CalibrationControlPt
	{
		private int _view;
		private CalDriveFileMeasurement _unCompData;
		private AsiPoint3D _controlPoint;

		/// <summary>
		/// Constructor.  Will create a control point that contains the view, uncompensated
		/// point, and the measured point.
		/// </summary>
		/// <param name="view">The view number.</param>
		/// <param name="unCompensated">The uncompensated point in the drive file.</param>
		/// <param name="controlPoint">The compensated (corrected) point.</param>
		public CalibrationControlPt(int view, CalDriveFileMeasurement unCompensated, AsiPoint3D controlPoint)
		{
			_view = view;
			_unCompData = unCompensated;
			_controlPoint = controlPoint;
		}

		/// <summary>
		/// This method will call the calibration parameters to comupte a compensted X,Y,Z value
		/// given the uncompensated data (from the drive file).  Then it will give the difference of the
		/// compensated/measured value versus the truth point.  We return the error relative to each
		/// of the axis, X, Y, and Z.
		/// </summary>
		/// <param name="parameters">The Calibration Parameters used in the fit.</param>
		/// <param name="xError">The computed error in X.</param>
		/// <param name="yError">The computed error in Y.</param>
		/// <param name="zError">The computed error in Z.</param>
		/// <returns>True if the calculation took place as expected, false if we ran into a 
		/// problem (like an accumulator did not have a height).</returns>
		public bool CalculateErrorValues(CalibrationParameters parameters, out double xError,
			out double yError, out double zError)
		{
			// The compensated point is rebuilt from the uncompensated drive data on every call, so
			// it follows whatever deltas the parameters hold at that moment.
			AsiPoint3D comp = parameters.CompensatedPoint(_view, _unCompData);
			// Each error is compensated minus truth, so a positive value means the compensated
			// point lies past the control point on that axis.
			xError = comp.X - _controlPoint.X;
			yError = comp.Y - _controlPoint.Y;
			zError = comp.Z - _controlPoint.Z;
			// This always returns true, so callers cannot detect a failed compensation from the
			// return value.
			return true;
		}

		/// <summary>
		/// Returns the view origin from the parameters.
		/// </summary>
		/// <param name="parameters">The calibration parameters used to get the
		/// view origin for the view we stored.</param>
		/// <returns>An AsiPoint3D of the view origin.</returns>
		public AsiPoint3D ViewOrigin(CalibrationParameters parameters)
		{
			// The origin is looked up from the parameters on each call rather than stored, so it
			// reflects the current parameter state.
			return parameters.ViewOrigin(_view);
		}

		/// <summary>
		/// Returns the uncompensated data.
		/// </summary>
		public CalDriveFileMeasurement UnComp
		{
			get { return _unCompData; }
		}

		/// <summary>
		/// Returns the truth point, as measured in the drive file.
		/// </summary>
		public AsiPoint3D TruthPt
		{
			get { return _controlPoint; }
		}
	}
}
