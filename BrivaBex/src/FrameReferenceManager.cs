using System.Collections.Generic;

using Ralronix.Core.Math;

namespace BrivaBex
{
    /// <summary>
    /// Holds the reference frame that monitored poses are expressed in, and the poses collected
    /// between Start and Stop measure. Poses are in the server's units, rotations in degrees.
    /// </summary>
    public class FrameReferenceManager
    {
        internal const double DegToRad = System.Math.PI / 180;

        string _referenceFrameName;
        bool _referenceFrameMoving;
        Position3D _referencePosition = new Position3D();
        List<Position3D> _trackingPoints = new List<Position3D>();

        /// <summary>
        /// Name of the reference frame; empty when there is none.
        /// </summary>
        public string ReferenceFrameName
        {
            get
            {
                return _referenceFrameName;
            }
            set
            {
                _referenceFrameName = value;
            }
        }

        /// <summary>
        /// True while the reference frame has no valid pose.
        /// </summary>
        public bool ReferenceFrameMoving
        {
            get
            {
                return _referenceFrameMoving;
            }
            set
            {
                _referenceFrameMoving = value;
            }
        }

        /// <summary>
        /// Pose of the reference frame. A copy is kept, so later changes to the given object do
        /// not move the reference.
        /// </summary>
        public Position3D ReferencePosition
        {
            get
            {
                return (Position3D)_referencePosition.Clone();
            }
            set
            {
                _referencePosition = (Position3D)value.Clone();
            }
        }

        /// <summary>
        /// Poses collected for one averaged point.
        /// </summary>
        public List<Position3D> TrackingPoints
        {
            get
            {
                return _trackingPoints;
            }
        }

        /// <summary>
        /// Expresses a pose given in the server's frame in the reference frame: its location
        /// relative to the reference origin along the reference axes, and its rotation relative
        /// to the reference rotation.
        /// </summary>
        public Position3D GetReferencedPosition(Position3D position)
        {
            Position3D reference = _referencePosition;

            Transformation3D toReference = new Transformation3D();
            toReference.RotationFromEuler(reference.Rx * DegToRad, reference.Ry * DegToRad, reference.Rz * DegToRad);
            // A rotation's inverse is its transpose.
            toReference.Transpose();

            Coord3D location = toReference.Transform(new Coord3D(position.X - reference.X, position.Y - reference.Y, position.Z - reference.Z));

            Transformation3D rotation = new Transformation3D();
            rotation.RotationFromEuler(position.Rx * DegToRad, position.Ry * DegToRad, position.Rz * DegToRad);
            rotation.PreMultiply(toReference);
            Vector3D angles = rotation.EulerFromRotation();

            return new Position3D(location.X, location.Y, location.Z, angles.I / DegToRad, angles.J / DegToRad, angles.K / DegToRad);
        }

        /// <summary>
        /// Average of the collected poses, which are then cleared for the next collection; a
        /// default pose when nothing was collected.
        /// </summary>
        public Position3D GetSmoothedPos()
        {
            Position3D smoothed = StdevFilter.Mean(_trackingPoints);
            _trackingPoints.Clear();
            return smoothed;
        }
    }
}
