namespace Ralronix.CLR.Comm {
using System;
using System.Collections.Generic;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;

/// <summary>
/// The payload of a failed reply.
/// </summary>
public class TxnError : Txn {
  public TxnError() {
    ErrorCode = ClrError.CLR_S_OK;
    ErrorString = "";
  }

  public TxnError(ClrError err, string str) {
    ErrorCode = err;
    ErrorString = str;
  }

  public ClrError ErrorCode { get; set; }
  public string ErrorString { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt((int)ErrorCode);
    bp.PackString(ErrorString, c_nMaxString);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    ErrorCode = (ClrError)bu.UnpackInt();
    ErrorString = bu.UnpackString(c_nMaxString);
  }

  private const int c_nMaxString = 256;
}

/// <summary>
/// No data: the code alone says what is asked or done.
/// </summary>
public class TxnUnknown : Txn {
  public override void PackMainData(BytePacker bp) {
  }
  public override void UnpackMainData(ByteUnpacker bu) {
  }
}

/// <summary>
/// StopTID names the request to stop; zero stops whatever is running.
/// </summary>
public class TxnStop : Txn {
  public int StopTID { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt(StopTID);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    StopTID = bu.UnpackInt();
  }
}

public class TxnClrSectionCut : Txn {
  public TxnClrSectionCut() {
    PlaneNormal = new AzElRange();
    PlanePoint = new AzElRange();
    ScanStart = new AzElRange();
    ScanEnd = new AzElRange();
  }

  public AzElRange PlaneNormal { get; set; }
  public AzElRange PlanePoint { get; set; }
  public AzElRange ScanStart { get; set; }
  public AzElRange ScanEnd { get; set; }
  public double QualityThreshold { get; set; }
  public float Spare1 { get; set; }
  public float MoveIncrementDist { get; set; }
  public float ChordHeightLimit { get; set; }
  public float MaxContigLowQual { get; set; }
  public int MaxPointsToMeasure { get; set; }
  public Compensation Compensation { get; set; }

  public override void PackMainData(BytePacker bp) {
    PackAzElRange(bp, PlaneNormal);
    PackAzElRange(bp, PlanePoint);
    PackAzElRange(bp, ScanStart);
    PackAzElRange(bp, ScanEnd);
    bp.PackDouble(QualityThreshold);
    bp.PackFloat(Spare1);
    bp.PackFloat(MoveIncrementDist);
    bp.PackFloat(ChordHeightLimit);
    bp.PackFloat(MaxContigLowQual);
    bp.PackInt(MaxPointsToMeasure);
    bp.PackEnum((int)Compensation);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    PlaneNormal = UnpackAzElRange(bu);
    PlanePoint = UnpackAzElRange(bu);
    ScanStart = UnpackAzElRange(bu);
    ScanEnd = UnpackAzElRange(bu);
    QualityThreshold = bu.UnpackDouble();
    Spare1 = bu.UnpackFloat();
    MoveIncrementDist = bu.UnpackFloat();
    ChordHeightLimit = bu.UnpackFloat();
    MaxContigLowQual = bu.UnpackFloat();
    MaxPointsToMeasure = bu.UnpackInt();
    Compensation = (Compensation)bu.UnpackEnum();
  }
}

/// <summary>
/// A line scan request (SCANDATA for profile and Doppler scans, DATACOLLECT otherwise).
/// </summary>
public class TxnClrScan : Txn {
  public ScanDataModel ScanType { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackEnum((int)ScanType);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    ScanType = (ScanDataModel)bu.UnpackEnum();
  }
}

/// <summary>
/// A chunk of scanned points, each with its surface vector and quality.
/// </summary>
public class TxnClrScanData : Txn {
  public AzElRangeVectorQuality[] ScanData { get; set; }

  public override int BinarySize {
    get { return 4 + ((ScanData == null) ? 0 : ScanData.Length * 56); }
  }
  public override void PackMainData(BytePacker bp) {
    bp.PackInt((ScanData == null) ? -1 : ScanData.Length);
    if (ScanData == null) return;
    foreach (AzElRangeVectorQuality aer in ScanData) {
      PackAzElRange(bp, aer.Point);
      PackAzElRange(bp, aer.Point2);
      bp.PackDouble(aer.Quality);
    }
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    int n = bu.UnpackInt();
    ScanData = (n < 0) ? null : new AzElRangeVectorQuality[n];
    for (int i = 0; i < n; i++) {
      AzElRange pt = UnpackAzElRange(bu);
      AzElRange pt2 = UnpackAzElRange(bu);
      ScanData[i] = new AzElRangeVectorQuality(pt, pt2, bu.UnpackDouble());
    }
  }
}

/// <summary>
/// A chunk of points measured while staring.
/// </summary>
public class TxnClrStareScanData : Txn {
  public AzElRangeQuality[] ScanData { get; set; }

  public override int BinarySize {
    get { return 4 + ((ScanData == null) ? 0 : ScanData.Length * 32); }
  }
  public override void PackMainData(BytePacker bp) {
    bp.PackInt((ScanData == null) ? 0 : ScanData.Length);
    if (ScanData == null) return;
    foreach (AzElRangeQuality aer in ScanData) {
      bp.PackDouble(aer.Az);
      bp.PackDouble(aer.El);
      bp.PackDouble(aer.Range);
      bp.PackDouble(aer.Quality);
    }
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    ScanData = new AzElRangeQuality[bu.UnpackInt()];
    for (int i = 0; i < ScanData.Length; i++) {
      ScanData[i] = new AzElRangeQuality(UnpackAzElRange(bu), bu.UnpackDouble());
    }
  }
}

/// <summary>
/// A chart the scanner sends unasked, such as the IR power spectrum.
/// </summary>
public class TxnClrChart : Txn {
  // X and Y stay null until set: ChartCtrl draws no series for a new, empty chart.
  public string Title { get; set; }
  public string XLabel { get; set; }
  public string YLabel { get; set; }
  public float[] X { get; set; }
  public float[] Y { get; set; }
  public double YMin { get; set; }
  public double YMax { get; set; }
  public bool AutoScale { get; set; }
  public ChartType ChartType { get; set; }

  public override int BinarySize {
    get { return 3 * c_nMaxString + 32 + 4 * (X.Length + Y.Length); }
  }
  public override void PackMainData(BytePacker bp) {
    bp.PackString(Title, c_nMaxString);
    bp.PackString(XLabel, c_nMaxString);
    bp.PackString(YLabel, c_nMaxString);
    PackFloats(bp, X);
    PackFloats(bp, Y);
    bp.PackDouble(YMin);
    bp.PackDouble(YMax);
    bp.PackBOOL(AutoScale);
    bp.PackEnum((int)ChartType);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Title = bu.UnpackString(c_nMaxString);
    XLabel = bu.UnpackString(c_nMaxString);
    YLabel = bu.UnpackString(c_nMaxString);
    X = UnpackFloats(bu);
    Y = UnpackFloats(bu);
    YMin = bu.UnpackDouble();
    YMax = bu.UnpackDouble();
    AutoScale = bu.UnpackBOOL();
    ChartType = (ChartType)bu.UnpackEnum();
  }

  private static void PackFloats(BytePacker bp, float[] arr) {
    bp.PackInt(arr.Length);
    foreach (float f in arr) bp.PackFloat(f);
  }
  private static float[] UnpackFloats(ByteUnpacker bu) {
    float[] arr = new float[bu.UnpackInt()];
    for (int i = 0; i < arr.Length; i++) arr[i] = bu.UnpackFloat();
    return arr;
  }

  private const int c_nMaxString = 64;
}

/// <summary>
/// Signal processing settings. Set tells the scanner to apply them rather than report them.
/// </summary>
public class TxnClrSigProc : Txn {
  public bool Set { get; set; }
  public uint Stacking { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackBOOL(Set);
    bp.PackUInt(Stacking);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Set = bu.UnpackBOOL();
    Stacking = bu.UnpackUInt();
  }
}

public class TxnClrFocusStage : Txn {
  public LaserType LaserType { get; set; }
  public int CurrentFocus { get; set; }
  /// <summary>
  /// Focus at the current range instead of at CurrentFocus.
  /// </summary>
  public bool UseRange { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackEnum((int)LaserType);
    bp.PackInt(CurrentFocus);
    bp.PackBOOL(UseRange);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    LaserType = (LaserType)bu.UnpackEnum();
    CurrentFocus = bu.UnpackInt();
    UseRange = bu.UnpackBOOL();
  }
}

public class TxnClrFocusLimits : Txn {
  public double MinLimit { get; set; }
  public double MaxLimit { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(MinLimit);
    bp.PackDouble(MaxLimit);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    MinLimit = bu.UnpackDouble();
    MaxLimit = bu.UnpackDouble();
  }
}

public class TxnClrCameraFocus : Txn {
  public double CameraFocus { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(CameraFocus);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    CameraFocus = bu.UnpackDouble();
  }
}

public class TxnClrCameraZoom : Txn {
  public double CameraZoom { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(CameraZoom);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    CameraZoom = bu.UnpackDouble();
  }
}

public class TxnClrCameraZoomFactor : Txn {
  public double CameraZoomFactor { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(CameraZoomFactor);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    CameraZoomFactor = bu.UnpackDouble();
  }
}

public class TxnClrCameraAutoFocus : Txn {
  public bool AutoFocusEnabled { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackBOOL(AutoFocusEnabled);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    AutoFocusEnabled = bu.UnpackBOOL();
  }
}

/// <summary>
/// A configuration travels as the text of its file. File asks the scanner for the file rather
/// than its cached copy.
/// </summary>
public class TxnClrConfiguration : Txn {
  public ConfigType Type { get; set; }
  public bool File { get; set; }
  public CfgObj ConfigData { get; set; }

  public override int BinarySize {
    get { return 12 + ((ConfigData == null) ? 0 : ConfigData.ToString().Length); }
  }
  public override void PackMainData(BytePacker bp) {
    string str = (ConfigData == null) ? null : ConfigData.ToString();
    bp.PackEnum((int)Type);
    bp.PackBOOL(File);
    bp.PackInt((str == null) ? -1 : str.Length);
    if (str != null) bp.PackBytes(System.Text.Encoding.ASCII.GetBytes(str));
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Type = (ConfigType)bu.UnpackEnum();
    File = bu.UnpackBOOL();
    int nLen = bu.UnpackInt();
    ConfigData = null;
    if (nLen < 0) return;
    // The text is read over the template of its type, as a configuration file is.
    CfgGeneric cfg = new CfgGeneric(Type, c_nCfgMajor, c_nCfgMinor, c_nCfgRev);
    cfg.FromString(System.Text.Encoding.ASCII.GetString(bu.UnpackBytes(nLen)));
    ConfigData = cfg;
  }

  // The configuration version the text is written for; from 5.1.6 on every entry is written.
  private const uint c_nCfgMajor = 5, c_nCfgMinor = 1, c_nCfgRev = 6;
}

/// <summary>
/// The configuration types the scanner holds.
/// </summary>
public class TxnConfigIds : Txn {
  public TxnConfigIds() {
    Ids = new ConfigType[0];
  }

  public ConfigType[] Ids { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Ids.Length);
    foreach (ConfigType ct in Ids) bp.PackEnum((int)ct);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Ids = new ConfigType[bu.UnpackInt()];
    for (int i = 0; i < Ids.Length; i++) Ids[i] = (ConfigType)bu.UnpackEnum();
  }
}

public class TxnLaserIntensity : Txn {
  public int Intensity { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Intensity);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Intensity = bu.UnpackInt();
  }
}

public class TxnClrEnableRedLaserFocus : Txn {
  public bool Enable { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackBOOL(Enable);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Enable = bu.UnpackBOOL();
  }
}

public class TxnClrSetAmp : Txn {
  public AxisType Axis { get; set; }
  public bool MotorEnabled { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackEnum((int)Axis);
    bp.PackBOOL(MotorEnabled);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Axis = (AxisType)bu.UnpackEnum();
    MotorEnabled = bu.UnpackBOOL();
  }
}

/// <summary>
/// The scanner's environment sensors: temperatures in degrees Celsius, pressure in hPa,
/// relative humidity in percent.
/// </summary>
public class TxnClrEnvironment : Txn {
  public double TemperatureHead { get; set; }
  public double TemperatureAir { get; set; }
  public double Pressure { get; set; }
  public double Humidity { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(TemperatureHead);
    bp.PackDouble(TemperatureAir);
    bp.PackDouble(Pressure);
    bp.PackDouble(Humidity);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    TemperatureHead = bu.UnpackDouble();
    TemperatureAir = bu.UnpackDouble();
    Pressure = bu.UnpackDouble();
    Humidity = bu.UnpackDouble();
  }
}

/// <summary>
/// The readings of the external temperature probes, in degrees Celsius.
/// </summary>
public class TxnClrExtProbes : Txn {
  public TxnClrExtProbes() {
    Temperatures = new double[0];
  }

  public double[] Temperatures { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Temperatures.Length);
    foreach (double r in Temperatures) bp.PackDouble(r);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Temperatures = new double[bu.UnpackInt()];
    for (int i = 0; i < Temperatures.Length; i++) Temperatures[i] = bu.UnpackDouble();
  }
}

public class TxnClrScannerInfo : Txn {
  public string SerialNumber { get; set; }
  public HostType HostType { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackString(SerialNumber, c_nMaxString);
    bp.PackEnum((int)HostType);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    SerialNumber = bu.UnpackString(c_nMaxString);
    HostType = (HostType)bu.UnpackEnum();
  }

  private const int c_nMaxString = 32;
}

/// <summary>
/// Progress of a linearization: Step of Steps done.
/// </summary>
public class TxnClrLinearization : Txn {
  public int Step { get; set; }
  public int Steps { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Step);
    bp.PackInt(Steps);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Step = bu.UnpackInt();
    Steps = bu.UnpackInt();
  }
}

public class TxnClrQueryLinearization : Txn {
  public enum LinState {
    Idle,
    Running,
    Done,
  }

  public LinState State { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackEnum((int)State);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    State = (LinState)bu.UnpackEnum();
  }
}

/// <summary>
/// The reply to CLR_TD_SELFTEST: the thresholds and nominal values the self test judges by.
/// </summary>
public class TxnClrSelfTest : Txn {
  public TxnClrSelfTest() {
    Constants = new SelfTestConstants();
  }

  public SelfTestConstants Constants { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(Constants.OffsetStdDevThreshold);
    bp.PackDouble(Constants.MeanQualityThreshold);
    bp.PackDouble(Constants.RefArmQualityThreshold);
    bp.PackDouble(Constants.OffsetDeltaThreshold);
    bp.PackDouble(Constants.RefArmNominal);
    bp.PackDouble(Constants.MirrorOffset);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Constants.OffsetStdDevThreshold = bu.UnpackDouble();
    Constants.MeanQualityThreshold = bu.UnpackDouble();
    Constants.RefArmQualityThreshold = bu.UnpackDouble();
    Constants.OffsetDeltaThreshold = bu.UnpackDouble();
    Constants.RefArmNominal = bu.UnpackDouble();
    Constants.MirrorOffset = bu.UnpackDouble();
  }
}
}
