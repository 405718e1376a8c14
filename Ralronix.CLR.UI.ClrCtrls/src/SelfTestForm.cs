/*
 * Runs a controller self test inside a dialog and shows its results as they arrive. When a
 * controller connects, the form creates a SelfTest and subscribes OnStatus to it. The Start button
 * toggles between Run and Stop. Each status event is moved onto the UI thread and refreshes the
 * measurement boxes, pass/fail icons, threshold labels, progress bar and status log. A private
 * State value decides which controls are enabled and what the Start button says. When a status
 * reports completion, the form writes an HTML log, picks a DialogResult from the outcome and, in
 * auto-start mode, closes itself without showing message boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Core = Ralronix.CLR.Core;
using Controller = Ralronix.CLR.Controller;

namespace Ralronix.CLR.UI.ClrCtrls
{
    /// <summary>
    /// The Self Test Dialog
    /// </summary>
    internal partial class SelfTestForm : CLRFormBase
    {
        /// <summary>
        /// Private state enumaration
        /// </summary>
        private enum State
        {
            /// <summary>
            /// Disconnected.
            /// </summary>
            Disconnected,

            /// <summary>
            /// Idle.
            /// </summary>
            Idle,

            /// <summary>
            /// Running.
            /// </summary>
            Running,

            /// <summary>
            /// Stopping.
            /// </summary>
            Stopping,

            /// <summary>
            /// Finished.
            /// </summary>
            Finished
        }

        /// <summary>
        /// self test state
        /// </summary>
        private State _state = State.Disconnected;

        /// <summary>
        /// Self test object
        /// </summary>
        private Controller.SelfTest _selfTest = null;

        /// <summary>
        /// What to set the dialog result to
        /// </summary>
        private DialogResult _drToSet;
        /// <summary>
        /// Set once by the constructor. When true, Load starts the test, outcome message boxes are
        /// suppressed, and the dialog closes as soon as the test completes.
        /// </summary>
        private bool _bAutoStart;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bAutoStart">Should the self test be started automatically</param>
        public SelfTestForm(bool bAutoStart)
        {
            this.InitializeComponent();
            Size size = this.Size;
            // The form opens collapsed because the status log group box is hidden at first, so its
            // designed height is taken off. Making minimum and maximum equal fixes the size, and
            // btnMore later adds or removes the same height.
            this.MinimumSize = new Size(size.Width, this.Size.Height - this.groupBoxStatus.Height);
            this.MaximumSize = this.MinimumSize;
            this.Size = this.MinimumSize;
            progMirrorMeas.Minimum = 0;
            progMirrorMeas.Value = 0;
            // Maximum is 10 to match the "n/10" text that OnStatus writes to lblMeasQty. OnStatus
            // assigns the mirror measurement count straight to Value, and ProgressBar throws if
            // Value falls outside Minimum..Maximum.
            progMirrorMeas.Maximum = 10;
            _bAutoStart = bAutoStart;
        }

        /// <summary>
        /// Handle the on controller connect event.
        /// </summary>
        protected override void OnControllerConnect()
        {
            base.OnControllerConnect();

            // create a self test and wire up events
            _selfTest = new Ralronix.CLR.Controller.SelfTest(_controller);
            // _selfTest stays null until this runs, and each connect creates a new SelfTest with
            // its own subscription.
            _selfTest.OnStatus += new EventHandler<Controller.SelfTestStatusEventArgs>(OnStatus);
        }

        /// <summary>
        /// Handler for get status.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStatus(object sender, Controller.SelfTestStatusEventArgs e)
        {
            // Status events may come from a non-UI thread. In that case the same call is posted
            // asynchronously to the form's thread and this invocation returns, so the code below
            // only touches controls on the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<Ralronix.CLR.Controller.SelfTestStatusEventArgs>(OnStatus), sender, e);
            }
            else
            {
                Core.DisplayFormat format = this.Session.Prefs.DisplayFormat;

                // update the status
                this.tsStatus.Text = e.StatusMessage;
                // Every status message is appended to the log list and scrolled into view. The
                // list is cleared only when the state becomes Running.
                System.Windows.Forms.ListViewItem litem = this.listStatus.Items.Add(e.StatusMessage);
                this.listStatus.EnsureVisible(litem.Index);
                this.lblMeasQty.Text = string.Format("{0}/{1}", e.MirrorRangeStat.Count, 10);
                this.lblMeasQty.Visible = true;

                // The threshold labels are filled and shown only when the event carries constants.
                // Otherwise they are hidden, so no threshold from an earlier event stays on
                // screen.
                if (e.Constants != null)
                {
                    this.lblQualityThreshold.Text = string.Format(GetLocalStr("ThresholdGreaterEqual"), e.Constants.RefArmQualityThreshold, GetLocalStr("dB"));
                    this.lblMirrorOffsetDeltaThreshold.Text = string.Format(GetLocalStr("ThresholdLessThan"),
                        format.FormatLinearToString(format.LinearUnitsToUserUnits(e.Constants.OffsetDeltaThreshold)),
                        format.LinearUnitsSuffix);
                    this.lblMirrorOffsetStdDevThreshold.Text = string.Format(GetLocalStr("ThresholdLessThan"),
                        format.FormatLinearToString(format.LinearUnitsToUserUnits(e.Constants.OffsetStdDevThreshold)),
                        format.LinearUnitsSuffix);
                    this.lblMeanQualityThreshold.Text = string.Format(GetLocalStr("ThresholdGreaterEqual"), e.Constants.MeanQualityThreshold, GetLocalStr("dB"));
                    this.lblQualityThreshold.Visible = true;
                    this.lblMirrorOffsetDeltaThreshold.Visible = true;
                    this.lblMirrorOffsetStdDevThreshold.Visible = true;
                    this.lblMeanQualityThreshold.Visible = true;
                }
                else
                {
                    this.lblQualityThreshold.Visible = false;
                    this.lblMirrorOffsetDeltaThreshold.Visible = false;
                    this.lblMirrorOffsetStdDevThreshold.Visible = false;
                    this.lblMeanQualityThreshold.Visible = false;
                }

                // update the progress bar
                this.progMirrorMeas.Value = e.MirrorRangeStat.Count;

                // update the values
                this.SetPassFailIcon(e.PassedRefArmQuality, this.picQuality);
                this.SetPassFailIcon(e.PassedMirrorMeanQuality, this.picMeanQuality);
                this.SetPassFailIcon(e.PassedMirrorOffsetDelta, this.picMirrorOffsetDelta);
                this.SetPassFailIcon(e.PassedMirrorOffsetStdDev, this.picMirrorOffsetStdDev);

                // NaN marks a value that has not been measured yet, and each box is left blank
                // rather than showing NaN. The reference arm box shows the "Complete" text only
                // once a quality value exists.
                this.txtRefArmMeasurement.Text = double.IsNaN(e.RefArmQuality) ? "" : GetLocalStr("Complete");
                double dDelta = double.NaN;
                if (false == double.IsNaN(e.RefArmLength) && e.Constants != null)
                {
                    // Example: a length of 10.3 against a nominal of 10.0 gives a delta of about
                    // 0.3 in linear units, which is then converted to the user's units. If the
                    // length is NaN or the constants are missing, the box stays blank.
                    dDelta = Math.Abs(e.RefArmLength - e.Constants.RefArmNominal);
                }
                this.txtDeltaMeasNom.Text = double.IsNaN(dDelta) ? "" : format.FormatLinearToString(format.LinearUnitsToUserUnits(dDelta));
                // The int cast truncates, so a quality of 115.8 is shown as "115".
                this.txtQual.Text = double.IsNaN(e.RefArmQuality) ? "" : ((int)e.RefArmQuality).ToString();
                // The mirror statistics boxes stay blank until the range or quality statistic
                // holds at least one sample.
                this.txtMirrorOffsetDelta.Text = e.MirrorRangeStat.Count == 0 ? "" : format.FormatLinearToString(format.LinearUnitsToUserUnits(e.MirrorRangeStat.Mean));
                this.txtMirrorOffsetStdDev.Text = e.MirrorRangeStat.Count == 0 ? "" : format.FormatLinearToString(format.LinearUnitsToUserUnits(e.MirrorRangeStat.StandardDeviation));
                this.txtMeanQuality.Text = e.MirrorQualityStat.Count == 0 ? "" : ((int)e.MirrorQualityStat.Mean).ToString();

                // Only the completion state triggers logging, the Finished state and the choice of
                // dialog result. Earlier events just refresh the display.
                if (e.State == Ralronix.CLR.Controller.SelfTest.State.SelfTestComplete)
                {
                    SelfTestLogFile log = new SelfTestLogFile(_session);

                    // The file name is appended directly to the returned directory, with no
                    // separator added here.
                    log.LogfileName = _session.GenerateLogDirectory(true, System.DateTime.Now) + "SelfTestLog.html";
                    log.NodeName = _session.Host.HostName;
                    log.LogfileTitle = "<title>EvdaLia CLR Self-test Log</title>\n";
                    log.Results = e;
                    log.IncludeTOC = true;
                    log.UpdateLogFile();

                    // Finished re-enables the controls, so the test can be started again and the
                    // dialog can be closed.
                    this.CurrentState = State.Finished;

                    // The checks run in this order: a non-null overall pass/fail wins, then user
                    // cancel, then time-out, then any error code other than -10000, and otherwise
                    // an unknown stop. The results map as passed Yes, failed No, cancelled Cancel,
                    // timed out Abort, and error or unknown Ignore. Only the pass and fail
                    // branches record the self-test time and the failure flag.
                    if (e.PassedOverall != null)
                    {
                        if (e.PassedOverall == false)
                        {
                            // Failed

                            if (!_bAutoStart)
                            {
                                MessageBox.Show(this, GetLocalStr("SelfTestFailed"), GetLocalStr("SelfTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            _drToSet = DialogResult.No;
                            Controller.Session.LastSelfTestTime = DateTime.Now;
                            Controller.Session.Prefs.LastSelfTestFailed = true;
                        }
                        else if (e.PassedOverall == true)
                        {
                            // Passed
                            if (!_bAutoStart)
                            {
                                MessageBox.Show(this, GetLocalStr("SelfTestPassed"), GetLocalStr("SelfTest"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            _drToSet = DialogResult.Yes;
                            Controller.Session.LastSelfTestTime = DateTime.Now;
                            Controller.Session.Prefs.LastSelfTestFailed = false;
                        }
                    }
                    else if (e.UserCancel == true)
                    {
                        // user canceled

                        if (!_bAutoStart)
                        {
                            MessageBox.Show(this, GetLocalStr("SelfTestUserCancelled"), GetLocalStr("SelfTest"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        _drToSet = DialogResult.Cancel;
                    }
                    else if (e.TimedOut)
                    {
                        // timed out

                        if (!_bAutoStart)
                        {
                            MessageBox.Show(this, GetLocalStr("SelfTestTimedOut"), GetLocalStr("SelfTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        _drToSet = DialogResult.Abort;
                    }
                    else if ((int)e.ErrorCode != -10000)
                    {
                        // error while running

                        if (!_bAutoStart)
                        {
                            MessageBox.Show(this, string.Format(GetLocalStr("SelfTestError"), Ralronix.CLR.Controller.ClrController.ErrorLookup(e.ErrorCode)), GetLocalStr("SelfTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        _drToSet = DialogResult.Ignore;
                    }
                    else
                    {
                        // unknown
                        if (!_bAutoStart)
                        {
                            MessageBox.Show(this, GetLocalStr("SelfTestStoppedUnknown"), GetLocalStr("SelfTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        _drToSet = DialogResult.Ignore;
                    }

                    // In auto-start mode the dialog closes itself through the same path as the
                    // Close button, which copies _drToSet into DialogResult.
                    if (_bAutoStart)
                    {
                        this.btnCancel_Click(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Set the pass fail icon for the PictureBox.
        /// </summary>
        /// <param name="bVal"></param>
        /// <param name="pict"></param>
        private void SetPassFailIcon(bool? bVal, PictureBox pict)
        {
            // A null value means the check has not been evaluated yet, so the icon is cleared
            // instead of showing pass or fail.
            if (bVal == null)
            {
                pict.Image = null;
            }
            else if (bVal == true)
            {
                pict.Image = global::Ralronix.CLR.UI.ClrCtrls.Properties.Resources.PassedIcon;
            }
            else
            {
                pict.Image = global::Ralronix.CLR.UI.ClrCtrls.Properties.Resources.FailedIcon; 
            }

        }

        /// <summary>
        /// Handle the on connected.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            this.CurrentState = State.Idle;
        }

        /// <summary>
        /// handle the on disconnected.
        /// </summary>
        protected override void OnDisconnected()
        {
            base.OnDisconnected();
            this.CurrentState = State.Disconnected;
        }

        /// <summary>
        /// Current state.
        /// </summary>
        private State CurrentState
        {
            get 
            {
                return _state;
            }
            set
            {
                // The field is stored first, then the controls are set up for the new state. Every
                // assignment reapplies these settings, even when the state has not changed.
                this._state = value;
                switch (value)
                {
                    case State.Disconnected:
                        this.EnableAllControls(false);
                        this.btnStart.Text = this.GetLocalStr("Start");
                        this.tsStatus.Text = this.GetLocalStr("Disconnected");
                        break;

                    case State.Idle:
                        this.EnableAllControls(true);
                        this.btnStart.Text = this.GetLocalStr("Start");
                        this.tsStatus.Text = this.GetLocalStr("ClickStartToRunSelfTest");
                        break;

                    case State.Running:
                        this.EnableAllControls(true);
                        this.btnCancel.Enabled = false;    // don't allow closing the dialog in the middle of running the self-test
                        // Clearing the log at the start of each run means only the current run's
                        // messages appear.
                        this.listStatus.Items.Clear();
                        this.btnStart.Text = GetLocalStr("Stop");
                        break;

                    case State.Stopping:
                        this.EnableAllControls(false);
                        // Stopping disables everything, including Close. The form leaves this
                        // state only when a completion status sets Finished or the controller
                        // disconnects.
                        this.btnCancel.Enabled = false;
                        this.btnStart.Text = this.GetLocalStr("Start");
                        this.tsStatus.Text = GetLocalStr("StoppingPleaseWait");
                        break;

                    case State.Finished:
                        this.EnableAllControls(true);
                        this.btnStart.Text = this.GetLocalStr("Start");
                        break;
                }
            }
        }

        /// <summary>
        /// Handle the start button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, EventArgs e)
        {
            // The one button both starts and stops. From Idle or Finished it starts a run, from
            // Running it stops it, and in Disconnected or Stopping a click does nothing.
            if ((this.CurrentState == State.Idle) || (CurrentState == State.Finished))
            {
                // The state becomes Running before Run is called, so the log is cleared and Close
                // is disabled before any status events arrive. If Run reports failure, the form
                // goes back to Idle.
                this.CurrentState = State.Running;
                if (_selfTest.Run() == false)
                {
                    this.CurrentState = State.Idle;
                }

            }
            else if (this.CurrentState == State.Running)
            {
                this.CurrentState = State.Stopping;
                // Stopping is set before Stop is called, so the controls are disabled before
                // completion events come in.
                this._selfTest.Stop();
            }
        }

        /// <summary>
        /// Handle the more button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMore_Click(object sender, EventArgs e)
        {
            // The button text doubles as the expanded/collapsed flag, so the ">>>" and "<<<"
            // strings must match those used below.
            if (this.btnMore.Text == ">>>")
            {
                // make the form bigger
                this.MaximumSize = new Size(this.Size.Width, this.Size.Height + this.groupBoxStatus.Height);
                // Equal minimum and maximum stop the user from resizing. For example, a collapsed
                // height H becomes H plus the status group's height of 153 when expanded.
                this.MinimumSize = this.MaximumSize;
                this.Size = this.MinimumSize;

                // set the button
                this.btnMore.Text = "<<<";

                // make the group visible
                this.groupBoxStatus.Visible = true;
            }
            else
            {
                // make the form smaller
                this.MinimumSize = new Size(this.Size.Width, this.Size.Height - this.groupBoxStatus.Height);
                // Shrinking takes off the same group height, which returns the form to its
                // collapsed size.
                this.MaximumSize = this.MinimumSize;
                this.Size = this.MinimumSize;

                // set the button
                this.btnMore.Text = ">>>";

                // hide the group
                this.groupBoxStatus.Visible = false;
            }
        }

        /// <summary>
        /// Handle the cancel button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Until a test completes, _drToSet still holds its default value, DialogResult.None.
            this.DialogResult = this._drToSet;
            this.Close();
        }

        private void SelfTestForm_Load(object sender, EventArgs e)
        {
            // Auto-start goes through btnStart_Click, so it only starts a run if the state is
            // already Idle or Finished when Load runs.
            if (_bAutoStart)
            {
                this.btnStart_Click(sender, e);
            }
        }
    }
}
