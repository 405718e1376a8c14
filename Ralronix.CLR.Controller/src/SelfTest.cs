/*
 * Runs the scanner's self test as a chain of requests, each sent from the handler of the previous
 * reply. Run subscribes to the controller's events and asks for the self-test constants. The
 * constants handler then requests the reference arm, and the reference-arm handler starts the
 * mirror measurements, which repeat until MirrorMeasurementCount are collected. Each step stores
 * its request's transaction id in _tid and re-arms a one-shot timer, and replies with another id
 * are ignored. Every path ends in Finish, which unsubscribes, disposes the timer and marks the run
 * complete. All state changes happen under _lock, because controller events and the timer can
 * arrive on other threads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Ralronix.CLR.Core;
using Ralronix.CLR.Comm;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// The scanner's self test: reads the self-test constants, measures the reference arm, then
    /// the mirror <see cref="MirrorMeasurementCount"/> times, and judges the reference-arm
    /// quality, the mean mirror quality, the mirror offset delta and its spread against the
    /// constants. Every step is reported through <see cref="OnStatus"/>; the last one has the
    /// state <see cref="State.SelfTestComplete"/>.
    /// </summary>
    public class SelfTest
    {
        /// <summary>
        /// The steps of a run.
        /// </summary>
        public enum State
        {
            /// <summary>
            /// Before the first run, and again after a Run whose first request was refused. Like
            /// SelfTestComplete, it lets a new Run start.
            /// </summary>
            Idle,
            /// <summary>
            /// Waiting for the constants reply, which arrives through OnClrTransaction.
            /// </summary>
            ReadingConstants,
            /// <summary>
            /// Waiting for OnMeasuredReferenceArm with the current _tid.
            /// </summary>
            MeasuringReferenceArm,
            /// <summary>
            /// Stays the same across all the mirror measurements; only _tid changes between them.
            /// </summary>
            MeasuringMirror,
            /// <summary>
            /// Set by Finish, whatever ended the run: pass, fail, error, cancellation or timeout.
            /// </summary>
            SelfTestComplete
        }

        #region Member variables
        /// <summary>
        /// How often the mirror is measured.
        /// </summary>
        public const int MirrorMeasurementCount = 10;

        /// <summary>
        /// How long one step may wait for its reply before the run ends as timed out.
        /// </summary>
        private const int c_nStepTimeoutMs = 30000;

        /// <summary>
        /// Source of every request and every event the run listens to.
        /// </summary>
        private ClrController _controller;
        private object _lock = new object();
        /// <summary>
        /// Read and written only under _lock. Every handler checks it first, so events that arrive
        /// late, after Finish, change nothing.
        /// </summary>
        private State _state = State.Idle;
        /// <summary>
        /// Id of the one request still outstanding. A reply or event carrying any other id is
        /// dropped.
        /// </summary>
        private int _tid;
        /// <summary>
        /// Set by Stop. Finish copies it into UserCancel, and controller_OnStop uses it to tell a
        /// user stop from a scanner stop.
        /// </summary>
        private bool _bStopRequested;
        /// <summary>
        /// One-shot timer, re-armed for c_nStepTimeoutMs by each step. It is null outside a run.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Updated in place as the run goes on. Listeners only ever get snapshots of it.
        /// </summary>
        private SelfTestStatusEventArgs _status = new SelfTestStatusEventArgs();
        /// <summary>
        /// One entry per mirror measurement: the range less the constants' mirror offset.
        /// </summary>
        private List<double> _mirrorOffsets = new List<double>();
        private List<double> _mirrorQualities = new List<double>();
        #endregion

        #region constructor
        /// <summary>
        /// Keeps the controller only. Subscribing waits until Run, so an idle instance receives no
        /// events.
        /// </summary>
        public SelfTest(ClrController controller)
        {
            _controller = controller;
        }
        #endregion

        #region "Event system"
        /// <summary>
        /// Raised while _lock is held, so a listener runs inside the lock. A listener that can call
        /// Run or Stop on the same thread works, because the lock is re-entrant.
        /// </summary>
        public event EventHandler<SelfTestStatusEventArgs> OnStatus;

        /// <summary>
        /// Hands each listener a copy taken now, with this message, so later changes to _status do
        /// not alter an event already raised.
        /// </summary>
        private void Fire(string message)
        {
            if (OnStatus != null)
                OnStatus(this, _status.Snapshot(message));
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Starts a run.
        /// </summary>
        /// <returns>false when a run is already going or the first request was refused</returns>
        public bool Run()
        {
            lock (_lock)
            {
                // A run in progress is refused, so subscriptions are never added twice.
                if (_state != State.Idle && _state != State.SelfTestComplete)
                    return false;
                // A fresh status object, so results of a previous run cannot leak into this one's
                // verdicts.
                _status = new SelfTestStatusEventArgs();
                _mirrorOffsets.Clear();
                _mirrorQualities.Clear();
                _bStopRequested = false;
                // Subscribing before the request means its reply cannot be missed. The handlers
                // block on _lock until this method has stored _tid.
                Subscribe(true);
                // Created disarmed, so a refused request below never leaves a timer running.
                _timer = new Timer(OnTimeout, null, Timeout.Infinite, Timeout.Infinite);
                _state = State.ReadingConstants;
                _status.State = _state;
                // The reply of the constants request comes only through OnClrTransaction.
                _tid = _controller.GetSelfTestConstants();
                // A negative id means the request was not sent. The run is undone quietly, with no
                // status event, and the state returns to Idle.
                if (_tid < 0)
                {
                    Subscribe(false);
                    _timer.Dispose();
                    _timer = null;
                    _state = State.Idle;
                    return false;
                }
                // The first step's timeout starts only after the request has gone out.
                _timer.Change(c_nStepTimeoutMs, Timeout.Infinite);
                Fire("Reading the self test constants");
            }
            return true;
        }

        /// <summary>
        /// Stops a run; it ends as cancelled by the user once the scanner has stopped.
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                if (_state == State.Idle || _state == State.SelfTestComplete)
                    return;
                // Set before StopAll, so the OnStop that follows is reported as a user
                // cancellation.
                _bStopRequested = true;
                // When StopAll reports an error, the run ends here as cancelled instead of waiting
                // for OnStop. The timeout still covers the case where OnStop never comes.
                if (_controller.StopAll() < 0)
                    Finish("Self test cancelled", ClrError.Success);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Called with true only by Run, and with false by Finish or by Run's failure path, so each
        /// run adds and removes the handlers once.
        /// </summary>
        private void Subscribe(bool bOn)
        {
            if (bOn)
            {
                _controller.OnClrTransaction += new EventHandler<EventArgsClrTxn>(controller_OnClrTransaction);
                _controller.OnMeasuredReferenceArm += new EventHandler<ClrEventArgsTxn<TxnClrMeasure>>(controller_OnMeasuredReferenceArm);
                _controller.OnMeasuredMirror += new EventHandler<ClrEventArgsTxn<TxnClrMeasure>>(controller_OnMeasuredMirror);
                _controller.OnStop += new EventHandler<ClrEventArgs>(controller_OnStop);
            }
            else
            {
                // Removing works with new delegate instances, because C# delegates compare equal
                // when their target and method match.
                _controller.OnClrTransaction -= new EventHandler<EventArgsClrTxn>(controller_OnClrTransaction);
                _controller.OnMeasuredReferenceArm -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure>>(controller_OnMeasuredReferenceArm);
                _controller.OnMeasuredMirror -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure>>(controller_OnMeasuredMirror);
                _controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
            }
        }

        /// <summary>
        /// Sends the next request of the run, or ends it with the error the controller returned.
        /// </summary>
        private void Send(State next, int tid, string message)
        {
            // A negative id is the controller's error code. It ends the run with that code cast to
            // ClrError.
            if (tid < 0)
            {
                Finish("Self test stopped by an error", (ClrError)tid);
                return;
            }
            // State and _tid change together, so the handlers accept only the reply to this
            // request.
            _state = next;
            _status.State = next;
            _tid = tid;
            // The timeout restarts for every step: each request gets the full 30 seconds, not the
            // run as a whole.
            if (_timer != null)
                _timer.Change(c_nStepTimeoutMs, Timeout.Infinite);
            Fire(message);
        }

        private static AsiStat MakeStat(List<double> values)
        {
            AsiStat stat = new AsiStat();
            foreach (double v in values)
                stat.AddValue(v);
            return stat;
        }

        /// <summary>
        /// Always called under _lock. It is the single place that ends a run and the only place
        /// that sets SelfTestComplete.
        /// </summary>
        private void Finish(string message, ClrError err)
        {
            Subscribe(false);
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
            // The error code and the cancel or timeout flags together tell listeners why the run
            // ended. PassedOverall stays null unless every measurement was made.
            _status.UserCancel = _bStopRequested;
            _status.ErrorCode = err;
            _state = State.SelfTestComplete;
            _status.State = _state;
            Fire(message);
        }
        #endregion

        #region Private Events
        private void controller_OnClrTransaction(object sender, EventArgsClrTxn e)
        {
            lock (_lock)
            {
                // The id check also drops replies to requests this run did not send.
                if (_state == State.Idle || _state == State.SelfTestComplete || e.Txn.TransID != _tid)
                    return;
                // Error replies to a measurement raise no measurement event, only this one.
                if (e.Txn is ClrTransaction<TxnError>)
                {
                    Finish("Self test stopped by an error", ((ClrTransaction<TxnError>)e.Txn).Transaction.ErrorCode);
                    return;
                }
                // Any other reply with the current id, such as a successful measurement, is
                // handled by the measurement events and skipped here.
                if (_state != State.ReadingConstants || e.Txn.ClrCode != ClrCode.CLR_TD_SELFTEST)
                    return;
                // A failed constants reply, or one that is not a self-test transaction, ends the
                // run, since no verdict can be judged without thresholds.
                if (!e.Txn.Success || !(e.Txn is ClrTransaction<TxnClrSelfTest>))
                {
                    Finish("Self test stopped by an error", ClrError.CLR_E_INCOMPLETE);
                    return;
                }
                // Constants must be set before any measurement, because both measurement handlers
                // read thresholds from them.
                _status.Constants = ((ClrTransaction<TxnClrSelfTest>)e.Txn).Transaction.Constants;
                Send(State.MeasuringReferenceArm, _controller.MeasureReferenceArm(), "Measuring the reference arm");
            }
        }

        private void controller_OnMeasuredReferenceArm(object sender, ClrEventArgsTxn<TxnClrMeasure> e)
        {
            lock (_lock)
            {
                // Also drops a reference-arm event that comes while the mirror is being measured.
                if (_state != State.MeasuringReferenceArm || e.TransID != _tid)
                    return;
                if (!e.Success || e.Txn == null)
                {
                    Finish("Self test stopped by an error", e.Error.ErrorCode);
                    return;
                }
                // Range1 of the reply is stored as the reference-arm length.
                _status.RefArmQuality = e.Txn.Quality;
                _status.RefArmLength = e.Txn.Range1;
                // The comparison is inclusive: a quality equal to the threshold passes.
                _status.PassedRefArmQuality = e.Txn.Quality >= _status.Constants.RefArmQualityThreshold;
                Send(State.MeasuringMirror, _controller.MeasureMirror(), "Measuring the mirror");
            }
        }

        private void controller_OnMeasuredMirror(object sender, ClrEventArgsTxn<TxnClrMeasure> e)
        {
            lock (_lock)
            {
                if (_state != State.MeasuringMirror || e.TransID != _tid)
                    return;
                if (!e.Success || e.Txn == null)
                {
                    Finish("Self test stopped by an error", e.Error.ErrorCode);
                    return;
                }
                // For example, a Range1 of 1.0032 with a mirror offset of 1.0030 adds 0.0002. The
                // mean of these values is the offset delta.
                _mirrorOffsets.Add(e.Txn.Range1 - _status.Constants.MirrorOffset);
                _mirrorQualities.Add(e.Txn.Quality);
                // New statistics each time, so the ones handed out with earlier events stay as
                // they were.
                _status.MirrorRangeStat = MakeStat(_mirrorOffsets);
                _status.MirrorQualityStat = MakeStat(_mirrorQualities);
                // The first mirror request comes from the reference-arm handler, so this loop
                // sends the other nine for a total of MirrorMeasurementCount.
                if (_mirrorOffsets.Count < MirrorMeasurementCount)
                {
                    // The number in the message counts the measurements already done. After the
                    // first reply it reads "Mirror measurement 1 of 10" while the second is
                    // requested.
                    Send(State.MeasuringMirror, _controller.MeasureMirror(),
                        string.Format("Mirror measurement {0} of {1}", _mirrorOffsets.Count, MirrorMeasurementCount));
                    return;
                }
                SelfTestConstants c = _status.Constants;
                _status.PassedMirrorMeanQuality = _status.MirrorQualityStat.Mean >= c.MeanQualityThreshold;
                // The offset delta is judged by its absolute value, so a mean of -0.0002 is judged
                // like 0.0002. This test and the next are strict: equal to the threshold fails.
                _status.PassedMirrorOffsetDelta = Math.Abs(_status.MirrorRangeStat.Mean) < c.OffsetDeltaThreshold;
                _status.PassedMirrorOffsetStdDev = _status.MirrorRangeStat.StandardDeviation < c.OffsetStdDevThreshold;
                // Compared with true because the verdicts are nullable. By this point all four
                // have been set.
                _status.PassedOverall = _status.PassedRefArmQuality == true && _status.PassedMirrorMeanQuality == true
                    && _status.PassedMirrorOffsetDelta == true && _status.PassedMirrorOffsetStdDev == true;
                Finish(_status.PassedOverall == true ? "Self test passed" : "Self test failed", ClrError.Success);
            }
        }

        private void controller_OnStop(object sender, ClrEventArgs e)
        {
            lock (_lock)
            {
                if (_state == State.Idle || _state == State.SelfTestComplete)
                    return;
                // A stop this run asked for counts as a cancellation with no error. Any other stop
                // carries the scanner's error code.
                if (_bStopRequested)
                    Finish("Self test cancelled", ClrError.Success);
                else
                    Finish("Self test stopped by the scanner", e.Error.ErrorCode);
            }
        }

        private void OnTimeout(object state)
        {
            lock (_lock)
            {
                // A timer callback already queued when Finish disposed the timer lands here and is
                // ignored.
                if (_state == State.Idle || _state == State.SelfTestComplete)
                    return;
                // The run ends with Success as its error code. Listeners tell a timeout from a
                // pass or fail by TimedOut.
                _status.TimedOut = true;
                Finish("Self test timed out", ClrError.Success);
            }
        }
        #endregion
    }
}
