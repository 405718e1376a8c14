// Stand-in for the CLR laser-radar scanner, a device outside this product. It listens on
// 127.0.0.1 and speaks the transactions of Ralronix.CLR.Comm over the same ClrConnection the
// Session uses. It keeps the scanner's state (position and homed flag, focus stage and limits,
// camera, red laser, stacking, configurations, amplifiers, environment) and answers every
// request from that state under the request's TransID. Measurements are computed from the
// commanded position: range noise shrinks and quality (dB) grows with the stacking; scans send
// SCANDATANOTIFY chunks along the commanded path before their final reply; a stare sends
// STARESCANDATA chunks and an "IR Power (P-U)" chart until it is stopped; STOP answers STOPNOTIFY
// and then ends the stopped requests with their final reply. The self-test constants it reports
// (CLR_TD_SELFTEST) ask for 65 dB: the default stacking of 16 (72 dB) passes, a stacking of 1
// (60 dB) fails.
namespace Ralronix.Stubs {
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;

public class ClrDevice {
  /// <summary>
  /// Raised for every request received, before it is answered.
  /// </summary>
  public event EventHandler<TxnEventArgs> OnRequest;

  public int Port {
    get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
  }

  /// <summary>
  /// Port 0 takes a free port; Port tells which.
  /// </summary>
  public void Start(int nPort) {
    _listener = new TcpListener(IPAddress.Loopback, nPort);
    _listener.Start();
    Thread t = new Thread(AcceptLoop);
    t.IsBackground = true;
    t.Start();
  }

  public void Stop() {
    _listener.Stop();
    lock (_lock) {
      StopJobs(0);
      foreach (ClrConnection c in _clients) c.Close();
      _clients.Clear();
    }
  }

  /// <summary>
  /// Drops every client as a failing network would; the listener stays.
  /// </summary>
  public void DropClients() {
    lock (_lock) {
      foreach (ClrConnection c in _clients) c.Close();
      _clients.Clear();
    }
  }

  #region state
  private double _rRange = 2.0, _rAz, _rEl;
  private bool _bHomed;
  private LaserType _laser = LaserType.IR;
  private int _nFocus = 2000;
  private double _rFocusMin = 0.5, _rFocusMax = 60.0;
  private double _rCamFocus = 1.0, _rCamZoom = 1.0, _rCamZoomFactor = 1.0;
  private bool _bCamAutoFocus = true;
  private int _nRedIntensity = 50;
  private bool _bRedLaserFocus;
  private uint _nStacking = 16;
  private readonly Dictionary<AxisType, bool> _amps = new Dictionary<AxisType, bool>();
  private readonly SortedDictionary<ConfigType, string> _configs = new SortedDictionary<ConfigType, string>();
  private TxnClrQueryLinearization.LinState _linState = TxnClrQueryLinearization.LinState.Idle;
  private readonly SelfTestConstants _selfTest = new SelfTestConstants {
    OffsetStdDevThreshold = 0.00002, MeanQualityThreshold = 65.0, RefArmQualityThreshold = 65.0,
    OffsetDeltaThreshold = 0.00005, RefArmNominal = 0.3, MirrorOffset = 0.15 };
  private readonly Random _rand = new Random(1);
  #endregion

  public ClrDevice() {
    foreach (AxisType a in Enum.GetValues(typeof(AxisType))) _amps[a] = true;
    // The configurations with a template start with the template's values.
    foreach (ConfigType ct in new[] { ConfigType.CFG_DDCPARMS, ConfigType.CFG_COMPENSATION, ConfigType.CFG_LINEARIZATION,
        ConfigType.CFG_CAMERA, ConfigType.CFG_REDLASER_TASK, ConfigType.CFG_ENVIRONMENT, ConfigType.CFG_SUPERVISOR }) {
      CfgGeneric cfg = new CfgGeneric(ct, 5, 1, 6);
      cfg.FromString("");
      _configs[ct] = cfg.ToString();
    }
  }

  private void AcceptLoop() {
    try {
      while (true) {
        TcpClient client = _listener.AcceptTcpClient();
        ClrConnection conn = new ClrConnection();
        conn.OnTransaction += (s, e) => Handle(conn, e.Txn);
        conn.OnLost += (s, e) => { lock (_lock) _clients.Remove(conn); };
        lock (_lock) _clients.Add(conn);
        conn.Open(client);
      }
    }
    catch (SocketException) {
    }
    catch (ObjectDisposedException) {
    }
  }

  private void Handle(ClrConnection c, ClrTransaction req) {
    if (OnRequest != null)
      OnRequest(this, new TxnEventArgs(req));
    try {
      lock (_lock) Answer(c, req);
    }
    catch (IOException) {
      // The client went away; nothing to answer.
    }
  }

  private void Answer(ClrConnection c, ClrTransaction req) {
    Txn p = req.Payload;
    switch (req.ClrCode) {
      case ClrCode.CLR_TD_POSCMD: {
          TxnClrPosition pos = (TxnClrPosition)p;
          _rRange = pos.Range; _rAz = pos.Az; _rEl = pos.El;
          Reply(c, req, req.ClrCode, Position(pos));
          break;
        }
      case ClrCode.CLR_TD_MOVE:
      case ClrCode.CLR_TD_MOVE_INCREMENT: {
          TxnClrPosition pos = (TxnClrPosition)p;
          bool bIncr = req.ClrCode == ClrCode.CLR_TD_MOVE_INCREMENT;
          Move(c, req, bIncr ? _rAz + pos.Az : pos.Az, bIncr ? _rEl + pos.El : pos.El, pos.Speed);
          break;
        }
      case ClrCode.CLR_TD_GETPOS:
        Reply(c, req, req.ClrCode, Position((TxnClrPosition)p));
        break;
      case ClrCode.CLR_TD_AUTOFOCUS:
        // Focuses the IR laser at the current range.
        _nFocus = FocusAt(_rRange);
        Reply(c, req, req.ClrCode, Position((TxnClrPosition)p));
        break;
      case ClrCode.CLR_TD_HOMESCANNER:
        _rAz = _rEl = 0.0;
        _bHomed = true;
        Reply(c, req, req.ClrCode, new TxnUnknown());
        break;
      case ClrCode.CLR_TD_SHUTDOWN:
        StopJobs(0);
        _bHomed = false;
        Reply(c, req, req.ClrCode, new TxnUnknown());
        break;
      case ClrCode.CLR_TD_FOCUSSCANNER:
        _laser = ((TxnClrFocusStage)p).LaserType;
        Reply(c, req, req.ClrCode, FocusStage());
        break;
      case ClrCode.CLR_TD_GETFOCUSSTATE:
      case ClrCode.CLR_TD_GETACTIVEFOCUS:
        Reply(c, req, req.ClrCode, FocusStage());
        break;
      case ClrCode.CLR_TD_SETFOCUS: {
          TxnClrFocusStage fs = (TxnClrFocusStage)p;
          int nFocus = fs.UseRange ? FocusAt(_rRange) : fs.CurrentFocus;
          if (nFocus < FocusAt(_rFocusMin) || nFocus > FocusAt(_rFocusMax)) {
            ReplyError(c, req, ClrError.CLR_E_INVALID_PARAMETER, "Focus outside the focus limits");
            break;
          }
          _nFocus = nFocus;
          Reply(c, req, req.ClrCode, FocusStage());
          break;
        }
      case ClrCode.CLR_TD_SETFOCUSLMTS: {
          TxnClrFocusLimits fl = (TxnClrFocusLimits)p;
          if (fl.MinLimit <= 0.0 || fl.MinLimit >= fl.MaxLimit) {
            ReplyError(c, req, ClrError.CLR_E_INVALID_PARAMETER, "Invalid focus limits");
            break;
          }
          _rFocusMin = fl.MinLimit; _rFocusMax = fl.MaxLimit;
          Reply(c, req, req.ClrCode, new TxnClrFocusLimits { MinLimit = _rFocusMin, MaxLimit = _rFocusMax });
          break;
        }
      case ClrCode.CLR_TD_GETFOCUSLMTS:
        Reply(c, req, req.ClrCode, new TxnClrFocusLimits { MinLimit = _rFocusMin, MaxLimit = _rFocusMax });
        break;
      case ClrCode.CLR_TD_ENABLEREDLASERFOCUS:
        _bRedLaserFocus = ((TxnClrEnableRedLaserFocus)p).Enable;
        Reply(c, req, req.ClrCode, new TxnClrEnableRedLaserFocus { Enable = _bRedLaserFocus });
        break;
      case ClrCode.CLR_TD_SETCAMFOCUS:
        _rCamFocus = ((TxnClrCameraFocus)p).CameraFocus;
        goto case ClrCode.CLR_TD_GETCAMFOCUS;
      case ClrCode.CLR_TD_GETCAMFOCUS:
        Reply(c, req, req.ClrCode, new TxnClrCameraFocus { CameraFocus = _rCamFocus });
        break;
      case ClrCode.CLR_TD_SETCAMZOOM:
        _rCamZoom = ((TxnClrCameraZoom)p).CameraZoom;
        goto case ClrCode.CLR_TD_GETCAMZOOM;
      case ClrCode.CLR_TD_GETCAMZOOM:
        Reply(c, req, req.ClrCode, new TxnClrCameraZoom { CameraZoom = _rCamZoom });
        break;
      case ClrCode.CLR_TD_SETCAMZOOMFACTOR:
        _rCamZoomFactor = ((TxnClrCameraZoomFactor)p).CameraZoomFactor;
        Reply(c, req, req.ClrCode, new TxnClrCameraZoomFactor { CameraZoomFactor = _rCamZoomFactor });
        break;
      case ClrCode.CLR_TD_CAMAUTOFOCUS:
        _bCamAutoFocus = ((TxnClrCameraAutoFocus)p).AutoFocusEnabled;
        Reply(c, req, req.ClrCode, new TxnClrCameraAutoFocus { AutoFocusEnabled = _bCamAutoFocus });
        break;
      case ClrCode.CLR_TD_SETREDLASERINT: {
          int n = ((TxnLaserIntensity)p).Intensity;
          if (n < 0 || n > 100) {
            ReplyError(c, req, ClrError.CLR_E_INVALID_PARAMETER, "Intensity outside 0..100");
            break;
          }
          _nRedIntensity = n;
          goto case ClrCode.CLR_TD_GETREDLASERINT;
        }
      case ClrCode.CLR_TD_GETREDLASERINT:
        Reply(c, req, req.ClrCode, new TxnLaserIntensity { Intensity = _nRedIntensity });
        break;
      case ClrCode.CLR_TD_GETSCANNERCFG: {
          TxnClrConfiguration cfg = (TxnClrConfiguration)p;
          string str;
          if (!_configs.TryGetValue(cfg.Type, out str)) {
            ReplyError(c, req, ClrError.CLR_E_INVALID_PARAMETER, "No configuration " + cfg.Type);
            break;
          }
          CfgGeneric data = new CfgGeneric(cfg.Type, 5, 1, 6);
          data.FromString(str);
          Reply(c, req, req.ClrCode, new TxnClrConfiguration { Type = cfg.Type, File = cfg.File, ConfigData = data });
          break;
        }
      case ClrCode.CLR_TD_SETSCANNERCFG: {
          TxnClrConfiguration cfg = (TxnClrConfiguration)p;
          if (cfg.ConfigData == null) {
            ReplyError(c, req, ClrError.CLR_E_INVALID_PARAMETER, "No configuration data");
            break;
          }
          _configs[cfg.Type] = cfg.ConfigData.ToString();
          Reply(c, req, req.ClrCode, cfg);
          break;
        }
      case ClrCode.CLR_TD_GETCFGIDS:
        Reply(c, req, req.ClrCode, new TxnConfigIds { Ids = _configs.Keys.ToArray() });
        break;
      case ClrCode.CLR_TD_GROUPBEGIN:
        Reply(c, req, req.ClrCode, new TxnUnknown());
        break;
      case ClrCode.CLR_TD_GROUPEND: {
          // Answered once every request of the group has sent its final reply.
          Task[] running = _jobs.Values.Select(j => j.Task).ToArray();
          Task.Factory.ContinueWhenAll(running.Length == 0 ? new[] { Task.FromResult(0) } : running,
            ts => Send(c, req, req.ClrCode, new TxnUnknown(), true));
          break;
        }
      case ClrCode.CLR_TD_GETVERSION:
        Reply(c, req, req.ClrCode, new TxnVersion(3, 2, 1, TxnVersion.VersionType.Release));
        break;
      case ClrCode.CLR_TD_GETSCANNERINFO:
        Reply(c, req, req.ClrCode, new TxnClrScannerInfo { SerialNumber = "CLR-STANDIN-0001", HostType = HostType.Emulator });
        break;
      case ClrCode.CLR_TD_ENVIRONMENT:
        Reply(c, req, req.ClrCode, new TxnClrEnvironment { TemperatureHead = 24.0, TemperatureAir = 21.0, Pressure = 1013.25, Humidity = 45.0 });
        break;
      case ClrCode.CLR_TD_GETEXTERNALPROBES:
        Reply(c, req, req.ClrCode, new TxnClrExtProbes { Temperatures = new[] { 20.5, 20.7 } });
        break;
      case ClrCode.CLR_TD_GETSIGPROC:
      case ClrCode.CLR_TD_SETSIGPROC: {
          TxnClrSigProc sp = (TxnClrSigProc)p;
          bool bSet = sp.Set || req.ClrCode == ClrCode.CLR_TD_SETSIGPROC;
          if (bSet && (sp.Stacking < 1 || sp.Stacking > 4096)) {
            ReplyError(c, req, ClrError.CLR_E_INVALID_PARAMETER, "Stacking outside 1..4096");
            break;
          }
          if (bSet)
            _nStacking = sp.Stacking;
          Reply(c, req, bSet ? ClrCode.CLR_TD_SETSIGPROC : ClrCode.CLR_TD_GETSIGPROC, new TxnClrSigProc { Set = bSet, Stacking = _nStacking });
          break;
        }
      case ClrCode.CLR_TD_LINCMD:
        Linearize(c, req);
        break;
      case ClrCode.CLR_TD_STOPLINEARIZATION:
        Reply(c, req, req.ClrCode, new TxnStop());
        foreach (KeyValuePair<int, Job> j in _jobs.Where(kv => kv.Value.Code == ClrCode.CLR_TD_LINCMD).ToList())
          j.Value.Cancel.Cancel();
        break;
      case ClrCode.CLR_TD_QUERYLINEARIZATION:
        Reply(c, req, req.ClrCode, new TxnClrQueryLinearization { State = _linState });
        break;
      case ClrCode.CLR_TD_SELFTEST:
        Reply(c, req, req.ClrCode, new TxnClrSelfTest { Constants = _selfTest });
        break;
      case ClrCode.CLR_TD_SETAMPLIFIER: {
          TxnClrSetAmp amp = (TxnClrSetAmp)p;
          _amps[amp.Axis] = amp.MotorEnabled;
          Reply(c, req, req.ClrCode, amp);
          break;
        }
      case ClrCode.CLR_TD_MEASCMD:
        Measure(c, req, (TxnClrMeasure)p);
        break;
      case ClrCode.CLR_TD_PVI:
        MeasurePVI(c, req, (TxnClrMeasure)p);
        break;
      case ClrCode.CLR_TD_SCANDATA:
      case ClrCode.CLR_TD_DATACOLLECT:
        // A line scan runs 10 mrad in azimuth across the current position.
        Scan(c, req, p, Line(new AzElRange(_rAz - 0.005, _rEl, _rRange), new AzElRange(_rAz + 0.005, _rEl, _rRange), 40));
        break;
      case ClrCode.CLR_TD_SECTCUT: {
          TxnClrSectionCut sc = (TxnClrSectionCut)p;
          int n = (sc.MaxPointsToMeasure > 0) ? Math.Min(sc.MaxPointsToMeasure, c_nMaxScanPoints) : 40;
          Scan(c, req, p, Line(sc.ScanStart, sc.ScanEnd, n));
          break;
        }
      case ClrCode.CLR_TD_STOP: {
          // The stop is acknowledged first; the stopped requests then send their final replies.
          Reply(c, req, ClrCode.CLR_TD_STOPNOTIFY, p);
          StopJobs(((TxnStop)p).StopTID);
          break;
        }
      default:
        ReplyError(c, req, ClrError.CLR_E_INVALID_PARAMETER, "Unknown request " + req.ClrCode);
        break;
    }
  }

  #region measurements
  private double Quality() {
    return 60.0 + 10.0 * Math.Log10(Math.Max(1u, _nStacking));
  }

  /// <summary>
  /// Gaussian range noise, 20 um at a stacking of 1.
  /// </summary>
  private double Noise() {
    double u1 = 1.0 - _rand.NextDouble(), u2 = _rand.NextDouble();
    return 0.00002 / Math.Sqrt(Math.Max(1u, _nStacking)) * Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
  }

  private void Measure(ClrConnection c, ClrTransaction req, TxnClrMeasure m) {
    m.Az1 = _rAz; m.El1 = _rEl; m.Range1 = _rRange + Noise();
    m.Quality = Quality();
    switch (m.TargetType) {
      case TargetType.TGT_TOOLINGBALL:
        // The centre lies one radius behind the surface the beam meets.
        m.Range1 += m.Radius;
        break;
      case TargetType.TGT_TRIHEDRAL: {
          TxnClrMeasureTrihedral tri = (TxnClrMeasureTrihedral)m;
          tri.Az = m.Az1; tri.El = m.El1; tri.Range = m.Range1;
          // The trihedral faces the scanner.
          tri.Alpha = _rAz; tri.Beta = _rEl; tri.Gamma = 0.0;
          break;
        }
      case TargetType.TGT_MIRROR:
        m.Range1 = _selfTest.MirrorOffset + Noise();
        break;
      case TargetType.TGT_REF_ARM:
        m.Range1 = _selfTest.RefArmNominal + Noise();
        break;
      case TargetType.TGT_USER:
        if (((TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData>)m).AuxData.IsSpherical)
          m.Range1 += m.Radius;
        break;
      case TargetType.TGT_SURFACE:
      case TargetType.TGT_CONTINUOUS_SURFACE:
      case TargetType.TGT_SV_INTERSECTION:
        break;
      case TargetType.TGT_STARE:
        Stare(c, req, m);
        return;
      case TargetType.TGT_SPIRAL_SCAN:
        Scan(c, req, m, Spiral(((TxnClrMeasure<MeasureInputParmsScanlines, MeasureSpiralData>)m).AuxData));
        return;
      case TargetType.TGT_PATTERN_METROLOGY: {
          TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData> pm =
            (TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData>)m;
          List<AzElRange> path = new List<AzElRange>();
          for (int i = 0; i + 1 < pm.AuxData.Points.Length; i++)
            path.AddRange(Line(pm.AuxData.Points[i], pm.AuxData.Points[i + 1], Math.Max(2, pm.InputParms.PointsPerSegment)));
          Scan(c, req, m, path.Take(c_nMaxScanPoints).ToList());
          return;
        }
      default:
        ReplyError(c, req, ClrError.CLR_E_INVALID_MEAS_TARGET_TYPE, "Target type " + m.TargetType + " is not measured");
        return;
    }
    // Measuring takes the scanner a moment: the reply follows one tick later, as a device's
    // does, and not before the client has taken the TransID the send returned.
    Run(c, req, tok => {
      tok.WaitHandle.WaitOne(c_nTickMs);
      lock (_lock) Send(c, req, req.ClrCode, m, true);
    });
  }

  /// <summary>
  /// Edge, edge search, hole and PVI measure between the two given points; track tape scans
  /// from the tape's start to its end.
  /// </summary>
  private void MeasurePVI(ClrConnection c, ClrTransaction req, TxnClrMeasure m) {
    if (m.TargetType == TargetType.TGT_PVI_CONT) {
      TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData> tape = (TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData>)m;
      AzElRange s = tape.AuxData.Start, e = tape.AuxData.End;
      double rLen = Math.Abs(e.Range - s.Range) + s.Range * Math.Sqrt((e.Az - s.Az) * (e.Az - s.Az) + (e.El - s.El) * (e.El - s.El));
      int n = (tape.InputParms.MaxSpacing > 0) ? (int)Math.Ceiling(rLen / tape.InputParms.MaxSpacing) + 1 : 20;
      Scan(c, req, m, Line(s, e, Math.Max(2, Math.Min(n, c_nMaxScanPoints))));
      return;
    }
    switch (m.TargetType) {
      case TargetType.TGT_EDGELOC:
      case TargetType.TGT_FIT_TO_DATA:
      case TargetType.TGT_HOLE:
      case TargetType.TGT_PVI:
        break;
      default:
        ReplyError(c, req, ClrError.CLR_E_INVALID_MEAS_TARGET_TYPE, "Target type " + m.TargetType + " is not measured");
        return;
    }
    // The reply is the plain measurement: the midpoint of the two points, and for a hole the
    // radius of the circle through them.
    TxnClrMeasure r = new TxnClrMeasure { TargetType = m.TargetType, Compensation = m.Compensation };
    r.Az1 = (m.Az1 + m.Az2) / 2.0; r.El1 = (m.El1 + m.El2) / 2.0; r.Range1 = (m.Range1 + m.Range2) / 2.0 + Noise();
    r.Az2 = m.Az2; r.El2 = m.El2; r.Range2 = m.Range2;
    r.Radius = (m.TargetType == TargetType.TGT_HOLE) ? r.Range1 * Math.Sqrt((m.Az2 - m.Az1) * (m.Az2 - m.Az1) + (m.El2 - m.El1) * (m.El2 - m.El1)) / 2.0 : m.Radius;
    r.Quality = Quality();
    Reply(c, req, req.ClrCode, r);
  }

  private static List<AzElRange> Line(AzElRange s, AzElRange e, int n) {
    List<AzElRange> pts = new List<AzElRange>();
    for (int i = 0; i < n; i++) {
      double t = (n == 1) ? 0.0 : (double)i / (n - 1);
      pts.Add(new AzElRange(s.Az + t * (e.Az - s.Az), s.El + t * (e.El - s.El), s.Range + t * (e.Range - s.Range)));
    }
    return pts;
  }

  /// <summary>
  /// An Archimedean spiral about the current position, its lengths measured at the current
  /// range.
  /// </summary>
  private List<AzElRange> Spiral(MeasureSpiralData sd) {
    List<AzElRange> pts = new List<AzElRange>();
    double rA = Math.Max(sd.LineSpacing, 1e-6) / (2.0 * Math.PI);
    double rTheta = Math.Max(sd.RadialOffset, 0.0) / rA;
    while (pts.Count < c_nMaxScanPoints) {
      double r = rA * rTheta;
      if (r > sd.TermRadius) break;
      double ang = sd.StartAngle + rTheta;
      pts.Add(new AzElRange(_rAz + r * Math.Cos(ang) / _rRange, _rEl + r * Math.Sin(ang) / _rRange, _rRange));
      rTheta += Math.Max(sd.PointSpacing, 1e-6) / Math.Max(r, sd.PointSpacing);
    }
    return pts;
  }
  #endregion

  #region running requests
  private class Job {
    public ClrCode Code;
    public CancellationTokenSource Cancel;
    public Task Task;
  }

  private void Run(ClrConnection c, ClrTransaction req, Action<CancellationToken> body) {
    Job job = new Job { Code = req.ClrCode, Cancel = new CancellationTokenSource() };
    _jobs[req.TransID] = job;
    job.Task = Task.Run(() => {
      try {
        body(job.Cancel.Token);
      }
      catch (IOException) {
      }
      finally {
        lock (_lock) _jobs.Remove(req.TransID);
      }
    });
  }

  /// <summary>
  /// Stops the request nStopTID, or all running requests when it is 0.
  /// </summary>
  private void StopJobs(int nStopTID) {
    foreach (KeyValuePair<int, Job> kv in _jobs.ToList())
      if (nStopTID == 0 || kv.Key == nStopTID)
        kv.Value.Cancel.Cancel();
  }

  /// <summary>
  /// A move at a speed (degrees per second) takes its time and reports POSNOTIFY on the way;
  /// speed 0 is the scanner's own fast default and ends at once. A stop ends it where it is.
  /// </summary>
  private void Move(ClrConnection c, ClrTransaction req, double rAz, double rEl, double rSpeed) {
    double rDist = Math.Max(Math.Abs(rAz - _rAz), Math.Abs(rEl - _rEl));
    if (rSpeed <= 0.0 || rDist == 0.0) {
      _rAz = rAz; _rEl = rEl;
      Reply(c, req, req.ClrCode, Position(new TxnClrPosition()));
      return;
    }
    double rAz0 = _rAz, rEl0 = _rEl, rSecs = rDist * 180.0 / Math.PI / rSpeed;
    Run(c, req, tok => {
      DateTime start = DateTime.UtcNow;
      double t;
      do {
        tok.WaitHandle.WaitOne(c_nTickMs);
        t = Math.Min(1.0, (DateTime.UtcNow - start).TotalSeconds / rSecs);
        lock (_lock) {
          _rAz = rAz0 + t * (rAz - rAz0);
          _rEl = rEl0 + t * (rEl - rEl0);
          if (t < 1.0 && !tok.IsCancellationRequested)
            Send(c, req, ClrCode.CLR_TD_POSNOTIFY, Position(new TxnClrPosition()), true);
        }
      } while (t < 1.0 && !tok.IsCancellationRequested);
      lock (_lock) Send(c, req, req.ClrCode, Position(new TxnClrPosition()), true);
    });
  }

  /// <summary>
  /// Sends the path's points in SCANDATANOTIFY chunks, then the final reply carrying the request
  /// payload. A stop ends it after the chunk being sent.
  /// </summary>
  private void Scan(ClrConnection c, ClrTransaction req, Txn final, List<AzElRange> path) {
    Run(c, req, tok => {
      for (int i = 0; i < path.Count && !tok.IsCancellationRequested; i += c_nChunk) {
        lock (_lock) {
          AzElRangeVectorQuality[] chunk = path.Skip(i).Take(c_nChunk).Select(a => {
            AzElRange pt = new AzElRange(a.Az, a.El, a.Range + Noise());
            // The surface faces the scanner: the vector's tip is 1 mm nearer.
            return new AzElRangeVectorQuality(pt, new AzElRange(pt.Az, pt.El, pt.Range - 0.001), Quality());
          }).ToArray();
          Send(c, req, ClrCode.CLR_TD_SCANDATANOTIFY, new TxnClrScanData { ScanData = chunk }, true);
        }
        tok.WaitHandle.WaitOne(c_nTickMs);
      }
      lock (_lock) {
        // A measurement's result is the last point scanned.
        TxnClrMeasure m = final as TxnClrMeasure;
        if (m != null && path.Count > 0) {
          AzElRange last = path[path.Count - 1];
          m.Az1 = last.Az; m.El1 = last.El; m.Range1 = last.Range;
          m.Quality = Quality();
        }
        Send(c, req, req.ClrCode, final, true);
      }
    });
  }

  /// <summary>
  /// Measures at the current position until stopped, sending STARESCANDATA chunks and the IR
  /// power spectrum; the final reply carries the mean range.
  /// </summary>
  private void Stare(ClrConnection c, ClrTransaction req, TxnClrMeasure m) {
    Run(c, req, tok => {
      double rSum = 0.0;
      int n = 0;
      while (!tok.IsCancellationRequested) {
        lock (_lock) {
          AzElRangeQuality[] chunk = new AzElRangeQuality[c_nChunk];
          for (int i = 0; i < chunk.Length; i++) {
            chunk[i] = new AzElRangeQuality(new AzElRange(_rAz, _rEl, _rRange + Noise()), Quality() + Noise() * 1e4);
            rSum += chunk[i].Range;
            n++;
          }
          Send(c, req, ClrCode.CLR_TD_STARESCANDATA, new TxnClrStareScanData { ScanData = chunk }, true);
          Send(c, req, ClrCode.CLR_TD_CHART, PowerSpectrum(), true);
        }
        tok.WaitHandle.WaitOne(c_nTickMs);
      }
      lock (_lock) {
        m.Az1 = _rAz; m.El1 = _rEl; m.Range1 = rSum / Math.Max(1, n);
        m.Quality = Quality();
        Send(c, req, req.ClrCode, m, true);
      }
    });
  }

  /// <summary>
  /// The spectrum of the range signal: a noise floor and the peak at the bin of the current
  /// range, standing out by the quality.
  /// </summary>
  private TxnClrChart PowerSpectrum() {
    const int nBins = 64;
    const double rMetersPerBin = 0.25, rKHzPerBin = 2.0;
    TxnClrChart chart = new TxnClrChart { Title = "IR Power (P-U)", YLabel = "dB", ChartType = ChartType.lineOnly, AutoScale = true,
      XLabel = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} kHz ({1} m)", rKHzPerBin, rMetersPerBin) };
    chart.X = new float[nBins];
    chart.Y = new float[nBins];
    int nPeak = Math.Min(nBins - 1, (int)Math.Round(_rRange / rMetersPerBin));
    for (int i = 0; i < nBins; i++) {
      chart.X[i] = (float)(i * rKHzPerBin);
      chart.Y[i] = (float)(-90.0 + 3.0 * _rand.NextDouble() + ((i == nPeak) ? Quality() - 30.0 : 0.0));
    }
    chart.YMin = chart.Y.Min();
    chart.YMax = chart.Y.Max();
    return chart;
  }

  /// <summary>
  /// Five steps, each reported by LINEARIZEDATA; the final LINCMD reply, or LINEARIZATIONDONE
  /// when stopped.
  /// </summary>
  private void Linearize(ClrConnection c, ClrTransaction req) {
    _linState = TxnClrQueryLinearization.LinState.Running;
    Run(c, req, tok => {
      const int nSteps = 5;
      int nStep = 0;
      while (nStep < nSteps && !tok.WaitHandle.WaitOne(c_nTickMs)) {
        nStep++;
        lock (_lock) Send(c, req, ClrCode.CLR_TD_LINEARIZEDATA, new TxnClrLinearization { Step = nStep, Steps = nSteps }, true);
      }
      lock (_lock) {
        _linState = (nStep == nSteps) ? TxnClrQueryLinearization.LinState.Done : TxnClrQueryLinearization.LinState.Idle;
        Send(c, req, (nStep == nSteps) ? ClrCode.CLR_TD_LINCMD : ClrCode.CLR_TD_LINEARIZATIONDONE,
          new TxnClrLinearization { Step = nStep, Steps = nSteps }, true);
      }
    });
  }
  #endregion

  private TxnClrPosition Position(TxnClrPosition pos) {
    pos.Set(_rRange, _rAz, _rEl);
    pos.IsHomed = _bHomed;
    return pos;
  }

  private TxnClrFocusStage FocusStage() {
    return new TxnClrFocusStage { LaserType = _laser, CurrentFocus = _nFocus, UseRange = false };
  }

  /// <summary>
  /// The focus stage counts 1 per millimeter of range.
  /// </summary>
  private static int FocusAt(double rRange) {
    return (int)Math.Round(rRange * 1000.0);
  }

  private void Reply(ClrConnection c, ClrTransaction req, ClrCode code, Txn payload) {
    Send(c, req, code, payload, true);
  }

  private void ReplyError(ClrConnection c, ClrTransaction req, ClrError err, string str) {
    Send(c, req, req.ClrCode, new TxnError(err, str), false);
  }

  private static void Send(ClrConnection c, ClrTransaction req, ClrCode code, Txn payload, bool bSuccess) {
    ClrTransaction t = (ClrTransaction)Activator.CreateInstance(typeof(ClrTransaction<>).MakeGenericType(payload.GetType()), code, payload);
    t.TransID = req.TransID;
    t.Success = bSuccess;
    c.Send(t);
  }

  private const int c_nChunk = 10;
  private const int c_nTickMs = 30;
  private const int c_nMaxScanPoints = 200;
  private readonly object _lock = new object();
  private readonly List<ClrConnection> _clients = new List<ClrConnection>();
  private readonly Dictionary<int, Job> _jobs = new Dictionary<int, Job>();
  private TcpListener _listener;
}
}
