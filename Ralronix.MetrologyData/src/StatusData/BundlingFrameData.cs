/*
 * Holds one frame's bundling result (its name, a stabilized flag, a scale, a position, a rotation
 * and a list of reference entries) and turns it into bytes and back. Serialize writes the scalar
 * fields, then the two coordinates, then a reference count followed by each reference. Deserialize
 * reads the same order from a shared buffer, moving index past each field so the caller can read
 * whatever follows. The two methods must be changed together, or every later field in the buffer
 * is read at the wrong offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Ralronix.Core;
using Ralronix.Core.Math;
using Ralronix.Core.Communication;
using Ralronix.MetrologyData.SetupData;

namespace Ralronix.MetrologyData.StatusData
{
    public class BundlingFrameData
    {
        string _frameName;
        bool _stablized;
        double _scale;
        /// <summary>
        /// Position and rotation are created by the constructor, as in the sibling bundling classes.
        /// </summary>
        Coord3D _position;
        Coord3D _rotation;

        List<BundlingReferenceData> _referenceList;
        
        public BundlingFrameData(string framename)
        {
            _frameName = framename;
            _stablized = false;
            // A new frame starts unstabilized, with scale 1 and no references.
            _scale = 1;
            _referenceList = new List<BundlingReferenceData>();            
            _position = new Coord3D();
            _rotation = new Coord3D();
        }

        /// <summary>
        /// Name of the frame
        /// </summary>
        public string FrameName
        {
            get { return _frameName; }
            set { _frameName = value; }
        }

        /// <summary>
        /// A flag indicating if calibration stablized.
        /// </summary>
        public bool Stablized
        {
            get { return _stablized; }
            set { _stablized = value; }
        }
        /// <summary>
        /// Calibrated scale.
        /// </summary>
        public double Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        public Coord3D Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Coord3D Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        /// <summary>
        /// Read-only, so callers add or remove references through the returned list itself. That
        /// same list instance is kept for the object's life, since Deserialize clears and refills
        /// it rather than replacing it.
        /// </summary>
        public List<BundlingReferenceData> ReferenceList
        {
            get { return _referenceList; }
        }

        public byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            data.AddRange(ObjectSerializer.Serialize(_frameName));
            data.AddRange(ObjectSerializer.Serialize(_stablized));
            data.AddRange(ObjectSerializer.Serialize(_scale));
            data.AddRange(_position.Serialize());
            data.AddRange(_rotation.Serialize());

            // The count goes before the entries so Deserialize knows how many references to read;
            // with two references it writes 2, then both entries back to back.
            data.AddRange(ObjectSerializer.Serialize(_referenceList.Count));
            foreach(BundlingReferenceData referenceData in _referenceList)
                data.AddRange(referenceData.Serialize());
            return data.ToArray();

        }
        public void Deserialize(byte[] data, ref int index)
        {
            _frameName = ObjectSerializer.DeserializeString(data, ref index);
            _stablized = ObjectSerializer.DeserializeBoolean(data, ref index);
            _scale = ObjectSerializer.DeserializeDouble(data, ref index);
            // Reads into the Coord3D objects already held, so Position and Rotation must not have
            // been set to null before this call.
            _position.Deserialize(data, ref index);
            _rotation.Deserialize(data, ref index);

            int nElements = ObjectSerializer.DeserializeInt32(data, ref index);
            // Cleared even with a count of zero, so the references match the data read.
            _referenceList.Clear();
            if (nElements > 0)
            {
                for (int i = 0; i < nElements; i++)
                {
                    BundlingReferenceData referenceData = new BundlingReferenceData();
                    referenceData.Deserialize(data, ref index);
                    _referenceList.Add(referenceData);
                }
            }
        }
    }
}
