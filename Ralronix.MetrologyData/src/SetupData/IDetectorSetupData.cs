namespace Ralronix.MetrologyData.SetupData
{
	/// <summary>
	/// Describes common set of required data.
	/// </summary>
	public interface IDetectorSetupData
	{

		/// <summary>
		/// camera assignment
		/// </summary>
		string Name { get; set; }
		/// <summary>
		/// camera ID
		/// </summary>
		string Description { get; set; }
		/// <summary>
		/// serial number to compute correction path
		/// </summary>
		string PCEName { get; set; }
	}
}
