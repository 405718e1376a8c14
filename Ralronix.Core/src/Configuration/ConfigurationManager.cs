using System;
using System.Configuration;

namespace Ralronix.Core.Configuration
{
    /// <summary>
    /// Base for managers that read their settings from sections of a .config file: Open loads the
    /// file and lets the derived class take its sections.
    /// </summary>
    public abstract class ConfigurationManager
    {
        /// <summary>
        /// The configuration file last opened; null until Open runs.
        /// </summary>
        protected System.Configuration.Configuration config;

        protected ConfigurationManager()
        {
        }

        /// <summary>
        /// Opens the given .config file and hands it to OnOpenConfiguration.
        /// </summary>
        /// <param name="fileName">Path of the configuration file.</param>
        public void Open(string fileName)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = fileName;
            config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            OnOpenConfiguration();
        }

        /// <summary>
        /// Called once the configuration file has been read.
        /// </summary>
        protected abstract void OnOpenConfiguration();

        /// <summary>
        /// Lets a derived class put its settings back into the sections; nothing writes the file yet.
        /// </summary>
        protected abstract void OnSaveConfiguration();

        /// <summary>
        /// Returns the named section of the opened file, or null when it has none.
        /// </summary>
        protected T GetSection<T>(string sectionName) where T : ConfigurationSection
        {
            return (T)config.GetSection(sectionName);
        }
    }
}
