namespace Ralronix.MetrologyData.SetupData
{
	/// <summary>
	/// Describes interface for common setup functionality.
	/// </summary>
	public interface IMetrologySetup
	{
		/// <summary>
		/// Attempts to run the setup.
		/// </summary>
		/// <param name="data">Data source. Can be null.</param>
		/// <returns>True, if setup was finished successfully.</returns>
		bool RunSetup(ref IMetrologySetupData data);
	}
}
