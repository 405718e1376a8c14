/*
 * Gathers a whole network's health into one message with type id 13. It holds three counters, a
 * list of active agent ids, and lists of frame, transmitter, PCE, detector and monument health.
 * Serialize writes the counters and then each list as a count followed by its items, in a fixed
 * order. Deserialize reads the same sequence and rebuilds each item as its message class, so the
 * two methods must change together when a field is added or reordered. The getters expose the
 * lists as read-only views.
 */
using System;
using Ralronix.Core.Math;
using Ralronix.Core.Communication;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Ralronix.IST.iGPS.PublicInterface
{
    public class GpsNetworkHealthMessage : ISerializableMessage, IGpsNetworkHealth
    {
        #region Constructors

        public GpsNetworkHealthMessage()
        {
            // The parameterless form starts with zero counters and empty lists, so Deserialize has
            // somewhere to add decoded items.
            stableMonuments = 0;
            totalMonuments = 0;
            calibratedTransmitters = 0;

            activeAgentIds = new List<int>();
            frames = new List<IFrameHealth>();
            transmitters = new List<ITransmitterHealth>();
            pces = new List<IPceHealth>();
            detectors = new List<IDetectorHealth>();
            monuments = new List<IMonumentHealth>();
        }

        /// <summary>
        /// Each sequence is copied into a new list, so the message keeps its own snapshot; a null
        /// sequence makes the List constructor throw ArgumentNullException.
        /// </summary>
        public GpsNetworkHealthMessage(
            int stableMonuments, int totalMonuments, int calibratedTransmitters, 
            IEnumerable<int> availableAgents,
            IEnumerable<IFrameHealth> frames, IEnumerable<ITransmitterHealth> transmitters, IEnumerable<IPceHealth> pces,
            IEnumerable<IDetectorHealth> detectors, IEnumerable<IMonumentHealth> monuments)
        {
            this.stableMonuments = stableMonuments;
            this.totalMonuments = totalMonuments;
            this.calibratedTransmitters = calibratedTransmitters;
            this.activeAgentIds = new List<int>(availableAgents);
            this.frames = new List<IFrameHealth>(frames);
            this.transmitters = new List<ITransmitterHealth>(transmitters);
            this.pces = new List<IPceHealth>(pces);
            this.detectors = new List<IDetectorHealth>(detectors);
            this.monuments = new List<IMonumentHealth>(monuments);

        }
        #endregion

        #region Members

        public const ushort TypeId = 13;

        /// <summary>
        /// The counters are kept as plain ints and sent as they are; nothing here checks them
        /// against the list sizes.
        /// </summary>
        private int stableMonuments;
        private int totalMonuments;
        private int calibratedTransmitters;

        /// <summary>
        /// These lists are typed by interface so callers can pass any implementation to the
        /// constructor; Deserialize fills them with the concrete message classes.
        /// </summary>
        private List<int> activeAgentIds;
        private List<IFrameHealth> frames;
        private List<ITransmitterHealth> transmitters;
        private List<IPceHealth> pces;
        private List<IDetectorHealth> detectors;
        private List<IMonumentHealth> monuments;

        public ushort Type
        {
            get { return GpsNetworkHealthMessage.TypeId; }
        }

        public int StableMonuments
        {
            get { return stableMonuments; }
        }

        public int TotalMonuments
        {
            get { return totalMonuments; }
        }

        public int CalibratedTransmitters
        {
            get { return calibratedTransmitters; }
        }

        /// <summary>
        /// AsReadOnly wraps the live list, so the view also shows any items Deserialize adds after
        /// it was taken.
        /// </summary>
        public ReadOnlyCollection<int> ActiveAgentIds 
        { 
            get { return activeAgentIds.AsReadOnly(); } 
        }

        public ReadOnlyCollection<IFrameHealth> Frames
        {
            get { return this.frames.AsReadOnly(); }
        }

        public ReadOnlyCollection<ITransmitterHealth> Transmitters
        {
            get { return this.transmitters.AsReadOnly(); }
        }

        public ReadOnlyCollection<IPceHealth> Pces
        {
            get { return this.pces.AsReadOnly(); }
        }

        public ReadOnlyCollection<IDetectorHealth> Detectors
        {
            get { return this.detectors.AsReadOnly(); }
        }

        public ReadOnlyCollection<IMonumentHealth> Monuments
        {
            get { return this.monuments.AsReadOnly(); }
        }

        #endregion

        #region Public Methods

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            // The three counters come first, in this order, ahead of every list.
            data.AddRange(ObjectSerializer.Serialize(this.stableMonuments));
            data.AddRange(ObjectSerializer.Serialize(this.totalMonuments));
            data.AddRange(ObjectSerializer.Serialize(this.calibratedTransmitters));
            // Agent ids go out as a count and then one int per id; for ids 5 and 9 the values
            // written are 2, 5, 9.
            data.AddRange(ObjectSerializer.Serialize(this.activeAgentIds.Count));
            foreach (int id in this.activeAgentIds)
            {
                data.AddRange(ObjectSerializer.Serialize(id));
            }

            // Frames open the five counted lists, which run frames, transmitters, PCEs, detectors,
            // monuments; Deserialize reads them in the same order.
            data.AddRange(ObjectSerializer.Serialize(this.frames.Count));
            
            // Each frame is cast to FrameHealthMessage; other IFrameHealth implementations throw
            // InvalidCastException here. The same holds for each list below and its message class,
            // but for the transmitters, which are written in their TransmitterHealthMessage form.
            foreach (FrameHealthMessage frame in this.frames)
            {
                data.AddRange(frame.Serialize());
            }
            
            data.AddRange(ObjectSerializer.Serialize(this.transmitters.Count));
            foreach (ITransmitterHealth transmitter in this.transmitters)
            {
                data.AddRange(TransmitterHealthMessage.FromHealth(transmitter).Serialize());
            }

            data.AddRange(ObjectSerializer.Serialize(this.pces.Count));
            foreach (PceHealthMessage pce in this.pces)
            {
                data.AddRange(pce.Serialize());
            }
            
            data.AddRange(ObjectSerializer.Serialize(this.detectors.Count));
            foreach (DetectorHealthMessage detector in this.detectors)
            {
                data.AddRange(detector.Serialize());
            }

            data.AddRange(ObjectSerializer.Serialize(this.monuments.Count));
            foreach (MonumentHealthMessage monument in this.monuments)
            {
                data.AddRange(monument.Serialize());
            }

            // The result holds the counters and all six counted sequences back to back, with no
            // type id or overall length in front.
            return data.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // Reads the counters back in the order Serialize wrote them, each read moving index
            // past its value.
            this.stableMonuments = ObjectSerializer.DeserializeInt32(data, ref index);
            this.totalMonuments = ObjectSerializer.DeserializeInt32(data, ref index);
            this.calibratedTransmitters = ObjectSerializer.DeserializeInt32(data, ref index);

            // A zero or negative count skips the loop and reads no ids.
            int activeAgents = ObjectSerializer.DeserializeInt32(data, ref index);
            for (int i = 0; i < activeAgents; i++)
            {
                this.activeAgentIds.Add(ObjectSerializer.DeserializeInt32(data, ref index));
            }

            // The frame count is read only after all agent ids, which matches the write order.
            int frameCount = ObjectSerializer.DeserializeInt32(data, ref index);

            for (int i = 0; i < frameCount; i++)
            {
                // Each item gets a fresh FrameHealthMessage, which decodes its own name and
                // detectors from the shared index.
                FrameHealthMessage frame = new FrameHealthMessage();
                frame.Deserialize(data, ref index);
                this.frames.Add(frame);
            }

            int transmitterCount = ObjectSerializer.DeserializeInt32(data, ref index);

            for (int i = 0; i < transmitterCount; i++)
            {
                // Transmitters come back as TransmitterHealthMessage objects, the form Serialize
                // produced through FromHealth.
                TransmitterHealthMessage transmitter = new TransmitterHealthMessage();
                transmitter.Deserialize(data, ref index);
                this.transmitters.Add(transmitter);
            }
            
            int pceCount = ObjectSerializer.DeserializeInt32(data, ref index);

            for (int i = 0; i < pceCount; i++)
            {
                // PCE, detector and monument items follow the same pattern: make a new message,
                // decode it at index, add it.
                PceHealthMessage pce = new PceHealthMessage();
                pce.Deserialize(data, ref index);
                this.pces.Add(pce);
            }
            
            int detectorCount = ObjectSerializer.DeserializeInt32(data, ref index);

            for (int i = 0; i < detectorCount; i++)
            {
                DetectorHealthMessage detector = new DetectorHealthMessage();
                detector.Deserialize(data, ref index);
                this.detectors.Add(detector);
            }
            
            // Monuments come last, so after this loop index points just past everything Serialize
            // wrote.
            int monumentCount = ObjectSerializer.DeserializeInt32(data, ref index);

            for (int i = 0; i < monumentCount; i++)
            {
                MonumentHealthMessage monument = new MonumentHealthMessage();
                monument.Deserialize(data, ref index);
                this.monuments.Add(monument);
            }

        }

        #endregion
    }

}
