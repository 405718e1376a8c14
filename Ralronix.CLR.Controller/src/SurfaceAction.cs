using System;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Ralronix.CLR.Comm;
using System.ComponentModel;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// Single-point measurement action. Each Execute ends in exactly one FireEventDone: immediately
    /// when the request is rejected, otherwise from the matching measurement event or from OnStop.
    /// </summary>
    public class SurfaceAction : Action
    {
        #region Member variables
        /// <summary>
        /// Transaction id of the pending request. Zero means no request is pending; a negative
        /// value returned by MeasureSurface is an error code, not an id.
        /// </summary>
        int _tid;
        ClrController _controller;
        String _sLabel = "Surface";
        #endregion

        #region constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SurfaceAction()
        {

        }
        #endregion

        #region properties
        /// <summary>
        /// The name of the point being measured
        /// </summary>
        [Description("The name for the results")]
        [System.ComponentModel.Category("Parameters")]
        public String Label { get { return _sLabel; } set { _sLabel = value; } }
        #endregion

        #region overrides
        /// <summary>
        /// Implementation of Execute specific to a surface measurement
        /// </summary>
        /// <param name="controller">The ClrController instance to receive the request</param>
        public override void Execute(ClrController controller)
        {
            // Kept so the handlers can deregister themselves; they are attached to this controller
            // only.
            _controller = controller;

            // Add an event handler for the OnMeasuredSurface event, which is fired when the controller has performed a measurement
            controller.OnMeasuredSurface += new EventHandler<ClrEventArgsTxn<TxnClrMeasure>>(controller_OnMeasuredSurface);

            // Add an event handler for the OnStop event, which is fired as the result of calling Stop on the controller
            // (for example, when the user cancels the measurement, or if the application is shutting down)
            controller.OnStop += new EventHandler<ClrEventArgs>(controller_OnStop);

            // Call the clr measure surface method, which is an asynchronous method.
            // note that a value was returned by the call - this was the transaction id.
            _tid = controller.MeasureSurface();

            // The return value could also have been an error return, in which case we don't expect
            // an event handler to get called.  Instead we want to execute the action as Done in that code path.
            // I know this is a bit strange, but putting this execution in the OnStop event handler that is getting called
            // internally by the call to Stop led to recursion issues.  So this workaround fixes the recursion issue...
            if (_tid < 0)
            {
                // deregister our event handlers
                controller.OnMeasuredSurface -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure>>(controller_OnMeasuredSurface);
                // Unsubscribing with a new delegate works because delegate equality compares
                // target and method, so this removes the handler added above.
                controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);

                // the method returned a result, meaning there was an error
                ClrError err = (ClrError)_tid;
                // The negative return value is cast straight to ClrError, so error codes must be
                // negative and distinct from valid transaction ids. An empty AzElRangeQuality is
                // reported with it.
                PointActionData pdata = new PointActionData(Label, new AzElRangeQuality(), err, ClrController.ErrorLookup( err));

                // No controller event is expected after a rejected request, so Done has to be
                // fired here or the action would never complete.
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
            // we want to stop measuring

            // deregister the event handlers (NOTE: not needed if action will be unloaded, but will
            // allow the action to be reused with the controller if needed).
            if (_controller != null)
            {
                _controller.OnMeasuredSurface -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure>>(controller_OnMeasuredSurface);
                _controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
            }

            // Clearing the id makes any late OnMeasuredSurface for the abandoned request fail the
            // TransID check.
            _tid = 0;

            AzElRangeQuality r = new AzElRangeQuality();
            // A stop always reports CLR_INTERRUPTED with an empty point, whatever the device
            // state.
            PointActionData pdata = new PointActionData(Label, r, ClrError.CLR_INTERRUPTED, ClrController.ErrorLookup(ClrError.CLR_INTERRUPTED));
            
            FireEventDone(pdata);
        }

        /// <summary>
        /// The event handler for the controllers OnMeasuredSurface event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void controller_OnMeasuredSurface(object sender, ClrEventArgsTxn<TxnClrMeasure> e)
        {
            // not too sure why, but the controller would occasionally perform two
            // measurements...  I added this check to make sure it wasn't us causing the trouble...

            if (_tid == e.TransID)
            {
                // Cleared before FireEventDone so a repeated event for the same transaction is
                // ignored.
                _tid = 0;

                // deregister the event handlers (NOTE: not needed if action will be unloaded, but will
                // allow the action to be reused with the controller if needed).
                if (_controller != null)
                {
                    _controller.OnMeasuredSurface -= new EventHandler<ClrEventArgsTxn<TxnClrMeasure>>(controller_OnMeasuredSurface);
                    _controller.OnStop -= new EventHandler<ClrEventArgs>(controller_OnStop);
                }

                AzElRangeQuality r = new AzElRangeQuality();
                // Only the first azimuth/elevation/range set of the transaction is used.
                r.Az    = e.Txn.Az1;
                r.El    = e.Txn.El1;
                r.Range = e.Txn.Range1;
                r.Quality = e.Txn.Quality;

                // create a PointActionData event to return via FireEventDone
                PointActionData pdata = new PointActionData(Label, r, e.Error.ErrorCode, e.Error.ErrorString);

                // call the EventHandler of this action to complete the event
                FireEventDone(pdata);
            }
        }

        /// <summary>
        /// Used to set the parameters from the ControllerInterp 
        /// </summary>
        /// <param name="substrs">The parameters to override the defaults (does not include the action name itself</param>
        /// <returns>success/failure</returns>
        public override bool SetParameters(string[] substrs)
        {
            bool success = false;
            // substrs[0] is not read; the label must be at index 1. Fewer than two entries returns
            // false and keeps the current label.
            if (substrs.Length >= 2)
            {
                success = true;
                try
                {
                    // the label to use for other messages...
                    _sLabel =  substrs[1];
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
