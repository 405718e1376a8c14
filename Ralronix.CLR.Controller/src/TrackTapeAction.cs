#region File Description

// Contains the definition for the TrackTapeAction class.

#endregion

using System;
using System.ComponentModel;

using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Ralronix.CLR.Comm;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// The track tape action
    /// </summary>
    public class TrackTapeAction : Action
    {
        #region Public Properties

        /// <summary>
        /// The field initializers set the starting parameters: label "TrackTape", stacking 2, the
        /// tolerance, tape, spacing, chord and angle values shown below, four newly built AzElRange
        /// points, and a B-spline point count of 0.
        /// </summary>
        public TrackTapeAction()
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
        /// Gets and sets the azimuth axis off tape value
        /// </summary>
        [Description("The azimuth off tape value"), Category("OffTape"), TypeConverter(typeof(AngleConverter))]
        public double AzOffTape
        {
            // The off, on, start and end properties each read and write one member of their
            // AzElRange field, so these twelve properties share their storage with the four points
            // that Execute passes to TrackTape.
            get { return (_aerOffTape.Az); }
            set { _aerOffTape.Az = value; }
        }

        /// <summary>
        /// Gets and sets the elevation axis off tape value
        /// </summary>
        [Description("The elevation off tape value"), Category("OffTape"), TypeConverter(typeof(AngleConverter))]
        public double ElOffTape
        {
            // El properties use AngleConverter and Range properties use LinearConverter, the same
            // split that SetParameters makes between UserUnitsToAngularUnits and
            // UserUnitsToLinearUnits.
            get { return (_aerOffTape.El); }
            set { _aerOffTape.El = value; }
        }

        /// <summary>
        /// Gets and sets the range off tape value
        /// </summary>
        [Description("The range off tape value"), Category("OffTape"), TypeConverter(typeof(LinearConverter))]
        public double RangeOffTape
        {
            get { return (_aerOffTape.Range); }
            set { _aerOffTape.Range = value; }
        }

        /// <summary>
        /// Gets and sets the azimuth axis on tape value
        /// </summary>
        [Description("The azimuth on tape value"), Category("OnTape"), TypeConverter(typeof(AngleConverter))]
        public double AzOnTape
        {
            get { return (_aerOnTape.Az); }
            set { _aerOnTape.Az = value; }
        }

        /// <summary>
        /// Gets and sets the elevation axis on tape value
        /// </summary>
        [Description("The elevation on tape value"), Category("OnTape"), TypeConverter(typeof(AngleConverter))]
        public double ElOnTape
        {
            get { return (_aerOnTape.El); }
            set { _aerOnTape.El = value; }
        }

        /// <summary>
        /// Gets and sets the range on tape value
        /// </summary>
        [Description("The range on tape value"), Category("OnTape"), TypeConverter(typeof(LinearConverter))]
        public double RangeOnTape
        {
            get { return (_aerOnTape.Range); }
            set { _aerOnTape.Range = value; }
        }

        /// <summary>
        /// Gets and sets the azimuth axis start tape value
        /// </summary>
        [Description("The azimuth start tape value"), Category("StartTape"), TypeConverter(typeof(AngleConverter))]
        public double AzStartTape
        {
            get { return (_aerStart.Az); }
            set { _aerStart.Az = value; }
        }

        /// <summary>
        /// Gets and sets the elevation axis start tape value
        /// </summary>
        [Description("The elevation start tape value"), Category("StartTape"), TypeConverter(typeof(AngleConverter))]
        public double ElStartTape
        {
            get { return (_aerStart.El); }
            set { _aerStart.El = value; }
        }

        /// <summary>
        /// Gets and sets the range start tape value
        /// </summary>
        [Description("The range start tape value"), Category("StartTape"), TypeConverter(typeof(LinearConverter))]
        public double RangeStartTape
        {
            get { return (_aerStart.Range); }
            set { _aerStart.Range = value; }
        }

        /// <summary>
        /// Gets and sets the azimuth axis end tape value
        /// </summary>
        [Description("The azimuth start tape value"), Category("EndTape"), TypeConverter(typeof(AngleConverter))]
        public double AzEndTape
        {
            get { return (_aerEnd.Az); }
            set { _aerEnd.Az = value; }
        }

        /// <summary>
        /// Gets and sets the elevation axis end tape value
        /// </summary>
        [Description("The elevation start tape value"), Category("EndTape"), TypeConverter(typeof(AngleConverter))]
        public double ElEndTape
        {
            get { return (_aerEnd.El); }
            set { _aerEnd.El = value; }
        }

        /// <summary>
        /// Gets and sets the range end tape value
        /// </summary>
        [Description("The range start tape value"), Category("EndTape"), TypeConverter(typeof(LinearConverter))]
        public double RangeEndTape
        {
            get { return (_aerEnd.Range); }
            set { _aerEnd.Range = value; }
        }

        /// <summary>
        /// Gets and sets the tolerance
        /// </summary>
        [Description("Tolerance"), Category("Parameters"), TypeConverter(typeof(LinearConverter))]
        public double Tolerance
        {
            // Tolerance and the tape, spacing and chord properties store values exactly as given;
            // only SetParameters runs its text input through UserUnitsToLinearUnits first.
            get { return (_rTolerance); }
            set { _rTolerance = value; }
        }

        /// <summary>
        /// Gets and sets tape width
        /// </summary>
        [Description("Tape width"), Category("Parameters"), TypeConverter(typeof(LinearConverter))]
        public double TapeWidth
        {
            get { return (_rTapeWidth); }
            set { _rTapeWidth = value; }
        }

        /// <summary>
        /// Gets and sets tape thickness
        /// </summary>
        [Description("Tape thickness"), Category("Parameters"), TypeConverter(typeof(LinearConverter))]
        public double TapeThickness
        {
            get { return (_rTapeThickness); }
            set { _rTapeThickness = value; }
        }

        /// <summary>
        /// Gets and sets maximum spacing
        /// </summary>
        [Description("Maximum spacing"), Category("Parameters"), TypeConverter(typeof(LinearConverter))]
        public double MaxSpacing
        {
            get { return (_rMaxSpacing); }
            set { _rMaxSpacing = value; }
        }

        /// <summary>
        /// Gets and sets minimum spacing
        /// </summary>
        [Description("Minimum spacing"), Category("Parameters"), TypeConverter(typeof(LinearConverter))]
        public double MinSpacing
        {
            get { return (_rMinSpacing); }
            set { _rMinSpacing = value; }
        }

        /// <summary>
        /// Gets and sets maximum chord height
        /// </summary>
        [Description("Maximum chord height"), Category("Parameters"), TypeConverter(typeof(LinearConverter))]
        public double MaxChordHeight
        {
            get { return (_rMaxChordHeight); }
            set { _rMaxChordHeight = value; }
        }

        /// <summary>
        /// Gets and sets minimum intersection angle
        /// </summary>
        [Description("Minimum intersection angle"), Category("Parameters"), TypeConverter(typeof(AngleConverter))]
        public double MinIntersectionAngle
        {
            // Stored as given here, while SetParameters converts this value with
            // UserUnitsToAngularUnits.
            get { return (_rMinIntersectionAngle); }
            set { _rMinIntersectionAngle = value; }
        }

        /// <summary>
        /// Gets and sets nNumBsplinePoint value
        /// </summary>
        [Description("Number of B spline point"), Category("Parameters")]
        public int NumBsplinePoint
        {
            // The backing field has no initializer, so 0 is passed to TrackTape unless this
            // property or SetParameters sets it.
            get { return (_nNumBsplinePoint); }
            set { _nNumBsplinePoint = value; }
        }

        /// <summary>
        /// Gets and sets the stacking value
        /// </summary>
        [Description("The stacking value"), Category("Parameters")]
        public int Stacking
        {
            // Read as an integer by SetParameters with no unit conversion.
            get { return (_nStacking); }
            set { _nStacking = value; }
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
            controller.OnTrackTapeDone += new EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData>>>(controller_OnTrackTapeDone);

            // Arguments go in this order: off tape, on tape, start, end, tolerance, stacking,
            // width, thickness, maximum and minimum spacing, chord height, B-spline count and
            // intersection angle. SetParameters reads them in the same order from indexes 2
            // through 22. A non-negative return is the transaction id, and a negative one is an
            // error code.
            _tid = _controller.TrackTape(_aerOffTape, _aerOnTape, _aerStart, _aerEnd, _rTolerance, _nStacking, _rTapeWidth, _rTapeThickness, _rMaxSpacing, _rMinSpacing, _rMaxChordHeight, _nNumBsplinePoint, _rMinIntersectionAngle);
            // On a negative id the handlers are detached at once and Done is raised right away,
            // carrying the still empty point list, the id cast to ClrError and the matching text
            // from ClrController.ErrorLookup.
            if (_tid < 0)
            {
                // Removing a newly built delegate works because .NET delegates compare equal when
                // they wrap the same method on the same instance.
                controller.OnScanData -= new EventHandler<ClrEventArgsTxn<TxnClrScanData>>(controller_OnScanData);
                controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
                controller.OnTrackTapeDone -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData>>>(controller_OnTrackTapeDone);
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
        private void controller_OnTrackTapeDone(object sender, ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData>> e)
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
                    _controller.OnTrackTapeDone -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData>>>(controller_OnTrackTapeDone);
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
                _controller.OnTrackTapeDone -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData>>>(controller_OnTrackTapeDone);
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

            // At least 23 entries are needed, and anything past index 22 is ignored. With fewer,
            // the method returns false and leaves every field untouched. Index 0 is never read.
            if (substrs.Length >= (23))
            {
                result = true;

                try
                {
                    // The label is assigned first, so it has already changed even when a later
                    // value fails to parse and the method returns false.
                    _sLabel = substrs[1];

                    double raw;
                    double normalized;
                    double elevation;
                    double range;

                    // In each group of three, "normalized" holds the azimuth, converted as an
                    // angle like the elevation, while the range is converted as a length.
                    raw = Convert.ToDouble(substrs[2]);
                    normalized = DisplayFormat.TheInstance.UserUnitsToAngularUnits(raw);

                    raw = Convert.ToDouble(substrs[3]);
                    elevation = DisplayFormat.TheInstance.UserUnitsToAngularUnits(raw);

                    raw = Convert.ToDouble(substrs[4]);
                    range = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    // A point's three members are set only after all three of its values convert.
                    // A throw inside a group therefore leaves that point unchanged while points
                    // from earlier groups keep their new values: with a bad substrs[6], the off
                    // tape point is updated, the on tape point is not, and the method returns
                    // false.
                    _aerOffTape.Az = normalized;
                    _aerOffTape.El = elevation;
                    _aerOffTape.Range = range;

                    raw = Convert.ToDouble(substrs[5]);
                    normalized = DisplayFormat.TheInstance.UserUnitsToAngularUnits(raw);

                    raw = Convert.ToDouble(substrs[6]);
                    elevation = DisplayFormat.TheInstance.UserUnitsToAngularUnits(raw);

                    raw = Convert.ToDouble(substrs[7]);
                    range = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    _aerOnTape.Az = normalized;
                    _aerOnTape.El = elevation;
                    _aerOnTape.Range = range;

                    raw = Convert.ToDouble(substrs[8]);
                    normalized = DisplayFormat.TheInstance.UserUnitsToAngularUnits(raw);

                    raw = Convert.ToDouble(substrs[9]);
                    elevation = DisplayFormat.TheInstance.UserUnitsToAngularUnits(raw);

                    raw = Convert.ToDouble(substrs[10]);
                    range = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    _aerStart.Az = normalized;
                    _aerStart.El = elevation;
                    _aerStart.Range = range;


                    raw = Convert.ToDouble(substrs[11]);
                    normalized = DisplayFormat.TheInstance.UserUnitsToAngularUnits(raw);

                    raw = Convert.ToDouble(substrs[12]);
                    elevation = DisplayFormat.TheInstance.UserUnitsToAngularUnits(raw);

                    raw = Convert.ToDouble(substrs[13]);
                    range = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    _aerEnd.Az = normalized;
                    _aerEnd.El = elevation;
                    _aerEnd.Range = range;

                    // Index 14 is the tolerance, converted as a length.
                    raw = Convert.ToDouble(substrs[14]);
                    _rTolerance = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    // Stacking at index 15 and the B-spline count at 21 are parsed as integers
                    // with no unit conversion; a decimal string such as "2.5" makes
                    // Convert.ToInt32 throw FormatException, so the method returns false.
                    _nStacking = Convert.ToInt32(substrs[15]);

                    // Indexes 16 to 20 are tape width, tape thickness, maximum spacing, minimum
                    // spacing and maximum chord height, all converted as lengths.
                    raw = Convert.ToDouble(substrs[16]);
                    _rTapeWidth = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    raw = Convert.ToDouble(substrs[17]);
                    _rTapeThickness = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    raw = Convert.ToDouble(substrs[18]);
                    _rMaxSpacing = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    raw = Convert.ToDouble(substrs[19]);
                    _rMinSpacing = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    raw = Convert.ToDouble(substrs[20]);
                    _rMaxChordHeight = DisplayFormat.TheInstance.UserUnitsToLinearUnits(raw);

                    _nNumBsplinePoint = Convert.ToInt32(substrs[21]);

                    raw = Convert.ToDouble(substrs[22]);
                    // The intersection angle at index 22 is the only scalar converted as an angle.
                    _rMinIntersectionAngle = DisplayFormat.TheInstance.UserUnitsToAngularUnits(raw);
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
        /// Holds the transaction id from TrackTape; it starts at 0 and is set back to 0 by the done
        /// and stop handlers.
        /// </summary>
        private int _tid;
        private ClrController _controller;

        /// <summary>
        /// Created fresh by each Execute call, so points from an earlier run are not carried into a
        /// new one.
        /// </summary>
        private MList<AzElRangeQuality> _actionPoints;

        private string _sLabel = "TrackTape";

        /// <summary>
        /// Gets AzElRange of axis off tape value
        /// </summary>
        private AzElRange _aerOffTape = new AzElRange();

        /// <summary>
        /// Gets AzElRange of axis on tape value
        /// </summary>
        private AzElRange _aerOnTape = new AzElRange();

        /// <summary>
        /// Gets AzElRange of axis start tape value
        /// </summary>
        private AzElRange _aerStart = new AzElRange();

        /// <summary>
        /// Gets AzElRange of axis end tape value
        /// </summary>
        private AzElRange _aerEnd = new AzElRange();

        /// <summary>
        /// The tolerance
        /// </summary>
        private double _rTolerance = 0.0002;

        /// <summary>
        /// The stacking value
        /// </summary>
        private int _nStacking = 2;

        /// <summary>
        /// Tape width
        /// </summary>
        private double _rTapeWidth = 0.01;

        /// <summary>
        /// Tape thickness
        /// </summary>
        private double _rTapeThickness = 0.0001;

        /// <summary>
        /// Maximum spacing
        /// </summary>
        private double _rMaxSpacing = 0.02;

        /// <summary>
        /// Minimum spacing
        /// </summary>
        private double _rMinSpacing = 0.002;
        /// <summary>
        /// Maximum chord height
        /// </summary>
        private double _rMaxChordHeight = 0.001;

        /// <summary>
        /// Minimum intersection angle
        /// </summary>
        private double _rMinIntersectionAngle = 0.7853981633974483;

        /// <summary>
        /// NumBsplinePoint 
        /// </summary>
        private int _nNumBsplinePoint;

        #endregion


    }

}
