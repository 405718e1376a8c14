namespace Ralronix.CLR.Comm {
using System;
using System.Collections.Generic;
using System.IO;
using Ralronix.CLR.Core;

/// <summary>
/// The settings of a Session and of the programs that use it.
/// </summary>
public class Preferences {
  /// <summary>
  /// The TCP port of the scanner.
  /// </summary>
  public int Port { get; set; } = 7500;
  /// <summary>
  /// How long SendTxnBlock waits for the reply, in milliseconds.
  /// </summary>
  public int BlockTimeout { get; set; } = 30000;
  /// <summary>
  /// The compensations every positioning and measuring request asks for.
  /// </summary>
  public Compensation Compensations { get; set; } = Compensation.COMP_AIR | Compensation.COMP_MET_FIX;
  public bool Targets_AutoLoadAllTargetsInExeDir { get; set; }
  public List<string> Targets_DllLoadList { get; set; } = new List<string>();
  public int NumSNRBins { get; set; } = 10;
  public DisplayFormat DisplayFormat { get; set; } = DisplayFormat.TheInstance;
  /// <summary>
  /// The folder below which GenerateLogDirectory makes the log folders.
  /// </summary>
  public string LogDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "ClrLogs");
  public bool LastSelfTestFailed { get; set; }
}

/// <summary>
/// The scanner a Session is connected to.
/// </summary>
public class ClrHost {
  public ClrHost(string strHostName, int nPort) {
    HostName = strHostName;
    Port = nPort;
  }

  public string HostName { get; private set; }
  public int Port { get; private set; }
}
}
