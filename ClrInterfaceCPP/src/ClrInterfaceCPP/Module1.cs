/*
 * Bridges managed controller, action and target events to native callback structures: each handler
 * keeps a raw pointer to a native callback structure and, in most cases, the managed object whose
 * events it listens to. The handlers inside the ClrInterfaceCPP namespace at the top only store
 * their pointer, and sometimes a controller or keyboard hook, and subscribe nothing in their
 * constructors. The partial handlers after it subscribe their own Callback, Progress or similar
 * methods in the constructor, so the event source keeps each handler reachable.
 * CEventHandlerRawPositionSingleCall and CTargetWorker remove their subscriptions through an
 * Unregister or Cleanup step reached from Dispose. CTargetWorker also carries an input type and a
 * localized name alongside the single ITarget it listens to.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Ralronix.CLR.UI.ClrCtrls;
using Ralronix.CLR.Controller;
using Ralronix.CLR.Common;
using Microsoft.Win32;
using Ralronix.CLR.Comm;


namespace ClrInterfaceCPP {
    internal class CEventHandlerSNR {
        /// <summary>
        /// The native pointer is stored exactly as given; this class neither allocates nor frees
        /// the structure it points to.
        /// </summary>
        private unsafe CEventSNRMsg* _pfn;
        public unsafe CEventHandlerSNR(CEventSNRMsg* pfn) {
            _pfn = pfn;
        }
    }

    internal class CEventHandlerEnvironment {
        private unsafe CEventEnvironmentMsg* _pfn;

        public unsafe CEventHandlerEnvironment(CEventEnvironmentMsg* pfn) {
            _pfn = pfn;
        }
    }

    internal class CEventHandlerClass {
        private unsafe CEventNoArgs* _pfn;

        public unsafe CEventHandlerClass(CEventNoArgs* pfn) {
            _pfn = pfn;
        }
    }

    internal class CEventHandlerConnect {
        /// <summary>
        /// The controller is kept alongside the callback pointer, but this constructor attaches
        /// nothing to it.
        /// </summary>
        private ClrController m_pController;
        private unsafe CEventConnect* _pfn;
        public unsafe CEventHandlerConnect(ClrController pController, CEventConnect* pfn) {
            m_pController = pController;
            _pfn = pfn;
        }
    }
    
    internal class CEventHandlerRawPosition {
        private unsafe CEventPosition* _pfn;
        public unsafe CEventHandlerRawPosition(CEventPosition* pfn) {
            _pfn = pfn;
        }
    }

    internal unsafe class CEventHandlerOnKeyboardEvent {
        /// <summary>
        /// The keyboard hook is only stored here; no event of it is subscribed in this constructor.
        /// </summary>
        private KeyboardHookClr m_pKeyboard;
        private CEventKeyboardEvent* _pfn;

        public CEventHandlerOnKeyboardEvent(KeyboardHookClr pKeyboard, CEventKeyboardEvent* pfn) {
            _pfn = pfn;
            m_pKeyboard = pKeyboard;
        }

    }

} // namespace closes here


internal partial class CEventHandlerPosition {
    /// <summary>
    /// Pointer to the native receiver of position results, held without ownership.
    /// </summary>
    private unsafe ClrInterfaceCPP.CEventPosition* _pfn;
    private MovePositionAction _move;

    public unsafe CEventHandlerPosition(MovePositionAction move, ClrInterfaceCPP.CEventPosition* pfn) {
        _pfn = pfn;
        _move = move;
        // Subscribing makes the action's OnActionComplete invocation list reference this handler,
        // so the handler stays reachable while the action is.
        _move.OnActionComplete += Callback;
    }
}

internal partial class CEventHandlerRawPositionSingleCall : IDisposable {
    private ClrController _controller;
    private unsafe ClrInterfaceCPP.CEventPosition* _pfn;
    /// <summary>
    /// Set to true by the constructor and cleared by Unregister, so the removal code runs at most
    /// once however often Unregister or Dispose is called.
    /// </summary>
    private Boolean _bRegistered;

    public unsafe CEventHandlerRawPositionSingleCall(ClrController controller, ClrInterfaceCPP.CEventPosition* pfn) {
        _pfn = pfn;
        _controller = controller;
        // OnPosition and OnStop are attached together here and detached together in Unregister, so
        // the pair never gets out of step.
        controller.OnPosition += Callback;
        controller.OnStop += StopCallback;
        _bRegistered = true;
    }

    /// <summary>
    /// Gives Dispose(bool) a single teardown step; at present that step is just detaching from the
    /// controller.
    /// </summary>
    unsafe private void Cleanup() {
        Unregister();
    }

    /// <summary>
    /// Public so a caller can detach from the controller without disposing the object; a second
    /// call finds the flag false and does nothing.
    /// </summary>
    public void Unregister() {
        if (_bRegistered) {
            _controller.OnPosition -= Callback;
            _controller.OnStop -= StopCallback;
            _bRegistered = false;
        }
    }

    /// <summary>
    /// With disposing false nothing is touched, because the controller is a managed object that may
    /// already have been collected.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
        if (disposing) {
            Cleanup();
        }
    }

    public void Dispose() {
        Dispose(true);
        // Tells the runtime not to run a finalizer for this object once it has been disposed
        // explicitly.
        GC.SuppressFinalize(this);
    }
}

internal partial class CEventHandlerPositionQuality {
    private unsafe ClrInterfaceCPP.CEventPositionQuality* _pfn;
    /// <summary>
    /// Typed as the base Action, so any action type that raises OnActionComplete can deliver the
    /// position quality result.
    /// </summary>
    private Ralronix.CLR.Controller.Action _act;

    public unsafe CEventHandlerPositionQuality(Ralronix.CLR.Controller.Action act, ClrInterfaceCPP.CEventPositionQuality* pfn) {
        _pfn = pfn;
        _act = act;
        _act.OnActionComplete += Callback;
    }
}

internal partial class CEventHandlerTransformQuality {
    private unsafe ClrInterfaceCPP.CEventTransformQuality* _pfn;
    /// <summary>
    /// Held as the base Action, like the position quality handler, so any action that raises
    /// OnActionComplete can feed the transform quality callback.
    /// </summary>
    private Ralronix.CLR.Controller.Action _act;

    public unsafe CEventHandlerTransformQuality(Ralronix.CLR.Controller.Action act, ClrInterfaceCPP.CEventTransformQuality* pfn) {
        _pfn = pfn;
        _act = act;
        _act.OnActionComplete += Callback;
    }
}

internal partial class CEventHandlerVectorQuality {
    private unsafe ClrInterfaceCPP.CEventVectorQuality* _pfn;
    /// <summary>
    /// Held as the base Action, so the vector quality handler can likewise attach to any action
    /// that raises OnActionComplete.
    /// </summary>
    private Ralronix.CLR.Controller.Action _act;

    public unsafe CEventHandlerVectorQuality(Ralronix.CLR.Controller.Action act, ClrInterfaceCPP.CEventVectorQuality* pfn) {
        _pfn = pfn;
        _act = act;
        _act.OnActionComplete += Callback;
    }
}

internal partial class CEventHandlerFocusLimits {
    private unsafe ClrInterfaceCPP.CEventFocusLimits* _pfn;
    private ClrController _controller;

    public unsafe CEventHandlerFocusLimits(ClrController controller, ClrInterfaceCPP.CEventFocusLimits* pfn) {
        _pfn = pfn;
        _controller = controller;
        // Listens to a controller-level event rather than an action, so it fires for every focus
        // limits report the controller raises.
        _controller.OnFocusLimits += Callback;
    }
}


internal partial class CEventHandlerControllerAutoFocus {
    private unsafe ClrInterfaceCPP.CEventPosition* _pfn;
    private ClrController _controller;

    public unsafe CEventHandlerControllerAutoFocus(ClrController controller, ClrInterfaceCPP.CEventPosition* pfn) {
        _pfn = pfn;
        _controller = controller;
        // Uses the same controller OnPosition event as the single-call handler, but is not tied to
        // a Dispose or Unregister step.
        _controller.OnPosition += Callback;
    }
}


internal partial class CEventHandlerUserScan {
    private unsafe ClrInterfaceCPP.CEventScan* _pfn;
    private UserScanAction _usa;

    public unsafe CEventHandlerUserScan(UserScanAction usa, ClrInterfaceCPP.CEventScan* pfn) {
        _pfn = pfn;
        _usa = usa;
        _usa.OnActionComplete += Callback;
        // Completion and progress go to separate methods, so the native side can receive
        // intermediate updates before the final result.
        _usa.OnActionProgress += ProgressCallback;
    }

}

internal partial class CEventHandlerFastMetrology {
    private unsafe ClrInterfaceCPP.CEventScan* _pfn;
    private FastMetrologyAction _usa;

    public unsafe CEventHandlerFastMetrology(FastMetrologyAction usa, ClrInterfaceCPP.CEventScan* pfn) {
        _pfn = pfn;
        _usa = usa;
        _usa.OnActionComplete += Callback;
        // Same pairing as the user scan handler: one method for completion and one for progress.
        _usa.OnActionProgress += Progress;
    }


}

internal partial class CEventHandlerTrackTape {
    private unsafe ClrInterfaceCPP.CEventScan* _pfn;
    private TrackTapeAction _usa;

    public unsafe CEventHandlerTrackTape(TrackTapeAction usa, ClrInterfaceCPP.CEventScan* pfn) {
        _pfn = pfn;
        _usa = usa;
        // Only completion is subscribed; no progress events from this action reach the native
        // side.
        _usa.OnActionComplete += Callback;
    }

}

internal partial class CEventHandlerSectionCut {
    private unsafe ClrInterfaceCPP.CEventScan* _pfn;
    private SectionCutAction _usa;

    public unsafe CEventHandlerSectionCut(SectionCutAction usa, ClrInterfaceCPP.CEventScan* pfn) {
        _pfn = pfn;
        _usa = usa;
        _usa.OnActionComplete += Callback;
    }

}

internal partial class CEventHandlerHome {
    private unsafe ClrInterfaceCPP.CEventHome* _pfn;
    private ClrController _controller;

    public unsafe CEventHandlerHome(ClrController controller, ClrInterfaceCPP.CEventHome* pfn) {
        _pfn = pfn;
        _controller = controller;
        // Every OnHomed raised by the controller is forwarded through this handler.
        _controller.OnHomed += Callback;
    }
}

internal partial class CEventHandlerShutdown {
    private unsafe ClrInterfaceCPP.CEventStatus* _pfn;
    private ClrController _controller;
    public unsafe CEventHandlerShutdown(ClrController controller, ClrInterfaceCPP.CEventStatus* pfn) {
        _pfn = pfn;
        _controller = controller;
        // Attached to the controller's shutdown completion, so the native status callback is
        // reached when the controller raises it.
        _controller.OnShutdownComplete += Callback;
    }
}

internal partial class CEventHandlerRedLaserIntensity {
    private unsafe ClrInterfaceCPP.CEventRedLaserIntensity* _pfn;
    private ClrController _controller;
    public unsafe CEventHandlerRedLaserIntensity(ClrController controller, ClrInterfaceCPP.CEventRedLaserIntensity* pfn) {
        _pfn = pfn;
        _controller = controller;
        _controller.OnRedLaserIntensity += Callback;
    }
}

internal partial class CEventHandlerCameraFocus {
    private unsafe ClrInterfaceCPP.CEventCameraFocus* _pfn;
    private ClrController _controller;

    public unsafe CEventHandlerCameraFocus(ClrController controller, ClrInterfaceCPP.CEventCameraFocus* pfn) {
        _pfn = pfn;
        _controller = controller;
        _controller.OnCameraFocus += Callback;
    }
}

internal partial class CEventHandlerCameraZoom {
    private unsafe ClrInterfaceCPP.CEventCameraZoom* _pfn;
    private ClrController _controller;

    public unsafe CEventHandlerCameraZoom(ClrController controller, ClrInterfaceCPP.CEventCameraZoom* pfn) {
        _pfn = pfn;
        _controller = controller;
        _controller.OnCameraZoom += Callback;
    }
}

internal partial class CEventHandlerCameraAutoFocus {
    private unsafe ClrInterfaceCPP.CEventCameraAutoFocus* _pfn;
    private ClrController _controller;

    public unsafe CEventHandlerCameraAutoFocus(ClrController controller, ClrInterfaceCPP.CEventCameraAutoFocus* pfn) {
        _pfn = pfn;
        _controller = controller;
        _controller.OnCameraAutoFocusEnable += Callback;
    }
}

internal partial class CEventHandlerFocusType {
    private unsafe ClrInterfaceCPP.CEventFocusType* _pfn;
    private ClrController _controller;

    public unsafe CEventHandlerFocusType(ClrController controller, ClrInterfaceCPP.CEventFocusType* pfn) {
        _pfn = pfn;
        _controller = controller;
        // The controller event is named OnActiveFocus while the native type is the focus type
        // callback.
        _controller.OnActiveFocus += Callback;
    }
}

internal partial class CEventHandlerMCMCalibration {
    private unsafe ClrInterfaceCPP.CEventMcmCalibration* _pfn;
    private MCMCalibrationAction _mcma;

    public unsafe CEventHandlerMCMCalibration(MCMCalibrationAction mcma, ClrInterfaceCPP.CEventMcmCalibration* pfn) {
        _pfn = pfn;
        _mcma = mcma;
        _mcma.OnActionComplete += Callback;
        // Progress is forwarded as well as completion, so long calibrations can report
        // intermediate state.
        _mcma.OnActionProgress += Progress;
    }
}

internal partial class CEventHandlerRelativeMCMCalibration {
    private unsafe ClrInterfaceCPP.CEventRelativeMcmCalibration* _pfn;
    private RelativeMCMCalibrationAction _mcma;

    public unsafe CEventHandlerRelativeMCMCalibration(RelativeMCMCalibrationAction mcma, ClrInterfaceCPP.CEventRelativeMcmCalibration* pfn) {
        _pfn = pfn;
        _mcma = mcma;
        _mcma.OnActionComplete += Callback;
        // Same completion plus progress wiring as the absolute calibration handler, using the
        // relative action and its own native callback type.
        _mcma.OnActionProgress += Progress;
    }
}

namespace ClrInterfaceCPP {
    internal unsafe partial class CTargetWorker : IDisposable {
        /// <summary>
        /// The managed target whose events are forwarded; null before the first SetTarget and again
        /// after Cleanup.
        /// </summary>
        private ITarget m_pTarget;
        /// <summary>
        /// Native object supplied once at construction; nothing in this class replaces or frees it.
        /// </summary>
        private CTarget* m_pTarg;
        private Int32 m_InputType;
        private String m_LocalizedName;

        public CTargetWorker(CTarget* pTarg) {
            // Starting from null makes Cleanup a no-op until SetTarget has been called.
            m_pTarget = null;
            m_pTarg = pTarg;
        }

        /// <summary>
        /// Removes all three subscriptions and clears the field, so calling it again, for example
        /// from both SetTarget and Dispose, does nothing further.
        /// </summary>
        unsafe private void Cleanup() {
            if (m_pTarget != null) {
                m_pTarget.OnTargetStatus -= OnTargetStatusCallback;
                m_pTarget.OnTargetProgress -= OnTargetProgressCallback;
                m_pTarget.OnTargetFinished -= OnTargetFinishedCallback;
                m_pTarget = null;
            }
        }

        public void SetTarget(ITarget pTarg) {
            // Detaching first means switching targets drops the old target's subscriptions;
            // without it the previous target would keep calling into this worker. If pTarg is
            // null, the old target is already released when the first += throws
            // NullReferenceException.
            Cleanup();
            m_pTarget = pTarg;
            m_pTarget.OnTargetStatus += OnTargetStatusCallback;
            m_pTarget.OnTargetProgress += OnTargetProgressCallback;
            m_pTarget.OnTargetFinished += OnTargetFinishedCallback;
        }
        /// <summary>
        /// Returns the current target, which is null if none was set or after Dispose.
        /// </summary>
        public ITarget GetTarget() {
            ITarget pClr30ITarget = m_pTarget;
            return pClr30ITarget;
        }

        /// <summary>
        /// Stored without validation; it reads as 0 until set.
        /// </summary>
        public void SetInputType(Int32 type) {
            m_InputType = type;
        }

        public Int32 GetInputType() {
            Int32 iRslt = m_InputType;
            return iRslt;
        }

        /// <summary>
        /// Stored as given; it stays null until set.
        /// </summary>
        public void SetLocalizedName(String name) {
            m_LocalizedName = name;
        }

        public String GetLocalizedName() {
            String strRslt = m_LocalizedName;
            return strRslt;
        }

        /// <summary>
        /// With disposing false nothing is done, as the target is a managed object the finalizer
        /// path must not touch.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                Cleanup();
            }
        }

        public void Dispose() {
            Dispose(true);
            // Prevents a finalizer run for this object after the subscriptions have already been
            // removed.
            GC.SuppressFinalize(this);
        }

    }
}
