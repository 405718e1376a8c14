/*
 * Holds the setup parameters of one transmitter as plain get/set properties: agent IDs, name,
 * type, speed, angle offsets, spin strings, cycle, position, rotation, rotation phase, scale and
 * bias, and two file names. Instances start from defaults, are copied by the copy constructor or
 * Clone, and are overwritten from any ITransmitterSetupData through UpdateData. Serialize and
 * Deserialize go through ObjectSerializer and walk the fields in one fixed order. Deserialize
 * advances a shared index, so a subclass such as TransmitterStatusData can put its own bytes ahead
 * of these in the same buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralronix.MetrologyData.SetupData;
using Ralronix.Core.Math;
using Ralronix.Core.Communication;

namespace Ralronix.MetrologyData
{
    [Serializable()]
    public class TransmitterData : ITransmitterSetupData
    {
        #region private variables
        private List<int> _agentIDs;
        private String _name;
        private TransmitterType _type;
        private double _speed;
        private double _thetaOffset;
        private double _phi1;
        private double _phi2;
        private double _alpha1;
        private double _alpha2;
        private String _spin1;
        private String _spin2;
        private double _cycle;
        private Coord3D _position;
        private Coord3D _rotation;
        private double _deltaDistance;
        private double _rotationPhase;
        private double _rotationScale;
        private double _rotationBias;
        private String _correctionFile;
        private String _asdFile;
        #endregion

        #region public methods

        /// <summary>
        /// Both shorter constructors chain to the six-argument one with a zero offset and zero
        /// angles. The parameterless one also uses the name "Default".
        /// </summary>
        public TransmitterData()
            : this("Default", 0, 0, 0, 0, 0)
        {
            
        }

        public TransmitterData(String name)
            : this(name, 0, 0, 0, 0, 0)
        {

        }

        /// <summary>
        /// The argument order is offset, alpha1, alpha2, phi1, phi2, while Serialize writes phi1
        /// and phi2 before the alphas. Every other field gets a default: type BlackSun, empty
        /// strings, zero numbers, an empty agent list and new Coord3D values. This gives Serialize
        /// and Deserialize a list and coordinates to work on.
        /// </summary>
        public TransmitterData(String name, double offset, double alp1, double alp2, double phi1, double phi2)
        {
            this._name = name;
            _agentIDs = new List<int>();
            _speed = 0;
            _thetaOffset = offset;
            _alpha1 = alp1;
            _alpha2 = alp2;
            _phi1 = phi1;
            _phi2 = phi2;
            _spin1 = String.Empty;
            _spin2 = String.Empty;
            _cycle = 0;
            _position = new Coord3D();
            _rotation = new Coord3D();
            _type = TransmitterType.BlackSun;
            _deltaDistance = 0;
            _rotationPhase = 0;
            _rotationScale = 0;
            _rotationBias = 0;
            _correctionFile = String.Empty;
            _asdFile = String.Empty;
        }

        /// <summary>
        /// Copies every field from another TransmitterData. Only the agent ID list is rebuilt as a
        /// new list, so later ID changes on either object do not reach the other. The rotation
        /// bias, phase and scale are read from the source's fields directly, which gives the same
        /// values as the trivial properties.
        /// </summary>
        public TransmitterData(TransmitterData data)
        {
            this._name = data.Name;
            _type = data.Type;
            _agentIDs = new List<int>(data.AgentIDs);
            _speed = data.Speed;
            _thetaOffset = data.ThetaOffset;
            _alpha1 = data.Alpha1;
            _alpha2 = data.Alpha2;
            _phi1 = data.Phi1;
            _phi2 = data.Phi2;
            _spin1 = data.Spin1;
            _spin2 = data.Spin2;
            _cycle = data.Cycle;
            // Position and rotation are assigned as they are rather than constructed anew, unlike
            // the agent ID list.
            _position = data.Position;
            _rotation = data.Rotation;
            this._deltaDistance = data.DeltaDistance;
            this._rotationBias = data._rotationBias;
            this._rotationPhase = data._rotationPhase;
            this._rotationScale = data._rotationScale;
            this._correctionFile = data.CorrectionFileName;
            this._asdFile = data.ASDFileName;
        }

        #endregion

        #region public properties (ITransmitterSetupData implementation)
        /// <summary>
        /// propery for the agent IDs.
        /// </summary>
        public List<int> AgentIDs
        {
            // The setter keeps the caller's list itself, so later changes made through either
            // reference show in both. A null list here makes Serialize and Deserialize throw.
            get { return _agentIDs; }
            set { _agentIDs = value; }
        }

        /// <summary>
        /// string propery for the name of the transmitter.
        /// </summary>
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// propery for the type of the transmitter.
        /// </summary>
        public TransmitterType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Position propery for the Position of the transmitter.
        /// </summary>
        public Coord3D Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Rotation propery for the rotation of the transmitter.
        /// </summary>
        public Coord3D Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }


        /// <summary>
        /// property for the speed of the transmitter rotation.
        /// </summary>
        public double Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        /// <summary>
        /// property for the Theta Offset of the transmitter rotation.
        /// </summary>
        public double ThetaOffset
        {
            get { return _thetaOffset; }
            set { _thetaOffset = value; }
        }
        /// <summary>
        /// property for the Phi1 of the transmitter rotation alignment.
        /// </summary>
        public double Phi1
        {
            get { return _phi1; }
            set { _phi1 = value; }
        }
        /// <summary>
        /// property for the Phi2 of the transmitter rotation alignment.
        /// </summary>
        public double Phi2
        {
            get { return _phi2; }
            set { _phi2 = value; }
        }
        /// <summary>
        /// property for the Alpha1 of the transmitter rotation alignment.
        /// </summary>
        public double Alpha1
        {
            get { return _alpha1; }
            set { _alpha1 = value; }
        }
        /// <summary>
        /// property for the Alpha2 of the transmitter rotation alignment.
        /// </summary>
        public double Alpha2
        {
            get { return _alpha2; }
            set { _alpha2 = value; }
        }
        /// <summary>
        /// property for the shaft direction of the first rotor.
        /// </summary>
        public String Spin1
        {
            get { return _spin1; }
            set { _spin1 = value; }
        }
        /// <summary>
        /// property for the shaft direction of the second rotor.
        /// </summary>
        public String Spin2
        {
            get { return _spin2; }
            set { _spin2 = value; }
        }
        /// <summary>
        /// property for the rotation cycle of the transmitter.
        /// </summary>
        public double Cycle
        {
            get { return _cycle; }
            set { _cycle = value; }
        }

        public double DeltaDistance
        {
            get { return _deltaDistance; }
            set { _deltaDistance = value; }
        }

        public double RotationPhase
        {
            get { return _rotationPhase; }
            set { _rotationPhase = value; }
        }

        public double RotationScale
        {
            get { return _rotationScale; }
            set { _rotationScale = value; }
        }

        public double RotationBias
        {
            get { return _rotationBias; }
            set { _rotationBias = value; }
        }

        public String CorrectionFileName
        {
            get { return _correctionFile; }
            set { _correctionFile = value; }
        }

        public String ASDFileName
        {
            get { return _asdFile; }
            set { _asdFile = value; }
        }


        #endregion

        /// <summary>
        /// Every field is overwritten, the agent ID list with a copy of the source's.
        /// </summary>
        public void UpdateData(ITransmitterSetupData setupData)
        {
            // Values are read through the interface, so any ITransmitterSetupData implementation
            // can be the source. A null AgentIDs makes the List constructor throw here, before any
            // field has changed.
            _agentIDs = new List<int>(setupData.AgentIDs);
            _name = setupData.Name;
            _type = setupData.Type;
            _speed = setupData.Speed;
            _thetaOffset = setupData.ThetaOffset;
            _phi1 = setupData.Phi1;
            _phi2 = setupData.Phi2;
            _alpha1 = setupData.Alpha1;
            _alpha2 = setupData.Alpha2;
            _spin1 = setupData.Spin1;
            _spin2 = setupData.Spin2;
            _cycle = setupData.Cycle;
            // As in the copy constructor, the coordinates are assigned directly rather than
            // rebuilt.
            _position = setupData.Position;
            _rotation = setupData.Rotation;
            this._deltaDistance = setupData.DeltaDistance;
            this._rotationPhase = setupData.RotationPhase;
            this._rotationScale = setupData.RotationScale;
            this._rotationBias = setupData.RotationBias;
            this._correctionFile = setupData.CorrectionFileName;
            this._asdFile = setupData.ASDFileName;
        }

        /// <summary>
        /// Gives the same result as the copy constructor. TransmitterStatusData hides this method
        /// with its own Clone, so which version runs depends on the type of the reference used for
        /// the call.
        /// </summary>
        public TransmitterData Clone()
        {
            TransmitterData newTransmitter = new TransmitterData(this);

            return newTransmitter;
        }

        /// <summary>
        /// The layout is agent count, each ID, name, type as an int, speed, theta offset, phi1,
        /// phi2, alpha1, alpha2, spin1, spin2, cycle, position, rotation, delta distance, rotation
        /// phase, scale and bias, correction file, and ASD file. Deserialize reads exactly this
        /// order, so a new field must go at the same point in both methods. For example, two agent
        /// IDs are written as the int 2 followed by two ints, before the name.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> result = new List<byte>();

            // The count goes first so that Deserialize knows how many IDs to read. An empty list
            // writes only a count of 0.
            result.AddRange(ObjectSerializer.Serialize(this._agentIDs.Count));
            foreach (int agentID in this._agentIDs)
            {
                result.AddRange(ObjectSerializer.Serialize(agentID));
            }
            result.AddRange(ObjectSerializer.Serialize(this._name));
            // The enum is stored as its int value. Deserialize casts it back, and an int that
            // matches no named TransmitterType still becomes that enum value without an error.
            result.AddRange(ObjectSerializer.Serialize((int)this._type));
            result.AddRange(ObjectSerializer.Serialize(this._speed));
            result.AddRange(ObjectSerializer.Serialize(this._thetaOffset));
            result.AddRange(ObjectSerializer.Serialize(this._phi1));
            result.AddRange(ObjectSerializer.Serialize(this._phi2));
            result.AddRange(ObjectSerializer.Serialize(this._alpha1));
            result.AddRange(ObjectSerializer.Serialize(this._alpha2));
            result.AddRange(ObjectSerializer.Serialize(this._spin1));
            result.AddRange(ObjectSerializer.Serialize(this._spin2));
            result.AddRange(ObjectSerializer.Serialize(this._cycle));
            // The coordinates write their own bytes. Deserialize reads them back in place at the
            // same point in the stream.
            result.AddRange(this._position.Serialize());
            result.AddRange(this._rotation.Serialize());
            result.AddRange(ObjectSerializer.Serialize(this._deltaDistance));
            result.AddRange(ObjectSerializer.Serialize(this._rotationPhase));
            result.AddRange(ObjectSerializer.Serialize(this._rotationScale));
            result.AddRange(ObjectSerializer.Serialize(this._rotationBias));
            result.AddRange(ObjectSerializer.Serialize(this._correctionFile));
            result.AddRange(ObjectSerializer.Serialize(this._asdFile));

            return result.ToArray();
        }

        public void Deserialize(byte[] data, ref int index)
        {
            // The index belongs to the caller and moves past each value read, so the caller can go
            // on reading the next object from the same buffer.
            int agentCount = ObjectSerializer.DeserializeInt32(data, ref index);
            // The list is cleared first, so the earlier IDs are replaced rather than added to. A
            // count of zero or less leaves the list empty because the loop does not run.
            this._agentIDs.Clear();
            for(int idx = 0; idx < agentCount; idx++)
            {
                int agentID = ObjectSerializer.DeserializeInt32(data, ref index);
                this._agentIDs.Add(agentID);
            }
            this._name = ObjectSerializer.DeserializeString(data, ref index);
            this._type = (TransmitterType)ObjectSerializer.DeserializeInt32(data, ref index);
            this._speed = ObjectSerializer.DeserializeDouble(data, ref index);
            this._thetaOffset = ObjectSerializer.DeserializeDouble(data, ref index);
            this._phi1 = ObjectSerializer.DeserializeDouble(data, ref index);
            this._phi2 = ObjectSerializer.DeserializeDouble(data, ref index);
            this._alpha1 = ObjectSerializer.DeserializeDouble(data, ref index);
            this._alpha2 = ObjectSerializer.DeserializeDouble(data, ref index);
            this._spin1 = ObjectSerializer.DeserializeString(data, ref index);
            this._spin2 = ObjectSerializer.DeserializeString(data, ref index);
            this._cycle = ObjectSerializer.DeserializeDouble(data, ref index);
            // Position and rotation read themselves in place from the same buffer and index, so
            // these fields must not be null. The chained constructor sets both, but the setters,
            // the copy constructor and UpdateData carry in whatever the source holds.
            this._position.Deserialize(data, ref index);
            this._rotation.Deserialize(data, ref index);
            this._deltaDistance = ObjectSerializer.DeserializeDouble(data, ref index);
            this._rotationPhase = ObjectSerializer.DeserializeDouble(data, ref index);
            this._rotationScale = ObjectSerializer.DeserializeDouble(data, ref index);
            this._rotationBias = ObjectSerializer.DeserializeDouble(data, ref index);
            this._correctionFile = ObjectSerializer.DeserializeString(data, ref index);
            this._asdFile = ObjectSerializer.DeserializeString(data, ref index);
        }
    }
}
