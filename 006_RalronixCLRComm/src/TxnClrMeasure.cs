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
  public TxnClrMeasure() {
    Init();
  }

  public void Init() {
    TargetType = TargetType.TGT_TOOLINGBALL;
    Compensation = Compensation.COMP_NONE;
    Radius = Range1 = Az1 = El1 = Range2 = Az2 = El2 = Quality = 0.0;
  }

  public TargetType TargetType { get; set; }
  public Compensation Compensation { get; set; }
  public double Radius { get; set; }
  public double Range1 { get; set; }
  public double Az1 { get; set; }
  public double El1 { get; set; }
  public double Range2 { get; set; }
  public double Az2 { get; set; }
  public double El2 { get; set; }
  public double Quality { get; set; }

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
}

/// <summary>
/// A measurement with input parameters, packed after the common fields.
/// </summary>
public class TxnClrMeasure<TI> : TxnClrMeasure where TI : Txn, new() {
  public TI InputParms { get; set; } = new TI();

  public override int BinarySize {
    get { return base.BinarySize + InputParms.BinarySize; }
  }
  public override void PackMainData(BytePacker bp) {
    base.PackMainData(bp);
    InputParms.PackMainData(bp);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    base.UnpackMainData(bu);
    InputParms.UnpackMainData(bu);
  }
}

/// <summary>
/// A measurement with input parameters and auxiliary data, packed in that order.
/// </summary>
public class TxnClrMeasure<TI, TA> : TxnClrMeasure<TI> where TI : Txn, new() where TA : Txn, new() {
  public TA AuxData { get; set; } = new TA();

  public override int BinarySize {
    get { return base.BinarySize + AuxData.BinarySize; }
  }
  public override void PackMainData(BytePacker bp) {
    base.PackMainData(bp);
    AuxData.PackMainData(bp);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    base.UnpackMainData(bu);
    AuxData.UnpackMainData(bu);
  }
}

/// <summary>
/// The reply to a trihedral measurement: the vertex and the orientation of the trihedral.
/// </summary>
public class TxnClrMeasureTrihedral : TxnClrMeasure {
  public double Az { get; set; }
  public double El { get; set; }
  public double Range { get; set; }
  public double Alpha { get; set; }
  public double Beta { get; set; }
  public double Gamma { get; set; }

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
    Az = bu.UnpackDouble();
    El = bu.UnpackDouble();
    Range = bu.UnpackDouble();
    Alpha = bu.UnpackDouble();
    Beta = bu.UnpackDouble();
    Gamma = bu.UnpackDouble();
  }
}

public class MeasureInputParmsPatternMetrology : Txn {
  public int Stacking { get; set; }
  public int PointsPerSegment { get; set; }
  public double ShortSegmentLength { get; set; }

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
}

public class MeasureInputParmsUser : Txn {
  public double Tolerance { get; set; }
  public double SearchRadius { get; set; }
  public int Stacking { get; set; }
  public int MaxIter { get; set; }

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
}

public class MeasureInputParmsTape : Txn {
  public float Tolerance { get; set; }
  public float TapeWidth { get; set; }
  public float TapeThickness { get; set; }
  public float MaxSpacing { get; set; }
  public float MinSpacing { get; set; }
  public float MaxChordHeight { get; set; }
  public int Stacking { get; set; }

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
}

/// <summary>
/// TgtType is 1 for a Doppler scan and 0 otherwise.
/// </summary>
public class MeasureInputParmsScanlines : Txn {
  public int Stacking { get; set; }
  public int TgtType { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackInt(Stacking);
    bp.PackInt(TgtType);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Stacking = bu.UnpackInt();
    TgtType = bu.UnpackInt();
  }
}

/// <summary>
/// A spiral about the current position: lengths in meters at the target, StartAngle in radians.
/// </summary>
public class MeasureSpiralData : Txn {
  public float LineSpacing { get; set; }
  public float PointSpacing { get; set; }
  public float RadialOffset { get; set; }
  public float StartAngle { get; set; }
  public float TermRadius { get; set; }
  public bool IsScan { get; set; }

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
}

/// <summary>
/// The corners of the pattern the scanner runs along.
/// </summary>
public class MeasureAuxUserPatternMetrologyData : Txn {
  public AzElRange[] Points { get; set; } = new AzElRange[0];

  public override int BinarySize {
    get { return 4 + 24 * ((Points == null) ? 0 : Points.Length); }
  }
  public override void PackMainData(BytePacker bp) {
    bp.PackInt((Points == null) ? 0 : Points.Length);
    if (Points == null) return;
    foreach (AzElRange aer in Points) PackAzElRange(bp, aer);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Points = new AzElRange[bu.UnpackInt()];
    for (int i = 0; i < Points.Length; i++) Points[i] = UnpackAzElRange(bu);
  }
}

public class MeasureAuxTapeData : Txn {
  public AzElRange Start { get; set; } = new AzElRange();
  public AzElRange End { get; set; } = new AzElRange();

  public override void PackMainData(BytePacker bp) {
    PackAzElRange(bp, Start);
    PackAzElRange(bp, End);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    Start = UnpackAzElRange(bu);
    End = UnpackAzElRange(bu);
  }
}

public class MeasureAuxRetroReflectorData : Txn {
  public bool IsSpherical { get; set; }

  public override void PackMainData(BytePacker bp) {
    bp.PackBOOL(IsSpherical);
  }
  public override void UnpackMainData(ByteUnpacker bu) {
    IsSpherical = bu.UnpackBOOL();
  }
}
}
