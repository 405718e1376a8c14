using System.Collections.Generic;

namespace Ralronix.MetrologyData.SetupData
{
	/// <summary>
	/// Defines properties that deferenciates tools.
	/// </summary>
	public interface IMetrologySetupData
	{
		/// <summary>
		/// Server configuration data. This is the only data that is not serialized/deserialized via SetupData.
		/// </summary>
		IUserConfigData UserConfigData { get; set; }

		/// <summary>
		/// Frame configuration. Key is used as the frame name.
		/// </summary>
		Dictionary<string, IFrameSetupData> Frames { get; }

		/// <summary>
		/// Transmitter configuration. Key is used as the transmitter name.
		/// </summary>
		Dictionary<string, ITransmitterSetupData> Transmitters { get; }

		/// <summary>
		/// PCE configuration. Key is used as the PCE name.
		/// </summary>
		Dictionary<string, IPCESetupData> PCEs { get; }

		/// <summary>
		/// Detector configuration. Key is used as the detector name.
		/// </summary>
		Dictionary<string, IDetectorSetupData> Detectors { get; }

		/// <summary>
		/// Monument configurations. Key is used as the monument name.
		/// </summary>
		Dictionary<string, IMonumentSetupData> Monuments { get; }

		/// <summary>
		/// WatchAgent configurations for surveyor windows. Key is the WatchAgent ID.
		/// </summary>
		Dictionary<int, IWatchAgentSetupData> WatchAgents { get; }

		/// <summary>
		/// Performs verification of internal data members.
		/// </summary>
		/// <returns>Error message if check fails, or empty string if there are no problems.</returns>
		string CheckSetupData();
	}
}
