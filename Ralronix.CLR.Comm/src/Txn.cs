namespace Ralronix.CLR.Comm {
using System;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;

/// <summary>
/// The payload of a transaction. It holds no code, ID or status: those travel in the header that
/// ClrTransaction writes in front of it. The fields are packed in native byte order with
/// BytePacker, as PackMainData writes them.
/// </summary>
public abstract class Txn : IBinaryMsg {
  public abstract void PackMainData(BytePacker bp);
  public abstract void UnpackMainData(ByteUnpacker bu);

  /// <summary>
  /// The room the packer is given; the bytes sent are cut to what PackMainData wrote. Payloads
  /// holding arrays or text override it.
  /// </summary>
  public virtual int BinarySize {
    get { return c_nBinarySize; }
  }

  public byte[] ToBytes() {
    BytePacker bp = new BytePacker(BinarySize);
    int nLen = 0;
    byte[] bytes;
    try {
      PackMainData(bp);
      nLen = bp.Location;
    }
    finally {
      // Close must run even when packing throws, so the buffer is unpinned at once.
      bytes = bp.Bytes();
    }
    byte[] result = new byte[nLen];
    Array.Copy(bytes, result, nLen);
    return result;
  }

  /// <summary>
  /// An empty array leaves the defaults: requests without data (sent as TxnUnknown) are read
  /// this way under the payload class of their code.
  /// </summary>
  public void FromBytes(byte[] bytes) {
    if (bytes.Length == 0) return;
    ByteUnpacker bu = new ByteUnpacker(bytes);
    try {
      UnpackMainData(bu);
    }
    finally {
      bu.Close();
    }
  }

  protected static void PackAzElRange(BytePacker bp, AzElRange aer) {
    bp.PackDouble(aer == null ? 0.0 : aer.Az);
    bp.PackDouble(aer == null ? 0.0 : aer.El);
    bp.PackDouble(aer == null ? 0.0 : aer.Range);
  }

  protected static AzElRange UnpackAzElRange(ByteUnpacker bu) {
    double rAz = bu.UnpackDouble();
    double rEl = bu.UnpackDouble();
    return new AzElRange(rAz, rEl, bu.UnpackDouble());
  }

  private const int c_nBinarySize = 1024;
}

/// <summary>
/// A transaction as it travels: a header (length, code, transaction ID, success, error flag)
/// followed by the payload. The error flag says that the payload is a TxnError.
/// </summary>
public abstract class ClrTransaction : IBinaryMsg {
  protected ClrTransaction(ClrCode code) {
    _code = code;
  }

  public ClrCode ClrCode {
    get { return _code; }
  }
  /// <summary>
  /// Given by the Session when it sends; a reply carries the ID of its request.
  /// </summary>
  public int TransID {
    get { return _nTransID; }
    set { _nTransID = value; }
  }
  public bool Success {
    get { return _bSuccess; }
    set { _bSuccess = value; }
  }
  public abstract Txn Payload { get; }

  public byte[] ToBytes() {
    byte[] payload = Payload.ToBytes();
    BytePacker bp = new BytePacker(c_nHeaderSize + payload.Length);
    try {
      bp.PackInt(c_nHeaderSize + payload.Length);
      bp.PackEnum((int)_code);
      bp.PackInt(_nTransID);
      bp.PackBOOL(_bSuccess);
      bp.PackBOOL(Payload is TxnError);
      bp.PackBytes(payload);
    }
    finally {
      payload = bp.Bytes();
    }
    return payload;
  }

  /// <summary>
  /// Reads a whole frame as ToBytes writes it. The payload class follows from the code, and for
  /// measurements also from the target type that leads the payload.
  /// </summary>
  public static ClrTransaction FromBytes(byte[] frame) {
    BytePeeker peek = new BytePeeker(frame);
    ClrCode code = (ClrCode)peek.PeekEnum(4);
    byte[] payload = new byte[frame.Length - c_nHeaderSize];
    Array.Copy(frame, c_nHeaderSize, payload, 0, payload.Length);
    Type t = (peek.PeekInt(16) != 0) ? typeof(TxnError) : PayloadType(code, payload);
    ClrTransaction txn = (ClrTransaction)Activator.CreateInstance(typeof(ClrTransaction<>).MakeGenericType(t), code);
    txn._nTransID = peek.PeekInt(8);
    txn._bSuccess = peek.PeekInt(12) != 0;
    txn.Payload.FromBytes(payload);
    return txn;
  }

  /// <summary>
  /// The payload class of each code. Measurement replies keep the requested target type, and
  /// the dispatcher of the controller expects the class that goes with it.
  /// </summary>
  public static Type PayloadType(ClrCode code, byte[] payload) {
    switch (code) {
      case ClrCode.CLR_TD_POSCMD:
      case ClrCode.CLR_TD_MOVE:
      case ClrCode.CLR_TD_MOVE_INCREMENT:
      case ClrCode.CLR_TD_GETPOS:
      case ClrCode.CLR_TD_POSNOTIFY:
      case ClrCode.CLR_TD_AUTOFOCUS:
        return typeof(TxnClrPosition);
      case ClrCode.CLR_TD_FOCUSSCANNER:
      case ClrCode.CLR_TD_GETFOCUSSTATE:
      case ClrCode.CLR_TD_GETACTIVEFOCUS:
      case ClrCode.CLR_TD_SETFOCUS:
        return typeof(TxnClrFocusStage);
      case ClrCode.CLR_TD_GETFOCUSLMTS:
      case ClrCode.CLR_TD_SETFOCUSLMTS:
        return typeof(TxnClrFocusLimits);
      case ClrCode.CLR_TD_ENABLEREDLASERFOCUS:
        return typeof(TxnClrEnableRedLaserFocus);
      case ClrCode.CLR_TD_GETCAMFOCUS:
      case ClrCode.CLR_TD_SETCAMFOCUS:
        return typeof(TxnClrCameraFocus);
      case ClrCode.CLR_TD_GETCAMZOOM:
      case ClrCode.CLR_TD_SETCAMZOOM:
        return typeof(TxnClrCameraZoom);
      case ClrCode.CLR_TD_SETCAMZOOMFACTOR:
        return typeof(TxnClrCameraZoomFactor);
      case ClrCode.CLR_TD_CAMAUTOFOCUS:
        return typeof(TxnClrCameraAutoFocus);
      case ClrCode.CLR_TD_GETREDLASERINT:
      case ClrCode.CLR_TD_SETREDLASERINT:
        return typeof(TxnLaserIntensity);
      case ClrCode.CLR_TD_GETSCANNERCFG:
      case ClrCode.CLR_TD_SETSCANNERCFG:
        return typeof(TxnClrConfiguration);
      case ClrCode.CLR_TD_GETCFGIDS:
        return typeof(TxnConfigIds);
      case ClrCode.CLR_TD_GETVERSION:
        return typeof(TxnVersion);
      case ClrCode.CLR_TD_GETSCANNERINFO:
        return typeof(TxnClrScannerInfo);
      case ClrCode.CLR_TD_ENVIRONMENT:
      case ClrCode.CLR_TD_ENVIRONMENTNOTIFY:
        return typeof(TxnClrEnvironment);
      case ClrCode.CLR_TD_GETEXTERNALPROBES:
      case ClrCode.CLR_TD_EXTERNALPROBESNOTIFY:
        return typeof(TxnClrExtProbes);
      case ClrCode.CLR_TD_GETSIGPROC:
      case ClrCode.CLR_TD_SETSIGPROC:
        return typeof(TxnClrSigProc);
      case ClrCode.CLR_TD_LINCMD:
      case ClrCode.CLR_TD_LINEARIZEDATA:
        return typeof(TxnClrLinearization);
      case ClrCode.CLR_TD_STOPLINEARIZATION:
      case ClrCode.CLR_TD_STOP:
        return typeof(TxnStop);
      case ClrCode.CLR_TD_QUERYLINEARIZATION:
        return typeof(TxnClrQueryLinearization);
      case ClrCode.CLR_TD_SELFTEST:
        return typeof(TxnClrSelfTest);
      case ClrCode.CLR_TD_SETAMPLIFIER:
        return typeof(TxnClrSetAmp);
      case ClrCode.CLR_TD_SCANDATA:
      case ClrCode.CLR_TD_DATACOLLECT:
        return typeof(TxnClrScan);
      case ClrCode.CLR_TD_SCANDATANOTIFY:
        return typeof(TxnClrScanData);
      case ClrCode.CLR_TD_STARESCANDATA:
        return typeof(TxnClrStareScanData);
      case ClrCode.CLR_TD_SECTCUT:
        return typeof(TxnClrSectionCut);
      case ClrCode.CLR_TD_CHART:
        return typeof(TxnClrChart);
      case ClrCode.CLR_TD_MEASCMD:
      case ClrCode.CLR_TD_PVI:
        if (payload.Length < 4) return typeof(TxnClrMeasure);
        return MeasureType(code, (TargetType)new BytePeeker(payload).PeekEnum(0));
      default:
        return typeof(TxnUnknown);
    }
  }

  private static Type MeasureType(ClrCode code, TargetType tt) {
    if (code == ClrCode.CLR_TD_PVI) {
      return (tt == TargetType.TGT_PVI_CONT) ? typeof(TxnClrMeasure<MeasureInputParmsTape, MeasureAuxTapeData>) : typeof(TxnClrMeasure);
    }
    switch (tt) {
      case TargetType.TGT_TRIHEDRAL:
        return typeof(TxnClrMeasureTrihedral);
      case TargetType.TGT_SPIRAL_SCAN:
        return typeof(TxnClrMeasure<MeasureInputParmsScanlines, MeasureSpiralData>);
      case TargetType.TGT_PATTERN_METROLOGY:
        return typeof(TxnClrMeasure<MeasureInputParmsPatternMetrology, MeasureAuxUserPatternMetrologyData>);
      case TargetType.TGT_USER:
        return typeof(TxnClrMeasure<MeasureInputParmsUser, MeasureAuxRetroReflectorData>);
      default:
        return typeof(TxnClrMeasure);
    }
  }

  public const int c_nHeaderSize = 20;
  private ClrCode _code;
  private int _nTransID;
  private bool _bSuccess = true;
}

public class ClrTransaction<T> : ClrTransaction where T : Txn, new() {
  public ClrTransaction(ClrCode code)
    : this(code, new T()) {
  }

  public ClrTransaction(ClrCode code, T txn)
    : base(code) {
    _txn = txn;
  }

  public T Transaction {
    get { return _txn; }
  }
  public override Txn Payload {
    get { return _txn; }
  }

  private T _txn;
}
}
