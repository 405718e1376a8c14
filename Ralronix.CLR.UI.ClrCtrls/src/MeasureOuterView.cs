/*
 * Handles the measurement results for the outer bundle view on top of MeasureView. The trihedral
 * and tooling-ball handlers act only on the transaction whose ID matches _nIDWaiting. Each fills
 * the current slot of _df.Measurements, sets _state, reports through FireStatus and signals
 * _eventProceed. A failure records _err and clears _bContinue. A good trihedral sets the data file
 * transform and then runs the geometry check, which picks two target pairs and gives them to _cmv.
 * Tooling balls run a drift check that can rewind the sequence to the lock-down measurement.
 * EndMeasureView reports the overall outcome.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Controller;

namespace Ralronix.CLR.UI.ClrCtrls
{
    internal class MeasureOuterView : MeasureView
    {
        /// <summary>
        /// Supplies the inner view targets and LockDownCount, and receives the target pairs chosen
        /// by the geometry check.
        /// </summary>
        private CalMeasViewOuter _cmv;

        /// <summary>
        /// The base class gets cmv.Targets as its target list; the outer view object itself is kept
        /// for the geometry and lock-down steps.
        /// </summary>
        public MeasureOuterView(ClrController controller,
                                CalMeasViewOuter cmv,
                                string strViewName,
                                CalMeasurementData measData,
                                Compensation initComp) :
                                base(controller, cmv.Targets, strViewName, measData, initComp)
        {
            _cmv = cmv;
        }


        //The outer bundle is expected to have two 2-in-1s which can be paired based upon
        //proximity.  But to transform from Laser Tracker space to Bundle space we need 
        //to know explicitly which are the distances and angles measurements.  
        protected override void OnMeasuredTrihedral(object sender, ClrEventArgsTxn<TxnClrMeasureTrihedral> e)
        {
            // Events for any other transaction are ignored and do not signal _eventProceed.
            if (_nIDWaiting == e.TransID)
            {
                if (e.Success)
                {
                    // Readings below quality 50 are rejected with
                    // Err_PointQualityCouldNotBeCalculated instead of a code from the transaction.
                    if (e.Txn.Quality >= 50.0)
                    {
                        //Compute xyz coordinates of origin in local coordinate system as the mean of the two observe points
                        //Observe point 1
                        AzElRange aer1 = new AzElRange(e.Txn.Az, e.Txn.El, e.Txn.Range);
                        // The raw point goes into a separate drive-file measurement so it can be
                        // calibrated with the mapper. With no environment reading, the temperature
                        // defaults to 24 °C, which is 75.2 °F after conversion.
                        AsiPoint3D p1 = aer1.ToAsiPoint3D();
                        CalDriveFileMeasurement cdfm1 = new CalDriveFileMeasurement();
                        cdfm1.Point = p1;
                        cdfm1.AER = AzElRange.FromPoint(p1);
                        cdfm1.Temperature = DisplayFormat.CelsiusToFahrenheit(_controller.Session.MostRecentEnvironment != null ? _controller.Session.MostRecentEnvironment.TemperatureHead : 24.0);
                        cdfm1.Calibrate(true, _measData.ParentData.Calculations.Mapper);
                        // The point read back after Calibrate, not p1, becomes the origin of the
                        // transform.
                        AsiPoint3D p1c = cdfm1.Point;

                        // This must come before EvaluateOutSideGeometry, which reads
                        // _df.Transform.
                        _df.Transform.SetTransform(p1c.X, p1c.Y, p1c.Z, e.Txn.Alpha, e.Txn.Beta, e.Txn.Gamma);  // update data file with current transform

                        // measured data
                        _df.Measurements[_nCurMeasurement].Az = e.Txn.Az;
                        _df.Measurements[_nCurMeasurement].El = e.Txn.El;
                        _df.Measurements[_nCurMeasurement].Range = e.Txn.Range;
                        // Point is rebuilt from AER after Az, El and Range are written, so it
                        // holds the uncalibrated reading, unlike the transform origin.
                        _df.Measurements[_nCurMeasurement].Point = _df.Measurements[_nCurMeasurement].AER.ToAsiPoint3D();
                        _df.Measurements[_nCurMeasurement].Temperature = DisplayFormat.CelsiusToFahrenheit(_controller.Session.MostRecentEnvironment != null ? _controller.Session.MostRecentEnvironment.TemperatureHead : 24.0);
                        _df.Measurements[_nCurMeasurement].Confidence = e.Txn.Quality;
                        _df.Measurements[_nCurMeasurement].MeasurementTime = System.DateTime.Now;
                        _df.Measurements[_nCurMeasurement].MeasurementComplete = true;

                        _state = State.MeasuringTargetComplete;

                        // Success of the measurement is reported before the geometry result, so
                        // both messages are sent.
                        FireStatus(String.Format(GetLocalStr("MeasuredTrihedral"), _df.Measurements[_nCurMeasurement].TargetName), true);

                        //Final Analysis of measured data  Cal_McDr 965
                        String strMessage = "";
                        // A geometry failure still counts as a completed measurement but stops the
                        // sequence with Err_OutViewGeometryProblem. On success the pairs found are
                        // reported at normal priority.
                        if (!EvaluateOutSideGeometry(out strMessage))
                        {
                            _err = ClrError.Err_OutViewGeometryProblem;
                            FireStatus(strMessage, MeasureViewStatusEventArgs.PriorityCode.Error, false);
                            _bContinue = false;
                        }
                        else
                            FireStatus(strMessage, false);

                    }
                    else
                    {
                        _err = ClrError.Err_PointQualityCouldNotBeCalculated;//goto generic err msg
                        FireStatus(String.Format(GetLocalStr("FailedToMeasureTriBecause"),
                            _err),
                            MeasureViewStatusEventArgs.PriorityCode.Error, false);
                        _bContinue = false;
                    }

                }
                else
                {
                    // A failed transaction passes its own error code through.
                    _err = e.Error.ErrorCode;
                    FireStatus(String.Format(GetLocalStr("FailedToMeasureTriBecause"),
                        _err),
                        MeasureViewStatusEventArgs.PriorityCode.Error, false);
                    _bContinue = false;
                }

                // This is set on every path for a matching transaction, failures included, so the
                // wait on it always ends.
                _eventProceed.Set();
            }
        }

        //REF:   Cal_McDr 580-629
        private bool EvaluateOutSideGeometry(out string strMsg)
        {
            // Returns true only when both CalCalc checks return 0. strMsg builds up one line per
            // check, joined with a newline; on failure it ends with that check's error text. vic
            // is filled by the checks, and its indices are read afterward to name the target
            // pairs.
            strMsg= "";

            //Basic check of trihedral pairs
            CompOut vic = _measData.ParentData.Calculations.CompOut;
            // The outer transform is checked against the inner view's targets.
            CalDriveFileMeasurement[] targets = _cmv.InnerViewTargets;
            int nRes = CalCalc.EvaluateOutside(targets, _df.Transform, vic);

            // 0 names pair 1 from vic.m_n1_d2 and vic.m_n2_d2. Results 1 and 2 have their own
            // messages, and any other value uses the generic one.
            switch (nRes)
            {
                case 0:
                    strMsg = String.Format(GetLocalStr("OutsideViewPairsFound"), 1,
                                            _df.Measurements[vic.m_n1_d2].TargetName,
                                            _df.Measurements[vic.m_n2_d2].TargetName);
                    break;
                case 1:
                    strMsg = GetLocalStr(("OutsideViewPairsErr1"));
                    break;
                case 2:
                    strMsg = GetLocalStr(("OutsideViewPairsErr2"));
                    break;
                default:
                    strMsg = GetLocalStr(("OutsideViewPairsErr3"));
                    break;
            }

            // Leaving here means the second check never runs, so strMsg holds only the first line.
            if (nRes != 0)
                return (false);


            //If we need to find second outside pair.

            //Extra check pair #2
            nRes = CalCalc.EvaluateExtraOutside(targets, _df.Transform, vic, 
                               _measData.ParentData.Settings.CalibrationType==CalType.FactoryAngle ? 0:1);

            // The second check gets 0 for FactoryAngle calibration and 1 for every other type. 0
            // names pair 2 from vic.m_n1_cm and vic.m_n2_cm, 202 has its own message, and any
            // other value is generic.
            switch (nRes)
            {
                case 0:
                    strMsg += "\n" + String.Format(GetLocalStr("OutsideViewPairsFound"), 2,
                        _df.Measurements[vic.m_n1_cm].TargetName,
                        _df.Measurements[vic.m_n2_cm].TargetName);
                    break;
                case 202:
                    strMsg += "\n" + GetLocalStr("OutsideExtraViewPairsErr1");
                    break;
                default:
                    strMsg += "\n" + GetLocalStr("OutsideExtraViewPairsErr2");
                    break;
            }

            // Only when both pairs are found does _cmv set up its targets: the d2 pair first, then
            // the cm pair.
            if (nRes != 0)
                return (false);

            // Setup targets for viewing.  Now we know the proper group
            _cmv.InitializeTargetsFromPairs(new int[2] { vic.m_n1_d2, vic.m_n2_d2 },
                                            new int[2] { vic.m_n1_cm, vic.m_n2_cm },
                                            4);

            return true;

        }//end EvaluateOutSideGeometry

        /// <summary>
        /// Stores a tooling-ball reading in the current slot. On the last slot it may run a drift
        /// check against the lock-down measurement. It reapplies the transform after front-sight
        /// readings before the lock-down count.
        /// </summary>
        protected override void OnMeasuredToolingBall(object sender, ClrEventArgsTxn<TxnClrMeasure> e)
        {
            if (_nIDWaiting == e.TransID)
            {
                if (e.Success)
                {
                    // Below 50, the integer part of the quality value itself is used as the error
                    // code; for example, 12.7 becomes ClrError 12.
                    if (e.Txn.Quality >= 50.0)
                    {
                        //measured data
                        _df.Measurements[_nCurMeasurement].AER = new AzElRange(e.Txn.Az1, e.Txn.El1, e.Txn.Range1);
                        _df.Measurements[_nCurMeasurement].Confidence = e.Txn.Quality;
                        _df.Measurements[_nCurMeasurement].Point = _df.Measurements[_nCurMeasurement].AER.ToAsiPoint3D();
                        _df.Measurements[_nCurMeasurement].Temperature = DisplayFormat.CelsiusToFahrenheit(_controller.Session.MostRecentEnvironment != null ? _controller.Session.MostRecentEnvironment.TemperatureHead : 24.0);
                        _df.Measurements[_nCurMeasurement].MeasurementTime = System.DateTime.Now;
                        _df.Measurements[_nCurMeasurement].MeasurementComplete = true;

                        _state = State.MeasuringTargetComplete;

                        // The drift check runs only when the current measurement is flagged
                        // DriftVerification and is the last one in the list.
                        if (_df.Measurements[_nCurMeasurement].DriftVerification && _df.Measurements.Count == _nCurMeasurement + 1)
                        {
                            // see if the new measured values match the drift check measurements
                            int nInitMeasurement = _measData.OuterView.LockDownCount + 0;
                            // The reference measurement is the one at index
                            // OuterView.LockDownCount.
                            Preferences pref = _controller.Session.Prefs;
                            // All three differences must be strictly below their limits, and the
                            // empty branch means the check passed. Az and El limits are scaled by
                            // π/648000; for example, a threshold of 2 gives about 9.7e-6. The
                            // range limit is used as given.
                            if (System.Math.Abs(_df.Measurements[nInitMeasurement].Az - e.Txn.Az1) < (System.Math.PI * pref.AzRepeatThreshold / 648000.0)
                            && System.Math.Abs(_df.Measurements[nInitMeasurement].El - e.Txn.El1) < (System.Math.PI * pref.ElRepeatThreshold / 648000.0)
                            && System.Math.Abs(_df.Measurements[nInitMeasurement].Range - e.Txn.Range1) < (pref.RangeRepeatThreashold))
                            { }
                            else
                            {
                                // The failure count is kept across calls and is not reset here.
                                // The user is asked only once it reaches
                                // NumberOfFailuresUntilPromptUser. Answering No keeps the data
                                // with no rewind; Yes, or a count below the limit, rewinds.
                                _driftCheckFailures++;
                                bool bBreak = true;
                                if (_driftCheckFailures >= pref.NumberOfFailuresUntilPromptUser)
                                {
                                    // True only while the prompt is open.
                                    _breakDialogDisplayed = true;
                                    if (MessageBox.Show(String.Format(ClrUI.GetLocalStr("DriftTestFailed"), 
                                        _driftCheckFailures), ClrUI.GetLocalStr("DriftCheckFailure"),
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    {
                                        bBreak = false;
                                    }
                                    _breakDialogDisplayed = false;
                                }

                                if (bBreak)
                                {
                                    // The rewind resets every measurement after the reference and
                                    // moves the cursor back to it. The new reading then overwrites
                                    // the reference. For example, with a reference index of 4 and
                                    // 10 measurements, slots 5 to 9 are reset and measurement
                                    // restarts from 4.
                                    _measData.OuterView.PushMeasurementAsFailed();
                                    for (int i = nInitMeasurement + 1; i < _df.Measurements.Count; i++)
                                    {
                                        _df.Measurements[i].Reset();
                                    }
                                    _nCurMeasurement = nInitMeasurement;
                                    _df.Measurements[_nCurMeasurement].AER = new AzElRange(e.Txn.Az1, e.Txn.El1, e.Txn.Range1);
                                    _df.Measurements[_nCurMeasurement].Confidence = e.Txn.Quality;
                                    _df.Measurements[_nCurMeasurement].Point = _df.Measurements[_nCurMeasurement].AER.ToAsiPoint3D();
                                    _df.Measurements[_nCurMeasurement].Temperature = DisplayFormat.CelsiusToFahrenheit(_controller.Session.MostRecentEnvironment != null ? _controller.Session.MostRecentEnvironment.TemperatureHead : 24.0);
                                    _df.Measurements[_nCurMeasurement].MeasurementTime = System.DateTime.Now;
                                    _df.Measurements[_nCurMeasurement].MeasurementComplete = true;
                                }
                            }
                        }

                        // After a rewind this reports the reference measurement, because the
                        // cursor was moved.
                        FireStatus(String.Format(GetLocalStr("MeasuredToolingBall"),
                            _df.Measurements[_nCurMeasurement].TargetName,
                            GetLocalStr(_df.Measurements[_nCurMeasurement].FrontSite ? "FrontSight" : "BackSight")), true);

                        // Uses _cmv.LockDownCount, while the drift check used
                        // _measData.OuterView.LockDownCount.
                        if (_df.Measurements[_nCurMeasurement].FrontSite && _nCurMeasurement < _cmv.LockDownCount)
                        {
                            ApplyTransform();
                        }
                    }
                    else
                    {
                        _err = (ClrError)((int)e.Txn.Quality);
                        FireStatus(String.Format(GetLocalStr("FailedToMeasureTbBecause"),
                            _err), MeasureViewStatusEventArgs.PriorityCode.Error, false);
                        _bContinue = false;
                    }

                }
                else
                {
                    // A failed transaction passes its own error code through.
                    _err = e.Error.ErrorCode;
                    FireStatus(String.Format(GetLocalStr("FailedToMeasureTbBecause"),
                        _err), MeasureViewStatusEventArgs.PriorityCode.Error, false);
                    _bContinue = false;
                }
                // This is signalled for every matching transaction, whatever its outcome.
                _eventProceed.Set();
            }
        }

        /// <summary>
        /// Reports success only if the user did not cancel, nothing timed out and _err is still
        /// Success. Any handler error, such as a geometry failure, therefore ends the view as
        /// failed. A drift failure does not set _err.
        /// </summary>
        protected override void EndMeasureView()
        {
            _state = State.Finished;

            //make sure we didn't fail silently either
            if (!_bUserCancel && !_bTimedOut && _err == ClrError.Success)
                FireStatus(GetLocalStr("MeasOuterViewFinishedSuccess"),
                    MeasureViewStatusEventArgs.PriorityCode.Success, true);
            else
                FireStatus(GetLocalStr("MeasOuterViewFinishedFailed"),
                    MeasureViewStatusEventArgs.PriorityCode.Error, false);
        }


    }//end class MeasureOuterView
}
