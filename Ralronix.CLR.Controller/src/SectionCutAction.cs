using System;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Ralronix.CLR.Comm;
using System.ComponentModel;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// Section cut action. Points arrive in chunks through OnScanData and are reported as progress.
    /// OnSectionCutDone or OnStop then reports every point collected. A rejected request reports
    /// Done immediately.
    /// </summary>
    public class SectionCutAction : Action
    {
        #region Member variables
        /// <summary>
        /// Zero when idle; a negative return from MeasureSectionCut is an error code. Unlike the
        /// point action, OnScanData does not check this id, so chunks from any transaction are
        /// collected.
        /// </summary>
        int _tid;
        ClrController _controller;
        /// <summary>
        /// Accumulates all points of the current run. It is recreated on each Execute, so an
        /// earlier run's list handed to a ScanActionData is not modified afterwards.
        /// </summary>
        MList<Ralronix.CLR.Core.AzElRangeQuality> _actionPoints;
        String _sLabel = "SectionCut";
        /// <summary>
        /// The request is built up by the properties and SetParameters, then sent as is; it
        /// persists between executions.
        /// </summary>
        TxnClrSectionCut _sectCut = new TxnClrSectionCut();
        #endregion

        #region constructor
        public SectionCutAction()
        {
        }
        #endregion

        #region properties
        [Category("Parameters")]
        [Description("The name for the results")]
        public String Label { get { return _sLabel; } set { _sLabel = value; } }
        /// <summary>
        /// The property grid setters write straight into the request. Angle and linear converters
        /// handle display units, while SetParameters converts from user units itself.
        /// </summary>
        [Category("PlaneNormal")]
        [Description("The azimuth plane normal value")]
        [TypeConverter(typeof(AngleConverter))]
        public double AzPlnNormal { get { return _sectCut.PlaneNormal.Az; } set { _sectCut.PlaneNormal.Az = value; } }
        [Category("PlaneNormal")]
        [Description("The elevation plane normal value")]
        [TypeConverter(typeof(AngleConverter))]
        public double ElPlnNormal { get { return _sectCut.PlaneNormal.El; } set { _sectCut.PlaneNormal.El = value; } }
        [Category("PlaneNormal")]
        [Description("The range plane normal value")]
        [TypeConverter(typeof(LinearConverter))]
        public double RangePlnNormal { get { return _sectCut.PlaneNormal.Range; } set { _sectCut.PlaneNormal.Range = value; } }
        [Category("PlanePoint")]
        [Description("The azimuth plane point value")]
        [TypeConverter(typeof(AngleConverter))]
        public double AzPlnPoint { get { return _sectCut.PlanePoint.Az; } set { _sectCut.PlanePoint.Az = value; } }
        [Category("PlanePoint")]
        [Description("The elevation plane point value")]
        [TypeConverter(typeof(AngleConverter))]
        public double ElPlnPoint { get { return _sectCut.PlanePoint.El; } set { _sectCut.PlanePoint.El = value; } }
        [Category("PlanePoint")]
        [Description("The range plane point value")]
        [TypeConverter(typeof(LinearConverter))]
        public double RangePlnPoint { get { return _sectCut.PlanePoint.Range; } set { _sectCut.PlanePoint.Range = value; } }
        [Category("ScanStart")]
        [Description("The azimuth scan start value")]
        [TypeConverter(typeof(AngleConverter))]
        public double AzScanStart { get { return _sectCut.ScanStart.Az; } set { _sectCut.ScanStart.Az = value; } }
        [Category("ScanStart")]
        [Description("The elevation scan start value")]
        [TypeConverter(typeof(AngleConverter))]
        public double ElScanStart { get { return _sectCut.ScanStart.El; } set { _sectCut.ScanStart.El = value; } }
        [Category("ScanStart")]
        [Description("The range scan start value")]
        [TypeConverter(typeof(LinearConverter))]
        public double RangeScanStart { get { return _sectCut.ScanStart.Range; } set { _sectCut.ScanStart.Range = value; } }
        [Category("ScanEnd")]
        [Description("The azimuth scan end value")]
        [TypeConverter(typeof(AngleConverter))]
        public double AzScanEnd { get { return _sectCut.ScanEnd.Az; } set { _sectCut.ScanEnd.Az = value; } }
        [Category("ScanEnd")]
        [Description("The elevation scan end value")]
        [TypeConverter(typeof(AngleConverter))]
        public double ElScanEnd { get { return _sectCut.ScanEnd.El; } set { _sectCut.ScanEnd.El = value; } }
        [Category("ScanEnd")]
        [Description("The range scan end value")]
        [TypeConverter(typeof(LinearConverter))]
        public double RangeScanEnd { get { return _sectCut.ScanEnd.Range; } set { _sectCut.ScanEnd.Range = value; } }
        [Category("Parameters")]
        [Description("oblivian detection")]
        public double QualityTreshold { get { return _sectCut.QualityThreshold; } set { _sectCut.QualityThreshold = value; } }
        [Category("Parameters")]
        [Description("Reserved")]
        public double Spare1 { get { return _sectCut.Spare1; } set { _sectCut.Spare1 = (float)value; } }
        [Category("Parameters")]
        [Description("Compensations to perform on the measured points")]
        public Compensation Compensation { get { return _sectCut.Compensation; } set { _sectCut.Compensation = value; } }
        [Category("Parameters")]
        [Description("Approximate distance to move from one measurement to the next")]
        [TypeConverter(typeof(LinearConverter))]
        public double MoveIncrementDist { get { return _sectCut.MoveIncrementDist; } set { _sectCut.MoveIncrementDist = (float)value; } }
        [Category("Parameters")]
        [Description("Maximum chord height allowed")]
        [TypeConverter(typeof(LinearConverter))]
        public double ChordHeightLimit { get { return _sectCut.ChordHeightLimit; } set { _sectCut.ChordHeightLimit = (float)value; } }
        [Category("Parameters")]
        [Description("Maximum number contiguous low threshold points")]
        public double MaxContigLowQual { get { return _sectCut.MaxContigLowQual; } set { _sectCut.MaxContigLowQual = (float)value; } }
        [Category("Parameters")]
        [Description("Maximum number of points to measure")]
        public int MaxPointsToMeasure { get { return _sectCut.MaxPointsToMeasure; } set { _sectCut.MaxPointsToMeasure = value; } }
        #endregion


        #region controller_actions
        /// <summary>
        /// Implementation of Execute specific to a section cut measurement
        /// </summary>
        /// <param name="controller">The ClrController instance to receive the request</param>
        public override void Execute(ClrController controller)
        {
            _controller = controller;
            // A fresh list must exist before the controller can raise OnScanData for this request.
            _actionPoints = new MList<Ralronix.CLR.Core.AzElRangeQuality>();

            // Add an event handler for the OnScanData event, which is fired every time 
            // we get a part of the data from the controller
            controller.OnScanData += new EventHandler<ClrEventArgsTxn<TxnClrScanData>>(controller_OnScanData);

            // Add an event handler for the OnStop event, which is fired as the result of calling Stop on the controller
            // (for example, when the user cancels the measurement, or if the application is shutting down)
            controller.OnStop += new EventHandler<ClrEventArgs>(controller_OnStop);

            // the event handler for the OnSectionCutDone event, which is fired when we are done getting points
            controller.OnSectionCutDone +=new EventHandler<ClrEventArgsTxn<TxnClrSectionCut>>(controller_OnSectionCutDone);


            // Call the clr measure section cut method, which is an asynchronous method.
            _tid = _controller.MeasureSectionCut(_sectCut);

            // The return value could also have been an error return, in which case we don't expect
            // an event handler to get called.  Instead we want to execute the action as Done in that code path.
            // I know this is a bit strange, but putting this execution in the OnStop event handler that is getting called
            // internally by the call to Stop led to recursion issues.  So this workaround fixes the recursion issue...
            if (_tid < 0)
            {

                // deregister our event handlers
                controller.OnScanData -= new EventHandler<ClrEventArgsTxn<TxnClrScanData>>(controller_OnScanData);
                controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
                // All three handlers must come off here, because no completion event will follow
                // an error return.
                controller.OnSectionCutDone -= new EventHandler<ClrEventArgsTxn<TxnClrSectionCut>>(controller_OnSectionCutDone);

                
                // the method returned an error, so create an action event to return the error
                ClrError err = (ClrError)_tid;
                // The list is empty at this point because no scan data has been accepted yet.
                ScanActionData pdata = new ScanActionData(Label, 0, _actionPoints, err, ClrController.ErrorLookup(err));
                FireEventDone(pdata);
            }
        }


        /// <summary>
        /// Handler for the OnSectionCutDone event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void controller_OnSectionCutDone(object sender, ClrEventArgsTxn<TxnClrSectionCut> e)
        {
            // not too sure why, but the controller would occasionally perform multiple measurements
            // if a stop was the result of a restart
            // I added this check to make sure it wasn't us causing the trouble with confusing messages...

            if (_tid == e.TransID)
            {
                // we are done, so clear the transaction id
                _tid = 0;

                // deregister the event handlers (NOTE: not needed if action will be unloaded, but will
                // allow the action to be reused with the controller if needed).
                if (_controller != null)
                {
                    // deregister our event handlers
                    _controller.OnScanData -= new EventHandler<ClrEventArgsTxn<TxnClrScanData>>(controller_OnScanData);
                    // All three handlers come off together so a late OnScanData cannot append to a
                    // finished result.
                    _controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
                    _controller.OnSectionCutDone -= new EventHandler<ClrEventArgsTxn<TxnClrSectionCut>>(controller_OnSectionCutDone);
                }

                // create a ScanActionData event to return via FireEventDone
                ScanActionData pdata = new ScanActionData(Label, 0, _actionPoints, e.Error.ErrorCode, e.Error.ErrorString);

                // call the EventHandler of this action to complete the event
                FireEventDone(pdata);
            }
        }

        /// <summary>
        /// Handler for the OnStop event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void controller_OnStop(object sender, ClrEventArgs e)
        {
            // we want to stop scanning
            _tid = 0;

            // deregister the event handlers (NOTE: not needed if action will be unloaded, but will
            // allow the action to be reused with the controller if needed).
            if (_controller != null)
            {
                // deregister our event handlers
                _controller.OnScanData -= new EventHandler<ClrEventArgsTxn<TxnClrScanData>>(controller_OnScanData);
                // OnStop clears the id without checking it and reports the points collected so far
                // as CLR_INTERRUPTED.
                _controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
                _controller.OnSectionCutDone -= new EventHandler<ClrEventArgsTxn<TxnClrSectionCut>>(controller_OnSectionCutDone);
            }

            // create a ScanActionData event to return via FireEventDone
            ScanActionData pdata = new ScanActionData(Label, 0, _actionPoints, ClrError.CLR_INTERRUPTED, ClrController.ErrorLookup(ClrError.CLR_INTERRUPTED));

            // call the EventHandler of this action to complete the event
            FireEventDone(pdata);
        }

        /// <summary>
        /// The event handler for the controllers OnScanData event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void controller_OnScanData(object sender, ClrEventArgsTxn<TxnClrScanData> e)
        {
            // Failed or empty chunks are dropped without any progress event.
            if ((!e.Success) || (e.Txn == null) || (e.Txn.ScanData == null))
                return;

            // The progress event carries only this chunk, while _actionPoints keeps the running
            // total. Both lists share the same point objects.
            MList<Ralronix.CLR.Core.AzElRangeQuality> newlist = new MList<Ralronix.CLR.Core.AzElRangeQuality>();
            Ralronix.CLR.Core.AzElRangeQuality newazelrange;

            // add each item to our main collection
            foreach (AzElRangeVectorQuality item in e.Txn.ScanData)
            {
                // The vector point and its quality are combined into the form used by the result
                // lists.
                newazelrange = new Ralronix.CLR.Core.AzElRangeQuality(item.Point, item.Quality);
                _actionPoints.Add(newazelrange);
                newlist.Add(newazelrange);
            }

            // hold onto new item, and the error code from the event args
            // in providing a message about the event
            ScanActionData pdata = new ScanActionData(Label, 0, newlist, e.Error.ErrorCode, e.Error.ErrorString);

            // call the EventHandler of this action to create the event
            FireEventProgress(pdata);
        }

        /// <summary>
        /// Used to set the parameters from the ControllerInterp 
        /// </summary>
        /// <param name="substrs">The parameters to override the defaults (does not include the action name itself</param>
        /// <returns>success/failure</returns>
        public override bool SetParameters(string[] substrs)
        {
            bool success = false;
            // Needs indices 1 to 20 (21 entries); index 0 is not read. With fewer entries it
            // returns false and nothing changes.
            if (substrs.Length >= 21)
            {
                success = true;
                // Fields are assigned as they are parsed, so a parse failure part way leaves
                // earlier fields updated while still returning false.
                try
                {
                    // the label to use for other messages...
                    _sLabel = substrs[1];

                    // the plane normal
                    double az = DisplayFormat.TheInstance.UserUnitsToAngularUnits(Convert.ToDouble(substrs[2]));
                    double el = DisplayFormat.TheInstance.UserUnitsToAngularUnits(Convert.ToDouble(substrs[3]));
                    double range = DisplayFormat.TheInstance.UserUnitsToLinearUnits(Convert.ToDouble(substrs[4]));
                    _sectCut.PlaneNormal.Az = az;
                    _sectCut.PlaneNormal.El = el;
                    _sectCut.PlaneNormal.Range = range;

                    // the plane point
                    az = DisplayFormat.TheInstance.UserUnitsToAngularUnits(Convert.ToDouble(substrs[5]));
                    el = DisplayFormat.TheInstance.UserUnitsToAngularUnits(Convert.ToDouble(substrs[6]));
                    range = DisplayFormat.TheInstance.UserUnitsToLinearUnits(Convert.ToDouble(substrs[7]));
                    _sectCut.PlanePoint.Az = az;
                    _sectCut.PlanePoint.El = el;
                    _sectCut.PlanePoint.Range = range;
                    
                    // the scan start
                    az = DisplayFormat.TheInstance.UserUnitsToAngularUnits(Convert.ToDouble(substrs[8]));
                    el = DisplayFormat.TheInstance.UserUnitsToAngularUnits(Convert.ToDouble(substrs[9]));
                    range = DisplayFormat.TheInstance.UserUnitsToLinearUnits(Convert.ToDouble(substrs[10]));
                    _sectCut.ScanStart.Az = az;
                    _sectCut.ScanStart.El = el;
                    _sectCut.ScanStart.Range = range;

                    // the scan end point
                    az = DisplayFormat.TheInstance.UserUnitsToAngularUnits(Convert.ToDouble(substrs[11]));
                    el = DisplayFormat.TheInstance.UserUnitsToAngularUnits(Convert.ToDouble(substrs[12]));
                    range = DisplayFormat.TheInstance.UserUnitsToLinearUnits(Convert.ToDouble(substrs[13]));
                    _sectCut.ScanEnd.Az = az;
                    _sectCut.ScanEnd.El = el;
                    _sectCut.ScanEnd.Range = range;

                    // quality threshold
                    _sectCut.QualityThreshold = Convert.ToDouble(substrs[14]);        
            
                    // spare1
                    _sectCut.Spare1 = (float)(Convert.ToDouble(substrs[15]));     
            
                    // compensation
                    _sectCut.Compensation = (Compensation)Enum.Parse(_sectCut.Compensation.GetType(), substrs[16], true);
            
                    // move increment distance
                    _sectCut.MoveIncrementDist = (float)DisplayFormat.TheInstance.UserUnitsToLinearUnits(Convert.ToDouble(substrs[17]));

                    // chord height limit
                    _sectCut.ChordHeightLimit = (float)DisplayFormat.TheInstance.UserUnitsToLinearUnits(Convert.ToDouble(substrs[18]));
                    
                    // max contiguous low quality
                    _sectCut.MaxContigLowQual = (float)Convert.ToDouble(substrs[19]);
                    
                    // max points to measure
                    _sectCut.MaxPointsToMeasure = Convert.ToInt32(substrs[20]);
                }
                catch (Exception)
                {
                    success = false;
                }
            }

            return success;
        }
        #endregion
    }
}
