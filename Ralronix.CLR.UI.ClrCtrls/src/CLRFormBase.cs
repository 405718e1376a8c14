using System;
using System.Windows.Forms;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Controller;

namespace Ralronix.CLR.UI.ClrCtrls
{
    /// <summary>
    /// Base of the CLR dialogs. The host hands in the controller through Controller, which raises
    /// OnControllerConnect; once the window handle exists (on Load) the form is told whether the
    /// session is connected through OnConnected or OnDisconnected, and again when the connection
    /// is made or lost.
    /// </summary>
    internal class CLRFormBase : Form
    {
        protected ClrController _controller;
        protected Session _session;

        /// <summary>
        /// Transaction ID of the request the form waits for; -1 when none.
        /// </summary>
        protected int _nIDWaiting = -1;

        /// <summary>
        /// Reply timeout. Created here, before the derived InitializeComponent wires its Tick.
        /// </summary>
        protected System.Windows.Forms.Timer timerTimeout;

        public CLRFormBase()
        {
            timerTimeout = new System.Windows.Forms.Timer();
            timerTimeout.Interval = 5000;
        }

        /// <summary>
        /// The controller the dialog works with. Setting it takes its Session and raises
        /// OnControllerConnect; setting another or null first raises OnControllerDisconnect.
        /// </summary>
        public ClrController Controller
        {
            get { return _controller; }
            set
            {
                if (_controller == value)
                    return;
                if (_controller != null)
                {
                    _session.Connection.OnConnect -= new EventHandler(Connection_OnConnect);
                    _session.Connection.OnLost -= new EventHandler(Connection_OnLost);
                    OnControllerDisconnect();
                }
                _controller = value;
                _session = (value == null) ? null : value.Session;
                if (_controller != null)
                {
                    OnControllerConnect();
                    _session.Connection.OnConnect += new EventHandler(Connection_OnConnect);
                    _session.Connection.OnLost += new EventHandler(Connection_OnLost);
                }
            }
        }

        public Session Session
        {
            get { return _session; }
        }

        public bool Connected
        {
            get { return _session != null && _session.Connection.Connected; }
        }

        public string GetLocalStr(string strName)
        {
            return ClrUI.GetLocalStr(strName);
        }

        protected virtual void OnConnected() { }
        protected virtual void OnDisconnected() { }
        protected virtual void OnControllerConnect() { }
        protected virtual void OnControllerDisconnect() { }
        protected virtual void timerTimeout_Tick(object sender, EventArgs e) { }

        public virtual void EnableAllControls(bool bEnable)
        {
            foreach (Control ctrl in this.Controls)
                ctrl.Enabled = bEnable;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Raised before the Load handlers, so they see the connected state; the handle exists
            // here, which the derived forms' BeginInvoke needs.
            if (Connected)
                OnConnected();
            else
                OnDisconnected();
            base.OnLoad(e);
        }

        private void Connection_OnConnect(object sender, EventArgs e)
        {
            if (this.IsHandleCreated)
                this.BeginInvoke(new MethodInvoker(this.OnConnected));
        }

        private void Connection_OnLost(object sender, EventArgs e)
        {
            if (this.IsHandleCreated)
                this.BeginInvoke(new MethodInvoker(this.OnDisconnected));
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            timerTimeout.Enabled = false;
            Controller = null;
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timerTimeout.Dispose();
            base.Dispose(disposing);
        }
    }
}
