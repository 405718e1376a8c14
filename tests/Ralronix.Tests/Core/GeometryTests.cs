/*
 * Tests for the geometry types. They cover the text and binary forms and arithmetic of Coord3D,
 * NamedCoord3D and Position3D, and plane fitting, intersection, projection and transformation.
 * They also cover building, inverting and fitting Transformation3D, rotating vectors, fitting
 * polynomial surfaces, and the error codes returned for degenerate input. Near compares
 * coordinates and planes to nine decimal places, and Pose builds a rigid transform from Euler
 * angles and a translation.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using Ralronix.Core.Math;
using Xunit;

namespace Ralronix.Tests.Core
{
    public class GeometryTests
    {
        /// <summary>
        /// This is the precision argument of xUnit's Assert.Equal for doubles: both values are
        /// rounded to this many decimal places before comparing.
        /// </summary>
        const int Digits = 9;

        static void Near(Coord3D expected, Coord3D actual)
        {
            Assert.NotNull(actual);
            Assert.Equal(expected.X, actual.X, Digits);
            Assert.Equal(expected.Y, actual.Y, Digits);
            Assert.Equal(expected.Z, actual.Z, Digits);
        }

        /// <summary>
        /// A fit may return the normal flipped. The sign of the dot product of the two normals
        /// undoes that: for expected (1,2,2,-6) and actual (-1,-2,-2,6) the dot is -9, so all four
        /// actual coefficients are multiplied by -1. If the normals were perpendicular the sign
        /// would be 0 and the comparison would fail.
        /// </summary>
        static void Near(Plane expected, Plane actual)
        {
            // A plane and its negation are the same plane.
            double sign = Math.Sign(expected.A * actual.A + expected.B * actual.B + expected.C * actual.C);
            Assert.Equal(expected.A, sign * actual.A, Digits);
            Assert.Equal(expected.B, sign * actual.B, Digits);
            Assert.Equal(expected.C, sign * actual.C, Digits);
            Assert.Equal(expected.D, sign * actual.D, Digits);
        }

        /// <summary>
        /// RotationFromEuler fills the rotation, and the elements are copied out to a 4x4 array.
        /// The translation goes into column 3, and FromMatrix loads the whole matrix back.
        /// </summary>
        static Transformation3D Pose(double rx, double ry, double rz, double tx, double ty, double tz)
        {
            var t = new Transformation3D();
            t.RotationFromEuler(rx, ry, rz);
            double[,] m = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    m[i, j] = t.GetElement(i, j);
            m[0, 3] = tx; m[1, 3] = ty; m[2, 3] = tz;
            t.FromMatrix(new Matrix(4, m));
            return t;
        }

        [Fact]
        public void Job3_coordinates_parse_serialize_and_combine()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            // The text forms must not follow a culture with a decimal comma.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Numbers print with a dot under the German culture, commas separate values, and 3
                // prints without a fraction.
                Assert.Equal("Location (1.5,-2.25,3) Rotation (0,0,0.5)", new Position3D(1.5, -2.25, 3, 0, 0, 0.5).ToString());
                var pose = new Position3D(1.5, -2.25, 1e-7, 0.1, 0.2, 1.0 / 3.0);
                // The values 1e-7 and 1/3 must survive the text round trip as far as Position3D
                // equality can tell.
                Assert.Equal(pose, Position3D.Parse(pose.ToString()));
                var named = new NamedCoord3D(4.5, -1, 0.125, "tip", false);
                Assert.Equal(named, NamedCoord3D.Parse(named.ToString()));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }

            var p = new Position3D(1, 2, 3, 4, 5, 6);
            byte[] bytes = p.Serialize();
            // The 48 bytes are six 8-byte doubles. The third double, at offset 16, is 3, so the
            // location comes first in X, Y, Z order.
            Assert.Equal(48, bytes.Length);
            Assert.Equal(3.0, BitConverter.ToDouble(bytes, 16));
            var back = new Position3D();
            int index = 0;
            // Deserialize advances index by the bytes it used, 48 here, so records can be read
            // back to back from one buffer.
            back.Deserialize(bytes, ref index);
            Assert.Equal(48, index);
            Assert.Equal(p, back);
            Assert.Equal(p.GetHashCode(), back.GetHashCode());
            // Addition and subtraction work on all six values, so p - p gives a default
            // Position3D.
            Assert.Equal(new Position3D(2, 4, 6, 8, 10, 12), p + back);
            Assert.Equal(new Position3D(), p - back);

            var n = new NamedCoord3D(1, 2, 3, "a", true);
            var nBack = new NamedCoord3D();
            index = 0;
            nBack.Deserialize(n.Serialize(), ref index);
            Assert.Equal(n, nBack);

            var a = new Coord3D(3, 0, 4);
            var b = new Coord3D(1, 2, 3);
            Assert.Equal(new Coord3D(4, 2, 7), a + b);
            Assert.Equal(new Coord3D(2, -2, 1), a - b);
            // Coord3D times Coord3D is the dot product: 3*1 + 0*2 + 4*3 = 15.
            Assert.Equal(15.0, a * b);
            Assert.Equal(new Coord3D(-3, 0, -4), a * -1);
            Assert.Equal(5.0, a.Magnitude);
            // Normalize works in place: (3,0,4) over its magnitude 5 is (0.6,0,0.8).
            a.Normalize();
            Assert.Equal(new Coord3D(0.6, 0, 0.8), a);
        }

        [Fact]
        public void Job3_plane_fits_and_intersections()
        {
            // x + 2y + 2z = 6
            var expected = new Plane(1, 2, 2, -6);
            // Each point lies on x + 2y + 2z = 6, for example (-2,2,2) gives -2+4+4. The
            // NamedCoord3D checks that the fit accepts a subclass in the list.
            var points = new ArrayList
            {
                new Coord3D(6, 0, 0), new Coord3D(0, 3, 0), new Coord3D(0, 0, 3),
                new NamedCoord3D(2, 1, 1, "p", true), new Coord3D(-2, 2, 2)
            };
            // Every value of PlaneFitMethod must return 0 and give the same plane.
            foreach (Plane.PlaneFitMethod method in Enum.GetValues(typeof(Plane.PlaneFitMethod)))
            {
                var fitted = new Plane();
                Assert.Equal(0, fitted.FitToPointsMethod(points, method));
                Near(expected, fitted);
            }

            var xy = new Plane(0, 0, 1, 0);
            var yz = new Plane(1, 0, 0, -1);
            // z = 0 meets x = 1 in the line x = 1, z = 0.
            ParametricLine3D line = xy.IntersectPlane(yz);
            // The line x = 1, z = 0 meets the fitted plane at y = 2.5.
            Near(new Coord3D(1, 2.5, 0), expected.IntersectLine(line));
            Near(new Coord3D(1, 2.5, 0), expected.Intersect3Planes(xy, yz));
            // The point is moved half a normal, (1,2,2) times 0.5, off the plane. Projection must
            // bring it back to (1,2.5,0).
            Near(new Coord3D(1, 2.5, 0), expected.ProjectPointOntoPlane(new Coord3D(1, 2.5, 0) + new Coord3D(1, 2, 2) * 0.5));
        }

        [Fact]
        public void Job3_transformation_build_transform_and_best_fit()
        {
            Transformation3D pose = Pose(0.3, -0.2, 1.1, 10, -5, 2);
            var local = new ArrayList { new Coord3D(0, 0, 0), new Coord3D(1, 0, 0), new Coord3D(0, 2, 0), new Coord3D(0, 0, 3), new Coord3D(1, 1, 1) };
            ArrayList world = pose.Transform(local);
            // The local origin maps to the translation, which confirms Pose's column-3 layout.
            Near(new Coord3D(10, -5, 2), (Coord3D)world[0]);
            Vector3D euler = pose.EulerFromRotation();
            Assert.Equal(0.3, euler.I, Digits);
            Assert.Equal(-0.2, euler.J, Digits);
            Assert.Equal(1.1, euler.K, Digits);
            // y = 0 is no degenerate case: x and z read back apart.
            euler = Pose(0.4, 0, -0.5, 0, 0, 0).EulerFromRotation();
            Assert.Equal(0.4, euler.I, Digits);
            Assert.Equal(-0.5, euler.K, Digits);

            var fit = new Transformation3D();
            // BestFit takes the target points first and the source points second. It must recover
            // the transform that mapped local onto world.
            Assert.Equal(Transformation3D.FitState.Success, fit.BestFit(world, local));
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    Assert.Equal(pose.GetElement(i, j), fit.GetElement(i, j), Digits);

            // Inverse works in place and returns 0 on success, so pose is copied first to stay
            // unchanged.
            var inverse = new Transformation3D(pose);
            Assert.Equal(0, inverse.Inverse());
            for (int i = 0; i < local.Count; i++)
                Near((Coord3D)local[i], inverse.Transform((Coord3D)world[i]));
        }

        [Fact]
        public void TransformLine_keeps_every_point_of_the_line_on_the_moved_line()
        {
            Transformation3D pose = Pose(0.3, -0.2, 1.1, 10, -5, 2);
            var line = new ParametricLine3D { Centre = new Coord3D(1, 2, 3), Vector = new Vector3D(0, 0.6, 0.8) };
            // A point at line parameter 2 must map to the moved line's point at the same
            // parameter, so the moved direction keeps its length.
            Near(pose.Transform(line.GetPoint(2)), pose.TransformLine(line).GetPoint(2));
        }

        [Fact]
        public void RotationFromVectors_turns_the_first_vector_onto_the_second()
        {
            var t = new Transformation3D();
            t.RotationFromVectors(new Vector3D(1, 0, 0), new Vector3D(0, 0, 1));
            Vector3D x = t.Transform(new Vector3D(1, 0, 0));
            Near(new Coord3D(0, 0, 1), new Coord3D(x.I, x.J, x.K));
        }

        [Fact]
        public void RotateAboutVector_turns_a_vector_about_an_axis()
        {
            var v = new Vector3D(1, 0, 0);
            // A quarter turn about +z takes +x to +y.
            v.RotateAboutVector(new Vector3D(0, 0, 1), Math.PI / 2);
            Near(new Coord3D(0, 1, 0), new Coord3D(v.I, v.J, v.K));
            v = new Vector3D(2, 0, 0);
            // A vector along the axis stays put and keeps its length 2.
            v.RotateAboutVector(new Vector3D(1, 0, 0), Math.PI / 2);
            Near(new Coord3D(2, 0, 0), new Coord3D(v.I, v.J, v.K));
        }

        [Fact]
        public void Job3_polynomial_surface_fit()
        {
            // z = 1 + 2x + 3y + 4xy
            var points = new ArrayList();
            // Three x values by two y values give six points for four unknown coefficients.
            foreach (double x in new[] { -1.0, 0.5, 2.0 })
                foreach (double y in new[] { -2.0, 1.0 })
                    points.Add(new Coord3D(x, y, 1 + 2 * x + 3 * y + 4 * x * y));
            // GetCoefficient(i, j) is checked as the coefficient of x^i y^j, so 2 is at (1,0) and
            // 3 is at (0,1).
            var surface = new PolynomialSurface(2, 2);
            Assert.Equal(0, surface.FitToPoints(points));
            Assert.Equal(1.0, surface.GetCoefficient(0, 0), Digits);
            Assert.Equal(3.0, surface.GetCoefficient(0, 1), Digits);
            Assert.Equal(2.0, surface.GetCoefficient(1, 0), Digits);
            Assert.Equal(4.0, surface.GetCoefficient(1, 1), Digits);
            // At x = 3, y = 5 the surface is 1 + 2*3 + 3*5 + 4*15 = 82.
            Assert.Equal(1 + 6 + 15 + 60.0, surface.SurfaceValue(3, 5), Digits);
        }

        [Fact]
        public void Plane_Transform_moves_the_plane_itself()
        {
            var plane = new Plane(0, 0, 1, 0);
            plane.Transform(Pose(0, 0, 0, 0, 0, 5));
            // Moving z = 0 up by 5 gives z = 5, which is D = -5.
            Near(new Plane(0, 0, 1, -5), plane);
        }

        [Fact]
        public void Intersect3Planes_solves_planes_that_are_not_orthogonal()
        {
            var plane = new Plane(0, 0, 1, -3);
            // The answer checks by hand: z = 3, x + y = 3 and x + z = 4 give x = 1 and y = 2.
            Near(new Coord3D(1, 2, 3), plane.Intersect3Planes(new Plane(1, 1, 0, -3), new Plane(1, 0, 1, -4)));
        }

        [Fact]
        public void Geometric_plane_fit_uses_every_point_after_the_third()
        {
            // The fourth point also lies on z = 1, so using it must not change the plane.
            var points = new ArrayList { new Coord3D(0, 0, 1), new Coord3D(1, 0, 1), new Coord3D(0, 1, 1), new Coord3D(-1, -1, 1) };
            var plane = new Plane();
            Assert.Equal(0, plane.FitToPointsMethod(points, Plane.PlaneFitMethod.PLANE_GEOMETRIC_METHOD));
            Near(new Plane(0, 0, 1, -1), plane);
        }

        [Fact]
        public void Geometry_reports_degenerate_input()
        {
            var plane = new Plane(0, 0, 1, -2);
            var two = new ArrayList { new Coord3D(0, 0, 0), new Coord3D(1, 0, 0) };
            var three = new ArrayList { new Coord3D(0, 0, 0), new Coord3D(1, 0, 0), new Coord3D(0, 1, 0) };
            // Two points are too few for a plane and give -1. An undefined method value gives -3.
            Assert.Equal(-1, plane.FitToPoints(two));
            Assert.Equal(-3, plane.FitToPointsMethod(three, (Plane.PlaneFitMethod)9));
            // The failed fits leave the plane's earlier coefficients as they were.
            Near(new Plane(0, 0, 1, -2), plane);

            // Parallel planes: no line, no point.
            Assert.Null(plane.IntersectPlane(new Plane(0, 0, -1, 7)));
            Assert.Null(plane.Intersect3Planes(new Plane(0, 0, 1, 1), new Plane(1, 0, 0, 0)));

            var line = new ParametricLine3D { Centre = new Coord3D(0, 0, 7), Vector = new Vector3D(0, 0, -1) };
            // t = 5 is past the line's range until it is made infinite.
            Assert.Null(plane.IntersectLine(line));
            line.MakeInfinite();
            Near(new Coord3D(0, 0, 2), plane.IntersectLine(line));
            // A direction along x runs parallel to z = 2, so even an infinite line never meets the
            // plane.
            line.Vector = new Vector3D(1, 0, 0);
            Assert.Null(plane.IntersectLine(line));

            var surface = new PolynomialSurface(2, 2);
            // Degree 0 gives -1, and three points for the four coefficients of a 2 by 2 surface
            // give -2.
            Assert.Equal(-1, new PolynomialSurface(0, 2).FitToPoints(three));
            Assert.Equal(-2, surface.FitToPoints(three));
            // All points share x = 1, so x terms cannot be told apart from the constant, and the
            // fit returns -3.
            var sameX = new ArrayList { new Coord3D(1, 0, 0), new Coord3D(1, 1, 1), new Coord3D(1, 2, 2), new Coord3D(1, 3, 3) };
            Assert.Equal(-3, surface.FitToPoints(sameX));

            var fit = new Transformation3D();
            // Point lists of different lengths give ENUMPOINTS, and elements that are not
            // coordinates give EDATATYPE.
            Assert.Equal(Transformation3D.FitState.ENUMPOINTS, fit.BestFit(three, two));
            Assert.Equal(Transformation3D.FitState.EDATATYPE, fit.BestFit(new ArrayList { "a", "b", "c" }, three));
            // A matrix of all zeros is singular, and Inverse returns -1.
            var flat = new Transformation3D(new Matrix(4, new double[4, 4]));
            Assert.Equal(-1, flat.Inverse());
        }
    }
}
