/*
 * Tests for the attribute text conversions of ConfigurationContainer, the static UnitManager
 * conversions, and the log4net-based Log wrapper. The container tests run under a culture with a
 * decimal comma, so the text must not follow the culture. UnitManager's units are shared static
 * state, so the unit test restores them in finally. The log test captures events with a
 * MemoryAppender, checks that TurnOff drops messages, and checks that SetRemotingUri rewrites the
 * sink of remoting appenders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using log4net.Appender;
using log4net.Core;
using Ralronix.Core.Configuration;
using Ralronix.Core.Math;
using Ralronix.Core.Util;
using Xunit;

namespace Ralronix.Tests.Core
{
    public class UtilTests
    {
        // Settings classes derive from the container (as Ralronix.MetrologyData's *ConfigData do).
        class Settings : ConfigurationContainer
        {
        }

        [Fact]
        public void Job4_configuration_container_reads_back_what_it_writes()
        {
            var settings = new Settings();
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var points = new List<Coord3D> { new Coord3D(1.5, 2, 3), new Coord3D(-4, 0.25, 6) };
                string text = settings.SerializeAttribute(points);
                // A list is written as its items, each followed by "@@", with each coordinate in
                // parentheses and dot decimals.
                Assert.Equal("(1.5,2,3)@@(-4,0.25,6)@@", text);
                // The cast makes xUnit compare the result item by item with the list.
                Assert.Equal(points, (ICollection<Coord3D>)settings.DeserializeAttribute(text, typeof(List<Coord3D>)));

                var pose = new Position3D(1, 2, 3, 0.5, 0, -0.5);
                Assert.Equal(pose, settings.DeserializeAttribute(settings.SerializeAttribute(pose), typeof(Position3D)));
                // The parser also takes spaces after the commas.
                Assert.Equal(pose, settings.DeserializeAttribute("Location (1, 2, 3) Rotation (0.5, 0, -0.5)", typeof(Position3D)));
                var named = new NamedCoord3D(7, 8, 9, "origin", true);
                Assert.Equal(named, (NamedCoord3D)settings.DeserializeAttribute(settings.SerializeAttribute(named), typeof(NamedCoord3D)));
                Assert.Equal(new Coord3D(1, 2, 3), settings.DeserializeAttribute("(1,2,3)", typeof(Coord3D)));

                Assert.Equal("0.125", settings.SerializeAttribute(0.125));
                Assert.Equal(0.125, settings.DeserializeAttribute("0.125", typeof(double)));
                Assert.Equal(true, settings.DeserializeAttribute("True", typeof(bool)));
                // Enum names are matched without regard to case, so "FEET" gives feet.
                Assert.Equal(UnitManager.Unit.feet, settings.DeserializeAttribute("FEET", typeof(UnitManager.Unit)));
                Assert.Equal(new[] { "a", "b" }, (ICollection<string>)settings.DeserializeAttribute(settings.SerializeAttribute(new[] { "a", "b" }), typeof(string[])));
                // Each int is followed by "@@", the same layout lists are written in.
                Assert.Equal(new[] { 3, 4 }, settings.DeserializeAttribute("3@@4@@", typeof(int[])));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void Configuration_container_error_paths()
        {
            var settings = new Settings();
            // Unknown names and types give null; malformed numbers throw, in lists too.
            Assert.Null(settings.DeserializeAttribute("yard", typeof(UnitManager.Unit)));
            Assert.Null(settings.DeserializeAttribute("x", typeof(Uri)));
            Assert.Throws<FormatException>(() => settings.DeserializeAttribute("1,5x", typeof(double)));
            // A bad element in a list surfaces wrapped in TargetInvocationException, so element
            // parsing goes through a reflective call.
            Assert.Throws<TargetInvocationException>(() => settings.DeserializeAttribute("(1,2,3)@@(a,b,c)@@", typeof(List<Coord3D>)));
            // Empty entries are skipped.
            Assert.Equal(new[] { 4, 5 }, settings.ParseArray<int>("@@4@@@@5@@"));
        }

        [Fact]
        public void Job4_unit_manager_converts_lengths_and_angles()
        {
            try
            {
                UnitManager.DefaultUnit = UnitManager.Unit.feet;
                UnitManager.TargetUnit = UnitManager.Unit.milimeter;
                // 2.5 ft is 30 in, which is 762 mm.
                Assert.Equal(762.0, UnitManager.UnitConvert(2.5), 9);
                Assert.Equal(2.5, UnitManager.UnitUnConvert(762.0), 9);
                Assert.Equal("[mm]", UnitManager.GetTargetUnit());
                UnitManager.DefaultUnit = UnitManager.Unit.inch;
                UnitManager.TargetUnit = UnitManager.Unit.meter;
                // 10 in is 0.254 m.
                Assert.Equal(0.254, UnitManager.UnitConvert(10), 9);

                UnitManager.DefaultUnitAng = UnitManager.UnitAng.radians;
                UnitManager.TargetUnitAng = UnitManager.UnitAng.degree;
                // π radians is 180 degrees, and the reverse call turns 90 degrees into π/2.
                Assert.Equal(180.0, UnitManager.UnitConvertAng(Math.PI), 9);
                Assert.Equal(Math.PI / 2, UnitManager.UnitUnConvertAng(90), 9);
                Assert.Equal("[°]", UnitManager.GetTargetUnitAng());
            }
            finally
            {
                // Both slots are reset to feet and radians so later tests do not see the units set
                // above.
                UnitManager.DefaultUnit = UnitManager.Unit.feet;
                UnitManager.TargetUnit = UnitManager.Unit.feet;
                UnitManager.DefaultUnitAng = UnitManager.UnitAng.radians;
                UnitManager.TargetUnitAng = UnitManager.UnitAng.radians;
            }
        }

        [Fact]
        public void Job4_log_writes_through_log4net_and_can_be_turned_off()
        {
            var memory = new MemoryAppender();
            // BasicConfigurator attaches the MemoryAppender to the root logger, so it also sees
            // other loggers' events.
            log4net.Config.BasicConfigurator.Configure(memory);
            var log = new Log("Ralronix.Tests.Core.Job4");
            // Events are filtered by this logger's name to leave out events from other code
            // logging to the root.
            Func<string[]> mine = () => memory.GetEvents()
                .Where(e => e.LoggerName == "Ralronix.Tests.Core.Job4")
                .Select(e => e.Level.Name + " " + e.RenderedMessage).ToArray();

            log.Info("one");
            log.Error("two", new InvalidOperationException("why"));
            log.TurnOff();
            log.Fatal("hidden");
            log.TurnOn();
            log.Warn("three");
            // Fatal, written between TurnOff and TurnOn, is missing, and the later Warn shows
            // logging is back on.
            Assert.Equal(new[] { "INFO one", "ERROR two", "WARN three" }, mine());
            // The exception passed to Error stays on the logging event.
            Assert.Equal("why", memory.GetEvents().First(e => e.RenderedMessage == "two").ExceptionObject.Message);

            // Remoting appenders are pointed at the given sink.
            var remote = new RemotingAppender { Sink = "tcp://127.0.0.1:1/Old", Layout = new log4net.Layout.SimpleLayout() };
            var repository = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
            var quiet = (log4net.Repository.Hierarchy.Logger)repository.GetLogger("Ralronix.Tests.Core.NothingLogsHere");
            quiet.AddAppender(remote);
            try
            {
                log.SetRemotingUri("tcp://127.0.0.1:1");
                // SetRemotingUri replaces the old path with "/LoggingSink" after the given base.
                Assert.Equal("tcp://127.0.0.1:1/LoggingSink", remote.Sink);
                log.Flush();
                // After Flush the appender's BufferSize reads 1.
                Assert.Equal(1, remote.BufferSize);
            }
            finally
            {
                // Removing the appender in finally keeps it off the shared repository for later
                // tests.
                quiet.RemoveAppender(remote);
            }
        }
    }
}
