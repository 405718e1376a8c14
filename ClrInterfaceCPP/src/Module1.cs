/*
 * Declares native entry points and fixed-address static state for managed code in a mixed module,
 * plus helpers that zero fixed-layout native structs in place. The externs cover construction,
 * assignment and destruction of native string, array, stream, exception and lock objects, the C++
 * exception runtime, heap allocation, wide-string copying, Win32 messaging and critical sections,
 * and pointer encoding. Constructor-style externs take caller-provided storage as thisPointer, so
 * allocation and the matching destroy call are separate steps for the caller. The Zero helpers
 * compose: a larger struct clears its leading part with a smaller helper, then zeroes its own
 * trailing fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

#pragma warning disable Unmanaged
#pragma warning disable IDE1006
internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these static values at one address for the life of the
	/// application domain, so native code can hold raw pointers to them.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Unsigned, so decrementing from zero wraps to uint.MaxValue instead of going negative.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal static ProgressRecord ActiveRecord;

	[FixedAddressValueType]
	internal static int PendingCount;

	[FixedAddressValueType]
	internal static b.Progress.State CurrentProgress;

	/// <summary>
	/// Starts as false, the static default, until some code sets it.
	/// </summary>
	[FixedAddressValueType]
	internal static bool IsInitialized;

	[FixedAddressValueType]
	internal static b.Progress.State PreviousProgress;

	[FixedAddressValueType]
	internal static int RetryCount;

	[FixedAddressValueType]
	internal static b.Progress.State UpdateProgress;

	[FixedAddressValueType]
	internal static b.Progress.State ExpectedProgress;

	/// <summary>
	/// ThisCall passes thisPointer as the C++ object pointer. The memory must already exist and be
	/// at least the size of a NativeStream. The overload that takes a ushort* builds the stream
	/// from a wide string instead.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern NativeStream* ConstructNativeStream(NativeStream* thisPointer);

	/// <summary>
	/// Call this once for each object built by one of the ConstructNativeStream overloads, on the
	/// same pointer.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyNativeStream(NativeStream* thisPointer);

	/// <summary>
	/// Builds from a pointer to narrow sbyte characters. The overload taking an ExceptionText
	/// pointer copies an existing object instead.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ExceptionText* ConstructExceptionText(ExceptionText* thisPointer, sbyte* _Ptr);

	/// <summary>
	/// Cdecl means the caller pops the argument, unlike the ThisCall and StdCall externs around it.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void FreeBlock(void* _Block);

	/// <summary>
	/// This is one of three ConstructException overloads: from a pointer to a narrow string
	/// pointer, a copy from another std.exception, and a form with no arguments. DestroyException
	/// is the counterpart for all three.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.exception* ConstructException(std.exception* thisPointer, sbyte** p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int ReleaseSingleLock(CSingleLock* thisPointer);

	/// <summary>
	/// dwTimeOut is in milliseconds. The int result follows the Win32 BOOL convention: nonzero
	/// means the lock was obtained.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int AcquireSingleLock(CSingleLock* thisPointer, uint dwTimeOut);

	/// <summary>
	/// Binds the lock object to pOb. A nonzero bInitialLockFlag takes the lock during construction.
	/// Zero leaves it free until AcquireSingleLock is called.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern CSingleLock* ConstructSingleLock(CSingleLock* thisPointer, CSyncObject* pOb, int bInitialLockFlag);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ExceptionText* ConstructExceptionText(ExceptionText* thisPointer, ExceptionText* _Right);

	/// <summary>
	/// Returns a narrow-character pointer owned by the ExceptionText object, not a copy the caller
	/// owns.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern sbyte* GetExceptionText(ExceptionText* thisPointer);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyException(std.exception* thisPointer);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.exception* ConstructException(std.exception* thisPointer, std.exception* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyExceptionText(ExceptionText* thisPointer);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern std.exception* ConstructException(std.exception* thisPointer);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void _invalid_parameter_noinfo();

	/// <summary>
	/// StdCall, so the callee pops the arguments. pExcept is the object being thrown and pThrowInfo
	/// describes its type for the handlers that match it. Normal control does not come back from a
	/// throw.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void _CxxThrowException(void* pExcept, _s__ThrowInfo* pThrowInfo);

	/// <summary>
	/// Counterpart of __CxxRegisterExceptionObject for the same exception object, with the
	/// frame-unwind filter result passed through.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void __CxxUnregisterExceptionObject(void* pExceptionObj, int _FrameUnwindFilter);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int __CxxDetectRethrow(void* pExceptionObject);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int __CxxRegisterExceptionObject(void* pExceptionObject, void* pRegistrationData);

	/// <summary>
	/// Decides whether the native exception matches _ExceptionType for a handler. The int result is
	/// used as a filter code.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int __CxxExceptionFilter(void* _ConstructionAddress, void* _ExceptionType, int _FrameUnwindFilter, void* _SpecificHandler);

	/// <summary>
	/// The buffer holds ushort code units, the 16-bit wchar_t of the native side, not a managed
	/// string.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ushort* GetNativeStringBuffer(NativeString* thisPointer);

	/// <summary>
	/// No bounds are checked. _Dest must have room for every character of _Source plus the
	/// terminating zero.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ushort* wcscpy(ushort* _Dest, ushort* _Source);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern NativeArray* ConstructNativeArray(NativeArray* thisPointer, ushort* pszSrc);

	/// <summary>
	/// Raises the MFC memory exception instead of returning.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void AfxThrowMemoryException();

	/// <summary>
	/// AssignNativeArray has three overloads: from a wide string, from another NativeArray, and one
	/// that takes only the target.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern NativeArray* AssignNativeArray(NativeArray* thisPointer, ushort* pszSrc);

	/// <summary>
	/// At most _Count characters are written. With source "abc", _Count 5 writes a, b, c, 0, 0.
	/// With _Count 2 it writes only a, b and adds no terminator, so the caller must add one.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ushort* wcsncpy(ushort* _Dest, ushort* _Source, uint _Count);

	/// <summary>
	/// Entering blocks until no other thread owns the section. The same thread may enter again, but
	/// it must leave once for every enter.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void EnterCriticalSection(_RTL_CRITICAL_SECTION* param0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void LeaveCriticalSection(_RTL_CRITICAL_SECTION* param0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroySyncObject(CSyncObject* thisPointer);

	/// <summary>
	/// Call this only after the last LeaveCriticalSection, when no thread owns or waits on the
	/// section.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* param0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern CSyncObject* ConstructSyncObject(CSyncObject* thisPointer, ushort* pName);

	/// <summary>
	/// Must run before the first EnterCriticalSection on the same structure.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void InitializeCriticalSection(_RTL_CRITICAL_SECTION* param0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void delete(void* _Block);

	/// <summary>
	/// _Size is a uint, so requests above uint.MaxValue cannot be expressed. Computing a size in
	/// unchecked arithmetic can wrap to a small value.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void* @new(uint _Size);

	/// <summary>
	/// Copy-constructs from another NativeArray into storage the caller supplies.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern NativeArray* ConstructNativeArray(NativeArray* thisPointer, NativeArray* _Right);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern NativeArray* AssignNativeArray(NativeArray* thisPointer, NativeArray* _Right);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyNativeArray(NativeArray* thisPointer);

	/// <summary>
	/// The overload with only the target pointer. Its result is the NativeArray pointer the native
	/// side returns.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern NativeArray* AssignNativeArray(NativeArray* thisPointer);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern NativeStream* ConstructNativeStream(NativeStream* thisPointer, ushort* _Ptr);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern NativeStream* AssignNativeStream(NativeStream* thisPointer, NativeStream* _Right);

	/// <summary>
	/// Unlike memmove, it checks the destination size. It returns 0 on success and nonzero when
	/// _MaxCount exceeds _DstSize. For example, _DstSize 8 with _MaxCount 10 fails. Overlapping
	/// source and destination are allowed.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int memmove_s(void* _Dst, uint _DstSize, void* _Src, uint _MaxCount);

	/// <summary>
	/// Queues the message and returns at once. The nonzero or zero result only says whether queuing
	/// worked. wParam and lParam are 32-bit here.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int PostMessageW(HWND__* hWnd, uint Msg, uint wParam, int lParam);

	/// <summary>
	/// Unlike PostMessageW, this waits until the target window's procedure has handled the message,
	/// and returns that procedure's result.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int SendMessageW(HWND__* hWnd, uint Msg, uint wParam, int lParam);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void DestroyNativeString(NativeString* thisPointer);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern ATL.IAtlStringMgr* AfxGetStringManager();

	/// <summary>
	/// pManager is the string manager that backs the new string's storage, such as the one
	/// AfxGetStringManager returns.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern NativeString* ConstructNativeString(NativeString* thisPointer, ATL.IAtlStringMgr* pManager);

	/// <summary>
	/// The argument is in milliseconds. A value of 0 gives up the rest of the current time slice.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void Sleep(uint dwMilliseconds);

	/// <summary>
	/// Declared without DllImport. MethodImplOptions.Unmanaged marks the body as native code in the
	/// same image, and PreserveSig keeps the signature unchanged.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void* _getFiberPtrId();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void _amsg_exit(int _Code);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern void __security_init_cookie();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void RaiseModuleLoadError(string _Message, Exception _E);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void RaiseModuleLoadError(string _Message);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void RunModuleCleanup();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void RaiseNestedError(Exception _E, Exception _NewE);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void RegisterUninitializer(EventHandler _EventHandler);

	/// <summary>
	/// Runs C runtime termination cleanup without ending the process.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void _cexit();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* pExPtrs);

	/// <summary>
	/// Does not return; the process ends.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void terminate();

	/// <summary>
	/// Calling _decode_pointer on an encoded value gives back the original pointer. Compare an
	/// encoded pointer with _encoded_null rather than with a raw null.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void* _encode_pointer(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void* _decode_pointer(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern void* _encoded_null();

	/// <summary>
	/// Clears three doubles at offsets 0, 8 and 16, 24 bytes in all. The pointer is returned so
	/// calls can nest, and the composite helpers below build on this layout.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRange* ZeroAzElRange(ClrInterfaceCPP.CAzElRange* target)
	{
		*(double*)target = 0.0;
		*(double*)((nint)target + 8) = 0.0;
		*(double*)((nint)target + 16) = 0.0;
		// Returns the same pointer it received, which is how the larger helpers can cast and reuse
		// it.
		return target;
	}

	/// <summary>
	/// Assumes a CAzElRangeQuality begins with a full CAzElRange. The 24-byte range plus one double
	/// at offset 24 gives 32 bytes.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRangeQuality* ZeroAzElRangeQuality(ClrInterfaceCPP.CAzElRangeQuality* target)
	{
		// The cast only works while the range stays the first member. If the layout changes, every
		// offset here must move with it.
		ZeroAzElRange((ClrInterfaceCPP.CAzElRange*)target);
		*(double*)((nint)target + 24) = 0.0;
		return target;
	}

	/// <summary>
	/// Two 24-byte ranges sit back to back: the first at offset 0, the second at offset 24. That
	/// gives 48 bytes.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRangePair* ZeroAzElRangePair(ClrInterfaceCPP.CAzElRangePair* target)
	{
		ZeroAzElRange((ClrInterfaceCPP.CAzElRange*)target);
		// Offset 24 is the first range's size, three doubles of 8 bytes each.
		ZeroAzElRange((ClrInterfaceCPP.CAzElRange*)((nint)target + 24));
		return target;
	}

	/// <summary>
	/// A pair of ranges (48 bytes) plus one double at offset 48 gives 56 bytes. This is the same
	/// layout pattern as the range-quality helper, one level up.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CVectorQuality* ZeroVectorQuality(ClrInterfaceCPP.CVectorQuality* target)
	{
		ZeroAzElRangePair((ClrInterfaceCPP.CAzElRangePair*)target);
		*(double*)((nint)target + 48) = 0.0;
		return target;
	}

	/// <summary>
	/// A 24-byte range first, then three more doubles at offsets 24, 32 and 40, so 48 bytes in all.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CFrame* ZeroFrame(ClrInterfaceCPP.CFrame* target)
	{
		ZeroAzElRange((ClrInterfaceCPP.CAzElRange*)target);
		*(double*)((nint)target + 24) = 0.0;
		*(double*)((nint)target + 32) = 0.0;
		*(double*)((nint)target + 40) = 0.0;
		return target;
	}

	/// <summary>
	/// Reuses ZeroFrame for the first 48 bytes, then clears the double at 48, so 56 bytes in all.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CFrameQuality* ZeroFrameQuality(ClrInterfaceCPP.CFrameQuality* target)
	{
		ZeroFrame((ClrInterfaceCPP.CFrame*)target);
		*(double*)((nint)target + 48) = 0.0;
		return target;
	}

	/// <summary>
	/// Three single bytes at offsets 0, 1 and 2. Any padding after them is left untouched.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CConnectPrefs* ZeroConnectPrefs(ClrInterfaceCPP.CConnectPrefs* target)
	{
		*(sbyte*)target = 0;
		*(sbyte*)((nint)target + 1) = 0;
		*(sbyte*)((nint)target + 2) = 0;
		return target;
	}

	/// <summary>
	/// The layout mixes field widths: two floats at 0 and 4, two ints at 8 and 12, and a double at
	/// 16, which is 8-byte aligned. The total is 24 bytes.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CSNRInfo* ZeroSnrInfo(ClrInterfaceCPP.CSNRInfo* target)
	{
		*(float*)target = 0f;
		*(float*)((nint)target + 4) = 0f;
		*(int*)((nint)target + 8) = 0;
		*(int*)((nint)target + 12) = 0;
		*(double*)((nint)target + 16) = 0.0;
		return target;
	}

	/// <summary>
	/// Fifteen consecutive doubles at offsets 0 through 112 in steps of 8, clearing 120 bytes.
	/// Adding a field to the native struct means adding a line here.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.ClrEnvironment* ZeroClrEnvironment(ClrInterfaceCPP.ClrEnvironment* target)
	{
		*(double*)target = 0.0;
		*(double*)((nint)target + 8) = 0.0;
		*(double*)((nint)target + 16) = 0.0;
		*(double*)((nint)target + 24) = 0.0;
		*(double*)((nint)target + 32) = 0.0;
		*(double*)((nint)target + 40) = 0.0;
		*(double*)((nint)target + 48) = 0.0;
		*(double*)((nint)target + 56) = 0.0;
		*(double*)((nint)target + 64) = 0.0;
		*(double*)((nint)target + 72) = 0.0;
		*(double*)((nint)target + 80) = 0.0;
		*(double*)((nint)target + 88) = 0.0;
		*(double*)((nint)target + 96) = 0.0;
		*(double*)((nint)target + 104) = 0.0;
		*(double*)((nint)target + 112) = 0.0;
		return target;
	}

	/// <summary>
	/// Two doubles at offsets 0 and 8, 16 bytes.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CFocusLimits* ZeroFocusLimits(ClrInterfaceCPP.CFocusLimits* target)
	{
		*(double*)target = 0.0;
		*(double*)((nint)target + 8) = 0.0;
		// As with every helper here, the caller's pointer is returned unchanged.
		return target;
	}
}
