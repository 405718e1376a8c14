/*
 * Drives BrivaBex's main window through FormDriver against a SurveyorServer running on loopback.
 * Each test writes its frames to a temporary file, starts the server on a free discovery port and
 * an ephemeral TCP port, and opens the form in a using block so the driver closes its clients,
 * listener and window. It then stops the server and deletes the file in a finally block. Handlers
 * are called by name, and results are read from the list views and the log text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

using Xunit;

namespace Ralronix.Tests.BrivaBex
{
    /// <summary>
    /// BrivaBex's window against the surveyor stand-in: discovery, connect, frames, monitoring with
    /// plain and context updates, reference frame, remove and close.
    /// </summary>
    [Collection("WinForms")]
    public class FormWithSurveyorTests
    {
        /// <summary>
        /// A free UDP port among the 8000-8049 that BrivaBex's discovery asks.
        /// </summary>
        private static int FreeDiscoveryPort()
        {
            // Each port is tried by binding a UdpClient to it; leaving the using block releases
            // the socket, so the server can bind the same port next.
            for (int port = 8000; port < 8050; port++)
            {
                try
                {
                    using (new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
                    {
                        return port;
                    }
                }
                catch (SocketException)
                {
                }
            }
            // Reached only when every port from 8000 to 8049 threw on bind.
            throw new InvalidOperationException("no free discovery port");
        }

        private static void Select(ListView list, string text)
        {
            // Clearing first keeps an earlier selection from staying selected alongside the named
            // item.
            list.SelectedItems.Clear();
            // Column 1 holds the frame name; First throws if no item has it.
            list.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == text).Selected = true;
        }

        /// <summary>
        /// The numbers of the last "Point sent to SA:" line of the frame, rounded.
        /// </summary>
        private static double[] LastSA(FormDriver driver, string frame)
        {
            // The trailing comma stops "Probe1" from matching lines for a frame such as "Probe10".
            string prefix = "Point sent to SA:" + frame + ",";
            string line = driver.Log.Split('\n').Last(l => l.StartsWith(prefix));
            // Rounding to six places lets values like -89.9999999 compare equal to -90.
            return line.Substring(prefix.Length).Trim().Split(',')
                .Select(v => System.Math.Round(double.Parse(v), 6)).ToArray();
        }

        [Fact]
        public void FindsTheStandIn_MonitorsItsFrames_RelativeToTheReference()
        {
            string frames = Path.GetTempFileName();
            // Each line is a name, three position values and three rotations, the last about z.
            File.WriteAllText(frames, "Probe1 1 2 3 0 0 0\nRef1 1 0 0 0 0 90\n");
            SurveyorServer.Server server = new SurveyorServer.Server(frames,
                new IPEndPoint(IPAddress.Loopback, FreeDiscoveryPort()), new IPEndPoint(IPAddress.Loopback, 0), 20);
            server.Start();
            try
            {
                using (FormDriver driver = new FormDriver())
                {
                    ListView servers = driver.Get<ListView>("listViewFoundServers");
                    ListView available = driver.Get<ListView>("listViewAvailableFrames");
                    ListView monitoring = driver.Get<ListView>("listViewMonitoringFrames");

                    driver.Click("buttonRefresh_Click");
                    // Discovery replies arrive asynchronously, so the list is polled; each item's
                    // Tag holds the endpoint of the server that answered.
                    FormDriver.WaitFor(() => servers.Items.Cast<ListViewItem>().Any(i => server.LocalEndPoint.Equals(i.Tag)));
                    servers.Items.Cast<ListViewItem>().First(i => server.LocalEndPoint.Equals(i.Tag)).Selected = true;
                    driver.Click("buttonConnect_Click");
                    // The available list shows the frames in file order as soon as the connect
                    // handler returns.
                    Assert.Equal(new[] { "Probe1", "Ref1" }, available.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

                    // Ref1 stands at (1,0,0) turned 90 degrees about z, so Probe1 at (1,2,3) lies at
                    // (2,0,3) in it, turned -90 degrees.
                    Select(available, "Ref1");
                    driver.Click("buttonSetReference_Click");
                    Select(available, "Probe1");
                    driver.Click("buttonAdd_Click");
                    Assert.Equal("Probe1", monitoring.Items[0].SubItems[1].Text);
                    FormDriver.WaitFor(() => driver.Log.Contains("Point sent to SA:Probe1"));
                    // Worked out: (1,2,3) minus (1,0,0) gives (0,2,3); turning by -90 degrees
                    // about z maps (x,y) to (y,-x), so the result is (2,0,3) with rz -90.
                    Assert.Equal(new double[] { 2, 0, 3, 0, 0, -90 }, LastSA(driver, "Probe1"));
                    Assert.Contains("Reference Frame 'Ref1' moved to", driver.Get<TextBox>("textBoxLogRef").Text);

                    // Without the reference, and through frame-context updates (UseFrameContext).
                    driver.Click("buttonRemoveReference_Click");
                    Select(monitoring, "Probe1");
                    driver.Click("buttonRemove_Click");
                    Assert.Equal(0, monitoring.Items.Count);
                    // The log is cleared so that the referenced lines from above cannot satisfy
                    // the wait below.
                    driver.Click("buttonClearLog_Click");
                    // The private flag is set through reflection so that this second add uses
                    // frame-context updates.
                    typeof(global::BrivaBex.FormAvailableFrames).GetField("_useFrameContext",
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(driver.Form, true);
                    Select(available, "Probe1");
                    driver.Click("buttonAdd_Click");
                    // The filter first holds the referenced poses back as outliers, until the frame
                    // counts as moved.
                    FormDriver.WaitFor(() => driver.Log.Contains("Point sent to SA:Probe1") &&
                        LastSA(driver, "Probe1").SequenceEqual(new double[] { 1, 2, 3, 0, 0, 0 }));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the ports and the temporary file are
                // released.
                server.Stop();
                File.Delete(frames);
            }
        }

        [Fact]
        public void RefreshFrames_KeepsAFrameAvailable_WhoseNameStartsAMonitoredOne()
        {
            string frames = Path.GetTempFileName();
            // "Probe1" is a prefix of "Probe10", which is the frame monitored below.
            File.WriteAllText(frames, "Probe1 1 2 3 0 0 0\nProbe10 1 2 3 0 0 0\n");
            SurveyorServer.Server server = new SurveyorServer.Server(frames,
                new IPEndPoint(IPAddress.Loopback, FreeDiscoveryPort()), new IPEndPoint(IPAddress.Loopback, 0), 20);
            server.Start();
            try
            {
                using (FormDriver driver = new FormDriver())
                {
                    ListView available = driver.Get<ListView>("listViewAvailableFrames");
                    // Connects the client directly, so the test does not depend on discovery.
                    driver.Get<global::Ralronix.IST.iGPS.PublicInterface.SurveyorClient>("surveyorClient").Connect(server.LocalEndPoint);
                    driver.Click("buttonRefreshFrames_Click");
                    Select(available, "Probe10");
                    driver.Click("buttonAdd_Click");

                    driver.Click("buttonRefreshFrames_Click");
                    // After the refresh, Probe10 is gone from the list because it is monitored,
                    // while Probe1 stays despite matching its prefix.
                    Assert.Equal(new[] { "Probe1" }, available.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                }
            }
            finally
            {
                server.Stop();
                File.Delete(frames);
            }
        }
    }
}
