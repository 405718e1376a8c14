/*
 * Contract for one transmitter's setup: the agents it belongs to, its type and pose, numeric scan
 * parameters, and the names of the files it loads.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.SetupData
{
    public interface ITransmitterSetupData
    {
        /// <summary>
        /// A list, so one transmitter can be linked to more than one agent ID.
        /// </summary>
        List<int> AgentIDs { get; set; }
        string Name { get; set; }
        TransmitterType Type { get; set; }
        /// <summary>
        /// Position and Rotation both use Coord3D, unlike the Position3D type on monument setup.
        /// </summary>
        Coord3D Position { get; set; }
        Coord3D Rotation { get; set; }
        double Speed { get; set; }
        double ThetaOffset { get; set; }
        double Phi1 { get; set; }
        double Phi2 { get; set; }
        double Alpha1 { get; set; }
        double Alpha2 { get; set; }
        string Spin1 { get; set; }
        string Spin2 { get; set; }
        double Cycle { get; set; }
        double DeltaDistance { get; set; }
        double RotationPhase { get; set; }
        double RotationScale { get; set; }
        double RotationBias { get; set; }
        /// <summary>
        /// Both file settings are plain strings, and this contract does not check paths or whether
        /// the files exist.
        /// </summary>
        string CorrectionFileName { get; set; }
        string ASDFileName { get; set; }
        
    }
}
