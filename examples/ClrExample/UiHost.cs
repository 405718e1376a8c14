// The host's part of the CLR example (option --ui): opens each dialog of Ralronix.CLR.UI.ClrCtrls
// through ClrUI for the connected controller, then a plain form with the chart, fed by
// OnUpdateChart during a stare, and the session's transaction log.
namespace Ralronix.Examples {
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Controller;
using Ralronix.CLR.UI.ClrCtrls;

public static class UiHost {
  /// <summary>
  /// which: stare, selftest, zoom or chart; null opens them all in turn.
  /// </summary>
  public static int Run(ClrController cc, string which) {
    ClrUI ui = new ClrUI();
    if (which == null || which == "stare")
      Console.WriteLine("Stare test dialog: {0}", ui.ShowStareTest(cc));
    if (which == null || which == "selftest")
      Console.WriteLine("Self test dialog: {0}", ui.ShowSelfTest(cc, false));
    if (which == null || which == "zoom")
      Console.WriteLine("Camera zoom dialog: {0}", ui.ShowCameraZoom(0, 1.0));
    if (which == null || which == "chart")
      ShowChartAndLog(cc);
    return 0;
  }

  private static void ShowChartAndLog(ClrController cc) {
    Form form = new Form { Text = "Chart and transaction log", ClientSize = new Size(600, 560) };
    ChartCtrl chart = new ChartCtrl { Dock = DockStyle.Fill };
    TxnLogListViewCtrl log = new TxnLogListViewCtrl { Dock = DockStyle.Bottom, Height = 180, Session = cc.Session };
    Button stare = new Button { Text = "Start stare", Dock = DockStyle.Top };
    stare.Click += (s, e) => {
      bool bStart = stare.Text == "Start stare";
      Console.WriteLine("{0}: {1}", bStart ? "MeasureStare" : "StopAll", bStart ? cc.MeasureStare() : cc.StopAll());
      stare.Text = bStart ? "Stop stare" : "Start stare";
    };
    EventHandler<ClrEventArgsTxn<TxnClrChart>> onChart = (s, e) => {
      if (form.IsHandleCreated)
        form.BeginInvoke(new MethodInvoker(() => chart.SetData(e.Txn)));
    };
    cc.OnUpdateChart += onChart;
    form.FormClosing += (s, e) => { cc.OnUpdateChart -= onChart; log.Session = null; };
    form.Controls.Add(chart);
    form.Controls.Add(log);
    form.Controls.Add(stare);
    form.ShowDialog();
  }
}
}
