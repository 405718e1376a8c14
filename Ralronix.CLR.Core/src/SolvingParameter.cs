namespace Ralronix.CLR.Core
{
	/// <summary>
	/// This class is used to hold information on calibration parameters during the solving process.
	/// </summary>
	public class SolvingParameter
	{
		/// <summary>
		/// If true, then this parameter will be solved for during the calibration.
		/// </summary>
		public bool ToBeSolved;

		/// <summary>
		/// The metric for this parameter during the calibration.  The metric governs the step we
		/// take in the Newton Raphson solution routine.  After running calibration, we check to 
		/// see if the metric was too large or too small.  If too small, calibration failed because
		/// it could not find a solution with enough resolution to satisfy us.  If the metric was too 
		/// large, calibration failed because it found solutions that were likely not legit but
		/// just local minimums.
		/// </summary>
		public double Metric;

		/// <summary>
		/// This is the computed solution value for the parameter.  This is seeded at the beginning
		/// of the calibration with either a 0.0 or a previous value.
		/// </summary>
		public double ComputedValue;
		
		/// <summary>
		/// This is the seed value of the parameter as we started the solving.
		/// </summary>
		public double BeginningValue;
		
		private string _parameterName;

		/// <summary>
		/// Constructor that takes the name of the parameter.
		/// </summary>
		/// <param name="parameterName">The name of the parameter.</param>
		public SolvingParameter(string parameterName)
		{
			// The name is only ever read back through ToString; nothing here checks it for null or
			// duplicates, so two parameters may share a name.
			_parameterName = parameterName;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="spIn">The input SolvingParameter.</param>
		public SolvingParameter(SolvingParameter spIn)
		{
			ToBeSolved = spIn.ToBeSolved;
			Metric = spIn.Metric;
			ComputedValue = spIn.ComputedValue;
			BeginningValue = spIn.BeginningValue;
			// The parameter name is copied too, so the copy reports the same text from ToString as
			// the source.
			_parameterName = spIn._parameterName;
		}

		/// <summary>
		/// Returns our internal parameter name.
		/// </summary>
		/// <returns>Our internal parameter name.</returns>
		public override string ToString()
		{
			// ToString returns the name alone, so lists and debug output show the parameter by
			// name rather than by its values.
			return _parameterName;
		}
	}
}
