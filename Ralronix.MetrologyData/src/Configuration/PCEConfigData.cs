using System;
using Ralronix.MetrologyData;
using Ralronix.Core.Configuration;
using Ralronix.Core.Communication;
using System.Collections.Generic;
using Ralronix.MetrologyData.SetupData;

namespace Ralronix.MetrologyData.Configuration
{
    /// <summary>
    /// Class interface for accessing the PCE Setup Configuration
    /// </summary>
    public class PCEConfigData : ConfigurationContainer, IPCESetupData
    {

        /// <summary>
        /// Public and replaceable. Every property below reads and writes whichever instance is
        /// assigned here at the moment.
        /// </summary>
        public IPCESetupData _PCEConfig = new PCEData();

        /// <summary>
        /// Access the PCE Agent ID
        /// </summary>
        public int AgentID
        {
            get { return _PCEConfig.AgentID; }
            set { _PCEConfig.AgentID = value; }
        }
        /// <summary>
        /// Access the PCE PCEType
        /// </summary>
        public PCEType PCEType
        {
            get { return _PCEConfig.PCEType; }
            set { _PCEConfig.PCEType = value; }
        }

        /// <summary>
        /// Access the PCE PCEName
        /// </summary>
        public string PCEName
        {
            get { return _PCEConfig.PCEName; }
            set { _PCEConfig.PCEName = value; }
        }
        /// <summary>
        /// Access the PCE PCEDescription
        /// </summary>
        public string PCEDescription
        {
            get { return _PCEConfig.PCEDescription; }
            set { _PCEConfig.PCEDescription = value; }
        }

        /// <summary>
        /// Access the PCE TCP/IP port number
        /// </summary>
        public int TcpPort
        {
            get { return _PCEConfig.TcpPort; }
            set { _PCEConfig.TcpPort = value; }
        }

        /// <summary>
        /// Access the PCE COM port number
        /// </summary>
        public int ComPort
        {
            get { return _PCEConfig.ComPort; }
            set { _PCEConfig.ComPort = value; }
        }

        /// <summary>
        /// Access the PCE IP address
        /// </summary>
        public string IpAddress
        {
            get { return _PCEConfig.IpAddress; }
            set { _PCEConfig.IpAddress = value; }
        }

        /// <summary>
        /// Access the PCE detectors
        /// </summary>
        public Dictionary<string, PceChannel> Detectors
        {
            get { return _PCEConfig.Detectors; }
            set { _PCEConfig.Detectors = value; }
        }

        /// <summary>
        /// Access the PCE communcate flag
        /// </summary>
        public bool Communicating
        {
            get { return _PCEConfig.Communicating; }
            set { _PCEConfig.Communicating = value; }
        }

        public int GetTotalChannelNumber()
        {
            return _PCEConfig.GetTotalChannelNumber();
        }

#region Parsing

        /// <summary>
        /// Parses bracketed triples such as "[x, det1, 3][y, det2, 5]" into channels keyed by
        /// detector name. The first item of each triple is skipped, and the type parameters are not
        /// used.
        /// </summary>
        public static Dictionary<string, PceChannel> ParseArray<TKey, TValue>(string input)
        {
            Dictionary<string, PceChannel> DetectorDictionary = new Dictionary<string, PceChannel>();

            // Clean up the input
            input = input.Replace("@@", "");
            // "][" becomes ", ", so all the groups merge into one flat list separated by ", ". In
            // the example this gives x, det1, 3, y, det2, 5.
            input = input.Replace("][", ", ");
            input = input.Replace("[", "");
            input = input.Replace("]", "");

            // Create the string array
            string[] s = input.Split( new string[] { ", "}, StringSplitOptions.RemoveEmptyEntries);

            // Runs while a full triple remains. Trailing items that cannot make a whole triple are
            // ignored.
            for (int i = 0; i <= s.GetLength(0) - 3; i++)
            {
                PceChannel chanel = null;

                try
                {
                    // The second item of a triple is the detector name and the third is the
                    // number. The first item is not read.
                    chanel = new PceChannel(s[i + 1], Convert.ToInt32(s[i + 2]));
                }
                catch
                {
                    // If the number does not parse, the loop moves on by one item, not by a whole
                    // triple, so later triples can end up read out of step.
                    continue;
                }

                // Together with the loop's i++, this steps past the whole triple.
                i += 2;
                // A repeated detector name throws here. That throw is outside the try block, so it
                // is not caught.
                DetectorDictionary.Add(chanel.DetectorName, chanel);
            }

            return DetectorDictionary;
        }
        #endregion //Parsing

    }
}
