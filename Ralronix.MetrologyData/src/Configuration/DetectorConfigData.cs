/*
 * Exposes a detector's name, description and PCEName as a configuration container by forwarding
 * each property get and set to the object held in _DetectorConfig. That object starts as a new
 * DetectorData, so the container itself stores none of these values.
 */
using Ralronix.Core.Configuration;
using Ralronix.MetrologyData.SetupData;

namespace Ralronix.MetrologyData.Configuration
{
    public class DetectorConfigData : ConfigurationContainer, IDetectorSetupData
    {
        public DetectorConfigData()
        {
        }
        /// <summary>
        /// This field is public and can be reassigned, and every property reads and writes through
        /// whatever object it holds at the time. If it is set to null, each accessor throws a
        /// NullReferenceException.
        /// </summary>
        public IDetectorSetupData _DetectorConfig = new DetectorData();
        #region IDetectorSetupData Members

        public string Name
        {
            get
            {
                return this._DetectorConfig.Name;
            }
            set
            {
                this._DetectorConfig.Name = value;
            }
        }

        public string Description
        {
            get
            {
                return this._DetectorConfig.Description;
            }
            set
            {
                this._DetectorConfig.Description = value;
            }
        }

        public string PCEName
        {
            get
            {
                return this._DetectorConfig.PCEName;
            }
            set
            {
                this._DetectorConfig.PCEName = value;
            }
        }

        #endregion
    }
}
