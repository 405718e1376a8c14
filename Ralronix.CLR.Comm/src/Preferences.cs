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
  public int Port {
    get { return _nPort; }
    set { _nPort = value; }
  }
  /// <summary>
  /// How long SendTxnBlock waits for the reply, in milliseconds.
  /// </summary>
  public int BlockTimeout {
    get { return _nBlockTimeout; }
    set { _nBlockTimeout = value; }
  }
  /// <summary>
  /// The compensations every positioning and measuring request asks for.
  /// </summary>
  public Compensation Compensations {
    get { return _compensations; }
    set { _compensations = value; }
  }
  public bool Targets_AutoLoadAllTargetsInExeDir {
    get { return _bAutoLoadAllTargetsInExeDir; }
    set { _bAutoLoadAllTargetsInExeDir = value; }
  }
  public List<string> Targets_DllLoadList {
    get { return _arrDllLoadList; }
    set { _arrDllLoadList = value; }
  }
  public int NumSNRBins {
    get { return _nNumSNRBins; }
    set { _nNumSNRBins = value; }
  }
  public DisplayFormat DisplayFormat {
    get { return _displayFormat; }
    set { _displayFormat = value; }
  }
  /// <summary>
  /// The folder below which GenerateLogDirectory makes the log folders.
  /// </summary>
  public string LogDirectory {
    get { return _strLogDirectory; }
    set { _strLogDirectory = value; }
  }
  public bool LastSelfTestFailed {
    get { return _bLastSelfTestFailed; }
    set { _bLastSelfTestFailed = value; }
  }

  private int _nPort = 7500;
  private int _nBlockTimeout = 30000;
  private Compensation _compensations = Compensation.COMP_AIR | Compensation.COMP_MET_FIX;
  private bool _bAutoLoadAllTargetsInExeDir;
  private List<string> _arrDllLoadList = new List<string>();
  private int _nNumSNRBins = 10;
  private DisplayFormat _displayFormat = DisplayFormat.TheInstance;
  private string _strLogDirectory = Path.Combine(Path.GetTempPath(), "ClrLogs");
  private bool _bLastSelfTestFailed;
}

/// <summary>
/// The scanner a Session is connected to.
/// </summary>
public class ClrHost {
  public ClrHost(string strHostName, int nPort) {
    _strHostName = strHostName;
    _nPort = nPort;
  }

  public string HostName {
    get { return _strHostName; }
  }
  public int Port {
    get { return _nPort; }
  }

  private string _strHostName;
  private int _nPort;
}
}
