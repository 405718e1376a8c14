/*
 * Runs a stare test against a connected controller and shows live range and quality statistics. On
 * connect the form reads the controller's signal-processing settings, then lets the user change
 * the stacking value, start and stop a stare measurement, reset the statistics and log every
 * sample to a text file. A state machine (State, SetCurrentState) drives the UI. Each state change
 * is posted to the UI thread through CurrentState, and entering a state may send one controller
 * command, whose transaction ID goes in _nIDWaiting and is guarded by timerTimeout. Controller
 * events match replies by that ID to advance the machine, and the statistics and log writer they
 * share with UI handlers are guarded by lock(this).
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Controller;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using TxnClrMeasure = Ralronix.CLR.Comm.TxnClrMeasure;

namespace Ralronix.CLR.UI.ClrCtrls
{
    internal class StareForm : CLRFormBase
    {
        /// <summary>
        /// Written only by SetCurrentState, which runs later on the UI thread, so reading it right
        /// after assigning CurrentState still returns the previous state.
        /// </summary>
        private State   _state;

        /// <summary>
        /// Last signal-processing settings received. SetStacking edits its Stacking and sends it
        /// back, so it relies on Initializing having reached Idle through a successful reply.
        /// </summary>
        private TxnClrSigProc _sigproc;

        private AsiStat _statRange = new AsiStat();    // range stats for test
        private AsiStat _statQual = new AsiStat();		// quality stats for test

        /// <summary>
        /// Both window averagers start with a window size of 1, which the constructor copies into
        /// txtWindowLen.
        /// </summary>
        private AsiWindowStat _statWindowRange = new AsiWindowStat(1);	// range sliding window averager
        private AsiWindowStat _statWindowQual = new AsiWindowStat(1);	// quality sliding window averager


        /// <summary>
        /// Built in OnControllerConnect and null until then. The order is window range, window
        /// quality, lifetime range, lifetime quality, and it must match the rows of _txts,
        /// _rFactors and _strFormats.
        /// </summary>
        private AsiStat[] _stats;
        /// <summary>
        /// Rows follow _stats. Columns are mean, min, max, spread and std, which is the column
        /// order UpdateData writes.
        /// </summary>
        private TextBox[,] _txts;
        /// <summary>
        /// Per-row display multiplier: range rows use the preference's linear conversion, and
        /// quality rows stay at 1.0.
        /// </summary>
        private double[] _rFactors;
        private string[] _strFormats;

        /// <summary>
        /// Open only while logging is checked, otherwise null. It is written from OnStareScanData
        /// and closed from UI handlers, so writes and closes take lock(this).
        /// </summary>
        private StreamWriter _swLog = null;

        #region Setup and Tide Down
        public StareForm()
        {
            // Must run before _txts is built, because that array refers to the text boxes created
            // here.
            InitializeComponent();

            txtWindowLen.Text = _statWindowRange.WindowSize.ToString();

            _txts = new TextBox[,] { { txtRangeMean, txtRangeMin, txtRangeMax, txtRangeSpread, txtRangeStd },
                                     { txtQualMean, txtQualMin, txtQualMax, txtQualSpread, txtQualStd },
                                     { txtRangeMeanLifetime, txtRangeMinLifetime, txtRangeMaxLifetime, txtRangeSpreadLifetime, txtRangeStdLifetime },
                                     { txtQualMeanLifetime, txtQualMinLifetime, txtQualMaxLifetime, txtQualSpreadLifetime, txtQualStdLifetime }};
        }

        protected override void OnConnected()
        {
            base.OnConnected();
            // Entering Initializing sends the stacking request through GetCurrentStacking.
            CurrentState = State.Initializing;
        }

        protected override void OnDisconnected()
        {
            base.OnDisconnected();
            CurrentState = State.Disconnected;
        }

        protected override void OnControllerConnect()
        {
            base.OnControllerConnect();

            // These three subscriptions are removed in OnControllerDisconnect, and the two lists
            // must stay paired so a disconnected controller no longer calls into this form.
            _controller.OnSigProc += this.OnSigProc;
            _controller.OnStareScanData += this.OnStareScanData;
            _controller.OnMeasuredStare += this.OnMeasuredStare;

            _stats = new AsiStat[] { _statWindowRange, _statWindowQual, _statRange, _statQual };

            var displayFormat = _session.Prefs.DisplayFormat;

            // Example: with a conversion of 1000 and a precision of 3, a raw range mean of 1.2345
            // displays as "1234.500", while a quality mean of 12.6 displays as "13" through "F0".
            _rFactors = new double[] { displayFormat.LinearConversionToUserUnits, 1.0,
                                        displayFormat.LinearConversionToUserUnits, 1.0 };
            _strFormats = new string[] { "F" + displayFormat.LinearPrecision, "F0",
                                         "F" + displayFormat.LinearPrecision, "F0" };
        }

        protected override void OnControllerDisconnect()
        {
            base.OnControllerDisconnect();

            _controller.OnSigProc -= this.OnSigProc;
            _controller.OnStareScanData -= this.OnStareScanData;
            _controller.OnMeasuredStare -= this.OnMeasuredStare;
        }        
        #endregion Setup and Tide Down

        #region CLRFormBase
        private void OnSigProc(object sender, ClrEventArgsTxn<TxnClrSigProc> e)
        {
            // Re-posts the same call to the UI thread and returns, so the body runs once and only
            // on that thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<ClrEventArgsTxn<TxnClrSigProc>>(this.OnSigProc), new object[] { sender, e });
                return;
            }

            if (e.Success)
            {
                // Any successful reply updates _sigproc and the text box, even one that does not
                // match the outstanding request.
                _sigproc = e.Txn;
                txtStacking.Text = _sigproc.Stacking.ToString();

                // Only the awaited reply stops the timeout. It moves to Idle only from
                // Initializing or SettingStacking, so a late reply during Measuring does not
                // change the state.
                if (_nIDWaiting == e.TransID)
                {
                    timerTimeout.Enabled = false;
                    if (_state == State.Initializing || _state == State.SettingStacking)
                        CurrentState = State.Idle;
                }
            }
            else
            {
                // A failure for the awaited request during Initializing or SettingStacking ends in
                // Disconnected. Failures in other states only stop the timer.
                if (_nIDWaiting == e.TransID)
                {
                    timerTimeout.Enabled = false;
                    if (_state == State.Initializing)
                    {
                        MessageBox.Show(string.Format(GetLocalStr("ErrorRetrievingStacking"), ClrController.ErrorLookup(e.Error.ErrorCode)),
                            GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        CurrentState = State.Disconnected;
                    }
                    else if( _state == State.SettingStacking)
                    {
                        MessageBox.Show(string.Format(GetLocalStr("ErrorSettingStacking"), ClrController.ErrorLookup(e.Error.ErrorCode)),
                            GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        CurrentState = State.Disconnected;
                    }
                }
                // else ignore; probably stray packet or slow response
            }
        }
        #endregion CLRFormBase

        #region Command and FSM handling
        delegate void SetStateFunc(State stateNew);
        delegate void VoidHandler();
        /// <summary>
        /// Normal flow: Disconnected to Initializing to Idle; Idle to SettingStacking to Idle; Idle
        /// to Measuring to Stopping to Idle. A failed command or a declined timeout retry goes to
        /// Disconnected.
        /// </summary>
        enum State { Disconnected, Initializing, Idle,
			        SettingStacking, Measuring, Stopping};

        private void SetCurrentState(State stateNew)
        {
            _state = stateNew;
            // The timer is cleared first, so only the states that send a command re-arm it,
            // through their helper.
            timerTimeout.Enabled = false;
            switch (_state)
            {
                default:	/* nothing */
                    break;

                case State.Disconnected:
                    EnableAllControls(false);
                    btnClose.Enabled = true;
                    this.Cursor = Cursors.Default;
                    ResetData();
                    tsStatus.Text = GetLocalStr("Disconnected");
                    // -1 matches no transaction, so late replies after a disconnect are ignored.
                    _nIDWaiting = -1;
                    break;

                case State.Initializing:
                    EnableAllControls(false);
                    this.Cursor = Cursors.AppStarting;
                    btnClose.Enabled = false;
                    ResetData();
                    tsStatus.Text = GetLocalStr("Initializing");
                    // Sends GetSigProc and arms the timeout; OnSigProc then finishes the
                    // transition to Idle.
                    GetCurrentStacking();
                    break;

                case State.Idle:
                    EnableAllControls(true);
                    this.Cursor = Cursors.Default;
                    _nIDWaiting = -1;
                    btnStart.Text = GetLocalStr("Start");
                    tsStatus.Text = GetLocalStr("ClickStartToStartStareTest");
                    break;
                
                case State.SettingStacking:
                    EnableAllControls(false);
                    this.Cursor = Cursors.AppStarting;
                    btnClose.Enabled = false;
                    // The reply to SetSigProc returns through OnSigProc, which moves back to Idle.
                    SetStacking();
                    tsStatus.Text = GetLocalStr("SettingStacking");
                    break;

                case State.Measuring:
                    EnableAllControls(true);
                    btnClose.Enabled = false;

                    // Stacking and logging controls stay locked during a run, so neither the
                    // stacking value nor the log file can change mid-measurement. Start, which now
                    // reads Stop, and Reset stay usable.
                    btnSetStacking.Enabled = false;
                    txtStacking.Enabled = false;
                    btnClose.Enabled = false;

                    chkLogData.Enabled = false;
                    txtLogFileName.Enabled = false;

                    this.Cursor = Cursors.Default;

                    // Stores the MeasureStare transaction ID, which later identifies the
                    // end-of-measurement reply in OnMeasuredStare.
                    StartMeasuring();
                    tsStatus.Text = GetLocalStr("ClickStopToStopStaring");
                    break;

                case State.Stopping:
                    EnableAllControls(false);
                    this.Cursor = Cursors.AppStarting;

                    // StopAll does not replace _nIDWaiting, so completion is still recognised by
                    // the MeasureStare ID.
                    StopMeasuring();
                    btnClose.Enabled = false;
                    tsStatus.Text = GetLocalStr("StoppingStaring");
                    break;
            }
        }   // end SetCurrentState()

        private State CurrentState
        {
            get { return _state; }
            // Posts SetCurrentState to the UI message queue rather than calling it. This lets
            // controller-thread handlers and SetCurrentState itself request a change without
            // re-entering it.
            set { this.BeginInvoke(new SetStateFunc(this.SetCurrentState), new object[] { value }); }
        }   // end CurrentState

        private void GetCurrentStacking()
        {
            // A negative result is an error code, cast to ClrError for the message; a non-negative
            // result is the transaction ID to wait for.
            _nIDWaiting = _controller.GetSigProc();

            if (_nIDWaiting < 0)
            {
                MessageBox.Show(this, string.Format(GetLocalStr("ErrorRetrievingStacking"), ClrController.ErrorLookup((ClrError)_nIDWaiting)),
                    GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                CurrentState = State.Disconnected;
            }
            else
                timerTimeout.Enabled = true;
        }   // end GetCurrentStacking()

        /// <summary>
        /// Checking the box opens the save dialog. Cancelling it or failing to open the file
        /// unchecks the box, which re-enters this handler with the writer still null. Unchecking
        /// closes the writer under the lock so it is not closed during a data write.
        /// </summary>
        private void chkLogData_CheckedChanged(object sender, EventArgs e)
        {
            if (chkLogData.Checked)
            {
                if (saveLogFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // StreamWriter with only a path overwrites any existing file rather than
                        // appending.
                        _swLog = new StreamWriter(saveLogFileDialog.FileName);
                        txtLogFileName.Text = saveLogFileDialog.FileName;
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(this, string.Format(GetLocalStr("ErrorOpeningLogFile"), exception.Message), GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        chkLogData.Checked = false;
                        txtLogFileName.Text = "";
                    }
                }
                else
                {
                    chkLogData.Checked = false;
                }
            }
            else
            {
                if (_swLog != null)
                    lock (this)
                    {
                        _swLog.Close();
                        _swLog = null;
                    }
            }
            // The file-name box is enabled only while logging is on.
            EnableLogControls(chkLogData.Checked);
        }   // end chkLogData_CheckedChanged()

        private void StartMeasuring()
        {
            _nIDWaiting = _controller.MeasureStare();
            if (_nIDWaiting < 0)
            {
                MessageBox.Show(this, string.Format(GetLocalStr("ErrorStartingStare"), ClrController.ErrorLookup((ClrError)_nIDWaiting)),
                    GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // If MeasureStare fails to send, the form falls back to Idle while still
                // connected.
                CurrentState = Connected ? State.Idle : State.Disconnected;
            }
            else
                btnStart.Text = GetLocalStr("Stop");
        }

        private void OnStareScanData(object sender, ClrEventArgsTxn<TxnClrStareScanData> e)
        {
            // Samples that arrive in any state other than Measuring, including Stopping, are
            // dropped and not logged.
            if (CurrentState == State.Measuring)
            {
                // The lock covers the whole packet, so UpdateData, ResetData and a window resize
                // never see it half added. The four statistics receive every sample together.
                lock (this)
                foreach (AzElRangeQuality aer in e.Txn.ScanData)
                {
                    _statRange.AddValue(aer.Range);
                    _statQual.AddValue(aer.Quality);
                    _statWindowRange.AddValue(aer.Range);
                    _statWindowQual.AddValue(aer.Quality);

                    if (_swLog != null)
                        _swLog.WriteLine(aer.ToString());
                }
                // The display is refreshed once per packet, not once per sample, and on the UI
                // thread.
                this.BeginInvoke(new VoidHandler(this.UpdateData));
            }
        }   // end OnStareScanData()

        private void StopMeasuring()
        {
            // A negative return means the stop request failed. Otherwise the timeout waits for
            // OnMeasuredStare.
            int nRet = _controller.StopAll();
            if (nRet < 0)
            {
                MessageBox.Show(this, string.Format(GetLocalStr("ErrorStoppingStare"), ClrController.ErrorLookup((ClrError)nRet)),
                    GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                CurrentState = State.Disconnected;
            }
            else
                timerTimeout.Enabled = true;
        }   // end StopMeasuring()

        /// <summary>
        /// Acts only on the reply to the MeasureStare transaction. Success returns to Idle from
        /// either Measuring or Stopping; failure goes to Disconnected.
        /// </summary>
        private void OnMeasuredStare(object sender, ClrEventArgsTxn<TxnClrMeasure> e)
        {
            if (_nIDWaiting == e.TransID)
            {
                if (e.Success)
                    CurrentState = State.Idle;
                else
                {
                    MessageBox.Show(this, string.Format(GetLocalStr("ErrorStoppingStare"), ClrController.ErrorLookup(e.Error.ErrorCode)),
                        GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    CurrentState = State.Disconnected;
                }
            }
        }   // end OnMeasuredStare()

        public override void EnableAllControls(bool bEnable)
        {
            // Reaches only top-level controls and their direct children, which covers the group
            // boxes and their contents.
            foreach (Control group in this.Controls)
            {
                group.Enabled = bEnable;
                foreach (Control ctrl in group.Controls)
                    ctrl.Enabled = bEnable;
            }

            // Re-applied afterwards so the file-name box stays disabled unless logging is on.
            EnableLogControls(bEnable && chkLogData.Checked);
        }   // end EnableAllControls()

        private void EnableLogControls(bool bEnable)
        {
            txtLogFileName.Enabled = bEnable;
        }   // end EnableLogControls()

        private void SetStacking()
        {
            // Parse throws on text that is not a valid UInt32. txtStacking_Validating normally
            // rejects such text first.
            _sigproc.Stacking = UInt32.Parse(txtStacking.Text);
            _nIDWaiting = _controller.SetSigProc(_sigproc);

            if (_nIDWaiting < 0)
            {
                MessageBox.Show(this, string.Format(GetLocalStr("ErrorSettingStacking"), ClrController.ErrorLookup((ClrError)_nIDWaiting)),
                    GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                CurrentState = State.Disconnected;
            }
            else
                timerTimeout.Enabled = true;
        }   // end SetStacking()
        #endregion Command and FSM handling

        #region Manual Event Handling
        private void txtStacking_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Accepts any value from 0 to UInt32.MaxValue. Empty, negative or overflowing text
                // throws, and cancelling keeps focus in the box.
                UInt32 i = uint.Parse(txtStacking.Text);
            }
            catch (Exception)
            {
                MessageBox.Show(this, GetLocalStr("StackingRangeError"),
                        GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }   // end txtStacking_Validating()

        private void btnStackingSet_Click(object sender, EventArgs e)
        {
            CurrentState = State.SettingStacking;
        }   // end btnStackingSet_Click()

        private void btnSetWindowSize_Click(object sender, EventArgs e)
        {
            // The lock keeps OnStareScanData from adding samples while the two window sizes
            // change. The text was already checked by txtWindowLen_Validating.
            lock (this)
            {
                _statWindowRange.WindowSize = Int32.Parse(txtWindowLen.Text);
                _statWindowQual.WindowSize = Int32.Parse(txtWindowLen.Text);
            }
            UpdateData();
        }   // end btnSetWindowSize_Click()

        private void txtWindowLen_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                int windowLen = Int32.Parse(txtWindowLen.Text);
                // Routes zero and negative sizes into the same error path as text that does not
                // parse.
                if (windowLen < 1)
                    throw new Exception();
            }
            catch (Exception)
            {
                MessageBox.Show(this, GetLocalStr("WindowRangeError"),
                        GetLocalStr("CLRError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }   // end txtWindowLen_Validating()

        private void UpdateData()
        {
            // With _stats still null, before any controller connect, every statistic box is
            // blanked instead.
            lock (this)
            if (_stats != null)
            {
                for (int cnt = 0; cnt < _stats.Length; cnt++)
                {
                    _txts[cnt,0].Text = (_stats[cnt].Mean * _rFactors[cnt]).ToString(_strFormats[cnt]);
                    _txts[cnt,1].Text = (_stats[cnt].Min * _rFactors[cnt]).ToString(_strFormats[cnt]);
                    _txts[cnt,2].Text = (_stats[cnt].Max * _rFactors[cnt]).ToString(_strFormats[cnt]);
                    // Spread is taken from the raw min and max before scaling. For example, min
                    // 10.0 and max 10.4 with a factor of 1000 displays as 400.
                    double spread = _stats[cnt].Max - _stats[cnt].Min;
                    _txts[cnt,3].Text = (spread * _rFactors[cnt]).ToString(_strFormats[cnt]);
                    _txts[cnt,4].Text = (_stats[cnt].StandardDeviation * _rFactors[cnt]).ToString(_strFormats[cnt]);
                }
                // Shows the window count and the lifetime count from the range stats only; the
                // quality stats receive the same samples.
                txtSamples.Text = _statWindowRange.Count.ToString();
                txtSamplesLifetime.Text = _statRange.Count.ToString();
            }
            else
            {
                for (int nRow = 0; nRow < _txts.GetLength(0); nRow++)
                    for (int nCol = 0; nCol < _txts.GetLength(1); nCol++)
                        _txts[nRow, nCol].Text = "";

                txtSamples.Text = "";
                txtSamplesLifetime.Text = "";
            }
        }

        /// <summary>
        /// Clears all four statistics and then refreshes the boxes. It is used by Reset and on
        /// entering Disconnected or Initializing.
        /// </summary>
        private void ResetData()
        {
            lock (this)
            foreach (AsiStat stat in _stats)
                stat.Reset();
            UpdateData();
        }   // end ResetData()

        /// <summary>
        /// Only closes the log writer. The button's DialogResult of Cancel is what closes the form
        /// when it is shown modally.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (_swLog != null)
            {
                _swLog.Close();
                _swLog = null;
            }
        }   // end btnClose_Click()

        private void btnStart_Click(object sender, EventArgs e)
        {
            // In every state except Idle a click requests Stopping. SetCurrentState leaves the
            // button enabled only in Idle and Measuring.
            if (CurrentState == State.Idle)
                CurrentState = State.Measuring;
            else
                CurrentState = State.Stopping;
        }

        protected override void timerTimeout_Tick(object sender, EventArgs e)
        {
            base.timerTimeout_Tick(sender, e);
            // The timer fires once per wait. Choosing Retry re-arms it to keep waiting for the
            // same reply without resending the command, and Cancel disconnects.
            timerTimeout.Enabled = false;
            switch (CurrentState)
            {
                default:	/* nothing */
                    break;

                case State.Initializing:
                    if (DialogResult.Retry == MessageBox.Show(this, GetLocalStr("TimeoutRetrievingStacking"),
                            GetLocalStr("TimeoutError"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk))
                        timerTimeout.Enabled = true;
                    else
                        CurrentState = State.Disconnected;
                    break;

                case State.SettingStacking:
                    if (DialogResult.Retry == MessageBox.Show(this, GetLocalStr("TimeoutSettingStacking"),
                            GetLocalStr("TimeoutError"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk))
                        timerTimeout.Enabled = true;
                    else
                        CurrentState = State.Disconnected;
                    break;

                case State.Stopping:
                    if (DialogResult.Retry == MessageBox.Show(this, GetLocalStr("TimeoutStoppingStare"),
                            GetLocalStr("TimeoutError"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk))
                        timerTimeout.Enabled = true;
                    else
                        CurrentState = State.Disconnected;
                    break;
            }
        }   // end timerTimeout_Tick()

        private void btnReset_Click(object sender, EventArgs e)
        {
            ResetData();
        }   // end btnReset_Click()


        #endregion Manual Event Handling

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkLogData;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtLogFileName;
        private System.Windows.Forms.Button btnSetStacking;
        private System.Windows.Forms.TextBox txtStacking;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtWindowLen;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtQualStd;
        private System.Windows.Forms.TextBox txtRangeStd;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtQualSpread;
        private System.Windows.Forms.TextBox txtRangeSpread;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtQualMax;
        private System.Windows.Forms.TextBox txtRangeMax;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtQualMin;
        private System.Windows.Forms.TextBox txtRangeMin;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtQualMean;
        private System.Windows.Forms.TextBox txtRangeMean;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtSamples;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.SaveFileDialog saveLogFileDialog;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtSamplesLifetime;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtQualStdLifetime;
        private System.Windows.Forms.TextBox txtRangeStdLifetime;
        private System.Windows.Forms.TextBox txtQualSpreadLifetime;
        private System.Windows.Forms.TextBox txtRangeSpreadLifetime;
        private System.Windows.Forms.TextBox txtQualMaxLifetime;
        private System.Windows.Forms.TextBox txtRangeMaxLifetime;
        private System.Windows.Forms.TextBox txtQualMinLifetime;
        private System.Windows.Forms.TextBox txtRangeMinLifetime;
        private System.Windows.Forms.TextBox txtQualMeanLifetime;
        private System.Windows.Forms.TextBox txtRangeMeanLifetime;
        private System.Windows.Forms.Button btnSetWindowSize;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The writer is closed under the same lock the data handler uses, so a late packet
            // sees null instead of a closed writer.
            if (disposing)
                lock (this)
                {
                    if (_swLog != null)
                    {
                        _swLog.Close();
                        _swLog = null;
                    }
                }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StareForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtLogFileName = new System.Windows.Forms.TextBox();
            this.chkLogData = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnSetWindowSize = new System.Windows.Forms.Button();
            this.txtWindowLen = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnSetStacking = new System.Windows.Forms.Button();
            this.txtStacking = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtSamplesLifetime = new System.Windows.Forms.TextBox();
            this.txtQualStdLifetime = new System.Windows.Forms.TextBox();
            this.txtRangeStdLifetime = new System.Windows.Forms.TextBox();
            this.txtQualSpreadLifetime = new System.Windows.Forms.TextBox();
            this.txtRangeSpreadLifetime = new System.Windows.Forms.TextBox();
            this.txtQualMaxLifetime = new System.Windows.Forms.TextBox();
            this.txtRangeMaxLifetime = new System.Windows.Forms.TextBox();
            this.txtQualMinLifetime = new System.Windows.Forms.TextBox();
            this.txtRangeMinLifetime = new System.Windows.Forms.TextBox();
            this.txtQualMeanLifetime = new System.Windows.Forms.TextBox();
            this.txtRangeMeanLifetime = new System.Windows.Forms.TextBox();
            this.txtQualStd = new System.Windows.Forms.TextBox();
            this.txtRangeStd = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtQualSpread = new System.Windows.Forms.TextBox();
            this.txtRangeSpread = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtQualMax = new System.Windows.Forms.TextBox();
            this.txtRangeMax = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtQualMin = new System.Windows.Forms.TextBox();
            this.txtRangeMin = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtQualMean = new System.Windows.Forms.TextBox();
            this.txtRangeMean = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtSamples = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.saveLogFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerTimeout
            // 
            this.timerTimeout.Tick += new System.EventHandler(this.timerTimeout_Tick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtLogFileName);
            this.groupBox1.Controls.Add(this.chkLogData);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(442, 78);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Logging";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Filename:";
            // 
            // txtLogFileName
            // 
            this.txtLogFileName.Location = new System.Drawing.Point(65, 41);
            this.txtLogFileName.Name = "txtLogFileName";
            this.txtLogFileName.Size = new System.Drawing.Size(355, 20);
            this.txtLogFileName.TabIndex = 1;
            // 
            // chkLogData
            // 
            this.chkLogData.AutoSize = true;
            this.chkLogData.Location = new System.Drawing.Point(7, 20);
            this.chkLogData.Name = "chkLogData";
            this.chkLogData.Size = new System.Drawing.Size(70, 17);
            this.chkLogData.TabIndex = 0;
            this.chkLogData.Text = "Log Data";
            this.chkLogData.UseVisualStyleBackColor = true;
            this.chkLogData.CheckedChanged += new System.EventHandler(this.chkLogData_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnSetWindowSize);
            this.groupBox2.Controls.Add(this.txtWindowLen);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.btnSetStacking);
            this.groupBox2.Controls.Add(this.txtStacking);
            this.groupBox2.Location = new System.Drawing.Point(12, 96);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(442, 53);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Settings";
            // 
            // btnSetWindowSize
            // 
            this.btnSetWindowSize.Location = new System.Drawing.Point(157, 20);
            this.btnSetWindowSize.Name = "btnSetWindowSize";
            this.btnSetWindowSize.Size = new System.Drawing.Size(46, 23);
            this.btnSetWindowSize.TabIndex = 6;
            this.btnSetWindowSize.Text = "Set";
            this.btnSetWindowSize.UseVisualStyleBackColor = true;
            this.btnSetWindowSize.Click += new System.EventHandler(this.btnSetWindowSize_Click);
            // 
            // txtWindowLen
            // 
            this.txtWindowLen.Location = new System.Drawing.Point(89, 22);
            this.txtWindowLen.Name = "txtWindowLen";
            this.txtWindowLen.Size = new System.Drawing.Size(62, 20);
            this.txtWindowLen.TabIndex = 2;
            this.txtWindowLen.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtWindowLen.Validating += new System.ComponentModel.CancelEventHandler(this.txtWindowLen_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Window Size:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(239, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Stacking:";
            // 
            // btnSetStacking
            // 
            this.btnSetStacking.Location = new System.Drawing.Point(365, 20);
            this.btnSetStacking.Name = "btnSetStacking";
            this.btnSetStacking.Size = new System.Drawing.Size(46, 23);
            this.btnSetStacking.TabIndex = 5;
            this.btnSetStacking.Text = "Set";
            this.btnSetStacking.UseVisualStyleBackColor = true;
            this.btnSetStacking.Click += new System.EventHandler(this.btnStackingSet_Click);
            // 
            // txtStacking
            // 
            this.txtStacking.Location = new System.Drawing.Point(297, 22);
            this.txtStacking.Name = "txtStacking";
            this.txtStacking.Size = new System.Drawing.Size(62, 20);
            this.txtStacking.TabIndex = 4;
            this.txtStacking.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtStacking.Validating += new System.ComponentModel.CancelEventHandler(this.txtStacking_Validating);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.txtSamplesLifetime);
            this.groupBox3.Controls.Add(this.txtQualStdLifetime);
            this.groupBox3.Controls.Add(this.txtRangeStdLifetime);
            this.groupBox3.Controls.Add(this.txtQualSpreadLifetime);
            this.groupBox3.Controls.Add(this.txtRangeSpreadLifetime);
            this.groupBox3.Controls.Add(this.txtQualMaxLifetime);
            this.groupBox3.Controls.Add(this.txtRangeMaxLifetime);
            this.groupBox3.Controls.Add(this.txtQualMinLifetime);
            this.groupBox3.Controls.Add(this.txtRangeMinLifetime);
            this.groupBox3.Controls.Add(this.txtQualMeanLifetime);
            this.groupBox3.Controls.Add(this.txtRangeMeanLifetime);
            this.groupBox3.Controls.Add(this.txtQualStd);
            this.groupBox3.Controls.Add(this.txtRangeStd);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.txtQualSpread);
            this.groupBox3.Controls.Add(this.txtRangeSpread);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.txtQualMax);
            this.groupBox3.Controls.Add(this.txtRangeMax);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.txtQualMin);
            this.groupBox3.Controls.Add(this.txtRangeMin);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.txtQualMean);
            this.groupBox3.Controls.Add(this.txtRangeMean);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.txtSamples);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Location = new System.Drawing.Point(12, 155);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(442, 225);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Data";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.Location = new System.Drawing.Point(135, 12);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(52, 13);
            this.label16.TabIndex = 44;
            this.label16.Text = "Window";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.Location = new System.Drawing.Point(316, 12);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(51, 13);
            this.label15.TabIndex = 43;
            this.label15.Text = "Lifetime";
            // 
            // txtSamplesLifetime
            // 
            this.txtSamplesLifetime.Location = new System.Drawing.Point(270, 181);
            this.txtSamplesLifetime.Name = "txtSamplesLifetime";
            this.txtSamplesLifetime.ReadOnly = true;
            this.txtSamplesLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtSamplesLifetime.TabIndex = 42;
            this.txtSamplesLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtQualStdLifetime
            // 
            this.txtQualStdLifetime.Location = new System.Drawing.Point(348, 155);
            this.txtQualStdLifetime.Name = "txtQualStdLifetime";
            this.txtQualStdLifetime.ReadOnly = true;
            this.txtQualStdLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtQualStdLifetime.TabIndex = 39;
            this.txtQualStdLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeStdLifetime
            // 
            this.txtRangeStdLifetime.Location = new System.Drawing.Point(270, 155);
            this.txtRangeStdLifetime.Name = "txtRangeStdLifetime";
            this.txtRangeStdLifetime.ReadOnly = true;
            this.txtRangeStdLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtRangeStdLifetime.TabIndex = 38;
            this.txtRangeStdLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtQualSpreadLifetime
            // 
            this.txtQualSpreadLifetime.Location = new System.Drawing.Point(348, 129);
            this.txtQualSpreadLifetime.Name = "txtQualSpreadLifetime";
            this.txtQualSpreadLifetime.ReadOnly = true;
            this.txtQualSpreadLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtQualSpreadLifetime.TabIndex = 37;
            this.txtQualSpreadLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeSpreadLifetime
            // 
            this.txtRangeSpreadLifetime.Location = new System.Drawing.Point(270, 129);
            this.txtRangeSpreadLifetime.Name = "txtRangeSpreadLifetime";
            this.txtRangeSpreadLifetime.ReadOnly = true;
            this.txtRangeSpreadLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtRangeSpreadLifetime.TabIndex = 36;
            this.txtRangeSpreadLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtQualMaxLifetime
            // 
            this.txtQualMaxLifetime.Location = new System.Drawing.Point(348, 103);
            this.txtQualMaxLifetime.Name = "txtQualMaxLifetime";
            this.txtQualMaxLifetime.ReadOnly = true;
            this.txtQualMaxLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtQualMaxLifetime.TabIndex = 35;
            this.txtQualMaxLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeMaxLifetime
            // 
            this.txtRangeMaxLifetime.Location = new System.Drawing.Point(270, 103);
            this.txtRangeMaxLifetime.Name = "txtRangeMaxLifetime";
            this.txtRangeMaxLifetime.ReadOnly = true;
            this.txtRangeMaxLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtRangeMaxLifetime.TabIndex = 34;
            this.txtRangeMaxLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtQualMinLifetime
            // 
            this.txtQualMinLifetime.Location = new System.Drawing.Point(348, 77);
            this.txtQualMinLifetime.Name = "txtQualMinLifetime";
            this.txtQualMinLifetime.ReadOnly = true;
            this.txtQualMinLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtQualMinLifetime.TabIndex = 33;
            this.txtQualMinLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeMinLifetime
            // 
            this.txtRangeMinLifetime.Location = new System.Drawing.Point(270, 77);
            this.txtRangeMinLifetime.Name = "txtRangeMinLifetime";
            this.txtRangeMinLifetime.ReadOnly = true;
            this.txtRangeMinLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtRangeMinLifetime.TabIndex = 32;
            this.txtRangeMinLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtQualMeanLifetime
            // 
            this.txtQualMeanLifetime.Location = new System.Drawing.Point(348, 51);
            this.txtQualMeanLifetime.Name = "txtQualMeanLifetime";
            this.txtQualMeanLifetime.ReadOnly = true;
            this.txtQualMeanLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtQualMeanLifetime.TabIndex = 31;
            this.txtQualMeanLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeMeanLifetime
            // 
            this.txtRangeMeanLifetime.Location = new System.Drawing.Point(270, 51);
            this.txtRangeMeanLifetime.Name = "txtRangeMeanLifetime";
            this.txtRangeMeanLifetime.ReadOnly = true;
            this.txtRangeMeanLifetime.Size = new System.Drawing.Size(72, 20);
            this.txtRangeMeanLifetime.TabIndex = 30;
            this.txtRangeMeanLifetime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtQualStd
            // 
            this.txtQualStd.Location = new System.Drawing.Point(167, 155);
            this.txtQualStd.Name = "txtQualStd";
            this.txtQualStd.ReadOnly = true;
            this.txtQualStd.Size = new System.Drawing.Size(72, 20);
            this.txtQualStd.TabIndex = 25;
            this.txtQualStd.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeStd
            // 
            this.txtRangeStd.Location = new System.Drawing.Point(89, 155);
            this.txtRangeStd.Name = "txtRangeStd";
            this.txtRangeStd.ReadOnly = true;
            this.txtRangeStd.Size = new System.Drawing.Size(72, 20);
            this.txtRangeStd.TabIndex = 24;
            this.txtRangeStd.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(20, 158);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(26, 13);
            this.label10.TabIndex = 23;
            this.label10.Text = "Std:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQualSpread
            // 
            this.txtQualSpread.Location = new System.Drawing.Point(167, 129);
            this.txtQualSpread.Name = "txtQualSpread";
            this.txtQualSpread.ReadOnly = true;
            this.txtQualSpread.Size = new System.Drawing.Size(72, 20);
            this.txtQualSpread.TabIndex = 22;
            this.txtQualSpread.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeSpread
            // 
            this.txtRangeSpread.Location = new System.Drawing.Point(89, 129);
            this.txtRangeSpread.Name = "txtRangeSpread";
            this.txtRangeSpread.ReadOnly = true;
            this.txtRangeSpread.Size = new System.Drawing.Size(72, 20);
            this.txtRangeSpread.TabIndex = 21;
            this.txtRangeSpread.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(20, 132);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(44, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "Spread:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQualMax
            // 
            this.txtQualMax.Location = new System.Drawing.Point(167, 103);
            this.txtQualMax.Name = "txtQualMax";
            this.txtQualMax.ReadOnly = true;
            this.txtQualMax.Size = new System.Drawing.Size(72, 20);
            this.txtQualMax.TabIndex = 19;
            this.txtQualMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeMax
            // 
            this.txtRangeMax.Location = new System.Drawing.Point(89, 103);
            this.txtRangeMax.Name = "txtRangeMax";
            this.txtRangeMax.ReadOnly = true;
            this.txtRangeMax.Size = new System.Drawing.Size(72, 20);
            this.txtRangeMax.TabIndex = 18;
            this.txtRangeMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(20, 106);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(54, 13);
            this.label8.TabIndex = 17;
            this.label8.Text = "Maximum:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQualMin
            // 
            this.txtQualMin.Location = new System.Drawing.Point(167, 77);
            this.txtQualMin.Name = "txtQualMin";
            this.txtQualMin.ReadOnly = true;
            this.txtQualMin.Size = new System.Drawing.Size(72, 20);
            this.txtQualMin.TabIndex = 16;
            this.txtQualMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeMin
            // 
            this.txtRangeMin.Location = new System.Drawing.Point(89, 77);
            this.txtRangeMin.Name = "txtRangeMin";
            this.txtRangeMin.ReadOnly = true;
            this.txtRangeMin.Size = new System.Drawing.Size(72, 20);
            this.txtRangeMin.TabIndex = 15;
            this.txtRangeMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 80);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(51, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "Minimum:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQualMean
            // 
            this.txtQualMean.Location = new System.Drawing.Point(167, 51);
            this.txtQualMean.Name = "txtQualMean";
            this.txtQualMean.ReadOnly = true;
            this.txtQualMean.Size = new System.Drawing.Size(72, 20);
            this.txtQualMean.TabIndex = 13;
            this.txtQualMean.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRangeMean
            // 
            this.txtRangeMean.Location = new System.Drawing.Point(89, 51);
            this.txtRangeMean.Name = "txtRangeMean";
            this.txtRangeMean.ReadOnly = true;
            this.txtRangeMean.Size = new System.Drawing.Size(72, 20);
            this.txtRangeMean.TabIndex = 12;
            this.txtRangeMean.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 54);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Mean:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSamples
            // 
            this.txtSamples.Location = new System.Drawing.Point(89, 181);
            this.txtSamples.Name = "txtSamples";
            this.txtSamples.ReadOnly = true;
            this.txtSamples.Size = new System.Drawing.Size(72, 20);
            this.txtSamples.TabIndex = 7;
            this.txtSamples.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 184);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Samples:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(352, 35);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(61, 13);
            this.label13.TabIndex = 41;
            this.label13.Text = "Quality (dB)";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(267, 35);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(79, 13);
            this.label14.TabIndex = 40;
            this.label14.Text = "Range (UOLM)";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(171, 35);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(61, 13);
            this.label12.TabIndex = 27;
            this.label12.Text = "Quality (dB)";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(86, 35);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(79, 13);
            this.label11.TabIndex = 26;
            this.label11.Text = "Range (UOLM)";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(114, 386);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 3;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(194, 386);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 4;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(275, 386);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // saveLogFileDialog
            // 
            this.saveLogFileDialog.DefaultExt = "csv";
            this.saveLogFileDialog.FileName = "SareLog.csv";
            this.saveLogFileDialog.Filter = "Text Files (*.txt,*.csv)|*.txt;*.csv";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 418);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(465, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 6;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsStatus
            // 
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size(71, 17);
            this.tsStatus.Text = "Disconnected";
            // 
            // StareForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(465, 440);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(473, 466);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(473, 466);
            this.Name = "StareForm";
            this.ShowInTaskbar = false;
            this.Text = "Stare Test";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }   // end StareForm{}
}   // end namespace ClrCtrls
