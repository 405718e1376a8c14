using System;
using System.Collections.Generic;
using System.Linq;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Xunit;

namespace Ralronix.Tests.ClrCore
{
    // The optimiser calibration (CalibrationSolver, CalibrationSolverRelativeMCM) on the
    // Gauss-Newton solver, and CalCalc's compensation solves, on readings generated from a known map.
    public class CalibrationSolverTests
    {
        // A raw reading that the error model `truth` turns into `corrected` (scanner frame), on the front
        // face or the back face.
        static CalDriveFileMeasurement RawReading(AsiPoint3D nominal, AsiPoint3D corrected, bool frontSite, TMapper truth)
        {
            CalDriveFileMeasurement m = new CalDriveFileMeasurement { TargetName = "P", Confidence = 99, FrontSite = frontSite };
            AzElRange aer = AzElRange.FromPoint(corrected);
            m.AER = frontSite ? aer : aer.Flip();
            m.Calibrate(false, truth);
            m.PointNom = new AsiPoint3D(nominal);
            return m;
        }

        // Targets 2 to 6 m around the scanner, over 300 degrees of azimuth and -30 to +45 of elevation.
        static List<AsiPoint3D> Targets(int n)
        {
            List<AsiPoint3D> pts = new List<AsiPoint3D>();
            for (int i = 0; i < n; i++)
                pts.Add(new AzElRange(-2.6 + 5.2 * i / (n - 1), -0.5 + 1.3 * ((i * 7) % n) / n, 2.0 + 4.0 * ((i * 3) % n) / n).ToAsiPoint3D());
            return pts;
        }

        // One view of control points: the scanner at `view` in the nominal frame, readings made with `truth`.
        static List<CalDriveFile> ControlView(TMapper truth, AsiTransformationMatrix view, int n)
        {
            CalDriveFile df = new CalDriveFile();
            foreach (AsiPoint3D p in Targets(n))
                df.Measurements.Add(RawReading(p, view.Multiply(p), true, truth));
            return new List<CalDriveFile> { df };
        }

        static void Offer(SolvingParameterCollection parameters, params string[] names)
        {
            foreach (string name in names)
                parameters[name].ToBeSolved = true;
        }

        static string Names(List<SolvingParameter> order)
        {
            return string.Join(",", order.Select(p => p.ToString()).OrderBy(s => s));
        }

        // Job 1: forward selection picks the three terms the readings carry, drops the one they do not,
        // and gives back the map and the view pose.
        [Fact]
        public void CalibrationSolver_Solves_Known_Parameters_Back()
        {
            TMapper truth = new TMapper { dD1 = 4e-4, dA1 = 0.005, dEl_ElS = 0.003 };
            AsiTransformationMatrix view = new AsiTransformationMatrix();
            view.SetTransform(0.002, -0.001, 0.0015, 0.001, -0.0005, 0.002);
            List<CalDriveFile> files = ControlView(truth, view, 30);
            CalibrationParameters parameters = new CalibrationParameters(new TMapper(), files, new List<AsiTransformationMatrix> { new AsiTransformationMatrix() });
            Offer(parameters.SolvingParameters, "Solve_X1", "Solve_Y1", "Solve_Z1", "Solve_Rx1", "Solve_Ry1", "Solve_Rz1",
                "Solve_D1", "Solve_A1", "Solve_El_ElS", "Solve_Az_2AzC");
            CalibrationSolver solver = new CalibrationSolver(files);
            int progress = 0;
            solver.CalibrationProgressEvent += (s, e) => progress++;
            List<SolvingParameter> order = new List<SolvingParameter>();
            List<double> rms = new List<double>();
            double originalRms;

            Assert.True(solver.Solve(parameters, order, rms, out originalRms));
            TMapper solved = new TMapper();
            solver.GetSolution(parameters, solved);

            Assert.Equal("Solve_A1,Solve_D1,Solve_El_ElS", Names(order));
            Assert.True(originalRms > 1e-4 && rms[0] < originalRms && rms[1] < rms[0] && rms[2] < 1e-9, string.Join(" ", rms));
            Assert.True(progress > 0);
            Assert.Equal(4e-4, solved.dD1, 9);
            Assert.Equal(0.005, solved.dA1, 8);
            Assert.Equal(0.003, solved.dEl_ElS, 8);
            Assert.Equal(0.0, solved.dAz_2AzC);
            double[] pose = { 0.002, -0.001, 0.0015, 0.001, -0.0005, 0.002 };
            string[] poseNames = { "Solve_X1", "Solve_Y1", "Solve_Z1", "Solve_Rx1", "Solve_Ry1", "Solve_Rz1" };
            for (int i = 0; i < 6; i++)
                Assert.Equal(pose[i], parameters.SolvingParameters[poseNames[i]].ComputedValue, 9);
            Assert.True(solver.SolvingMetric < 1e-9);
        }

        // Job 2: the relative solve (distances to the centroid, front/back pairs) on readings taken from an
        // unknown scanner position.
        [Fact]
        public void CalibrationSolverRelativeMCM_Solves_Known_Parameters_Back()
        {
            TMapper truth = new TMapper { dD1 = 4e-4, dA1 = 0.005, dA2 = 0.003 };
            AsiTransformationMatrix view = new AsiTransformationMatrix();
            view.SetTransform(0.3, -0.2, 0.1, 0.01, -0.02, 0.5);
            CalDriveFile df = new CalDriveFile();
            List<AsiPoint3D> targets = Targets(16);
            for (int i = 0; i < targets.Count; i++)
            {
                AsiPoint3D nominal = view.InverseMultiply(targets[i]);
                df.Measurements.Add(RawReading(nominal, targets[i], true, truth));
                if (i % 2 == 0)
                    df.Measurements.Add(RawReading(nominal, targets[i], false, truth));
            }
            List<CalDriveFile> files = new List<CalDriveFile> { df };
            CalibrationRelativeMCMParameters parameters = new CalibrationRelativeMCMParameters(new TMapper(), files);
            Offer(parameters.SolvingParameters, "Solve_D1", "Solve_A1", "Solve_A2", "Solve_Az_2AzC");
            CalibrationSolverRelativeMCM solver = new CalibrationSolverRelativeMCM(files);
            int progress = 0;
            solver.CalibrationProgressEvent += (s, e) => progress++;
            List<SolvingParameter> order = new List<SolvingParameter>();
            List<double> rms = new List<double>();
            double originalRms;

            Assert.True(solver.Solve(parameters, order, rms, out originalRms));
            TMapper solved = new TMapper();
            solver.GetSolution(parameters, solved);

            Assert.Equal("Solve_A1,Solve_A2,Solve_D1", Names(order));
            Assert.True(originalRms > 1e-4 && rms[2] < 1e-9, string.Join(" ", rms));
            Assert.True(progress > 0);
            Assert.Equal(4e-4, solved.dD1, 10);
            Assert.Equal(0.005, solved.dA1, 10);
            Assert.Equal(0.003, solved.dA2, 10);
            Assert.Equal(0.0, solved.dAz_2AzC);
            Assert.Equal(24, solver.ControlPts.Count);
        }

        // A term the data cannot show (a temperature slope, with every reading at the reference
        // temperature) gives a singular normal matrix: its trial solves fail and it is never chosen,
        // while the observable term beside it is still solved, in both solvers.
        [Fact]
        public void CalibrationSolvers_Never_Choose_A_Rank_Poor_Term()
        {
            TMapper truth = new TMapper { dD1 = 4e-4 };
            List<CalDriveFile> files = ControlView(truth, new AsiTransformationMatrix(), 12);
            CalibrationParameters parameters = new CalibrationParameters(new TMapper(), files, new List<AsiTransformationMatrix>());
            Offer(parameters.SolvingParameters, "Solve_A1_s", "Solve_D1");
            List<SolvingParameter> order = new List<SolvingParameter>();
            double originalRms;
            new CalibrationSolver(files).Solve(parameters, order, new List<double>(), out originalRms);
            Assert.Equal("Solve_D1", Names(order));
            Assert.Equal(4e-4, parameters.SolvingParameters["Solve_D1"].ComputedValue, 10);

            CalibrationRelativeMCMParameters relative = new CalibrationRelativeMCMParameters(new TMapper(), files);
            Offer(relative.SolvingParameters, "Solve_A1_s", "Solve_D1");
            order.Clear();
            new CalibrationSolverRelativeMCM(files).Solve(relative, order, new List<double>(), out originalRms);
            Assert.Equal("Solve_D1", Names(order));
            Assert.Equal(4e-4, relative.SolvingParameters["Solve_D1"].ComputedValue, 10);
        }

        // When every offered term is chosen the selection runs out of candidates; the solution still
        // holds the term chosen last, in both solvers.
        [Fact]
        public void CalibrationSolvers_Keep_The_Last_Term_When_All_Are_Chosen()
        {
            TMapper truth = new TMapper { dD1 = 4e-4, dA2 = 0.003, dAz_AzS = 1.8e-3, dEl_2AzC = 1.5e-3 };
            List<CalDriveFile> files = ControlView(truth, new AsiTransformationMatrix(), 16);
            CalibrationParameters parameters = new CalibrationParameters(new TMapper(), files, new List<AsiTransformationMatrix>());
            Offer(parameters.SolvingParameters, "Solve_D1", "Solve_A2", "Solve_Az_AzS", "Solve_El_2AzC");
            CalibrationSolver solver = new CalibrationSolver(files);
            double originalRms;
            solver.Solve(parameters, new List<SolvingParameter>(), new List<double>(), out originalRms);
            TMapper solved = new TMapper();
            solver.GetSolution(parameters, solved);
            Assert.Equal(new[] { 4e-4, 0.003, 1.8e-3, 1.5e-3 }, new[] { solved.dD1, solved.dA2, solved.dAz_AzS, solved.dEl_2AzC }.Select(v => Math.Round(v, 8)));

            CalibrationRelativeMCMParameters relative = new CalibrationRelativeMCMParameters(new TMapper(), files);
            Offer(relative.SolvingParameters, "Solve_D1", "Solve_A2", "Solve_Az_AzS", "Solve_El_2AzC");
            CalibrationSolverRelativeMCM relativeSolver = new CalibrationSolverRelativeMCM(files);
            relativeSolver.Solve(relative, new List<SolvingParameter>(), new List<double>(), out originalRms);
            solved = new TMapper();
            relativeSolver.GetSolution(relative, solved);
            Assert.Equal(new[] { 4e-4, 0.003, 1.8e-3, 1.5e-3 }, new[] { solved.dD1, solved.dA2, solved.dAz_AzS, solved.dEl_2AzC }.Select(v => Math.Round(v, 8)));
        }

        // F(x) written in the test, through the library's solver.
        class Residuals : AsiNewtonRaphsonSolver
        {
            readonly Func<AsiVectorN, double[]> _f;
            public Residuals(int equations, int unknowns, int maxLoops, Func<AsiVectorN, double[]> f)
                : base(equations, unknowns, 1e-7, maxLoops, true, new AsiJacobianAndFCol()) { _f = f; }
            public override AsiVectorN FillFunc(AsiVectorN x)
            {
                double[] values = _f(x);
                AsiVectorN f = new AsiVectorN(values.Length);
                for (int i = 0; i < values.Length; i++)
                    f[i] = values[i];
                return f;
            }
        }

        // The solver's failures: a rank-poor Jacobian (two unknowns that only act as their sum) and a
        // system with no solution (x^2 + 1 = 0) both end in false, the second after maxLoops loops.
        [Fact]
        public void NewtonRaphson_Fails_On_Rank_Poor_And_Non_Converging_Systems()
        {
            Residuals rankPoor = new Residuals(3, 2, 50, x => new[] { x[0] + x[1] - 1, 2 * (x[0] + x[1]) - 2, x[0] + x[1] - 3 });
            AsiVectorN start = new AsiVectorN(2);
            Assert.False(rankPoor.Solve(ref start, 0, 1));
            AsiMatrix j = rankPoor.CalcJacobian(start);
            Assert.Throws<InvalidOperationException>(() => j.Transpose().Multiply(j).Inverse());

            int loops = 0;
            Residuals noRoot = new Residuals(2, 1, 40, x => new[] { x[0] * x[0] + 1, x[0] * x[0] + 1 });
            noRoot.ProgressEvent += (s, e) => loops++;
            AsiVectorN x0 = new AsiVectorN(1);
            x0[0] = 0.7;
            Assert.False(noRoot.Solve(ref x0, 0, 1));
            Assert.Equal(40, loops);
        }

        // The quick-comp terms, in degrees (dD1 in metres).
        static TMapper QuickTruth()
        {
            return new TMapper { dD1 = 2e-4, dA1 = 0.004, dA3 = 0.002, dA2 = 0.003, dEl_ElS = 0.002, dEl_2AzS = 0.001, dEl_2AzC = -0.001,
                dAz_AzS = 0.0015, dAz_AzC = -0.001, dAx = 0.002, dAy = -0.0015 };
        }

        // A back-site reading kept in the front-face form, as the drive files hold it.
        static CalDriveFileMeasurement BackSite(AsiPoint3D p, TMapper truth)
        {
            CalDriveFileMeasurement m = RawReading(p, p, false, truth);
            m.AER = m.AER.Flip();
            m.Point = m.AER.ToAsiPoint3D();
            return m;
        }

        // Views of a rigid nest of balls turned about the scanner by 360/views degrees each: per view a
        // trihedral in its azimuth sector, then the front sites, then the back sites.
        static CalDriveFileMeasurement[] Nest(int balls, int views, TMapper truth)
        {
            List<CalDriveFileMeasurement> all = new List<CalDriveFileMeasurement>();
            for (int n = 0; n < views; n++)
            {
                AsiTransformationMatrix place = new AsiTransformationMatrix();
                place.SetTransform(0.01 * n, 0.02, -0.01 * n, 0.0, 2 * Math.PI * n / views + 0.05, 0.0);
                AsiPoint3D tri = new AzElRange(-Math.PI + (n + 0.5) * 2 * Math.PI / views, 0.1, 3.0).ToAsiPoint3D();
                CalDriveFileMeasurement t = RawReading(tri, tri, true, truth);
                t.TargetType = TargetType.TGT_TRIHEDRAL_110;
                all.Add(t);
                List<AsiPoint3D> pts = new List<AsiPoint3D>();
                for (int j = 0; j < balls; j++)
                    pts.Add(place.Multiply(new AzElRange(-Math.PI + (j + 0.5) * 2 * Math.PI / balls, 0.3 * Math.Sin(3 * j), 1.5 + 0.1 * (j % 3)).ToAsiPoint3D()));
                foreach (AsiPoint3D p in pts)
                {
                    CalDriveFileMeasurement f = RawReading(p, p, true, truth);
                    f.TargetType = TargetType.TGT_TOOLING_BALL_SHINY;
                    all.Add(f);
                }
                foreach (AsiPoint3D p in pts)
                {
                    CalDriveFileMeasurement b = BackSite(p, truth);
                    b.TargetType = TargetType.TGT_TOOLING_BALL_SHINY;
                    all.Add(b);
                }
            }
            return all.ToArray();
        }

        static readonly string[] QuickTerms = { "dD1", "dA1", "dA3", "dA2", "dEl_ElS", "dEl_2AzS", "dEl_2AzC", "dAz_AzS", "dAz_AzC", "dAx", "dAy" };

        // Terms in degrees (dD1, dD2 in metres, held to a tenth of the tolerance).
        static void SameTerms(TMapper truth, TMapper map, double tolerance, params string[] names)
        {
            foreach (string name in names)
            {
                double t = (double)typeof(TMapper).GetField(name).GetValue(truth), v = (double)typeof(TMapper).GetField(name).GetValue(map);
                Assert.True(Math.Abs(t - v) < (name.StartsWith("dD") ? tolerance / 10 : tolerance), $"{name}: {v} vs {t}");
            }
        }

        // Job 3a: quick comp on four views of a 12-ball nest gives back the eleven terms, return code 0,
        // and FinalValidate's full confidence.
        [Fact]
        public void QuickCompInsertion_Recovers_The_Map()
        {
            TMapper truth = QuickTruth();
            TMapper map = new TMapper();
            CompOut co = new CompOut();
            Assert.Equal(0, new CalCalc().QuickCompInsertion(Nest(12, 4, truth), map, co));
            SameTerms(truth, map, 1e-6, QuickTerms);
            Assert.Equal(100, co.m_nConf);
            Assert.True(co.m_dStdR_fb < 1e-6 && co.m_dStdaxay < 1e-6 && co.m_dStdInside_f_out < 1e-6);
        }

        // Quick comp's data rules: an azimuth sector without an accepted trihedral stops it with 7 +
        // sector; an 8-ball nest has no more than 24 ball pairs 25 to 115 degrees apart, which stops it
        // with ClassifyIBPairs's 20; a back site off by 30 microradians is rejected (confidence 50) and
        // the map is still found.
        [Fact]
        public void QuickCompInsertion_Rejects_A_Gap_And_A_Bad_Back_Site()
        {
            TMapper truth = QuickTruth();
            CalDriveFileMeasurement[] nest = Nest(12, 4, truth);
            nest[25 * 2].Confidence = 50;
            Assert.Equal(7 + 2, new CalCalc().QuickCompInsertion(nest, new TMapper(), new CompOut()));
            nest[25 * 2].Confidence = 99;
            Assert.Equal(20, new CalCalc().QuickCompInsertion(Nest(8, 4, truth), new TMapper(), new CompOut()));

            CalDriveFileMeasurement bad = nest[25 + 13 + 4];
            bad.Az += 3e-5;
            TMapper map = new TMapper();
            CompOut co = new CompOut();
            Assert.Equal(0, new CalCalc().QuickCompInsertion(nest, map, co));
            Assert.Equal(50.0, bad.Confidence);
            SameTerms(truth, map, 1e-6, QuickTerms);
        }

        // Full comp data: a rigid ring of `balls` balls around the scanner in `views` placements (each a
        // trihedral, front sites, back sites), then the two outside measurements, each of one ball pair
        // lined up with the beam (the near ball 1 m away).
        static void FullData(TMapper truth, int balls, int views, int[] d2, int[] cm, out CalDriveFileMeasurement[] inside,
            out CalDriveFileMeasurement[] outside, out CalDriveFileMeasurement[] extraOutside)
        {
            List<AsiPoint3D> ring = new List<AsiPoint3D>();
            for (int j = 0; j < balls; j++)
                ring.Add(new AzElRange(-Math.PI + (j + 0.5) * 2 * Math.PI / balls + 0.05 * Math.Sin(5 * j),
                    0.5 * Math.Cos(j * 2 * Math.PI / balls - Math.PI / balls), 2.0 + 0.1 * Math.Sin(2 * j)).ToAsiPoint3D());
            List<CalDriveFileMeasurement> all = new List<CalDriveFileMeasurement>();
            for (int n = 0; n < views; n++)
            {
                AsiTransformationMatrix place = new AsiTransformationMatrix();
                place.SetTransform(0.05 * Math.Cos(n), 0.02 * Math.Sin(2 * n), 0.05 * Math.Sin(n), 0.0, 2 * Math.PI * n / views + 0.05, 0.0);
                AsiPoint3D tri = new AzElRange(-Math.PI + (n + 0.5) * 2 * Math.PI / views, 0.1, 3.0).ToAsiPoint3D();
                CalDriveFileMeasurement t = RawReading(tri, tri, true, truth);
                t.TargetType = TargetType.TGT_TRIHEDRAL_110;
                all.Add(t);
                foreach (bool front in new[] { true, false })
                    foreach (AsiPoint3D b in ring)
                    {
                        AsiPoint3D p = place.Multiply(b);
                        CalDriveFileMeasurement m = front ? RawReading(p, p, true, truth) : BackSite(p, truth);
                        m.TargetType = TargetType.TGT_TOOLING_BALL_SHINY;
                        all.Add(m);
                    }
            }
            inside = all.ToArray();
            outside = Outside(truth, ring[d2[0]], ring[d2[1]]);
            extraOutside = Outside(truth, ring[cm[0]], ring[cm[1]]);
        }

        static CalDriveFileMeasurement[] Outside(TMapper truth, AsiPoint3D a, AsiPoint3D b)
        {
            double length = a.Distance(b);
            AsiPoint3D scanner = a + (a + new AsiPoint3D(-b.X, -b.Y, -b.Z)) / length;
            List<CalDriveFileMeasurement> all = new List<CalDriveFileMeasurement>();
            for (int k = 0; k < 4; k++)
                foreach (AsiPoint3D p in new[] { a, b })
                {
                    AsiPoint3D q = p + new AsiPoint3D(-scanner.X, -scanner.Y, -scanner.Z);
                    CalDriveFileMeasurement m = RawReading(q, q, true, truth);
                    m.TargetType = TargetType.TGT_TOOLING_BALL_SHINY;
                    all.Add(m);
                }
            return all.ToArray();
        }

        // Job 3b: full comp (no FBB/FCK, the caller's pair indices in CompOut) on 12 placements of a
        // 16-ball ring and two outside bars: return code 0, FinalValidate's full confidence, and the terms
        // that front/back sites and bar lengths fix come back. The tilt-like terms (Ax, Ay, A1/A3 a1 b1,
        // X0, Y0) are fixed by distances only up to a rigid rotation, so they are not compared.
        [Fact]
        public void FullFullComp_Recovers_The_Map()
        {
            TMapper truth = QuickTruth();
            truth.dAx = truth.dAy = 0;
            truth.dD2 = 1e-4;
            truth.dEl_ElC = 0.001;
            CalDriveFileMeasurement[] inside, outside, extra;
            FullData(truth, 16, 12, new[] { 0, 8 }, new[] { 9, 1 }, out inside, out outside, out extra);
            CompOut co = new CompOut { m_n1_d2 = 1, m_n2_d2 = 9, m_n1_cm = 10, m_n2_cm = 2, m_n1_x0y0 = 5, m_n2_x0y0 = 13 };
            TMapper map = new TMapper();
            Assert.Equal(0, new CalCalc().FullFullComp(inside, outside, extra, null, 0, map, co, 2, false));
            Assert.Equal(100, co.m_nConf);
            SameTerms(truth, map, 2e-6, "dD1", "dA1", "dA3", "dA2", "dEl_ElS", "dEl_2AzS", "dEl_2AzC", "dAz_AzS", "dAz_AzC", "dD2");
            SameTerms(truth, map, 2e-5, "dEl_ElC");
            Assert.True(co.m_dStdInside_f_out < 1e-6 && co.m_dStd2 < 1e-6 && co.m_dStd_cm < 1e-6 && co.m_dStdx0y0 < 1e-6);

            // With 8 placements there are not more bar pairs than NEQMIN (8): code 19, map not taken.
            FullData(truth, 16, 8, new[] { 0, 8 }, new[] { 9, 1 }, out inside, out outside, out extra);
            Assert.Equal(19, new CalCalc().FullFullComp(inside, outside, extra, null, 0, new TMapper(), co, 2, false));
        }
    }
}
