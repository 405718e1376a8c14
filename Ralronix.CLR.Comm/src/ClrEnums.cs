namespace Ralronix.CLR.Comm {
using System;

/// <summary>
/// The code a transaction travels under. Requests and their replies share a code; the *NOTIFY
/// codes, STARESCANDATA, LINEARIZEDATA and CHART are intermediate messages that do not end a
/// request. The numbers are this library's own and are shared by both ends of the connection.
/// </summary>
public enum ClrCode {
  CLR_TD_POSCMD = 1,
  CLR_TD_MOVE,
  CLR_TD_MOVE_INCREMENT,
  CLR_TD_GETPOS,
  CLR_TD_POSNOTIFY,
  CLR_TD_AUTOFOCUS,
  CLR_TD_HOMESCANNER,
  CLR_TD_SHUTDOWN,
  CLR_TD_FOCUSSCANNER,
  CLR_TD_GETFOCUSSTATE,
  CLR_TD_GETACTIVEFOCUS,
  CLR_TD_SETFOCUS,
  CLR_TD_GETFOCUSLMTS,
  CLR_TD_SETFOCUSLMTS,
  CLR_TD_ENABLEREDLASERFOCUS,
  CLR_TD_GETCAMFOCUS,
  CLR_TD_SETCAMFOCUS,
  CLR_TD_GETCAMZOOM,
  CLR_TD_SETCAMZOOM,
  CLR_TD_SETCAMZOOMFACTOR,
  CLR_TD_CAMAUTOFOCUS,
  CLR_TD_GETREDLASERINT,
  CLR_TD_SETREDLASERINT,
  CLR_TD_GETSCANNERCFG,
  CLR_TD_SETSCANNERCFG,
  CLR_TD_GETCFGIDS,
  CLR_TD_GROUPBEGIN,
  CLR_TD_GROUPEND,
  CLR_TD_GETVERSION,
  CLR_TD_GETSCANNERINFO,
  CLR_TD_ENVIRONMENT,
  CLR_TD_ENVIRONMENTNOTIFY,
  CLR_TD_GETEXTERNALPROBES,
  CLR_TD_EXTERNALPROBESNOTIFY,
  CLR_TD_GETSIGPROC,
  CLR_TD_SETSIGPROC,
  CLR_TD_LINCMD,
  CLR_TD_LINEARIZEDATA,
  CLR_TD_STOPLINEARIZATION,
  CLR_TD_LINEARIZATIONDONE,
  CLR_TD_QUERYLINEARIZATION,
  CLR_TD_SELFTEST,
  CLR_TD_SETAMPLIFIER,
  CLR_TD_MEASCMD,
  CLR_TD_PVI,
  CLR_TD_SCANDATA,
  CLR_TD_DATACOLLECT,
  CLR_TD_SCANDATANOTIFY,
  CLR_TD_STARESCANDATA,
  CLR_TD_SECTCUT,
  CLR_TD_CHART,
  CLR_TD_STOP,
  CLR_TD_STOPNOTIFY,

  ConnectionTimedOut = 1000,
  KeepAlive,
  KeepAliveReply,
  QueryStatus,
  UpdateStatus,
}

/// <summary>
/// Results and errors. Every error is negative, so a send that returns a transaction ID can be
/// told from a refusal by its sign. The member names are also the keys of the error messages.
/// Success (-10000) is the "no error" value of the dialogs; CLR_S_OK is that of the controller.
/// </summary>
public enum ClrError {
  CLR_S_OK = 0,
  CLR_E_NOCONNECTION = -1,
  CLR_E_ALREADY_BUSY = -2,
  CLR_E_END_TIMEOUT = -3,
  CLR_E_INCOMPLETE = -4,
  CLR_E_INVALID_MEAS_TARGET_TYPE = -5,
  CLR_E_INVALID_PARAMETER = -6,
  CLR_E_USERINTERRUPT = -7,
  CLR_INTERRUPTED = -8,
  ClrErrorCancelled = -9,

  Success = -10000,
}

[Flags]
public enum Compensation {
  COMP_NONE =    0x00,
  COMP_AIR =     0x01,
  COMP_MET_FIX = 0x02,
}

public enum AxisType {
  Azimuth,
  Elevation,
  Focus,
}

public enum ScanDataModel {
  SDM_PROFILE,
  SDM_DOPPLER,
  SDM_RAW,
}

public enum ChartType {
  ScatterOnly,
  lineOnly,
  ScatterWithLines,
  ScatterWithErrorBars,
}
}
