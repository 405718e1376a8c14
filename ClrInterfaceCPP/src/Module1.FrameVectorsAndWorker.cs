/*
 * Manages three growable native arrays whose storage holds a begin/last/end pointer triple at byte
 * offsets 4, 8 and 12: range elements are 32 bytes each, and vector and frame elements are 56
 * bytes each. It also provides checked iterators over those arrays and manages the COM references
 * held by a native worker. Reserve allocates a block and sets all three pointers, size and
 * capacity divide pointer gaps by the element size, and free destroys the live elements, deletes
 * the block and zeroes the triple. An iterator records its owning storage at offset 0 and an
 * element pointer at offset 4; binding and distance check those values against the storage. The
 * worker keeps handlers, a controller, a UI and a retained object as raw IUnknown pointers in
 * fixed slots, each setter releases the old pointer before storing a new one, and ShutdownWorker
 * lets them all go.
 */
using System;
using System.Runtime.InteropServices;
using Ralronix.CLR.Controller;
using Ralronix.CLR.UI.ClrCtrls;
using Ralronix.CLR.Common;
using ClrInterfaceCPP;

internal partial class Module1
{
    /// <summary>
    /// Tears down a range storage. When begin (offset 4) is nonzero, it destroys the elements from
    /// begin to last (offset 8), then deletes the block, passing the capacity in 32-byte elements
    /// as (end - begin) &gt;&gt; 5; for example, 128 bytes gives 4. The triple is zeroed either
    /// way, so a second call sees begin 0 and only zeroes again.
    /// </summary>
    internal unsafe static void FreeStorageAndReset(std.RangeStorage* l)
    {
        if (*(int*)((nint)l + 4) != 0) {
            DestroyRange(l, (ClrInterfaceCPP.CAzElRangeQuality*)(*(int*)((nint)l + 4)), (ClrInterfaceCPP.CAzElRangeQuality*)(*(int*)((nint)l + 8)));
            DeallocateRange((NativeValueTypeF*)l, (ClrInterfaceCPP.CAzElRangeQuality*)(*(int*)((nint)l + 4)), (uint)(*(int*)((nint)l + 12) - *(int*)((nint)l + 4) >> 5));
        }
        *(int*)((nint)l + 4) = 0;
        *(int*)((nint)l + 8) = 0;
        *(int*)((nint)l + 12) = 0;
    }

    /// <summary>
    /// Fills _Count range elements from _Ptr with copies of _Val through FillRangeElements and
    /// returns the slot just past them, _Ptr + _Count * 32; for example, 3 elements from 0x2000
    /// return 0x2060.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CAzElRangeQuality* FillQualityRange(std.RangeStorage* l, ClrInterfaceCPP.CAzElRangeQuality* _Ptr, uint _Count, ClrInterfaceCPP.CAzElRangeQuality* _Val)
    {
        FillRangeElements(_Ptr, _Count, _Val, (NativeValueTypeF*)l);
        ClrInterfaceCPP.CAzElRangeQuality* result = (ClrInterfaceCPP.CAzElRangeQuality*)((nint)_Ptr + (int)(_Count * 32u));
        return result;
    }

    /// <summary>
    /// Forwards to the AssignVectorAllocator overload that takes NativeValueTypeF pointers, passing
    /// the same address, and returns l so calls can be chained.
    /// </summary>
    internal unsafe static std.RangeAllocatorBase* AssignQualityAllocator(std.RangeAllocatorBase* l, NativeValueTypeF* _Al)
    {
        AssignVectorAllocator((NativeValueTypeF*)l, _Al);
        return l;
    }

    /// <summary>
    /// Returns its argument unchanged; elsewhere in this file the storage address itself is cast
    /// and passed as the allocator.
    /// </summary>
    internal unsafe static NativeValueTypeF* GetQualityAllocator(NativeValueTypeF* l)
    {
        return l;
    }

    /// <summary>
    /// Counts live vector elements; a null begin means nothing was reserved, so the count is 0
    /// without reading the other words.
    /// </summary>
    internal unsafe static uint GetVectorSize(std.VectorStorage* l)
    {
        int result;
        if (*(int*)((nint)l + 4) == 0) {
            result = 0;
        } else {
            // This is the bytes from the start to word 8, divided by 56. For example, 0x1000 to
            // 0x10E0 is 224 bytes, which is 4 elements.
            result = (*(int*)((nint)l + 8) - *(int*)((nint)l + 4)) / 56;
        }
        uint result2 = (uint)result;
        return result2;
    }

    /// <summary>
    /// Builds an end iterator at the last pointer (offset 8), owned by this storage; the check in
    /// SetVectorIterator accepts it because last is its inclusive upper bound.
    /// </summary>
    internal unsafe static std.VectorIterator* GetVectorEndIterator(std.VectorStorage* l, std.VectorIterator* p)
    {
        InitVectorIterator(p, (ClrInterfaceCPP.CVectorQuality*)(*(int*)((nint)l + 8)), (std._Container_base*)l);
        std.VectorIterator* result = p;
        return result;
    }

    /// <summary>
    /// Capacity in 56-byte elements, taken from the end pointer at offset 12 rather than last, so
    /// reserved but unused slots count too; for example, begin 0x1000 and end 0x1150 give 336 / 56
    /// = 6.
    /// </summary>
    internal unsafe static uint GetVectorCapacity(std.VectorStorage* l)
    {
        int result;
        if (*(int*)((nint)l + 4) == 0) {
            result = 0;
        } else {
            // This is the bytes from the start to word 12, divided by 56.
            result = (*(int*)((nint)l + 12) - *(int*)((nint)l + 4)) / 56;
        }
        uint result2 = (uint)result;
        return result2;
    }

    /// <summary>
    /// Clears all three words before any check, so the storage must not own a block at this point
    /// (release one with FreeVector first). For a nonzero capacity within the limit, it allocates
    /// exactly that many 56-byte elements. It returns false only for capacity 0, leaving the
    /// pointers at 0 so size and capacity both report 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReserveVector(std.VectorStorage* l, uint _Capacity)
    {
        *(int*)((nint)l + 4) = 0;
        *(int*)((nint)l + 8) = 0;
        *(int*)((nint)l + 12) = 0;
        bool result;
        if (_Capacity == 0u) {
            result = false;
        } else {
            // A request above GetVectorMaxSize goes to ThrowVectorLengthError instead of
            // allocating.
            if (GetVectorMaxSize(l) < _Capacity) {
                ThrowVectorLengthError();
            } else {
                *(int*)((nint)l + 4) = (int)AllocateVector((PointerCell*)l, _Capacity);
                *(int*)((nint)l + 8) = *(int*)((nint)l + 4);
                *(int*)((nint)l + 12) = *(int*)((nint)l + 4) + (int)_Capacity * 56;
            }
            // After a successful allocation, last equals begin, so size is 0 while capacity is
            // _Capacity; for example, 4 elements at 0x1000 set end to 0x10E0.
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Same teardown as FreeStorageAndReset, but for 56-byte vector elements: destroy begin..last,
    /// delete the block with capacity (end - begin) / 56, then zero the triple so later size,
    /// capacity and free calls see an empty storage.
    /// </summary>
    internal unsafe static void FreeVector(std.VectorStorage* l)
    {
        if (*(int*)((nint)l + 4) != 0) {
            DestroyVectorRange(l, (ClrInterfaceCPP.CVectorQuality*)(*(int*)((nint)l + 4)), (ClrInterfaceCPP.CVectorQuality*)(*(int*)((nint)l + 8)));
            DeallocateVector((PointerCell*)l, (ClrInterfaceCPP.CVectorQuality*)(*(int*)((nint)l + 4)), (uint)((*(int*)((nint)l + 12) - *(int*)((nint)l + 4)) / 56));
        }
        *(int*)((nint)l + 4) = 0;
        *(int*)((nint)l + 8) = 0;
        *(int*)((nint)l + 12) = 0;
    }

    /// <summary>
    /// Fills through FillVectorElements and returns _Ptr + _Count * 56, the first slot after the
    /// filled run; a _Count of 0 returns _Ptr itself.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CVectorQuality* FillVectorRange(std.VectorStorage* l, ClrInterfaceCPP.CVectorQuality* _Ptr, uint _Count, ClrInterfaceCPP.CVectorQuality* _Val)
    {
        FillVectorElements(_Ptr, _Count, _Val, (PointerCell*)l);
        ClrInterfaceCPP.CVectorQuality* result = (ClrInterfaceCPP.CVectorQuality*)((nint)_Ptr + (int)(_Count * 56u));
        return result;
    }

    /// <summary>
    /// Forwards to AssignTagAllocator on the same address and returns l.
    /// </summary>
    internal unsafe static std.VectorAllocatorBase* AssignVectorAllocator(std.VectorAllocatorBase* l, PointerCell* _Al)
    {
        AssignTagAllocator((PointerCell*)l, _Al);
        return l;
    }

    internal unsafe static PointerCell* GetVectorAllocator(PointerCell* l)
    {
        return l;
    }

    /// <summary>
    /// Frame storage uses the same triple and 56-byte element size as vector storage, so the count
    /// is 0 when begin is null and (last - begin) / 56 otherwise.
    /// </summary>
    internal unsafe static uint GetFrameCount(std.FrameStorage* l)
    {
        int result;
        if (*(int*)((nint)l + 4) == 0) {
            result = 0;
        } else {
            result = (*(int*)((nint)l + 8) - *(int*)((nint)l + 4)) / 56;
        }
        uint result2 = (uint)result;
        return result2;
    }

    /// <summary>
    /// Frame end iterator at the last pointer, tagged with this storage as owner so distance checks
    /// can match it against other iterators.
    /// </summary>
    internal unsafe static std.FrameIterator* GetFrameEndIterator(std.FrameStorage* l, std.FrameIterator* p)
    {
        InitFrameIterator(p, (ClrInterfaceCPP.CFrameQuality*)(*(int*)((nint)l + 8)), (std._Container_base*)l);
        std.FrameIterator* result = p;
        return result;
    }

    /// <summary>
    /// Frame capacity as (end - begin) / 56, or 0 when nothing was reserved.
    /// </summary>
    internal unsafe static uint GetFrameCapacity(std.FrameStorage* l)
    {
        int result;
        if (*(int*)((nint)l + 4) == 0) {
            result = 0;
        } else {
            result = (*(int*)((nint)l + 12) - *(int*)((nint)l + 4)) / 56;
        }
        uint result2 = (uint)result;
        return result2;
    }

    /// <summary>
    /// Frame counterpart of TryReserveVector. It clears the triple first, returns false for
    /// capacity 0 and sends requests above GetFrameMaxSize to ThrowFrameLengthError. Otherwise it
    /// allocates and sets last = begin and end = begin + capacity * 56, so 2 frames at 0x3000 end
    /// at 0x3070.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReserveFrames(std.FrameStorage* l, uint _Capacity)
    {
        *(int*)((nint)l + 4) = 0;
        *(int*)((nint)l + 8) = 0;
        *(int*)((nint)l + 12) = 0;
        bool result;
        if (_Capacity == 0u) {
            result = false;
        } else {
            if (GetFrameMaxSize(l) < _Capacity) {
                ThrowFrameLengthError();
            } else {
                *(int*)((nint)l + 4) = (int)AllocateFrames((HandleCell*)l, _Capacity);
                *(int*)((nint)l + 8) = *(int*)((nint)l + 4);
                *(int*)((nint)l + 12) = *(int*)((nint)l + 4) + (int)_Capacity * 56;
            }
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Frame teardown: destroy begin..last, delete the block with capacity in 56-byte units, then
    /// zero all three words.
    /// </summary>
    internal unsafe static void FreeFrames(std.FrameStorage* l)
    {
        if (*(int*)((nint)l + 4) != 0) {
            DestroyFrameRange(l, (ClrInterfaceCPP.CFrameQuality*)(*(int*)((nint)l + 4)), (ClrInterfaceCPP.CFrameQuality*)(*(int*)((nint)l + 8)));
            DeallocateFrames((HandleCell*)l, (ClrInterfaceCPP.CFrameQuality*)(*(int*)((nint)l + 4)), (uint)((*(int*)((nint)l + 12) - *(int*)((nint)l + 4)) / 56));
        }
        *(int*)((nint)l + 4) = 0;
        *(int*)((nint)l + 8) = 0;
        *(int*)((nint)l + 12) = 0;
    }

    /// <summary>
    /// Fills frames and returns the slot after them, _Ptr + _Count * 56; for example, 2 frames from
    /// 0x3000 return 0x3070.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CFrameQuality* FillFrameRange(std.FrameStorage* l, ClrInterfaceCPP.CFrameQuality* _Ptr, uint _Count, ClrInterfaceCPP.CFrameQuality* _Val)
    {
        FillFrameElements(_Ptr, _Count, _Val, (HandleCell*)l);
        ClrInterfaceCPP.CFrameQuality* result = (ClrInterfaceCPP.CFrameQuality*)((nint)_Ptr + (int)(_Count * 56u));
        return result;
    }

    /// <summary>
    /// Forwards to AssignIndexAllocator on the same address and returns l.
    /// </summary>
    internal unsafe static std.FrameAllocatorBase* AssignFrameAllocator(std.FrameAllocatorBase* l, HandleCell* _Al)
    {
        AssignIndexAllocator((HandleCell*)l, _Al);
        return l;
    }

    internal unsafe static HandleCell* GetFrameAllocator(HandleCell* l)
    {
        return l;
    }

    /// <summary>
    /// Begin iterator at the begin pointer (offset 4); for an unreserved storage that pointer is 0,
    /// which still passes the bind check because begin and last are both 0.
    /// </summary>
    internal unsafe static std.RangeIterator* GetRangeBeginIterator(std.RangeStorage* l, std.RangeIterator* p)
    {
        InitRangeIterator(p, (ClrInterfaceCPP.CAzElRangeQuality*)(*(int*)((nint)l + 4)), (std._Container_base*)l);
        std.RangeIterator* result = p;
        return result;
    }

    /// <summary>
    /// Maximum range element count, taken from GetRangeMaxAllocation regardless of what the storage
    /// holds.
    /// </summary>
    internal unsafe static uint GetRangeMaxSize(std.RangeStorage* l)
    {
        uint result = GetRangeMaxAllocation((NativeValueTypeF*)l);
        return result;
    }

    internal unsafe static void DestroyRange(std.RangeStorage* l, ClrInterfaceCPP.CAzElRangeQuality* _First, ClrInterfaceCPP.CAzElRangeQuality* _Last)
    {
        DestroyRangeElements(_First, _Last, (NativeValueTypeF*)l);
    }

    /// <summary>
    /// Releases the block with delete; _Count and the allocator are not read, so the capacity that
    /// callers compute does not affect the release.
    /// </summary>
    internal unsafe static void DeallocateRange(NativeValueTypeF* l, ClrInterfaceCPP.CAzElRangeQuality* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Allocates room for _Count range elements through AllocateRangeBlock with null as its second
    /// argument; the allocator argument is not read.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CAzElRangeQuality* AllocateRange(NativeValueTypeF* l, uint _Count)
    {
        ClrInterfaceCPP.CAzElRangeQuality* result = AllocateRangeBlock(_Count, null);
        return result;
    }

    /// <summary>
    /// Begin iterator over vector storage at offset 4, with the storage recorded as owner.
    /// </summary>
    internal unsafe static std.VectorIterator* GetVectorBeginIterator(std.VectorStorage* l, std.VectorIterator* p)
    {
        InitVectorIterator(p, (ClrInterfaceCPP.CVectorQuality*)(*(int*)((nint)l + 4)), (std._Container_base*)l);
        std.VectorIterator* result = p;
        return result;
    }

    internal unsafe static uint GetVectorMaxSize(std.VectorStorage* l)
    {
        uint result = GetVectorMaxAllocation((PointerCell*)l);
        return result;
    }

    internal unsafe static void DestroyVectorRange(std.VectorStorage* l, ClrInterfaceCPP.CVectorQuality* _First, ClrInterfaceCPP.CVectorQuality* _Last)
    {
        DestroyVectorElements(_First, _Last, (PointerCell*)l);
    }

    /// <summary>
    /// Releases the vector block with delete, ignoring _Count and the allocator.
    /// </summary>
    internal unsafe static void DeallocateVector(PointerCell* l, ClrInterfaceCPP.CVectorQuality* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Allocates _Count vector elements through AllocateVectorBlock; the allocator argument is not
    /// read.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CVectorQuality* AllocateVector(PointerCell* l, uint _Count)
    {
        ClrInterfaceCPP.CVectorQuality* result = AllocateVectorBlock(_Count, null);
        return result;
    }

    /// <summary>
    /// Begin iterator over frame storage at offset 4, with the storage recorded as owner.
    /// </summary>
    internal unsafe static std.FrameIterator* GetFrameBeginIterator(std.FrameStorage* l, std.FrameIterator* p)
    {
        InitFrameIterator(p, (ClrInterfaceCPP.CFrameQuality*)(*(int*)((nint)l + 4)), (std._Container_base*)l);
        std.FrameIterator* result = p;
        return result;
    }

    internal unsafe static uint GetFrameMaxSize(std.FrameStorage* l)
    {
        uint result = GetFrameMaxAllocation((HandleCell*)l);
        return result;
    }

    internal unsafe static void DestroyFrameRange(std.FrameStorage* l, ClrInterfaceCPP.CFrameQuality* _First, ClrInterfaceCPP.CFrameQuality* _Last)
    {
        DestroyFrameElements(_First, _Last, (HandleCell*)l);
    }

    /// <summary>
    /// Releases the frame block with delete, ignoring _Count and the allocator.
    /// </summary>
    internal unsafe static void DeallocateFrames(HandleCell* l, ClrInterfaceCPP.CFrameQuality* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Allocates _Count frame elements through AllocateFrameBlock; the allocator argument is not
    /// read.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CFrameQuality* AllocateFrames(HandleCell* l, uint _Count)
    {
        ClrInterfaceCPP.CFrameQuality* result = AllocateFrameBlock(_Count, null);
        return result;
    }

    /// <summary>
    /// Initializes a mutable range iterator by handing the same memory to SetRangeIterator, which
    /// runs the bounds check, and returns l.
    /// </summary>
    internal unsafe static std.RangeIterator* InitRangeIterator(std.RangeIterator* l, ClrInterfaceCPP.CAzElRangeQuality* _Ptr, std._Container_base* _Pvector)
    {
        SetRangeIterator((std.RangeConstIterator*)l, _Ptr, _Pvector);
        return l;
    }

    /// <summary>
    /// Element distance between two range iterators; RangeIteratorDifference requires both to share
    /// an owner.
    /// </summary>
    internal unsafe static int RangeIteratorDistance(std.RangeIterator* l, std.RangeConstIterator* _Right)
    {
        int result = RangeIteratorDifference((std.RangeConstIterator*)l, _Right);
        return result;
    }

    internal unsafe static std.VectorIterator* InitVectorIterator(std.VectorIterator* l, ClrInterfaceCPP.CVectorQuality* _Ptr, std._Container_base* _Pvector)
    {
        SetVectorIterator((std.VectorConstIterator*)l, _Ptr, _Pvector);
        return l;
    }

    internal unsafe static int VectorIteratorDistance(std.VectorIterator* l, std.VectorConstIterator* _Right)
    {
        int result = VectorIteratorDifference((std.VectorConstIterator*)l, _Right);
        return result;
    }

    internal unsafe static std.FrameIterator* InitFrameIterator(std.FrameIterator* l, ClrInterfaceCPP.CFrameQuality* _Ptr, std._Container_base* _Pvector)
    {
        SetFrameIterator((std.FrameConstIterator*)l, _Ptr, _Pvector);
        return l;
    }

    internal unsafe static int FrameIteratorDistance(std.FrameIterator* l, std.FrameConstIterator* _Right)
    {
        int result = FrameIteratorDifference((std.FrameConstIterator*)l, _Right);
        return result;
    }

    /// <summary>
    /// Fixed maximum element count for range storage. The constant is nonzero, so the fallback to 1
    /// is never taken and the result is always 134217727.
    /// </summary>
    internal unsafe static uint GetRangeMaxAllocation(NativeValueTypeF* l)
    {
        uint result = 134217727u;
        uint result2;
        if (0u < result) {
            result2 = result;
        } else {
            result2 = 1u;
        }
        uint result3 = result2;
        return result3;
    }

    /// <summary>
    /// Fixed maximum element count for vector storage; the comparison with 0 always selects the
    /// constant.
    /// </summary>
    internal unsafe static uint GetVectorMaxAllocation(PointerCell* l)
    {
        uint result = 76695844u;
        uint result2;
        if (0u < result) {
            result2 = result;
        } else {
            result2 = 1u;
        }
        uint result3 = result2;
        return result3;
    }

    /// <summary>
    /// Frame storage uses the same maximum count as vector storage, chosen the same way.
    /// </summary>
    internal unsafe static uint GetFrameMaxAllocation(HandleCell* l)
    {
        uint result = 76695844u;
        uint result2;
        if (0u < result) {
            result2 = result;
        } else {
            result2 = 1u;
        }
        uint result3 = result2;
        return result3;
    }

    /// <summary>
    /// Moves the iterator by _Off elements through the const-iterator routine on the same memory,
    /// then returns l for chaining.
    /// </summary>
    internal unsafe static std.RangeIterator* AdvanceRangeIterator(std.RangeIterator* l, int _Off)
    {
        AdvanceRangeConstIterator((std.RangeConstIterator*)l, _Off);
        std.RangeIterator* result = l;
        return result;
    }

    /// <summary>
    /// Binds a range iterator. The base part is reset first. The storage must be non-null and the
    /// pointer must lie between its begin (offset 4) and last (offset 8) inclusive, or
    /// _invalid_parameter_noinfo is called. Then the owner goes to offset 0 and the pointer to
    /// offset 4.
    /// </summary>
    internal unsafe static std.RangeConstIterator* SetRangeIterator(std.RangeConstIterator* l, ClrInterfaceCPP.CAzElRangeQuality* _Ptr, std._Container_base* _Pvector)
    {
        ResetRangeIterator((std.RangeIteratorBase*)l);
        // Pointers are compared as unsigned 32-bit values, and last itself is allowed so an end
        // iterator can be formed; with begin 0x1000 and last 0x1040, 0x1040 passes and 0x1060
        // fails.
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 4)) > (nuint)(nint)_Ptr || !((nuint)(nint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 8)))) {
            _invalid_parameter_noinfo();
        }
        *(int*)l = (int)_Pvector;
        *(int*)((nint)l + 4) = (int)_Ptr;
        return l;
    }

    /// <summary>
    /// Converts the byte gap between element pointers into 32-byte elements with a shift; for
    /// example, 0x1060 minus 0x1000 is 96 bytes, or 3 elements. The arithmetic shift keeps the
    /// result negative when l comes before _Right.
    /// </summary>
    internal unsafe static int RangeIteratorDifference(std.RangeConstIterator* l, std.RangeConstIterator* _Right)
    {
        // Both iterators must be bound (nonzero owner) to the same storage; otherwise
        // _invalid_parameter_noinfo is called before the subtraction.
        if (*(int*)l == 0 || *(int*)l != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        int result = *(int*)((nint)l + 4) - *(int*)((nint)_Right + 4) >> 5;
        return result;
    }

    /// <summary>
    /// Moves a vector iterator by _Off elements through the const routine and returns l.
    /// </summary>
    internal unsafe static std.VectorIterator* AdvanceVectorIterator(std.VectorIterator* l, int _Off)
    {
        AdvanceVectorConstIterator((std.VectorConstIterator*)l, _Off);
        std.VectorIterator* result = l;
        return result;
    }

    /// <summary>
    /// Vector version of SetRangeIterator, with the same reset, the same inclusive begin..last
    /// check and the same owner/pointer layout.
    /// </summary>
    internal unsafe static std.VectorConstIterator* SetVectorIterator(std.VectorConstIterator* l, ClrInterfaceCPP.CVectorQuality* _Ptr, std._Container_base* _Pvector)
    {
        ResetVectorIterator((std.VectorIteratorBase*)l);
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 4)) > (nuint)(nint)_Ptr || !((nuint)(nint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 8)))) {
            _invalid_parameter_noinfo();
        }
        *(int*)l = (int)_Pvector;
        *(int*)((nint)l + 4) = (int)_Ptr;
        return l;
    }

    /// <summary>
    /// Vector iterator distance in 56-byte elements after the same owner check; for example,
    /// pointers 168 bytes apart are 3 elements apart.
    /// </summary>
    internal unsafe static int VectorIteratorDifference(std.VectorConstIterator* l, std.VectorConstIterator* _Right)
    {
        if (*(int*)l == 0 || *(int*)l != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        int result = (*(int*)((nint)l + 4) - *(int*)((nint)_Right + 4)) / 56;
        return result;
    }

    /// <summary>
    /// Moves a frame iterator by _Off elements through the const routine and returns l.
    /// </summary>
    internal unsafe static std.FrameIterator* AdvanceFrameIterator(std.FrameIterator* l, int _Off)
    {
        AdvanceFrameConstIterator((std.FrameConstIterator*)l, _Off);
        std.FrameIterator* result = l;
        return result;
    }

    /// <summary>
    /// Frame version of the bind step: reset, check the pointer against the owner's begin..last
    /// inclusive, then store owner and pointer.
    /// </summary>
    internal unsafe static std.FrameConstIterator* SetFrameIterator(std.FrameConstIterator* l, ClrInterfaceCPP.CFrameQuality* _Ptr, std._Container_base* _Pvector)
    {
        ResetFrameIterator((std.FrameIteratorBase*)l);
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 4)) > (nuint)(nint)_Ptr || !((nuint)(nint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 8)))) {
            _invalid_parameter_noinfo();
        }
        *(int*)l = (int)_Pvector;
        *(int*)((nint)l + 4) = (int)_Ptr;
        return l;
    }

    /// <summary>
    /// Frame iterator distance in 56-byte elements, allowed only between iterators bound to the
    /// same nonzero owner.
    /// </summary>
    internal unsafe static int FrameIteratorDifference(std.FrameConstIterator* l, std.FrameConstIterator* _Right)
    {
        if (*(int*)l == 0 || *(int*)l != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        int result = (*(int*)((nint)l + 4) - *(int*)((nint)_Right + 4)) / 56;
        return result;
    }

    /// <summary>
    /// Clears the shared iterator base through ResetIteratorBase before rebinding; the three Reset
    /// methods differ only in pointer type.
    /// </summary>
    internal unsafe static std.RangeIteratorBase* ResetRangeIterator(std.RangeIteratorBase* l)
    {
        ResetIteratorBase((std._Iterator_base*)l);
        return l;
    }

    internal unsafe static std.VectorIteratorBase* ResetVectorIterator(std.VectorIteratorBase* l)
    {
        ResetIteratorBase((std._Iterator_base*)l);
        return l;
    }

    internal unsafe static std.FrameIteratorBase* ResetFrameIterator(std.FrameIteratorBase* l)
    {
        ResetIteratorBase((std._Iterator_base*)l);
        return l;
    }

    /// <summary>
    /// Copies [_First, _Last) to _Ptr through CopyRangeElements, with the storage as allocator, and
    /// returns that call's result.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CAzElRangeQuality* RelocateRange(std.RangeStorage* l, ClrInterfaceCPP.CAzElRangeQuality* _First, ClrInterfaceCPP.CAzElRangeQuality* _Last, ClrInterfaceCPP.CAzElRangeQuality* _Ptr)
    {
        ClrInterfaceCPP.CAzElRangeQuality* result = CopyRangeElements(_First, _Last, _Ptr, (NativeValueTypeF*)l);
        return result;
    }

    /// <summary>
    /// Vector counterpart of RelocateRange, delegating to CopyVectorElements.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CVectorQuality* RelocateVector(std.VectorStorage* l, ClrInterfaceCPP.CVectorQuality* _First, ClrInterfaceCPP.CVectorQuality* _Last, ClrInterfaceCPP.CVectorQuality* _Ptr)
    {
        ClrInterfaceCPP.CVectorQuality* result = CopyVectorElements(_First, _Last, _Ptr, (PointerCell*)l);
        return result;
    }

    /// <summary>
    /// Frame counterpart of RelocateRange, delegating to CopyFrameElements.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CFrameQuality* RelocateFrames(std.FrameStorage* l, ClrInterfaceCPP.CFrameQuality* _First, ClrInterfaceCPP.CFrameQuality* _Last, ClrInterfaceCPP.CFrameQuality* _Ptr)
    {
        ClrInterfaceCPP.CFrameQuality* result = CopyFrameElements(_First, _Last, _Ptr, (HandleCell*)l);
        return result;
    }

    /// <summary>
    /// Returns an empty tag value that selects the non-scalar overloads; both pointer arguments are
    /// ignored.
    /// </summary>
    internal unsafe static std._Nonscalar_ptr_iterator_tag GetRangePointerTag(ClrInterfaceCPP.CAzElRangeQuality** l, ClrInterfaceCPP.CAzElRangeQuality** p)
    {
        std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
        return result;
    }

    internal unsafe static std._Nonscalar_ptr_iterator_tag GetVectorPointerTag(ClrInterfaceCPP.CVectorQuality** l, ClrInterfaceCPP.CVectorQuality** p)
    {
        std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
        return result;
    }

    internal unsafe static std._Nonscalar_ptr_iterator_tag GetFramePointerTag(ClrInterfaceCPP.CFrameQuality** l, ClrInterfaceCPP.CFrameQuality** p)
    {
        std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
        return result;
    }

    /// <summary>
    /// Walks from _First to _Last in 32-byte steps and calls DestroyRangeElement at each step.
    /// _Last must sit a whole number of steps past _First, because the loop stops only on exact
    /// equality. Each step ends in the empty DestroyRangeSlot.
    /// </summary>
    internal unsafe static void DestroyRangeElements(ClrInterfaceCPP.CAzElRangeQuality* _First, ClrInterfaceCPP.CAzElRangeQuality* _Last, NativeValueTypeF* _Al, std._Nonscalar_ptr_iterator_tag _Tag)
    {
        while ((nint)_First != (nint)_Last) {
            DestroyRangeElement(_Al, _First);
            _First = (ClrInterfaceCPP.CAzElRangeQuality*)((nint)_First + 32);
        }
    }

    /// <summary>
    /// Calls the tagged overload, which just dereferences _It.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CAzElRangeQuality* UnwrapRangeIterator(ClrInterfaceCPP.CAzElRangeQuality** _It)
    {
        ClrInterfaceCPP.CAzElRangeQuality* result = UnwrapRangeIterator(_It, default(std._Unchanged_checked_iterator_base_type_tag));
        return result;
    }

    /// <summary>
    /// Returns the tag pointer unchanged; the iterator arguments only select this overload.
    /// </summary>
    internal unsafe static std.random_access_iterator_tag* ForwardRangeIteratorTag(std.random_access_iterator_tag* l, ClrInterfaceCPP.CAzElRangeQuality** _First, ClrInterfaceCPP.CAzElRangeQuality** _Last)
    {
        std.random_access_iterator_tag* result = l;
        return result;
    }

    /// <summary>
    /// Produces a default move tag for overload selection; _It is not read.
    /// </summary>
    internal unsafe static std._Undefined_move_tag MoveTagForRange(ClrInterfaceCPP.CAzElRangeQuality** _It)
    {
        std._Undefined_move_tag result = default(std._Undefined_move_tag);
        return result;
    }

    /// <summary>
    /// Same pointer walk for vector elements with a 56-byte stride; each step reaches the empty
    /// DestroyVectorSlot.
    /// </summary>
    internal unsafe static void DestroyVectorElements(ClrInterfaceCPP.CVectorQuality* _First, ClrInterfaceCPP.CVectorQuality* _Last, PointerCell* _Al, std._Nonscalar_ptr_iterator_tag _Tag)
    {
        while ((nint)_First != (nint)_Last) {
            DestroyVectorElement(_Al, _First);
            _First = (ClrInterfaceCPP.CVectorQuality*)((nint)_First + 56);
        }
    }

    internal unsafe static ClrInterfaceCPP.CVectorQuality* UnwrapVectorIterator(ClrInterfaceCPP.CVectorQuality** _It)
    {
        ClrInterfaceCPP.CVectorQuality* result = UnwrapVectorIterator(_It, default(std._Unchanged_checked_iterator_base_type_tag));
        return result;
    }

    internal unsafe static std.random_access_iterator_tag* ForwardVectorIteratorTag(std.random_access_iterator_tag* l, ClrInterfaceCPP.CVectorQuality** _First, ClrInterfaceCPP.CVectorQuality** _Last)
    {
        std.random_access_iterator_tag* result = l;
        return result;
    }

    internal unsafe static std._Undefined_move_tag MoveTagForVector(ClrInterfaceCPP.CVectorQuality** _It)
    {
        std._Undefined_move_tag result = default(std._Undefined_move_tag);
        return result;
    }

    /// <summary>
    /// Same pointer walk for frame elements with a 56-byte stride, reaching DestroyFrameSlot each
    /// time.
    /// </summary>
    internal unsafe static void DestroyFrameElements(ClrInterfaceCPP.CFrameQuality* _First, ClrInterfaceCPP.CFrameQuality* _Last, HandleCell* _Al, std._Nonscalar_ptr_iterator_tag _Tag)
    {
        while ((nint)_First != (nint)_Last) {
            DestroyFrameElement(_Al, _First);
            _First = (ClrInterfaceCPP.CFrameQuality*)((nint)_First + 56);
        }
    }

    internal unsafe static ClrInterfaceCPP.CFrameQuality* UnwrapFrameIterator(ClrInterfaceCPP.CFrameQuality** _It)
    {
        ClrInterfaceCPP.CFrameQuality* result = UnwrapFrameIterator(_It, default(std._Unchanged_checked_iterator_base_type_tag));
        return result;
    }

    internal unsafe static std.random_access_iterator_tag* ForwardFrameIteratorTag(std.random_access_iterator_tag* l, ClrInterfaceCPP.CFrameQuality** _First, ClrInterfaceCPP.CFrameQuality** _Last)
    {
        std.random_access_iterator_tag* result = l;
        return result;
    }

    internal unsafe static std._Undefined_move_tag MoveTagForFrames(ClrInterfaceCPP.CFrameQuality** _It)
    {
        std._Undefined_move_tag result = default(std._Undefined_move_tag);
        return result;
    }

    /// <summary>
    /// Constructs a copy of *_Val at _Ptr through ConstructRangeSlot; the allocator is not used.
    /// </summary>
    internal unsafe static void ConstructRangeElement(NativeValueTypeF* l, ClrInterfaceCPP.CAzElRangeQuality* _Ptr, ClrInterfaceCPP.CAzElRangeQuality* _Val)
    {
        ConstructRangeSlot(_Ptr, _Val);
    }

    /// <summary>
    /// Destruction reduces to DestroyRangeSlot, whose body is empty.
    /// </summary>
    internal unsafe static void DestroyRangeElement(NativeValueTypeF* l, ClrInterfaceCPP.CAzElRangeQuality* _Ptr)
    {
        DestroyRangeSlot(_Ptr);
    }

    /// <summary>
    /// Constructs a copy of *_Val at _Ptr through ConstructVectorSlot; the allocator is not used.
    /// </summary>
    internal unsafe static void ConstructVectorElement(PointerCell* l, ClrInterfaceCPP.CVectorQuality* _Ptr, ClrInterfaceCPP.CVectorQuality* _Val)
    {
        ConstructVectorSlot(_Ptr, _Val);
    }

    internal unsafe static void DestroyVectorElement(PointerCell* l, ClrInterfaceCPP.CVectorQuality* _Ptr)
    {
        DestroyVectorSlot(_Ptr);
    }

    /// <summary>
    /// Constructs a copy of *_Val at _Ptr through ConstructFrameSlot; the allocator is not used.
    /// </summary>
    internal unsafe static void ConstructFrameElement(HandleCell* l, ClrInterfaceCPP.CFrameQuality* _Ptr, ClrInterfaceCPP.CFrameQuality* _Val)
    {
        ConstructFrameSlot(_Ptr, _Val);
    }

    internal unsafe static void DestroyFrameElement(HandleCell* l, ClrInterfaceCPP.CFrameQuality* _Ptr)
    {
        DestroyFrameSlot(_Ptr);
    }

    /// <summary>
    /// Ignores both tags and forwards the copy to CopyRangeUnchecked with the same allocator.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CAzElRangeQuality* RelocateRangeChecked(ClrInterfaceCPP.CAzElRangeQuality* _First, ClrInterfaceCPP.CAzElRangeQuality* _Last, ClrInterfaceCPP.CAzElRangeQuality* _Dest, NativeValueTypeF* _Al, std._Undefined_move_tag _MoveTag, std._Range_checked_iterator_tag _CheckedTag)
    {
        ClrInterfaceCPP.CAzElRangeQuality* result = CopyRangeUnchecked(_First, _Last, _Dest, _Al);
        return result;
    }

    /// <summary>
    /// Returns the raw element pointer held in *_It.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CAzElRangeQuality* UnwrapRangeIterator(ClrInterfaceCPP.CAzElRangeQuality** _It, std._Unchanged_checked_iterator_base_type_tag _Tag)
    {
        ClrInterfaceCPP.CAzElRangeQuality* result = *_It;
        return result;
    }

    /// <summary>
    /// Ignores both tags and forwards to CopyVectorUnchecked.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CVectorQuality* RelocateVectorChecked(ClrInterfaceCPP.CVectorQuality* _First, ClrInterfaceCPP.CVectorQuality* _Last, ClrInterfaceCPP.CVectorQuality* _Dest, PointerCell* _Al, std._Undefined_move_tag _MoveTag, std._Range_checked_iterator_tag _CheckedTag)
    {
        ClrInterfaceCPP.CVectorQuality* result = CopyVectorUnchecked(_First, _Last, _Dest, _Al);
        return result;
    }

    internal unsafe static ClrInterfaceCPP.CVectorQuality* UnwrapVectorIterator(ClrInterfaceCPP.CVectorQuality** _It, std._Unchanged_checked_iterator_base_type_tag _Tag)
    {
        ClrInterfaceCPP.CVectorQuality* result = *_It;
        return result;
    }

    /// <summary>
    /// Ignores both tags and forwards to CopyFramesUnchecked.
    /// </summary>
    internal unsafe static ClrInterfaceCPP.CFrameQuality* RelocateFramesChecked(ClrInterfaceCPP.CFrameQuality* _First, ClrInterfaceCPP.CFrameQuality* _Last, ClrInterfaceCPP.CFrameQuality* _Dest, HandleCell* _Al, std._Undefined_move_tag _MoveTag, std._Range_checked_iterator_tag _CheckedTag)
    {
        ClrInterfaceCPP.CFrameQuality* result = CopyFramesUnchecked(_First, _Last, _Dest, _Al);
        return result;
    }

    internal unsafe static ClrInterfaceCPP.CFrameQuality* UnwrapFrameIterator(ClrInterfaceCPP.CFrameQuality** _It, std._Unchanged_checked_iterator_base_type_tag _Tag)
    {
        ClrInterfaceCPP.CFrameQuality* result = *_It;
        return result;
    }

    /// <summary>
    /// Empty body, so every range destroy loop in this file only advances pointers.
    /// </summary>
    internal unsafe static void DestroyRangeSlot(ClrInterfaceCPP.CAzElRangeQuality* _Ptr)
    {
    }

    internal unsafe static void DestroyVectorSlot(ClrInterfaceCPP.CVectorQuality* _Ptr)
    {
    }

    internal unsafe static void DestroyFrameSlot(ClrInterfaceCPP.CFrameQuality* _Ptr)
    {
    }

    /// <summary>
    /// Shuts a worker down in order: disable the keyboard hook, drop the retained object, release
    /// the controller (offset 36) and UI (offset 40) references, clear every handler slot through
    /// its setter, clear the class handlers at indices 0, 1 and 2, and finally delete the native
    /// block at offset 0.
    /// </summary>
    internal unsafe static void ShutdownWorker(ClrInterfaceCPP.CWorker* l)
    {
        KeyboardHookClr.Instance.Enabled = false;
        SetRetainedObject(l, null);
        // These two slots are released directly but not zeroed, so GetClrController, GetClrUI and
        // GetTargetCatalog must not be called on this worker afterwards.
        System.Runtime.InteropServices.Marshal.Release(new IntPtr(*(int*)((nint)l + 36)));
        System.Runtime.InteropServices.Marshal.Release(new IntPtr(*(int*)((nint)l + 40)));
        SetEventHandlerSNR(l, null);
        SetEventHandlerOnConnect(l, null);
        SetEventHandlerRawPosition(l, null);
        SetEnvironmentHandler(l, null);
        SetKeyboardEventHandler(l, null);
        for (int i = 0; i < 3; i = i + 1) {
            SetClassHandler(l, i, null);
        }
        // The pointer at offset 0 is deleted only after all COM slots have been cleared.
        delete((void*)(*(int*)l));
    }

    /// <summary>
    /// Returns the logger named for the controller call log; the worker pointer is not read.
    /// </summary>
    internal unsafe static ILog GetWorkerLogger(ClrInterfaceCPP.CWorker* l)
    {
        ILog result = LogManager.GetLogger("CallLog.ClrInterfaceCPP.ClrController.0");
        return result;
    }

    /// <summary>
    /// Turns the IUnknown at offset 36 back into a managed ClrController with GetObjectForIUnknown.
    /// Unlike the handler getters, it has no zero check, and the cast throws if the object is of
    /// another type.
    /// </summary>
    internal unsafe static ClrController GetClrController(ClrInterfaceCPP.CWorker* l)
    {
        ClrController result = (ClrController)(System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(new IntPtr(*(int*)((nint)l + 36))));
        return result;
    }

    /// <summary>
    /// Resolves the controller again on every call and reads its TargetCatalog.
    /// </summary>
    internal unsafe static TargetCatalog GetTargetCatalog(ClrInterfaceCPP.CWorker* l)
    {
        TargetCatalog result = GetClrController(l).TargetCatalog;
        return result;
    }

    /// <summary>
    /// Turns the IUnknown at offset 40 back into a managed ClrUI, with no zero check.
    /// </summary>
    internal unsafe static ClrUI GetClrUI(ClrInterfaceCPP.CWorker* l)
    {
        ClrUI result = (ClrUI)(System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(new IntPtr(*(int*)((nint)l + 40))));
        return result;
    }

    /// <summary>
    /// Replaces the retained object at offset 44. The old IUnknown is released and the slot zeroed
    /// first; then, for a non-null object, GetIUnknownForObject supplies a pointer with its own
    /// reference, stored as a 32-bit value, which the slot owns until the next set. Passing null
    /// just clears the slot.
    /// </summary>
    internal unsafe static void SetRetainedObject(ClrInterfaceCPP.CWorker* l, object retainedObject)
    {
        if (*(int*)((nint)l + 44) != 0) {
            System.Runtime.InteropServices.Marshal.Release(new IntPtr(*(int*)((nint)l + 44)));
            *(int*)((nint)l + 44) = 0;
        }
        if (retainedObject != null) {
            *(int*)((nint)l + 44) = (int)System.Runtime.InteropServices.Marshal.GetIUnknownForObject(retainedObject).ToPointer();
        }
    }

    /// <summary>
    /// Returns the SNR handler at offset 20 as a managed object, or null when the slot is 0.
    /// </summary>
    internal unsafe static CEventHandlerSNR GetEventHandlerSNR(ClrInterfaceCPP.CWorker* l)
    {
        CEventHandlerSNR result;
        CEventHandlerSNR handler = (*(int*)((nint)l + 20) != 0) ? ((CEventHandlerSNR) System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(new IntPtr(*(int*)((nint)l + 20)))) : null;
        result = handler;
        return result;
    }

    /// <summary>
    /// Release-then-store for the SNR slot at offset 20. Setting the same handler again releases
    /// one reference and takes a new one, so the count stays balanced.
    /// </summary>
    internal unsafe static void SetEventHandlerSNR(ClrInterfaceCPP.CWorker* l, ClrInterfaceCPP.CEventHandlerSNR eventHandlerSNR)
    {
        if (*(int*)((nint)l + 20) != 0) {
            System.Runtime.InteropServices.Marshal.Release(new IntPtr(*(int*)((nint)l + 20)));
            *(int*)((nint)l + 20) = 0;
        }
        if (eventHandlerSNR != null) {
            *(int*)((nint)l + 20) = (int)System.Runtime.InteropServices.Marshal.GetIUnknownForObject(eventHandlerSNR).ToPointer();
        }
    }

    /// <summary>
    /// Returns the connect handler at offset 16, or null when the slot is 0.
    /// </summary>
    internal unsafe static CEventHandlerConnect GetEventHandlerOnConnect(ClrInterfaceCPP.CWorker* l)
    {
        CEventHandlerConnect result;
        CEventHandlerConnect handler = (*(int*)((nint)l + 16) != 0) ? ((CEventHandlerConnect) System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(new IntPtr(*(int*)((nint)l + 16)))) : null;
        result = handler;
        return result;
    }

    /// <summary>
    /// Release-then-store for the connect handler slot at offset 16; null leaves the slot at 0.
    /// </summary>
    internal unsafe static void SetEventHandlerOnConnect(ClrInterfaceCPP.CWorker* l, ClrInterfaceCPP.CEventHandlerConnect eventHandlerOnConnect)
    {
        if (*(int*)((nint)l + 16) != 0) {
            System.Runtime.InteropServices.Marshal.Release(new IntPtr(*(int*)((nint)l + 16)));
            *(int*)((nint)l + 16) = 0;
        }
        if (eventHandlerOnConnect != null) {
            *(int*)((nint)l + 16) = (int)System.Runtime.InteropServices.Marshal.GetIUnknownForObject(eventHandlerOnConnect).ToPointer();
        }
    }

    /// <summary>
    /// Returns the raw-position handler at offset 24, or null when the slot is 0.
    /// </summary>
    internal unsafe static CEventHandlerRawPosition GetEventHandlerRawPosition(ClrInterfaceCPP.CWorker* l)
    {
        CEventHandlerRawPosition result;
        CEventHandlerRawPosition handler = (*(int*)((nint)l + 24) != 0) ? ((CEventHandlerRawPosition) System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(new IntPtr(*(int*)((nint)l + 24)))) : null;
        result = handler;
        return result;
    }

    /// <summary>
    /// Release-then-store for the raw-position slot at offset 24; ShutdownWorker passes null here
    /// to drop the reference.
    /// </summary>
    internal unsafe static void SetEventHandlerRawPosition(ClrInterfaceCPP.CWorker* l, ClrInterfaceCPP.CEventHandlerRawPosition eventHandlerRawPosition)
    {
        if (*(int*)((nint)l + 24) != 0) {
            System.Runtime.InteropServices.Marshal.Release(new IntPtr(*(int*)((nint)l + 24)));
            *(int*)((nint)l + 24) = 0;
        }
        if (eventHandlerRawPosition != null) {
            *(int*)((nint)l + 24) = (int)System.Runtime.InteropServices.Marshal.GetIUnknownForObject(eventHandlerRawPosition).ToPointer();
        }
    }
}
