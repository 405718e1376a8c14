using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Ralronix.Core.Math;

namespace BrivaBex
{
    /// <summary>
    /// Marker points fixed to monitored frames, loaded from a point file, and their positions for
    /// a given frame pose.
    /// The point file is plain text, one point a line:
    ///     frame,point,x,y,z
    /// with x, y, z in the frame's own coordinates and the server's units (feet), '.' as the
    /// decimal point. Blank lines and lines starting with '#' are skipped.
    /// </summary>
    public static class GPSFrameManager
    {
        static object _lock = new object();
        static Dictionary<string, Dictionary<string, Coord3D>> _points = new Dictionary<string, Dictionary<string, Coord3D>>();

        /// <summary>
        /// Loads the point file in place of the points loaded before. Returns an empty string on
        /// success, with count set to the number of points, or the error; on error the points
        /// loaded before are kept.
        /// </summary>
        public static string LoadPositionList(string fileName, ref int count)
        {
            Dictionary<string, Dictionary<string, Coord3D>> points = new Dictionary<string, Dictionary<string, Coord3D>>();
            int loaded = 0;
            int lineNumber = 0;

            foreach (string rawLine in File.ReadAllLines(fileName))
            {
                lineNumber++;
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                string[] fields = line.Split(',');
                double x, y, z;
                if (fields.Length != 5 || fields[0].Trim().Length == 0 || fields[1].Trim().Length == 0 ||
                    !double.TryParse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
                    !double.TryParse(fields[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y) ||
                    !double.TryParse(fields[4], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
                {
                    return string.Format("{0}, line {1}: expected frame,point,x,y,z but found '{2}'", fileName, lineNumber, line);
                }

                string frame = fields[0].Trim();
                if (!points.ContainsKey(frame))
                {
                    points.Add(frame, new Dictionary<string, Coord3D>());
                }
                points[frame][fields[1].Trim()] = new Coord3D(x, y, z);
                loaded++;
            }

            lock (_lock)
            {
                _points = points;
            }
            count = loaded;
            return string.Empty;
        }

        /// <summary>
        /// Positions of the loaded points of the frame at the given pose, keyed by point name;
        /// empty when the frame has no points.
        /// </summary>
        public static Dictionary<string, Coord3D> GetFramePositions(string frameName, Position3D framePose)
        {
            Dictionary<string, Coord3D> positions = new Dictionary<string, Coord3D>();
            lock (_lock)
            {
                Dictionary<string, Coord3D> framePoints;
                if (_points.TryGetValue(frameName, out framePoints))
                {
                    foreach (KeyValuePair<string, Coord3D> point in framePoints)
                    {
                        positions.Add(point.Key, GetFramePositions(framePose, point.Value));
                    }
                }
            }
            return positions;
        }

        /// <summary>
        /// Position of a point given in the frame's coordinates, for the frame at the given pose
        /// (rotations in degrees).
        /// </summary>
        public static Coord3D GetFramePositions(Position3D framePose, Coord3D local)
        {
            Transformation3D rotation = new Transformation3D();
            double d = FrameReferenceManager.DegToRad;
            rotation.RotationFromEuler(framePose.Rx * d, framePose.Ry * d, framePose.Rz * d);
            Coord3D rotated = rotation.Transform(local);
            return new Coord3D(rotated.X + framePose.X, rotated.Y + framePose.Y, rotated.Z + framePose.Z);
        }
    }
}
