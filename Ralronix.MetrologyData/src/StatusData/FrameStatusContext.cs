/*
 * Holds one frame's pose as a ContextTransform and maps points and poses between frame and world
 * coordinates. Frame-to-world multiplies the point by the transform's three rows and then adds its
 * translation. World-to-frame does the same with the inverted transform. ReferenceToFrame combines
 * a pose given in this frame with the frame's own pose. Serialization passes the transform's bytes
 * out, and reads them back into the existing transform.
 */
using System;
using System.Collections.Generic;
using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    [Serializable]
    public class FrameStatusContext
    {
        #region FrameStatus
		private ContextTransform _transform;
		
		public FrameStatusContext() : this(new Ralronix.Core.Math.Coord3D(), new Ralronix.Core.Math.Coord3D()) { }
		public FrameStatusContext(FrameStatusContextData contextData) : this(contextData.FramePosition, contextData.FrameRotation) { }
		public FrameStatusContext(Ralronix.Core.Math.Coord3D position, Ralronix.Core.Math.Coord3D rotation)
		{
			this._transform = new ContextTransform(position, rotation);
		}
		public ContextTransform Transform 
		{
			get
			{
				return _transform;
			}
		}
		
		public Ralronix.Core.Math.Coord3D TransformFromFrameToWorld(Ralronix.Core.Math.Coord3D point)
		{
			// Rotation comes before translation, so a point at the frame origin lands exactly on
			// the translation.
			return RotateCoord3D(point) + _transform.Translation;
		}

		public Ralronix.Core.Math.Coord3D TransformFromWorldToFrame(Ralronix.Core.Math.Coord3D point)
		{
			// The inverse is rebuilt on every call, so a later change to the transform is still
			// picked up.
			ContextTransform reverseTransform = _transform.InvertTransform();
			Ralronix.Core.Math.Coord3D result = new Ralronix.Core.Math.Coord3D(reverseTransform.PRow * point + reverseTransform.Translation.X,
													reverseTransform.QRow * point + reverseTransform.Translation.Y,
														reverseTransform.NRow * point + reverseTransform.Translation.Z);
			return result;
		}
		
		public Ralronix.Core.Math.Position3D ReferenceToFrame(Ralronix.Core.Math.Position3D refFramePosition)
		{
			ContextTransform localReferenceFrameTransform = new ContextTransform(refFramePosition.Location, refFramePosition.Rotation);
			
			Ralronix.Core.Math.Coord3D pRow = new Ralronix.Core.Math.Coord3D(localReferenceFrameTransform.PRow.X, localReferenceFrameTransform.QRow.X, localReferenceFrameTransform.NRow.X);
			Ralronix.Core.Math.Coord3D qRow = new Ralronix.Core.Math.Coord3D(localReferenceFrameTransform.PRow.Y, localReferenceFrameTransform.QRow.Y, localReferenceFrameTransform.NRow.Y);
			Ralronix.Core.Math.Coord3D nRow = new Ralronix.Core.Math.Coord3D(localReferenceFrameTransform.PRow.Z, localReferenceFrameTransform.QRow.Z, localReferenceFrameTransform.NRow.Z);
			Ralronix.Core.Math.Coord3D translation = refFramePosition.Location;

			pRow = RotateCoord3D(pRow);
			qRow = RotateCoord3D(qRow);
			nRow = RotateCoord3D(nRow);
			// The location is transformed fully, rotated and then shifted, unlike the rotation
			// rows above.
			translation = TransformFromFrameToWorld(translation);			

			// Putting the rotated columns back as rows yields this rotation multiplied by the
			// reference rotation.
			Ralronix.Core.Math.Coord3D pRowResult = new Ralronix.Core.Math.Coord3D(pRow.X, qRow.X, nRow.X);
			Ralronix.Core.Math.Coord3D qRowResult = new Ralronix.Core.Math.Coord3D(pRow.Y, qRow.Y, nRow.Y);
			Ralronix.Core.Math.Coord3D nRowResult = new Ralronix.Core.Math.Coord3D(pRow.Z, qRow.Z, nRow.Z);
			Ralronix.Core.Math.Coord3D translationResult = translation;
			
			ContextTransform localFrameTransform = new ContextTransform(translationResult, new Ralronix.Core.Math.Coord3D[] { pRowResult, qRowResult, nRowResult });
			Ralronix.Core.Math.Position3D localFramePosition = new Ralronix.Core.Math.Position3D(localFrameTransform.Translation, localFrameTransform.Rotation);
			return localFramePosition;
		}

		public Ralronix.Core.Math.Coord3D RotateCoord3D(Ralronix.Core.Math.Coord3D point)
		{
			Ralronix.Core.Math.Coord3D ret = new Ralronix.Core.Math.Coord3D();
		
			// Each output component is the product of one transform row with the point, with no
			// translation added.
			ret.X = _transform.PRow * point;
			ret.Y = _transform.QRow * point;
			ret.Z = _transform.NRow * point;
			
			return ret;
		}
		
		// Serialization methods
		public byte[] Serialize()
		{
			List<byte> bytes = new List<byte>();
			// trasform
			bytes.AddRange(_transform.Serialize());
			return bytes.ToArray();
		}
		public void Deserialize(byte[] data, ref int index)
		{
			// The index is passed by ref so the caller can go on reading after the transform's
			// bytes.
			_transform.Deserialize(data, ref index);
		}
        #endregion

    }
}
