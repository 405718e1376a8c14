/*
 * Manages native growable arrays stored as three pointers at byte offsets 4, 8 and 12: the start,
 * the end of the used elements and the end of storage. One kind holds 56-byte CScanMeasurement
 * records and the other holds 16-byte PointList entries, each of which is itself such an array.
 * Element counts come from pointer differences divided by the element size. Range-checked
 * iterators store their container at offset 0 and their element pointer at offset 4. The event
 * helpers copy scan results into a forwarder's buffers and then send or post a window message, and
 * the setters write small geometry, SNR and calibration records at fixed offsets.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using ClrInterfaceCPP;

internal partial class Module1
{
    /// <summary>
    /// Native deallocation entry that FreeScanBlock, FreeValueBlock, FreePointerBlock,
    /// DeleteValueBuffer and FreeMemory all call with a block's start pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    /// <summary>
    /// Tears down a scan-measurement array and leaves it empty; pointers are read as 32-bit ints,
    /// matching the 4-byte spacing of the three fields.
    /// </summary>
    internal static unsafe void ReleaseScanVector(PointList* l)
    {
        // A null start means no block was ever allocated, so only the pointer reset below runs.
        CScanMeasurement* _Ptr1 = *(CScanMeasurement**)((byte*)l + 4);
        if (_Ptr1 != null)
        {
            CScanMeasurement* _Last = *(CScanMeasurement**)((byte*)l + 8);
            DestroyScanRange(l, _Ptr1, _Last);
            // Slot count is (end of storage at 12 minus start at 4) / 56; for example 0x1000 to
            // 0x1118 is 280 bytes, which gives 5 slots.
            uint a3 = (uint)((*(int*)((byte*)l + 12) - *(int*)((byte*)l + 4)) / 56);
            // Elements are destroyed before their block is freed, and the pointers are nulled
            // afterwards so a repeated call finds a null start and skips the teardown.
            FreeScanBlock((NativeValueTypeA*)l, _Ptr1, a3);
        }
        *(CScanMeasurement**)((byte*)l + 4) = null;
        *(CScanMeasurement**)((byte*)l + 8) = null;
        *(CScanMeasurement**)((byte*)l + 12) = null;
    }

    /// <summary>
    /// agv fills _Count slots from _Ptr with *_Val; the result is the slot just past them, so
    /// _Count 3 returns _Ptr + 168 bytes.
    /// </summary>
    internal static unsafe CScanMeasurement* FillScanMeasurements(PointList* l, CScanMeasurement* _Ptr, uint _Count, CScanMeasurement* _Val)
    {
        agv(_Ptr, _Count, _Val, (NativeValueTypeA*)l);
        CScanMeasurement* __returnVal = (CScanMeasurement*)((byte*)_Ptr + (int)(_Count * 56u));
        return __returnVal;
    }

    internal static unsafe ScanAllocatorHolder* InitScanAllocatorHolder(ScanAllocatorHolder* l, NativeValueTypeA* _Al)
    {
        // AssignScanAllocator copies nothing, so the holder takes no state from _Al and is
        // returned as is.
        AssignScanAllocator((NativeValueTypeA*)l, _Al);
        return l;
    }

    internal static unsafe NativeValueTypeA* GetScanAllocator(NativeValueTypeA* l)
    {
        return l;
    }

    [SpecialName]
    internal static unsafe NativeValueTypeA* AssignScanAllocator(NativeValueTypeA* l, NativeValueTypeA* p)
    {
        return l;
    }

    /// <summary>
    /// Counts 16-byte slots between the start at offset 4 and the end of storage at offset 12, and
    /// returns 0 for a null start; for example 0x2000 to 0x2050 is 80 bytes, which gives 5. C#
    /// applies the subtraction before the shift.
    /// </summary>
    internal static unsafe uint GetValueVectorSize(PointerVector* l)
    {
        int a4;
        if (*(int*)((byte*)l + 4) == 0)
        {
            a4 = 0;
        }
        else
        {
            a4 = *(int*)((byte*)l + 12) - *(int*)((byte*)l + 4) >> 4;
        }
        uint __returnVal = (uint)a4;
        return __returnVal;
    }

    /// <summary>
    /// Builds a checked iterator on the start pointer tied to l; InitValueIterator accepts it
    /// because the start is the lower bound of its range check.
    /// </summary>
    internal static unsafe PointerPair* GetBegin(PointerVector* l, PointerPair* p)
    {
        InitValueIterator(p, *(PointList**)((byte*)l + 4), (std._Container_base*)l);
        PointerPair* __returnVal = p;
        return __returnVal;
    }

    internal static unsafe ValueIteratorRange* GetEnd(PointerVector* l, ValueIteratorRange* p)
    {
        InitValueIteratorRange(p, *(PointList**)((byte*)l + 8), (std._Container_base*)l);
        ValueIteratorRange* __returnVal = p;
        return __returnVal;
    }

    /// <summary>
    /// Builds an iterator on the used end at offset 8, which passes InitValueIterator's check
    /// because that bound is inclusive.
    /// </summary>
    internal static unsafe PointerPair* GetEnd(PointerVector* l, PointerPair* p)
    {
        InitValueIterator(p, *(PointList**)((byte*)l + 8), (std._Container_base*)l);
        PointerPair* __returnVal = p;
        return __returnVal;
    }

    /// <summary>
    /// Counts 16-byte entries between the start at offset 4 and the used end at offset 8.
    /// ReserveValues sets both to the same block start, so a freshly reserved vector yields 0 here.
    /// </summary>
    internal static unsafe uint GetValueCapacity(PointerVector* l)
    {
        int a4;
        if (*(int*)((byte*)l + 4) == 0)
        {
            a4 = 0;
        }
        else
        {
            a4 = *(int*)((byte*)l + 8) - *(int*)((byte*)l + 4) >> 4;
        }
        uint __returnVal = (uint)a4;
        return __returnVal;
    }

    /// <summary>
    /// Overwrites all three pointers without freeing them, so l must not own a block on entry. A
    /// zero capacity leaves the pointers null and returns false. Both nonzero paths return true.
    /// With capacity 5, an 80-byte block is taken, the start and used end both point at it, and the
    /// end of storage is start + 80.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveValues(PointerVector* l, uint _Capacity)
    {
        *(PointList**)((byte*)l + 4) = null;
        *(PointList**)((byte*)l + 8) = null;
        *(PointList**)((byte*)l + 12) = null;
        bool __returnVal;
        if (_Capacity == 0)
        {
            __returnVal = false;
        }
        else
        {
            // The limit from GetValueMaxSize is 268435455 entries; only capacities within it reach
            // AllocateValueBlock.
            if (GetValueMaxSize(l) < _Capacity)
            {
                afh();
            }
            else
            {
                PointList* a67 = AllocateValueBlock((NativeValueTypeB*)l, _Capacity);
                *(PointList**)((byte*)l + 4) = a67;
                *(PointList**)((byte*)l + 8) = a67;
                *(PointList**)((byte*)l + 12) = (PointList*)((byte*)a67 + (int)_Capacity * 16);
            }
            __returnVal = true;
        }
        return __returnVal;
    }

    /// <summary>
    /// Uses the same teardown as ReleaseScanVector but with 16-byte entries: DestroyValueRange runs
    /// each entry's cleanup, FreeValueBlock returns the block, and nulling the pointers makes a
    /// repeated call skip the teardown.
    /// </summary>
    internal static unsafe void ReleaseValues(PointerVector* l)
    {
        PointList* _Ptr1 = *(PointList**)((byte*)l + 4);
        if (_Ptr1 != null)
        {
            PointList* _Last = *(PointList**)((byte*)l + 8);
            DestroyValueRange(l, _Ptr1, _Last);
            uint a3 = (uint)(*(int*)((byte*)l + 12) - *(int*)((byte*)l + 4) >> 4);
            FreeValueBlock((NativeValueTypeB*)l, _Ptr1, a3);
        }
        *(PointList**)((byte*)l + 4) = null;
        *(PointList**)((byte*)l + 8) = null;
        *(PointList**)((byte*)l + 12) = null;
    }

    /// <summary>
    /// agw fills _Count entries with *_Val; the result is _Ptr + _Count * 16, so a count of 4 moves
    /// 64 bytes on.
    /// </summary>
    internal static unsafe PointList* FillValues(PointerVector* l, PointList* _Ptr, uint _Count, PointList* _Val)
    {
        agw(_Ptr, _Count, _Val, (NativeValueTypeB*)l);
        PointList* __returnVal = (PointList*)((byte*)_Ptr + (int)(_Count * 16u));
        return __returnVal;
    }

    internal static unsafe ValueAllocatorHolder* InitValueAllocatorHolder(ValueAllocatorHolder* l, NativeValueTypeB* _Al)
    {
        AssignValueAllocator((NativeValueTypeB*)l, _Al);
        return l;
    }

    internal static unsafe NativeValueTypeB* GetValueAllocator(NativeValueTypeB* l)
    {
        return l;
    }

    [SpecialName]
    internal static unsafe NativeValueTypeB* AssignValueAllocator(NativeValueTypeB* l, NativeValueTypeB* p)
    {
        return l;
    }

    /// <summary>
    /// Builds a checked iterator on the scan array's start pointer, tied to l as its container.
    /// </summary>
    internal static unsafe ScanIteratorRange* GetScanBegin(PointList* l, ScanIteratorRange* p)
    {
        InitScanIteratorRange(p, *(CScanMeasurement**)((byte*)l + 4), (std._Container_base*)l);
        ScanIteratorRange* __returnVal = p;
        return __returnVal;
    }

    /// <summary>
    /// Forwards to GetScanMaxCount, giving 76695844 elements.
    /// </summary>
    internal static unsafe uint GetScanMaxSize(PointList* l)
    {
        uint a2 = GetScanMaxCount((NativeValueTypeA*)l);
        return a2;
    }

    internal static unsafe void DestroyScanRange(PointList* l, CScanMeasurement* _First, CScanMeasurement* _Last)
    {
        // The default tag argument only selects this overload; the loop steps 56 bytes per
        // element.
        DestroyScanElements(_First, _Last, (NativeValueTypeA*)l, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe void FreeScanBlock(NativeValueTypeA* l, CScanMeasurement* _Ptr, uint __unnamed001)
    {
        // The block goes back through the native delete by its start pointer.
        delete((void*)_Ptr);
    }

    internal static unsafe CScanMeasurement* AllocateScanBlock(NativeValueTypeA* l, uint _Count)
    {
        // ahb receives the element count and a zero second argument, and its result becomes the
        // new start pointer.
        CScanMeasurement* a2 = ahb(_Count, 0);
        return a2;
    }

    internal static unsafe ValueIteratorRange* GetBegin(PointerVector* l, ValueIteratorRange* p)
    {
        InitValueIteratorRange(p, *(PointList**)((byte*)l + 4), (std._Container_base*)l);
        ValueIteratorRange* __returnVal = p;
        return __returnVal;
    }

    internal static unsafe uint GetValueMaxSize(PointerVector* l)
    {
        uint a2 = GetValueMaxCount((NativeValueTypeB*)l);
        return a2;
    }

    internal static unsafe void DestroyValueRange(PointerVector* l, PointList* _First, PointList* _Last)
    {
        DestroyValueElements(_First, _Last, (NativeValueTypeB*)l, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe void FreeValueBlock(NativeValueTypeB* l, PointList* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe PointList* AllocateValueBlock(NativeValueTypeB* l, uint _Count)
    {
        // ahg receives the entry count and a zero second argument, and its result becomes the new
        // start pointer.
        PointList* a2 = ahg(_Count, 0);
        return a2;
    }

    /// <summary>
    /// Returns true exactly when the int at offset 16 is zero; no other field is consulted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSentinel(SentinelHolder* l)
    {
        int a3;
        if (*(int*)((byte*)l + 16) == 0)
        {
            a3 = 1;
        }
        else
        {
            a3 = 0;
        }
        bool a5 = a3 != 0;
        return a5;
    }

    internal static unsafe void FreePointerBlock(PointerAllocator* l, CScanMeasurement** _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Pointer elements need no teardown, so this ends in NoopDestroyPointers.
    /// </summary>
    internal static unsafe void DestroyPointerBlock(PointerAllocator* l, CScanMeasurement** _Ptr)
    {
        NoopDestroyPointers(_Ptr);
    }

    /// <summary>
    /// The base is reset first so that the container field is cleared before validation.
    /// </summary>
    internal static unsafe ScanIterator* InitScanIterator(ScanIterator* l, CScanMeasurement* _Ptr, std._Container_base* _Pvector)
    {
        ResetScanIteratorBase((ScanIteratorBase*)l);
        // _Ptr must lie in the closed range from the container's start (offset 4) to its used end
        // (offset 8), so an end iterator is accepted. A null container or an out-of-range pointer
        // calls _invalid_parameter_noinfo before the fields are stored.
        if (_Pvector == null || *(byte**)((byte*)_Pvector + 4) > (byte*)_Ptr
            || !((byte*)_Ptr <= *(byte**)((byte*)_Pvector + 8)))
        {
            _invalid_parameter_noinfo();
        }
        *(std._Container_base**)l = _Pvector;
        *(CScanMeasurement**)((byte*)l + 4) = _Ptr;
        ScanIterator* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe ScanIteratorRange* InitScanIteratorRange(ScanIteratorRange* l, CScanMeasurement* _Ptr, std._Container_base* _Pvector)
    {
        InitScanIterator((ScanIterator*)l, _Ptr, _Pvector);
        ScanIteratorRange* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe int GetScanIteratorOffset(ScanIteratorRange* l, ScanIterator* _Right)
    {
        int a3 = GetScanIteratorDistance((ScanIterator*)l, _Right);
        return a3;
    }

    /// <summary>
    /// Mirrors InitScanIterator for 16-byte entries, storing the container at offset 0 and the
    /// entry pointer at offset 4 after the same closed-range check.
    /// </summary>
    internal static unsafe PointerPair* InitValueIterator(PointerPair* l, PointList* _Ptr, std._Container_base* _Pvector)
    {
        ResetValueIteratorBase((ValueIteratorBase*)l);
        if (_Pvector == null || *(byte**)((byte*)_Pvector + 4) > (byte*)_Ptr
            || !((byte*)_Ptr <= *(byte**)((byte*)_Pvector + 8)))
        {
            _invalid_parameter_noinfo();
        }
        *(std._Container_base**)l = _Pvector;
        *(PointList**)((byte*)l + 4) = _Ptr;
        PointerPair* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe ValueIteratorRange* InitValueIteratorRange(ValueIteratorRange* l, PointList* _Ptr, std._Container_base* _Pvector)
    {
        InitValueIterator((PointerPair*)l, _Ptr, _Pvector);
        ValueIteratorRange* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe int GetValueIteratorOffset(ValueIteratorRange* l, PointerPair* _Right)
    {
        int a3 = GetValueIteratorDistance((PointerPair*)l, _Right);
        return a3;
    }

    internal static unsafe ScanIteratorBase* ResetScanIteratorBase(ScanIteratorBase* l)
    {
        // Clearing the container field marks the iterator as detached until a container is stored.
        ResetIteratorBase((std._Iterator_base*)l);
        return l;
    }

    internal static unsafe ValueIteratorBase* ResetValueIteratorBase(ValueIteratorBase* l)
    {
        ResetIteratorBase((std._Iterator_base*)l);
        return l;
    }

    internal static unsafe void DestroyScanMeasurement(NativeValueTypeA* l, CScanMeasurement* _Ptr)
    {
        NoopDestroyScan(_Ptr);
    }

    /// <summary>
    /// ~0U is 4294967295, so the limit is 4294967295 / 56 = 76695844 elements; the guard keeps the
    /// result at least 1.
    /// </summary>
    internal static unsafe uint GetScanMaxCount(NativeValueTypeA* l)
    {
        uint v1 = unchecked(~0U) / 56U;
        return v1 > 0 ? v1 : 1U;
    }

    internal static unsafe uint GetValueMaxCount(NativeValueTypeB* l)
    {
        // 4294967295 / 16 gives a limit of 268435455 entries.
        uint v1 = unchecked(~0U) / 16U;
        return v1 > 0 ? v1 : 1U;
    }

    internal static unsafe int GetScanIteratorDistance(ScanIterator* l, ScanIterator* _Right)
    {
        // Both iterators must carry the same non-null container at offset 0; otherwise
        // _invalid_parameter_noinfo is called.
        if (*(int*)l == 0 || *(int*)l != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        // The byte gap is divided by 56: pointers 0x1070 and 0x1000 give 112 / 56 = 2, and the
        // swapped operands give -2.
        int a12 = (*(int*)((byte*)l + 4) - *(int*)((byte*)_Right + 4)) / 56;
        return a12;
    }

    internal static unsafe ScanIteratorRange* OffsetScanIteratorRange(ScanIteratorRange* l, int _Off)
    {
        agh((ScanIterator*)l, _Off);
        ScanIteratorRange* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe int GetValueIteratorDistance(PointerPair* l, PointerPair* _Right)
    {
        if (*(int*)l == 0 || *(int*)l != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        // >> 4 is an arithmetic shift, so for whole-entry gaps it equals division by 16: 0x2030
        // minus 0x2000 gives 3, and the reverse gives -3.
        int a12 = *(int*)((byte*)l + 4) - *(int*)((byte*)_Right + 4) >> 4;
        return a12;
    }

    internal static unsafe ValueIteratorRange* OffsetValueIteratorRange(ValueIteratorRange* l, int _Off)
    {
        agi((PointerPair*)l, _Off);
        ValueIteratorRange* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe CScanMeasurement* CopyScanRange(PointList* l, ScanIterator _First, ScanIterator _Last, CScanMeasurement* _Ptr)
    {
        CScanMeasurement* a4 = ahn(_First, _Last, _Ptr, (NativeValueTypeA*)l);
        return a4;
    }

    internal static unsafe PointList* CopyValueRange(PointerVector* l, PointerPair _First, PointerPair _Last, PointList* _Ptr)
    {
        PointList* a4 = aho(_First, _Last, _Ptr, (NativeValueTypeB*)l);
        return a4;
    }

    internal static unsafe CScanMeasurement* CopyScanMeasurements(PointList* l, CScanMeasurement* _First, CScanMeasurement* _Last, CScanMeasurement* _Ptr)
    {
        // aht receives the source range, the destination and the allocator, and its result is
        // returned unchanged.
        CScanMeasurement* a4 = aht(_First, _Last, _Ptr, (NativeValueTypeA*)l);
        return a4;
    }

    internal static unsafe PointList* MoveValueRange(PointerVector* l, PointList* _First, PointList* _Last, PointList* _Ptr)
    {
        PointList* a4 = ahz(_First, _Last, _Ptr, (NativeValueTypeB*)l);
        return a4;
    }

    internal static unsafe void NoopDestroyPointers(CScanMeasurement** _Ptr)
    {
        return;
    }

    internal static unsafe void NoopDestroyScan(CScanMeasurement* _Ptr)
    {
        return;
    }

    internal static unsafe void ResetSentinel(SentinelHolder* l)
    {
        // aex receives the holder; this wrapper adds no checks.
        aex(l);
    }

    internal static unsafe ScanAllocatorView* InitScanAllocatorView(ScanAllocatorView* l, NativeValueTypeA* _Al)
    {
        InitScanPointerAllocator((PointerAllocator*)l, _Al);
        return l;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetScanPointerTag(CScanMeasurement** l, CScanMeasurement** p)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetValuePointerTag(PointList** l, PointList** p)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe void DestroyScanElements(CScanMeasurement* _First, CScanMeasurement* _Last, NativeValueTypeA* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        // _First must land exactly on _Last, because the loop compares pointers for equality after
        // each 56-byte step.
        while (_First != _Last)
        {
            // Ends in NoopDestroyScan, so scan records need no per-element teardown.
            DestroyScanMeasurement(_Al, _First);
            _First = (CScanMeasurement*)((byte*)_First + 56);
        }
    }

    internal static unsafe CScanMeasurement* UncheckedScanIterator(CScanMeasurement** _It)
    {
        CScanMeasurement* a3 = UncheckedScanIterator(_It, default(std._Unchanged_checked_iterator_base_type_tag));
        return a3;
    }

    internal static unsafe std.random_access_iterator_tag* GetScanRandomAccessTag(std.random_access_iterator_tag* l, CScanMeasurement** p, CScanMeasurement** s)
    {
        std.random_access_iterator_tag* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe std._Undefined_move_tag GetScanUndefinedMoveTag(CScanMeasurement** l)
    {
        return default(std._Undefined_move_tag);
    }

    internal static unsafe void DestroyValueElements(PointList* _First, PointList* _Last, NativeValueTypeB* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        // Each 16-byte entry goes through DestroyValue, which runs adr on it without freeing the
        // entry's memory.
        while (_First != _Last)
        {
            DestroyValue(_Al, _First);
            _First = (PointList*)((byte*)_First + 16);
        }
    }

    internal static unsafe PointList* UncheckedValueIterator(PointList** _It)
    {
        PointList* a3 = UncheckedValueIterator(_It, default(std._Unchanged_checked_iterator_base_type_tag));
        return a3;
    }

    /// <summary>
    /// Assigns *_Val into every 16-byte slot with AssignScanVector, which reads each slot's
    /// pointers, so every slot must already hold a constructed array rather than raw memory.
    /// </summary>
    internal static unsafe void FillValueElements(PointList* _First, PointList* _Last, PointList* _Val)
    {
        while (_First != _Last)
        {
            AssignScanVector(_First, _Val);
            _First = (PointList*)((byte*)_First + 16);
        }
    }

    internal static unsafe std.random_access_iterator_tag* GetValueRandomAccessTag(std.random_access_iterator_tag* l, PointList** p, PointList** s)
    {
        std.random_access_iterator_tag* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe std._Swap_move_tag GetValueSwapMoveTag(PointList** l)
    {
        return default(std._Swap_move_tag);
    }

    internal static unsafe PointerAllocator* InitScanPointerAllocator(PointerAllocator* l, NativeValueTypeA* p)
    {
        return l;
    }

    /// <summary>
    /// Makes l hold copies of _Right's scan records. It reuses l's storage when it can and
    /// reallocates only when ads(_Right) exceeds aee(l). The three branches after the empty case
    /// differ in how much of l's existing content is overwritten.
    /// </summary>
    internal static unsafe PointList* AssignScanVector(PointList* l, PointList* _Right)
    {
        // Self-assignment returns at once, because the branches below would otherwise destroy or
        // free the source while reading it.
        if (l != _Right)
        {
            // When ads(_Right) is zero, aik handles l alone.
            if (ads(_Right) == 0u)
            {
                aik(l);
            }
            else if (ads(_Right) <= ads(l))
            {
                // When l already covers ads(_Right) elements, aiy copies the source over l's
                // leading elements and returns where it stopped. The surplus from there to l's old
                // used end is destroyed, and the used end becomes start + ads(_Right) * 56, for
                // example start + 112 for 2 elements.
                CScanMeasurement* a5 = aiy(*(CScanMeasurement**)((byte*)_Right + 4), *(CScanMeasurement**)((byte*)_Right + 8),
                                           *(CScanMeasurement**)((byte*)l + 4));
                DestroyScanRange(l, a5, *(CScanMeasurement**)((byte*)l + 8));
                *(CScanMeasurement**)((byte*)l + 8) = (CScanMeasurement*)(*(byte**)((byte*)l + 4) + (int)ads(_Right) * 56);
            }
            else if (ads(_Right) <= aee(l))
            {
                // Applies when ads(_Right) exceeds ads(l) but is at most aee(l). With 3 elements
                // in l and 5 in the source, _Mid is the source start + 168: three elements are
                // overwritten, two are moved after l's used end, and the used end becomes
                // MoveScanRangeToBuffer's result.
                CScanMeasurement* _Mid = (CScanMeasurement*)(*(byte**)((byte*)_Right + 4) + (int)(ads(l) * 56u));
                aiy(*(CScanMeasurement**)((byte*)_Right + 4), _Mid, *(CScanMeasurement**)((byte*)l + 4));
                *(CScanMeasurement**)((byte*)l + 8) = MoveScanRangeToBuffer(l, _Mid, *(CScanMeasurement**)((byte*)_Right + 8),
                                                                            *(CScanMeasurement**)((byte*)l + 8));
            }
            else
            {
                // Otherwise l's elements and block are released first, so l no longer owns storage
                // when aei is asked for ads(_Right) slots.
                CScanMeasurement* _Ptr1 = *(CScanMeasurement**)((byte*)l + 4);
                if (_Ptr1 != null)
                {
                    DestroyScanRange(l, _Ptr1, *(CScanMeasurement**)((byte*)l + 8));
                    uint a91 = (uint)((*(int*)((byte*)l + 12) - *(int*)((byte*)l + 4)) / 56);
                    FreeScanBlock((NativeValueTypeA*)l, _Ptr1, a91);
                }
                // The source is placed into the fresh block only when aei returns true; the used
                // end is then set from the move's result.
                if (aei(l, ads(_Right)))
                {
                    *(CScanMeasurement**)((byte*)l + 8) = MoveScanRangeToBuffer(l, *(CScanMeasurement**)((byte*)_Right + 4),
                                                                                *(CScanMeasurement**)((byte*)_Right + 8),
                                                                                *(CScanMeasurement**)((byte*)l + 4));
                }
            }
        }
        PointList* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe void ConstructScanMeasurement(NativeValueTypeA* l, CScanMeasurement* _Ptr, CScanMeasurement* _Val)
    {
        aja(_Ptr, _Val);
    }

    internal static unsafe void ConstructValue(NativeValueTypeB* l, PointList* _Ptr, PointList* _Val)
    {
        ajb(_Ptr, _Val);
    }

    internal static unsafe void DestroyValue(NativeValueTypeB* l, PointList* _Ptr)
    {
        // DeleteValue passes flag 0 to DeleteValueBuffer, so the entry's own memory stays with the
        // block that contains it.
        DeleteValue(_Ptr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualScanIterator(ScanIterator* l, ScanIterator* _Right)
    {
        int a3;
        // Negates IsEqualScanIterator and therefore inherits its container check.
        if (!IsEqualScanIterator(l, _Right))
        {
            a3 = 1;
        }
        else
        {
            a3 = 0;
        }
        bool a5 = a3 != 0;
        return a5;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualScanIterator(ScanIterator* l, ScanIterator* _Right)
    {
        // Comparing iterators from different or detached containers calls
        // _invalid_parameter_noinfo before the element pointers are compared.
        if (*(int*)l == 0 || *(int*)l != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        int a3;
        if (*(int*)((byte*)l + 4) == *(int*)((byte*)_Right + 4))
        {
            a3 = 1;
        }
        else
        {
            a3 = 0;
        }
        bool a5 = a3 != 0;
        return a5;
    }

    internal static unsafe CScanMeasurement* UncheckedScanIteratorBase(ScanIterator* _It)
    {
        CScanMeasurement* a3 = UncheckedScanIteratorPointer(_It, default(std._Different_checked_iterator_base_type_tag));
        return a3;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetScanIteratorTag(ScanIterator* l, CScanMeasurement** p)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe PointList* UncheckedValueIteratorBase(PointerPair* _It)
    {
        PointList* a3 = UncheckedValueIteratorPointer(_It, default(std._Different_checked_iterator_base_type_tag));
        return a3;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetValueIteratorTag(PointerPair* l, PointList** p)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// The tag parameters only select this overload; ajg does the work, as in
    /// MoveScanRangeToBuffer.
    /// </summary>
    internal static unsafe CScanMeasurement* MoveScanMeasurements(CScanMeasurement* _First, CScanMeasurement* _Last, CScanMeasurement* _Dest, NativeValueTypeA* _Al, std._Undefined_move_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        CScanMeasurement* a7 = ajg(_First, _Last, _Dest, _Al);
        return a7;
    }

    internal static unsafe CScanMeasurement* UncheckedScanIterator(CScanMeasurement** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        // Reads the raw element pointer straight out of the slot with no range check.
        CScanMeasurement* __returnVal = *_It;
        return __returnVal;
    }

    internal static unsafe PointList* UncheckedValueIterator(PointList** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        PointList* __returnVal = *_It;
        return __returnVal;
    }

    /// <summary>
    /// Walks from the back, moving _Last and _Dest down 16 bytes before each SwapValues. This lets
    /// a destination that overlaps the source at higher addresses be filled without overwriting
    /// unread entries. Three entries cause three swaps and return the original _Dest minus 48, the
    /// start of the filled range.
    /// </summary>
    internal static unsafe PointList* MoveBackwardValues(PointList* _First, PointList* _Last, PointList* _Dest, std.forward_iterator_tag __unnamed003, std._Swap_move_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        while (_First != _Last)
        {
            _Last = (PointList*)((byte*)_Last - 16);
            _Dest = (PointList*)((byte*)_Dest - 16);
            SwapValues(_Dest, _Last);
        }
        PointList* __returnVal = _Dest;
        return __returnVal;
    }

    internal static unsafe CScanMeasurement* MoveScanRangeToBuffer(PointList* l, CScanMeasurement* _First, CScanMeasurement* _Last, CScanMeasurement* _Ptr)
    {
        CScanMeasurement* a4 = ajg(_First, _Last, _Ptr, (NativeValueTypeA*)l);
        return a4;
    }

    internal static unsafe void DeleteValue(PointList* _Ptr)
    {
        DeleteValueBuffer(_Ptr, 0u);
    }

    /// <summary>
    /// adr runs on l every time, and the memory is also passed to delete only when bit 0 of p is
    /// set: p = 1 frees it, while p = 0 and p = 2 do not. l is returned either way.
    /// </summary>
    internal static unsafe void* DeleteValueBuffer(PointList* l, uint p)
    {
        adr(l);
        if ((p & 1u) != 0u)
        {
            delete((void*)l);
        }

        void* __returnVal = (void*)l;
        return __returnVal;
    }

    internal static unsafe CScanMeasurement* UncheckedScanIteratorPointer(ScanIterator* _It, std._Different_checked_iterator_base_type_tag __unnamed001)
    {
        CScanMeasurement* a2 = GetScanIteratorPointer(_It);
        return a2;
    }

    internal static unsafe PointList* UncheckedValueIteratorPointer(PointerPair* _It, std._Different_checked_iterator_base_type_tag __unnamed001)
    {
        PointList* a2 = GetValueIteratorPointer(_It);
        return a2;
    }

    /// <summary>
    /// ajk receives both entries; MoveBackwardValues relies on it for each step.
    /// </summary>
    internal static unsafe void SwapValues(PointList* _Left, PointList* _Right)
    {
        ajk(_Left, _Right);
    }

    internal static unsafe CScanMeasurement* GetScanIteratorPointer(ScanIterator* l)
    {
        CScanMeasurement* __returnVal = *(CScanMeasurement**)((byte*)l + 4);
        return __returnVal;
    }

    internal static unsafe PointList* GetValueIteratorPointer(PointerPair* l)
    {
        PointList* __returnVal = *(PointList**)((byte*)l + 4);
        return __returnVal;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAllocatorEqual(NativeValueTypeA* l, NativeValueTypeA* p)
    {
        // Allocators carry no state, so any two compare equal.
        bool __returnVal = true;
        return __returnVal;
    }

    internal static unsafe void SwapScanPointers(CScanMeasurement** _Left, CScanMeasurement** _Right)
    {
        CScanMeasurement* _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal static unsafe void delete(void* l, void* p)
    {
        return;
    }

    /// <summary>
    /// Returns _Where unchanged, so construction happens in storage the caller already holds; the
    /// size argument plays no part.
    /// </summary>
    internal static unsafe void* @new(uint __unnamed000, void* _Where)
    {
        void* __returnVal = _Where;
        return __returnVal;
    }

    internal static unsafe void UnlockScanLock(CSingleLock* l)
    {
        ReleaseSingleLock(l);
    }

    /// <summary>
    /// Zeroes the container field at offset 0. The distance and equality checks then reject the
    /// iterator until InitScanIterator or InitValueIterator stores a container.
    /// </summary>
    internal static unsafe std._Iterator_base* ResetIteratorBase(std._Iterator_base* l)
    {
        *(int*)l = 0;
        std._Iterator_base* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe sbyte* GetLogicErrorText(std.logic_error* l)
    {
        // The text is read from the ExceptionText stored 12 bytes into the logic_error.
        sbyte* a2 = GetExceptionText((ExceptionText*)((byte*)l + 12));
        return a2;
    }

    internal static unsafe void FreeMemory(void* p)
    {
        delete(p);
    }

    internal static unsafe void SerializeObject(CObject* l, CArchive* ar)
    {
    }

    internal static unsafe void ReleaseObject(CObject* l)
    {
    }

    internal static unsafe void DumpObject(CObject* l, CDumpContext* dc)
    {
    }

    internal static unsafe int TryLockCriticalSection(CCriticalSection* l, uint dwTimeout)
    {
        // Returns akh's result for the section without consulting dwTimeout.
        int a1 = akh(l);
        int __returnVal = a1;
        return __returnVal;
    }

    internal static unsafe int LockSyncObject(CSyncObject* l, int p, int* s)
    {
        // Reports 1 without touching the object or its arguments.
        return 1;
    }

    internal static unsafe int UnlockCriticalSection(CCriticalSection* l)
    {
        // Leaves the Win32 critical section embedded at offset 8 and always reports 1.
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)l + 8));
        int __returnVal = 1;
        return __returnVal;
    }

    /// <summary>
    /// Record layout: azimuth at 0, elevation at 8 and range at 16, all doubles; l is returned so
    /// calls can chain.
    /// </summary>
    internal static unsafe CAzElRange* SetAzElRange(CAzElRange* l, double azimuth, double elevation, double range)
    {
        *(double*)l = azimuth;
        *(double*)((byte*)l + 8) = elevation;
        *(double*)((byte*)l + 16) = range;
        CAzElRange* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe CAzElRangeQuality* SetAzElRangeQuality(CAzElRangeQuality* l, double azimuth, double elevation, double range, double quality)
    {
        // The first 24 bytes are shared with CAzElRange, so quality follows them at offset 24.
        SetAzElRange((CAzElRange*)l, azimuth, elevation, range);
        *(double*)((byte*)l + 24) = quality;
        CAzElRangeQuality* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe CVectorQuality* SetVectorQuality(CVectorQuality* l, CAzElRange p1, CAzElRange p2, double quality)
    {
        // After tr runs on l with p1 and p2, quality is written at offset 48.
        tr((CAzElRangePair*)l, p1, p2);
        *(double*)((byte*)l + 48) = quality;
        CVectorQuality* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe CFrameQuality* SetFrameQuality(CFrameQuality* l, CAzElRange* pt, double alpha, double beta, double gamma, double quality)
    {
        // After tt runs on l with *pt and the three angles, quality is written at offset 48.
        tt((CFrame*)l, *pt, alpha, beta, gamma);
        *(double*)((byte*)l + 48) = quality;
        CFrameQuality* __returnVal = l;
        return __returnVal;
    }

    /// <summary>
    /// Record layout: SNR float at 0, peak float at 4, peak index int at 8, data count int at 12
    /// and measured range double at 16.
    /// </summary>
    internal static unsafe CSNRInfo* SetSnrInfo(CSNRInfo* l, float fSNR, float fPeakValue, int nPeakValueIndex, int nDataCount, double rMeasuredRange)
    {
        *(float*)l = fSNR;
        *(float*)((byte*)l + 4) = fPeakValue;
        *(int*)((byte*)l + 8) = nPeakValueIndex;
        *(int*)((byte*)l + 12) = nDataCount;
        *(double*)((byte*)l + 16) = rMeasuredRange;
        CSNRInfo* __returnVal = l;
        return __returnVal;
    }

    /// <summary>
    /// Record layout: minimum double at 0, maximum double at 8.
    /// </summary>
    internal static unsafe CFocusLimits* SetFocusLimits(CFocusLimits* l, double min, double max)
    {
        *(double*)l = min;
        *(double*)((byte*)l + 8) = max;
        CFocusLimits* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe HWND__* GetEventWindow(CClrEventForwarder* l)
    {
        // The target window handle sits 572 bytes into the forwarder; a null value turns the send
        // and post helpers below into no-ops.
        HWND__* __returnVal = *(HWND__**)((byte*)l + 572);
        return __returnVal;
    }

    /// <summary>
    /// The handler's first field points to its forwarder, whose window decides delivery.
    /// SendMessage blocks until the window procedure returns, using the message id at offset 4 and
    /// passing w and l as wParam and lParam.
    /// </summary>
    internal static unsafe void SendEventMessage(CEventHandlerBase* p, uint w, int l)
    {
        HWND__* a2 = GetEventWindow(*(CClrEventForwarder**)p);
        if (a2 != null)
        {
            uint a3 = *(uint*)((byte*)p + 4);
            SendMessage(a2, a3, w, l);
        }
    }

    /// <summary>
    /// Same lookup as SendEventMessage, but PostMessageW queues the message and returns at once.
    /// </summary>
    internal static unsafe void PostEventMessage(CEventHandlerBase* p, uint w, int l)
    {
        HWND__* a2 = GetEventWindow(*(CClrEventForwarder**)p);
        if (a2 != null)
        {
            uint a3 = *(uint*)((byte*)p + 4);
            PostMessageW(a2, a3, w, l);
        }
    }

    /// <summary>
    /// The progress handler keeps its message id at offset 8 rather than 4; delivery is synchronous
    /// through SendMessage.
    /// </summary>
    internal static unsafe void SendProgressMessage(CEventHandlerBaseWithProgress* p, uint w, int l)
    {
        HWND__* a2 = GetEventWindow(*(CClrEventForwarder**)p);
        if (a2 != null)
        {
            uint a3 = *(uint*)((byte*)p + 8);
            SendMessage(a2, a3, w, l);
        }
    }

    /// <summary>
    /// Queues the progress message with the offset-8 id and returns without waiting.
    /// </summary>
    internal static unsafe void PostProgressMessage(CEventHandlerBaseWithProgress* p, uint w, int l)
    {
        HWND__* a2 = GetEventWindow(*(CClrEventForwarder**)p);
        if (a2 != null)
        {
            uint a3 = *(uint*)((byte*)p + 8);
            PostMessageW(a2, a3, w, l);
        }
    }

    /// <summary>
    /// Copies pPrefs to 56 bytes into the block referenced at offset 20 before posting, so the copy
    /// is complete before the message is queued. The message carries 0 and 0 and goes through the
    /// handler embedded at offset 12.
    /// </summary>
    internal static unsafe void ForwardConnectMessage(CClrEventConnectMsg* l, CConnectPrefs* pPrefs)
    {
        CConnectPrefs* a2 = (CConnectPrefs*)(*(byte**)((byte*)l + 20) + 56);
        agk(a2, pPrefs);
        PostEventMessage((CEventHandlerBase*)((byte*)l + 12), 0u, 0);
    }

    internal static unsafe void ForwardEnvironmentMessage(CClrEventEnvironmentMsg* l, ClrEnvironment* pEnv)
    {
        // Copies the environment to 96 bytes into the block referenced at offset 20, then posts
        // through the handler at offset 12.
        ClrEnvironment* a2 = (ClrEnvironment*)(*(byte**)((byte*)l + 20) + 96);
        agl(a2, pEnv);
        PostEventMessage((CEventHandlerBase*)((byte*)l + 12), 0u, 0);
    }

    internal static unsafe void ForwardScanProgressMessage(CClrEventScanWithProgressMsg* l, int scanLine, PointList* pts)
    {
        for (uint _Pos = 0; _Pos < ads(pts); _Pos++)
        {
            // The destination array is 860 bytes into the block referenced at offset 24, and it is
            // recomputed on each pass.
            PointList* _First = (PointList*)(*(byte**)((byte*)l + 24) + 860);
            CScanMeasurement* a7 = GetScanMeasurementAt(pts, _Pos);
            alj(_First, a7);
        }

        int a14 = (int)ads(pts);
        PostProgressMessage((CEventHandlerBaseWithProgress*)((byte*)l + 12), (uint)scanLine, a14);
    }

    internal static unsafe void ForwardScanResultMessage(CClrEventScanNoProgressMsg* l, PointList* pts, [MarshalAs(UnmanagedType.U1)] bool succeeded)
    {
        // Measurements are forwarded only on success. The message is posted either way, with
        // wParam 1 or 0 and lParam ads(pts), so a failure with 4 points posts (0, 4).
        if (succeeded)
        {
            for (uint _Pos = 0; _Pos < ads(pts); _Pos++)
            {
                PointList* _First = (PointList*)(*(byte**)((byte*)l + 20) + 860);
                CScanMeasurement* a7 = GetScanMeasurementAt(pts, _Pos);
                alj(_First, a7);
            }
        }

        int a10;
        if (succeeded)
        {
            a10 = 1;
        }
        else
        {
            a10 = 0;
        }
        int a12 = (int)ads(pts);
        PostEventMessage((CEventHandlerBase*)((byte*)l + 12), (uint)a10, a12);
    }

    /// <summary>
    /// Positions at or past ads(l) call _invalid_parameter_noinfo. A valid position addresses start
    /// + _Pos * 56, so position 2 is start + 112.
    /// </summary>
    internal static unsafe CScanMeasurement* GetScanMeasurementAt(PointList* l, uint _Pos)
    {
        if (_Pos >= ads(l))
        {
            _invalid_parameter_noinfo();
        }
        CScanMeasurement* __returnVal = (CScanMeasurement*)(*(byte**)((byte*)l + 4) + (int)(_Pos * 56u));
        return __returnVal;
    }

    internal static unsafe CMcmCalibrationData* CopyMcmCalibrationData(CMcmCalibrationData* l, CMcmCalibrationData* p)
    {
        *(byte*)l = *(byte*)p;
        // Copies the leading byte, then the two scan arrays at offsets 4 and 20 through
        // AssignScanVector, which reuses each destination's storage when it is large enough.
        AssignScanVector((PointList*)((byte*)l + 4), (PointList*)((byte*)p + 4));
        AssignScanVector((PointList*)((byte*)l + 20), (PointList*)((byte*)p + 20));
        CMcmCalibrationData* __returnVal = l;
        return __returnVal;
    }

    internal static unsafe CRelativeMcmCalibrationData* CopyRelativeMcmCalibrationData(CRelativeMcmCalibrationData* l, CRelativeMcmCalibrationData* p)
    {
        *(byte*)l = *(byte*)p;
        // The two entry arrays at offsets 4 and 20 go through AssignVector, and the double at
        // offset 40 is copied last.
        AssignVector((PointerVector*)((byte*)l + 4), (PointerVector*)((byte*)p + 4));
        AssignVector((PointerVector*)((byte*)l + 20), (PointerVector*)((byte*)p + 20));
        *(double*)((byte*)l + 40) = *(double*)((byte*)p + 40);
        CRelativeMcmCalibrationData* __returnVal = l;
        return __returnVal;
    }
}
