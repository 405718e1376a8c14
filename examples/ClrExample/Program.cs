// The CLR example: connects a ClrController to the scanner named on the command line, runs one
// call of each job group and prints what the scanner answered.
namespace Ralronix.Examples {
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Controller;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;

/// <summary>
/// Runs a fixed script against one scanner: each Call sends a request, gets back a transaction id
/// and blocks until OnClrTransaction has marked that id finished or ten seconds pass, while the
/// handlers added in Subscribe print what each reply carried.
/// </summary>
public static class Program {
  /// <summary>
  /// Shared by every helper; it is set in Main before Subscribe, Call or RunAction use it.
  /// </summary>
  private static ClrController cc;
  /// <summary>
  /// Ids of transactions whose final reply has arrived; the set is also the lock and monitor that
  /// Wait sleeps on, so every read and write happens inside lock (finished).
  /// </summary>
  private static readonly HashSet<int> finished = new HashSet<int>();

  public static int Main(string[] args) {
    // Checked before the length test, so the FTP mode uses its own argument layout and usage text.
    if (args.Length > 0 && args[0] == "--ftp")
      return FtpListing.Run(args);
    if (args.Length < 1) {
      Console.Error.WriteLine("usage: ClrExample.exe HOST [PORT [--ui [stare|selftest|zoom|chart]]] | --ftp HOST[:PORT] USER PASSWORD [FOLDER [-r]]");
      return 2;
    }
    // Set before int.Parse and all formatted output, so the port parses and numbers such as {0:F4}
    // print the same under any machine locale.
    Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
    cc = new ClrController();
    // Applied only when a second argument is given; otherwise the session's existing port stays,
    // and a non-numeric value makes int.Parse throw.
    if (args.Length > 1)
      cc.Session.Prefs.Port = int.Parse(args[1]);
    ClrError err = cc.EstablishConnection(args[0]);
    Console.WriteLine("EstablishConnection({0}:{1}): {2}", args[0], cc.Session.Prefs.Port, err);
    if (err != ClrError.CLR_S_OK)
      return 1;
    // --ui is looked for only as the third argument, so a port must be given with it; the scripted
    // run below is then skipped and UiHost's result becomes the exit code.
    if (args.Length > 2 && args[2] == "--ui")
      return UiHost.Run(cc, args.Length > 3 ? args[3] : null);
    // Every final reply is noted here, after its typed event has printed it.
    cc.OnClrTransaction += (s, e) => {
      // Interim notifications are skipped, so Wait ends only on a final reply; PulseAll wakes Wait
      // at once instead of at its next 100 ms poll.
      if (!Session.IsNotify(e.Txn.ClrCode))
        lock (finished) { finished.Add(e.Txn.TransID); Monitor.PulseAll(finished); }
    };
    Subscribe();

    Console.WriteLine("-- 1 position");
    Call("SetPosition(5, 0.1, 0.05)", () => cc.SetPosition(5.0, 0.1, 0.05));
    Call("MoveTo(0.12, 0.06, 10 deg/s)", () => cc.MoveTo(0.12, 0.06, 10.0));
    Call("MoveIncrement(0.01, -0.01)", () => cc.MoveIncrement(0.01, -0.01));
    Call("GetPosition", () => cc.GetPosition());
    Console.WriteLine("-- 2 home");
    Call("HomeScanner", () => cc.HomeScanner());
    Call("SetPosition(5, 0.1, 0.05)", () => cc.SetPosition(5.0, 0.1, 0.05));
    Console.WriteLine("-- 3 focus");
    Call("SetFocusLimits(1, 30)", () => cc.SetFocusLimits(1.0, 30.0));
    Call("AutoFocus", () => cc.AutoFocus());
    Call("GetFocusStage", () => cc.GetFocusStage());
    Call("SetActiveFocus(Red)", () => cc.SetActiveFocus(LaserType.Red));
    Call("EnableRedLaserFocus(true)", () => cc.EnableRedLaserFocus(true));
    Console.WriteLine("-- 4 camera");
    Call("SetCameraZoom(2.5)", () => cc.SetCameraZoom(2.5));
    Call("SetCameraFocus(0.8)", () => cc.SetCameraFocus(0.8));
    Call("SetCameraZoomFactor(1.5)", () => cc.SetCameraZoomFactor(1.5));
    Call("SetCameraAutoFocusEnable(false)", () => cc.SetCameraAutoFocusEnable(false));
    Console.WriteLine("-- 5 red laser");
    Call("SetRedLaserIntensity(70)", () => cc.SetRedLaserIntensity(70));
    Console.WriteLine("-- 6 configuration");
    Call("GetConfigIds", () => cc.GetConfigIds());
    Call("GetConfig(CFG_CAMERA)", () => cc.GetConfig(ConfigType.CFG_CAMERA, false));
    Console.WriteLine("-- 7 group");
    Call("StartGroup", () => cc.StartGroup());
    // Only the id is printed and no Wait follows, so the next Call waits for EndGroup's reply
    // alone.
    Console.WriteLine("MeasureToolingBall(0.0127) in the group: #{0}", cc.MeasureToolingBall(0.0127));
    Call("EndGroup", () => cc.EndGroup());
    Console.WriteLine("-- 8 information");
    Call("GetVersion", () => cc.GetVersion());
    Call("GetScannerInfo", () => cc.GetScannerInfo());
    Call("GetEnvironment", () => cc.GetEnvironment());
    Call("GetExtProbes", () => cc.GetExtProbes());
    Console.WriteLine("-- 9 signal processing");
    Call("SetSigProc(stacking 32)", () => cc.SetSigProc(new TxnClrSigProc { Stacking = 32 }));
    Console.WriteLine("-- 10 linearization");
    Call("Linearize", () => cc.Linearize());
    Call("QueryLinearizationState", () => cc.QueryLinearizationState());
    Console.WriteLine("-- 11 point measurements");
    Call("MeasureTrihedral", () => cc.MeasureTrihedral());
    Call("MeasureRetroReflector(0.02, spherical)", () => cc.MeasureRetroReflector(0.02, true));
    Call("MeasureHole", () => cc.MeasureHole(5.0, 0.1, 0.05, 5.0, 0.102, 0.05, 0.0001, 8, 0.001, 4));
    // Actions report through their own events, so RunAction waits on OnActionComplete rather than
    // on the finished set.
    RunAction(new SurfaceAction { Label = "surface point" });
    Console.WriteLine("-- 12 scans");
    MList<AzElRange> pts = new MList<AzElRange>();
    pts.Add(new AzElRange(0.10, 0.05, 5.0));
    pts.Add(new AzElRange(0.11, 0.05, 5.0));
    pts.Add(new AzElRange(0.11, 0.06, 5.1));
    RunAction(new FastMetrologyAction { Label = "pattern", ScanPoints = pts, PointsPerSegment = 8 });
    RunAction(new SectionCutAction { Label = "section", AzScanStart = 0.1, ElScanStart = 0.05, RangeScanStart = 5.0,
      AzScanEnd = 0.12, ElScanEnd = 0.05, RangeScanEnd = 5.2, MaxPointsToMeasure = 25 });
    Console.WriteLine("-- 13/14 stare, chart and SNR, stop; 16 busy error");
    // The stare id is kept and waited for only after StopAll; the pause lets the stare get under
    // way before GetVersion is sent.
    int nStare = cc.MeasureStare();
    Console.WriteLine("MeasureStare: #{0}", nStare);
    Thread.Sleep(150);
    int nBusy = cc.GetVersion();
    // A refused request returns an error code in place of a transaction id; it is printed as a
    // ClrError name with its text and is not waited for.
    Console.WriteLine("GetVersion while staring: {0} ({1}) \"{2}\"", nBusy, (ClrError)nBusy, ClrController.ErrorLookup((ClrError)nBusy));
    Call("StopAll", () => cc.StopAll());
    // Waits up to ten seconds for the stare's own final reply.
    Wait(nStare);
    Console.WriteLine("-- 15 self test");
    SelfTest st = new SelfTest(cc);
    ManualResetEvent stDone = new ManualResetEvent(false);
    st.OnStatus += (s, e) => {
      // Only the completed state prints and releases the wait; earlier status reports are ignored.
      if (e.State != SelfTest.State.SelfTestComplete)
        return;
      Console.WriteLine("SelfTest: {0}; ref arm {1:F6} m quality {2:F1} dB; mirror offset mean {3:E2} m, std {4:E2} m, quality {5:F1} dB",
        e.StatusMessage, e.RefArmLength, e.RefArmQuality, e.MirrorRangeStat.Mean, e.MirrorRangeStat.StandardDeviation, e.MirrorQualityStat.Mean);
      stDone.Set();
    };
    Console.WriteLine("SelfTest.Run: {0}", st.Run());
    // A self test that does not complete within 20 s is passed over without any message.
    stDone.WaitOne(20000);
    Console.WriteLine("-- 2 shutdown");
    Call("ShutdownScanner", () => cc.ShutdownScanner());
    cc.Session.Disconnect();
    // GetPosition is sent twice, once for the code and once for its text, and each result is shown
    // as an error code.
    Console.WriteLine("GetPosition after disconnecting: {0} \"{1}\"", (ClrError)cc.GetPosition(), ClrController.ErrorLookup((ClrError)cc.GetPosition()));
    return 0;
  }

  /// <summary>
  /// Worked case: send returns 17, so "#17" is printed and Wait blocks on id 17; a result of 0 or
  /// below is printed and the script moves on without waiting.
  /// </summary>
  private static void Call(string what, Func<int> send) {
    int nTid = send();
    Console.WriteLine("{0}: #{1}", what, nTid);
    if (nTid > 0)
      Wait(nTid);
  }

  /// <summary>
  /// Monitor.Wait releases the lock while sleeping and wakes on PulseAll or after 100 ms to recheck
  /// the UTC deadline; a timeout ends silently. Ids are never removed, so waiting on one already
  /// finished returns at once.
  /// </summary>
  private static void Wait(int nTid) {
    lock (finished) {
      DateTime end = DateTime.UtcNow.AddSeconds(10);
      while (!finished.Contains(nTid) && DateTime.UtcNow < end)
        Monitor.Wait(finished, 100);
    }
  }

  /// <summary>
  /// nChunks counts progress events so the completion line can report how many chunks a scan
  /// arrived in; the wait for completion is capped at 10 s.
  /// </summary>
  private static void RunAction(CLR.Controller.Action action) {
    ManualResetEvent done = new ManualResetEvent(false);
    int nChunks = 0;
    action.OnActionProgress += (s, e) => nChunks++;
    action.OnActionComplete += (s, e) => {
      PointActionData p = e.Data as PointActionData;
      ScanActionData d = e.Data as ScanActionData;
      // A point action's data prints its single point; any other data is handled as a scan and
      // summarised, with "-" for first and last when it holds no points.
      if (p != null)
        Console.WriteLine("  {0} {1}: {2}", action.GetType().Name, p.Label, p.Point);
      else
        Console.WriteLine("  {0} {1}: {2} points in {3} chunks, first {4}, last {5}", action.GetType().Name, d.Label, d.Points.Count, nChunks,
          d.Points.Count > 0 ? d.Points[0].ToString() : "-", d.Points.Count > 0 ? d.Points[d.Points.Count - 1].ToString() : "-");
      done.Set();
    };
    action.Execute(cc);
    done.WaitOne(10000);
  }

  /// <summary>
  /// The handlers only print; the counter and flags they share live in closures, so nStareChunks
  /// counts every chunk since subscribing, and bChart and bSnr let only the first chart and first
  /// SNR update through.
  /// </summary>
  private static void Subscribe() {
    // A position event without transaction data prints nothing.
    cc.OnPosition += (s, e) => { if (e.Txn != null) Console.WriteLine("  position: range {0:F4} az {1:F4} el {2:F4} homed {3}", e.Txn.Range, e.Txn.Az, e.Txn.El, e.Txn.IsHomed); };
    cc.OnHomed += (s, e) => Console.WriteLine("  homed: {0}", e.Success);
    cc.OnShutdownComplete += (s, e) => Console.WriteLine("  shut down: {0}", e.Success);
    cc.OnFocusLimits += (s, e) => Console.WriteLine("  focus limits: {0} .. {1} m", e.Txn.MinLimit, e.Txn.MaxLimit);
    cc.OnFocusStage += (s, e) => Console.WriteLine("  focus stage: {0}", e.Txn.CurrentFocus);
    cc.OnActiveFocus += (s, e) => Console.WriteLine("  active focus: {0}", e.Txn.LaserType);
    cc.OnEnableRedLaserFocus += (s, e) => Console.WriteLine("  red laser focus: {0}", e.Txn.Enable);
    cc.OnCameraZoom += (s, e) => Console.WriteLine("  camera zoom: {0}", e.Txn.CameraZoom);
    cc.OnCameraFocus += (s, e) => Console.WriteLine("  camera focus: {0}", e.Txn.CameraFocus);
    cc.OnCameraZoomFactor += (s, e) => Console.WriteLine("  camera zoom factor: {0}", e.Txn.CameraZoomFactor);
    cc.OnCameraAutoFocusEnable += (s, e) => Console.WriteLine("  camera auto focus: {0}", e.Txn.AutoFocusEnabled);
    cc.OnRedLaserIntensity += (s, e) => Console.WriteLine("  red laser intensity: {0}", e.Txn.Intensity);
    cc.OnConfigIds += (s, e) => Console.WriteLine("  config ids: {0}", string.Join(", ", e.Txn.Ids));
    cc.OnConfiguration += (s, e) => Console.WriteLine("  configuration {0}: {1} characters", e.Txn.Type, e.Txn.ConfigData.ToString().Length);
    cc.OnMeasuredToolingBall += (s, e) => Console.WriteLine("  tooling ball: range {0:F5} az {1:F4} el {2:F4} quality {3:F1}", e.Txn.Range1, e.Txn.Az1, e.Txn.El1, e.Txn.Quality);
    cc.OnGroupDone += (s, e) => Console.WriteLine("  group done: {0}", e.Success);
    cc.OnVersion += (s, e) => Console.WriteLine("  version: {0}", e.Txn);
    cc.OnScannerInfo += (s, e) => Console.WriteLine("  scanner: {0} ({1})", e.Txn.SerialNumber, e.Txn.HostType);
    cc.OnEnvironment += (s, e) => Console.WriteLine("  environment: head {0} C, air {1} C, {2} hPa", e.Txn.TemperatureHead, e.Txn.TemperatureAir, e.Txn.Pressure);
    cc.OnExtProbes += (s, e) => Console.WriteLine("  external probes: {0}", string.Join(", ", e.Txn.Temperatures));
    cc.OnSigProc += (s, e) => Console.WriteLine("  stacking: {0}", e.Txn.Stacking);
    cc.OnLinearizationUpdate += (s, e) => Console.WriteLine("  linearization step {0}/{1}", e.Txn.Step, e.Txn.Steps);
    cc.OnLinearization += (s, e) => Console.WriteLine("  linearization done");
    cc.OnQueryLinearization += (s, e) => Console.WriteLine("  linearization state: {0}", e.Txn.State);
    cc.OnMeasuredTrihedral += (s, e) => Console.WriteLine("  trihedral: range {0:F5} az {1:F4} el {2:F4} alpha {3:F4} beta {4:F4}", e.Txn.Range, e.Txn.Az, e.Txn.El, e.Txn.Alpha, e.Txn.Beta);
    cc.OnMeasuredRetroreflector += (s, e) => Console.WriteLine("  retroreflector: range {0:F5} quality {1:F1}", e.Txn.Range1, e.Txn.Quality);
    cc.OnMeasuredHole += (s, e) => Console.WriteLine("  hole: range {0:F5} az {1:F4} radius {2:F5} m", e.Txn.Range1, e.Txn.Az1, e.Txn.Radius);
    int nStareChunks = 0;
    cc.OnStareScanData += (s, e) => nStareChunks++;
    cc.OnMeasuredStare += (s, e) => Console.WriteLine("  stare ended after {0} chunks: mean range {1:F5}", nStareChunks, e.Txn.Range1);
    bool bChart = false;
    cc.OnUpdateChart += (s, e) => { if (!bChart) Console.WriteLine("  chart \"{0}\": {1} values", e.Txn.Title, e.Txn.Y.Length); bChart = true; };
    bool bSnr = false;
    cc.OnSNRUpdate += (s, e) => { if (!bSnr) Console.WriteLine("  SNR {0:F1} dB", e.SNR); bSnr = true; };
    cc.OnStop += (s, e) => Console.WriteLine("  stopped: {0} \"{1}\"", e.Error.ErrorCode, e.Error.ErrorString);
  }
}
}
