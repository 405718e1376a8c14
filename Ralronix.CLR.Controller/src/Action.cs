/*
 * Base for commands run against a ClrController: subclasses take string parameters through
 * SetParameters, do their work in Execute, and report through the progress and completion events.
 */
using System;
using Ralronix.CLR.MathLibCS;
using Ralronix.CLR.Controller;

namespace Ralronix.CLR.Controller
{
    public abstract class Action
    {
        public Action()
        {
        }

        public abstract void Execute(ClrController controller);
        public abstract bool SetParameters(string[] substrs);

        #region "Event system"
        public event EventHandler<ActionDataEventArgs> OnActionProgress;
        public event EventHandler<ActionDataEventArgs> OnActionComplete;

        /// <summary>
        /// Wraps the result in new event args with this action as sender; with no subscribers
        /// nothing is raised.
        /// </summary>
        protected void FireEventProgress(ActionData result)
        {
            if (OnActionProgress != null)
                OnActionProgress(this, new ActionDataEventArgs(result));
        }
        protected void FireEventDone(ActionData result)
        {
            if (OnActionComplete != null)
                OnActionComplete(this, new ActionDataEventArgs(result));
        }
        #endregion
    }
}
