#region Namespaces

using Ralronix.Core.Configuration;
using System.Collections.ObjectModel;

#endregion Namespaces

namespace Ralronix.MetrologyData.Configuration
{
    public class SurveyorConfigurationManager : ConfigurationManager
    {
        #region member variables
        /// <summary>
        /// Member variables holding the configuration settings. 
        /// </summary>
        private static SurveyorConfigurationManager m_instance;
        private Collection<DetectorConfigData> detectors;
        private Collection<FrameConfigData> frames;
        private Collection<MonumentConfigData> monuments;
        private Collection<PCEConfigData> pces;
        private Collection<TransmitterConfigData> transmitters;
        private Collection<WatcherConfigData> watcherAgents;
        private Collection<UserConfigConfigData> userConfig;
        #endregion member variables

        #region static SurveyorConfigurationManager Singleton interface


        /// <summary>
        /// Returns a default instance for the SurveyorConfigurationManager
        /// </summary>
        public static SurveyorConfigurationManager Instance
        {
            // Created lazily with no locking, so two threads calling this at the same time can
            // each build their own instance.
            get
            {
                if (m_instance == null)
                    m_instance = new SurveyorConfigurationManager();
                return m_instance;
            }
        }

        /// <summary>
        /// Returns an instance for a new SurveyorConfigurationManager
        /// </summary>
        public static SurveyorConfigurationManager NewInstance
        {
            get
            {
                // Replaces the shared instance on every read, so later calls to Instance return
                // this new manager.
                m_instance = new SurveyorConfigurationManager();
                return m_instance;
            }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected SurveyorConfigurationManager()
        {
            detectors = new Collection<DetectorConfigData>();
            frames = new Collection<FrameConfigData>();
            monuments = new Collection<MonumentConfigData>();
            pces = new Collection<PCEConfigData>();
            transmitters = new Collection<TransmitterConfigData>();
            watcherAgents = new Collection<WatcherConfigData>();
            userConfig = new Collection<UserConfigConfigData>();
        }
        #endregion

        #region public properties
        /// <summary>
        /// Public property returning a collection of detector groups.
        /// </summary>
        public Collection<DetectorConfigData> Detectors
        {
            get { return detectors; }
        }
        /// <summary>
        /// Public property returning a collection of frame groups.
        /// </summary>
        public Collection<FrameConfigData> Frames
        {
            get { return frames; }
        }
        /// <summary>
        /// Public property returning a collection of monument groups.
        /// </summary>
        public Collection<MonumentConfigData> Monuments
        {
            get { return monuments; }
        }
        /// <summary>
        /// Public property returning a collection of PCE groups.
        /// </summary>
        public Collection<PCEConfigData> Pces
        {
            get { return pces; }
        }
        /// <summary>
        /// Public property returning a collection of  transmitter groups. 
        /// </summary>
        public Collection<TransmitterConfigData> Transmitters
        {
            get { return transmitters; }
        }
        /// <summary>
        /// Public property returning a collection of watcher group configurations. 
        /// </summary>
        public Collection<WatcherConfigData> WatcherAgents
        {
            get { return watcherAgents; }
        }
        /// <summary>
        /// Public property returning a collection of User Config.
        /// </summary>
        public Collection<UserConfigConfigData> UserConfig
        {
            get { return userConfig; }
        }
        #endregion public properties

        #region member functions

        /// <summary>
        /// Event handler called when the configuration file has been read in by
        /// the Configuration Manager.
        /// </summary>
        protected override void OnOpenConfiguration()
        {
            // Rebinds every collection to the section's items, so collections handed out before a
            // reload no longer reflect the file.
            SurveyorConfigurationSection section = GetSection<SurveyorConfigurationSection>("Surveyor");
            // Detectors
            this.detectors = section.Detectors.Items;
            // Clearing an item collection already found empty appears to change nothing in the
            // shown code.
            if (section.Detectors.Count == 0)
            {
                detectors.Clear();
            }
            //Frames
            this.frames = section.Frames.Items;
            if (section.Frames.Count == 0)
            {
                frames.Clear();
            }
            //Monuments
            this.monuments = section.Monuments.Items;
            if (section.Monuments.Count == 0)
            {
                monuments.Clear();
            }
            //PCEs
            this.pces = section.Pces.Items;
            if (section.Pces.Count == 0)
            {
                pces.Clear();
            }
            //Transmitters
            this.transmitters = section.Transmitters.Items;
            if (section.Transmitters.Count == 0)
            {
                transmitters.Clear();
            }
            //Calibrated Watchers
            this.watcherAgents = section.WatcherAgents.Items;
            if (section.WatcherAgents.Count == 0)
            {
                watcherAgents.Clear();
            }
            //User Config
            this.userConfig = section.UserConfig.Items;
        }

        /// <summary>
        /// Event handler called to save the data in the configuration manager.
        /// </summary>
        protected override void OnSaveConfiguration()
        {
        }

        /// <summary>
        /// Method resets the configuration manager instance so that when the first call to instance
        /// is made a new configuration manager will be created.
        /// </summary>
        public void Reset()
        {
            // Clears the static instance and the loaded config, so the next call to Instance
            // builds a fresh manager that has not read any file.
            m_instance = null;
            this.config = null;
        }

        protected static void SetInstance(SurveyorConfigurationManager instance)
        {
            m_instance = instance;
        }
        #endregion member functions
    }
}
