/*
 * Helpers that lay out and drive native event objects for a forwarding layer. They fill
 * measurement records, copy setting and target descriptions field by field, read and write three
 * worker handler slots, and post event messages through a handler base 12 bytes into each message
 * object. A CClrEventForwarder holds a run of message objects at fixed byte offsets, which the
 * Get*Msg accessors return, and it ends with the window handle that SetSendToWindow writes. Each
 * Dispose*Msg reaches an event base 4 bytes into its object, whose array member DestroyEventBase
 * releases after ConstructEventBase cleared it. Pointers and handles are stored as 4-byte ints, so
 * every offset follows a 32-bit layout.
 */
using ATL;
using ClrInterfaceCPP;
using std;
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
  /// <summary>
  /// Fills a 56-byte record of seven doubles for one reading. Offsets 0, 8 and 16 take azimuth,
  /// elevation and range, and 24 takes quality. The second triple at 32 to 48 is zeroed so a single
  /// reading never carries leftover bytes there. Returns self so it can be used like a constructor
  /// call.
  /// </summary>
  internal static unsafe CScanMeasurement* MakeMeasurement(CScanMeasurement* self, double azimuth, double elevation, double range, double quality)
  {
    *(double*) self = azimuth;
    *(double*) ((IntPtr) self + 8) = elevation;
    *(double*) ((IntPtr) self + 16) = range;
    *(double*) ((IntPtr) self + 24) = quality;
    *(double*) ((IntPtr) self + 32) = 0.0;
    *(double*) ((IntPtr) self + 40) = 0.0;
    *(double*) ((IntPtr) self + 48) = 0.0;
    return self;
  }

  /// <summary>
  /// Uses the same seven-double layout as MakeMeasurement, with quality still at offset 24 between
  /// the two triples. The first point fills 0 to 16 and the second fills 32 to 48, so az2 lands at
  /// byte 32, the fifth double.
  /// </summary>
  internal static unsafe CScanMeasurement* MakeMeasurementPair(CScanMeasurement* self, double az1, double el1, double r1, double az2, double el2, double r2, double quality)
  {
    *(double*) self = az1;
    *(double*) ((IntPtr) self + 8) = el1;
    *(double*) ((IntPtr) self + 16) = r1;
    *(double*) ((IntPtr) self + 24) = quality;
    *(double*) ((IntPtr) self + 32) = az2;
    *(double*) ((IntPtr) self + 40) = el2;
    *(double*) ((IntPtr) self + 48) = r2;
    return self;
  }

  /// <summary>
  /// Copies member by member rather than as one block. The array members at 0, 4, 8, 12 and 48 go
  /// through Copy, and scalars are assigned directly. The double at 40 sits on an 8-byte boundary,
  /// so bytes 33 to 39 after the sbyte at 32 are padding and are not copied.
  /// </summary>
  internal static unsafe CSettingDescription* CopySettingDescription(CSettingDescription* self, CSettingDescription* source)
  {
    // The first four array members sit 4 bytes apart, so each takes 4 bytes in this layout.
    Copy((NativeArray*) self, (NativeArray*) source);
    Copy((NativeArray*) ((IntPtr) self + 4), (NativeArray*) ((IntPtr) source + 4));
    Copy((NativeArray*) ((IntPtr) self + 8), (NativeArray*) ((IntPtr) source + 8));
    Copy((NativeArray*) ((IntPtr) self + 12), (NativeArray*) ((IntPtr) source + 12));
    *(sbyte*) ((IntPtr) self + 16) = *(sbyte*) ((IntPtr) source + 16);
    *(int*) ((IntPtr) self + 20) = *(int*) ((IntPtr) source + 20);
    *(int*) ((IntPtr) self + 24) = *(int*) ((IntPtr) source + 24);
    *(int*) ((IntPtr) self + 28) = *(int*) ((IntPtr) source + 28);
    *(sbyte*) ((IntPtr) self + 32) = *(sbyte*) ((IntPtr) source + 32);
    *(double*) ((IntPtr) self + 40) = *(double*) ((IntPtr) source + 40);
    // The trailing array starts at 48, right where the 8-byte double that began at 40 ends.
    Copy((NativeArray*) ((IntPtr) self + 48), (NativeArray*) ((IntPtr) source + 48));
    CSettingDescription* settingDescriptionPtr = self;
    return settingDescriptionPtr;
  }

  /// <summary>
  /// Follows the same pattern as CopySettingDescription for a target record. Arrays at 0 to 12 and
  /// at 40 go through Copy. The int at 16, the sbyte at 20 and the ints at 44, 48 and 52 are
  /// assigned, and a four-int block fills 24 to 39.
  /// </summary>
  internal static unsafe CTargetDescription* CopyTargetDescription(CTargetDescription* self, CTargetDescription* source)
  {
    Copy((NativeArray*) self, (NativeArray*) source);
    Copy((NativeArray*) ((IntPtr) self + 4), (NativeArray*) ((IntPtr) source + 4));
    Copy((NativeArray*) ((IntPtr) self + 8), (NativeArray*) ((IntPtr) source + 8));
    Copy((NativeArray*) ((IntPtr) self + 12), (NativeArray*) ((IntPtr) source + 12));
    *(int*) ((IntPtr) self + 16) = *(int*) ((IntPtr) source + 16);
    *(sbyte*) ((IntPtr) self + 20) = *(sbyte*) ((IntPtr) source + 20);
    // The loop copies the four-int block. Index 3 gives offset 24 + 12 = 36, the last int before
    // the array at 40, so a bound above 4 would write over that array's bytes.
    uint index = 0;
    while (index < 4U)
    {
      *(int*) ((IntPtr) self + 24 + (int) (index * 4U)) = *(int*) ((IntPtr) source + 24 + (int) (index * 4U));
      ++index;
    }
    Copy((NativeArray*) ((IntPtr) self + 40), (NativeArray*) ((IntPtr) source + 40));
    *(int*) ((IntPtr) self + 44) = *(int*) ((IntPtr) source + 44);
    *(int*) ((IntPtr) self + 48) = *(int*) ((IntPtr) source + 48);
    *(int*) ((IntPtr) self + 52) = *(int*) ((IntPtr) source + 52);
    CTargetDescription* targetDescriptionPtr = self;
    return targetDescriptionPtr;
  }

  /// <summary>
  /// The worker's handler slots are addressed by index: 0 here, 1 for available and 2 for busy.
  /// Each getter and setter pair must pass the same index, or a handler set under one name would be
  /// read back under another.
  /// </summary>
  internal static unsafe CEventHandlerClass GetDisconnectHandler(CWorker* self)
  {
    CEventHandlerClass eventHandlerClass = GetClassHandler(self, 0);
    return eventHandlerClass;
  }

  internal static unsafe void SetDisconnectHandler(CWorker* self, CEventHandlerClass eventHandlerOnDisconnect)
  {
    SetClassHandler(self, 0, eventHandlerOnDisconnect);
  }

  internal static unsafe CEventHandlerClass GetAvailableHandler(CWorker* self)
  {
    CEventHandlerClass eventHandlerClass = GetClassHandler(self, 1);
    return eventHandlerClass;
  }

  internal static unsafe void SetAvailableHandler(CWorker* self, CEventHandlerClass eventHandlerOnAvailable)
  {
    SetClassHandler(self, 1, eventHandlerOnAvailable);
  }

  internal static unsafe CEventHandlerClass GetBusyHandler(CWorker* self)
  {
    CEventHandlerClass eventHandlerClass = GetClassHandler(self, 2);
    return eventHandlerClass;
  }

  internal static unsafe void SetBusyHandler(CWorker* self, CEventHandlerClass eventHandlerOnBusy)
  {
    SetClassHandler(self, 2, eventHandlerOnBusy);
  }

  /// <summary>
  /// Writes the forwarder pointer as a 4-byte int at offset 0 and the message id at offset 4,
  /// giving an 8-byte base that the progress variant extends. Returns self so it can be chained
  /// like a constructor.
  /// </summary>
  internal static unsafe CEventHandlerBase* InitEventHandlerBase(CEventHandlerBase* self, uint msg, CClrEventForwarder* forwarder)
  {
    *(int*) self = (int) forwarder;
    *(int*) ((IntPtr) self + 4) = (int) msg;
    return self;
  }

  /// <summary>
  /// Fills the shared 8-byte part through InitEventHandlerBase first, then stores the progress
  /// message id at offset 8. Because the shared part comes first, a cast to CEventHandlerBase*
  /// still reads the right forwarder and id.
  /// </summary>
  internal static unsafe CEventHandlerBaseWithProgress* InitEventHandlerBaseWithProgress(CEventHandlerBaseWithProgress* self, uint msg, uint msgProgress, CClrEventForwarder* forwarder)
  {
    Module1.InitEventHandlerBase((CEventHandlerBase*) self, msg, forwarder);
    *(int*) ((IntPtr) self + 8) = (int) msgProgress;
    return self;
  }

  /// <summary>
  /// Each Fire method finds the handler base at offset 12 inside its message object and passes
  /// PostEventMessage two values. Here both are zero because the event carries no data.
  /// </summary>
  internal static unsafe void FireNoArgs(CClrEventNoArgs* self)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), 0U, 0);
  }

  /// <summary>
  /// The event's base part starts 4 bytes into the object. A null pointer is passed on as null
  /// instead of becoming address 4, which is why the null check comes before the offset. The same
  /// shape repeats in every DisposeEvent method below.
  /// </summary>
  internal static unsafe void DisposeEventNoArgs(CEventNoArgs* self)
  {
    CEventNoArgs* eventBase;
    if (self != null)
    {
      CEventNoArgs* ceventNoArgsPtr = self;
      int offset = 4;
      eventBase = (CEventNoArgs*) ((IntPtr) ceventNoArgsPtr + offset);
    }
    else
      eventBase = (CEventNoArgs*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// Clears the array member at offset 4 of the event base, the same member DestroyEventBase
  /// releases, so the two must agree on that offset. Counting the 4-byte step taken in the Dispose
  /// methods, the member lies 8 bytes into the full event object.
  /// </summary>
  internal static unsafe CEventBase* ConstructEventBase(CEventBase* self)
  {
    clear((NativeArray*) ((IntPtr) self + 4));
    return self;
  }

  internal static unsafe void DestroyEventBase(CEventBase* self)
  {
    release((NativeArray*) ((IntPtr) self + 4));
  }

  /// <summary>
  /// The success flag becomes 1 or 0 in the first value. The second value carries nothing and is
  /// set to 0.
  /// </summary>
  internal static unsafe void FireStatus(CClrEventStatusMsg* self, [MarshalAs(UnmanagedType.U1)] bool succeeded)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), succeeded ? 1U : 0U, 0);
  }

  internal static unsafe void DisposeEventStatus(CEventStatus* self)
  {
    CEventStatus* eventBase;
    if (self != null)
    {
      CEventStatus* ceventStatusPtr = self;
      int offset = 4;
      eventBase = (CEventStatus*) ((IntPtr) ceventStatusPtr + offset);
    }
    else
      eventBase = (CEventStatus*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void DisposeEventConnect(CEventConnect* self)
  {
    CEventConnect* eventBase;
    if (self != null)
    {
      CEventConnect* ceventConnectPtr = self;
      int offset = 4;
      eventBase = (CEventConnect*) ((IntPtr) ceventConnectPtr + offset);
    }
    else
      eventBase = (CEventConnect*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void DisposeEventSnr(CEventSNRMsg* self)
  {
    CEventSNRMsg* eventBase;
    if (self != null)
    {
      CEventSNRMsg* ceventSnRmsgPtr = self;
      int offset = 4;
      eventBase = (CEventSNRMsg*) ((IntPtr) ceventSnRmsgPtr + offset);
    }
    else
      eventBase = (CEventSNRMsg*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void DisposeEventEnvironment(CEventEnvironmentMsg* self)
  {
    CEventEnvironmentMsg* eventBase;
    if (self != null)
    {
      CEventEnvironmentMsg* ceventEnvironmentMsgPtr = self;
      int offset = 4;
      eventBase = (CEventEnvironmentMsg*) ((IntPtr) ceventEnvironmentMsgPtr + offset);
    }
    else
      eventBase = (CEventEnvironmentMsg*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void DisposeEventPosition(CEventPosition* self)
  {
    CEventPosition* eventBase;
    if (self != null)
    {
      CEventPosition* ceventPositionPtr = self;
      int offset = 4;
      eventBase = (CEventPosition*) ((IntPtr) ceventPositionPtr + offset);
    }
    else
      eventBase = (CEventPosition*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void DisposeEventPositionQuality(CEventPositionQuality* self)
  {
    CEventPositionQuality* eventBase;
    if (self != null)
    {
      CEventPositionQuality* ceventPositionQualityPtr = self;
      int offset = 4;
      eventBase = (CEventPositionQuality*) ((IntPtr) ceventPositionQualityPtr + offset);
    }
    else
      eventBase = (CEventPositionQuality*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void DisposeEventVectorQuality(CEventVectorQuality* self)
  {
    CEventVectorQuality* eventBase;
    if (self != null)
    {
      CEventVectorQuality* ceventVectorQualityPtr = self;
      int offset = 4;
      eventBase = (CEventVectorQuality*) ((IntPtr) ceventVectorQualityPtr + offset);
    }
    else
      eventBase = (CEventVectorQuality*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void DisposeEventTransformQuality(CEventTransformQuality* self)
  {
    CEventTransformQuality* eventBase;
    if (self != null)
    {
      CEventTransformQuality* ceventTransformQualityPtr = self;
      int offset = 4;
      eventBase = (CEventTransformQuality*) ((IntPtr) ceventTransformQualityPtr + offset);
    }
    else
      eventBase = (CEventTransformQuality*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void DisposeEventFocusLimits(CEventFocusLimits* self)
  {
    CEventFocusLimits* eventBase;
    if (self != null)
    {
      CEventFocusLimits* ceventFocusLimitsPtr = self;
      int offset = 4;
      eventBase = (CEventFocusLimits*) ((IntPtr) ceventFocusLimitsPtr + offset);
    }
    else
      eventBase = (CEventFocusLimits*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// Both flags are encoded as 1 or 0: succeeded in the first value and the flip-test request in
  /// the second.
  /// </summary>
  internal static unsafe void FireHome(CClrEventHomeMsg* self, [MarshalAs(UnmanagedType.U1)] bool succeeded, [MarshalAs(UnmanagedType.U1)] bool bFlipTestRequested)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), succeeded ? 1U : 0U, bFlipTestRequested ? 1 : 0);
  }

  internal static unsafe void DisposeEventHome(CEventHome* self)
  {
    CEventHome* eventBase;
    if (self != null)
    {
      CEventHome* ceventHomePtr = self;
      int offset = 4;
      eventBase = (CEventHome*) ((IntPtr) ceventHomePtr + offset);
    }
    else
      eventBase = (CEventHome*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// The intensity itself is the payload in the second value, so any int, negative or large, is
  /// passed as it is.
  /// </summary>
  internal static unsafe void FireRedLaserIntensity(CClrEventRedLaserIntensityMsg* self, int intensity, [MarshalAs(UnmanagedType.U1)] bool succeeded)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), succeeded ? 1U : 0U, intensity);
  }

  internal static unsafe void DisposeEventRedLaserIntensity(CEventRedLaserIntensity* self)
  {
    CEventRedLaserIntensity* eventBase;
    if (self != null)
    {
      CEventRedLaserIntensity* redLaserIntensityPtr = self;
      int offset = 4;
      eventBase = (CEventRedLaserIntensity*) ((IntPtr) redLaserIntensityPtr + offset);
    }
    else
      eventBase = (CEventRedLaserIntensity*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// The focus double is narrowed to float and then truncated toward zero to int, so the fraction
  /// is dropped: 12.7 is posted as 12 and -3.9 as -3.
  /// </summary>
  internal static unsafe void FireCameraFocus(CClrEventCameraFocusMsg* self, double focus, [MarshalAs(UnmanagedType.U1)] bool succeeded)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), succeeded ? 1U : 0U, (int) (float) focus);
  }

  internal static unsafe void DisposeEventCameraFocus(CEventCameraFocus* self)
  {
    CEventCameraFocus* eventBase;
    if (self != null)
    {
      CEventCameraFocus* ceventCameraFocusPtr = self;
      int offset = 4;
      eventBase = (CEventCameraFocus*) ((IntPtr) ceventCameraFocusPtr + offset);
    }
    else
      eventBase = (CEventCameraFocus*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// Zoom goes through the same float-then-int truncation as camera focus, so 2.5 is posted as 2.
  /// </summary>
  internal static unsafe void FireCameraZoom(CClrEventCameraZoomMsg* self, double zoom, [MarshalAs(UnmanagedType.U1)] bool succeeded)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), succeeded ? 1U : 0U, (int) (float) zoom);
  }

  internal static unsafe void DisposeEventCameraZoom(CEventCameraZoom* self)
  {
    CEventCameraZoom* eventBase;
    if (self != null)
    {
      CEventCameraZoom* ceventCameraZoomPtr = self;
      int offset = 4;
      eventBase = (CEventCameraZoom*) ((IntPtr) ceventCameraZoomPtr + offset);
    }
    else
      eventBase = (CEventCameraZoom*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// The focus type enum is posted as its underlying int value.
  /// </summary>
  internal static unsafe void FireFocusType(CClrEventFocusTypeMsg* self, ClrFocusType focusType, [MarshalAs(UnmanagedType.U1)] bool succeeded)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), succeeded ? 1U : 0U, (int) focusType);
  }

  internal static unsafe void DisposeEventFocusType(CEventFocusType* self)
  {
    CEventFocusType* eventBase;
    if (self != null)
    {
      CEventFocusType* ceventFocusTypePtr = self;
      int offset = 4;
      eventBase = (CEventFocusType*) ((IntPtr) ceventFocusTypePtr + offset);
    }
    else
      eventBase = (CEventFocusType*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// The enabled flag becomes 1 or 0 in the second value, while succeeded keeps the first slot as
  /// in the other Fire methods.
  /// </summary>
  internal static unsafe void FireCameraAutoFocus(CClrEventCameraAutoFocusMsg* self, [MarshalAs(UnmanagedType.U1)] bool enabled, [MarshalAs(UnmanagedType.U1)] bool succeeded)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), succeeded ? 1U : 0U, enabled ? 1 : 0);
  }

  internal static unsafe void DisposeEventCameraAutoFocus(CEventCameraAutoFocus* self)
  {
    CEventCameraAutoFocus* eventBase;
    if (self != null)
    {
      CEventCameraAutoFocus* ceventCameraAutoFocusPtr = self;
      int offset = 4;
      eventBase = (CEventCameraAutoFocus*) ((IntPtr) ceventCameraAutoFocusPtr + offset);
    }
    else
      eventBase = (CEventCameraAutoFocus*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// Only the point count reported by _size is posted, not the points themselves. The count is cast
  /// to int, so an empty list posts 0.
  /// </summary>
  internal static unsafe void FireScanWithProgress(CClrEventScanWithProgressMsg* self, PointList* pts, [MarshalAs(UnmanagedType.U1)] bool succeeded)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), succeeded ? 1U : 0U, (int) _size(pts));
  }

  internal static unsafe void DisposeEventScan(CEventScan* self)
  {
    CEventScan* eventBase;
    if (self != null)
    {
      CEventScan* ceventScanPtr = self;
      int offset = 4;
      eventBase = (CEventScan*) ((IntPtr) ceventScanPtr + offset);
    }
    else
      eventBase = (CEventScan*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void HandleScanNoProgress(CClrEventScanNoProgressMsg* self, int scanLine, PointList* pts)
  {
  }

  internal static unsafe void DisposeEventMcmCalibration(CEventMcmCalibration* self)
  {
    CEventMcmCalibration* eventBase;
    if (self != null)
    {
      CEventMcmCalibration* ceventMcmCalibrationPtr = self;
      int offset = 4;
      eventBase = (CEventMcmCalibration*) ((IntPtr) ceventMcmCalibrationPtr + offset);
    }
    else
      eventBase = (CEventMcmCalibration*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  internal static unsafe void DisposeEventRelativeMcmCalibration(CEventRelativeMcmCalibration* self)
  {
    CEventRelativeMcmCalibration* eventBase;
    if (self != null)
    {
      CEventRelativeMcmCalibration* ceventRelativeMcmCalibrationPtr = self;
      int offset = 4;
      eventBase = (CEventRelativeMcmCalibration*) ((IntPtr) ceventRelativeMcmCalibrationPtr + offset);
    }
    else
      eventBase = (CEventRelativeMcmCalibration*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// The keyboard action takes the first value, where the other events put the success flag, and
  /// the second value is 0.
  /// </summary>
  internal static unsafe void FireKeyboard(CClrEventKeyboardMsg* self, KeyboardAction eAction)
  {
    PostEventMessage((CEventHandlerBase*) ((IntPtr) self + 12), (uint) eAction, 0);
  }

  internal static unsafe void DisposeEventKeyboard(CEventKeyboardEvent* self)
  {
    CEventKeyboardEvent* eventBase;
    if (self != null)
    {
      CEventKeyboardEvent* ceventKeyboardEventPtr = self;
      int offset = 4;
      eventBase = (CEventKeyboardEvent*) ((IntPtr) ceventKeyboardEventPtr + offset);
    }
    else
      eventBase = (CEventKeyboardEvent*) 0;
    DestroyEventBase((CEventBase*) eventBase);
  }

  /// <summary>
  /// These accessors return pointers into the forwarder at fixed offsets, and the gap between two
  /// offsets is the size of the earlier block. For example, disconnect at 48, available at 68 and
  /// busy at 88 are 20-byte CClrEventNoArgs blocks. The returned pointers are only usable while the
  /// forwarder itself is alive.
  /// </summary>
  internal static unsafe CClrEventStatusMsg* GetStatusMsg(CClrEventForwarder* self)
  {
    CClrEventStatusMsg* clrEventStatusMsgPtr = (CClrEventStatusMsg*) ((IntPtr) self + 4);
    return clrEventStatusMsgPtr;
  }

  /// <summary>
  /// The connect message spans 24 bytes, from 24 up to the disconnect block at 48.
  /// </summary>
  internal static unsafe CClrEventConnectMsg* GetConnectMsg(CClrEventForwarder* self)
  {
    CClrEventConnectMsg* clrEventConnectMsgPtr = (CClrEventConnectMsg*) ((IntPtr) self + 24);
    return clrEventConnectMsgPtr;
  }

  internal static unsafe CClrEventNoArgs* GetDisconnectMsg(CClrEventForwarder* self)
  {
    CClrEventNoArgs* clrEventNoArgsPtr = (CClrEventNoArgs*) ((IntPtr) self + 48);
    return clrEventNoArgsPtr;
  }

  internal static unsafe CClrEventNoArgs* GetAvailableMsg(CClrEventForwarder* self)
  {
    CClrEventNoArgs* clrEventNoArgsPtr = (CClrEventNoArgs*) ((IntPtr) self + 68);
    return clrEventNoArgsPtr;
  }

  internal static unsafe CClrEventNoArgs* GetBusyMsg(CClrEventForwarder* self)
  {
    CClrEventNoArgs* clrEventNoArgsPtr = (CClrEventNoArgs*) ((IntPtr) self + 88);
    return clrEventNoArgsPtr;
  }

  /// <summary>
  /// The SNR, environment and position messages are 24-byte blocks at 108, 132 and 156.
  /// </summary>
  internal static unsafe CClrEventSNRMsg* GetSnrMsg(CClrEventForwarder* self)
  {
    CClrEventSNRMsg* clrEventSnRmsgPtr = (CClrEventSNRMsg*) ((IntPtr) self + 108);
    return clrEventSnRmsgPtr;
  }

  internal static unsafe CClrEventEnvironmentMsg* GetEnvironmentMsg(CClrEventForwarder* self)
  {
    CClrEventEnvironmentMsg* clrEventEnvironmentMsgPtr = (CClrEventEnvironmentMsg*) ((IntPtr) self + 132);
    return clrEventEnvironmentMsgPtr;
  }

  internal static unsafe CClrEventPositionMsg* GetPositionMsg(CClrEventForwarder* self)
  {
    CClrEventPositionMsg* eventPositionMsgPtr = (CClrEventPositionMsg*) ((IntPtr) self + 156);
    return eventPositionMsgPtr;
  }

  /// <summary>
  /// This block is typed CClrEventPositionMsg like the one at 156, but the next block starts at
  /// 228, so it spans 48 bytes rather than 24.
  /// </summary>
  internal static unsafe CClrEventPositionMsg* GetPositionQualityMsg(CClrEventForwarder* self)
  {
    CClrEventPositionMsg* eventPositionMsgPtr = (CClrEventPositionMsg*) ((IntPtr) self + 180);
    return eventPositionMsgPtr;
  }

  internal static unsafe CClrEventSingleMeasurementMsg* GetSingleMeasurementMsg(CClrEventForwarder* self)
  {
    // The single, vector and frame measurement messages are 24-byte blocks at 228, 252 and 276,
    // followed by focus limits at 300.
    CClrEventSingleMeasurementMsg* clrEventSingleMeasurementMsgPtr = (CClrEventSingleMeasurementMsg*) ((IntPtr) self + 228);
    return clrEventSingleMeasurementMsgPtr;
  }

  internal static unsafe CClrEventVectorMeasurementMsg* GetVectorMeasurementMsg(CClrEventForwarder* self)
  {
    CClrEventVectorMeasurementMsg* clrEventVectorMeasurementMsgPtr = (CClrEventVectorMeasurementMsg*) ((IntPtr) self + 252);
    return clrEventVectorMeasurementMsgPtr;
  }

  internal static unsafe CClrEventFrameMeasurementMsg* GetFrameMeasurementMsg(CClrEventForwarder* self)
  {
    CClrEventFrameMeasurementMsg* measurementMsgPtr = (CClrEventFrameMeasurementMsg*) ((IntPtr) self + 276);
    return measurementMsgPtr;
  }

  internal static unsafe CClrEventFocusLimitsMsg* GetFocusLimitsMsg(CClrEventForwarder* self)
  {
    CClrEventFocusLimitsMsg* clrEventFocusLimitsMsgPtr = (CClrEventFocusLimitsMsg*) ((IntPtr) self + 300);
    return clrEventFocusLimitsMsgPtr;
  }

  internal static unsafe CClrEventHomeMsg* GetHomeMsg(CClrEventForwarder* self)
  {
    CClrEventHomeMsg* clrEventHomeMsgPtr = (CClrEventHomeMsg*) ((IntPtr) self + 324);
    return clrEventHomeMsgPtr;
  }

  internal static unsafe CClrEventRedLaserIntensityMsg* GetRedLaserIntensityMsg(CClrEventForwarder* self)
  {
    CClrEventRedLaserIntensityMsg* intensityMsgPtr = (CClrEventRedLaserIntensityMsg*) ((IntPtr) self + 344);
    return intensityMsgPtr;
  }

  internal static unsafe CClrEventCameraFocusMsg* GetCameraFocusMsg(CClrEventForwarder* self)
  {
    CClrEventCameraFocusMsg* clrEventCameraFocusMsgPtr = (CClrEventCameraFocusMsg*) ((IntPtr) self + 364);
    return clrEventCameraFocusMsgPtr;
  }

  internal static unsafe CClrEventCameraZoomMsg* GetCameraZoomMsg(CClrEventForwarder* self)
  {
    CClrEventCameraZoomMsg* clrEventCameraZoomMsgPtr = (CClrEventCameraZoomMsg*) ((IntPtr) self + 384);
    return clrEventCameraZoomMsgPtr;
  }

  internal static unsafe CClrEventFocusTypeMsg* GetFocusTypeMsg(CClrEventForwarder* self)
  {
    CClrEventFocusTypeMsg* eventFocusTypeMsgPtr = (CClrEventFocusTypeMsg*) ((IntPtr) self + 404);
    return eventFocusTypeMsgPtr;
  }

  internal static unsafe CClrEventCameraAutoFocusMsg* GetCameraAutoFocusMsg(CClrEventForwarder* self)
  {
    CClrEventCameraAutoFocusMsg* focusMsgPtr = (CClrEventCameraAutoFocusMsg*) ((IntPtr) self + 424);
    return focusMsgPtr;
  }

  /// <summary>
  /// The scan-with-progress block spans 28 bytes, from 444 to 472, which is 8 more than the 20-byte
  /// camera blocks before it.
  /// </summary>
  internal static unsafe CClrEventScanWithProgressMsg* GetScanWithProgressMsg(CClrEventForwarder* self)
  {
    CClrEventScanWithProgressMsg* progressMsgPtr = (CClrEventScanWithProgressMsg*) ((IntPtr) self + 444);
    return progressMsgPtr;
  }

  internal static unsafe CClrEventScanNoProgressMsg* GetScanNoProgressMsg(CClrEventForwarder* self)
  {
    CClrEventScanNoProgressMsg* progressMsgPtr = (CClrEventScanNoProgressMsg*) ((IntPtr) self + 472);
    return progressMsgPtr;
  }

  /// <summary>
  /// The two calibration blocks at 496 and 524 each span 28 bytes.
  /// </summary>
  internal static unsafe CClrEventMcmCalibrationMsg* GetMcmCalibrationMsg(CClrEventForwarder* self)
  {
    CClrEventMcmCalibrationMsg* calibrationMsgPtr = (CClrEventMcmCalibrationMsg*) ((IntPtr) self + 496);
    return calibrationMsgPtr;
  }

  internal static unsafe CClrEventRelativeMcmCalibrationMsg* GetRelativeMcmCalibrationMsg(CClrEventForwarder* self)
  {
    CClrEventRelativeMcmCalibrationMsg* calibrationMsgPtr = (CClrEventRelativeMcmCalibrationMsg*) ((IntPtr) self + 524);
    return calibrationMsgPtr;
  }

  /// <summary>
  /// The keyboard block at 552 is the last message object, and its 20 bytes end at 572, where the
  /// window handle is kept.
  /// </summary>
  internal static unsafe CClrEventKeyboardMsg* GetKeyboardMsg(CClrEventForwarder* self)
  {
    CClrEventKeyboardMsg* keyboardMsgPtr = (CClrEventKeyboardMsg*) ((IntPtr) self + 552);
    return keyboardMsgPtr;
  }

  /// <summary>
  /// The handle is stored as a 4-byte int right after the keyboard block, so it cannot share space
  /// with any message object.
  /// </summary>
  internal static unsafe void SetSendToWindow(CClrEventForwarder* self, HWND__* sendTo)
  {
    *(int*) ((IntPtr) self + 572) = (int) sendTo;
  }

  /// <summary>
  /// Each Dispose*Msg reinterprets a forwarder message object as its event type and delegates to
  /// it. This relies on the message object starting with that event's layout, including the base 4
  /// bytes in.
  /// </summary>
  internal static unsafe void DisposeStatusMsg(CClrEventStatusMsg* self)
  {
    Module1.DisposeEventStatus((CEventStatus*) self);
  }

  internal static unsafe void DisposeConnectMsg(CClrEventConnectMsg* self)
  {
    Module1.DisposeEventConnect((CEventConnect*) self);
  }

  internal static unsafe void DisposeNoArgsMsg(CClrEventNoArgs* self)
  {
    Module1.DisposeEventNoArgs((CEventNoArgs*) self);
  }

  internal static unsafe void DisposeSnrMsg(CClrEventSNRMsg* self)
  {
    Module1.DisposeEventSnr((CEventSNRMsg*) self);
  }

  internal static unsafe void DisposeEnvironmentMsg(CClrEventEnvironmentMsg* self)
  {
    Module1.DisposeEventEnvironment((CEventEnvironmentMsg*) self);
  }

  internal static unsafe void DisposePositionMsg(CClrEventPositionMsg* self)
  {
    Module1.DisposeEventPosition((CEventPosition*) self);
  }

  /// <summary>
  /// The single measurement message is torn down as a position-quality event, just as the vector
  /// message uses the vector-quality teardown and the frame message the transform-quality one.
  /// </summary>
  internal static unsafe void DisposeSingleMeasurementMsg(CClrEventSingleMeasurementMsg* self)
  {
    Module1.DisposeEventPositionQuality((CEventPositionQuality*) self);
  }

  internal static unsafe void DisposeVectorMeasurementMsg(CClrEventVectorMeasurementMsg* self)
  {
    Module1.DisposeEventVectorQuality((CEventVectorQuality*) self);
  }

  internal static unsafe void DisposeFrameMeasurementMsg(CClrEventFrameMeasurementMsg* self)
  {
    Module1.DisposeEventTransformQuality((CEventTransformQuality*) self);
  }

  internal static unsafe void DisposeFocusLimitsMsg(CClrEventFocusLimitsMsg* self)
  {
    Module1.DisposeEventFocusLimits((CEventFocusLimits*) self);
  }

  internal static unsafe void DisposeHomeMsg(CClrEventHomeMsg* self)
  {
    Module1.DisposeEventHome((CEventHome*) self);
  }

  internal static unsafe void DisposeRedLaserIntensityMsg(CClrEventRedLaserIntensityMsg* self)
  {
    Module1.DisposeEventRedLaserIntensity((CEventRedLaserIntensity*) self);
  }

  internal static unsafe void DisposeCameraFocusMsg(CClrEventCameraFocusMsg* self)
  {
    Module1.DisposeEventCameraFocus((CEventCameraFocus*) self);
  }

  internal static unsafe void DisposeCameraZoomMsg(CClrEventCameraZoomMsg* self)
  {
    Module1.DisposeEventCameraZoom((CEventCameraZoom*) self);
  }

  internal static unsafe void DisposeFocusTypeMsg(CClrEventFocusTypeMsg* self)
  {
    Module1.DisposeEventFocusType((CEventFocusType*) self);
  }

  internal static unsafe void DisposeCameraAutoFocusMsg(CClrEventCameraAutoFocusMsg* self)
  {
    Module1.DisposeEventCameraAutoFocus((CEventCameraAutoFocus*) self);
  }

  internal static unsafe void DisposeScanWithProgressMsg(CClrEventScanWithProgressMsg* self)
  {
    Module1.DisposeEventScan((CEventScan*) self);
  }

  /// <summary>
  /// Both scan messages, with and without progress, share DisposeEventScan.
  /// </summary>
  internal static unsafe void DisposeScanNoProgressMsg(CClrEventScanNoProgressMsg* self)
  {
    Module1.DisposeEventScan((CEventScan*) self);
  }

  internal static unsafe void DisposeMcmCalibrationMsg(CClrEventMcmCalibrationMsg* self)
  {
    Module1.DisposeEventMcmCalibration((CEventMcmCalibration*) self);
  }

  internal static unsafe void DisposeRelativeMcmCalibrationMsg(CClrEventRelativeMcmCalibrationMsg* self)
  {
    Module1.DisposeEventRelativeMcmCalibration((CEventRelativeMcmCalibration*) self);
  }

  internal static unsafe void DisposeKeyboardMsg(CClrEventKeyboardMsg* self)
  {
    Module1.DisposeEventKeyboard((CEventKeyboardEvent*) self);
  }

  /// <summary>
  /// Zeros the 24-byte SNR payload first, then constructs the critical section placed right after
  /// it at offset 24. DestroySnrInfoGuarded tears down only that section and leaves the payload as
  /// it is.
  /// </summary>
  internal static unsafe SnrInfoGuarded* ConstructSnrInfoGuarded(SnrInfoGuarded* self)
  {
    ZeroSnrInfo((CSNRInfo*) self);
    ConstructCriticalSection((CCriticalSection*) ((IntPtr) self + 24));
    return self;
  }

  /// <summary>
  /// Must get an object built by ConstructSnrInfoGuarded, since it destroys the section at the same
  /// offset 24.
  /// </summary>
  internal static unsafe void DestroySnrInfoGuarded(SnrInfoGuarded* self)
  {
    DestroyCriticalSection((CCriticalSection*) ((IntPtr) self + 24));
  }

  /// <summary>
  /// The connect prefs payload takes only 4 bytes, so its critical section starts at offset 4.
  /// </summary>
  internal static unsafe ConnectPrefsGuarded* ConstructConnectPrefsGuarded(ConnectPrefsGuarded* self)
  {
    ZeroConnectPrefs((CConnectPrefs*) self);
    ConstructCriticalSection((CCriticalSection*) ((IntPtr) self + 4));
    return self;
  }

  internal static unsafe void DestroyConnectPrefsGuarded(ConnectPrefsGuarded* self)
  {
    DestroyCriticalSection((CCriticalSection*) ((IntPtr) self + 4));
  }

  /// <summary>
  /// The environment payload spans 120 bytes before its critical section.
  /// </summary>
  internal static unsafe EnvironmentGuarded* ConstructEnvironmentGuarded(EnvironmentGuarded* self)
  {
    ZeroClrEnvironment((ClrEnvironment*) self);
    ConstructCriticalSection((CCriticalSection*) ((IntPtr) self + 120));
    return self;
  }

  internal static unsafe void DestroyEnvironmentGuarded(EnvironmentGuarded* self)
  {
    DestroyCriticalSection((CCriticalSection*) ((IntPtr) self + 120));
  }

  /// <summary>
  /// The payload takes 24 bytes, the space of three doubles, so the section starts at 24.
  /// </summary>
  internal static unsafe AzElRangeGuarded* ConstructAzElRangeGuarded(AzElRangeGuarded* self)
  {
    ZeroAzElRange((CAzElRange*) self);
    ConstructCriticalSection((CCriticalSection*) ((IntPtr) self + 24));
    return self;
  }

  internal static unsafe void DestroyAzElRangeGuarded(AzElRangeGuarded* self)
  {
    DestroyCriticalSection((CCriticalSection*) ((IntPtr) self + 24));
  }

  /// <summary>
  /// One more 8-byte value than the azimuth-elevation-range payload moves the section to offset 32.
  /// </summary>
  internal static unsafe AzElRangeQualityGuarded* ConstructAzElRangeQualityGuarded(AzElRangeQualityGuarded* self)
  {
    ZeroAzElRangeQuality((CAzElRangeQuality*) self);
    ConstructCriticalSection((CCriticalSection*) ((IntPtr) self + 32));
    return self;
  }

  internal static unsafe void DestroyAzElRangeQualityGuarded(AzElRangeQualityGuarded* self)
  {
    DestroyCriticalSection((CCriticalSection*) ((IntPtr) self + 32));
  }

  /// <summary>
  /// The vector and frame quality payloads both span 56 bytes, so both sections sit at 56. If
  /// either payload changes size, its Construct and Destroy methods must both move to the new
  /// offset.
  /// </summary>
  internal static unsafe VectorQualityGuarded* ConstructVectorQualityGuarded(VectorQualityGuarded* self)
  {
    ZeroVectorQuality((CVectorQuality*) self);
    ConstructCriticalSection((CCriticalSection*) ((IntPtr) self + 56));
    return self;
  }

  internal static unsafe void DestroyVectorQualityGuarded(VectorQualityGuarded* self)
  {
    DestroyCriticalSection((CCriticalSection*) ((IntPtr) self + 56));
  }

  internal static unsafe FrameQualityGuarded* ConstructFrameQualityGuarded(FrameQualityGuarded* self)
  {
    ZeroFrameQuality((CFrameQuality*) self);
    ConstructCriticalSection((CCriticalSection*) ((IntPtr) self + 56));
    return self;
  }

  internal static unsafe void DestroyFrameQualityGuarded(FrameQualityGuarded* self)
  {
    DestroyCriticalSection((CCriticalSection*) ((IntPtr) self + 56));
  }
}
