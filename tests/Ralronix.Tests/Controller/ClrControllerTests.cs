/*
 * Exercises ClrController end to end against a ClrDevice listening on 127.0.0.1. Each test sends
 * requests, waits for the matching reply event, and checks the payload or error that event
 * carries. xUnit builds a new instance of the class for every test, so each test gets its own
 * device, port and connected session from the constructor, and Dispose tears them down.
 * Asynchronous requests return a positive TransID, which Await matches against incoming event
 * args. The Block forms return a ClrError directly. Actions and SelfTest are driven through their
 * own completion and status events.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Controller;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Ralronix.Stubs;
using Xunit;

#pragma warning disable 618 // the blocking forms are obsolete but still part of the API

namespace Ralronix.Tests.Controller
{
    /// <summary>
    /// ClrController's jobs against the scanner stand-in on 127.0.0.1 at a free port.
    /// </summary>
    public class ClrControllerTests : IDisposable
    {
        /// <summary>
        /// Device owned by this test instance: started in the constructor and stopped in Dispose,
        /// so device state set by one test never reaches another.
        /// </summary>
        private readonly ClrDevice _device = new ClrDevice();
        /// <summary>
        /// Controller under test; all its requests go to _device once the constructor has connected
        /// it.
        /// </summary>
        private readonly ClrController _cc = new ClrController();

        /// <summary>
        /// Order matters: the device must be started before its Port is read, and Prefs.Port must
        /// be set before EstablishConnection, which connects to that port.
        /// </summary>
        public ClrControllerTests()
        {
            // Start is given 0 rather than a fixed number, and the real port is read back from
            // _device.Port on the next line.
            _device.Start(0);
            _cc.Session.Prefs.Port = _device.Port;
            // A failed connection fails the test here, before any test body runs.
            Assert.Equal(ClrError.CLR_S_OK, _cc.EstablishConnection("127.0.0.1"));
        }

        /// <summary>
        /// The session is disconnected before the device is stopped, so the controller's connection
        /// is closed from its own side first.
        /// </summary>
        public void Dispose()
        {
            _cc.Session.Disconnect();
            _device.Stop();
        }

        /// <summary>
        /// Sends a request and returns the event args raised for its TransID.
        /// </summary>
        private static T Await<T>(Action<EventHandler<T>> subscribe, Func<int> send) where T : ClrEventArgs
        {
            // Events raised on the controller's threads are queued here, and the test thread
            // drains them with a timeout.
            BlockingCollection<T> got = new BlockingCollection<T>();
            // The handler is attached before send runs, so a reply that arrives immediately is
            // still captured.
            subscribe((s, e) => got.Add(e));
            int nTid = send();
            // Requests return a negative ClrError instead of a TransID when they are refused. The
            // cast puts the error's name into the failure message.
            Assert.True(nTid > 0, ((ClrError)nTid).ToString());
            T args;
            // Each TryTake waits up to 5 s for one event. Events for other TransIDs are skipped,
            // so a burst of unrelated events can stretch the total wait past 5 s.
            while (got.TryTake(out args, 5000))
                if (args.TransID == nTid)
                    return args;
            throw new TimeoutException("no reply to #" + nTid);
        }

        /// <summary>
        /// Measured lengths carry the stand-in's range noise (micrometers).
        /// </summary>
        private static void Near(double expected, double actual)
        {
            // Accepts the expected value plus or minus 1e-4. For example, an expected 5.0125
            // passes anything from 5.0124 to 5.0126.
            Assert.InRange(actual, expected - 1e-4, expected + 1e-4);
        }

        /// <summary>
        /// Waits for the final reply of a stopped request.
        /// </summary>
        private void WaitIdle()
        {
            // Polls IsBusy every 10 ms for at most 5 s. A stopped request keeps the session busy
            // until its final reply, and until then a new request would get CLR_E_ALREADY_BUSY.
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (_cc.Session.IsBusy && DateTime.UtcNow < end)
                System.Threading.Thread.Sleep(10);
            Assert.False(_cc.Session.IsBusy);
        }

        /// <summary>
        /// Runs an action on the given controller and returns its completion args. Progress events
        /// are collected only when the caller passes a collection.
        /// </summary>
        private static ActionDataEventArgs RunAction(CLR.Controller.Action action, ClrController cc, BlockingCollection<ActionDataEventArgs> progress = null)
        {
            BlockingCollection<ActionDataEventArgs> done = new BlockingCollection<ActionDataEventArgs>();
            // The completion handler is attached before Execute, so an action that finishes or is
            // refused at once still reports.
            action.OnActionComplete += (s, e) => done.Add(e);
            if (progress != null)
                action.OnActionProgress += (s, e) => progress.Add(e);
            action.Execute(cc);
            ActionDataEventArgs result;
            // Fails the test if no completion arrives within 5 s.
            Assert.True(done.TryTake(out result, 5000), "action not done");
            return result;
        }

        [Fact]
        public void PositionCommandsMoveTheScanner()
        {
            // SetPosition's reply echoes all three coordinates exactly, so plain equality is used
            // here rather than a tolerance.
            TxnClrPosition pos = Await<ClrEventArgsTxn<TxnClrPosition>>(h => _cc.OnPosition += h, () => _cc.SetPosition(3.0, 0.2, -0.1)).Txn;
            Assert.Equal(new[] { 3.0, 0.2, -0.1 }, new[] { pos.Range, pos.Az, pos.El });
            // MoveTo takes only azimuth and elevation, so the range set on the previous line stays
            // at 3.0.
            pos = Await<ClrEventArgsTxn<TxnClrPosition>>(h => _cc.OnPosition += h, () => _cc.MoveTo(0.25, -0.05)).Txn;
            Assert.Equal(0.25, pos.Az, 9);
            // Increments add to the current angles: 0.25 + 0.01 = 0.26 azimuth and -0.05 + 0.02 =
            // -0.03 elevation. Nine decimal places absorb floating-point rounding.
            pos = Await<ClrEventArgsTxn<TxnClrPosition>>(h => _cc.OnPosition += h, () => _cc.MoveIncrement(0.01, 0.02)).Txn;
            Assert.Equal(0.26, pos.Az, 9);
            Assert.Equal(-0.03, pos.El, 9);
            pos = Await<ClrEventArgsTxn<TxnClrPosition>>(h => _cc.OnPosition += h, () => _cc.GetPosition()).Txn;
            Assert.Equal(3.0, pos.Range);
            // Setting a position does not count as homing; only HomeScanner sets IsHomed.
            Assert.False(pos.IsHomed);

            // The blocking forms return CLR_S_OK once the device has answered, so no event
            // subscription is needed.
            Assert.Equal(ClrError.CLR_S_OK, _cc.SetPositionBlock(4.0, 0.1, 0.1));
            Assert.Equal(ClrError.CLR_S_OK, _cc.MoveToBlock(0.3, 0.2, 0.0));
            double r, az, el;
            Assert.Equal(ClrError.CLR_S_OK, _cc.GetPositionBlock(out r, out az, out el));
            // The range of 4.0 from SetPositionBlock survives the MoveToBlock, which changes only
            // the angles.
            Assert.Equal(new[] { 4.0, 0.3, 0.2 }, new[] { r, az, el });

            // The speed is in degrees per second: 0.01 rad (0.573 deg) at 1 deg/s takes 0.573 s.
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            Assert.Equal(ClrError.CLR_S_OK, _cc.MoveToBlock(0.31, 0.2, 1.0));
            // The window around the computed 0.573 s leaves room for round-trip and timer
            // overhead.
            Assert.InRange(sw.Elapsed.TotalSeconds, 0.5, 1.5);
        }

        [Fact]
        public void HomeAndShutdown()
        {
            // Moves away from zero so that the homing asserted below visibly resets the azimuth.
            _cc.SetPositionBlock(2.0, 0.5, 0.5);
            Assert.True(Await<ClrEventArgs>(h => _cc.OnHomed += h, () => _cc.HomeScanner()).Success);
            TxnClrPosition pos = Await<ClrEventArgsTxn<TxnClrPosition>>(h => _cc.OnPosition += h, () => _cc.GetPosition()).Txn;
            Assert.True(pos.IsHomed);
            // After homing, GetPosition reports azimuth 0.0 and IsHomed true.
            Assert.Equal(0.0, pos.Az);
            Assert.True(Await<ClrEventArgs>(h => _cc.OnShutdownComplete += h, () => _cc.ShutdownScanner()).Success);
            // Shutdown clears the homed state, as the next position query shows.
            Assert.False(Await<ClrEventArgsTxn<TxnClrPosition>>(h => _cc.OnPosition += h, () => _cc.GetPosition()).Txn.IsHomed);
        }

        [Fact]
        public void FocusFollowsStageLimitsAndAutofocus()
        {
            // The set reply echoes the new limits, and the following get reads the same values
            // back.
            Assert.Equal(1.0, Await<ClrEventArgsTxn<TxnClrFocusLimits>>(h => _cc.OnFocusLimits += h, () => _cc.SetFocusLimits(1.0, 30.0)).Txn.MinLimit);
            Assert.Equal(30.0, Await<ClrEventArgsTxn<TxnClrFocusLimits>>(h => _cc.OnFocusLimits += h, () => _cc.GetFocusLimits()).Txn.MaxLimit);
            // Switching the active focus to Red is confirmed both by the set reply and by a
            // separate get.
            Assert.Equal(LaserType.Red, Await<ClrEventArgsTxn<TxnClrFocusStage>>(h => _cc.OnActiveFocus += h, () => _cc.SetActiveFocus(LaserType.Red)).Txn.LaserType);
            Assert.Equal(LaserType.Red, Await<ClrEventArgsTxn<TxnClrFocusStage>>(h => _cc.OnActiveFocus += h, () => _cc.GetActiveFocus()).Txn.LaserType);
            Assert.Equal(4000, Await<ClrEventArgsTxn<TxnClrFocusStage>>(h => _cc.OnFocusStage += h, () => _cc.SetFocusStage(4000)).Txn.CurrentFocus);

            // Autofocus focuses at the range the scanner stares at (1 count per mm).
            _cc.SetPositionBlock(2.5, 0.0, 0.0);
            // AutoFocus answers through OnPosition, not a focus event, so the await subscribes
            // there.
            Await<ClrEventArgsTxn<TxnClrPosition>>(h => _cc.OnPosition += h, () => _cc.AutoFocus());
            Assert.Equal(2500, Await<ClrEventArgsTxn<TxnClrFocusStage>>(h => _cc.OnFocusStage += h, () => _cc.GetFocusStage()).Txn.CurrentFocus);
            // The red-laser focus flag comes back in the reply's Enable field.
            Assert.True(Await<ClrEventArgsTxn<TxnClrEnableRedLaserFocus>>(h => _cc.OnEnableRedLaserFocus += h, () => _cc.EnableRedLaserFocus(true)).Txn.Enable);

            // A stage outside the limits is refused: the event carries the error and no payload.
            ClrEventArgsTxn<TxnClrFocusStage> bad = Await<ClrEventArgsTxn<TxnClrFocusStage>>(h => _cc.OnFocusStage += h, () => _cc.SetFocusStage(40000));
            // The request itself is accepted with a positive TransID; the refusal arrives only in
            // the reply event.
            Assert.False(bad.Success);
            Assert.Null(bad.Txn);
            Assert.Equal(ClrError.CLR_E_INVALID_PARAMETER, bad.Error.ErrorCode);
        }

        [Fact]
        public void CameraSettingsAreKept()
        {
            // The set reply is awaited before the get, so the read-back cannot overtake the write.
            Await<ClrEventArgsTxn<TxnClrCameraFocus>>(h => _cc.OnCameraFocus += h, () => _cc.SetCameraFocus(0.7));
            Assert.Equal(0.7, Await<ClrEventArgsTxn<TxnClrCameraFocus>>(h => _cc.OnCameraFocus += h, () => _cc.GetCameraFocus()).Txn.CameraFocus);
            Await<ClrEventArgsTxn<TxnClrCameraZoom>>(h => _cc.OnCameraZoom += h, () => _cc.SetCameraZoom(3.0));
            Assert.Equal(3.0, Await<ClrEventArgsTxn<TxnClrCameraZoom>>(h => _cc.OnCameraZoom += h, () => _cc.GetCameraZoom()).Txn.CameraZoom);
            // For the zoom factor and camera autofocus settings, the set reply itself carries the
            // stored value.
            Assert.Equal(2.0, Await<ClrEventArgsTxn<TxnClrCameraZoomFactor>>(h => _cc.OnCameraZoomFactor += h, () => _cc.SetCameraZoomFactor(2.0)).Txn.CameraZoomFactor);
            Assert.False(Await<ClrEventArgsTxn<TxnClrCameraAutoFocus>>(h => _cc.OnCameraAutoFocusEnable += h, () => _cc.SetCameraAutoFocusEnable(false)).Txn.AutoFocusEnabled);
        }

        [Fact]
        public void RedLaserIntensityIsKeptWithinItsRange()
        {
            Await<ClrEventArgsTxn<TxnLaserIntensity>>(h => _cc.OnRedLaserIntensity += h, () => _cc.SetRedLaserIntensity(30));
            Assert.Equal(30, Await<ClrEventArgsTxn<TxnLaserIntensity>>(h => _cc.OnRedLaserIntensity += h, () => _cc.GetRedLaserIntensity()).Txn.Intensity);
            // 150 is refused while 30 is accepted. The refusal shows up as Success false in the
            // reply, not as a negative TransID.
            Assert.False(Await<ClrEventArgsTxn<TxnLaserIntensity>>(h => _cc.OnRedLaserIntensity += h, () => _cc.SetRedLaserIntensity(150)).Success);
        }

        [Fact]
        public void ConfigurationIsSetAndReadBack()
        {
            // CFG_CAMERA must be among the configuration IDs the device advertises before it is
            // read below.
            Assert.Contains(ConfigType.CFG_CAMERA, Await<ClrEventArgsTxn<TxnConfigIds>>(h => _cc.OnConfigIds += h, () => _cc.GetConfigIds()).Txn.Ids);
            TxnClrConfiguration cfg = Await<ClrEventArgsTxn<TxnClrConfiguration>>(h => _cc.OnConfiguration += h, () => _cc.GetConfig(ConfigType.CFG_CAMERA, false)).Txn;
            // Read with false, the configuration reports File as true.
            Assert.True(cfg.File);
            CfgGeneric data = (CfgGeneric)cfg.ConfigData;
            data["", "PortNumber"] = "7";
            // The same object that was read, with PortNumber edited, is sent back with true.
            Assert.True(Await<ClrEventArgsTxn<TxnClrConfiguration>>(h => _cc.OnConfiguration += h, () => _cc.SetConfig(data, true)).Success);
            cfg = Await<ClrEventArgsTxn<TxnClrConfiguration>>(h => _cc.OnConfiguration += h, () => _cc.GetConfig(ConfigType.CFG_CAMERA, true)).Txn;
            // Read with true after the set, File is false and the edited PortNumber of "7" is
            // present.
            Assert.False(cfg.File);
            Assert.Equal("7", ((CfgGeneric)cfg.ConfigData)["", "PortNumber"]);
        }

        [Fact]
        public void GroupEndsAfterItsMeasurements()
        {
            BlockingCollection<string> order = new BlockingCollection<string>();
            // Tags record the order of events across both kinds, so the test can check that the
            // group's end comes last.
            _cc.OnMeasuredToolingBall += (s, e) => order.Add("ball");
            _cc.OnGroupDone += (s, e) => order.Add("done");
            // StartGroup returns a TransID like any request, and the session reports InGroup until
            // the group finishes.
            Assert.True(_cc.StartGroup() > 0);
            Assert.True(_cc.Session.InGroup);
            // Inside the group a second request passes the busy check.
            Assert.True(_cc.MeasureToolingBall(0.01) > 0);
            Assert.True(_cc.MeasureToolingBall(0.01) > 0);
            // EndGroup is sent right after the two measurements, without waiting for their
            // replies.
            Assert.True(_cc.EndGroup() > 0);
            string[] got = new string[3];
            // Exactly three events are expected, each within 5 s; the two ball replies must both
            // precede the group's done event.
            for (int i = 0; i < got.Length; i++)
                Assert.True(order.TryTake(out got[i], 5000));
            Assert.Equal(new[] { "ball", "ball", "done" }, got);
            // Receiving the done event leaves the session out of the group.
            Assert.False(_cc.Session.InGroup);
        }

        // In a group the TGT_PVI replies of a PVI and a surface point request reach their own events.
        [Fact]
        public void GroupedPVIRepliesReachTheEventsOfTheirRequests()
        {
            BlockingCollection<string> got = new BlockingCollection<string>();
            // The TransID is added to each tag so the assert below can tie each reply to its own
            // request.
            _cc.OnMeasuredPVI += (s, e) => got.Add("pvi " + e.TransID);
            _cc.OnMeasuredSurface += (s, e) => got.Add("surface " + e.TransID);
            Assert.True(_cc.StartGroup() > 0);
            // The two requests are sent back to back inside the group, with no wait between them.
            int nPvi = _cc.MeasurePVI(5, 0.1, 0.05, 5, 0.12, 0.05, 0.001, 4, 10);
            int nSurface = _cc.MeasureSurfacePointEnhanced(5, 0.1, 0.05, 0.001, 4, 10);
            string[] replies = new string[2];
            for (int i = 0; i < replies.Length; i++)
                Assert.True(got.TryTake(out replies[i], 5000));
            // The replies are sorted because their arrival order is not fixed. "pvi …" sorts
            // before "surface …", which matches the order of the expected array.
            Assert.Equal(new[] { "pvi " + nPvi, "surface " + nSurface }, replies.OrderBy(r => r));
        }

        [Fact]
        public void InformationRequests()
        {
            // ToStringShort formats the version with a leading "v" and three dotted numbers.
            Assert.Equal("v3.2.1", Await<ClrEventArgsTxn<TxnVersion>>(h => _cc.OnVersion += h, () => _cc.GetVersion()).Txn.ToStringShort());
            Assert.Equal("CLR-STANDIN-0001", Await<ClrEventArgsTxn<TxnClrScannerInfo>>(h => _cc.OnScannerInfo += h, () => _cc.GetScannerInfo()).Txn.SerialNumber);
            Assert.Equal(24.0, Await<ClrEventArgsTxn<TxnClrEnvironment>>(h => _cc.OnEnvironment += h, () => _cc.GetEnvironment()).Txn.TemperatureHead);
            // The device reports two external probes, so the Temperatures array has length 2.
            Assert.Equal(2, Await<ClrEventArgsTxn<TxnClrExtProbes>>(h => _cc.OnExtProbes += h, () => _cc.GetExtProbes()).Txn.Temperatures.Length);
        }

        [Fact]
        public void StackingIsSetAndRead()
        {
            // The default stacking is 16. Setting 8 is echoed by the set reply and then confirmed
            // by a fresh get.
            Assert.Equal(16u, Await<ClrEventArgsTxn<TxnClrSigProc>>(h => _cc.OnSigProc += h, () => _cc.GetSigProc()).Txn.Stacking);
            Assert.Equal(8u, Await<ClrEventArgsTxn<TxnClrSigProc>>(h => _cc.OnSigProc += h, () => _cc.SetSigProc(new TxnClrSigProc { Stacking = 8 })).Txn.Stacking);
            Assert.Equal(8u, Await<ClrEventArgsTxn<TxnClrSigProc>>(h => _cc.OnSigProc += h, () => _cc.GetSigProc()).Txn.Stacking);
        }

        [Fact]
        public void LinearizationRunsAndStops()
        {
            BlockingCollection<int> steps = new BlockingCollection<int>();
            // Update events carry the step number and are collected separately from the final
            // reply.
            _cc.OnLinearizationUpdate += (s, e) => steps.Add(e.Txn.Step);
            Await<ClrEventArgsTxn<TxnClrLinearization>>(h => _cc.OnLinearization += h, () => _cc.Linearize());
            // Steps 1 to 5 must all have arrived before the final OnLinearization reply that Await
            // returned on.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, steps.ToArray());
            Assert.Equal(TxnClrQueryLinearization.LinState.Done,
                Await<ClrEventArgsTxn<TxnClrQueryLinearization>>(h => _cc.OnQueryLinearization += h, () => _cc.QueryLinearizationState()).Txn.State);

            BlockingCollection<ClrEventArgs> stopped = new BlockingCollection<ClrEventArgs>();
            _cc.OnLinearizationStopped += (s, e) => stopped.Add(e);
            // A second run is started and, without waiting for it, stopped on the next line.
            Assert.True(_cc.Linearize() > 0);
            // Stopping skips the busy check.
            Assert.True(Await<ClrEventArgs>(h => _cc.OnStopLinearization += h, () => _cc.StopLinearization()).Success);
            ClrEventArgs end;
            // Besides the reply to StopLinearization, the interrupted run raises
            // OnLinearizationStopped; only its arrival is checked.
            Assert.True(stopped.TryTake(out end, 5000));
        }

        [Fact]
        public void PointMeasurementsReachTheirEvents()
        {
            _cc.SetPositionBlock(5.0, 0.1, 0.05);
            // The requested 0.0125 adds to the 5.0 range set above: 5.0 + 0.0125 = 5.0125.
            TxnClrMeasure ball = Await<ClrEventArgsTxn<TxnClrMeasure>>(h => _cc.OnMeasuredToolingBall += h, () => _cc.MeasureToolingBall(0.0125)).Txn;
            Near(5.0125, ball.Range1);
            Assert.True(ball.Quality >= 50.0);
            double r, az, el, q;
            // The blocking tooling-ball form returns the azimuth exactly as positioned, 0.1.
            Assert.Equal(ClrError.CLR_S_OK, _cc.MeasureToolingBallBlock(0.0125, out r, out az, out el, out q));
            Assert.Equal(0.1, az);
            TxnClrMeasureTrihedral tri = Await<ClrEventArgsTxn<TxnClrMeasureTrihedral>>(h => _cc.OnMeasuredTrihedral += h, () => _cc.MeasureTrihedral()).Txn;
            Assert.Equal(0.05, tri.El);
            // The retroreflector offset adds the same way: 5.0 + 0.02 = 5.02.
            Near(5.02, Await<ClrEventArgsTxn<TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData>>>(h => _cc.OnMeasuredRetroreflector += h,
                () => _cc.MeasureRetroReflector(0.02, true)).Txn.Range1);
            // SurfaceAction reports through RunAction; its Data is a PointActionData holding both
            // the error code and the point.
            PointActionData pt = (PointActionData)RunAction(new SurfaceAction(), _cc).Data;
            Assert.Equal(ClrError.CLR_S_OK, pt.Error);
            Near(5.0, pt.Point.Range);

            // The PVI-code requests: each reply reaches its own event.
            Assert.Equal(0.11, Await<ClrEventArgsTxn<TxnClrMeasure>>(h => _cc.OnMeasuredEdge += h, () => _cc.MeasureEdge(0.0, 5, 0.1, 0.05, 5, 0.12, 0.05)).Txn.Az1, 9);
            Assert.Equal(0.11, Await<ClrEventArgsTxn<TxnClrMeasure>>(h => _cc.OnMeasuredEdgeSearch += h, () => _cc.MeasureEdgeSearch(5, 0.1, 0.05, 5, 0.12, 0.05, 0.0001, 0.001, 4, 10)).Txn.Az1, 9);
            Near(0.05, Await<ClrEventArgsTxn<TxnClrMeasure>>(h => _cc.OnMeasuredHole += h, () => _cc.MeasureHole(5, 0.1, 0.05, 5, 0.12, 0.05, 0.0001, 8, 0.001, 4)).Txn.Radius);
            Assert.Equal(0.11, Await<ClrEventArgsTxn<TxnClrMeasure>>(h => _cc.OnMeasuredPVI += h, () => _cc.MeasurePVI(5, 0.1, 0.05, 5, 0.12, 0.05, 0.001, 4, 10)).Txn.Az1, 9);
            // A surface point is measured at the single azimuth given, 0.1.
            Assert.Equal(0.1, Await<ClrEventArgsTxn<TxnClrMeasure>>(h => _cc.OnMeasuredSurface += h, () => _cc.MeasureSurfacePointEnhanced(5, 0.1, 0.05, 0.001, 4, 10)).Txn.Az1, 9);
            Assert.Equal(0.11, Await<ClrEventArgsTxn<TxnClrMeasure>>(h => _cc.OnMeasuredSVIntersection += h, () => _cc.MeasureSVIntersection(5, 0.1, 0.05, 5, 0.12, 0.05, 0.001, 4, 10)).Txn.Az1, 9);
        }

        [Fact]
        public void ScansDeliverTheirPointsAndEnd()
        {
            _cc.SetPositionBlock(5.0, 0.1, 0.05);
            BlockingCollection<ClrEventArgsTxn<TxnClrScanData>> chunks = new BlockingCollection<ClrEventArgsTxn<TxnClrScanData>>();
            _cc.OnScanData += (s, e) => chunks.Add(e);
            // A profile scan's points can arrive over several OnScanData events; their lengths are
            // summed once OnScanDone has arrived.
            Await<ClrEventArgs>(h => _cc.OnScanDone += h, () => _cc.ScanLine(new TxnClrScan { ScanType = ScanDataModel.SDM_PROFILE }));
            Assert.Equal(40, chunks.Sum(c => c.Txn.ScanData.Length));
            // For the spiral scan, only its completion is awaited.
            Await<ClrEventArgs>(h => _cc.OnScanDone += h, () => _cc.MeasureSpiralScan(0.001, 0.001, 0.0, 0.0, 0.005, 4, false));

            MList<AzElRange> pts = new MList<AzElRange>();
            pts.Add(new AzElRange(0.1, 0.05, 5.0));
            pts.Add(new AzElRange(0.2, 0.05, 5.0));
            BlockingCollection<ActionDataEventArgs> progress = new BlockingCollection<ActionDataEventArgs>();
            // With 11 points per segment between the two azimuths, the last point lands on the
            // second scan point, 0.2, and two progress events are reported.
            ScanActionData fast = (ScanActionData)RunAction(new FastMetrologyAction { ScanPoints = pts, PointsPerSegment = 11 }, _cc, progress).Data;
            Assert.Equal(11, fast.Points.Count);
            Assert.Equal(0.2, fast.Points.Last().Az, 9);
            Assert.Equal(2, progress.Count);

            ScanActionData cut = (ScanActionData)RunAction(new SectionCutAction { AzScanStart = 0.1, RangeScanStart = 5.0, AzScanEnd = 0.2, RangeScanEnd = 6.0, MaxPointsToMeasure = 21 }, _cc).Data;
            Assert.Equal(ClrError.CLR_S_OK, cut.Error);
            Assert.Equal(21, cut.Points.Count);
            // 21 points from range 5.0 to 6.0 give 20 steps of 0.05, so index 10 is at 5.0 + 10 ×
            // 0.05 = 5.5.
            Near(5.5, cut.Points[10].Range);

            // 0.125 m of tape at no more than 1/64 m spacing: 9 points.
            TrackTapeAction tape = new TrackTapeAction { AzStartTape = 0.1, RangeStartTape = 5.0, AzEndTape = 0.1, RangeEndTape = 5.125, MaxSpacing = 0.015625 };
            // 0.125 / 0.015625 = 8 intervals; counting both ends of the tape gives the 9 points
            // asserted below.
            ScanActionData track = (ScanActionData)RunAction(tape, _cc).Data;
            Assert.Equal(ClrError.CLR_S_OK, track.Error);
            Assert.Equal(9, track.Points.Count);
        }

        [Fact]
        public void FastMetrologyParametersKeepTheScanPointsInOrder()
        {
            FastMetrologyAction fast = new FastMetrologyAction();
            // Each "SCAN POINT" entry contributes one scan point, whose first number becomes the
            // azimuth.
            Assert.True(fast.SetParameters(new[] { "FASTMETROLOGY", "pattern", "4", "8", "0.5", "SCAN POINT,1,2,3", "SCAN POINT,4,5,6", "SCAN POINT,7,8,9", "" }));
            // The expected azimuths are passed through the same user-unit conversion, so the test
            // checks their order rather than the unit math.
            Assert.Equal(new[] { 1.0, 4.0, 7.0 }.Select(a => DisplayFormat.TheInstance.UserUnitsToAngularUnits(a)), fast.ScanPoints.Select(p => p.Az));
        }

        [Fact]
        public void StopEndsTheRunningRequest()
        {
            // A slow move is stopped by its TransID: OnStop, then the move's own final reply.
            BlockingCollection<ClrEventArgs> stops = new BlockingCollection<ClrEventArgs>();
            _cc.OnStop += (s, e) => stops.Add(e);
            // At 0.1 deg/s, a move to azimuth 1.0 rad (about 57.3°) takes several minutes, so it
            // is certain to be running when Stop is sent.
            int nMove = _cc.MoveTo(1.0, 0.0, 0.1);
            Assert.True(nMove > 0);
            Assert.True(_cc.Stop(nMove) > 0);
            ClrEventArgs stop;
            Assert.True(stops.TryTake(out stop, 5000));
            // OnStop carries CLR_E_USERINTERRUPT as its error.
            Assert.Equal(ClrError.CLR_E_USERINTERRUPT, stop.Error.ErrorCode);
            WaitIdle();
            // The final azimuth is below 0.9, which shows the move halted well short of its target
            // of 1.0.
            Assert.InRange(Await<ClrEventArgsTxn<TxnClrPosition>>(h => _cc.OnPosition += h, () => _cc.GetPosition()).Txn.Az, 0.0, 0.9);

            // StopAll ends an action that is scanning; it reports the points so far.
            SectionCutAction cut = new SectionCutAction { AzScanStart = 0.0, AzScanEnd = 0.2, RangeScanStart = 5.0, RangeScanEnd = 5.0, MaxPointsToMeasure = 200 };
            BlockingCollection<ActionDataEventArgs> done = new BlockingCollection<ActionDataEventArgs>();
            cut.OnActionComplete += (s, e) => done.Add(e);
            cut.Execute(_cc);
            // StopAll is sent right after Execute, while the 200-point cut is still scanning.
            Assert.True(_cc.StopAll() > 0);
            ActionDataEventArgs end;
            Assert.True(done.TryTake(out end, 5000));
            // An interrupted action reports CLR_INTERRUPTED, not the CLR_E_USERINTERRUPT code seen
            // on OnStop.
            Assert.Equal(ClrError.CLR_INTERRUPTED, end.Data.Error);
            Assert.True(((ScanActionData)end.Data).Points.Count < 200);
        }

        [Fact]
        public void StareSendsChartsAndSNR()
        {
            _cc.SetPositionBlock(5.0, 0.1, 0.05);
            BlockingCollection<TxnClrChart> charts = new BlockingCollection<TxnClrChart>();
            BlockingCollection<SNREventArgs> snrs = new BlockingCollection<SNREventArgs>();
            BlockingCollection<AzElRangeQuality[]> stare = new BlockingCollection<AzElRangeQuality[]>();
            _cc.OnUpdateChart += (s, e) => charts.Add(e.Txn);
            _cc.OnSNRUpdate += (s, e) => snrs.Add(e);
            _cc.OnStareScanData += (s, e) => stare.Add(e.Txn.ScanData.ToArray());
            // The stare keeps streaming charts, SNR values and scan data until it is stopped, so
            // its TransID is kept for the final await.
            int nStare = _cc.MeasureStare();
            TxnClrChart chart;
            SNREventArgs snr;
            Assert.True(charts.TryTake(out chart, 5000));
            Assert.True(snrs.TryTake(out snr, 5000));
            Assert.Equal("IR Power (P-U)", chart.Title);
            // The peak stands about 40 dB above the floor.
            Assert.InRange(snr.SNR, 35f, 50f);
            AzElRangeQuality[] data;
            Assert.True(stare.TryTake(out data, 5000));
            Near(5.0, data[0].Range);
            // The lambda calls StopAll and returns the stare's own TransID, so the handler is
            // attached before the stop triggers the final OnMeasuredStare reply.
            Near(5.0, Await<ClrEventArgsTxn<TxnClrMeasure>>(h => _cc.OnMeasuredStare += h, () => { _cc.StopAll(); return nStare; }).Txn.Range1);
        }

        private SelfTestStatusEventArgs RunSelfTest()
        {
            // Each call builds a new SelfTest on the connected controller.
            SelfTest st = new SelfTest(_cc);
            BlockingCollection<SelfTestStatusEventArgs> status = new BlockingCollection<SelfTestStatusEventArgs>();
            st.OnStatus += (s, e) => status.Add(e);
            Assert.True(st.Run());
            // Status events are consumed until the one whose State is SelfTestComplete. This loop
            // has no timeout of its own.
            foreach (SelfTestStatusEventArgs e in status.GetConsumingEnumerable())
                if (e.State == SelfTest.State.SelfTestComplete)
                    return e;
            return null;
        }

        [Fact]
        public void SelfTestPassesAndFailsOnQuality()
        {
            SelfTestStatusEventArgs e = RunSelfTest();
            Assert.True(e.PassedOverall);
            // A passing run reports ten mirror range statistics and a reference arm length near
            // 0.3.
            Assert.Equal(10, e.MirrorRangeStat.Count);
            Near(0.3, e.RefArmLength);
            Assert.Equal(65.0, e.Constants.RefArmQualityThreshold);
            Assert.Equal(ClrError.Success, e.ErrorCode);

            // At a stacking of 1 the qualities (60 dB) fall below the 65 dB thresholds.
            Await<ClrEventArgsTxn<TxnClrSigProc>>(h => _cc.OnSigProc += h, () => _cc.SetSigProc(new TxnClrSigProc { Stacking = 1 }));
            e = RunSelfTest();
            Assert.False(e.PassedOverall);
            Assert.False(e.PassedRefArmQuality);
            Assert.False(e.PassedMirrorMeanQuality);
            // The failure comes from quality alone, so UserCancel stays false.
            Assert.False(e.UserCancel);
        }

        [Fact]
        public void RefusedCommandsReturnTheirErrors()
        {
            // A controller that has never connected refuses requests with CLR_E_NOCONNECTION,
            // returned in place of a TransID.
            ClrController idle = new ClrController();
            Assert.Equal(ClrError.CLR_E_NOCONNECTION, (ClrError)idle.GetPosition());
            Assert.Equal(ClrError.CLR_E_NOCONNECTION, (ClrError)idle.StopAll());
            Assert.Equal(ClrError.CLR_E_NOCONNECTION, (ClrError)idle.EndGroup());
            // A refused action still completes, and its ErrorString matches ErrorLookup for the
            // same code.
            PointActionData refused = (PointActionData)RunAction(new SurfaceAction(), idle).Data;
            Assert.Equal(ClrError.CLR_E_NOCONNECTION, refused.Error);
            Assert.Equal(ClrController.ErrorLookup(ClrError.CLR_E_NOCONNECTION), refused.ErrorString);
            Assert.False(new SelfTest(idle).Run());

            int nMove = _cc.MoveTo(1.0, 0.0, 0.1);
            // While the slow move runs, a new request returns CLR_E_ALREADY_BUSY.
            Assert.Equal(ClrError.CLR_E_ALREADY_BUSY, (ClrError)_cc.GetVersion());
            // Even while the session is busy, a tooling-ball target passed to MeasureSurfaceEx is
            // rejected with CLR_E_INVALID_MEAS_TARGET_TYPE.
            Assert.Equal(ClrError.CLR_E_INVALID_MEAS_TARGET_TYPE, (ClrError)_cc.MeasureSurfaceEx(TargetType.TGT_TOOLINGBALL));
            _cc.Stop(nMove);
            // The move is stopped and its final reply awaited, so the session is idle before
            // Dispose disconnects it.
            WaitIdle();

            // Every error has its own message.
            string[] messages = Enum.GetValues(typeof(ClrError)).Cast<ClrError>().Select(ClrController.ErrorLookup).ToArray();
            Assert.DoesNotContain("", messages);
            Assert.Equal(messages.Length, messages.Distinct().Count());
        }
    }
}
