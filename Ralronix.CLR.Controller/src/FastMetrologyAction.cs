#region File Description

// Contains the definition for the FastMetrologyAction class.

#endregion

using System;
using System.ComponentModel;

using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Ralronix.CLR.Comm;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// The FastMetrologyAction class
    /// </summary>
    public class FastMetrologyAction : Action
    {
        #region Public Properties

        /// <summary>
        /// The field initializers below set the starting parameters, so a new instance has the
        /// label "FastMetrology", stacking 1, 10 points per segment, a short segment length of
        /// 0.0005 and an empty scan point list.
        /// </summary>
        public FastMetrologyAction()
        { }

        /// <summary>
        /// Gets and sets the label
        /// </summary>
        [Description("The name for the results"), Category("Parameters")]
        public String Label
        {
            get { return _sLabel; }
            set { _sLabel = value; }
        }

        /// <summary>
        /// Gets and sets the ScanPoints
        /// </summary>
        [Description("The scan points"), Category("Parameters")]
        public MList<AzElRange> ScanPoints
        { get { return _scanPoints; } set { _scanPoints = value; } }

        /// <summary>
        /// Gets and sets the stacking value
        /// </summary>
        [Description("The stacking value"), Category("Parameters")]
        public int Stacking
        {
            get { return (_nStacking); }
            set { _nStacking = value; }
        }


        /// <summary>
        /// Gets and sets the Points per segment
        /// </summary>
        [Description("Points per segment"), Category("Parameters")]
        public int PointsPerSegment
        {
            get { return (_nPointsPerSegment); }
            set { _nPointsPerSegment = value; }
        }

        /// <summary>
        /// Gets and sets the ShortSegmentLength
        /// </summary>
        [Description("Short segment length"), Category("Parameters"), TypeConverter(typeof(LinearConverter))]
        public double ShortSegmentLength
        {
            // The value is stored exactly as given, while SetParameters first runs its text input
            // through UserUnitsToLinearUnits; Execute passes the stored value on unchanged either
            // way.
            get { return (_rShortSegmentLength); }
            set { _rShortSegmentLength = value; }
        }

        #endregion


        #region Override Methods


        /// <summary>
        /// Executes the action
        /// </summary>
        /// <param name="controller">The controller to interface with Master</param>
        public override void Execute(ClrController controller)
        {
            // The controller is kept so the done and stop handlers can detach from it later.
            _controller = controller;

            //Init the action points
            _actionPoints = new MList<AzElRangeQuality>();

            // Subscribing before the request is sent means events raised as soon as the
            // transaction begins already reach this action; they stay attached until the done or
            // stop handler removes them.
            controller.OnScanData += new EventHandler<ClrEventArgsTxn<TxnClrScanData>>(controller_OnScanData);
            controller.OnStop += new EventHandler<ClrEventArgs>(controller_OnStop);
            controller.OnUserPatternMetrologyDone += new EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData>>>(controller_OnUserPatternMetrologyDone);

            // ScanPoints is copied into a plain array because the controller call takes
            // AzElRange[]; ScanPoints must not be null here, or reading Count throws.
            AzElRange[] aerPts = new AzElRange[_scanPoints.Count];
            for (int i = 0; i < _scanPoints.Count; i++)
                aerPts[i] = _scanPoints[i];

            // A non-negative return is the transaction id that the done handler later compares
            // with e.TransID; a negative return is an error code.
            _tid = _controller.MeasureUserPatternMetrology(aerPts, _nStacking, _nPointsPerSegment, _rShortSegmentLength);
            // On a negative id the handlers are detached at once and Done is raised right away,
            // carrying the still empty point list, the id cast to ClrError and the matching text
            // from ClrController.ErrorLookup.
            if (_tid < 0)
            {
                // Removing a newly built delegate works because .NET delegates compare equal when
                // they wrap the same method on the same instance.
                controller.OnScanData -= new EventHandler<ClrEventArgsTxn<TxnClrScanData>>(controller_OnScanData);
                controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
                controller.OnUserPatternMetrologyDone -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData>>>(controller_OnUserPatternMetrologyDone);
                ClrError errorCode = (ClrError)_tid;
                ScanActionData sae = new ScanActionData(Label, 0, _actionPoints, errorCode, ClrController.ErrorLookup(errorCode));
                FireEventDone(sae);
            }
        }

        #endregion

        #region Private Events
        /// <summary>
        /// Completion events for other transactions are ignored; only the one whose TransID equals
        /// the id saved in Execute ends this action.
        /// </summary>
        private void controller_OnUserPatternMetrologyDone(object sender, ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData>> e)
        {
            if (_tid == e.TransID)
            {
                // The id is reset and all three handlers detached, so this action reports Done
                // once for its transaction.
                _tid = 0;

                if (_controller != null)
                {
                    _controller.OnScanData -= new EventHandler<ClrEventArgsTxn<TxnClrScanData>>(controller_OnScanData);
                    _controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
                    _controller.OnUserPatternMetrologyDone -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData>>>(controller_OnUserPatternMetrologyDone);
                }

                // Done carries every point gathered across all scan data batches, with the error
                // code and text taken from the completion event.
                ScanActionData sae = new ScanActionData(Label, 0, _actionPoints, e.Error.ErrorCode, e.Error.ErrorString);
                FireEventDone(sae);
            }
        }

        /// <summary>
        /// Unlike completion, a stop is not checked against the transaction id: any OnStop raised
        /// while subscribed ends the action and reports ClrErrorCancelled along with the points
        /// gathered so far.
        /// </summary>
        private void controller_OnStop(object sender, ClrEventArgs e)
        {
            _tid = 0;

            if (_controller != null)
            {
                _controller.OnScanData -= new EventHandler<ClrEventArgsTxn<TxnClrScanData>>(controller_OnScanData);
                _controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
                _controller.OnUserPatternMetrologyDone -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData>>>(controller_OnUserPatternMetrologyDone);
            }

            ScanActionData sae = new ScanActionData(Label, 0, _actionPoints, ClrError.ClrErrorCancelled, ClrController.ErrorLookup(ClrError.ClrErrorCancelled));
            FireEventDone(sae);
        }

        /// <summary>
        /// Batches that failed or carry no data are skipped without raising progress.
        /// </summary>
        private void controller_OnScanData(object sender, ClrEventArgsTxn<TxnClrScanData> e)
        {
            if (!e.Success || e.Txn == null || e.Txn.ScanData == null)
            { return; }

            // Get the recently scanned points
            MList<AzElRangeQuality> ActionRecentPoints = new MList<AzElRangeQuality>();

            // Each point goes both into the running list reported at Done and into a list for this
            // batch only, so two batches of 3 and 4 points give progress reports of 3 and 4 points
            // and a Done list of 7. Execute must have run first, because it creates _actionPoints.
            foreach (AzElRangeVectorQuality aerq in e.Txn.ScanData)
            {
                // Only Point and Quality are kept from each AzElRangeVectorQuality.
                AzElRangeQuality newpoint = new AzElRangeQuality(aerq.Point, aerq.Quality);
                _actionPoints.Add(newpoint);
                ActionRecentPoints.Add(newpoint);
            }

            ScanActionData sae = new ScanActionData(Label, 0, ActionRecentPoints, e.Error.ErrorCode, e.Error.ErrorString);
            FireEventProgress(sae);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets action parameters
        /// </summary>
        /// <param name="substrs">The parameter substrings to set from</param>
        /// <returns>True if successful</returns>
        public override bool SetParameters(string[] substrs)
        {
            bool result = false;

            // With fewer than five entries the method returns false and leaves every field
            // untouched. Index 0 is never read; 1 is the label, 2 stacking, 3 points per segment,
            // 4 short segment length, and each entry from 5 on is "SCAN POINT,az,el,range".
            if (substrs.Length >= 5)
            {
                result = true;

                try
                {
                    // Convert parses with the current culture. Any parse failure lands in the
                    // catch and returns false, but fields assigned before the failing step keep
                    // their new values.
                    double raw = Convert.ToDouble(substrs[4]);
                    double normalized = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);
                    _rShortSegmentLength = normalized;

                    _sLabel = substrs[1];
                    _nStacking = Convert.ToInt32(substrs[2]);
                    _nPointsPerSegment = Convert.ToInt32(substrs[3]);

                    // The old points are cleared only after the four scalar values have parsed; an
                    // input of exactly five entries therefore leaves no scan points and still
                    // returns true.
                    _scanPoints.Clear();
                    for (int j = 5; j < substrs.Length; j++)
                    {
                        // An empty entry ends the list, so {"x","L","2","10","0.5","SCAN
                        // POINT,1,2,3",""} yields one point and returns true.
                        if (substrs[j] == "")
                        {
                            break; // skip over empty string at the end
                        }
                        String s = substrs[j];
                        String[] ss = s.Split(',');
                        // An entry needs at least four comma fields and the exact tag "SCAN
                        // POINT"; extra fields are ignored. Any other entry returns false and
                        // keeps the points added before it.
                        if (ss.Length >= (4) && ss[0] == ("SCAN POINT"))
                        {
                            double az = Convert.ToDouble(ss[1]);
                            double el = Convert.ToDouble(ss[2]);
                            double range = Convert.ToDouble(ss[3]);
                            AzElRange aer = new AzElRange();
                            // Az and El go through the angular conversion and Range through the
                            // linear one, which is the form Execute sends to the controller.
                            aer.Az = DisplayFormat.TheInstance.UserUnitsToAngularUnits(az);
                            aer.El = DisplayFormat.TheInstance.UserUnitsToAngularUnits(el);
                            aer.Range = DisplayFormat.TheInstance.UserUnitsToLinearUnits(range);
                            _scanPoints.Add(aer);
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }

            return result;
        }

        #endregion

        #region Private Data

        /// <summary>
        /// Holds the transaction id from MeasureUserPatternMetrology; it starts at 0 and is set
        /// back to 0 by the done and stop handlers.
        /// </summary>
        private int _tid;
        private ClrController _controller;

        /// <summary>
        /// Created fresh by each Execute call, so points from an earlier run are not carried into a
        /// new one.
        /// </summary>
        private MList<AzElRangeQuality> _actionPoints;

        private String _sLabel = "FastMetrology";

        /// <summary>
        /// Gets points to scan
        /// </summary>
        private MList<AzElRange> _scanPoints = new MList<AzElRange>();


        /// <summary>
        /// The stacking value
        /// </summary>
        private int _nStacking = 1;

        /// <summary>
        /// Points per segment
        /// </summary>
        private int _nPointsPerSegment = 10;

        /// <summary>
        /// Short segment length
        /// </summary>
        private double _rShortSegmentLength = 0.0005;

        #endregion


    }

}
