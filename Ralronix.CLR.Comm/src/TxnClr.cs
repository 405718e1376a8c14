/*
 * Defines the payload classes that ClrTransaction.PayloadType picks by code. Each class writes its
 * properties in a fixed order in PackMainData and reads them back in the same order in
 * UnpackMainData, so the two methods must change together. Payloads with arrays or text write a
 * count before the elements. They also override BinarySize so the BytePacker that Txn.ToBytes
 * creates has room for them. Constructors that set defaults matter because Txn.FromBytes skips
 * UnpackMainData on an empty payload, and the new object's values are then what the caller sees.
 */
namespace Ralronix.CLR.Comm {
using System;
using System.Collections.Generic;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;

/// <summary>
/// The payload of a failed reply.
/// </summary>
public class TxnError : Txn {
  /// <summary>
  /// An error frame with an empty payload leaves these values, so the reader sees CLR_S_OK and an
  /// empty string rather than null.
  /// </summary>
  public TxnError() {
    ErrorCode = ClrError.CLR_S_OK;
    ErrorString = "";
  }

  public TxnError(ClrError err, string str) {
    ErrorCode = err;
    ErrorString = str;
  }

  public ClrError ErrorCode {
    get { return _errorCode; }
    set { _errorCode = value; }
  }
  public string ErrorString {
    get { return _strErrorString; }
    set { _strErrorString = value; }
  }

  /// <summary>
  /// The code goes first as an int, then the text packed with a limit of c_nMaxString;
  /// UnpackMainData reads them with the same limit and in the same order.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackInt((int)ErrorCode);
    bp.PackString(ErrorString, c_nMaxString);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    ErrorCode = (ClrError)bu.UnpackInt();
    ErrorString = bu.UnpackString(c_nMaxString);
  }

  private ClrError _errorCode;
  private string _strErrorString;

  private const int c_nMaxString = 256;
}

/// <summary>
/// No data: the code alone says what is asked or done.
/// </summary>
public class TxnUnknown : Txn {
  /// <summary>
  /// Packs nothing, so Txn.ToBytes returns a zero-length array, and FromBytes returns at once on
  /// that empty array without calling UnpackMainData.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
  }
  public override void UnpackMainData(ByteUnpacker bu) {
  }
}

/// <summary>
/// StopTID names the request to stop; zero stops whatever is running.
/// </summary>
public class TxnStop : Txn {
  public int StopTID {
    get { return _nStopTID; }
    set { _nStopTID = value; }
  }

  /// <summary>
  /// The payload is this single int, so the whole frame is the header plus four bytes.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackInt(StopTID);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    StopTID = bu.UnpackInt();
  }

  private int _nStopTID;
}

public class TxnClrSectionCut : Txn {
  /// <summary>
  /// Creating the four points here means a new request or one read from an empty payload holds zero
  /// points rather than null; PackAzElRange would also write zeros for a null point.
  /// </summary>
  public TxnClrSectionCut() {
    PlaneNormal = new AzElRange();
    PlanePoint = new AzElRange();
    ScanStart = new AzElRange();
    ScanEnd = new AzElRange();
  }

  public AzElRange PlaneNormal {
    get { return _aerPlaneNormal; }
    set { _aerPlaneNormal = value; }
  }
  public AzElRange PlanePoint {
    get { return _aerPlanePoint; }
    set { _aerPlanePoint = value; }
  }
  public AzElRange ScanStart {
    get { return _aerScanStart; }
    set { _aerScanStart = value; }
  }
  public AzElRange ScanEnd {
    get { return _aerScanEnd; }
    set { _aerScanEnd = value; }
  }
  public double QualityThreshold {
    get { return _rQualityThreshold; }
    set { _rQualityThreshold = value; }
  }
  public float Spare1 {
    get { return _rSpare1; }
    set { _rSpare1 = value; }
  }
  public float MoveIncrementDist {
    get { return _rMoveIncrementDist; }
    set { _rMoveIncrementDist = value; }
  }
  public float ChordHeightLimit {
    get { return _rChordHeightLimit; }
    set { _rChordHeightLimit = value; }
  }
  public float MaxContigLowQual {
    get { return _rMaxContigLowQual; }
    set { _rMaxContigLowQual = value; }
  }
  public int MaxPointsToMeasure {
    get { return _nMaxPointsToMeasure; }
    set { _nMaxPointsToMeasure = value; }
  }
  public Compensation Compensation {
    get { return _compensation; }
    set { _compensation = value; }
  }

  /// <summary>
  /// Layout: four points of three doubles each (96 bytes), the threshold double, four floats, the
  /// point count int and the compensation enum. UnpackMainData follows the same order, and moving
  /// any field shifts every field after it.
  /// </summary>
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

  private AzElRange _aerPlaneNormal, _aerPlanePoint, _aerScanStart, _aerScanEnd;
  private double _rQualityThreshold;
  private float _rSpare1, _rMoveIncrementDist, _rChordHeightLimit, _rMaxContigLowQual;
  private int _nMaxPointsToMeasure;
  private Compensation _compensation;
}

/// <summary>
/// A line scan request (SCANDATA for profile and Doppler scans, DATACOLLECT otherwise).
/// </summary>
public class TxnClrScan : Txn {
  public ScanDataModel ScanType {
    get { return _scanType; }
    set { _scanType = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackEnum((int)ScanType);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    ScanType = (ScanDataModel)bu.UnpackEnum();
  }

  private ScanDataModel _scanType;
}

/// <summary>
/// A chunk of scanned points, each with its surface vector and quality.
/// </summary>
public class TxnClrScanData : Txn {
  public AzElRangeVectorQuality[] ScanData {
    get { return _scanData; }
    set { _scanData = value; }
  }

  /// <summary>
  /// Each point packs two AzElRange values of three doubles plus a quality double: 7 × 8 = 56
  /// bytes. With 3 points the room is 4 + 3 × 56 = 172 bytes.
  /// </summary>
  public override int BinarySize {
    get { return 4 + ((ScanData == null) ? 0 : ScanData.Length * 56); }
  }
  public override void PackMainData(BytePacker bp) {
    // -1 marks a null array, so the reader gets null back; an empty array packs as 0 and comes
    // back empty.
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
    // For a negative count the array stays null and the loop below does not run.
    ScanData = (n < 0) ? null : new AzElRangeVectorQuality[n];
    for (int i = 0; i < n; i++) {
      AzElRange pt = UnpackAzElRange(bu);
      AzElRange pt2 = UnpackAzElRange(bu);
      // Point is read before Point2 and the quality last, the order PackMainData writes them in.
      ScanData[i] = new AzElRangeVectorQuality(pt, pt2, bu.UnpackDouble());
    }
  }

  private AzElRangeVectorQuality[] _scanData;
}

/// <summary>
/// A chunk of points measured while staring.
/// </summary>
public class TxnClrStareScanData : Txn {
  public AzElRangeQuality[] ScanData {
    get { return _scanData; }
    set { _scanData = value; }
  }

  public override int BinarySize {
    // Each point is four doubles, 32 bytes; 3 points need 4 + 96 = 100 bytes.
    get { return 4 + ((ScanData == null) ? 0 : ScanData.Length * 32); }
  }
  public override void PackMainData(BytePacker bp) {
    // A null array packs as count 0, so the reader gets an empty array, not null.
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
      // The first three doubles form the AzElRange and the fourth is the quality, the order
      // PackMainData writes them in.
      ScanData[i] = new AzElRangeQuality(UnpackAzElRange(bu), bu.UnpackDouble());
    }
  }

  private AzElRangeQuality[] _scanData;
}

/// <summary>
/// A chart the scanner sends unasked, such as the IR power spectrum.
/// </summary>
public class TxnClrChart : Txn {
  public string Title {
    get { return _strTitle; }
    set { _strTitle = value; }
  }
  public string XLabel {
    get { return _strXLabel; }
    set { _strXLabel = value; }
  }
  public string YLabel {
    get { return _strYLabel; }
    set { _strYLabel = value; }
  }
  public float[] X {
    get { return _rX; }
    set { _rX = value; }
  }
  public float[] Y {
    get { return _rY; }
    set { _rY = value; }
  }
  public double YMin {
    get { return _rYMin; }
    set { _rYMin = value; }
  }
  public double YMax {
    get { return _rYMax; }
    set { _rYMax = value; }
  }
  public bool AutoScale {
    get { return _bAutoScale; }
    set { _bAutoScale = value; }
  }
  public ChartType ChartType {
    get { return _chartType; }
    set { _chartType = value; }
  }

  public override int BinarySize {
    // Three labels of up to c_nMaxString each, 32 bytes for the fixed fields and four bytes per
    // float. With 10 values in X and 10 in Y: 192 + 32 + 80 = 304 bytes.
    get { return 3 * c_nMaxString + 32 + 4 * (X.Length + Y.Length); }
  }
  /// <summary>
  /// The three labels come first, then X and Y, each as a count followed by its floats, then the
  /// fixed fields; UnpackMainData depends on this order.
  /// </summary>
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

  /// <summary>
  /// Writes the count before the elements, so an empty array packs as a single 0; UnpackFloats
  /// reads the count to size the array, then fills it.
  /// </summary>
  private static void PackFloats(BytePacker bp, float[] arr) {
    bp.PackInt(arr.Length);
    foreach (float f in arr) bp.PackFloat(f);
  }
  private static float[] UnpackFloats(ByteUnpacker bu) {
    float[] arr = new float[bu.UnpackInt()];
    for (int i = 0; i < arr.Length; i++) arr[i] = bu.UnpackFloat();
    return arr;
  }

  private string _strTitle, _strXLabel, _strYLabel;
  // X and Y stay null until set: ChartCtrl draws no series for a new, empty chart.
  private float[] _rX, _rY;
  private double _rYMin, _rYMax;
  private bool _bAutoScale;
  private ChartType _chartType;

  private const int c_nMaxString = 64;
}

/// <summary>
/// Signal processing settings. Set tells the scanner to apply them rather than report them.
/// </summary>
public class TxnClrSigProc : Txn {
  /// <summary>
  /// The same class carries both GETSIGPROC and SETSIGPROC, so the flag, not the code alone, marks
  /// the values as ones to apply.
  /// </summary>
  public bool Set {
    get { return _bSet; }
    set { _bSet = value; }
  }
  public uint Stacking {
    get { return _nStacking; }
    set { _nStacking = value; }
  }

  /// <summary>
  /// Set is packed first, then Stacking as an unsigned int.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackBOOL(Set);
    bp.PackUInt(Stacking);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Set = bu.UnpackBOOL();
    Stacking = bu.UnpackUInt();
  }

  private bool _bSet;
  private uint _nStacking;
}

/// <summary>
/// Shared by the focus scanner, get focus state, get active focus and set focus codes.
/// </summary>
public class TxnClrFocusStage : Txn {
  public LaserType LaserType {
    get { return _laserType; }
    set { _laserType = value; }
  }
  public int CurrentFocus {
    get { return _nCurrentFocus; }
    set { _nCurrentFocus = value; }
  }
  /// <summary>
  /// Focus at the current range instead of at CurrentFocus.
  /// </summary>
  public bool UseRange {
    get { return _bUseRange; }
    set { _bUseRange = value; }
  }

  /// <summary>
  /// Laser type enum, focus int, then the UseRange flag; UnpackMainData reads them in this order.
  /// </summary>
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

  private LaserType _laserType;
  private int _nCurrentFocus;
  private bool _bUseRange;
}

/// <summary>
/// Carries both the request and the reply of the get and set focus limits codes, as two doubles,
/// minimum first.
/// </summary>
public class TxnClrFocusLimits : Txn {
  public double MinLimit {
    get { return _rMinLimit; }
    set { _rMinLimit = value; }
  }
  public double MaxLimit {
    get { return _rMaxLimit; }
    set { _rMaxLimit = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(MinLimit);
    bp.PackDouble(MaxLimit);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    MinLimit = bu.UnpackDouble();
    MaxLimit = bu.UnpackDouble();
  }

  private double _rMinLimit, _rMaxLimit;
}

/// <summary>
/// Used for both reading and setting the camera focus: one double.
/// </summary>
public class TxnClrCameraFocus : Txn {
  public double CameraFocus {
    get { return _rCameraFocus; }
    set { _rCameraFocus = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(CameraFocus);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    CameraFocus = bu.UnpackDouble();
  }

  private double _rCameraFocus;
}

/// <summary>
/// Used for both reading and setting the camera zoom: one double.
/// </summary>
public class TxnClrCameraZoom : Txn {
  public double CameraZoom {
    get { return _rCameraZoom; }
    set { _rCameraZoom = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(CameraZoom);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    CameraZoom = bu.UnpackDouble();
  }

  private double _rCameraZoom;
}

/// <summary>
/// Only the set zoom factor code uses this class.
/// </summary>
public class TxnClrCameraZoomFactor : Txn {
  public double CameraZoomFactor {
    get { return _rCameraZoomFactor; }
    set { _rCameraZoomFactor = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(CameraZoomFactor);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    CameraZoomFactor = bu.UnpackDouble();
  }

  private double _rCameraZoomFactor;
}

/// <summary>
/// The camera autofocus code carries just this flag.
/// </summary>
public class TxnClrCameraAutoFocus : Txn {
  public bool AutoFocusEnabled {
    get { return _bAutoFocusEnabled; }
    set { _bAutoFocusEnabled = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackBOOL(AutoFocusEnabled);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    AutoFocusEnabled = bu.UnpackBOOL();
  }

  private bool _bAutoFocusEnabled;
}

/// <summary>
/// A configuration travels as the text of its file. File asks the scanner for the file rather
/// than its cached copy.
/// </summary>
public class TxnClrConfiguration : Txn {
  /// <summary>
  /// Also picks the template that UnpackMainData reads the text over.
  /// </summary>
  public ConfigType Type {
    get { return _type; }
    set { _type = value; }
  }
  public bool File {
    get { return _bFile; }
    set { _bFile = value; }
  }
  public CfgObj ConfigData {
    get { return _configData; }
    set { _configData = value; }
  }

  public override int BinarySize {
    // 12 bytes cover the type enum, the File flag and the length int, four bytes each as in the
    // frame header. The text adds one byte per character, because the ASCII encoding writes one
    // byte for each char.
    get { return 12 + ((ConfigData == null) ? 0 : ConfigData.ToString().Length); }
  }
  public override void PackMainData(BytePacker bp) {
    string str = (ConfigData == null) ? null : ConfigData.ToString();
    bp.PackEnum((int)Type);
    bp.PackBOOL(File);
    // -1 marks a missing configuration, so the reader leaves ConfigData null; otherwise the length
    // counts the ASCII bytes that follow.
    bp.PackInt((str == null) ? -1 : str.Length);
    if (str != null) bp.PackBytes(System.Text.Encoding.ASCII.GetBytes(str));
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Type = (ConfigType)bu.UnpackEnum();
    File = bu.UnpackBOOL();
    int nLen = bu.UnpackInt();
    // Cleared first, so a negative length leaves null rather than the object held before this
    // read.
    ConfigData = null;
    if (nLen < 0) return;
    // The text is read over the template of its type, as a configuration file is.
    CfgGeneric cfg = new CfgGeneric(Type, c_nCfgMajor, c_nCfgMinor, c_nCfgRev);
    // Reads exactly the nLen bytes the sender wrote after its count.
    cfg.FromString(System.Text.Encoding.ASCII.GetString(bu.UnpackBytes(nLen)));
    ConfigData = cfg;
  }

  private ConfigType _type;
  private bool _bFile;
  private CfgObj _configData;

  // The configuration version the text is written for; from 5.1.6 on every entry is written.
  private const uint c_nCfgMajor = 5, c_nCfgMinor = 1, c_nCfgRev = 6;
}

/// <summary>
/// The configuration types the scanner holds.
/// </summary>
public class TxnConfigIds : Txn {
  /// <summary>
  /// Starting with an empty array lets PackMainData read Length on a new instance, and lets an
  /// empty payload read back as no types rather than null.
  /// </summary>
  public TxnConfigIds() {
    Ids = new ConfigType[0];
  }

  public ConfigType[] Ids {
    get { return _ids; }
    set { _ids = value; }
  }

  public override void PackMainData(BytePacker bp) {
    // Count first, then one enum per type; UnpackMainData sizes its array from that count.
    bp.PackInt(Ids.Length);
    foreach (ConfigType ct in Ids) bp.PackEnum((int)ct);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Ids = new ConfigType[bu.UnpackInt()];
    for (int i = 0; i < Ids.Length; i++) Ids[i] = (ConfigType)bu.UnpackEnum();
  }

  private ConfigType[] _ids;
}

/// <summary>
/// Shared by the get and set red laser intensity codes: one int.
/// </summary>
public class TxnLaserIntensity : Txn {
  public int Intensity {
    get { return _nIntensity; }
    set { _nIntensity = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Intensity);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Intensity = bu.UnpackInt();
  }

  private int _nIntensity;
}

/// <summary>
/// The enable red laser focus code carries just this flag.
/// </summary>
public class TxnClrEnableRedLaserFocus : Txn {
  public bool Enable {
    get { return _bEnable; }
    set { _bEnable = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackBOOL(Enable);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Enable = bu.UnpackBOOL();
  }

  private bool _bEnable;
}

public class TxnClrSetAmp : Txn {
  public AxisType Axis {
    get { return _axis; }
    set { _axis = value; }
  }
  public bool MotorEnabled {
    get { return _bMotorEnabled; }
    set { _bMotorEnabled = value; }
  }

  /// <summary>
  /// Axis enum first, then the motor flag; UnpackMainData reads the same order.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackEnum((int)Axis);
    bp.PackBOOL(MotorEnabled);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Axis = (AxisType)bu.UnpackEnum();
    MotorEnabled = bu.UnpackBOOL();
  }

  private AxisType _axis;
  private bool _bMotorEnabled;
}

/// <summary>
/// The scanner's environment sensors: temperatures in degrees Celsius, pressure in hPa,
/// relative humidity in percent.
/// </summary>
public class TxnClrEnvironment : Txn {
  public double TemperatureHead {
    get { return _rTemperatureHead; }
    set { _rTemperatureHead = value; }
  }
  public double TemperatureAir {
    get { return _rTemperatureAir; }
    set { _rTemperatureAir = value; }
  }
  public double Pressure {
    get { return _rPressure; }
    set { _rPressure = value; }
  }
  public double Humidity {
    get { return _rHumidity; }
    set { _rHumidity = value; }
  }

  /// <summary>
  /// Four doubles, 32 bytes, in this order: head temperature, air temperature, pressure, humidity.
  /// </summary>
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

  private double _rTemperatureHead, _rTemperatureAir, _rPressure, _rHumidity;
}

/// <summary>
/// The readings of the external temperature probes, in degrees Celsius.
/// </summary>
public class TxnClrExtProbes : Txn {
  /// <summary>
  /// Starting with an empty array lets PackMainData read Length on a new instance, and lets an
  /// empty payload read back as no probes rather than null.
  /// </summary>
  public TxnClrExtProbes() {
    Temperatures = new double[0];
  }

  public double[] Temperatures {
    get { return _rTemperatures; }
    set { _rTemperatures = value; }
  }

  /// <summary>
  /// Count first, then one double per probe.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Temperatures.Length);
    foreach (double r in Temperatures) bp.PackDouble(r);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Temperatures = new double[bu.UnpackInt()];
    for (int i = 0; i < Temperatures.Length; i++) Temperatures[i] = bu.UnpackDouble();
  }

  private double[] _rTemperatures;
}

public class TxnClrScannerInfo : Txn {
  public string SerialNumber {
    get { return _strSerialNumber; }
    set { _strSerialNumber = value; }
  }
  public HostType HostType {
    get { return _hostType; }
    set { _hostType = value; }
  }

  /// <summary>
  /// The serial number is packed with a limit of c_nMaxString, then the host type enum.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackString(SerialNumber, c_nMaxString);
    bp.PackEnum((int)HostType);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    SerialNumber = bu.UnpackString(c_nMaxString);
    HostType = (HostType)bu.UnpackEnum();
  }

  private string _strSerialNumber;
  private HostType _hostType;

  private const int c_nMaxString = 32;
}

/// <summary>
/// Progress of a linearization: Step of Steps done.
/// </summary>
public class TxnClrLinearization : Txn {
  /// <summary>
  /// Used for both the linearization command and its progress data codes: two ints, Step before
  /// Steps.
  /// </summary>
  public int Step {
    get { return _nStep; }
    set { _nStep = value; }
  }
  public int Steps {
    get { return _nSteps; }
    set { _nSteps = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Step);
    bp.PackInt(Steps);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Step = bu.UnpackInt();
    Steps = bu.UnpackInt();
  }

  private int _nStep, _nSteps;
}

public class TxnClrQueryLinearization : Txn {
  /// <summary>
  /// With no explicit values these are 0, 1 and 2 and travel as those ints, so reordering the
  /// members changes what the scanner's numbers mean.
  /// </summary>
  public enum LinState {
    Idle,
    Running,
    Done,
  }

  public LinState State {
    get { return _state; }
    set { _state = value; }
  }

  /// <summary>
  /// The state travels as a single enum int.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackEnum((int)State);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    State = (LinState)bu.UnpackEnum();
  }

  private LinState _state;
}

/// <summary>
/// The reply to CLR_TD_SELFTEST: the thresholds and nominal values the self test judges by.
/// </summary>
public class TxnClrSelfTest : Txn {
  /// <summary>
  /// UnpackMainData writes into the existing Constants object rather than replacing it, so it must
  /// exist before any reply is read.
  /// </summary>
  public TxnClrSelfTest() {
    Constants = new SelfTestConstants();
  }

  public SelfTestConstants Constants {
    get { return _constants; }
    set { _constants = value; }
  }

  /// <summary>
  /// Six doubles, 48 bytes, in the order UnpackMainData reads them back.
  /// </summary>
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

  private SelfTestConstants _constants;
}
}
