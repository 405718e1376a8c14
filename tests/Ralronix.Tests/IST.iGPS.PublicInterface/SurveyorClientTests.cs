/*
 * Runs SurveyorClient end to end against a SurveyorServer.Server that replays frames.txt from
 * beside this source file. The client first finds the server through TcpConnection.FindServers on
 * a loopback UDP endpoint. It then connects, reads the frame list and positions, subscribes to
 * position and context updates, unsubscribes, reads the complete status, and finally sees the
 * connection drop when the server stops. WaitFor polls conditions that callbacks on other threads
 * make true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using Ralronix.IST.iGPS.PublicInterface;
using Ralronix.MetrologyData.StatusData;
using Xunit;

namespace Ralronix.Tests.IST.iGPS.PublicInterface
{
    public class SurveyorClientTests
    {
        static string FramesFile([CallerFilePath] string source = "")
        {
            // CallerFilePath supplies this source file's build-time path, so the data file is read
            // beside the source rather than from the output folder.
            return Path.Combine(Path.GetDirectoryName(source), "frames.txt");
        }

        static int FreeUdpPort()
        {
            // Binding port 0 makes the system pick a free port; the probe socket is released again
            // as soon as the number has been read.
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }

        static bool WaitFor(Func<bool> condition)
        {
            // Polls every 10 ms for up to 5 seconds; the final check decides the result, so a
            // condition that turns true right at the deadline still passes.
            DateTime deadline = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < deadline)
            {
                Thread.Sleep(10);
            }
            return condition();
        }

        [Fact]
        public void ClientFindsServerAndReceivesFramesUntilUnregisteredAndSeesTheConnectionLost()
        {
            IPEndPoint group = new IPEndPoint(IPAddress.Loopback, FreeUdpPort());
            // The server's own TCP endpoint uses port 0, so its chosen port is read back through
            // LocalEndPoint.
            SurveyorServer.Server server = new SurveyorServer.Server(FramesFile(), group, new IPEndPoint(IPAddress.Loopback, 0), 20);
            server.Start();
            SurveyorClient client = new SurveyorClient();
            bool stopped = false;
            try
            {
                IPEndPoint found = null;
                // The callback can fire on another thread after FindServers returns, so the test
                // waits for found rather than reading it at once.
                TcpConnection.FindServers(group, delegate(string host, IPEndPoint address) { found = address; }, 3000, 1);
                Assert.True(WaitFor(() => found != null));
                Assert.Equal(server.LocalEndPoint, found);

                Exception lost = null;
                client.ConnectionLostEvent += delegate(SurveyorClient sender, Exception ex) { lost = ex; };
                client.Connect(found);

                Assert.Equal(new[] { "Probe1", "Probe2" }, client.GetAvailableFrames());
                Position3D position = client.GetFramePosition("Probe2");
                Assert.Equal(new Position3D(-4, 5, 6, 90, 0, 0), position);
                // An unknown frame name yields null, not an exception.
                Assert.Null(client.GetFramePosition("NoSuchFrame"));

                List<Position3D> updates = new List<Position3D>();
                List<FrameStatusContextData> contexts = new List<FrameStatusContextData>();
                client.RegisterForFrameUpdates(new[] { "Probe1" }, delegate(string name, Position3D p)
                {
                    Assert.Equal("Probe1", name);
                    // Callbacks run off the test thread, so every access to the lists takes the
                    // same lock.
                    lock (updates) updates.Add(p);
                });
                client.RegisterForFrameContextUpdates(new[] { "Probe2" }, delegate(string name, FrameStatusContextData c)
                {
                    lock (contexts) contexts.Add(c);
                    // A failing callback must not end the connection.
                    throw new InvalidOperationException("callback failure");
                });
                // At least two updates are awaited so that both positions replayed for Probe1 can
                // be seen.
                Assert.True(WaitFor(() => { lock (updates) return updates.Count >= 2; }));
                Assert.True(WaitFor(() => { lock (contexts) return contexts.Count >= 2; }));
                lock (updates)
                {
                    Assert.Contains(new Position3D(1, 2, 3, 0, 0, 0), updates);
                    Assert.Contains(new Position3D(1.5, 2.5, 3.5, 0, 0, 10), updates);
                }
                FrameStatusContextData context = contexts[0];
                Assert.Equal("Probe2", context.FrameName);
                Assert.False(context.Moving);
                Assert.Equal(new Coord3D(-4, 5, 6), context.FramePosition);
                Assert.Equal(SurveyorServer.Server.CalibratedTransmitters, context.SystemStatus.CalibratedTransmitters);

                // After unregistering, the first pause lets updates already in flight arrive; the
                // counts taken then must not grow during the second pause.
                client.UnRegisterForFrameUpdates(new[] { "Probe1", "Probe2" });
                Thread.Sleep(200);
                int updateCount, contextCount;
                lock (updates) updateCount = updates.Count;
                lock (contexts) contextCount = contexts.Count;
                Thread.Sleep(200);
                lock (updates) Assert.Equal(updateCount, updates.Count);
                lock (contexts) Assert.Equal(contextCount, contexts.Count);

                IMetrologyDeviceStatus status = client.GetCompleteStatusData();
                Assert.Equal(new[] { "Probe1", "Probe2" }, status.Frames.Keys);
                Assert.Equal(FrameStableStatus.Stable, status.Frames["Probe2"].Status);
                Assert.Equal(SurveyorServer.Server.CalibratedTransmitters, status.CalibratedTransmitters);

                // The flag keeps the finally block from stopping the server a second time.
                server.Stop();
                stopped = true;
                // Seen at once, with no request waiting out its timeout.
                Assert.True(WaitFor(() => lost != null));
            }
            finally
            {
                // Runs on every path so that a failed assertion still closes the client and the
                // server.
                client.Disconnect();
                if (!stopped)
                {
                    server.Stop();
                }
            }
        }
    }
}
