/*
 * Loads Surveyor.config from the folder of this source file through SurveyorConfigurationManager,
 * then checks values from each of its lists. One test loads it under a culture that uses a decimal
 * comma, so decimal values must still come out the same. The other feeds the same loaded data
 * twice into setup records and expects each name to appear once.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Ralronix.Core.Math;
using Ralronix.MetrologyData;
using Ralronix.MetrologyData.Configuration;
using Ralronix.MetrologyData.SetupData;
using Xunit;

namespace Ralronix.Tests.MetrologyData
{
    public class SurveyorConfigurationTests
    {
        static string DataFile(string name, [CallerFilePath] string source = "")
        {
            // CallerFilePath supplies this file's path at compile time, so "Surveyor.config"
            // resolves next to the source rather than in the build output.
            return Path.Combine(Path.GetDirectoryName(source), name);
        }

        [Fact]
        public void ManagerLoadsEveryListOfTheSurveyorSection()
        {
            SurveyorConfigurationManager manager = SurveyorConfigurationManager.NewInstance;
            // The thread's culture is restored in finally so that later code on this thread is
            // unaffected, even if Open throws.
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            // Numbers are read alike under a culture with a decimal comma.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Only Open runs under de-DE, and the assertions that follow run with the original
                // culture.
                manager.Open(DataFile("Surveyor.config"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }

            Assert.Equal(new[] { "D1", "D2" }, manager.Detectors.Select(d => d.Name));
            Assert.Equal("PCE1", manager.Detectors[0].PCEName);

            FrameConfigData frame = manager.Frames.Single();
            Assert.Equal("Probe1", frame.Name);
            // 40.5 is expected even though the file was read under a decimal comma culture.
            Assert.Equal(40.5, frame.RapidUpdateRate);
            Assert.Equal(new Coord3D(0, 0, -2), frame.TipPoint);
            Assert.Equal(new[] { 1.0, 0.5 }, frame.PointFits);
            Assert.Equal((ushort)1234, frame.LaserMT);
            Assert.Equal((ushort)56, frame.StrobMT);
            Assert.Equal(new Position3D(1.5, 0, 0, 0, 0, 1), frame.DetectorPositions["D1"]);
            Assert.Equal(new Position3D(1, 2, 3, 4, 5, 6), frame.DetectorPositions["D2"]);

            MonumentConfigData monument = manager.Monuments.Single();
            Assert.Equal(new Position3D(1, 2, 3, 0, 0, 1), monument.Position);
            Assert.Equal(0.0000116, monument.CET);

            PCEConfigData pce = manager.Pces.Single();
            Assert.Equal(PCEType.MuxBlackSun, pce.PCEType);
            Assert.Equal(5000, pce.TcpPort);
            Assert.Equal(1, pce.Detectors["D2"].DetectorChannel);

            TransmitterConfigData transmitter = manager.Transmitters.Single();
            Assert.Equal(TransmitterType.Phoenix, transmitter.Type);
            Assert.Equal(new[] { 3, 4 }, transmitter.AgentIDs);
            Assert.Equal(new Coord3D(0, 0, 10), transmitter.Position);

            WatcherConfigData watcher = manager.WatcherAgents.Single();
            Assert.Equal(7, watcher.AgentID);
            Assert.Equal(new[] { "T1", "T2" }, watcher.Transmitters);

            UserConfigConfigData user = manager.UserConfig.Single();
            Assert.True(user.UseBundling);
            Assert.Equal(9000, user.FrameManagerPort);
            Assert.Equal("Ref1", user.ReferenceFrameName);
        }

        [Fact]
        public void SetupRecordsUpdatedTwiceFromTheSameDataHoldEachNameOnce()
        {
            SurveyorConfigurationManager manager = SurveyorConfigurationManager.NewInstance;
            manager.Open(DataFile("Surveyor.config"));
            WatchAgentData agent = new WatchAgentData();
            TransmitterData transmitter = new TransmitterData();
            // Two passes over identical data should leave each record as it was after one pass.
            for (int i = 0; i < 2; i++)
            {
                agent.UpdateData(manager.WatcherAgents.Single());
                transmitter.UpdateData(manager.Transmitters.Single());
            }
            // Each name appearing once shows that the second update did not append duplicates.
            Assert.Equal(new[] { "PCE1" }, agent.PCEs);
            Assert.Equal(new[] { "T1", "T2" }, agent.Transmitters);
            Assert.Equal(new[] { 3, 4 }, transmitter.AgentIDs);
        }
    }
}
