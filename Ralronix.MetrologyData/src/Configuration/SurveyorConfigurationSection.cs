/*
 * Declares a configuration section that carries seven element collections: detectors, frames,
 * monuments, PCEs, transmitters, watcher agents and user config. Each property reads and writes
 * the base class's property bag under the same key that its ConfigurationProperty attribute names,
 * casting the stored value on read. The constructor sets how the section is saved, overridden,
 * restarted and permitted before any collection is used.
 */
using System;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using Ralronix.Core.Configuration;

namespace Ralronix.MetrologyData.Configuration
{
	/// <summary>
	/// This class has the properties to manage and serialize business object data
	/// in the application configuration file
	/// </summary>
	public sealed class SurveyorConfigurationSection : ConfigurationSection
	{
		/// <summary>
		/// ForceSave makes the section be written on save even when unmodified, and with
		/// RestartOnExternalChanges false, edits made to the file outside the program do not
		/// restart the application domain.
		/// </summary>
		public SurveyorConfigurationSection()
		{
			SectionInformation.ForceSave= true;
			// The call goes through a separate non-inlined method so that a missing OverrideMode
			// type fails at this call, where it is caught, rather than when the constructor itself
			// is compiled.
			try { SetOverrideModeDefault(); } catch (TypeLoadException) { }
			SectionInformation.RestartOnExternalChanges = false;
			SectionInformation.RequirePermission = false;
		}

		// Mono's System.Configuration has no OverrideMode, so there this method cannot load and the
		// default override mode stays.
		[MethodImpl(MethodImplOptions.NoInlining)]
		void SetOverrideModeDefault()
		{
			SectionInformation.OverrideModeDefault = OverrideMode.Inherit;
		}

		/// <summary>
		/// The indexer key matches the attribute name, so both refer to the same stored collection.
		/// </summary>
		[ConfigurationProperty("Detectors")]
		public ConfigurationElementCollection<DetectorConfigData> Detectors
		{
			get
			{
				return (ConfigurationElementCollection<DetectorConfigData>)this["Detectors"];
			}

			set
			{
				this["Detectors"]= value;
			}
		}

		[ConfigurationProperty("Frames")]
		public ConfigurationElementCollection<FrameConfigData> Frames
		{
			get
			{
				return (ConfigurationElementCollection<FrameConfigData>)this["Frames"];
			}
			set
			{
				this["Frames"]= value;
			}
		}

		[ConfigurationProperty("Monuments")]
		public ConfigurationElementCollection<MonumentConfigData> Monuments
		{
			get
			{
				return (ConfigurationElementCollection<MonumentConfigData>)this["Monuments"];
			}
			set
			{
				this["Monuments"]= value;
			}
		}

		[ConfigurationProperty("Pces")]
		public ConfigurationElementCollection<PCEConfigData> Pces
		{
			get
			{
				return (ConfigurationElementCollection<PCEConfigData>)this["Pces"];
			}
			set
			{
				this["Pces"]= value;
			}
		}

		[ConfigurationProperty("Transmitters")]
		public ConfigurationElementCollection<TransmitterConfigData> Transmitters
		{
			get
			{
				return (ConfigurationElementCollection<TransmitterConfigData>)this["Transmitters"];
			}
			set
			{
				this["Transmitters"]= value;
			}
		}

		[ConfigurationProperty("WatcherAgents")]
		public ConfigurationElementCollection<WatcherConfigData> WatcherAgents
		{
			get
			{
				return (ConfigurationElementCollection<WatcherConfigData>)this["WatcherAgents"];
			}
			set
			{
				this["WatcherAgents"] = value;
			}
		}

		[ConfigurationProperty("UserConfig")]
		public ConfigurationElementCollection<UserConfigConfigData> UserConfig
		{
			get
			{
				return (ConfigurationElementCollection<UserConfigConfigData>)this["UserConfig"];
			}
			set
			{
				this["UserConfig"]= value;
			}
		}

	}

}
