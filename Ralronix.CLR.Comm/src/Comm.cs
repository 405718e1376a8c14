/*
 * Defines messages that can be written to and read from bytes: a positioning command and a version
 * record. It also holds a counter for transaction ids and a flag set for the kind and state of a
 * host. Each Txn subclass writes its fields to a BytePacker in PackMainData and reads them back
 * from a ByteUnpacker in UnpackMainData. The two methods must keep the same field order and the
 * same pack calls. TxnVersion reuses that round trip to clone itself and orders versions field by
 * field.
 */
namespace Ralronix.CLR.Comm {
using System;
using System.Net.Sockets;
using Ralronix.CLR.Core;

public class TransIdFactory {
  public int Next {
    // Post-increment returns the current value and then advances it, so ids run 1, 2, 3 from a new
    // instance or after Reset. There is no upper bound check.
    get { return _nNext++; }
  }

  public void Reset() { _nNext = 1; }
  private int _nNext = 1;
}
public class TxnClrPosition : Txn {

  public
  TxnClrPosition() {
    Init();
  }

  public void
  Init() {
    // Resets the values listed here; IsHomed is not among them.
    _rRange = 0.0;
    _rAz = 0.0;
    _rEl = 0.0;
    _rSpeed = 0.0;
    _rTol = 0.0;
    _bWrap = false;
    _bQuiet = false;
    _compensation = 0;
    _bInhibitLens = false;
  }
  public void
  Set(double rA, double rE) {
    // The two-angle overload also zeroes the range, so a stale range from an earlier three-value
    // Set is not kept.
    _rRange = 0.0; _rAz = rA; _rEl = rE;
  }

  public void
  Set(double rR, double rA, double rE) {
    _rRange = rR; _rAz = rA; _rEl = rE;
  }

  public void
  SetTol(double rAngTol, double rTimeTol) {
    // Folds both tolerances into one double: the time part plus the floored, scaled angle part
    // shifted up by a further 1e8. For example, angle 0.5 and time 2 give 2e8 + 5e7*1e8 =
    // 5,000,000,200,000,000.
    _rTol = rTimeTol * 1e8 + Math.Floor(rAngTol * 1e8) * 1e8;
  }

  public double Range {
    get { return _rRange; }
    set { _rRange = value; }
  }
  public double Az {
    get { return _rAz; }
    set { _rAz = value; }
  }
  public double El {
    get { return _rEl; }
    set { _rEl = value; }
  }
  public double Speed {
    get { return _rSpeed; }
    set { _rSpeed = value; }
  }
  public double Tol {
    get { return _rTol; }
    set { _rTol = value; }
  }
  public bool Wrap {
    get { return _bWrap; }
    set { _bWrap = value; }
  }
  public bool Quiet {
    get { return _bQuiet; }
    set { _bQuiet = value; }
  }
  public Compensation Compensation {
    get { return _compensation; }
    set { _compensation = value; }
  }
  public bool InhibitLens {
    get { return _bInhibitLens; }
    set { _bInhibitLens = value; }
  }

  public bool IsHomed {
      get { return _bIsHomed; }
      set { _bIsHomed = value; }
  }
  
  public override void
  PackMainData(BytePacker bp) {
    bp.PackDouble(Range);
    bp.PackDouble(Az);
    bp.PackDouble(El);
    bp.PackDouble(Speed);
    bp.PackDouble(Tol);
    bp.PackBOOL(Wrap);
    bp.PackBOOL(Quiet);
    bp.PackEnum((int)Compensation);
    bp.PackBOOL(InhibitLens);
    bp.PackBool(IsHomed);
  }
  public override void
  UnpackMainData(ByteUnpacker bu) {
      Range = bu.UnpackDouble();
    Az = bu.UnpackDouble();
    El = bu.UnpackDouble();
    Speed = bu.UnpackDouble();
    Tol = bu.UnpackDouble();
    Wrap = bu.UnpackBOOL();
    Quiet = bu.UnpackBOOL();
    Compensation = (Compensation)bu.UnpackEnum();
    InhibitLens = bu.UnpackBOOL();
    IsHomed = bu.UnpackBool();
  }

  private double _rRange, _rAz, _rEl, _rSpeed, _rTol;
  private bool _bWrap, _bQuiet;
    
  private Compensation _compensation;
  private bool _bInhibitLens;
  private bool _bIsHomed;
  private const int c_nBinarySize = 64;
}
/// <summary>
/// Each member except Available has its own bit, so states can be combined, for example Clr200 |
/// WarmingUp. Available is zero, meaning no bits are set.
/// </summary>
[Flags]
public enum HostType {
  Available =    0x00,
  Unavailable =  0x01,
  Emulator =     0x02,
  Clr100 =       0x04,
  Clr200 =       0x08,
  Clr250 =       0x10,
  Clr300 =       0x20,
  
  Proxy =        0x200,
  Undefined =    0x400,
  Initializing = 0x800,
  WarmingUp =    0x1000,
}

public class TxnVersion : Txn, System.ICloneable, System.IComparable<TxnVersion> {
  public enum VersionType {
    Beta,
    Release
  };

  public TxnVersion() {
  }

  public TxnVersion(uint maj, uint min, uint rev, VersionType typ) {
    MajorVersion = maj;
    MinorVersion = min;
    Revision = rev;
    VerType = typ;
  }

  public override string ToString() {
    return string.Format("v{0}.{1}.{2} ({3})", MajorVersion, MinorVersion, Revision, VerType);
  }

  public string ToStringShort() {
    return string.Format("v{0}.{1}.{2}", MajorVersion, MinorVersion, Revision);
  }

  public uint MajorVersion {
    get { return _nMajorVer; }
    set { _nMajorVer = value; }
  }
  public uint MinorVersion {
    get { return _nMinorVer; }
    set { _nMinorVer = value; }
  }
  public uint Revision {
    get { return _nRev; }
    set { _nRev = value; }
  }
  public VersionType VerType {
    get { return _type; }
    set { _type = value; }
  }
  public override void PackMainData(BytePacker bp) {
    bp.PackUInt(MajorVersion);
    bp.PackUInt(MinorVersion);
    bp.PackUInt(Revision);
    bp.PackEnum((int)VerType);
  }

  public override void UnpackMainData(ByteUnpacker bu) {
    MajorVersion = bu.UnpackUInt();
    MinorVersion = bu.UnpackUInt();
    Revision = bu.UnpackUInt();
    VerType = (VersionType)bu.UnpackEnum();
  }
  public object Clone() {
    // Clones by packing this object into a buffer and unpacking it into a new instance, so the
    // copy carries every field that PackMainData writes.
    BytePacker bp = new BytePacker(c_nBinarySize);
    PackMainData(bp);
    TxnVersion t = new TxnVersion();
    ByteUnpacker bu = new ByteUnpacker(bp.Bytes());
    t.UnpackMainData(bu);
    return t;
  }

  /// <summary>
  /// Compares lexicographically: major, then minor, then revision, then VerType by enum order. So
  /// v1.2.3 Beta sorts before v1.2.3 Release.
  /// </summary>
  public int CompareTo(TxnVersion other) {
    int n;
    n = this.MajorVersion.CompareTo(other.MajorVersion);
    if (n != 0) return n;
    
    n = this.MinorVersion.CompareTo(other.MinorVersion);
    if (n != 0) return n;

    n = this.Revision.CompareTo(other.Revision);
    if (n != 0) return n;

    return this.VerType.CompareTo(other.VerType);
  }
  
  const int c_nBinarySize = 16;
  uint _nMajorVer, _nMinorVer, _nRev;
  /// <summary>
  /// A default-constructed version is therefore 0.0.0 Release.
  /// </summary>
  VersionType _type = VersionType.Release;
}
}
