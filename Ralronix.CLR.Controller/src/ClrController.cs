using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Core;
using Ralronix.CLR.Controller;
using Ralronix.CLR.MathLibCS;
using Ralronix.CLR.Common;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// Exposes access to all CLR functionality through a set of namespaces residing in this library.
    /// Each namespace provides a logical grouping of related functionality.  
    /// Once the ClrController is instantiated, individual methods are used to control the scanner and 
    /// it's associated instrumentation.
    /// </summary>
    public class ClrController
    {
        private static readonly ILog callLog = LogManager.GetLogger("CallLog.ClrController.1");
        private static ResourceManager s_resources = null;
        /// <summary>
        /// Resources are loaded once, on first lookup. ErrorLookup is the only caller shown.
        /// </summary>
        private static void InitializeResources()
        {
            if (s_resources == null)
            {
                // The resource base name must match the embedded resource of this assembly, or
                // every lookup will fail.
                s_resources = new ResourceManager("Ralronix.CLR.Controller.Properties.Resources", Assembly.GetAssembly(typeof(ClrController)));
            }
        }

        /// <summary>
        /// Perform a lookup of ErrorStrings to the associated ClrError message.
        /// </summary>
        /// <param name="err">Error to find string represenation for</param>
        /// <returns>The error string represenation of the ClrError enumeration</returns>
        public static string ErrorLookup(ClrError err)
        {
            InitializeResources();
            // Resource keys are the enum member names, so renaming a ClrError member breaks its
            // message lookup.
            string sRetVal = s_resources.GetString(err.ToString());
            // A missing resource string is returned as an empty string rather than null, so
            // callers can use the result without a null check.
            return (null == sRetVal) ? "" : sRetVal;
        }

        /// <summary>
        /// Class constructor, <b>after</b> creation you need to call either EstablishConnection or SimulateConnection
        /// </summary>
        public ClrController()
        {
            // The controller creates its own session here. A connection must still be established
            // on that session before any command passes the precondition check.
            _sess = new Session();
            Init();
        }

        /// <summary>
        /// Connects the controller's <see cref="Session"/> to the CLR at the given host, on the
        /// port of the session's preferences.
        /// </summary>
        /// <param name="host">Host name or address of the CLR</param>
        /// <returns>CLR_S_OK, or CLR_E_NOCONNECTION when the CLR cannot be reached</returns>
        public ClrError EstablishConnection(string host)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.EstablishConnection {0}", host);
            return _sess.Connect(host);
        }

        /// <summary>
        /// Class constructor.  Provide with a pre-built Session for a pre-specified connection to the CLR.
        /// </summary>
        /// <param name="sess">The <see cref="Session"/> object to use for all transactions</param>
        public ClrController(Session sess)
        {
            _sess = sess;
            Init();
        }

        /// <summary>
        /// Shared Initialization
        /// </summary>
        private void Init()
        {
            // The receive handler is attached before targets are loaded, so replies arriving
            // during loading are already dispatched.
            _sess.OnReceivedTransaction += new EventHandler<TxnEventArgs>(OnReceivedTransaction);
            // The embedded targets are loaded first so that EmbeddedMark can record how many of
            // the loaded targets came from this assembly.
            _targCatalog.LoadTargetsInAssembly(System.Reflection.Assembly.GetExecutingAssembly());
            // Everything from this index onward was loaded from outside this assembly.
            _targCatalog.EmbeddedMark = _targCatalog.LoadedTargets.Length;
            //Load any external target files defined in preferences
            if (_sess.Prefs.Targets_AutoLoadAllTargetsInExeDir)
                _targCatalog.LoadLocalTargets();
            // Assemblies from the preference list load after any automatically found local
            // targets.
            foreach (string s in _sess.Prefs.Targets_DllLoadList)
            {
                _targCatalog.LoadTargetsInAssembly(s);
            }
        }

        /// <summary>
        /// <b>NOTE: </b> READ-ONLY! Do not attempt to set these values, use the methods provided in 
        ///         the controller.
        /// <para> The <see cref="TargetCatalog"/> maintains all knowledge about all targets the controller supports and 
        /// loads on startup.  If the controller doesn't support a feature available in the scanner.
        ///  you can load another target using the this object.
        ///  </para>
        /// </summary>
        public TargetCatalog TargetCatalog
        {
            get { return _targCatalog; }
        }
        private TargetCatalog _targCatalog = new TargetCatalog();

        /// <summary>
        /// <b>NOTE: </b> Read-only! Do not attempt to set this value.
        /// <para> Accessor to the underlying <see cref="Session"/> object.</para>
        /// </summary>
        public Session Session
        {
            get { return _sess; }
        }
        private Session _sess;

        /// <summary>
        /// This event is published when a transaction from the CLR is received.
        /// </summary>
        public event EventHandler<EventArgsClrTxn> OnClrTransaction;

        /// <summary>
        /// This event is published when the focus limits changed.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrFocusLimits>> OnFocusLimits;

        /// <summary>
        /// This event is published when the stare position has been changed.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrPosition>> OnPosition;

        /// <summary>
        /// This event is published when chart data is received.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrChart>> OnUpdateChart;

        /// <summary>
        /// This event is published when scan data is available.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrScanData>> OnScanData;

        /// <summary>
        /// This event is published when stare scan data is available.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrStareScanData>> OnStareScanData;

        /// <summary>
        /// This event is published when scanning is done.
        /// </summary>
        public event EventHandler<ClrEventArgs> OnScanDone;

        /// <summary>
        /// This event is published when a group operation has completed.
        /// </summary>
        public event EventHandler<ClrEventArgs> OnGroupDone;

        /// <summary>
        /// This event is published on completion of linearization step data collection.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrLinearization>> OnLinearizationUpdate;
    
        /// <summary>
        /// This event is published when we received linearization data.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrLinearization>> OnLinearization;

        /// <summary>
        /// This event is published when we received configuration data.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrConfiguration>> OnConfiguration;

        /// <summary>
        /// This event is published when we received config ids.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnConfigIds>> OnConfigIds;

        /// <summary>
        /// This event is published when homing is complete.
        /// </summary>
        public event EventHandler<ClrEventArgs> OnHomed;
        
        /// <summary>
        /// This event is published on shutdown
        /// </summary>
        public event EventHandler<ClrEventArgs> OnShutdownComplete;

        /// <summary>
        /// This event is published when we received laser intensity.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnLaserIntensity>> OnRedLaserIntensity;

        /// <summary>
        /// This event is published when we received red laser focus enable.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrEnableRedLaserFocus>> OnEnableRedLaserFocus;

        /// <summary>
        /// This event is published when we received section cut data.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrSectionCut>> OnSectionCutDone;

        /// <summary>
        /// This event is published when pattern metrology measurement is complete.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsPatternMetrology,MeasureAuxUserPatternMetrologyData>>> OnUserPatternMetrologyDone;

        /// <summary>
        /// This event is published when track tape measurement is complete.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsTape,MeasureAuxTapeData>>> OnTrackTapeDone;

        /// <summary>
        /// This event is published when a measured tooling ball is available.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredToolingBall;

        /// <summary>
        /// This event is published when a measured trihedral is available.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasureTrihedral>> OnMeasuredTrihedral;

        /// <summary>
        /// This event is published when a measured mirror is available.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredMirror;

        /// <summary>
        /// This event is published when a measured reference arm is available.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredReferenceArm;

        /// <summary>
        /// This event is published when we receive a <see cref="TxnClrMeasure">MeasureTarget</see> in stare mode.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredStare;

        /// <summary>
        /// This event is published when we receive an edge measurement.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredEdge;

        /// <summary>
        /// This event is published when we receive an edge measurement.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredEdgeSearch;

        /// <summary>
        /// This event is published when we receive a geometric hole measurement.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredHole;

        /// <summary>
        /// This event is published when we receive a PVI measurement.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredPVI;

        /// <summary>
        /// This event is published when we receive a retroreflector measurement.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData>>> OnMeasuredRetroreflector;

        /// <summary>
        /// This event is published when we receive a SVI measurement.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredSVIntersection;

        /// <summary>
        /// This event is published when we receive a surface point measurement.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrMeasure>> OnMeasuredSurface;

        /// <summary>
        /// This event is published when we receive signal processing parameters.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrSigProc>> OnSigProc;

        /// <summary>
        /// This event is published when we received environmental data.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrEnvironment>> OnEnvironment;

        /// <summary>
        /// This event is published when we received RTI data.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrExtProbes>> OnExtProbes;

        /// <summary>
        /// This event is published when we received a stop transaction.
        /// </summary>
        public event EventHandler<ClrEventArgs> OnStop;

        /// <summary>
        /// This event is published when we received camera focus data.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrCameraFocus>> OnCameraFocus;

        /// <summary>
        /// This event is published when we received camera zoom data.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrCameraZoom>> OnCameraZoom;

        /// <summary>
        /// This event is published when we received camera zoom factor data.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrCameraZoomFactor>> OnCameraZoomFactor;

        /// <summary>
        /// This event is published when we received camera auto focus enable data.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrCameraAutoFocus>> OnCameraAutoFocusEnable;

        /// <summary>
        /// This event is published when we received scanner info.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrScannerInfo>> OnScannerInfo;

        /// <summary>
        /// This event is published when we receive the currently active focus value.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrFocusStage>> OnActiveFocus;

        /// <summary>
        /// Published when we receive a focus state transaction
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrFocusStage>> OnFocusStage;

        /// <summary>
        /// This event is published when we received CLR version.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnVersion>> OnVersion;

        /// <summary>
        /// This event is published when we received stop linearization.
        /// </summary>
        public event EventHandler<ClrEventArgs> OnStopLinearization;

        /// <summary>
        /// This event is published when linearization has stopped.
        /// </summary>
        public event EventHandler<ClrEventArgs> OnLinearizationStopped;

        /// <summary>
        /// This event is published when we've received a linearization query transaction.
        /// </summary>
        public event EventHandler<ClrEventArgsTxn<TxnClrQueryLinearization>> OnQueryLinearization;

        public event EventHandler<ClrEventArgsTxn<TxnClrSetAmp>> OnSetAmplifier;

        public event EventHandler<SNREventArgs> OnSNRUpdate;

        /// <summary>
        /// Decides which event receives a TGT_PVI reply, because the scanner uses that one target
        /// type for three kinds of request.
        /// </summary>
        private enum PVIRouting { PVI, SVI, SurfacePointEnhanced, };

        /// <summary>
        /// Set by the PVI, surface-point-enhanced and SV-intersection requests just before sending,
        /// and kept under the request's TransID when it is sent. It starts as PVI.
        /// </summary>
        private PVIRouting _pviRouting;

        /// <summary>
        /// The routing of each sent request by TransID, read and dropped when its reply arrives.
        /// </summary>
        private readonly Dictionary<int, PVIRouting> _pviRoutings = new Dictionary<int, PVIRouting>();

        /// <summary>
        /// Runs on whatever thread the session raises its receive event on, so subscribers are
        /// called on that thread.
        /// </summary>
        private void OnReceivedTransaction(object sender, TxnEventArgs e)
        {
            /// Received a transaction, take appropriate action based on the type, and then
            /// route the event to all listeners.
            switch (e.Txn.ClrCode)
            {
                // Autofocus, explicit moves, incremental moves and position queries all reply with
                // a position, so they all publish through OnPosition. Subscribers cannot tell from
                // the event alone which request produced it.
                case ClrCode.CLR_TD_AUTOFOCUS:
                case ClrCode.CLR_TD_POSCMD:
                case ClrCode.CLR_TD_POSNOTIFY:
                case ClrCode.CLR_TD_GETPOS:
                case ClrCode.CLR_TD_MOVE:
                case ClrCode.CLR_TD_MOVE_INCREMENT:
                    if (OnPosition != null)
                        OnPosition(this, new ClrEventArgsTxn<TxnClrPosition>(e.Txn));
                    break;
                case ClrCode.CLR_TD_CHART:
                    // This cast assumes chart replies always carry a chart payload. Any other
                    // payload type on this code throws here.
                    ClrTransaction<TxnClrChart> chartTxn = (ClrTransaction<TxnClrChart>)e.Txn;
                    if (OnUpdateChart != null)
                        OnUpdateChart(this, new ClrEventArgsTxn<TxnClrChart>(e.Txn));
                    // Only the chart titled "IR Power (P-U)" feeds the signal-to-noise
                    // calculation, and only when something subscribes to OnSNRUpdate. The match is
                    // exact and case-sensitive, so a retitled chart on the scanner side silently
                    // stops SNR updates while OnUpdateChart keeps firing.
                    if (OnSNRUpdate != null && chartTxn.Transaction.Title == "IR Power (P-U)")
                        OnSNRUpdate(this, SNRCalculator.CalcSNR(chartTxn.Transaction.Y, chartTxn.Transaction.XLabel, _sess.Prefs.NumSNRBins));
                    break;
                case ClrCode.CLR_TD_SCANDATANOTIFY:
                    if (OnScanData != null)
                        OnScanData(this, new ClrEventArgsTxn<TxnClrScanData>(e.Txn));
                    break;
                case ClrCode.CLR_TD_STARESCANDATA:
                    if (OnStareScanData != null)
                        OnStareScanData(this, new ClrEventArgsTxn<TxnClrStareScanData>(e.Txn));
                    break;
                case ClrCode.CLR_TD_SCANDATA:
                case ClrCode.CLR_TD_DATACOLLECT:
                    if (OnScanDone != null)
                        OnScanDone(sender, new ClrEventArgs(e.Txn));
                    break;
                case ClrCode.CLR_TD_GROUPEND:
                    if (OnGroupDone != null)
                        OnGroupDone(this, new ClrEventArgs(e.Txn));
                    break;
                case ClrCode.CLR_TD_MEASCMD:
                    TxnClrMeasure measTarget = null;
                    // Measure replies arrive with different payload types. Each is reduced to the
                    // common TxnClrMeasure so the target type can be read in one place.
                    if (e.Txn is ClrTransaction<TxnClrMeasure>)
                    {
                        measTarget = ((ClrTransaction<TxnClrMeasure>)e.Txn).Transaction;
                    }
                    else if (e.Txn is ClrTransaction<TxnClrMeasureTrihedral>)
                    {
                        measTarget = ((ClrTransaction<TxnClrMeasureTrihedral>)e.Txn).Transaction;
                    }
                    else if (e.Txn is ClrTransaction<TxnClrMeasure<MeasureInputParmsScanlines, MeasureSpiralData>>)
                    {
                        measTarget = ((ClrTransaction<TxnClrMeasure<MeasureInputParmsScanlines,MeasureSpiralData>>)e.Txn).Transaction;
                    }
                    else if (e.Txn is ClrTransaction<TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData>>)
                    {
                        measTarget = ((ClrTransaction<TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData>>)e.Txn).Transaction;
                    }
                    else if (e.Txn is ClrTransaction<TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData>>)
                    {
                        measTarget = ((ClrTransaction<TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData>>)e.Txn).Transaction;
                    }
                    else if (e.Txn is ClrTransaction<TxnError>)
                    {
                        // pass this along to client
                        e.Txn.Success = false;
                        // This break leaves the whole case, so the target-type switch below never
                        // runs for error replies.
                        break;
                    }

                    // The measurement replies share CLR_TD_MEASCMD, so the target type chosen when
                    // the request was built decides which event is raised. Trihedral, spiral,
                    // pattern metrology and retroreflector replies all reach this switch through
                    // their common TxnClrMeasure base.
                    switch (measTarget.TargetType)
                    {
                        case TargetType.TGT_TOOLINGBALL:
                            ClrEventArgsTxn<TxnClrMeasure> ballArgs = new ClrEventArgsTxn<TxnClrMeasure>(e.Txn);
                            // A tooling ball reply carries an error code in its Quality field when
                            // the fit fails. Any value below 50.0 is treated as failure, truncated
                            // to an int and looked up as a ClrError. For example, a Quality of
                            // 12.7 becomes error code 12. Values of 50.0 and above pass through as
                            // a real quality figure with Success left as it was.
                            if (measTarget.Quality < 50.0)
                            {
                                // Both the raw transaction and the event args are marked failed.
                                // OnClrTransaction, raised after this switch with the same
                                // transaction, therefore also sees the failure.
                                e.Txn.Success = false;
                                ballArgs.Success = false;
                                // The cast truncates toward zero, so any fractional part of
                                // Quality is dropped before the lookup. A code with no matching
                                // resource string produces an empty ErrorString rather than null.
                                ClrError ballErr = (ClrError)(int)measTarget.Quality;
                                ballArgs.Error = new TxnError(ballErr, ErrorLookup(ballErr));
                            }
                            if (OnMeasuredToolingBall != null)
                                OnMeasuredToolingBall(this, ballArgs);
                            break;
                        case TargetType.TGT_TRIHEDRAL:
                            if (OnMeasuredTrihedral != null)
                                OnMeasuredTrihedral(this, new ClrEventArgsTxn<TxnClrMeasureTrihedral>(e.Txn));
                            break;
                        case TargetType.TGT_MIRROR:
                            if (OnMeasuredMirror != null)
                                OnMeasuredMirror(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                            break;
                        case TargetType.TGT_REF_ARM:
                            if (OnMeasuredReferenceArm != null)
                                OnMeasuredReferenceArm(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                            break;
                        case TargetType.TGT_SV_INTERSECTION:
                            if (OnMeasuredSVIntersection != null)
                                OnMeasuredSVIntersection(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                            break;
                        case TargetType.TGT_SURFACE:
                        case TargetType.TGT_CONTINUOUS_SURFACE:
                            if (OnMeasuredSurface != null)
                                OnMeasuredSurface(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                            break;
                        case TargetType.TGT_USER:
                            if (OnMeasuredRetroreflector != null)
                                OnMeasuredRetroreflector(this, new ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsUser,MeasureAuxRetroReflectorData>>(e.Txn));
                            break;
                        // A spiral scan is requested as a measurement but completes as a scan, so
                        // its reply goes to OnScanDone rather than to a measurement event.
                        case TargetType.TGT_SPIRAL_SCAN:
                            if (OnScanDone != null)
                                OnScanDone(this, new ClrEventArgs(e.Txn));
                            break;
                        case TargetType.TGT_STARE:
                            if (OnMeasuredStare != null)
                                OnMeasuredStare(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                            break;
                        case TargetType.TGT_PATTERN_METROLOGY:
                            if (OnUserPatternMetrologyDone != null)
                                OnUserPatternMetrologyDone(this, new ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsPatternMetrology,MeasureAuxUserPatternMetrologyData>>(e.Txn));
                            break;
                        // Any target type not listed is marked unsuccessful and raises no typed
                        // event. It is still forwarded to OnClrTransaction after the switch.
                        default:
                            e.Txn.Success = false;
                            break;
                    }
                    break;
                case ClrCode.CLR_TD_PVI:
                    TxnClrMeasure pviMeasTarget = null;
                    if (e.Txn is ClrTransaction<TxnClrMeasure>)
                    {
                        pviMeasTarget = ((ClrTransaction<TxnClrMeasure>)e.Txn).Transaction;
                    }
                    else
                    {
                        // A track tape reply is the only non-plain PVI payload handled here. Any
                        // other payload type on this code is forwarded only through
                        // OnClrTransaction.
                        if (e.Txn is ClrTransaction<TxnClrMeasure<MeasureInputParmsTape,MeasureAuxTapeData>> && OnTrackTapeDone != null)
                            OnTrackTapeDone(this, new ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsTape,MeasureAuxTapeData>>(e.Txn));
                        // This break leaves the CLR_TD_PVI case, so the target-type switch below
                        // runs only for plain TxnClrMeasure payloads.
                        break;
                    }

                    switch (pviMeasTarget.TargetType)
                    {
                        case TargetType.TGT_EDGELOC:
                            if (OnMeasuredEdge != null)
                                OnMeasuredEdge(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                            break;
                        case TargetType.TGT_FIT_TO_DATA:
                            if (OnMeasuredEdgeSearch != null)
                                OnMeasuredEdgeSearch(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                            break;
                        case TargetType.TGT_HOLE:
                            if (OnMeasuredHole != null)
                                OnMeasuredHole(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                            break;
                        case TargetType.TGT_PVI:
                            {
                                // The scanner answers PVI, surface-point-enhanced and
                                // SV-intersection requests all with TGT_PVI. The routing kept
                                // under the reply's TransID decides which event receives it.
                                PVIRouting routing;
                                lock (_pviRoutings)
                                {
                                    _pviRoutings.TryGetValue(e.Txn.TransID, out routing);
                                    _pviRoutings.Remove(e.Txn.TransID);
                                }
                                switch (routing)
                                {
                                    case PVIRouting.PVI:
                                        if (OnMeasuredPVI != null)
                                            OnMeasuredPVI(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                                        break;
                                    case PVIRouting.SVI:
                                        if (OnMeasuredSVIntersection != null)
                                            OnMeasuredSVIntersection(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                                        break;
                                    case PVIRouting.SurfacePointEnhanced:
                                        if (OnMeasuredSurface != null)
                                            OnMeasuredSurface(this, new ClrEventArgsTxn<TxnClrMeasure>(e.Txn));
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case ClrCode.CLR_TD_HOMESCANNER:
                    if (OnHomed != null)
                        OnHomed(this, new ClrEventArgs(e.Txn));
                    break;
                case ClrCode.CLR_TD_SECTCUT:
                    if (OnSectionCutDone != null)
                        OnSectionCutDone(sender, new ClrEventArgsTxn<TxnClrSectionCut>(e.Txn));
                    break;
                case ClrCode.CLR_TD_GETFOCUSLMTS:
                case ClrCode.CLR_TD_SETFOCUSLMTS:
                    if (OnFocusLimits != null)
                        OnFocusLimits(this, new ClrEventArgsTxn<TxnClrFocusLimits>(e.Txn));
                    break;
                case ClrCode.CLR_TD_ENVIRONMENT:
                case ClrCode.CLR_TD_ENVIRONMENTNOTIFY:
                    if (OnEnvironment != null)
                        OnEnvironment(this, new ClrEventArgsTxn<TxnClrEnvironment>(e.Txn));
                    break;
                case ClrCode.CLR_TD_LINEARIZEDATA:
                    if (OnLinearizationUpdate != null)
                        OnLinearizationUpdate(this, new ClrEventArgsTxn<TxnClrLinearization>(e.Txn));
                    break;
                case ClrCode.CLR_TD_STOPLINEARIZATION:
                    if (OnStopLinearization != null)
                        OnStopLinearization(this, new ClrEventArgs(e.Txn));
                    break;
                case ClrCode.CLR_TD_LINEARIZATIONDONE:
                    if (OnLinearizationStopped != null)
                        OnLinearizationStopped(this, new ClrEventArgs(e.Txn));
                    break;
                case ClrCode.CLR_TD_QUERYLINEARIZATION:
                    if (OnQueryLinearization != null)
                        OnQueryLinearization(this, new ClrEventArgsTxn<TxnClrQueryLinearization>(e.Txn));
                    break;
                case ClrCode.CLR_TD_LINCMD:
                    if (OnLinearization != null)
                        OnLinearization(this, new ClrEventArgsTxn<TxnClrLinearization>(e.Txn));
                    break;

                case ClrCode.CLR_TD_GETSCANNERCFG:
                case ClrCode.CLR_TD_SETSCANNERCFG:
                    if (OnConfiguration != null)
                        OnConfiguration(this, new ClrEventArgsTxn<TxnClrConfiguration>(e.Txn));
                    break;
                case ClrCode.CLR_TD_GETCFGIDS:
                    if (OnConfigIds != null)
                        OnConfigIds(this, new ClrEventArgsTxn<TxnConfigIds>(e.Txn));
                    break;
                   // The default label sits in the middle of the switch, but C# picks cases by
                   // value, not by position, so the cases after it are still reached.
                   default:
                    break;
                case ClrCode.CLR_TD_SHUTDOWN:
                    if (OnShutdownComplete != null)
                        OnShutdownComplete(this, new ClrEventArgs(e.Txn));
                    break;
                case ClrCode.CLR_TD_GETREDLASERINT:
                case ClrCode.CLR_TD_SETREDLASERINT:
                    if (OnRedLaserIntensity != null)
                        OnRedLaserIntensity(this, new ClrEventArgsTxn<TxnLaserIntensity>(e.Txn));
                    break;
                case ClrCode.CLR_TD_ENABLEREDLASERFOCUS:
                    if (OnEnableRedLaserFocus != null)
                        OnEnableRedLaserFocus(this, new ClrEventArgsTxn<TxnClrEnableRedLaserFocus>(e.Txn));
                    break;
                case ClrCode.CLR_TD_GETEXTERNALPROBES:
                case ClrCode.CLR_TD_EXTERNALPROBESNOTIFY:
                    if (OnExtProbes != null)
                        OnExtProbes(this, new ClrEventArgsTxn<TxnClrExtProbes>(e.Txn));
                    break;
                case ClrCode.CLR_TD_GETSIGPROC:
                case ClrCode.CLR_TD_SETSIGPROC:
                    if (OnSigProc != null)
                        OnSigProc(this, new ClrEventArgsTxn<TxnClrSigProc>(e.Txn));
                    break;
                case ClrCode.CLR_TD_STOPNOTIFY:
                    if (OnStop != null)
                    {

                        ClrEventArgs cea = new ClrEventArgs(e.Txn);
                        // A stop notification is always reported to subscribers as a user
                        // interrupt, whatever the transaction itself carried. The error is only
                        // filled in when OnStop has subscribers.
                        cea.Error.ErrorCode = ClrError.CLR_E_USERINTERRUPT;
                        cea.Error.ErrorString = ErrorLookup(cea.Error.ErrorCode);
                        // OnStop, OnScanDone and OnSectionCutDone pass on the session as sender,
                        // whereas the other events pass this controller.
                        OnStop(sender, cea);
                    }
                    break;
                case ClrCode.CLR_TD_GETCAMFOCUS:
                case ClrCode.CLR_TD_SETCAMFOCUS:
                    if (OnCameraFocus != null)
                        OnCameraFocus(this, new ClrEventArgsTxn<TxnClrCameraFocus>(e.Txn));
                    break;
                case ClrCode.CLR_TD_GETCAMZOOM:
                case ClrCode.CLR_TD_SETCAMZOOM:
                    if (OnCameraZoom != null)
                        OnCameraZoom(this, new ClrEventArgsTxn<TxnClrCameraZoom>(e.Txn));
                    break;
                case ClrCode.CLR_TD_CAMAUTOFOCUS:
                    if (OnCameraAutoFocusEnable != null)
                        OnCameraAutoFocusEnable(this, new ClrEventArgsTxn<TxnClrCameraAutoFocus>(e.Txn));
                    break;
                case ClrCode.CLR_TD_SETCAMZOOMFACTOR:
                    if (OnCameraZoomFactor != null)
                        OnCameraZoomFactor(this, new ClrEventArgsTxn<TxnClrCameraZoomFactor>(e.Txn));
                    break;
                case ClrCode.CLR_TD_GETSCANNERINFO:
                    if (OnScannerInfo != null)
                        OnScannerInfo(this, new ClrEventArgsTxn<TxnClrScannerInfo>(e.Txn));
                    break;
                // GETACTIVEFOCUS and SETFOCUS raise OnFocusStage, while GETFOCUSSTATE and
                // FOCUSSCANNER raise OnActiveFocus. This matches GetFocusStage sending
                // GETACTIVEFOCUS and GetActiveFocus sending GETFOCUSSTATE, so the method names
                // line up with the events they trigger, not with the codes.
                case ClrCode.CLR_TD_GETACTIVEFOCUS:
                case ClrCode.CLR_TD_SETFOCUS:
                    if (OnFocusStage != null)
                        OnFocusStage(this, new ClrEventArgsTxn<TxnClrFocusStage>(e.Txn));
                    break;
                // See the note above: these codes come from GetActiveFocus and SetActiveFocus and
                // are published as OnActiveFocus.
                case ClrCode.CLR_TD_GETFOCUSSTATE:
                case ClrCode.CLR_TD_FOCUSSCANNER:
                    if (OnActiveFocus != null)
                        OnActiveFocus(this, new ClrEventArgsTxn<TxnClrFocusStage>(e.Txn));
                    break;
                case ClrCode.CLR_TD_GETVERSION:
                    if (OnVersion != null)
                        OnVersion(this, new ClrEventArgsTxn<TxnVersion>(e.Txn));
                    break;
                case ClrCode.CLR_TD_SETAMPLIFIER:
                    if (OnSetAmplifier != null)
                        OnSetAmplifier(this, new ClrEventArgsTxn<TxnClrSetAmp>(e.Txn));
                    break;
            }
            // Every received transaction is published here after any typed event, including error
            // replies and codes with no typed event. Handlers that need the raw stream should
            // subscribe here rather than to the typed events.
            if (OnClrTransaction != null)
                this.OnClrTransaction(this, new EventArgsClrTxn(e.Txn));
        }
        /// <summary>
        /// This method asks the CLR to drive the scanner head to a new azimuth-elevation-range position
        /// and return a response when stopped.  Use this method if you don't care to wait
        /// on the response before moving on in your program it it will return control immediately.
        /// <para>
        /// To retrieve the <see cref="ClrEventArgs"/> from this operation, you can attach
        /// a NormalEventHandler to <see cref="OnPosition"/>
        /// </para>
        /// </summary>
        /// <param name="rRange">range, in meters, along beam from pivot to intersection of center of beam and target surface.</param>
        /// <param name="rAz">horizontal angle, in radians, about vertical axis from reference direction to beam direction.</param>
        /// <param name="rEl">vertical angle, in radians, about horizontal axis from vertical to beam direction.</param>
        /// <returns>A ClrError value indicating success or failure</returns>
        public int SetPosition(double rRange, double rAz, double rEl)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetPosition {0} {1} {2}", rRange, rAz, rEl);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;
            // A non-blocking call returns only the send result; the position itself arrives later
            // through OnPosition.
            ClrTransaction<TxnClrPosition> setPos = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_POSCMD);
            setPos.Transaction.Set(rRange, rAz, rEl);
            // Each positioning and measuring request carries the session's compensation
            // preferences at the moment it is sent. Changing the preferences later does not affect
            // requests already sent.
            setPos.Transaction.Compensation = _sess.Prefs.Compensations;
            return _sess.SendTxn(setPos);
        }
        /// <summary>
        /// This method asks the CLR to drive the scanner head to a new azimuth-elevation-range position
        /// and return a response when stopped.  Use this method if you want to wait
        /// on the response before moving on in your program.
        /// </summary>
        /// <param name="rRange">range, in meters, along beam from pivot to intersection of center of beam and target surface.</param>
        /// <param name="rAz">horizontal angle, in radians, about vertical axis from reference direction to beam direction.</param>
        /// <param name="rEl">vertical angle, in radians, about horizontal axis from vertical to beam direction.</param>
        /// <returns>A ClrError code indicating outcome of the operation</returns>
        [Obsolete("Blocking methods have been deprecated from the CLR.NET API. Use non-blocking SetPosition instead", false)]
        public ClrError SetPositionBlock(double rRange, double rAz, double rEl)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetPositionBlock {0} {1} {2}", rRange, rAz, rEl);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return err;

            ClrTransaction<TxnClrPosition> setPos = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_POSCMD);
            setPos.Transaction.Set(rRange, rAz, rEl);
            setPos.Transaction.Compensation = _sess.Prefs.Compensations;
            ClrTransaction ctxn;
            // The blocking send returns the reply transaction, or null when none arrived in time,
            // which is reported as a timeout.
            ctxn = _sess.SendTxnBlock(setPos);
            // Blocking Transactions should be completed by the time this is called.
            if (ctxn == null)
            {
                return ClrError.CLR_E_END_TIMEOUT;
            }
            else if (ctxn is ClrTransaction<TxnError>)
            {
                TxnError t = ((ClrTransaction<TxnError>)ctxn).Transaction;
                return t.ErrorCode;
            }
            else if (ctxn is ClrTransaction<TxnClrPosition>)
            {
                ClrTransaction<TxnClrPosition> ct = (ClrTransaction<TxnClrPosition>)ctxn;
                rRange = ct.Transaction.Range;
                rAz = ct.Transaction.Az;
                rEl = ct.Transaction.El;
                return ClrError.CLR_S_OK;
            }
            // A reply that is neither an error nor a position is reported as incomplete.
            return ClrError.CLR_E_INCOMPLETE;

        }

        /// <summary>
        /// This method asks the CLR to drive the scanner head a new relative azimuth-elevation-range position
        /// and return a response when stopped.  Use this method if you don't care to wait
        /// on the response before moving on in your program it it will return control immediately.
        /// </summary>
        /// <param name="rDeltaAz">A change in azimuth, in radians.</param>
        /// <param name="rDeltaEl">A change in elevation, in radians.</param>
        /// <returns>A ClrError value indicating success or failure</returns>
        public int MoveIncrement(double rDeltaAz, double rDeltaEl)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MoveIncrement {0} {1}", rDeltaAz, rDeltaEl);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;
            ClrTransaction<TxnClrPosition> movePos = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_MOVE_INCREMENT);
            // The two-argument Set fills only the angle deltas; range is not part of an
            // incremental move.
            movePos.Transaction.Set(rDeltaAz, rDeltaEl);
            movePos.Transaction.Compensation = _sess.Prefs.Compensations;
            return _sess.SendTxn(movePos);
        }

        /// <summary>
        /// This method asks the CLR to move the scanner head to a new azimuth-elevation-range position
        /// and return a response when stopped using OnPosition when stopped.  Use this method if you don't care to wait
        /// on the response before moving on in your program it it will return control immediately.
        /// Allows client to set a speed, if speed set to 0 default speed is used.
        /// <para>
        /// To retrieve the <see cref="ClrEventArgs"/> from this operation, you can attach
        /// a NormalEventHandler to <see cref="OnPosition"/>
        /// </para>
        /// </summary>
        /// <param name="rAz">horizontal angle, in radians, about vertical axis from reference direction to beam direction.</param>
        /// <param name="rEl">vertical angle, in radians, about horizontal axis from vertical to beam direction.</param>
        /// <returns>A ClrError value indicating success or failure</returns>
        public int MoveTo(double rAz, double rEl)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MoveTo {0} {1}", rAz, rEl);
            // A speed of zero asks the scanner for its default speed.
            return MoveTo(rAz, rEl, 0.0);
        }

        /// <summary>
        /// This method asks the CLR to move the scanner head to a new azimuth-elevation-range position
        /// and return a response when stopped using OnPosition when stopped.  Use this method if you don't care to wait
        /// on the response before moving on in your program it it will return control immediately.
        /// Allows client to set a speed, if speed set to 0 default speed is used.
        /// <para>
        /// To retrieve the <see cref="ClrEventArgs"/> from this operation, you can attach
        /// a NormalEventHandler to <see cref="OnPosition"/>
        /// </para>
        /// </summary>
        /// <param name="rAz">horizontal angle, in radians, about vertical axis from reference direction to beam direction.</param>
        /// <param name="rEl">vertical angle, in radians, about horizontal axis from vertical to beam direction.</param>
        /// <param name="rSpeed">move speed in degrees per second, zero results in using default speed.</param>
        /// <returns>A ClrError value indicating success or failure</returns>
        public int MoveTo(double rAz, double rEl, double rSpeed)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MoveTo {0} {1} {2}", rAz, rEl, rSpeed);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;
            ClrTransaction<TxnClrPosition> movePos = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_MOVE);
            movePos.Transaction.Az = rAz;
            movePos.Transaction.El = rEl;
            // Zero selects the default speed on the scanner side.
            movePos.Transaction.Speed = rSpeed;
            movePos.Transaction.Compensation = _sess.Prefs.Compensations;
            return _sess.SendTxn(movePos);
        }

        /// <summary>
        /// This method asks the CLR to move the scanner head to a new azimuth-elevation-range position
        /// and return a response when stopped.  Use this method if you want to wait
        /// on the response before moving on in your program.  Allows client to set a speed, 
        /// if speed set to 0 default speed is used.
        /// </summary>
        /// <param name="rAz">horizontal angle, in radians, about vertical axis from reference direction to beam direction.</param>
        /// <param name="rEl">vertical angle, in radians, about horizontal axis from vertical to beam direction.</param>
        /// <param name="rSpeed">move speed in degrees per second, zero results in using default speed.</param>
        /// <returns>A ClrError code indicating outcome of the operation</returns>
        [Obsolete("Blocking methods have been deprecated from the CLR.NET API. Use non-blocking MoveTo instead", false)]
        public ClrError MoveToBlock(double rAz, double rEl, double rSpeed)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MoveToBlock {0} {1} {2}", rAz, rEl, rSpeed);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return err;

            ClrTransaction<TxnClrPosition> movePos = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_MOVE);
            movePos.Transaction.Az = rAz;
            movePos.Transaction.El = rEl;
            movePos.Transaction.Speed = rSpeed;
            movePos.Transaction.Compensation = _sess.Prefs.Compensations;
            ClrTransaction ctxn;
            ctxn = _sess.SendTxnBlock(movePos);
            // Blocking Transactions should be completed by the time this is called.
            if (ctxn == null)
            {
                return ClrError.CLR_E_END_TIMEOUT;
            }
            else if (ctxn is ClrTransaction<TxnError>)
            {
                TxnError t = ((ClrTransaction<TxnError>)ctxn).Transaction;
                return t.ErrorCode;
            }
            else if (ctxn is ClrTransaction<TxnClrPosition>)
            {
                ClrTransaction<TxnClrPosition> ct = (ClrTransaction<TxnClrPosition>)ctxn;
                rAz = ct.Transaction.Az;
                rEl = ct.Transaction.El;
                return ClrError.CLR_S_OK;
            }
            // A reply of any other type is reported as incomplete.
            return ClrError.CLR_E_INCOMPLETE;
        }

        /// <summary>
        /// Get state of motors.  Returns 0 if motors off, 1 if one of more on.
        /// </summary>
        /// <returns>Normal return of 0 means needs homing, -1 if there was an error, 1 means OK.</returns>
        public int GetPosition()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetPosition");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;
            ClrTransaction<TxnClrPosition> getPos = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_GETPOS);
            // Init clears the payload so the query carries no stale coordinates.
            getPos.Transaction.Init();
            getPos.Transaction.Compensation = _sess.Prefs.Compensations; 
            return _sess.SendTxn(getPos);
        }

        /// <summary>
        /// Get state of motors.  Returns 0 if motors off, 1 if one of more on.
        /// </summary>
        /// <param name="rRange">Current stare range, in meters.</param>
        /// <param name="rAz">Current stare azimuth, in radians.</param>
        /// <param name="rEl">Current stare elevation, in radians.</param>
        /// <returns>Normal return of OK means needs homing, anything else is an error.</returns>
        [Obsolete("Blocking methods have been deprecated from the CLR.NET API. Use non-blocking GetPosition instead", false)]
        public ClrError GetPositionBlock(out double rRange, out double rAz, out double rEl)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetPositionBlock");

            // The out values are zeroed first so that every early return leaves them defined.
            rRange = rAz = rEl = 0.0;

            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return err;
            ClrTransaction<TxnClrPosition> getPos = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_GETPOS);
            getPos.Transaction.Init();
            getPos.Transaction.Compensation = _sess.Prefs.Compensations; 
            ClrTransaction ctxn;
            ctxn = _sess.SendTxnBlock(getPos);
            // Blocking Transactions should be completed by the time this is called.
            if (ctxn == null)
            {
                return ClrError.CLR_E_END_TIMEOUT;
            }
            else if (ctxn is ClrTransaction<TxnError>)
            {
                TxnError t = ((ClrTransaction<TxnError>)ctxn).Transaction;
                return t.ErrorCode;
            }
            else if (ctxn is ClrTransaction<TxnClrPosition>)
            {
                ClrTransaction<TxnClrPosition> ct = (ClrTransaction<TxnClrPosition>)ctxn;
                rRange = ct.Transaction.Range;
                rAz = ct.Transaction.Az;
                rEl = ct.Transaction.El;
                return ClrError.CLR_S_OK;
            }
            // A reply of any other type is reported as incomplete.
            return ClrError.CLR_E_INCOMPLETE;
        }

        /// <summary>
        /// Requests a new focus lens as indicated by the given LaserType.
        /// </summary>
        /// <param name="lt">The <see cref="LaserType"/> corresponding to the desired focus </param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetActiveFocus(Core.LaserType lt)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetActiveFocus {0}",lt.ToString());
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;
            ClrTransaction<TxnClrFocusStage> focusStg = new ClrTransaction<TxnClrFocusStage>(ClrCode.CLR_TD_FOCUSSCANNER);
            focusStg.Transaction.LaserType = lt;
            return _sess.SendTxn(focusStg);
        }

        /// <summary>
        /// Asks the CLR for the currently active focus value.
        /// </summary>
        /// <returns>A <see cref="LaserType"/> indicating the active focus</returns>
        public int GetActiveFocus()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetActiveFocus");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrFocusStage> focusStg = new ClrTransaction<TxnClrFocusStage>(ClrCode.CLR_TD_GETFOCUSSTATE);
            return _sess.SendTxn(focusStg);
        }

        /// <summary>
        /// Asks the CLR for the currently active focus value.
        /// </summary>
        /// <returns>A <see cref="LaserType"/> indicating the focus value</returns>
        public int GetFocusStage()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetFocusStage");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrFocusStage> focusStg = new ClrTransaction<TxnClrFocusStage>(ClrCode.CLR_TD_GETACTIVEFOCUS);
            return _sess.SendTxn(focusStg);
        }

        /// <summary>
        /// Asks the CLR to set the currently active focus stage to a value.
        /// </summary>
        /// <param name="focusValue">The value to set the focus stage to</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetFocusStage(int focusValue)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetFocusStage {0}", focusValue.ToString());
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrFocusStage> focusStg = new ClrTransaction<TxnClrFocusStage>(ClrCode.CLR_TD_SETFOCUS);
            focusStg.Transaction.CurrentFocus = focusValue;
            // With UseRange false, the explicit focus value is sent rather than a range-derived
            // one.
            focusStg.Transaction.UseRange = false;
            return _sess.SendTxn(focusStg);
        }

        /// <summary>
        /// Ask the CLR for autofocus to determine the active focus setting. 
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int AutoFocus()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.AutoFocus");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrPosition> focusPosn = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_AUTOFOCUS);
            // Autofocus always uses air and fixed metrology compensation, ignoring the
            // compensation preferences that every other positioning command applies.
            focusPosn.Transaction.Compensation = Compensation.COMP_AIR | Compensation.COMP_MET_FIX;
            return _sess.SendTxn(focusPosn);
        }

        /// <summary>
        /// Sets the focus limits the CLR will respect. 
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetFocusLimits(double rMinLimit, double rMaxLimit)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetFocusLimits {0} {1}", rMinLimit, rMaxLimit);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrFocusLimits> focus = new ClrTransaction<TxnClrFocusLimits>(ClrCode.CLR_TD_SETFOCUSLMTS);
            focus.Transaction.MinLimit = rMinLimit;
            focus.Transaction.MaxLimit = rMaxLimit;
            return _sess.SendTxn(focus);
        }

        /// <summary>
        /// Retrieves the current focus settings
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetFocusLimits()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetFocusLimits");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrFocusLimits> focus = new ClrTransaction<TxnClrFocusLimits>(ClrCode.CLR_TD_GETFOCUSLMTS);
            return _sess.SendTxn(focus);
        }

        /// <summary>
        /// Gets the CLR's current camera focus setting.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetCameraFocus()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetCameraFocus");
            return GenericTransaction(ClrCode.CLR_TD_GETCAMFOCUS);
        }

        /// <summary>
        /// Sets the CLR camera focus setting.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetCameraFocus(double rCameraFocus)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetCameraFocus {0}", rCameraFocus);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrCameraFocus> camFocus = new ClrTransaction<TxnClrCameraFocus>(ClrCode.CLR_TD_SETCAMFOCUS);
            camFocus.Transaction.CameraFocus = rCameraFocus;
            return _sess.SendTxn(camFocus);
        }

        /// <summary>
        /// Gets the CLR's current camera zoom setting.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetCameraZoom()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetCameraZoom");

            return GenericTransaction(ClrCode.CLR_TD_GETCAMZOOM);
        }

        /// <summary>
        /// Sets the CLR camera zoom setting.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetCameraZoom(double rCameraZoom)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetCameraZoom {0}", rCameraZoom);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrCameraZoom> camZoom = new ClrTransaction<TxnClrCameraZoom>(ClrCode.CLR_TD_SETCAMZOOM);
            camZoom.Transaction.CameraZoom = rCameraZoom;
            return _sess.SendTxn(camZoom);
        }

        /// <summary>
        /// Sets the CLR camera zoom normal magnification.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetCameraZoomFactor(double rCameraFactor)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetCameraZoomFactor {0}", rCameraFactor);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrCameraZoomFactor> camZoom = new ClrTransaction<TxnClrCameraZoomFactor>(ClrCode.CLR_TD_SETCAMZOOMFACTOR);
            camZoom.Transaction.CameraZoomFactor = rCameraFactor;
            return _sess.SendTxn(camZoom);
        }

        /// <summary>
        /// Enables/disables camera autofocus.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetCameraAutoFocusEnable(bool bEnable)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetCameraAutoFocusEnable {0}", bEnable.ToString());
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrCameraAutoFocus> camAutoFocus = new ClrTransaction<TxnClrCameraAutoFocus>(ClrCode.CLR_TD_CAMAUTOFOCUS);
            camAutoFocus.Transaction.AutoFocusEnabled = bEnable;
            return _sess.SendTxn(camAutoFocus);
        }

        /// <summary>
        /// Asks the CLR for current linearization and scanner configurations.
        /// </summary>
        /// <param name="ct">Type of configuration describe by one of the <see cref="ConfigType"/> enum values.</param>
        /// <param name="bUseCache">Whether to ask the CLR Scanner, or reference the most recent copy cached by the library.</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetConfig(ConfigType ct, bool bUseCache)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetConfig {0} {1}", ct.ToString(), bUseCache.ToString());
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrConfiguration> scnrCfg = new ClrTransaction<TxnClrConfiguration>(ClrCode.CLR_TD_GETSCANNERCFG);
            scnrCfg.Transaction.Type = ct;
            // File is the inverse of bUseCache. Asking for the cached copy sends File=false;
            // asking the scanner sends File=true.
            scnrCfg.Transaction.File = !bUseCache;
            return _sess.SendTxn(scnrCfg);
        }

        /// <summary>
        /// Sets the current configuration on the CLR.
        /// </summary>
        /// <param name="cfg">The configuration to send; its <see cref="ConfigType"/> selects the configuration type.</param>
        /// <param name="bUseCache">Whether to ask the CLR Scanner, or reference the most recent copy cached by the library.</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetConfig(CfgObj cfg, bool bUseCache)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetConfig {0}", bUseCache.ToString());
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrConfiguration> scnrCfg = new ClrTransaction<TxnClrConfiguration>(ClrCode.CLR_TD_SETSCANNERCFG);
            scnrCfg.Transaction.ConfigData = cfg;
            // The configuration type always comes from the object itself, so the payload and the
            // type field cannot disagree.
            scnrCfg.Transaction.Type = cfg.ConfigType;
            // As in GetConfig, File is the inverse of bUseCache.
            scnrCfg.Transaction.File = !bUseCache;
            return _sess.SendTxn(scnrCfg);
        }

        /// <summary>
        /// Requests the list of indices and descriptions for the cached, CLR-resident and disk-resident
        /// configurations.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetConfigIds()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetConfigIds");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnConfigIds> cfgIds = new ClrTransaction<TxnConfigIds>(ClrCode.CLR_TD_GETCFGIDS);
            return _sess.SendTxn(cfgIds);
        }

        /// <summary>
        /// This command indicates to the CLR that a group of commands is going to be transmitted and that
        /// there is no need to wait for intermediate measurement results to be communicated back.  This is important
        /// for reducing communication overhead among many small commands.  Canonical example is sequence of
        /// small scan lines.  Usage:<code>
        /// // example usage
        /// ClrController cc = new ClrController();
        /// cc.EstablishConnection("10.0.0.64");
        /// double x, y, z, err;
        /// if (cc.StartGroup() == ClrErrors.CLR_S_OK)
        ///     cc.MeasureToolingBallBlockOrUseDefault(0, out x, out y, out z err);
        ///     cc.MeasureToolingBallBlockOrUseDefault(0, out x, out y, out z err);
        ///     cc.MeasureToolingBallBlockOrUseDefault(0, out x, out y, out z err);
        /// cc.EndGroup();
        /// // now client waits for two things, the the 3 measurements, and an end group message</code>
        /// </summary>
        /// <returns></returns>
        public int StartGroup()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.StartGroup");
            // Once this succeeds, the session reports InGroup, which lets later commands pass the
            // busy check until EndGroup.
            return GenericTransaction(ClrCode.CLR_TD_GROUPBEGIN);
        }

        /// <summary>
        /// Indicates the end of a group of transactions.  See <see cref="StartGroup"/>.  The client should expect
        /// the number of transactions contained in the group to be returned, plus one more transaction, the
        /// end group transction.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int EndGroup()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.EndGroup");
            // EndGroup skips the busy check, because a group leaves the session busy until it is
            // closed.
            if (!_sess.Connection.Connected)
                return (int)ClrError.CLR_E_NOCONNECTION;
            // The end-group transaction has no payload. Its reply arrives as CLR_TD_GROUPEND and
            // raises OnGroupDone after the replies of the grouped commands.
            ClrTransaction<TxnUnknown> t = new ClrTransaction<TxnUnknown>(ClrCode.CLR_TD_GROUPEND);
            return _sess.SendTxn(t);
        }

        /// <summary>
        /// Ask the CLR for the red laser intensity level.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetRedLaserIntensity()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetRedLaserIntensity");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnLaserIntensity> laser = new ClrTransaction<TxnLaserIntensity>(ClrCode.CLR_TD_GETREDLASERINT);
            return _sess.SendTxn(laser);
        }

        /// <summary>
        /// Ask the CLR to set the red laser intensity level.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetRedLaserIntensity(int nVal)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetRedLaserIntensity {0}", nVal);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnLaserIntensity> laser = new ClrTransaction<TxnLaserIntensity>(ClrCode.CLR_TD_SETREDLASERINT);
            laser.Transaction.Intensity = nVal;
            return _sess.SendTxn(laser);
        }

        /// <summary>
        /// Determine what CLR version this library is talking to.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetVersion()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetVersion");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnVersion> version = new ClrTransaction<TxnVersion>(ClrCode.CLR_TD_GETVERSION);
            return _sess.SendTxn(version);
        }

        /// <summary>
        /// Ask CLR to report coordinate where the scanner "homes" to.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int HomeScanner()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.HomeScanner");
            return GenericTransaction(ClrCode.CLR_TD_HOMESCANNER);
        }

        /// <summary>
        /// Ask CLR to shut down scanner gracefully, you should receive a transaction indicating
        /// that it is shut down before closing the connection.  
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int ShutdownScanner()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.ShutdownScanner");
            return GenericTransaction(ClrCode.CLR_TD_SHUTDOWN);
        }

        /// <summary>
        /// Ask CLR for scanner infomation, currently retrieves model number.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetScannerInfo()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetScannerInfo");
            return GenericTransaction(ClrCode.CLR_TD_GETSCANNERINFO);
        }

        /// <summary>
        /// Enables and disables the focus to be determined by red laser return
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int EnableRedLaserFocus(bool bEnable)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.EnableRedLaserFocus {0}", bEnable.ToString());
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrEnableRedLaserFocus> rlf = new ClrTransaction<TxnClrEnableRedLaserFocus>(ClrCode.CLR_TD_ENABLEREDLASERFOCUS);
            rlf.Transaction.Enable = bEnable;
            return _sess.SendTxn(rlf);
        }

        /// <summary>
        /// Asks the CLR to get the current Signal Processing parameters.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetSigProc()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetSigProc");
            // Unlike most commands, signal processing requests go to the session without the
            // connection and busy precondition check.
            ClrTransaction<TxnClrSigProc> sigProc = new ClrTransaction<TxnClrSigProc>(ClrCode.CLR_TD_GETSIGPROC);
            // Set is cleared so the scanner reports its current parameters instead of applying the
            // payload's defaults.
            sigProc.Transaction.Set = false;
            return _sess.SendTxn(sigProc);
        }

        /// <summary>
        /// Asks the CLR to set the Signal processing parameters.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetSigProc(TxnClrSigProc sig)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetSigProc");
            // Set and get share the CLR_TD_GETSIGPROC code. The Set flag alone tells the scanner
            // whether to apply the supplied parameters or to report the current ones.
            ClrTransaction<TxnClrSigProc> sigProc = new ClrTransaction<TxnClrSigProc>(ClrCode.CLR_TD_GETSIGPROC, sig);
            // The caller's parameter object becomes this transaction's payload, and its Set flag
            // is overwritten to true.
            sigProc.Transaction.Set = true;
            return _sess.SendTxn(sigProc);
        }

        /// <summary>
        /// Puts the CLR in a Linearization collect mode.  Once in Linearization mode, you may
        /// send StareAtXYZ transactions to indicate to the CLR where the target is in space.  This
        /// is necessary to calibrate the scanner.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int Linearize()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.Linearize");
            return GenericTransaction(ClrCode.CLR_TD_LINCMD);
        }

        /// <summary>
        /// Asks the CLR to stop any current linearization operation.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int StopLinearization()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.StopLinearization");

            // Stopping linearization must work while the session is busy linearizing, so only the
            // connection is checked.
            if (!Session.Connection.Connected)
                return (int)ClrError.CLR_E_NOCONNECTION;

            ClrTransaction<TxnStop> t = new ClrTransaction<TxnStop>(ClrCode.CLR_TD_STOPLINEARIZATION);
            // A StopTID of zero is what is sent here, with no particular transaction named.
            t.Transaction.StopTID = 0;
            return _sess.SendTxn(t);   
        }

        /// <summary>
        /// Asks the CLR for the linearization mode it is currently in.
        /// </summary>
        /// <returns>A <see cref="TxnClrQueryLinearization.LinState"/> value indicating the CLR's linearization mode</returns>
        public int QueryLinearizationState()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.QueryLinearizationState");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrQueryLinearization> lin = new ClrTransaction<TxnClrQueryLinearization>(ClrCode.CLR_TD_QUERYLINEARIZATION);
            return _sess.SendTxn(lin);
        }

        /// <summary>
        /// Get self test constants, note you should be transmitting from inside the the torpedo tube.
        /// A set then a get.  This does not work on Sidekick.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetSelfTestConstants()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetSelfTestConstants");
            return GenericTransaction(ClrCode.CLR_TD_SELFTEST);
        }

        /// <summary>
        /// Enable or disable selected amplifier.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int SetAmplifier(AxisType amplifier, bool powerON)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.SetAmplifier {0} {1}", amplifier.ToString(), powerON.ToString());
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrSetAmp> amp = new ClrTransaction<TxnClrSetAmp>(ClrCode.CLR_TD_SETAMPLIFIER);

            amp.Transaction.Axis = amplifier;
            amp.Transaction.MotorEnabled = powerON;

            return _sess.SendTxn(amp);
        }

        /// <summary>
        /// Ask the CLR for the current environmental conditions.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetEnvironment()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetEnvironment");
            return GenericTransaction(ClrCode.CLR_TD_ENVIRONMENT);
        }

        /// <summary>
        /// Ask CLR for external ports.  Only applies to controls with RTI's.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int GetExtProbes()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.GetExtProbes");
            return GenericTransaction(ClrCode.CLR_TD_GETEXTERNALPROBES);
        }

        /// <summary>
        /// Asks the CLR to perform a measurement on a tooling ball target.  Currently, only 
        /// Spherical, 2D tooling balls are supported.
        /// <para>
        /// This method is non-blocking, and will return at once.  If you want to block and receive the 
        /// target, use <see cref="MeasureToolingBallBlock">MeasureToolingBallBlock</see>
        /// </para>
        /// <para>
        /// To hook up the methods need to grab the transaction for the result of this operation, see
        /// documentation for:
        /// <br/><see cref="OnMeasuredToolingBall"/>
        /// </para>
        /// </summary>
        /// <param name="rRadius"><b>IN </b>The radius, in meters of the sphere being measured</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int MeasureToolingBall(double rRadius)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureToolingBall {0}", rRadius);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure> measureTgt = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD);
            // Init resets the measure payload before the target fields are filled in; setting
            // fields before Init would lose them.
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_TOOLINGBALL;
            // The radius is in meters, matching the units of the range values.
            measureTgt.Transaction.Radius = rRadius; 
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations;

            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Asks the CLR to perform a measurement on a tooling ball target.  Currently, only 
        /// Spherical, 2D tooling balls are supported.
        /// </summary>
        /// <param name="rRadius"><b>IN </b>The radius, in meters of the sphere being measured</param>
        /// <param name="rRange"><b>OUT </b>Fitted sphere center range in meters.</param>
        /// <param name="rAz"><b>OUT </b>Fitted sphere center azimuth in radians.</param>
        /// <param name="rEl"><b>OUT </b>Fitted sphere center elevation in radians.</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        [Obsolete("Blocking methods have been deprecated from the CLR.NET API. Use non-blocking MeasureToolingBall instead")]
        public ClrError MeasureToolingBallBlock(double rRadius, out double rRange, out double rAz, out double rEl, out double rQuality)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureToolingBallBlock {0}", rRadius);
            // Outputs are zeroed before the precondition check so that every return path leaves
            // them defined.
            rRange = rAz = rEl = rQuality = 0.0;
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return err;

            ClrTransaction<TxnClrMeasure> measureTgt = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD);
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_TOOLINGBALL;
            measureTgt.Transaction.Radius = rRadius;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations;
 
            ClrTransaction ct = _sess.SendTxnBlock(measureTgt);
            // Should be finished by this point
            if (ct == null)
            {
                return ClrError.CLR_E_END_TIMEOUT;
            }
            else if (ct is ClrTransaction<TxnError>)
            {
                TxnError t = ((ClrTransaction<TxnError>)ct).Transaction;
                return t.ErrorCode;
            }
            else if (ct is ClrTransaction<TxnClrMeasure>)
            {
                ClrTransaction<TxnClrMeasure> ctrix = (ClrTransaction<TxnClrMeasure>)ct;
                // A tooling ball result reports the fitted centre in the first range, azimuth and
                // elevation fields.
                rRange = ctrix.Transaction.Range1;
                rAz = ctrix.Transaction.Az1;
                rEl = ctrix.Transaction.El1;
                rQuality = ctrix.Transaction.Quality;
                return ClrError.CLR_S_OK;
            }
            // A reply of any other type is reported as incomplete.
            return ClrError.CLR_E_INCOMPLETE; 
            
        }

        /// <summary>
        /// Asks the CLR to perform a measurement on a trihedral target.  
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        /// <example><para>Usage: </para>
        /// <code>
        ///     //cc = CLR controller
        ///     cc.StartGroup();
        ///     if (CLR_S_OK == cc.StareAtXYZ(0,0,0,0))
        ///         md.InLinearize(0, "stare", true);
        ///     cc.MeasureTrihedral();
        ///     cc.EndGroup();
        /// </code>
        /// </example>
        public int MeasureTrihedral()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureTrihedral");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure> measureTgt = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD);
            // Trihedral requests are sent as a plain TxnClrMeasure, but the reply may come back as
            // a trihedral payload, which the dispatcher handles separately.
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_TRIHEDRAL;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations; 
            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        ///  This transaction tells the control to start a spiral scan.  In this scan, 
        ///  short scan lines of length r_TerminationRadius are arranged on a meandering
        /// spiral path about the around a point In the target plane.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int MeasureSpiralScan(double rLineSpacing, double rPointSpacing, double rRadialOffset, double rStartAngle, double rTerminationRadius, int nStacking, bool bDoppler)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureSpiralScan {0} {1} {2} {3} {4} {5} {6}", rLineSpacing,rPointSpacing,rRadialOffset,rStartAngle,rTerminationRadius,nStacking,bDoppler.ToString());

            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure<MeasureInputParmsScanlines,MeasureSpiralData>> measureTgt = new ClrTransaction<TxnClrMeasure<MeasureInputParmsScanlines,MeasureSpiralData>>(ClrCode.CLR_TD_MEASCMD);
            measureTgt.Transaction.Init();
            // The spiral geometry is narrowed to float in the payload, so values keep only about
            // seven significant digits.
            measureTgt.Transaction.AuxData.LineSpacing = (float)rLineSpacing;
            measureTgt.Transaction.AuxData.PointSpacing = (float)rPointSpacing;
            measureTgt.Transaction.AuxData.RadialOffset = (float)rRadialOffset;
            measureTgt.Transaction.AuxData.StartAngle = (float)rStartAngle;
            measureTgt.Transaction.AuxData.TermRadius = (float)rTerminationRadius;
            // IsScan marks the payload as a scan, and its reply is routed to OnScanDone rather
            // than to a measurement event.
            measureTgt.Transaction.AuxData.IsScan = true;
            measureTgt.Transaction.TargetType = TargetType.TGT_SPIRAL_SCAN;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations; 
            measureTgt.Transaction.InputParms.Stacking = nStacking;
            // The Doppler flag becomes target type 1 in the input parameters; 0 means a
            // non-Doppler scan.
            measureTgt.Transaction.InputParms.TgtType = bDoppler ? 1 : 0;

            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Ask the CLR to commence a scanline.
        /// </summary>
        /// <param name="scninfo">The <see cref="TxnClrScan"/> info describing the scan line.</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int ScanLine(TxnClrScan scninfo)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.ScanLine");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;
            // data collection requires a sysncronous scan, others use async.
            ClrTransaction<TxnClrScan> sc = new ClrTransaction<TxnClrScan>(
                (scninfo.ScanType == ScanDataModel.SDM_PROFILE) || (scninfo.ScanType == ScanDataModel.SDM_DOPPLER) ? ClrCode.CLR_TD_SCANDATA : ClrCode.CLR_TD_DATACOLLECT,
                scninfo);
            return _sess.SendTxn(sc);
        }

        /// <summary>
        /// Asks the CLR to perform a measurement on an optical flat.
        /// On the CLR side, this is currently the same as <c>MeasureTrihedral</c>.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int MeasureMirror()
        {

            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureMirror");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure> measureTgt = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD);
            measureTgt.Transaction.Init();
            // Sent with the same code and payload shape as a trihedral request; only the target
            // type differs.
            measureTgt.Transaction.TargetType = TargetType.TGT_MIRROR;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations; 
            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Asks the CLR to perform a measurement on a reference arm.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int MeasureReferenceArm()
        {

            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureReferenceArm");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure> measureTgt = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD);
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_REF_ARM;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations; 
            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Asks the CLR to perform a Stare measurement.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int MeasureStare()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureStare");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure> measureTgt = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD);
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_STARE;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations; 
            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Asks the CLR to measure an edge.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int MeasureEdge(double rRadius, double rRange, double rAz, double rEl, double rRange2, double rAz2, double rEl2)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureEdge {0} {1} {2} {3} {4} {5} {6}", rRadius,rRange,rAz,rEl,rRange2,rAz2,rEl2);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            // Edge requests go on the PVI code, so their replies are dispatched through the
            // CLR_TD_PVI case as TGT_EDGELOC.
            ClrTransaction<TxnClrMeasure> measureTgt = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_PVI);
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_EDGELOC;
            measureTgt.Transaction.Radius = rRadius;
            measureTgt.Transaction.Range1 = rRange;
            measureTgt.Transaction.Az1 = rAz;
            measureTgt.Transaction.El1 = rEl;
            measureTgt.Transaction.Range2 = rRange2;
            measureTgt.Transaction.Az2 = rAz2;
            measureTgt.Transaction.El2 = rEl2;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations; 
            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Asks the CLR to search for an edge within a given scan boundary.
        /// </summary> 
        public int MeasureEdgeSearch(double rRange, double rAz, double rEl, double rRange2, double rAz2, double rEl2, double rTolerance, double rClearanceZone, int nStacking, int nMaxIter)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureEdgeSearch {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", rRange, rAz, rEl, rRange2, rAz2, rEl2, rTolerance, rClearanceZone, 
                    nStacking, nMaxIter);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;
            
            // Edge search uses the user input-parameter payload for tolerance, search radius,
            // stacking and iteration limit.
            ClrTransaction<TxnClrMeasure<MeasureInputParmsUser>> measureTgt = new ClrTransaction<TxnClrMeasure<MeasureInputParmsUser>>(ClrCode.CLR_TD_PVI);
            
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_FIT_TO_DATA;
            measureTgt.Transaction.Range1 = rRange;
            measureTgt.Transaction.Az1 = rAz;
            measureTgt.Transaction.El1 = rEl;
            measureTgt.Transaction.Range2 = rRange2;
            measureTgt.Transaction.Az2 = rAz2;
            measureTgt.Transaction.El2 = rEl2;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations;
            measureTgt.Transaction.InputParms.Tolerance = rTolerance;
            // The clearance zone is carried as SearchRadius.
            measureTgt.Transaction.InputParms.SearchRadius = rClearanceZone;
            measureTgt.Transaction.InputParms.Stacking = nStacking;
            measureTgt.Transaction.InputParms.MaxIter = nMaxIter;
            
            return _sess.SendTxn(measureTgt);
        }
        
        /// <summary>
        /// Asks the CLR to measure an Hole.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int MeasureHole(double rRange1, double rAz1, double rEl1,
                                    double rRange2, double rAz2, double rEl2,
                                    double rTolerance, int nScanlines, double rClearanceZone, int nStacking)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureHole {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", rRange1, rAz1, rEl1, rRange2, rAz2, rEl2, rTolerance, nScanlines,
                    rClearanceZone, nStacking);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure<MeasureInputParmsUser>> measureTgt = new ClrTransaction<TxnClrMeasure<MeasureInputParmsUser>>(ClrCode.CLR_TD_PVI);
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_HOLE;
            measureTgt.Transaction.Range1 = rRange1;
            measureTgt.Transaction.Az1 = rAz1;
            measureTgt.Transaction.El1 = rEl1;
            measureTgt.Transaction.Range2 = rRange2;
            measureTgt.Transaction.Az2 = rAz2;
            measureTgt.Transaction.El2 = rEl2;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations;
            measureTgt.Transaction.InputParms.Tolerance = rTolerance;
            // The scan line count is carried in the MaxIter field, which edge search uses for its
            // iteration limit.
            measureTgt.Transaction.InputParms.MaxIter = nScanlines;
            measureTgt.Transaction.InputParms.SearchRadius = rClearanceZone;
            measureTgt.Transaction.InputParms.Stacking = nStacking;
            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Asks the CLR to measure PVI.
        /// </summary>
        /// <param name="rR"></param>
        /// <param name="rAz"></param>
        /// <param name="rEl"></param>
        /// <param name="rR1"></param>
        /// <param name="rAz1"></param>
        /// <param name="rEl1"></param>
        /// <param name="rBoxDimension"></param>
        /// <param name="nStacking"></param>
        /// <param name="nNumScanPts"></param>
        /// <returns></returns>
        public int MeasurePVI(double rR, double rAz, double rEl,
                                double rR1, double rAz1, double rEl1, double rBoxDimension, int nStacking, int nNumScanPts)
        {

            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasurePVI {0} {1} {2} {3} {4} {5} {6} {7} {8}", rR,rAz,rEl,rR1,rAz1,rEl1,rBoxDimension,nStacking,nNumScanPts);
            // Set before sending so the TGT_PVI reply is published on OnMeasuredPVI.
            _pviRouting = PVIRouting.PVI;
            return MeasurePVIHelper(rR,rAz,rEl,rR1,rAz1,rEl1,rBoxDimension,nStacking,nNumScanPts);
        }

        /// <summary>
        /// Shared by PVI, surface-point-enhanced and SV-intersection requests. They differ only in
        /// the routing set by the caller before this runs, so this helper must not change
        /// _pviRouting.
        /// </summary>
        private int MeasurePVIHelper(double rR, double rAz, double rEl,
                                double rR1, double rAz1, double rEl1, double rBoxDimension, int nStacking, int nNumScanPts)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasurePVIHelper {0} {1} {2} {3} {4} {5} {6} {7} {8}", rR, rAz, rEl, rR1, rAz1, rEl1, rBoxDimension, nStacking, nNumScanPts);
            // If the check fails, _pviRouting has already been changed by the caller even though
            // nothing is sent.
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure<MeasureInputParmsPatternMetrology>> measureTgt = new ClrTransaction<TxnClrMeasure<MeasureInputParmsPatternMetrology>>(ClrCode.CLR_TD_PVI);
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_PVI;
            measureTgt.Transaction.Range1 = rR;
            measureTgt.Transaction.Az1 = rAz;
            measureTgt.Transaction.El1 = rEl;
            measureTgt.Transaction.Range2 = rR1;
            measureTgt.Transaction.Az2 = rAz1;
            measureTgt.Transaction.El2 = rEl1;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations;
            // The box dimension travels in the pattern-metrology ShortSegmentLength field, and the
            // number of scan points in PointsPerSegment.
            measureTgt.Transaction.InputParms.ShortSegmentLength = rBoxDimension;
            measureTgt.Transaction.InputParms.Stacking = nStacking;
            measureTgt.Transaction.InputParms.PointsPerSegment = nNumScanPts;
            // The lock holds the reply's dispatch until the routing is kept under its TransID.
            lock (_pviRoutings)
            {
                int nTid = _sess.SendTxn(measureTgt);
                _pviRoutings[nTid] = _pviRouting;
                return nTid;
            }
        }

        /// <summary>
        /// Asks the CLR to measure a surface point enhanced.
        /// </summary>
        /// <param name="rRange"></param>
        /// <param name="rAz"></param>
        /// <param name="rEl"></param>
        /// <param name="rBoxDimension"></param>
        /// <param name="nStacking"></param>
        /// <param name="nNumPoints"></param>
        /// <returns></returns>
        public int MeasureSurfacePointEnhanced(double rRange, double rAz, double rEl, 
                                double rBoxDimension, int nStacking, int nNumPoints)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureSurfacePointEnhanced {0} {1} {2} {3} {4} {5}", rRange,rAz,rEl,rBoxDimension,nStacking,nNumPoints);
            // The routing must be set before sending, because the reply comes back as TGT_PVI and
            // the dispatcher reads the routing kept for it to pick OnMeasuredSurface.
            _pviRouting = PVIRouting.SurfacePointEnhanced;
            // The single surface point is passed as both corners, so the shared PVI request
            // describes a degenerate pair centred on one point.
            return MeasurePVIHelper(rRange, rAz, rEl, rRange, rAz, rEl, rBoxDimension, nStacking, nNumPoints);
        }

        public int MeasureSVIntersection(double rRange1, double rAz1, double rEl1, double rRange2, double rAz2, double rEl2, double rBoxDimension, int nStacking, int nNumPoints)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasurePVIHelper {0} {1} {2} {3} {4} {5} {6} {7} {8}", rRange1, rAz1, rEl1, rRange2, rAz2, rEl2, rBoxDimension, nStacking, nNumPoints);
            // Set before sending so the TGT_PVI reply is published on OnMeasuredSVIntersection
            // rather than OnMeasuredPVI.
            _pviRouting = PVIRouting.SVI;
            return MeasurePVIHelper(rRange1, rAz1, rEl1, rRange2, rAz2, rEl2, rBoxDimension, nStacking, nNumPoints);
        }

        /// <summary>
        /// Asks the CLR to measure a retroreflector.
        /// </summary>
        /// <param name="rRadius"></param>
        /// <param name="bIsSpherical"></param>
        /// <returns></returns>
        public int MeasureRetroReflector(double rRadius, bool bIsSpherical)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureRetroReflector {0} {1}", rRadius, bIsSpherical.ToString());
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            // Retroreflector requests are sent as TGT_USER. The dispatcher maps TGT_USER replies
            // to OnMeasuredRetroreflector.
            ClrTransaction<TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData>> measureTgt = new ClrTransaction<TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData>>(ClrCode.CLR_TD_MEASCMD);
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_USER;
            measureTgt.Transaction.Radius = rRadius;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations; 
            measureTgt.Transaction.AuxData.IsSpherical = bIsSpherical;
            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Asks the CLR to measure a Surface.
        /// </summary>
        /// <returns></returns>
        public int MeasureSurface()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureSurface");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure> measureTgt = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD);
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = TargetType.TGT_SURFACE;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations; 
            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Ask the CLR to take a surface measurement.
        /// </summary>
        /// <param name="targType">The TargetType for the measurement; must be either TGT_SURFACE or TGT_CONTINUOUS_SURFACE</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int MeasureSurfaceEx(TargetType targType)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureSurfaceEx {0}", targType.ToString());
            // The target type is checked before the connection, so an invalid type is reported
            // even when disconnected, and nothing is sent.
            if (targType != TargetType.TGT_SURFACE && targType != TargetType.TGT_CONTINUOUS_SURFACE)
                return (int)ClrError.CLR_E_INVALID_MEAS_TARGET_TYPE;
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure> measureTgt = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD);
            measureTgt.Transaction.Init();
            measureTgt.Transaction.TargetType = targType;
            measureTgt.Transaction.Compensation = _sess.Prefs.Compensations;
            return _sess.SendTxn(measureTgt);
        }

        /// <summary>
        /// Asks the CLR to Perform a section cut measurement.
        /// </summary>
        /// <param name="sectCut">The <see cref="TxnClrSectionCut"/> describing the desired section cut.</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int MeasureSectionCut(TxnClrSectionCut sectCut)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureSectionCut");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            // The caller's section-cut object is used directly as the payload.
            ClrTransaction<TxnClrSectionCut> tgt = new ClrTransaction<TxnClrSectionCut>(ClrCode.CLR_TD_SECTCUT,sectCut);
            return _sess.SendTxn(tgt);
        }

        /// <summary>
        /// Pattern Metrology
        /// </summary>
        /// <param name="pts"></param>
        /// <param name="nStacking"></param>
        /// <param name="nPointsPerSegment"></param>
        /// <param name="rShortSegmentLength"></param>
        /// <returns></returns>
        public int MeasureUserPatternMetrology(AzElRange[] pts, int nStacking, int nPointsPerSegment, double rShortSegmentLength)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.MeasureUserPatternMetrology {0} {1} {2}",nStacking,nPointsPerSegment,rShortSegmentLength);
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure<MeasureInputParmsPatternMetrology,MeasureAuxUserPatternMetrologyData>> tgt = new ClrTransaction<TxnClrMeasure<MeasureInputParmsPatternMetrology,MeasureAuxUserPatternMetrologyData>>(ClrCode.CLR_TD_MEASCMD);
            tgt.Transaction.Init();
            tgt.Transaction.TargetType = TargetType.TGT_PATTERN_METROLOGY;
            tgt.Transaction.Compensation = _sess.Prefs.Compensations; 
            tgt.Transaction.InputParms.Stacking = nStacking;
            tgt.Transaction.InputParms.PointsPerSegment = nPointsPerSegment;
            tgt.Transaction.InputParms.ShortSegmentLength = rShortSegmentLength;
            // The caller's point array is attached to the payload by reference, not copied.
            tgt.Transaction.AuxData.Points = pts;
            return _sess.SendTxn(tgt);
        }

        /// <summary>
        /// Track Tape
        /// </summary>
        /// <param name="aerOffTape"></param>
        /// <param name="aerOnTape"></param>
        /// <param name="aerStart"></param>
        /// <param name="aerEnd"></param>
        /// <param name="rTolerance"></param>
        /// <param name="nStacking"></param>
        /// <param name="rTapeWidth"></param>
        /// <param name="rTapeThickness"></param>
        /// <param name="rMaxSpacing"></param>
        /// <param name="rMinSpacing"></param>
        /// <param name="rMaxChordHeight"></param>
        /// <param name="nNumBsplinePoint"></param>
        /// <param name="rMinIntersectionAngle"></param>
        /// <returns></returns>
        public int TrackTape(AzElRange aerOffTape, AzElRange aerOnTape, AzElRange aerStart, AzElRange aerEnd,
            double rTolerance, int nStacking, double rTapeWidth, double rTapeThickness,
            double rMaxSpacing, double rMinSpacing, double rMaxChordHeight, int nNumBsplinePoint, double rMinIntersectionAngle)
        {

            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.TrackTape");
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnClrMeasure<MeasureInputParmsTape,MeasureAuxTapeData>> tgt = new ClrTransaction<TxnClrMeasure<MeasureInputParmsTape,MeasureAuxTapeData>>(ClrCode.CLR_TD_PVI);
            tgt.Transaction.Init();
            // Track tape is sent on CLR_TD_PVI with TGT_PVI_CONT. Its reply is recognised in the
            // dispatcher by its tape payload type, not by this target type.
            tgt.Transaction.TargetType = TargetType.TGT_PVI_CONT;
            tgt.Transaction.Range1 = aerOffTape.Range;
            tgt.Transaction.Az1 = aerOffTape.Az;
            tgt.Transaction.El1 = aerOffTape.El;
            tgt.Transaction.Range2 = aerOnTape.Range;
            tgt.Transaction.Az2 = aerOnTape.Az;
            tgt.Transaction.El2 = aerOnTape.El;
            tgt.Transaction.Compensation = _sess.Prefs.Compensations;
            // The tape parameters are narrowed to float for the wire payload, so precision beyond
            // single precision is lost.
            tgt.Transaction.InputParms.Tolerance = (float)rTolerance;
            tgt.Transaction.InputParms.Stacking = nStacking;
            tgt.Transaction.InputParms.TapeWidth = (float)rTapeWidth;
            tgt.Transaction.InputParms.TapeThickness = (float)rTapeThickness;
            tgt.Transaction.InputParms.MaxSpacing = (float)rMaxSpacing;
            tgt.Transaction.InputParms.MinSpacing = (float)rMinSpacing;
            tgt.Transaction.InputParms.MaxChordHeight = (float)rMaxChordHeight;
            // The minimum intersection angle is carried in the Radius field of the request; the
            // tape payload has no separate field for it.
            tgt.Transaction.Radius = rMinIntersectionAngle;
            tgt.Transaction.AuxData.Start = aerStart;
            tgt.Transaction.AuxData.End = aerEnd;
            return _sess.SendTxn(tgt);
        }

        /// <summary>
        /// Stop then given transaction.
        /// </summary>
        /// <param name="nStopTID">Transaction index to stop.</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int Stop(int nStopTID)
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.Stop {0}", nStopTID);
            // Stop skips the busy check so it can interrupt a transaction that is running. It
            // still refuses when the connection is down.
            if (!_sess.Connection.Connected)
                return (int)ClrError.CLR_E_NOCONNECTION;

            ClrTransaction<TxnStop> t = new ClrTransaction<TxnStop>(ClrCode.CLR_TD_STOP);
            t.Transaction.StopTID = nStopTID;

            return _sess.SendTxn(t);
        }

        /// <summary>
        /// Stop the currently executing transaction.
        /// </summary>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        public int StopAll()
        {
            if (callLog.IsInfoEnabled)
                callLog.InfoFormat("ClrController.StopAll");
            // StopAll bypasses the busy check for the same reason as Stop.
            if (!_sess.Connection.Connected)
                return (int)ClrError.CLR_E_NOCONNECTION;

            // StopAll is delegated to the session, which decides what currently executing work
            // means.
            return _sess.StopAll();
        }

        /// <summary>
        /// Creates and sends a new transaction with a given ClrCode, when the caller has no
        /// associated data to associate with the ClrCode for, this transaction is valid.
        /// </summary>
        /// <param name="code">The transaction type desired to be sent.</param>
        /// <returns>Indication of the potential success or failure of the operation</returns>
        private int GenericTransaction(ClrCode code)
        {
            // Commands sent through this helper carry no payload beyond their code, so the code
            // alone must be enough for the scanner to act on.
            ClrError err = PreconditionCheck();
            if (err != ClrError.CLR_S_OK)
                return (int)err;

            ClrTransaction<TxnUnknown> t = new ClrTransaction<TxnUnknown>(code);
            return _sess.SendTxn(t);
        }

        /// <summary>
        /// Tests whether the library can send new transactions
        /// </summary>
        /// <returns>A <see cref="ClrError"/> indicating the outcome of the check</returns>
        private ClrError PreconditionCheck()
        {
            // Every command path checks the connection first, so an unconnected controller returns
            // CLR_E_NOCONNECTION rather than reporting busy.
            if (!_sess.Connection.Connected)
                return ClrError.CLR_E_NOCONNECTION;
            // A busy session refuses new commands unless a group is open. Inside
            // StartGroup/EndGroup, commands are queued back to back without waiting for earlier
            // results.
            if (_sess.IsBusy && !_sess.InGroup)
                return ClrError.CLR_E_ALREADY_BUSY;
            return ClrError.CLR_S_OK;
        }
    }
}
