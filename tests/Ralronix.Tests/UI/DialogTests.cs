using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Controller;
using Ralronix.CLR.UI.ClrCtrls;
using Ralronix.Stubs;
using Xunit;
using static Ralronix.Tests.UI.UiDriver;

namespace Ralronix.Tests.UI
{
    /// <summary>
    /// The dialogs opened through ClrUI for a controller connected to the scanner stand-in on
    /// 127.0.0.1, driven as a user would.
    /// </summary>
    [Collection("WinForms")]
    public class DialogTests : IDisposable
    {
        private readonly ClrDevice _device = new ClrDevice();
        private readonly Session _sess = new Session();
        private readonly ClrController _controller;
        private readonly string _logDir = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid().ToString("N"));

        public DialogTests()
        {
            _device.Start(0);
            _sess.Prefs.Port = _device.Port;
            _sess.Prefs.LogDirectory = _logDir;
            // The connection has to succeed before the controller is built on the session.
            Assert.Equal(ClrError.CLR_S_OK, _sess.Connect("127.0.0.1"));
            _controller = new ClrController(_sess);
        }

        public void Dispose()
        {
            _sess.Disconnect();
            _device.Stop();
            // The folder exists only if some dialog wrote a log, so it is checked first.
            if (Directory.Exists(_logDir))
                Directory.Delete(_logDir, true);
        }

        [Fact]
        public void StareTestSetsStackingAndWindowAndCollectsStatistics()
        {
            Form f = null;
            // Each lambda after the first is polled until it returns true, and only then does the
            // next one start.
            DialogResult dr = Run(() => new ClrUI().ShowStareTest(_controller),
                // Idle once the stacking has been read from the scanner.
                () => (f = Form("Stare Test", "StareForm")) != null && Get<Button>(f, "btnStart").Enabled && Get<TextBox>(f, "txtStacking").Text == "16",
                () => { Get<TextBox>(f, "txtStacking").Text = "4"; Click(f, "btnSetStacking"); return true; },
                () => Get<Button>(f, "btnStart").Enabled,
                () => { Get<TextBox>(f, "txtWindowLen").Text = "5"; Click(f, "btnSetWindowSize"); Click(f, "btnStart"); return true; },
                () => int.Parse("0" + Get<TextBox>(f, "txtSamplesLifetime").Text) >= 30,
                () =>
                {
                    Assert.Equal("Stop", Get<Button>(f, "btnStart").Text);
                    // The samples in the window equal the window length of 5 set above.
                    Assert.Equal("5", Get<TextBox>(f, "txtSamples").Text);
                    // The stand-in's quality is 60 + 10 log10(stacking): 66 dB at the new stacking of 4.
                    Assert.Equal("66", Get<TextBox>(f, "txtQualMeanLifetime").Text);
                    Click(f, "btnStart");
                    return true;
                },
                () => Get<Button>(f, "btnStart").Enabled && Get<Button>(f, "btnStart").Text == "Start",
                () => { Click(f, "btnReset"); return Get<TextBox>(f, "txtSamplesLifetime").Text == "0"; },
                () => { Click(f, "btnClose"); return true; });
            // Closing with btnClose returns Cancel.
            Assert.Equal(DialogResult.Cancel, dr);
        }

        // The log file chosen in the Save As dialog holds every sample also when the stare test
        // is closed by its close box rather than by Close.
        [Fact]
        public void StareTestLogKeepsEverySampleWhenClosedByTheCloseBox()
        {
            Directory.CreateDirectory(_logDir);
            string file = Path.Combine(_logDir, "stare.csv");
            Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
            // Enumerates every nested control, depth first; 'all' is declared as null first so
            // that the lambda can call itself.
            all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
            Form f = null, save = null;
            string samples = null;
            Run(() => new ClrUI().ShowStareTest(_controller),
                () => (f = Form("Stare Test", "StareForm")) != null && Get<Button>(f, "btnStart").Enabled,
                () => { f.BeginInvoke(new MethodInvoker(() => Get<CheckBox>(f, "chkLogData").Checked = true)); return true; },
                () => (save = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == "Save As" && x.Visible)) != null,
                () => { all(save).OfType<ComboBox>().First(c => c.Text.EndsWith(".csv")).Text = file; all(save).OfType<Button>().First(b => b.Text == "Save").PerformClick(); return true; },
                () => Get<TextBox>(f, "txtLogFileName").Text == file && Get<Button>(f, "btnStart").Enabled,
                () => { Click(f, "btnStart"); return true; },
                () => int.Parse("0" + Get<TextBox>(f, "txtSamplesLifetime").Text) >= 300,
                () => { Click(f, "btnStart"); return true; },
                () => Get<Button>(f, "btnStart").Enabled && Get<Button>(f, "btnStart").Text == "Start",
                () => { samples = Get<TextBox>(f, "txtSamplesLifetime").Text; f.Close(); return true; });
            // The log must hold exactly one line per sample counted.
            Assert.Equal(samples, File.ReadAllLines(file).Length.ToString());
        }

        [Fact]
        public void SelfTestPassesFailsAndStops()
        {
            Form f = null;
            Form box = null;
            // A pass, with its icons, thresholds and message box, closed with the outcome.
            DialogResult dr = Run(() => new ClrUI().ShowSelfTest(_controller, false),
                () => (f = Form("Self Test", "SelfTestForm")) != null && Get<Button>(f, "btnStart").Enabled,
                () => { Click(f, "btnStart"); return true; },
                () => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm")) != null,
                () =>
                {
                    Assert.NotNull(Get<PictureBox>(f, "picQuality").Image);
                    Assert.Equal("Threshold: >= 65 dB", Get<Label>(f, "lblQualityThreshold").Text);
                    Assert.Equal("10/10", Get<Label>(f, "lblMeasQty").Text);
                    box.Close();
                    return true;
                },
                () => { Click(f, "btnCancel"); return true; });
            // A pass returns Yes and clears the failure flag in the preferences.
            Assert.Equal(DialogResult.Yes, dr);
            Assert.False(_sess.Prefs.LastSelfTestFailed);

            // At a stacking of 1 the stand-in's quality (60 dB) is below the threshold: a fail,
            // started and closed by the dialog itself.
            ClrTransaction<TxnClrSigProc> sig = new ClrTransaction<TxnClrSigProc>(ClrCode.CLR_TD_SETSIGPROC);
            // Sets the stacking through a blocking transaction sent straight to the session.
            sig.Transaction.Set = true;
            sig.Transaction.Stacking = 1;
            Assert.True(_sess.SendTxnBlock(sig).Success);
            // Run has no steps here, so it passes only if the dialog closes by itself.
            Assert.Equal(DialogResult.No, Run(() => new ClrUI().ShowSelfTest(_controller, true)));
            Assert.True(_sess.Prefs.LastSelfTestFailed);

            // Both runs' logs are gathered from every SelfTestLog.html under the log folder.
            string log = string.Concat(Directory.GetFiles(_logDir, "SelfTestLog.html", SearchOption.AllDirectories).Select(File.ReadAllText));
            Assert.Contains("PASSED", log);
            Assert.Contains("FAILED", log);

            // Stop while the scanner is still measuring the reference arm cancels the run; the
            // stand-in holds its answer until then.
            ManualResetEventSlim gate = new ManualResetEventSlim(false);
            _device.OnRequest += (s, e) => { if (e.Txn.ClrCode == ClrCode.CLR_TD_MEASCMD) gate.Wait(5000); };
            dr = Run(() => new ClrUI().ShowSelfTest(_controller, false),
                () => (f = Form("Self Test", "SelfTestForm")) != null && Get<Button>(f, "btnStart").Enabled,
                () => { Click(f, "btnStart"); return true; },
                () => f.Controls.Find("statusStrip1", true).Cast<StatusStrip>().Single().Items[0].Text == "Measuring the reference arm",
                () => { Click(f, "btnStart"); gate.Set(); return true; },
                () => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm")) != null,
                () => { box.Close(); return true; },
                () => { Click(f, "btnCancel"); return true; });
            Assert.Equal(DialogResult.Cancel, dr);
        }

        [Fact]
        public void CameraZoomReturnsTheFactorSetOnlyOnOk()
        {
            Form f = null;
            // Builds the steps for one zoom dialog: find it, type a value, press Set, then press
            // the given button.
            Func<string, string, Func<bool>[]> typeSetAnd = (text, button) => new Func<bool>[] {
                () => (f = Form("Camera Zoom", "CameraZoom")) != null,
                () =>
                {
                    TextBox txt = Get<TextBox>(f, "txtZoomFactor");
                    // A key typed into the box enables Set.
                    typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(txt, new object[] { new KeyPressEventArgs('2') });
                    txt.Text = text;
                    Click(f, "setZoom");
                    return true;
                },
                () => { Assert.True(Get<Button>(f, "OK").Visible); Click(f, button); return true; } };
            // OK returns the factor that was set, and Cancel returns the starting factor of 1.0
            // even though 3 was set.
            Assert.Equal(2.5, Run(() => new ClrUI().ShowCameraZoom(0, 1.0), typeSetAnd("2.5", "OK")));
            Assert.Equal(1.0, Run(() => new ClrUI().ShowCameraZoom(0, 1.0), typeSetAnd("3", "Cancel")));
        }
    }
}
