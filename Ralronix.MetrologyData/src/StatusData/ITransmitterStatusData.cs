/*
 * Contract for one transmitter's status: agent IDs, name, pose, error, a calibrated flag and a
 * list of monument statuses, with a byte round trip.
 */
using System;
using System.Collections.Generic;

using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    public interface ITransmitterStatusData
    {
        List<Int32> AgentIDs { get; }
        String Name { get; set; }
        Coord3D Position { get; set; }
        Coord3D Rotation { get; set; }
        Double Error { get; set; }
        Boolean Calibrated { get; set; }

        /// <summary>
        /// Uses the concrete MonumentStatusData type, not the IMonumentStatusData interface.
        /// </summary>
        List<MonumentStatusData> Monuments { get; }

        Byte[] Serialize();
        void Deserialize(Byte[] data, ref int index);
        
    }
}
