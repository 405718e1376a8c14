#region Namespaces

using System;
using Ralronix.Core.Math;
using Ralronix.Core.Configuration;
using Ralronix.MetrologyData.SetupData;

#endregion Namespaces


namespace Ralronix.MetrologyData.Configuration
{
    /// <summary>
    /// Also declares IDetectorSetupData, so a monument entry can be handled where detector setup
    /// data is expected.
    /// </summary>
    public class MonumentConfigData: ConfigurationContainer, IMonumentSetupData, IDetectorSetupData
    {
        #region Member Variables
        //Configuration Monument dataobject
        public IMonumentSetupData _MonumentConfig = new MonumentData();
        #endregion

        #region IMonumentData Members

        /// <summary>
        /// Gets & sets whether the monument is enabled or not.
        /// </summary>
        public bool Enabled
        {
            // Every property forwards to _MonumentConfig, so swapping that public field swaps all
            // values at once.
            get { return _MonumentConfig.Enabled; }
            set { _MonumentConfig.Enabled = value; }
        }

        /// <summary>
        /// Gets & sets the monument's name.
        /// </summary>
        public string Name
        {
            get { return _MonumentConfig.Name; }
            set { _MonumentConfig.Name = value; }
        }

        /// <summary>
        /// Gets & sets the monument's description.
        /// </summary>
        public string Description
        {
            get { return _MonumentConfig.Description; }
            set { _MonumentConfig.Description = value; }
        }

        /// <summary>
        /// Gets & sets the monument's PCE's name.
        /// </summary>
        public string PCEName
        {
            get { return _MonumentConfig.PCEName; }
            set { _MonumentConfig.PCEName = value; }
        }

        /// <summary>
        /// Gets & sets the position of the monument in Surveyor space.
        /// </summary>
        public Position3D Position
        {
            get { return _MonumentConfig.Position; }
            set { _MonumentConfig.Position = value; }
        }

        /// <summary>
        /// Gets & sets the measured temperature.
        /// </summary>
        public double MeasuredTemp
        {
            get { return _MonumentConfig.MeasuredTemp; }
            set { _MonumentConfig.MeasuredTemp = value; }
        }
        /// <summary>
        /// Gets & sets the CET.
        /// </summary>
        public double CET
        {
            get { return _MonumentConfig.CET; }
            set { _MonumentConfig.CET = value; }
        }
        /// <summary>
        /// Gets & sets current Temperature.
        /// </summary>
        public Double CurrentTemp
        {
            get { return _MonumentConfig.CurrentTemp; }
            set { _MonumentConfig.CurrentTemp = value; }
        }

        /// <summary>
        /// Gets & sets whether temperature compensation for this monument is to be used.
        /// </summary>
        public bool UseTempCompensation 
        {
            get { return _MonumentConfig.UseTempCompensation; }
            set { _MonumentConfig.UseTempCompensation = value; }
        }
        #endregion
    }
}
