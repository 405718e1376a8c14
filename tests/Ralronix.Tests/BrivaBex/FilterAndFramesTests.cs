/*
 * Checks the pose filter, the conversion and averaging of poses in a reference frame, and the
 * marker file loader through their public members. Each test builds its own objects, and the
 * loader test also writes a temporary file. Poses are compared field by field within 1e-9. Being
 * in the WinForms collection keeps these tests from running in parallel with the other tests in
 * it.
 */
using System.Collections.Generic;
using System.IO;

using BrivaBex;
using Ralronix.Core.Math;
using Xunit;

namespace Ralronix.Tests.BrivaBex
{
    /// <summary>
    /// The rules of StdevFilter, FrameReferenceManager and GPSFrameManager.
    /// </summary>
    [Collection("WinForms")]
    public class FilterAndFramesTests
    {
        /// <summary>
        /// Fails on the first of X, Y, Z, Rx, Ry and Rz that differs by 1e-9 or more, and prints
        /// both poses.
        /// </summary>
        private static void Near(Position3D expected, Position3D actual)
        {
            double[] e = { expected.X, expected.Y, expected.Z, expected.Rx, expected.Ry, expected.Rz };
            double[] a = { actual.X, actual.Y, actual.Z, actual.Rx, actual.Ry, actual.Rz };
            for (int i = 0; i < 6; i++)
            {
                Assert.True(System.Math.Abs(e[i] - a[i]) < 1e-9, string.Format("{0} != {1}", expected, actual));
            }
        }

        [Fact]
        public void StdevFilter_DropsOutliers_UntilTheFrameHasMoved_AndResetForgets()
        {
            StdevFilter filter = new StdevFilter { WindowLength = 3, FilterWindow = 2 };
            Assert.NotNull(filter.Filter(new Position3D(0, 0, 0, 0, 0, 0)));
            Assert.NotNull(filter.Filter(new Position3D(0.2, 0, 0, 0, 0, 0)));
            Position3D passed = filter.Filter(new Position3D(0.1, 0, 0, 0, 0, 5));
            // The pose is accepted and returned unchanged, not averaged, even though its Rz
            // differs by 5 from the two poses before it.
            Near(new Position3D(0.1, 0, 0, 0, 0, 5), passed);

            // Window mean 0.1, standard deviation about 0.08: 5 is an outlier, 0.2 is not.
            Assert.Null(filter.Filter(new Position3D(5, 0, 0, 0, 0, 0)));
            Assert.NotNull(filter.Filter(new Position3D(0.2, 0, 0, 0, 0, 0)));

            // Three rejections in a row: the frame has moved, and the window starts again there.
            Assert.Null(filter.Filter(new Position3D(9, 0, 0, 0, 0, 0)));
            Assert.Null(filter.Filter(new Position3D(9, 0, 0, 0, 0, 0)));
            // Only after these two nulls does the same 9 come back, so the move costs two dropped
            // updates.
            Near(new Position3D(9, 0, 0, 0, 0, 0), filter.Filter(new Position3D(9, 0, 0, 0, 0, 0)));

            filter.Reset();
            // After Reset the window is empty, so -4, far from the 9s seen before, is accepted
            // like a first pose.
            Near(new Position3D(-4, 0, 0, 0, 0, 0), filter.Filter(new Position3D(-4, 0, 0, 0, 0, 0)));
        }

        [Fact]
        public void StdevFilter_SmoothOnly_AveragesTheLastWindowLengthPoses()
        {
            StdevFilter filter = new StdevFilter { WindowLength = 2, SmoothOnly = true };
            filter.Filter(new Position3D(0, 0, 0, 0, 0, 0));
            // Two-pose window: X (0+10)/2 = 5, Y (0+2)/2 = 1, Rz (0+2)/2 = 1.
            Near(new Position3D(5, 1, 0, 0, 0, 1), filter.Filter(new Position3D(10, 2, 0, 0, 0, 2)));
            // The first pose has left the window: X (10+20)/2 = 15, Y and Rz (2+4)/2 = 3.
            Near(new Position3D(15, 3, 0, 0, 0, 3), filter.Filter(new Position3D(20, 4, 0, 0, 0, 4)));
        }

        [Fact]
        public void FrameReferenceManager_ExpressesPosesInTheReference_KeepingItsOwnCopy()
        {
            FrameReferenceManager manager = new FrameReferenceManager();
            Position3D reference = new Position3D(1, 0, 0, 0, 0, 90);
            manager.ReferencePosition = reference;
            // Changing the caller's object afterwards must not move the reference; the expected
            // values below still use X = 1.
            reference.X = 100;

            // (1,2,3) less the reference origin (1,0,0) is (0,2,3). Turned by -90 degrees about z
            // this becomes (2,0,3), and the rotation becomes 0 - 90 = -90.
            Near(new Position3D(2, 0, 3, 0, 0, -90), manager.GetReferencedPosition(new Position3D(1, 2, 3, 0, 0, 0)));
            // The reference pose itself comes out as the zero pose.
            Near(new Position3D(0, 0, 0, 0, 0, 0), manager.GetReferencedPosition(new Position3D(1, 0, 0, 0, 0, 90)));
        }

        [Fact]
        public void FrameReferenceManager_SmoothedPos_AveragesAndClearsTheCollection()
        {
            FrameReferenceManager manager = new FrameReferenceManager();
            // With no tracking points the result is the default pose.
            Near(new Position3D(), manager.GetSmoothedPos());

            manager.TrackingPoints.Add(new Position3D(1, 2, 3, 0, 0, 10));
            manager.TrackingPoints.Add(new Position3D(3, 4, 5, 0, 0, 20));
            // Component means: (1+3)/2 = 2, (2+4)/2 = 3, (3+5)/2 = 4, and Rz (10+20)/2 = 15.
            Near(new Position3D(2, 3, 4, 0, 0, 15), manager.GetSmoothedPos());
            Assert.Empty(manager.TrackingPoints);
        }

        [Fact]
        public void GPSFrameManager_PlacesTheFramesPoints_AndRejectsABadFileKeepingTheOldPoints()
        {
            string file = Path.GetTempFileName();
            try
            {
                // A comment line, an empty line and three marker lines of the form frame, marker,
                // x, y, z offset; two of the markers belong to ProbeX.
                File.WriteAllText(file, "# markers\nProbeX,Tip,0.5,0,0\n\nProbeX,Top,0,0,0.25\nOther,A,1,1,1\n");
                int count = 0;
                // Success returns an empty message, and count receives the number of marker lines
                // read.
                Assert.Equal(string.Empty, GPSFrameManager.LoadPositionList(file, ref count));
                Assert.Equal(3, count);

                Dictionary<string, Coord3D> markers = GPSFrameManager.GetFramePositions("ProbeX", new Position3D(-3, 1, 1, 0, 0, 90));
                Assert.Equal(2, markers.Count);
                // The Tip offset (0.5,0,0), turned 90 degrees about z, is (0,0.5,0); added to the
                // frame origin (-3,1,1) it gives (-3,1.5,1).
                Near(new Position3D(-3, 1.5, 1, 0, 0, 0), new Position3D(markers["Tip"], new Coord3D()));
                // An offset along z is not changed by a turn about z.
                Near(new Position3D(-3, 1, 1.25, 0, 0, 0), new Position3D(markers["Top"], new Coord3D()));
                Assert.Empty(GPSFrameManager.GetFramePositions("NoMarkers", new Position3D()));

                File.WriteAllText(file, "ProbeX,Tip,0.5,0\n");
                // A line with too few numbers gives a message that names its line, and the points
                // loaded earlier are kept.
                Assert.Contains("line 1", GPSFrameManager.LoadPositionList(file, ref count));
                Assert.Equal(2, GPSFrameManager.GetFramePositions("ProbeX", new Position3D()).Count);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
