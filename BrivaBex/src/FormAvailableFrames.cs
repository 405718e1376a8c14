/*
 * Runs a tray-resident form that finds measurement servers, subscribes to position updates for
 * chosen frames, and forwards each update to the outputs whose check boxes are ticked: a text
 * file, TCP clients accepted on a local listener, and the verisurf field. Updates enter
 * FrameUpdate, either directly or through FrameContext_Update. FrameUpdate smooths them with a
 * StdevFilter shared under a lock, optionally expresses them relative to a reference frame kept
 * current by FrameUpdateRef, scales them by UnitRatio and formats comma-separated messages.
 * Serial-port button events and the Start/Stop buttons drive a collect-then-send-once state held
 * in two flags. Configuration values replace built-in defaults only when they can be read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Drawing;
using System.Collections.ObjectModel;

using Ralronix.Core;
using Ralronix.Core.Communication;
using Ralronix.Core.Math;
using Ralronix.IST.iGPS.PublicInterface;
using System.Configuration;

namespace BrivaBex
{
    public partial class FormAvailableFrames : Form
    {
        TcpListener listener;
        /// <summary>
        /// Last position the filter produced; FrameUpdate reports it again whenever the filter
        /// returns null, and it is only written inside the _StDevFilter lock.
        /// </summary>
        Position3D _KnowLast = new Position3D();
        /// <summary>
        /// Shared between the update callbacks and buttonSet_Click, so every access below locks on
        /// this instance.
        /// </summary>
        StdevFilter _StDevFilter = new StdevFilter();
        SurveyorClient surveyorClient;
        /// <summary>
        /// Streams of accepted TCP clients; AcceptCallback adds to it on a worker thread and
        /// SendDataToPowerINSPECT removes dead ones, both under a lock on the list.
        /// </summary>
        List<NetworkStream> clients;
        /// <summary>
        /// Multiplier applied to X, Y and Z before output; set from comboBoxUnit, 1 until another
        /// unit is chosen.
        /// </summary>
        double UnitRatio = 1;
        /// <summary>
        /// Scaled copy of the last valid reference position, written by FrameUpdateRef.
        /// </summary>
        Position3D _RefFrame = new Position3D();
        FrameReferenceManager _referenceManager = new FrameReferenceManager();
        Form1 _statusForm = new Form1();
        StreamWriter _fp;
        /// <summary>
        /// While true, FrameUpdate stores positions in the reference manager instead of sending
        /// them.
        /// </summary>
        private bool _StartCollectingData;
        /// <summary>
        /// Becomes true once the smoothed "C" message has been sent after a collection; cleared
        /// whenever collecting stops so the next stop sends one again.
        /// </summary>
        private bool _OutputDataFinished;
        /// <summary>
        /// Initial port object; cmbPortName_SelectedIndexChanged replaces it with the manager's
        /// port once a port name is selected.
        /// </summary>
        Port _serialPort = new Port("COM6");
        SerialPortsManager _portManager;
        string _portName;
        private int _minimumRequiredTransmitters = 3;
        private int _maximumUnstableMonuments = 1;
        /// <summary>
        /// Set by the serial combo handlers; OpenComPort applies the stored properties only when
        /// this is true.
        /// </summary>
        bool _needSetProperties;
        /// <summary>
        /// Last "C" message built from a live position; the green serial button resends it on
        /// demand.
        /// </summary>
        string currentPoint;
        AppSettingsReader reader = new AppSettingsReader();
        /// <summary>
        /// Chooses which callback buttonAdd_Click registers: FrameContext_Update when true,
        /// FrameUpdate otherwise.
        /// </summary>
        bool _useFrameContext;
        /// <summary>
        /// Written only by FrameContext_Update and read by FrameUpdate to choose the status colour,
        /// so it stays false when context updates are not used.
        /// </summary>
        bool _currentInLowAccuracy;

        public delegate void LogDelegate(String text);

        /// <summary>
        /// The member names are compared, as text, with the data the serial port reports for a
        /// button press.
        /// </summary>
        private enum ButtonChannel
        {
            BLACK_CH_1,
            RED_CH_2,
            YELLOW_CH_3,
            GREEN_CH_4
        }

        Verisurf verisurf;

        /// <summary>
        /// Each config read sits in its own try block, so a missing or unparsable key keeps the
        /// default above it and does not stop the others.
        /// </summary>
        public FormAvailableFrames()
        {
            int TCPDataOutPortNumber = 8889;

            try
            {
                TCPDataOutPortNumber = (int)reader.GetValue("TCPDataOutPort", typeof(int));
            }
            catch { }

            try
            {
                _useFrameContext = (bool)reader.GetValue("UseFrameContext", typeof(bool));
            }
            catch { }

            try
            {
                _minimumRequiredTransmitters = (int)reader.GetValue("MinimumRequiredTransmitters", typeof(int));
            }
            catch { }

            try
            {
                _maximumUnstableMonuments = (int)reader.GetValue("MaximumUnstableMonuments", typeof(int));
            }
            catch { }

            // The listener is created here but started only after the form and its handle exist,
            // because accepted clients are logged to the form.
            listener = new TcpListener(TCPDataOutPortNumber);
            surveyorClient = new SurveyorClient();
            verisurf = new Verisurf();
            InitializeComponent();
            // FoundServerInformation uses Invoke, which throws before the handle exists.
            CreateHandle();
            // Server discovery runs now; results arrive through FoundServerInformation.
            RefreshServersList();

            verisurf.initVerisurf();

            clients = new List<NetworkStream>();

            // Starts listening with a pending-connection backlog of 200, then arms the first
            // asynchronous accept; AcceptCallback re-arms itself after that.
            listener.Start(200);
            listener.BeginAcceptSocket(new AsyncCallback(AcceptCallback), listener);
        }

        /// <summary>
        /// Builds the list of endpoints to probe and clears earlier results first, so a refresh
        /// shows only servers that answer again.
        /// </summary>
        private void RefreshServersList()
        {
            listViewFoundServers.Items.Clear();

            List<IPEndPoint> serverBindings = new List<IPEndPoint>();

            // The group the discovery is sent to; the DiscoveryGroup setting may name a host instead.
            string discoveryGroup = "224.0.0.200";
            try
            {
                discoveryGroup = (string)reader.GetValue("DiscoveryGroup", typeof(string));
            }
            catch { }

            // One endpoint per port from 8000 to 8049 on the same address, so 50 endpoints are
            // probed.
            for (int i = 8000; i < 8050; i++)
            {
                serverBindings.Add(new IPEndPoint(IPAddress.Parse(discoveryGroup), i));
            }

            TcpConnection.FindServers(serverBindings.ToArray(), FoundServerInformation, 3000, 50);
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            RefreshServersList();
        }

        /// <summary>
        /// Rows are numbered from 1 in arrival order, and the endpoint is kept in Tag so
        /// buttonConnect_Click can connect to the selected row.
        /// </summary>
        private void AddServerToList(string hostName, IPEndPoint serverEndPoint)
        {
            ListViewItem li = listViewFoundServers.Items.Add((listViewFoundServers.Items.Count + 1).ToString());
            li.SubItems.Add(hostName);
            li.SubItems.Add(serverEndPoint.ToString());
            li.Tag = serverEndPoint;
        }

        /// <summary>
        /// Discovery reports on another thread, so the row is added through Invoke on the UI
        /// thread.
        /// </summary>
        private void FoundServerInformation(string hostName, IPEndPoint serverEndPoint)
        {
            ServerInformationDelegate server = new ServerInformationDelegate(AddServerToList);
            this.Invoke(server, hostName, serverEndPoint);
        }

        /// <summary>
        /// The next accept is started before this one is finished, so a failure in ending this
        /// accept does not stop the listener from taking later clients; exceptions only go to
        /// standard error.
        /// </summary>
        protected void AcceptCallback(IAsyncResult ar)
        {
            TcpListener l = (TcpListener)ar.AsyncState;
            try
            {
                l.BeginAcceptTcpClient(new AsyncCallback(AcceptCallback), l);
                TcpClient c = l.EndAcceptTcpClient(ar);
                if (c == null)
                {
                    return;
                }
                // The list is locked because SendDataToPowerINSPECT iterates it from update
                // callbacks.
                lock (clients) { clients.Add(c.GetStream()); }
                Log("Client connected: " + c.Client.RemoteEndPoint.ToString());
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AcceptCallback exception: " + e);
            }
        }

        /// <summary>
        /// Detaches the lost-connection handler before disconnecting so no further
        /// ConnectionLostEvent reaches this form.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            surveyorClient.ConnectionLostEvent -= new SurveyorConnectionLostDelegate(client_ConnectionLostEvent);
            surveyorClient.Disconnect();
        }

        /// <summary>
        /// Fills the available list with the server's frames, leaving out any frame already shown
        /// in the monitoring list; the search matches whole item text, including subitems.
        /// </summary>
        private void RefreshFramesList()
        {
            ReadOnlyCollection<string> availableFrames = surveyorClient.GetAvailableFrames();
            listViewAvailableFrames.Items.Clear();

            foreach (string frameName in availableFrames)
            {
                if (listViewMonitoringFrames.Items.Count == 0 || listViewMonitoringFrames.FindItemWithText(frameName, true, 0, false) == null)
                {
                    ListViewItem li = listViewAvailableFrames.Items.Add((listViewAvailableFrames.Items.Count + 1).ToString());
                    li.SubItems.Add(frameName);
                }
            }
        }

        private void buttonRefreshFrames_Click(object sender, EventArgs e)
        {
            RefreshFramesList();
        }

        /// <summary>
        /// Moves every selected row to the monitoring list and then subscribes to all of them in
        /// one registration call.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // One or more rows have to be selected in order to be moved to the monitoring list
            if (listViewAvailableFrames.SelectedIndices.Count == 0)
            {
                MessageBox.Show("Select a Frame to monitor", "No Frame selected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            List<string> frameNames = new List<string>(listViewAvailableFrames.SelectedIndices.Count);
            // Iterate through all the selected rows...
            while (listViewAvailableFrames.SelectedIndices.Count > 0)
            {
                // Index 0 is used each time because removing the row below shrinks the selection,
                // which is what ends the loop; moved rows get new numbers at the end of the
                // monitoring list, while rows left behind keep their old numbers.
                frameNames.Add(listViewAvailableFrames.SelectedItems[0].SubItems[1].Text);

                // Move the item from one list to the other...
                ListViewItem li = listViewMonitoringFrames.Items.Add((listViewMonitoringFrames.Items.Count + 1).ToString());
                li.SubItems.Add(listViewAvailableFrames.SelectedItems[0].SubItems[1].Text);
                listViewAvailableFrames.Items.RemoveAt(listViewAvailableFrames.SelectedIndices[0]);
            }

            if (_useFrameContext)
            {
                surveyorClient.RegisterForFrameContextUpdates(frameNames, FrameContext_Update);
            }
            else
            {
                surveyorClient.RegisterForFrameUpdates(frameNames, FrameUpdate);
            }
        }

        /// <summary>
        /// Mirror of buttonAdd_Click: moves the selected rows back and unsubscribes those frames in
        /// one call.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // One or more rows have to be selected in order to be moved back to the available list
            if (listViewMonitoringFrames.SelectedIndices.Count == 0)
            {
                MessageBox.Show("Select a Frame to stop monitoring", "No Frame selected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            List<string> frameNames = new List<string>(listViewMonitoringFrames.SelectedIndices.Count);
            // Iterate through all the selected rows...
            while (listViewMonitoringFrames.SelectedIndices.Count > 0)
            {
                frameNames.Add(listViewMonitoringFrames.SelectedItems[0].SubItems[1].Text);

                // Move the item from one list to the other...
                ListViewItem li = listViewAvailableFrames.Items.Add((listViewAvailableFrames.Items.Count + 1).ToString());
                li.SubItems.Add(listViewMonitoringFrames.SelectedItems[0].SubItems[1].Text);
                listViewMonitoringFrames.Items.RemoveAt(listViewMonitoringFrames.SelectedIndices[0]);
            }

            surveyorClient.UnRegisterForFrameUpdates(frameNames);
        }

        /// <summary>
        /// Called from socket and update threads, so it re-enters itself on the UI thread through
        /// Invoke before touching the text box.
        /// </summary>
        private void Log(string text)
        {
            if (this.InvokeRequired)
            {
                LogDelegate log = new LogDelegate(Log);
                this.Invoke(log, text);
                return;
            }
            textBoxLog.AppendText(string.Format("{0}\r\n", text));
            textBoxLog.SelectionStart = textBoxLog.Text.Length;
            textBoxLog.ScrollToCaret();
        }

        /// <summary>
        /// Same marshalling as Log; the reference log is emptied once it holds more than 200 lines
        /// so it cannot grow without bound.
        /// </summary>
        private void LogRef(string text)
        {
            if (this.InvokeRequired)
            {
                LogDelegate log = new LogDelegate(LogRef);
                this.Invoke(log, text);
                return;
            }

            if (textBoxLogRef.Lines.Length > 200)
            {
                textBoxLogRef.Clear();
            }
            textBoxLogRef.AppendText(string.Format("{0}\r\n", text));
            textBoxLogRef.SelectionStart = textBoxLogRef.Text.Length;
            textBoxLogRef.ScrollToCaret();
        }

        private void buttonClearLog_Click(object sender, System.EventArgs e)
        {
            textBoxLog.Text = string.Empty;
            textBoxLogRef.Text = string.Empty;
        }

        /// <summary>
        /// Sends an update without filtering, reference handling or unit scaling; only X, Y and Z
        /// all being NaN marks the point invalid, so one NaN coordinate is still passed on as
        /// valid.
        /// </summary>
        private void FrameUpdate_old(string frameName, Position3D position)
        {
            bool invalidPos = double.IsNaN(position.X) && double.IsNaN(position.Y) && double.IsNaN(position.Z);
            Position3D newPosition;
            int bCurrentPointValid = 0;

            if (invalidPos)
            {
                newPosition = new Position3D();
                // We reset the tracking point, so no point is transmitted when tracker stops... 
                bCurrentPointValid = 0;
            }
            else
            {
                bCurrentPointValid = 1;
                newPosition = position;
            }

            string msg = string.Format("{0},{1},{2},{3},{4},{5},{6}", frameName, newPosition.X, newPosition.Y, newPosition.Z, newPosition.Rx, newPosition.Ry, newPosition.Rz);

            double[] PosDataOnly;
            PosDataOnly = new double[6] { newPosition.X, newPosition.Y, newPosition.Z, newPosition.Rx, newPosition.Ry, newPosition.Rz };
            string mycurFrameName;
            mycurFrameName = frameName;


            if (checkBoxVerisurf.Checked)
            {

                verisurf.SendTrackingPoint(bCurrentPointValid, PosDataOnly, mycurFrameName);
                Log(string.Format("Point sent to Verisurf:{0}", msg));
            }

            SendDataToPowerINSPECT(msg);
        }

        /// <summary>
        /// Reduces a context update to one position: a moving frame, too few calibrated
        /// transmitters or too many unstable monuments yields an all-NaN position, which
        /// FrameUpdate treats as invalid. For example, with the minimum of 3 transmitters and 2
        /// calibrated, the point is dropped.
        /// </summary>
        private void FrameContext_Update(string frameName, Ralronix.MetrologyData.StatusData.FrameStatusContextData context)
        {
            if (context.Moving ||
                context.SystemStatus.CalibratedTransmitters < _minimumRequiredTransmitters ||
                context.SystemStatus.UnstableMonumentsInstances > _maximumUnstableMonuments)
            {
                FrameUpdate(context.FrameName, new Position3D(new Coord3D(double.NaN, double.NaN, double.NaN), new Coord3D()));
            }
            else if (context.TipFilterPoint.ReportingTipFilter)
            {
                _currentInLowAccuracy = context.TipFilterPoint.LowAccuracy;
                FrameUpdate(context.FrameName, new Position3D(context.TipFilterPoint.TipPoint, new Coord3D()));
            }
            else
            {
                _currentInLowAccuracy = context.LowAccuracy;
                FrameUpdate(context.FrameName, new Position3D(context.FramePosition, context.FrameRotation));
            }
        }

        /// <summary>
        /// Main output path for monitored frames: validates, smooths, makes relative to the
        /// reference frame, scales, and then writes to each selected output.
        /// </summary>
        private void FrameUpdate(string frameName, Position3D position)
        {
            bool invalidPos = double.IsNaN(position.X) && double.IsNaN(position.Y) && double.IsNaN(position.Z);
            Position3D newPosition = new Position3D();
            int bCurrentPointValid = 0;
            if (invalidPos)
            {
                newPosition = new Position3D();
                // Clearing the filter means smoothing restarts from new samples once valid
                // positions return.
                _StDevFilter.Reset();
                // We reset the tracking point, so no point is transmitted when tracker stops... 
                bCurrentPointValid = 0;
                // The status window is red for no valid point, yellow for low accuracy, green
                // otherwise.
                _statusForm.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                if(_currentInLowAccuracy)
                {
                    _statusForm.BackColor = System.Drawing.Color.Yellow;
                }
                else
                {
                    _statusForm.BackColor = System.Drawing.Color.Green;
                }
                Position3D tmpPosition;
                lock (_StDevFilter)
                {
                    // Filter returns null while it has no result to give; the previous result is
                    // then repeated.
                    tmpPosition = _StDevFilter.Filter(position);
                    if (tmpPosition == null)
                    {
                        // Report the last know one if no new position is available...
                        newPosition.X = _KnowLast.X;
                        newPosition.Y = _KnowLast.Y;
                        newPosition.Z = _KnowLast.Z;
                        newPosition.Rx = _KnowLast.Rx;
                        newPosition.Ry = _KnowLast.Ry;
                        newPosition.Rz = _KnowLast.Rz;
                    }
                    else
                    {
                        newPosition.X = tmpPosition.X;
                        newPosition.Y = tmpPosition.Y;
                        newPosition.Z = tmpPosition.Z;
                        newPosition.Rx = tmpPosition.Rx;
                        newPosition.Ry = tmpPosition.Ry;
                        newPosition.Rz = tmpPosition.Rz;

                        _KnowLast.X = newPosition.X;
                        _KnowLast.Y = newPosition.Y;
                        _KnowLast.Z = newPosition.Z;
                        _KnowLast.Rx = newPosition.Rx;
                        _KnowLast.Ry = newPosition.Ry;
                        _KnowLast.Rz = newPosition.Rz;
                    }
                }

                Position3D NewPositionRel = new Position3D();


                // A non-empty reference name turns on relative output; while the reference frame
                // is moving, newPosition is reset and NewPositionRel keeps its default, so the
                // copy below sends that default position.
                if (!string.IsNullOrEmpty(_referenceManager.ReferenceFrameName))
                {
                    if (_referenceManager.ReferenceFrameMoving)
                    {
                        newPosition = new Position3D();
                    }
                    else
                    {
                        NewPositionRel = _referenceManager.GetReferencedPosition(newPosition);
                    }
                }

                else
                {
                    NewPositionRel.X = newPosition.X;
                    NewPositionRel.Y = newPosition.Y;
                    NewPositionRel.Z = newPosition.Z;
                    NewPositionRel.Rx = newPosition.Rx;
                    NewPositionRel.Ry = newPosition.Ry;
                    NewPositionRel.Rz = newPosition.Rz;
                }

                newPosition.X = NewPositionRel.X;
                newPosition.Y = NewPositionRel.Y;
                newPosition.Z = NewPositionRel.Z;
                newPosition.Rx = NewPositionRel.Rx;
                newPosition.Ry = NewPositionRel.Ry;
                newPosition.Rz = NewPositionRel.Rz;

                bCurrentPointValid = 1;


                // Only X, Y and Z are scaled; for example, with "mm" selected the ratio is 304.8,
                // so 2.5 becomes 762, and the rotations pass through unchanged.
                newPosition.X = newPosition.X * UnitRatio;
                newPosition.Y = newPosition.Y * UnitRatio;
                newPosition.Z = newPosition.Z * UnitRatio;
            }

            // Divides the scaling back out, because the marker lookup below works on unscaled
            // coordinates and the marker results are scaled afterwards.
            Position3D newPosition_uncali = new Position3D(newPosition.X / UnitRatio, newPosition.Y / UnitRatio, newPosition.Z / UnitRatio, newPosition.Rx, newPosition.Ry, newPosition.Rz);
            GPSFrameManager.GetFramePositions(newPosition_uncali, new Coord3D());

            // Marker positions keyed by name; each is sent as "frame_marker" with zero rotations.
            Dictionary<string, Coord3D> markers = GPSFrameManager.GetFramePositions(frameName, newPosition_uncali);
            string msg = null;
            string mymsg = null;

            if (checkBoxSA.Checked)
            {
                msg = string.Format("{0},{1},{2},{3},{4},{5},{6}", frameName, newPosition.X, newPosition.Y, newPosition.Z, newPosition.Rx, newPosition.Ry, newPosition.Rz);

                foreach (string frame in markers.Keys)
                {
                    msg = msg + string.Format("\r\n{0}_{1},{2},{3},{4},{5},{6},{7}", frameName, frame, markers[frame].X * UnitRatio, markers[frame].Y * UnitRatio, markers[frame].Z * UnitRatio, 0, 0, 0);
                }
                // The file is reopened and overwritten on every update, so it only ever holds the
                // latest frame and marker lines.
                _fp = new StreamWriter("result.txt");
                _fp.WriteLine(msg);
                _fp.Flush();
                _fp.Close();

                Log(string.Format("Point sent to SA:{0}", msg));
            }

            if (checkBoxPowerInspect.Checked)
            {
                // While collecting, positions are only stored, and no message or marker line is
                // sent.
                if (_StartCollectingData)
                {
                    _referenceManager.TrackingPoints.Add(newPosition);
                }
                else
                {
                    // First update after collection stops: sends the smoothed collected position
                    // once as a "C" message, then later updates go out as live "T" messages.
                    if (!_OutputDataFinished)
                    {
                        newPosition = _referenceManager.GetSmoothedPos();
                        markers = GPSFrameManager.GetFramePositions(frameName, newPosition_uncali);
                        msg = string.Format("C,{0},{1},{2},{3},{4},{5},{6}", frameName, newPosition.X, newPosition.Y, newPosition.Z, newPosition.Rx, newPosition.Ry, newPosition.Rz);
                        SendDataToPowerINSPECT(msg);
                        _OutputDataFinished = true;
                        Log(string.Format("Point sent to PI:{0}", msg));
                    }
                    else
                    {
                        mymsg = string.Format("T,{0},{1},{2},{3},{4},{5},{6}", frameName, newPosition.X, newPosition.Y, newPosition.Z, newPosition.Rx, newPosition.Ry, newPosition.Rz);
                        // Kept for the green serial button, which asks for a single point on
                        // demand.
                        currentPoint = string.Format("C,{0},{1},{2},{3},{4},{5},{6}", frameName, newPosition.X, newPosition.Y, newPosition.Z, newPosition.Rx, newPosition.Ry, newPosition.Rz) ;
                        SendDataToPowerINSPECT(mymsg);
                        Log(string.Format("Point sent to PI:{0}", mymsg));
                    }

                    // Send the rigid body's positions (for markers)
                    foreach (string frame in markers.Keys)
                    {
                        string msg_frame = string.Format("{0}_{1}", frameName, frame);
                        mymsg = string.Format("P,{0}, {1}, {2},{3},{4},{5},{6}", msg_frame, markers[frame].X * UnitRatio, markers[frame].Y * UnitRatio, markers[frame].Z * UnitRatio, 0, 0, 0);
                        SendDataToPowerINSPECT(mymsg);
                        Log(string.Format("Point sent to PI:{0}", mymsg));
                    }
                }
            }

            if (checkBoxVerisurf.Checked)
            {
                double[] PosDataOnly;
                PosDataOnly = new double[6] { newPosition.X, newPosition.Y, newPosition.Z, newPosition.Rx, newPosition.Ry, newPosition.Rz };
                string curFrameName;
                curFrameName = frameName;

                mymsg = string.Format("T,{0},{1},{2},{3},{4},{5},{6}", frameName, newPosition.X, newPosition.Y, newPosition.Z, newPosition.Rx, newPosition.Ry, newPosition.Rz);
                // The frame's own point is sent only when no markers are defined; with markers,
                // each marker is sent instead.
                if (markers.Count == 0)
                {
                    verisurf.SendTrackingPoint(bCurrentPointValid, PosDataOnly, curFrameName);
                }

                Log(string.Format("Point sent to Verisurf:{0}", mymsg));

                foreach (string frame in markers.Keys)
                {
                    curFrameName = string.Format("{0}_{1}", frameName, frame);
                    // The same array is reused for every marker, so its rotation slots are zeroed
                    // each time.
                    PosDataOnly[0] = markers[frame].X * UnitRatio;
                    PosDataOnly[1] = markers[frame].Y * UnitRatio;
                    PosDataOnly[2] = markers[frame].Z * UnitRatio;
                    PosDataOnly[3] = 0;
                    PosDataOnly[4] = 0;
                    PosDataOnly[5] = 0;

                    mymsg = string.Format("P,{0} {1},{2},{3}", curFrameName, PosDataOnly[0], PosDataOnly[1], PosDataOnly[2]);
                    verisurf.SendTrackingPoint(bCurrentPointValid, PosDataOnly, curFrameName);

                    Log(string.Format("Point sent to Verisurf:{0}", mymsg));
                }
            }
        }

        /// <summary>
        /// Sends the message to every connected client, ended by a zero byte; for example
        /// "C,F,1,2,3,0,0,0" is 15 ASCII bytes, so 16 are written.
        /// </summary>
        private void SendDataToPowerINSPECT(string msg)
        {
            if (clients.Count > 0)
            {
                Log(string.Format("Message sent to {0} client(s): {1}", clients.Count, msg));
            }

            List<NetworkStream> toRemove = new List<NetworkStream>();
            lock (clients)
            {
            foreach (NetworkStream stream in clients)
            {
                try
                {
                    byte[] data = Encoding.ASCII.GetBytes(msg);
                    byte[] data2 = new byte[data.Length + 1];
                    data.CopyTo(data2, 0);
                    // The delimitor is now '\0'
                    data2[data.Length] = 0x00;
                    stream.Write(data2, 0, data2.Length);
                }
                catch
                {
                    // A stream that fails to write is collected and removed after the loop,
                    // because the list cannot change while it is being enumerated.
                    toRemove.Add(stream);
                }
            }
            foreach (NetworkStream stream in toRemove)
            {
                clients.Remove(stream);
            }
            }
        }

        /// <summary>
        /// Minimising hides the form; the tray icon's double-click or its Settings item brings it
        /// back.
        /// </summary>
        private void FormAvailableFrames_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == this.WindowState)
            {
                this.Hide();
            }
        }

        private void MetrologyDP_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Does nothing without a selected server; after connecting it waits half a second, then
        /// lists frames and requests status, and any exception there is only written to the
        /// console.
        /// </summary>
        private void buttonConnect_Click(object sender, EventArgs e)
        {
            if (listViewFoundServers.SelectedItems.Count > 0)
            {
                surveyorClient.ConnectionLostEvent += new SurveyorConnectionLostDelegate(client_ConnectionLostEvent);

                IPEndPoint serverEndPoint = listViewFoundServers.SelectedItems[0].Tag as IPEndPoint;
                surveyorClient.Connect(serverEndPoint);
                try
                {
                    System.Threading.Thread.Sleep(500);
                    RefreshFramesList();

                    surveyorClient.GetCompleteStatusData();
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc);
                }
            }
        }

        private void client_ConnectionLostEvent(SurveyorClient client, Exception ex)
        {
            MessageBox.Show("Connection to the server is lost.", "System Error");
        }

        private void mnuClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void mnuSettings_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Order matters: setting SelectedIndex fires comboBoxUnit_SelectedIndexChanged, and
        /// initSerialPort must run before InitializeControls, which reads the port manager it sets.
        /// </summary>
        private void FormAvailableFrames_Load(object sender, EventArgs e)
        {
            textBoxWindowSize.Text = _StDevFilter.WindowLength.ToString();
            textBoxTolerance.Text = _StDevFilter.FilterWindow.ToString();
            checkBoxFilterActive.Checked = _StDevFilter.SmoothOnly;

            comboBoxUnit.Items.Add("feet");
            comboBoxUnit.Items.Add("inch");
            comboBoxUnit.Items.Add("mm");
            comboBoxUnit.Items.Add("m");

            comboBoxUnit.SelectedIndex = 0;

            progressBarCollecting.Visible = false;

            _statusForm.Show();

            initSerialPort();

            this.InitializeControls();

            string pointfileName;

            try
            {
                pointfileName = (string)reader.GetValue("PointFile", typeof(string));
                // Any failure to read the setting or load the file is swallowed, leaving the
                // button text unchanged.
                LoadPointFile(pointfileName);
            }
            catch { }


            string Client;
            try
            {
                Client = (string)reader.GetValue("Client", typeof(string));
                if (Client == "Verisurf")
                {
                    // Checking a box here raises its change events; for checkBoxPowerInspect that
                    // opens the serial port.
                    checkBoxVerisurf.Checked = true;
                }
                else if (Client == "PowerINSPECT")
                {
                    checkBoxPowerInspect.Checked = true;
                }
                else if (Client == "SA")
                {
                    checkBoxSA.Checked = true;
                }
            }
            catch { }
        }

        private void initSerialPort()
        {
            // This name decides which port InitializeControls preselects.
            _portName = "COM6";

            _portManager = SerialPortsManager.GetPortManager();

            _serialPort.DataAvailable += new PortDataReceived(_port_DataAvailable);

        }

        /// <summary>
        /// Does nothing if already listening; otherwise pending property changes from the combo
        /// boxes are applied before listening starts, so edits made while the port listens take
        /// effect only on its next open.
        /// </summary>
        private void OpenComPort()
        {
            if (_serialPort.IsListening())
            {
                return;
            }

            if (_needSetProperties)
            {
                _serialPort.SetProperties(_serialPort.PortProperties);
                _needSetProperties = false;
            }
            _serialPort.StartListening();
        }

        private void CloseComPort()
        {
            if (_serialPort.IsListening())
            {
                _serialPort.StopListening();
            }
        }

        /// <summary>
        /// Button presses arrive as text: green resends the stored point, black toggles collection,
        /// and other channels are only logged.
        /// </summary>
        private void _port_DataAvailable(object sender, PortData data)
        {
            Log(string.Format("button pressed:{0}", data.ToString()));

            if (ButtonChannel.GREEN_CH_4.ToString().CompareTo(data.ToString()) == 0)
            {
                //request for one tracking point
                Log("send point");
                if (currentPoint != null) this.SendDataToPowerINSPECT(currentPoint);
            }

            if (ButtonChannel.BLACK_CH_1.ToString().CompareTo(data.ToString()) == 0)
            {
                // toggle collecting of tracking points
                if (_StartCollectingData)
                {
                    _StartCollectingData = false;
                    _OutputDataFinished = false;
                }
                else
                {
                    _StartCollectingData = true;
                }
            }

        }

        private void FormAvailableFrames_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_serialPort.IsListening())
            {
                _serialPort.StopListening();
            }
            // Mono's finalizer hides a shown tray icon again, after the X connection has closed,
            // unless it is hidden here.
            MetrologyDP.Visible = false;
        }

        /// <summary>
        /// Factors convert feet to the chosen unit (1 ft = 12 in = 304.8 mm = 0.3048 m), so
        /// incoming coordinates are treated as feet; any other index leaves the ratio unchanged.
        /// </summary>
        private void comboBoxUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxUnit.SelectedIndex == 0)
            {
                UnitRatio = 1;
            }
            else if (comboBoxUnit.SelectedIndex == 1)
            {
                UnitRatio = 12;
            }
            else if (comboBoxUnit.SelectedIndex == 2)
            {
                UnitRatio = 304.8;
            }
            else if (comboBoxUnit.SelectedIndex == 3)
            {
                UnitRatio = 0.3048;
            }
        }

        /// <summary>
        /// Takes the reference from the available list, not the monitoring list, and needs exactly
        /// one selected row.
        /// </summary>
        private void buttonSetReference_Click(object sender, EventArgs e)
        {
            // Exactly one row has to be selected to become the reference frame
            if (listViewAvailableFrames.SelectedIndices.Count == 0)
            {
                MessageBox.Show("Select a Frame to be reference frame", "No Frame selected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (listViewAvailableFrames.SelectedIndices.Count > 1)
            {
                MessageBox.Show("Only one Frame could be reference frame", "More than one Frame selected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            List<string> frameNames = new List<string>(listViewAvailableFrames.SelectedIndices.Count);
            frameNames.Add(listViewAvailableFrames.SelectedItems[0].SubItems[1].Text);
            textBoxCurrentRef.Text = listViewAvailableFrames.SelectedItems[0].SubItems[1].Text;

            Position3D FrameRef = surveyorClient.GetFramePosition(frameNames[0]);
            // When the server returns no position, the previous reference position is kept.
            if (FrameRef != null)
            {
                _referenceManager.ReferencePosition = FrameRef;
                _referenceManager.ReferenceFrameMoving = false;
            }
            surveyorClient.RegisterForFrameUpdates(frameNames, FrameUpdateRef);
            // The name is set last, so FrameUpdate starts referencing only after the position and
            // subscription are in place.
            _referenceManager.ReferenceFrameName = textBoxCurrentRef.Text;
        }

        /// <summary>
        /// An all-NaN position marks the reference as moving, which makes FrameUpdate send the
        /// default position; a valid one becomes the new reference, and a scaled copy is kept and
        /// logged.
        /// </summary>
        private void FrameUpdateRef(string frameName, Position3D position)
        {
            bool invalidPos = double.IsNaN(position.X) && double.IsNaN(position.Y) && double.IsNaN(position.Z);
            Position3D newPosition;
            if (invalidPos)
            {
                newPosition = new Position3D();
                _referenceManager.ReferenceFrameMoving = true;
                LogRef(string.Format("Reference Frame '{0}' is moving...", frameName));
            }
            else
            {
                _referenceManager.ReferenceFrameMoving = false;
                _referenceManager.ReferencePosition = position;
                newPosition = new Position3D(position.X, position.Y, position.Z, position.Rx, position.Ry, position.Rz);
                newPosition.X = newPosition.X * UnitRatio;
                newPosition.Y = newPosition.Y * UnitRatio;
                newPosition.Z = newPosition.Z * UnitRatio;
                _RefFrame = newPosition;
                LogRef(string.Format("Reference Frame '{0}' moved to {1}", frameName, newPosition));
            }
        }

        /// <summary>
        /// Clearing the name turns off relative output in FrameUpdate as well as unsubscribing the
        /// frame.
        /// </summary>
        private void buttonRemoveReference_Click(object sender, EventArgs e)
        {
            if (textBoxCurrentRef.Text == string.Empty)
            {
                MessageBox.Show("No reference set", "System Information", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            List<string> frameToRemoveRef = new List<string>();
            frameToRemoveRef.Add(textBoxCurrentRef.Text);
            surveyorClient.UnRegisterForFrameUpdates(frameToRemoveRef);
            textBoxCurrentRef.Text = string.Empty;
            _referenceManager.ReferenceFrameName = textBoxCurrentRef.Text;
        }

        /// <summary>
        /// Same flags as the black serial button; stopping sets them so the smoothed position is
        /// sent once on the next update.
        /// </summary>
        private void buttonStartMeasure_Click(object sender, EventArgs e)
        {
            _StartCollectingData = true;
            progressBarCollecting.Visible = true;
        }

        private void buttonStopMeasure_Click(object sender, EventArgs e)
        {
            _StartCollectingData = false;
            _OutputDataFinished = false;
            progressBarCollecting.Visible = false;
        }

        /// <summary>
        /// Each value is parsed in its own try, so a bad window size does not stop the tolerance
        /// from being set; non-numeric text or values beyond 16-bit range leave the old value.
        /// </summary>
        private void buttonSet_Click(object sender, EventArgs e)
        {
            try
            {
                lock (_StDevFilter)
                {
                    _StDevFilter.WindowLength = Convert.ToInt16(textBoxWindowSize.Text);
                }
            }
            catch { }

            try
            {
                lock (_StDevFilter)
                {
                    _StDevFilter.FilterWindow = Convert.ToInt16(textBoxTolerance.Text);
                }
            }
            catch { }

            lock (_StDevFilter)
            {
                _StDevFilter.SmoothOnly = checkBoxFilterActive.Checked;
            }
        }

        /// <summary>
        /// The serial port listens only while this output is selected.
        /// </summary>
        private void checkBoxPowerInspect_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxPowerInspect.Checked)
            {
                OpenComPort();
            }
            else
            {
                CloseComPort();
            }
        }

        /// <summary>
        /// Moves the data handler from the old port to the newly selected one, so presses are
        /// handled only once, then shows that port's settings.
        /// </summary>
        private void cmbPortName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string newPortName = cmbPortName.SelectedItem.ToString();

            if (_serialPort != null)
            {
                _serialPort.DataAvailable -= new PortDataReceived(_port_DataAvailable);
            }
            _serialPort = _portManager[newPortName];
            _serialPort.DataAvailable += new PortDataReceived(_port_DataAvailable);
            this.SetControlValues();
        }

        private void SetControlValues()
        {
            if (_serialPort != null)
            {
                PortProperties myPortProperties = _serialPort.PortProperties;

                string strName = myPortProperties.PortName;

                cmbParity.Text = myPortProperties.Parity.ToString();
                cmbStopBits.Text = myPortProperties.StopBits.ToString();
                cmbDataBits.Text = myPortProperties.DataBits.ToString();
                cmbParity.Text = myPortProperties.Parity.ToString();
                cmbBaudRate.Text = myPortProperties.BaudRate.ToString();
                comboRts.Text = myPortProperties.RequestToSend.ToString();
            }
        }

        /// <summary>
        /// Replaces the designer's combo items with enum names so the text matches what the
        /// validation handlers compare against.
        /// </summary>
        private void InitializeControls()
        {
            cmbParity.Items.Clear();
            cmbParity.Items.AddRange(Enum.GetNames(typeof(System.IO.Ports.Parity)));

            //Stop Bits
            cmbStopBits.Items.Clear();
            cmbStopBits.Items.AddRange(Enum.GetNames(typeof(System.IO.Ports.StopBits)));

            //PortName
            cmbPortName.Items.Clear();
            // Defaults to the first port, or none when the manager has no ports; a
            // case-insensitive name match overrides it, e.g. ports COM3 and COM6 with "com6"
            // select index 1.
            int selIdx = _portManager.Count > 0 ? 0 : -1;
            int cnt = 0;

            foreach (string portName in _portManager.ComPorts.Keys)
            {
                if (portName.ToUpper() == _portName.ToUpper())
                {
                    selIdx = cnt;
                }
                cmbPortName.Items.Add(portName);
                cnt++;
            }

            // Setting the index fires cmbPortName_SelectedIndexChanged, which swaps in the
            // manager's port.
            if (selIdx >= 0) cmbPortName.SelectedIndex = selIdx;
        }

        /// <summary>
        /// Text that is not a number is stored as 0; the new rate is applied at the next
        /// OpenComPort.
        /// </summary>
        private void cmbBaudRate_Validated(object sender, System.EventArgs e)
        {
            int baudRate;
            int.TryParse(cmbBaudRate.Text, out baudRate);
            _serialPort.PortProperties.BaudRate = baudRate;
            _needSetProperties = true;
        }

        /// <summary>
        /// Text matching no Parity name falls back to None.
        /// </summary>
        private void cmbParity_Validated(object sender, System.EventArgs e)
        {
            Parity parityType = Parity.None;

            if (cmbParity.Text == System.IO.Ports.Parity.Even.ToString())
            {
                parityType = Parity.Even;
            }
            else if (cmbParity.Text == System.IO.Ports.Parity.Mark.ToString())
            {
                parityType = Parity.Mark;
            }
            else if (cmbParity.Text == System.IO.Ports.Parity.Odd.ToString())
            {
                parityType = Parity.Odd;
            }
            else if (cmbParity.Text == System.IO.Ports.Parity.Space.ToString())
            {
                parityType = Parity.Space;
            }

            _serialPort.PortProperties.Parity = parityType;
            _needSetProperties = true;
        }

        private void cmbDataBits_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int dataBits;
            int.TryParse(cmbDataBits.Text, out dataBits);
            _serialPort.PortProperties.DataBits = dataBits;
            _needSetProperties = true;
        }

        /// <summary>
        /// Text matching no StopBits name falls back to One.
        /// </summary>
        private void cmbStopBits_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StopBits stopBits = StopBits.One;

            if (cmbStopBits.Text == System.IO.Ports.StopBits.None.ToString())
            {
                stopBits = StopBits.None;
            }
            else if (cmbStopBits.Text == System.IO.Ports.StopBits.OnePointFive.ToString())
            {
                stopBits = StopBits.OnePointFive;
            }
            else if (cmbStopBits.Text == System.IO.Ports.StopBits.Two.ToString())
            {
                stopBits = StopBits.Two;
            }

            _serialPort.PortProperties.StopBits = stopBits;
            _needSetProperties = true;
        }

        /// <summary>
        /// Only "false", ignoring case and surrounding spaces, turns RTS off; any other text turns
        /// it on.
        /// </summary>
        private void comboRts_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool rts = false;

            if (comboRts.Text.ToLower().Trim() == "false")
            {
                rts = false;
            }
            else
            {
                rts = true;
            }
            _serialPort.PortProperties.RequestToSend = rts;
            _needSetProperties = true;
        }

        /// <summary>
        /// FilterIndex is 1-based, so the first filter, point data files, is shown by default.
        /// </summary>
        private void buttonLoadPoints_Click(object sender, EventArgs e)
        {
            OpenFileDialog diag = new OpenFileDialog();
            diag.Filter = "Frame popint data (*.pof)|*.pof|(*.csv)|*.csv|All files (*.*)|*.*";
            diag.FilterIndex = 1;
            if (diag.ShowDialog() == DialogResult.OK)
            {
                LoadPointFile(diag.FileName);
            }
        }

        /// <summary>
        /// LoadPositionList reports an error as a non-empty string and the point count through the
        /// ref parameter; both results and exceptions are shown to the user.
        /// </summary>
        private void LoadPointFile(string fileName)
        {
            try
            {
                int count = 0;
                string result = GPSFrameManager.LoadPositionList(fileName, ref count);
                if (result.Length > 0)
                {
                    // we've got an error
                    MessageBox.Show(result, "Error");
                    buttonLoadPoints.Text = "Loaded Points";
                }
                else
                {
                    buttonLoadPoints.Text = string.Format("Loaded ({0})", count);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load point file: " + ex.Message);
            }
        }
    }

}
