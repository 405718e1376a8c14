/*
 * Presents a transmitter's setup data as a configuration container: every ITransmitterSetupData
 * property reads and writes straight through the public _TransmitterConfig field, which starts as
 * a new TransmitterData. The class keeps no values of its own, so assigning another object to that
 * field swaps the whole setup at once. Each property access goes to whatever object the field
 * holds at that moment. No checking or conversion happens on the way through.
 */
#region Namespaces

using System.Collections.Generic;
using Ralronix.Core.Math;
using Ralronix.Core.Configuration;
using Ralronix.MetrologyData.SetupData;

#endregion Namespaces

namespace Ralronix.MetrologyData.Configuration
{
    /// <summary>
    /// Configuration wrapper that passes every ITransmitterSetupData member through to a
    /// TransmitterData instance.
    /// </summary>
    public class TransmitterConfigData : ConfigurationContainer, ITransmitterSetupData
    {
        #region Member Variables
        //Configuration Transmitter dataobject
        public ITransmitterSetupData _TransmitterConfig = new TransmitterData();
        #endregion

        #region ITransmitterSetupData Members

        /// <summary>
        /// The list is neither copied nor checked here; the getter hands back whatever list the
        /// backing object returns, and the setter passes the given one on as is.
        /// </summary>
        public List<int> AgentIDs
        {
            get { return _TransmitterConfig.AgentIDs; }
            set { _TransmitterConfig.AgentIDs = value; }
        }

        public string Name
        {
            get { return _TransmitterConfig.Name; }
            set { _TransmitterConfig.Name = value; }
        }

        /// <summary>
        /// This is the TransmitterType of the setup, not a message type id; the value passes
        /// through unchanged.
        /// </summary>
        public TransmitterType Type
        {
            get { return _TransmitterConfig.Type; }
            set { _TransmitterConfig.Type = value; }
        }

        /// <summary>
        /// Position and Rotation pass their Coord3D values through unchanged; this class does no
        /// unit or frame conversion.
        /// </summary>
        public Coord3D Position
        {
            get { return _TransmitterConfig.Position; }
            set { _TransmitterConfig.Position = value; }
        }

        public Coord3D Rotation
        {
            get { return _TransmitterConfig.Rotation; }
            set { _TransmitterConfig.Rotation = value; }
        }

        public double Speed
        {
            get { return _TransmitterConfig.Speed; }
            set { _TransmitterConfig.Speed = value; }
        }

        public double ThetaOffset
        {
            get { return _TransmitterConfig.ThetaOffset; }
            set { _TransmitterConfig.ThetaOffset = value; }
        }

        public double Phi1
        {
            get { return _TransmitterConfig.Phi1; }
            set { _TransmitterConfig.Phi1 = value; }
        }

        public double Phi2
        {
            get { return _TransmitterConfig.Phi2; }
            set { _TransmitterConfig.Phi2 = value; }
        }

        public double Alpha1
        {
            get { return _TransmitterConfig.Alpha1; }
            set { _TransmitterConfig.Alpha1 = value; }
        }

        public double Alpha2
        {
            get { return _TransmitterConfig.Alpha2; }
            set { _TransmitterConfig.Alpha2 = value; }
        }

        /// <summary>
        /// Spin1 and Spin2 are plain strings here; any format they follow is left to the backing
        /// object and its users.
        /// </summary>
        public string Spin1
        {
            get { return _TransmitterConfig.Spin1; }
            set { _TransmitterConfig.Spin1 = value; }
        }

        public string Spin2
        {
            get { return _TransmitterConfig.Spin2; }
            set { _TransmitterConfig.Spin2 = value; }
        }

        public double Cycle
        {
            get { return _TransmitterConfig.Cycle; }
            set { _TransmitterConfig.Cycle = value; }
        }

        public double DeltaDistance
        {
            get { return _TransmitterConfig.DeltaDistance; }
            set { _TransmitterConfig.DeltaDistance = value; }
        }

        public double RotationPhase
        {
            get { return _TransmitterConfig.RotationPhase; }
            set { _TransmitterConfig.RotationPhase = value; }
        }

        public double RotationScale
        {
            get { return _TransmitterConfig.RotationScale; }
            set { _TransmitterConfig.RotationScale = value; }
        }

        public double RotationBias
        {
            get { return _TransmitterConfig.RotationBias; }
            set { _TransmitterConfig.RotationBias = value; }
        }

        /// <summary>
        /// File names are stored exactly as given; this class neither resolves nor opens them.
        /// </summary>
        public string CorrectionFileName
        {
            get { return _TransmitterConfig.CorrectionFileName; }
            set { _TransmitterConfig.CorrectionFileName = value; }
        }

        public string ASDFileName
        {
            get { return _TransmitterConfig.ASDFileName; }
            set { _TransmitterConfig.ASDFileName = value; }
        }

        #endregion
    }
}
