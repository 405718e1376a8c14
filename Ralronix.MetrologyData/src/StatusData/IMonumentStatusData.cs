/*
 * Contract for one monument's status: its position, transmitter pairs, PCE name, status and error,
 * with a byte round trip.
 */
using System;
using System.Collections.Generic;

using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    public interface IMonumentStatusData
    {
        String Name { get; set; }
        Position3D Position { get; }
        List<TransmitterPair> TransmitterPairs { get; }
        String PCEName { get; }
        MonumentStatus Status { get; }

        /// <summary>
        /// Only Name and Error can be set through this contract.
        /// </summary>
        Double Error { get; set; }

        Byte[] Serialize();
        void Deserialize(Byte[] data, ref int index);
    }
}
