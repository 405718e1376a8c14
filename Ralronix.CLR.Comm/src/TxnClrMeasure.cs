/*
 * Defines the measurement transaction sent to the scanner and returned by it, plus the
 * input-parameter and auxiliary blocks that can ride after it. Each class turns its properties
 * into bytes through a BytePacker and reads them back through a ByteUnpacker, in the same fixed
 * order. TxnClrMeasure writes the common fields. The generic forms append one TI block, then one
 * TA block, by chaining to the base pack and unpack methods. TxnClrMeasureTrihedral appends six
 * values that a receiver reads only when bytes remain. Sender and receiver must pick the same
 * class and type arguments, because nothing on the wire names the blocks after the common fields.
 */
namespace Ralronix.CLR.Comm {
using System;
using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;

/// <summary>
/// A measurement request and its reply. The target type leads the payload, so a receiver can
/// tell the payload class before reading it. Radius is the target's radius (tooling ball,
/// retroreflector) or another single parameter of the target; the first and second points are
/// the target's hints in a request and the result in a reply; Quality is in dB.
/// </summary>
public class TxnClrMeasure : Txn {
  /// <summary>
  /// Starts from the Init defaults, so a fresh instance packs a tooling-ball target with no
  /// compensation and every number zero.
  /// </summary>
  public TxnClrMeasure() {
    Init();
  }

  /// <summary>
  /// Resets only the common fields. On a reused instance this clears the values of an earlier
  /// reply. The six extra fields of TxnClrMeasureTrihedral are not reset here.
  /// </summary>
  public void Init() {
    TargetType = TargetType.TGT_TOOLINGBALL;
    Compensation = Compensation.COMP_NONE;
    // The chained assignment sets all eight doubles to 0.0, including Quality.
    Radius = Range1 = Az1 = El1 = Range2 = Az2 = El2 = Quality = 0.0;
  }

  public TargetType TargetType {
    get { return _targetType; }
    set { _targetType = value; }
  }
  public Compensation Compensation {
    get { return _compensation; }
    set { _compensation = value; }
  }
  public double Radius {
    get { return _rRadius; }
    set { _rRadius = value; }
  }
  public double Range1 {
    get { return _rRange1; }
    set { _rRange1 = value; }
  }
  public double Az1 {
    get { return _rAz1; }
    set { _rAz1 = value; }
  }
  public double El1 {
    get { return _rEl1; }
    set { _rEl1 = value; }
  }
  public double Range2 {
    get { return _rRange2; }
    set { _rRange2 = value; }
  }
  public double Az2 {
    get { return _rAz2; }
    set { _rAz2 = value; }
  }
  public double El2 {
    get { return _rEl2; }
    set { _rEl2 = value; }
  }
  public double Quality {
    get { return _rQuality; }
    set { _rQuality = value; }
  }

  /// <summary>
  /// Writes two enums as ints, then eight doubles, in this order. UnpackMainData must read the same
  /// order. Adding, removing or moving a field means changing both methods together, or a receiver
  /// reads every later value from the wrong bytes.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackEnum((int)TargetType);
    bp.PackEnum((int)Compensation);
    bp.PackDouble(Radius);
    bp.PackDouble(Range1);
    bp.PackDouble(Az1);
    bp.PackDouble(El1);
    bp.PackDouble(Range2);
    bp.PackDouble(Az2);
    bp.PackDouble(El2);
    bp.PackDouble(Quality);
  }
  /// <summary>
  /// The casts accept any int. An enum value the receiver does not define is kept as its number
  /// rather than rejected.
  /// </summary>
  public override void UnpackMainData(ByteUnpacker bu) {
    TargetType = (TargetType)bu.UnpackEnum();
    Compensation = (Compensation)bu.UnpackEnum();
    Radius = bu.UnpackDouble();
    Range1 = bu.UnpackDouble();
    Az1 = bu.UnpackDouble();
    El1 = bu.UnpackDouble();
    Range2 = bu.UnpackDouble();
    Az2 = bu.UnpackDouble();
    El2 = bu.UnpackDouble();
    Quality = bu.UnpackDouble();
  }

  private TargetType _targetType;
  private Compensation _compensation;
  private double _rRadius, _rRange1, _rAz1, _rEl1, _rRange2, _rAz2, _rEl2, _rQuality;
}

/// <summary>
/// A measurement with input parameters, packed after the common fields.
/// </summary>
public class TxnClrMeasure<TI> : TxnClrMeasure where TI : Txn, new() {
  /// <summary>
  /// Starts as a new TI, so packing works without setting it. Replacing it changes what is packed
  /// after the common fields.
  /// </summary>
  public TI InputParms {
    get { return _inputParms; }
    set { _inputParms = value; }
  }

  /// <summary>
  /// Adds the input block's own size to the common size, so a buffer sized from it holds both
  /// parts.
  /// </summary>
  public override int BinarySize {
    get { return base.BinarySize + InputParms.BinarySize; }
  }
  /// <summary>
  /// The input block goes after all the common fields. The receiver must use the same TI to find
  /// where it starts.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    base.PackMainData(bp);
    InputParms.PackMainData(bp);
  }
  /// <summary>
  /// Reads into the existing InputParms instance rather than creating a new one.
  /// </summary>
  public override void UnpackMainData(ByteUnpacker bu) {
    base.UnpackMainData(bu);
    InputParms.UnpackMainData(bu);
  }

  private TI _inputParms = new TI();
}

/// <summary>
/// A measurement with input parameters and auxiliary data, packed in that order.
/// </summary>
public class TxnClrMeasure<TI, TA> : TxnClrMeasure<TI> where TI : Txn, new() where TA : Txn, new() {
  /// <summary>
  /// Starts as a new TA. It is packed after the input parameters.
  /// </summary>
  public TA AuxData {
    get { return _auxData; }
    set { _auxData = value; }
  }

  /// <summary>
  /// Takes the common and input sizes from the base class and adds the auxiliary size. Order of the
  /// parts: common, input, auxiliary.
  /// </summary>
  public override int BinarySize {
    get { return base.BinarySize + AuxData.BinarySize; }
  }
  /// <summary>
  /// The base call writes the common fields and InputParms first, so AuxData always comes last on
  /// the wire.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    base.PackMainData(bp);
    AuxData.PackMainData(bp);
  }
  /// <summary>
  /// Reads in the same order as PackMainData: common fields, input parameters, then auxiliary data.
  /// </summary>
  public override void UnpackMainData(ByteUnpacker bu) {
    base.UnpackMainData(bu);
    AuxData.UnpackMainData(bu);
  }

  private TA _auxData = new TA();
}

/// <summary>
/// The reply to a trihedral measurement: the vertex and the orientation of the trihedral.
/// </summary>
public class TxnClrMeasureTrihedral : TxnClrMeasure {
  public double Az {
    get { return _rAz; }
    set { _rAz = value; }
  }
  public double El {
    get { return _rEl; }
    set { _rEl = value; }
  }
  public double Range {
    get { return _rRange; }
    set { _rRange = value; }
  }
  public double Alpha {
    get { return _rAlpha; }
    set { _rAlpha = value; }
  }
  public double Beta {
    get { return _rBeta; }
    set { _rBeta = value; }
  }
  public double Gamma {
    get { return _rGamma; }
    set { _rGamma = value; }
  }

  /// <summary>
  /// Packing always writes the six trihedral values after the common fields, even when the instance
  /// is used as a request.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    base.PackMainData(bp);
    bp.PackDouble(Az);
    bp.PackDouble(El);
    bp.PackDouble(Range);
    bp.PackDouble(Alpha);
    bp.PackDouble(Beta);
    bp.PackDouble(Gamma);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    base.UnpackMainData(bu);
    // A trihedral request is sent as a plain TxnClrMeasure; only the reply holds the vertex.
    if (bu.IsFull) return;
    // Reached only when bytes remain after the common fields. On the early return above, these six
    // properties keep whatever they held, which is zero on a new instance.
    Az = bu.UnpackDouble();
    El = bu.UnpackDouble();
    Range = bu.UnpackDouble();
    Alpha = bu.UnpackDouble();
    Beta = bu.UnpackDouble();
    Gamma = bu.UnpackDouble();
  }

  private double _rAz, _rEl, _rRange, _rAlpha, _rBeta, _rGamma;
}

/// <summary>
/// Packed as two ints and a double, in declaration order. When used as TI of
/// TxnClrMeasure&lt;TI&gt;, these bytes follow the common fields.
/// </summary>
public class MeasureInputParmsPatternMetrology : Txn {
  public int Stacking {
    get { return _nStacking; }
    set { _nStacking = value; }
  }
  public int PointsPerSegment {
    get { return _nPointsPerSegment; }
    set { _nPointsPerSegment = value; }
  }
  public double ShortSegmentLength {
    get { return _rShortSegmentLength; }
    set { _rShortSegmentLength = value; }
  }

  /// <summary>
  /// Each value's type sets its width on the wire. Changing an int to a double, or reordering these
  /// lines, changes the layout the receiver expects.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Stacking);
    bp.PackInt(PointsPerSegment);
    bp.PackDouble(ShortSegmentLength);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Stacking = bu.UnpackInt();
    PointsPerSegment = bu.UnpackInt();
    ShortSegmentLength = bu.UnpackDouble();
  }

  private int _nStacking, _nPointsPerSegment;
  private double _rShortSegmentLength;
}

/// <summary>
/// Packed as two doubles and then two ints. This order differs from the order the properties are
/// declared in.
/// </summary>
public class MeasureInputParmsUser : Txn {
  public double Tolerance {
    get { return _rTolerance; }
    set { _rTolerance = value; }
  }
  public double SearchRadius {
    get { return _rSearchRadius; }
    set { _rSearchRadius = value; }
  }
  public int Stacking {
    get { return _nStacking; }
    set { _nStacking = value; }
  }
  public int MaxIter {
    get { return _nMaxIter; }
    set { _nMaxIter = value; }
  }

  /// <summary>
  /// UnpackMainData reads the same sequence. Both methods must change together.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackDouble(Tolerance);
    bp.PackDouble(SearchRadius);
    bp.PackInt(Stacking);
    bp.PackInt(MaxIter);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Tolerance = bu.UnpackDouble();
    SearchRadius = bu.UnpackDouble();
    Stacking = bu.UnpackInt();
    MaxIter = bu.UnpackInt();
  }

  private double _rTolerance, _rSearchRadius;
  private int _nStacking, _nMaxIter;
}

/// <summary>
/// Every length here is a float, packed with PackFloat, so values travel in single precision.
/// Changing a property to double would change the wire layout.
/// </summary>
public class MeasureInputParmsTape : Txn {
  public float Tolerance {
    get { return _rTolerance; }
    set { _rTolerance = value; }
  }
  public float TapeWidth {
    get { return _rTapeWidth; }
    set { _rTapeWidth = value; }
  }
  public float TapeThickness {
    get { return _rTapeThickness; }
    set { _rTapeThickness = value; }
  }
  public float MaxSpacing {
    get { return _rMaxSpacing; }
    set { _rMaxSpacing = value; }
  }
  public float MinSpacing {
    get { return _rMinSpacing; }
    set { _rMinSpacing = value; }
  }
  public float MaxChordHeight {
    get { return _rMaxChordHeight; }
    set { _rMaxChordHeight = value; }
  }
  public int Stacking {
    get { return _nStacking; }
    set { _nStacking = value; }
  }

  /// <summary>
  /// Six floats, then the int Stacking last.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackFloat(Tolerance);
    bp.PackFloat(TapeWidth);
    bp.PackFloat(TapeThickness);
    bp.PackFloat(MaxSpacing);
    bp.PackFloat(MinSpacing);
    bp.PackFloat(MaxChordHeight);
    bp.PackInt(Stacking);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Tolerance = bu.UnpackFloat();
    TapeWidth = bu.UnpackFloat();
    TapeThickness = bu.UnpackFloat();
    MaxSpacing = bu.UnpackFloat();
    MinSpacing = bu.UnpackFloat();
    MaxChordHeight = bu.UnpackFloat();
    Stacking = bu.UnpackInt();
  }

  private float _rTolerance, _rTapeWidth, _rTapeThickness, _rMaxSpacing, _rMinSpacing;
  private float _rMaxChordHeight;
  private int _nStacking;
}

/// <summary>
/// TgtType is 1 for a Doppler scan and 0 otherwise.
/// </summary>
public class MeasureInputParmsScanlines : Txn {
  /// <summary>
  /// Two ints, Stacking first, then TgtType.
  /// </summary>
  public int Stacking {
    get { return _nStacking; }
    set { _nStacking = value; }
  }
  public int TgtType {
    get { return _nTgtType; }
    set { _nTgtType = value; }
  }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Stacking);
    bp.PackInt(TgtType);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Stacking = bu.UnpackInt();
    TgtType = bu.UnpackInt();
  }

  private int _nStacking, _nTgtType;
}

/// <summary>
/// A spiral about the current position: lengths in meters at the target, StartAngle in radians.
/// </summary>
public class MeasureSpiralData : Txn {
  /// <summary>
  /// Five floats followed by one BOOL, in declaration order.
  /// </summary>
  public float LineSpacing {
    get { return _rLineSpacing; }
    set { _rLineSpacing = value; }
  }
  public float PointSpacing {
    get { return _rPointSpacing; }
    set { _rPointSpacing = value; }
  }
  public float RadialOffset {
    get { return _rRadialOffset; }
    set { _rRadialOffset = value; }
  }
  public float StartAngle {
    get { return _rStartAngle; }
    set { _rStartAngle = value; }
  }
  public float TermRadius {
    get { return _rTermRadius; }
    set { _rTermRadius = value; }
  }
  public bool IsScan {
    get { return _bIsScan; }
    set { _bIsScan = value; }
  }

  /// <summary>
  /// IsScan is packed last, with PackBOOL, whose width is set by the packer rather than by this
  /// class.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackFloat(LineSpacing);
    bp.PackFloat(PointSpacing);
    bp.PackFloat(RadialOffset);
    bp.PackFloat(StartAngle);
    bp.PackFloat(TermRadius);
    bp.PackBOOL(IsScan);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    LineSpacing = bu.UnpackFloat();
    PointSpacing = bu.UnpackFloat();
    RadialOffset = bu.UnpackFloat();
    StartAngle = bu.UnpackFloat();
    TermRadius = bu.UnpackFloat();
    IsScan = bu.UnpackBOOL();
  }

  private float _rLineSpacing, _rPointSpacing, _rRadialOffset, _rStartAngle, _rTermRadius;
  private bool _bIsScan;
}

/// <summary>
/// The corners of the pattern the scanner runs along.
/// </summary>
public class MeasureAuxUserPatternMetrologyData : Txn {
  /// <summary>
  /// May be set to null. Packing then writes a count of zero, and unpacking on the other side gives
  /// an empty array.
  /// </summary>
  public AzElRange[] Points {
    get { return _aerPoints; }
    set { _aerPoints = value; }
  }

  /// <summary>
  /// Four bytes for the count plus 24 per point. For example, 3 points give 4 + 3 × 24 = 76. A null
  /// array counts as zero points, giving 4.
  /// </summary>
  public override int BinarySize {
    get { return 4 + 24 * ((Points == null) ? 0 : Points.Length); }
  }
  public override void PackMainData(BytePacker bp) {
    // The count goes first, so the receiver knows how many points to read before reading any of
    // them.
    bp.PackInt((Points == null) ? 0 : Points.Length);
    if (Points == null) return;
    foreach (AzElRange aer in Points) PackAzElRange(bp, aer);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    // Always allocates a fresh array of the packed length, so after unpacking Points is never
    // null, even for a count of zero.
    Points = new AzElRange[bu.UnpackInt()];
    for (int i = 0; i < Points.Length; i++) Points[i] = UnpackAzElRange(bu);
  }

  /// <summary>
  /// Starts empty rather than null.
  /// </summary>
  private AzElRange[] _aerPoints = new AzElRange[0];
}

public class MeasureAuxTapeData : Txn {
  /// <summary>
  /// Both points start as new AzElRange instances, so packing works before either is set.
  /// </summary>
  public AzElRange Start {
    get { return _aerStart; }
    set { _aerStart = value; }
  }
  public AzElRange End {
    get { return _aerEnd; }
    set { _aerEnd = value; }
  }

  /// <summary>
  /// Start, then End, each through the base class's PackAzElRange. The block has no count, so its
  /// length is the same every time.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    PackAzElRange(bp, Start);
    PackAzElRange(bp, End);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Start = UnpackAzElRange(bu);
    End = UnpackAzElRange(bu);
  }

  private AzElRange _aerStart = new AzElRange();
  private AzElRange _aerEnd = new AzElRange();
}

/// <summary>
/// A single BOOL telling whether the retroreflector target is spherical.
/// </summary>
public class MeasureAuxRetroReflectorData : Txn {
  public bool IsSpherical {
    get { return _bIsSpherical; }
    set { _bIsSpherical = value; }
  }

  /// <summary>
  /// This is the whole auxiliary block. Its size is just the packed BOOL.
  /// </summary>
  public override void PackMainData(BytePacker bp) {
    bp.PackBOOL(IsSpherical);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    IsSpherical = bu.UnpackBOOL();
  }

  private bool _bIsSpherical;
}
}
