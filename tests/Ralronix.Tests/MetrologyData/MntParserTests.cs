/*
 * Tests the MNT parsers that read frame files and monument files into a MetrologySetupData. The
 * data files sit beside this source file and are found through CallerFilePath. One test parses
 * valid files under a culture that uses a decimal comma and checks the values in feet, and how
 * monuments are taken out of the detectors. The other tests write faulty files to unique temporary
 * paths and check that the parse throws with a given message and leaves the setup as it was.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Ralronix.Core.Math;
using Ralronix.MetrologyData.SetupData;
using Ralronix.MetrologyData.SetupData.Parsers;
using Xunit;

namespace Ralronix.Tests.MetrologyData
{
    public class MntParserTests
    {
        static string DataFile(string name, [CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), name);
        }

        [Fact]
        public void FrameAndMonumentFilesParseIntoTheSetupInFeet()
        {
            MetrologySetupData setup = new MetrologySetupData();
            // The thread culture is saved and restored in finally, so the de-DE setting cannot
            // leak into later tests on the same thread.
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            // Numbers are read alike under a culture with a decimal comma.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                new ParserMNTFileFrame().Parse(DataFile("Probe.1.mnt"), setup);
                new ParserMNTFileMonument().Parse(DataFile("Monuments.mnt"), setup);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }

            // The frame is named after the file, without its folder and its extension.
            IFrameSetupData frame = setup.Frames["Probe.1"];
            // This value is compared exactly, while the converted lengths further down are
            // compared to 9 decimal places.
            Assert.Equal(25.5, frame.RapidUpdateRate);
            Assert.Equal(new Coord3D(1, 0, -2), frame.TipPoint);
            Assert.True(frame.ValidTipPoint);
            Assert.Equal(new Coord3D(0, 0, 1), frame.ReferencePosition);
            Assert.Equal(new Position3D(1, 0, 0, 0, 0, 1), frame.DetectorPositions["D1"]);
            Assert.Equal(3, frame.DetectorPositions.Count);
            Assert.Equal(new[] { 1.0, 1.0, 1.0 }, frame.PointFits);
            Assert.True(frame.RapidUpdate);
            Assert.Equal(2, frame.OutlierCount);
            Assert.Equal("Target1", frame.FrameTargets[0].Name);
            // The expected Z is 3/12.0, which is 0.25 feet; it is compared to 9 decimal places
            // because a converted value can carry rounding error.
            Assert.Equal(3 / 12.0, frame.FrameTargets[0].Z, 9);

            // D1 is also a monument, so it leaves the detectors.
            Assert.Equal(new[] { "D2", "D3" }, setup.Detectors.Keys);
            IMonumentSetupData monument = setup.Monuments["M1"];
            Assert.Equal(1.0, monument.Position.X, 9);
            // D1 became a monument, taken from its detector position, so it is looked up under
            // Monuments.
            Assert.Equal(2.0, setup.Monuments["D1"].Position.Y, 9);
            Assert.Equal(20.0, monument.MeasuredTemp, 9);
            Assert.Equal(21.0, monument.CurrentTemp);
            Assert.Equal(0.0000116, monument.CET);
        }

        [Fact]
        public void FaultyMonumentFileLeavesTheMonumentsAndDetectorsAsTheyWere()
        {
            MetrologySetupData setup = new MetrologySetupData();
            new ParserMNTFileFrame().Parse(DataFile("Probe.1.mnt"), setup);
            new ParserMNTFileMonument().Parse(DataFile("Monuments.mnt"), setup);
            // A Guid in the name keeps each run's file unique; it is deleted in finally even when
            // an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "Bad" + Guid.NewGuid().ToString("N") + ".mnt");
            // The lines for M1 and D2 are valid and the M3 line has "x" for Y, so the parse fails
            // only after earlier lines were read.
            File.WriteAllText(file, "MOUNT VER1\nT M1 1 0 0 0 0 1\nT D2 1 0 0 0 0 1\nT M3 1 x 0 0 0 1\n");
            try
            {
                Exception ex = Assert.ThrowsAny<Exception>(() => new ParserMNTFileMonument().Parse(file, setup));
                Assert.Contains("M3: Y has a wrong format", ex.Message);
                Assert.Equal(new[] { "M1", "D1" }, setup.Monuments.Keys);
                // D2 is still a detector, so the valid D2 line read before the failure was not
                // applied either.
                Assert.Equal(new[] { "D2", "D3" }, setup.Detectors.Keys);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The cases in turn are: no Scale before a frame line, a point fit count that does not
        /// match the detectors, an unknown unit, an unparsable number, and a missing MOUNT header.
        /// </summary>
        [Theory]
        [InlineData("MOUNT VER1\nF D1 1 0 0 0 0 1\n", "Scale is not set")]
        [InlineData("MOUNT VER1\nScale ft\nF D1 1 0 0 0 0 1\nPointFit 1 1\n", "Number of point fit data")]
        [InlineData("MOUNT VER1\nScale yd\n", "Unknown unit")]
        [InlineData("MOUNT VER1\nScale ft\nF D1 1 x 0 0 0 1\n", "D1: Y has a wrong format")]
        [InlineData("VER2\nScale ft\n", "MOUNT VER# is missing")]
        public void FaultyFrameFileIsRefusedAndAddsNoFrame(string content, string message)
        {
            string file = Path.Combine(Path.GetTempPath(), "Bad" + Guid.NewGuid().ToString("N") + ".mnt");
            File.WriteAllText(file, content);
            try
            {
                MetrologySetupData setup = new MetrologySetupData();
                Exception ex = Assert.ThrowsAny<Exception>(() => new ParserMNTFileFrame().Parse(file, setup));
                Assert.Contains(message, ex.Message);
                // A refused file must add no frame at all.
                Assert.Empty(setup.Frames);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
