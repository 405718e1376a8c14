/*
 * Drives BrivaBex's main window with FormDriver by calling its private handlers by name, and
 * checks the effects on controls, the log, result.txt, the status window, the serial port,
 * data-out clients and the GPS2VDI log. Poses go in through FrameUpdate or FrameContext_Update.
 * Messages sent to a data-out client are read back one at a time and compared with text built by
 * Pose. Being in the WinForms collection keeps these tests from running in parallel with the other
 * tests in it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;

using BrivaBex;
using Ralronix.Core.Math;
using Ralronix.MetrologyData.StatusData;
using Xunit;

namespace Ralronix.Tests.BrivaBex
{
    /// <summary>
    /// The jobs of BrivaBex's main window, fed through its own update path (FrameUpdate, as the
    /// surveyor client calls it) and its handlers.
    /// </summary>
    [Collection("WinForms")]
    public class FormAvailableFramesTests
    {
        private static string Pose(string prefix, string frame, double x, double y, double z, double rx, double ry, double rz)
        {
            // Default double formatting with no padding; for example, Pose("C,", "Probe1", 2, 3,
            // 4, 0, 0, 0) gives C,Probe1,2,3,4,0,0,0.
            return string.Format("{0}{1},{2},{3},{4},{5},{6},{7}", prefix, frame, x, y, z, rx, ry, rz);
        }

        [Fact]
        public void Update_IsScaledToTheUnit_LoggedToSA_AndColoursTheStatusWindow()
        {
            using (FormDriver driver = new FormDriver())
            {
                // Client=SA in the settings ticks the SA output at start.
                Assert.True(driver.Get<CheckBox>("checkBoxSA").Checked);
                driver.Get<ComboBox>("comboBoxUnit").SelectedIndex = 2; // mm

                // Poses arrive in feet; at 304.8 mm per foot, 1, 2 and 0.5 become 304.8, 609.6 and
                // 152.4, while the angles are not scaled.
                driver.Call("FrameUpdate", "Probe1", new Position3D(1, 2, 0.5, 0, 0, 90));

                string line = Pose("", "Probe1", 304.8, 609.6, 152.4, 0, 0, 90);
                // result.txt is read from the current directory and, with trailing whitespace
                // trimmed, holds exactly this one line.
                Assert.Equal(line, File.ReadAllText("result.txt").TrimEnd());
                Assert.Contains("Point sent to SA:" + line, driver.Log);
                Assert.True(driver.Get<Form1>("_statusForm").Visible);
                // A valid pose shows the status window, coloured green.
                Assert.Equal(Color.Green, driver.Get<Form1>("_statusForm").BackColor);

                // A pose whose position is NaN turns the window red.
                driver.Call("FrameUpdate", "Probe1", new Position3D(double.NaN, double.NaN, double.NaN, 0, 0, 0));
                Assert.Equal(Color.Red, driver.Get<Form1>("_statusForm").BackColor);

                driver.Click("buttonClearLog_Click");
                Assert.Equal(string.Empty, driver.Log);
            }
        }

        [Fact]
        public void ContextUpdate_ColoursTheStatusWindowByItsOwnAccuracy()
        {
            using (FormDriver driver = new FormDriver())
            {
                FrameStatusContextData context = new FrameStatusContextData("Probe1", false, 0, new Coord3D(1, 2, 3), new Coord3D());
                context.SystemStatus.CalibratedTransmitters = 3;
                // A tip-filter point located at a resolution of 2e-4 is low accuracy.
                context.TipFilterPoint = new FrameFilterTip(true, true, 2e-4, new Coord3D(1, 2, 3));
                driver.Call("FrameContext_Update", "Probe1", context);
                // The two calls differ only in the tip point, so it alone decides between yellow
                // and green here.
                Assert.Equal(Color.Yellow, driver.Get<Form1>("_statusForm").BackColor);

                // A tip point with its first flag false and a resolution of zero gives green.
                context.TipFilterPoint = new FrameFilterTip(false, true, 0, new Coord3D());
                driver.Call("FrameContext_Update", "Probe1", context);
                Assert.Equal(Color.Green, driver.Get<Form1>("_statusForm").BackColor);
            }
        }

        [Fact]
        public void TrayMenu_SettingsShowsTheHiddenWindow_CloseClosesIt()
        {
            using (FormDriver driver = new FormDriver())
            {
                // A tray icon without an icon is never shown in the tray.
                Assert.Equal(new Size(16, 16), driver.Get<NotifyIcon>("MetrologyDP").Icon.Size);
                // Minimising hides the window (Xvfb has no window manager to minimise it).
                driver.Form.Hide();
                // Settings must show the hidden window again and leave it in the Normal state.
                driver.Click("mnuSettings_Click");
                Assert.True(driver.Form.Visible);
                Assert.Equal(FormWindowState.Normal, driver.Form.WindowState);

                driver.Click("mnuClose_Click");
                // Close disposes the form rather than only hiding it.
                Assert.True(driver.Form.IsDisposed);
            }
        }

        [Fact]
        public void SerialSettingsBox_ListsThePorts_ShowsTheSelectedPortsSettings_AndAppliesTheChosenOnesOnOpening()
        {
            using (FormDriver driver = new FormDriver())
            {
                ComboBox ports = driver.Get<ComboBox>("cmbPortName");
                SerialPortsManager manager = SerialPortsManager.GetPortManager();
                // The port list matches the names held by the shared port manager, in the same
                // order.
                Assert.Equal(manager.ComPorts.Keys, ports.Items.Cast<string>());
                Assert.Equal(Enum.GetNames(typeof(System.IO.Ports.Parity)), driver.Get<ComboBox>("cmbParity").Items.Cast<string>());
                Assert.Equal(Enum.GetNames(typeof(System.IO.Ports.StopBits)), driver.Get<ComboBox>("cmbStopBits").Items.Cast<string>());
                // Checked only when the machine has a serial port; the selected item is then the
                // form's own port, at 9600 baud and one stop bit.
                if (manager.Count > 0)
                {
                    Port selected = manager[(string)ports.SelectedItem];
                    Assert.Same(selected, driver.Get<Port>("_serialPort"));
                    Assert.Equal("9600", driver.Get<ComboBox>("cmbBaudRate").Text);
                    Assert.Equal("One", driver.Get<ComboBox>("cmbStopBits").Text);
                }

                // Settings chosen in the box reach the port when PowerINSPECT opens it.
                driver.Get<ComboBox>("cmbBaudRate").Text = "19200";
                // Setting Text from code raises no validation events, so each handler is run by
                // hand after its box is changed.
                driver.Click("cmbBaudRate_Validated");
                driver.Get<ComboBox>("cmbParity").Text = "Mark";
                driver.Click("cmbParity_Validated");
                driver.Get<ComboBox>("cmbStopBits").Text = "Two";
                // The stop-bits handler is a Validating handler, so it takes a CancelEventArgs.
                driver.Call("cmbStopBits_Validating", driver.Form, new System.ComponentModel.CancelEventArgs());
                driver.TickPowerInspect();
                // The values are read from the underlying SerialPort, not from the combo boxes.
                System.IO.Ports.SerialPort port = driver.Get<Port>("_serialPort").SerialPort;
                Assert.Equal(19200, port.BaudRate);
                Assert.Equal(System.IO.Ports.Parity.Mark, port.Parity);
                Assert.Equal(System.IO.Ports.StopBits.Two, port.StopBits);
            }
        }

        [Fact]
        public void PowerInspectClients_GetTheFirstAsC_ThenT_AndMarkersAsP()
        {
            string pointFile = Path.GetTempFileName();
            // One marker, Tip, 0.5 ft along Probe2's x axis.
            File.WriteAllText(pointFile, "Probe2,Tip,0.5,0,0\n");
            try
            {
                using (FormDriver driver = new FormDriver())
                {
                    driver.Call("LoadPointFile", pointFile);
                    // The button text reports how many markers were loaded.
                    Assert.Equal("Loaded (1)", driver.Get<Button>("buttonLoadPoints").Text);
                    driver.TickPowerInspect();
                    NetworkStream client = driver.ConnectDataOutClient();

                    driver.Call("FrameUpdate", "Probe2", new Position3D(-3, 1, 1, 0, 0, 90));
                    // The first update for a frame reaches the client as a C line with an all-zero
                    // pose, although the frame is not at the origin.
                    Assert.Equal(Pose("C,", "Probe2", 0, 0, 0, 0, 0, 0), FormDriver.ReadMessage(client));
                    // The marker 0.5 ft along the frame's x axis, turned 90 degrees about z.
                    string marker = FormDriver.ReadMessage(client);
                    // The marker line follows the C line and is checked only by its prefix.
                    Assert.StartsWith("P,Probe2_Tip, -3, 1.5,1,0,0,0", marker);

                    driver.Call("FrameUpdate", "Probe2", new Position3D(-3, 1, 1, 0, 0, 90));
                    // A later update of the same frame arrives as a T line, and only its first
                    // fields are compared.
                    Assert.StartsWith("T,Probe2,-3,1,1,0,0,", FormDriver.ReadMessage(client));
                }
            }
            finally
            {
                File.Delete(pointFile);
            }
        }

        [Fact]
        public void Verisurf_GetsEachPointThroughGPS2VDI()
        {
            string log = Path.GetTempFileName();
            // Set before the form is created, and cleared in finally so that later tests do not
            // write to this file.
            Environment.SetEnvironmentVariable("GPS2VDI_LOG", log);
            try
            {
                using (FormDriver driver = new FormDriver())
                {
                    driver.Get<CheckBox>("checkBoxVerisurf").Checked = true;
                    driver.Call("FrameUpdate", "Probe1", new Position3D(1, 2, 0.5, 0, 0, 0));
                }
                // Read after the driver is disposed; the values have six decimals and the frame
                // name comes last.
                Assert.Contains("1,1.000000,2.000000,0.500000,0.000000,0.000000,0.000000,Probe1", File.ReadAllText(log));
            }
            finally
            {
                Environment.SetEnvironmentVariable("GPS2VDI_LOG", null);
                File.Delete(log);
            }
        }

        [Fact]
        public void StartStopMeasure_SendsTheAverageOfTheCollectedUpdatesAsOneC()
        {
            using (FormDriver driver = new FormDriver())
            {
                // Filter options: a window of one sample passes each pose through.
                driver.Get<TextBox>("textBoxWindowSize").Text = "1";
                driver.Get<CheckBox>("checkBoxFilterActive").Checked = true;
                driver.Click("buttonSet_Click");
                // buttonSet stores the text box value in the form's filter.
                Assert.Equal(1, driver.Get<StdevFilter>("_StDevFilter").WindowLength);

                driver.TickPowerInspect();
                NetworkStream client = driver.ConnectDataOutClient();
                driver.Call("FrameUpdate", "Probe1", new Position3D(0, 0, 0, 0, 0, 0));
                // Takes the message from the first update off the stream, so that the next read is
                // the measured one.
                FormDriver.ReadMessage(client);

                driver.Click("buttonStartMeasure_Click");
                driver.Call("FrameUpdate", "Probe1", new Position3D(1, 2, 3, 0, 0, 0));
                driver.Call("FrameUpdate", "Probe1", new Position3D(3, 4, 5, 0, 0, 0));
                // Nothing is sent for the two collected updates: the next message read is their
                // mean, (1+3)/2, (2+4)/2, (3+5)/2 = 2, 3, 4.
                driver.Click("buttonStopMeasure_Click");
                // This update comes after Stop and does not change the average that was sent.
                driver.Call("FrameUpdate", "Probe1", new Position3D(9, 9, 9, 0, 0, 0));

                Assert.Equal(Pose("C,", "Probe1", 2, 3, 4, 0, 0, 0), FormDriver.ReadMessage(client));
            }
        }

        [Fact]
        public void HandHeldButtons_GreenSendsTheCurrentPoint_BlackTogglesCollecting()
        {
            using (FormDriver driver = new FormDriver())
            {
                driver.TickPowerInspect();
                NetworkStream client = driver.ConnectDataOutClient();
                driver.Call("FrameUpdate", "Probe1", new Position3D(1, 2, 3, 0, 0, 0));
                driver.Call("FrameUpdate", "Probe1", new Position3D(1, 2, 3, 0, 0, 0));
                FormDriver.ReadMessage(client);
                // Takes the C and T lines of the two updates off the stream.
                FormDriver.ReadMessage(client);

                driver.Call("_port_DataAvailable", null, new PortData("GREEN_CH_4"));
                // Green channel 4 sends the current pose again as a C line.
                Assert.Equal(Pose("C,", "Probe1", 1, 2, 3, 0, 0, 0), FormDriver.ReadMessage(client));

                driver.Call("_port_DataAvailable", null, new PortData("BLACK_CH_1"));
                // Black channel 1 turns collecting on, a second press turns it off, and each press
                // is logged.
                Assert.True(driver.Get<bool>("_StartCollectingData"));
                driver.Call("_port_DataAvailable", null, new PortData("BLACK_CH_1"));
                Assert.False(driver.Get<bool>("_StartCollectingData"));
                Assert.Contains("button pressed:BLACK_CH_1", driver.Log);
            }
        }

        [Fact]
        public void HandHeldButtons_GreenBeforeAnyPoint_SendsNothing_AndKeepsTheClients()
        {
            using (FormDriver driver = new FormDriver())
            {
                driver.TickPowerInspect();
                NetworkStream client = driver.ConnectDataOutClient();

                driver.Call("_port_DataAvailable", null, new PortData("GREEN_CH_4"));
                // A green press before any point sends nothing, and the client stays in the list.
                Assert.Single(driver.Get<System.Collections.Generic.List<NetworkStream>>("clients"));
                driver.Call("FrameUpdate", "Probe1", new Position3D(1, 2, 3, 0, 0, 0));
                // The client still receives the first update, as a C line with a zero pose.
                Assert.Equal(Pose("C,", "Probe1", 0, 0, 0, 0, 0, 0), FormDriver.ReadMessage(client));
            }
        }
    }
}
