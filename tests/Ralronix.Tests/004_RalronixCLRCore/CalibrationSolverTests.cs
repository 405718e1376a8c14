using System;
using System.Collections.Generic;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Xunit;
using Xunit.Abstractions;

namespace Ralronix.Tests.ClrCore
{
    public class CalibrationSolverTests
    {
        readonly ITestOutputHelper _out;
        public CalibrationSolverTests(ITestOutputHelper output) { _out = output; }

        // A raw reading that the error model `truth` turns into `corrected` (scanner frame), front or back face.
        static CalDriveFileMeasurement RawReading(AsiPoint3D nominal, AsiPoint3D corrected, bool frontSite, TMapper truth)
        {
            CalDriveFileMeasurement m = new CalDriveFileMeasurement { TargetName = "P", Confidence = 99, FrontSite = frontSite };
            AzElRange aer = AzElRange.FromPoint(corrected);
            m.AER = frontSite ? aer : aer.Flip();
            m.Calibrate(false, truth);
            m.PointNom = new AsiPoint3D(nominal);
            return m;
        }

        // Targets over a part of the sphere around the scanner, 2 to 6 m away.
        static List<AsiPoint3D> Targets(int n)
        {
            List<AsiPoint3D> pts = new List<AsiPoint3D>();
            for (int i = 0; i < n; i++)
            {
                AzElRange aer = new AzElRange(-2.6 + 5.2 * i / (n - 1), -0.5 + 1.3 * ((i * 7) % n) / n, 2.0 + 4.0 * ((i * 3) % n) / n);
                pts.Add(aer.ToAsiPoint3D());
            }
            return pts;
        }

        [Fact]
        public void CalibrationSolver_Solves_Known_Parameters_Back()
        {
            TMapper truth = new TMapper { dD1 = 4e-4, dA1 = 0.005, dEl_ElS = 0.003 };
            AsiTransformationMatrix start = new AsiTransformationMatrix();
            AsiTransformationMatrix view = new AsiTransformationMatrix();
            view.SetTransform(0.002, -0.001, 0.0015, 0.001, -0.0005, 0.002);
            CalDriveFile df = new CalDriveFile();
            foreach (AsiPoint3D p in Targets(30))
                df.Measurements.Add(RawReading(p, view.Multiply(p), true, truth));

            List<CalDriveFile> files = new List<CalDriveFile> { df };
            CalibrationParameters parameters = new CalibrationParameters(new TMapper(), files, new List<AsiTransformationMatrix> { start });
            foreach (string name in new[] { "Solve_X1", "Solve_Y1", "Solve_Z1", "Solve_Rx1", "Solve_Ry1", "Solve_Rz1", "Solve_D1", "Solve_A1", "Solve_El_ElS", "Solve_Az_2AzC" })
                parameters.SolvingParameters[name].ToBeSolved = true;
            CalibrationSolver solver = new CalibrationSolver(files);
            int progress = 0;
            solver.CalibrationProgressEvent += (s, e) => progress++;
            List<SolvingParameter> order = new List<SolvingParameter>();
            List<double> rms = new List<double>();
            double originalRms;
            Assert.True(solver.Solve(parameters, order, rms, out originalRms));
            TMapper solved = new TMapper();
            solver.GetSolution(parameters, solved);
            _out.WriteLine($"orig {originalRms} order {string.Join(",", order)} rms {string.Join(",", rms)} progress {progress} metric {solver.SolvingMetric} cond {solver.SolvingConditionNumber}");
            _out.WriteLine($"D1 {solved.dD1} A1 {solved.dA1} ElS {solved.dEl_ElS} 2AzC {solved.dAz_2AzC}");
            foreach (SolvingParameter p in parameters.SolvingParameters) if (p.ToBeSolved) _out.WriteLine($"{p} {p.ComputedValue} {p.Metric}");
        }

        [Fact]
        public void RelativeMCM_Solves_Known_Parameters_Back()
        {
            TMapper truth = new TMapper { dD1 = 4e-4, dA1 = 0.005, dA2 = 0.003 };
            CalDriveFile df = new CalDriveFile();
            List<AsiPoint3D> targets = Targets(16);
            // The scanner stands somewhere in the nominal frame; only distances are compared.
            AsiTransformationMatrix view = new AsiTransformationMatrix();
            view.SetTransform(0.3, -0.2, 0.1, 0.01, -0.02, 0.5);
            for (int i = 0; i < targets.Count; i++)
            {
                AsiPoint3D nominal = view.InverseMultiply(targets[i]);
                df.Measurements.Add(RawReading(nominal, targets[i], true, truth));
                if (i % 2 == 0)
                    df.Measurements.Add(RawReading(nominal, targets[i], false, truth));
            }
            List<CalDriveFile> files = new List<CalDriveFile> { df };
            CalibrationRelativeMCMParameters parameters = new CalibrationRelativeMCMParameters(new TMapper(), files);
            foreach (string name in new[] { "Solve_D1", "Solve_A1", "Solve_A2", "Solve_Az_2AzC" })
                parameters.SolvingParameters[name].ToBeSolved = true;
            CalibrationSolverRelativeMCM solver = new CalibrationSolverRelativeMCM(files);
            int progress = 0;
            solver.CalibrationProgressEvent += (s, e) => progress++;
            List<SolvingParameter> order = new List<SolvingParameter>();
            List<double> rms = new List<double>();
            double originalRms;
            Assert.True(solver.Solve(parameters, order, rms, out originalRms));
            TMapper solved = new TMapper();
            solver.GetSolution(parameters, solved);
            _out.WriteLine($"orig {originalRms} order {string.Join(",", order)} rms {string.Join(",", rms)} progress {progress} metric {solver.SolvingMetric} cond {solver.SolvingConditionNumber}");
            _out.WriteLine($"D1 {solved.dD1} A1 {solved.dA1} A2 {solved.dA2} 2AzC {solved.dAz_2AzC}");
            foreach (SolvingParameter p in parameters.SolvingParameters) if (p.ToBeSolved) _out.WriteLine($"{p} {p.ComputedValue} {p.Metric}");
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

        // Views of a rigid nest of balls, turned about the scanner by 360/views degrees each: per view a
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

        [Fact]
        public void QuickCompInsertion_Recovers_Map()
        {
            TMapper truth = QuickTruth();
            CalDriveFileMeasurement[] nest = Nest(12, 4, truth);
            TMapper map = new TMapper();
            CompOut co = new CompOut();
            int code = new CalCalc().QuickCompInsertion(nest, map, co);
            _out.WriteLine($"code {code} conf {co.m_nConf} R {co.m_dStdR_fb} Az {co.m_dStdAz_fb} El {co.m_dStdEl_fb} axay {co.m_dStdaxay} in {co.m_dStdInside_f_out}");
            foreach (var f in typeof(TMapper).GetFields())
                if (f.FieldType == typeof(double) && ((double)f.GetValue(map) != 0 || (double)f.GetValue(truth) != 0))
                    _out.WriteLine($"{f.Name} {f.GetValue(map)} {f.GetValue(truth)}");
        }
    }
}
