/*
 * Checks ChartCtrl and TxnLogListViewCtrl against a live session. Each test class instance starts
 * a ClrDevice, points the session's port at it, connects, and wraps the session in a
 * ClrController; Dispose tears these down in reverse order. The UI tests host a control on a form
 * through UiDriver.Run, then chain conditions whose right-hand calls run only once the left-hand
 * check holds. The chart tests that need no device compare pixels of controls rendered off-screen
 * with Render.
 */
using System;
using System.Drawing;
using System.Linq;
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
    /// The chart and the transaction log on a plain form, as a host places them, fed by a
    /// controller connected to the scanner stand-in on 127.0.0.1.
    /// </summary>
    [Collection("WinForms")]
    public class ControlTests : IDisposable
    {
        /// <summary>
        /// Started in the constructor, so each test gets its own device and port.
        /// </summary>
        private readonly ClrDevice _device = new ClrDevice();
        private readonly Session _sess = new Session();
        private readonly ClrController _controller;

        public ControlTests()
        {
            _device.Start(0);
            // The port is read back only after Start, so the session connects to whichever port
            // this device is actually serving.
            _sess.Prefs.Port = _device.Port;
            // Connect must succeed before the controller is built on the session; a failure stops
            // the test here.
            Assert.Equal(ClrError.CLR_S_OK, _sess.Connect("127.0.0.1"));
            _controller = new ClrController(_sess);
        }

        public void Dispose()
        {
            // The session disconnects before the device stops, so the device goes away only after
            // the client has left.
            _sess.Disconnect();
            _device.Stop();
        }

        /// <summary>
        /// Draws the control at its full size into a new bitmap; the control does not need to be
        /// shown, which lets the tests without a form compare pixels.
        /// </summary>
        private static Bitmap Render(Control c)
        {
            Bitmap bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            return bmp;
        }

        [Fact]
        public void ChartPlotsTheChartsOfOnUpdateChart()
        {
            Form host = null;
            ChartCtrl chart = null;
            TxnClrChart last = null;
            Run(() =>
                {
                    host = new Form { Text = "Chart host", ClientSize = new Size(500, 400) };
                    chart = new ChartCtrl { Dock = DockStyle.Fill };
                    host.Controls.Add(chart);
                    // BeginInvoke runs SetData on the form's thread; last is assigned after
                    // SetData, so once the next condition sees it non-null, the chart already
                    // holds that data.
                    _controller.OnUpdateChart += (s, e) => host.BeginInvoke(new MethodInvoker(() => { chart.SetData(e.Txn); last = e.Txn; }));
                    return host.ShowDialog();
                },
                () => host.Visible && _controller.MeasureStare() > 0,
                () => last != null && _controller.StopAll() > 0,
                () =>
                {
                    // The title comes from the transaction the measurement produced, not from
                    // anything set in this test.
                    Assert.Equal("IR Power (P-U)", chart.Title);
                    Bitmap plotted = Render(chart);
                    // The same axes with the series reversed: only the plotted line may move.
                    TxnClrChart reversed = new TxnClrChart { Title = last.Title, XLabel = last.XLabel, YLabel = last.YLabel, ChartType = last.ChartType,
                        AutoScale = last.AutoScale, YMin = last.YMin, YMax = last.YMax, X = last.X, Y = last.Y.Reverse().ToArray() };
                    chart.SetData(reversed);
                    Bitmap moved = Render(chart);
                    // More than 50 differing pixels shows the series is actually drawn; a chart
                    // drawing only axes and title would render both bitmaps alike.
                    int nDiff = 0;
                    for (int x = 0; x < plotted.Width; x++)
                        for (int y = 0; y < plotted.Height; y++)
                            if (plotted.GetPixel(x, y) != moved.GetPixel(x, y))
                                nDiff++;
                    Assert.True(nDiff > 50, "the series is not drawn: " + nDiff + " pixels differ");
                    host.Close();
                    return true;
                });
        }

        // Y values alone are plotted at 0..Length-1: the last sample sits on the chart's right edge.
        [Fact]
        public void ChartPlotsAYSeriesAcrossTheWholeWidth()
        {
            ChartCtrl chart = new ChartCtrl { Size = new Size(500, 400) };
            Func<float, Bitmap> plot = last =>
                {
                    chart.SetData(new TxnClrChart { ChartType = ChartType.lineOnly, YMin = -1, YMax = 1, Y = new float[] { 0, 0, 0, 0, last } });
                    return Render(chart);
                };
            // The two series differ only in the last sample, so pixels can differ only along the
            // final segment.
            Bitmap up = plot(1), down = plot(-1);
            // x runs upward, so nRight ends as the rightmost column that differs. With samples at
            // 0..4 over 75..475, index 4 lands at about 475.
            int nRight = 0;
            for (int x = 0; x < up.Width; x++)
                for (int y = 0; y < up.Height; y++)
                    if (up.GetPixel(x, y) != down.GetPixel(x, y))
                        nRight = x;
            // The chart area of a 500 x 400 control spans x = 75 to 475.
            Assert.InRange(nRight, 470, 475);
        }

        // Equal values have no range of their own: they are drawn as a flat line halfway up the chart.
        [Fact]
        public void ChartPlotsASeriesOfEqualValues()
        {
            ChartCtrl chart = new ChartCtrl { Size = new Size(500, 400) };
            chart.SetData(new TxnClrChart { ChartType = ChartType.lineOnly, AutoScale = true, Y = new float[] { -90, -90, -90 } });
            Bitmap bmp = Render(chart);
            // The chart area of a 500 x 400 control spans y = 50 to 350.
            Assert.True(Enumerable.Range(195, 10).Any(y => Enumerable.Range(80, 390).All(x => bmp.GetPixel(x, y).ToArgb() == SystemColors.ControlText.ToArgb())), "no flat line halfway up");
        }

        // A new title on the same axes, by SetData or by Title, shows as on a chart painted afresh.
        [Fact]
        public void ChartShowsANewTitleOnTheSameAxes()
        {
            Func<string, TxnClrChart> data = title => new TxnClrChart { Title = title, ChartType = ChartType.lineOnly, YMin = -1, YMax = 1, Y = new float[] { 0, 1, 0, -1 } };
            // Compares only the top 50 rows, pixel i being x = i % Width, y = i / Width. The ARGB
            // values are joined into one string so two renders compare with ==.
            Func<ChartCtrl, string> pixels = c => { Bitmap b = Render(c); return string.Concat(Enumerable.Range(0, b.Width * 50).Select(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb())); };
            Func<string, string> fresh = title => { ChartCtrl c = new ChartCtrl { Size = new Size(500, 400) }; c.SetData(data(title)); return pixels(c); };
            ChartCtrl chart = new ChartCtrl { Size = new Size(500, 400) };
            chart.SetData(data("Before"));
            // Shows first that the comparison can tell the two titles apart; otherwise the later
            // equalities would prove nothing.
            Assert.False(fresh("After") == pixels(chart));
            chart.SetData(data("After"));
            Assert.True(fresh("After") == pixels(chart), "SetData kept the old title");
            chart.Title = "Again";
            Assert.True(fresh("Again") == pixels(chart), "Title kept the old title");
        }

        [Fact]
        public void TxnLogListsSentAndReceivedWithoutKeepAlive()
        {
            Form host = null;
            ListView list = null;
            Run(() =>
                {
                    host = new Form { Text = "Log host", ClientSize = new Size(400, 300) };
                    TxnLogListViewCtrl log = new TxnLogListViewCtrl { Dock = DockStyle.Fill, Session = _sess };
                    host.Controls.Add(log);
                    return host.ShowDialog();
                },
                () => (list = host.Visible ? Get<ListView>(host, "listViewTxns") : null) != null && _controller.GetSigProc() > 0,
                () => list.Items.Count == 2 && _sess.SendTxn(new ClrTransaction<TxnUnknown>(ClrCode.KeepAlive)) > 0,
                () =>
                {
                    // The stand-in answers the keep-alive (with an error), and the answer is not listed.
                    System.Threading.Thread.Sleep(300);
                    // After the pause, DoEvents processes pending messages so any row the reply
                    // would add appears before the rows are read.
                    Application.DoEvents();
                    string[] rows = list.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
                    // Each row joins its subitems: sequence number, result, code and direction.
                    // The keep-alive is listed as sent, but its reply has no row.
                    Assert.Equal(new[] { "1 Success CLR_TD_GETSIGPROC Sent", "1 Success CLR_TD_GETSIGPROC Received", "2 Success KeepAlive Sent" }, rows);
                    host.Close();
                    return true;
                });
        }
    }
}
