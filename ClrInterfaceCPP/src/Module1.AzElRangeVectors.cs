/*
 * Implements the native vector plumbing behind three nested containers: 24-byte azimuth/elevation
 * range records, 48-byte range pairs, and 16-byte vectors of ranges. It also holds a few
 * COM-bridged target helpers and a vector-assignment routine for 16-byte point lists. Every vector
 * keeps three 32-bit pointers at offsets +4 (first element), +8 (one past the last used element)
 * and +12 (one past the allocated storage). Counts come from subtracting those pointers and
 * dividing by the element size. Each checked iterator stores its owning container at +0 and its
 * element pointer at +4, and iterators must share a non-null container before they are compared or
 * subtracted.
 */
using System;
using std;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ClrInterfaceCPP;

internal partial class Module1
{
    /// <summary>
    /// Assigns the contents of _Right to self, choosing among four strategies by comparing _Right's
    /// GetValueCapacity count with self's two size measures. Each strategy ends with self's +8
    /// pointer just past the copied elements, and the method returns self.
    /// </summary>
    internal static unsafe PointerVector* AssignVector(PointerVector* self, PointerVector* _Right)
    {
        PointerVector* result;
        // Self-assignment skips all work, so no element is destroyed before it is read.
        if (self != _Right)
        {
            // An empty source hands self to alq and touches nothing else.
            if (GetValueCapacity(_Right) == 0U)
            {
                alq(self);
            }
            else if (GetValueCapacity(_Right) <= GetValueCapacity(self))
            {
                // The source fits in self's current element count, so aly copies it over the
                // existing elements and returns the first position it did not write. For example,
                // with 3 source elements and 5 in self, aly overwrites 3 and the 2 remaining ones
                // are destroyed below.
                PointList* newLast = aly((PointList*)*(int*)((byte*)_Right + 4), (PointList*)*(int*)((byte*)_Right + 8), (PointList*)*(int*)((byte*)self + 4));
                // Destroys the surplus tail from newLast up to self's old last pointer, then moves
                // the last pointer to first plus count*16, which is 48 bytes for 3 elements.
                DestroyValueRange(self, newLast, (PointList*)*(int*)((byte*)self + 8));
                *(int*)((byte*)self + 8) = *(int*)((byte*)self + 4) + (int)GetValueCapacity(_Right) * 16;
            }
            else if (GetValueCapacity(_Right) <= GetValueVectorSize(self))
            {
                // Middle is the source element that lines up with self's current end: source first
                // plus self's count times 16. Everything before it overwrites existing elements;
                // everything after it is built into unused capacity.
                PointList* middle = (PointList*)(*(int*)((byte*)_Right + 4) + (int)(GetValueCapacity(self) * 16U));
                // Overwrites self's existing elements with the leading part of the source; the
                // returned end is not needed because the tail copy below sets the last pointer.
                aly((PointList*)*(int*)((byte*)_Right + 4), middle, (PointList*)*(int*)((byte*)self + 4));
                *(int*)((byte*)self + 8) = (int)FindPointerPosition(self, middle, (PointList*)*(int*)((byte*)_Right + 8), (PointList*)*(int*)((byte*)self + 8));
            }
            else
            {
                // The source is larger than self's storage, so the old block is torn down before
                // fresh storage is reserved.
                if (*(int*)((byte*)self + 4) != 0)
                {
                    // Destroys the live elements [first, last) before the block that holds them is
                    // freed.
                    DestroyValueRange(self, (PointList*)*(int*)((byte*)self + 4), (PointList*)*(int*)((byte*)self + 8));
                    // The block size passed to the free routine is (end - first) >> 4, the slot
                    // count for 16-byte elements, so a 64-byte block reports 4.
                    FreeValueBlock((NativeValueTypeB*)self, (PointList*)*(int*)((byte*)self + 4), (uint)(*(int*)((byte*)self + 12) - *(int*)((byte*)self + 4) >> 4));
                }
                // The new block is filled only when ReserveValues reports success. Its result
                // becomes the new last pointer.
                if (ReserveValues(self, GetValueCapacity(_Right)))
                    *(int*)((byte*)self + 8) = (int)FindPointerPosition(self, (PointList*)*(int*)((byte*)_Right + 4), (PointList*)*(int*)((byte*)_Right + 8), (PointList*)*(int*)((byte*)self + 4));
            }
        }
        // Returns self so assignments can be chained.
        result = self;
        return result;
    }

    /// <summary>
    /// Reads the 32-bit count stored at offset +16 of the holder.
    /// </summary>
    internal static unsafe uint GetHeaderCount(SentinelHolder* self)
    {
        uint result = (uint)(*(int*)((byte*)self + 16));
        return result;
    }

    /// <summary>
    /// Delegates to GetScanMaxCount on the structure that starts one byte into the holder.
    /// </summary>
    internal static unsafe uint GetHeaderSize(SentinelHolder* self)
    {
        uint result = GetScanMaxCount((NativeValueTypeA*)((byte*)self + 1));
        return result;
    }

    /// <summary>
    /// Obtains storage for _Count measurement pointers through amd; the null second argument is
    /// passed as given.
    /// </summary>
    internal static unsafe CScanMeasurement** AllocatePointerArray(PointerAllocator* self, uint _Count)
    {
        CScanMeasurement** result = amd(_Count, null);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualIterator(PointerPair* self, PointerPair* _Right)
    {
        // Defined as the negation of IsEqualIterator, so it makes the same container check.
        return IsEqualIterator(self, _Right) == false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualIterator(PointerPair* self, PointerPair* _Right)
    {
        // Both iterators must point into the same non-null container; otherwise
        // _invalid_parameter_noinfo is called. The non-short-circuit | evaluates both tests, which
        // only read memory.
        if (*(int*)self == 0 | *(int*)self != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        int equal;
        // Once the containers match, equality depends only on the element pointer at +4.
        if (*(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4))
            equal = 1;
        else
            equal = 0;
        bool result = equal != 0;
        return result;
    }

    internal static unsafe PointList* FindPointerPosition(PointerVector* self, PointList* _First, PointList* _Last, PointList* _Ptr)
    {
        // Forwards the source range, the destination and self (as the allocator) to amf, and
        // returns its result unchanged. AssignVector stores that result as the vector's new last
        // pointer.
        PointList* result = amf(_First, _Last, _Ptr, (NativeValueTypeB*)self);
        return result;
    }

    /// <summary>
    /// Obtains the raw pointer inside a pointer iterator by dispatching, through a default tag
    /// value, to the two-argument overload.
    /// </summary>
    internal static unsafe CScanMeasurement** GetUncheckedBase(CScanMeasurement*** _It)
    {
        CScanMeasurement** result;
        _Unchanged_checked_iterator_base_type_tag tag = default;
        result = GetUncheckedBase(_It, tag);
        return result;
    }

    /// <summary>
    /// Returns a default tag only to select the scalar-pointer overloads; neither argument is read.
    /// </summary>
    internal static unsafe _Scalar_ptr_iterator_tag GetScalarIteratorTag(CScanMeasurement*** first, CScanMeasurement*** last)
    {
        _Scalar_ptr_iterator_tag result, tag = default;
        result = tag;
        return result;
    }

    internal static unsafe CScanMeasurement** CopyPointers(CScanMeasurement** _First, CScanMeasurement** _Last, CScanMeasurement** _Dest, PointerAllocator* allocator, _Scalar_ptr_iterator_tag iteratorTag, _Range_checked_iterator_tag checkedTag)
    {
        // The byte distance is shifted right by 2 because each element is a 4-byte pointer. For
        // example, 12 bytes give a count of 3.
        uint count = (uint)(int)(((byte*)_Last - (byte*)_First) >> 2);
        CScanMeasurement** result;
        // The destination end is computed before copying, so the result is valid even when nothing
        // is copied; a count of 0 returns _Dest itself.
        CScanMeasurement** destEnd = (CScanMeasurement**)((byte*)_Dest + (int)(count * 4U));
        if (count > 0U)
        {
            // memmove_s is used so overlapping source and destination ranges copy correctly; its
            // return code is discarded.
            _ = memmove_s(_Dest, count * 4U, _First, count * 4U);
        }
        result = destEnd;
        return result;
    }

    internal static unsafe void FillPointers(CScanMeasurement** _First, uint _Count, CScanMeasurement** _Val, PointerAllocator* allocator, _Scalar_ptr_iterator_tag iteratorTag, _Range_checked_iterator_tag checkedTag)
    {
        // Forwards to amm with the start, count and value pointer; the allocator and tags only
        // select this overload.
        amm(_First, _Count, _Val);
    }

    /// <summary>
    /// Does nothing with the range; the scalar-pointer tag selects this overload for plain
    /// pointers.
    /// </summary>
    internal static unsafe void ReleasePointerRange(CScanMeasurement** _First, CScanMeasurement** _Last, PointerAllocator* _Al, _Scalar_ptr_iterator_tag iteratorTag)
    {
    }

    /// <summary>
    /// Copy-assigns each 16-byte element of [_First, _Last) onto the matching destination slot,
    /// which must already hold a constructed element. It returns the slot after the last one
    /// written, or _Dest when the range is empty.
    /// </summary>
    internal static unsafe PointList* CopyElements(PointList* _First, PointList* _Last, PointList* _Dest, forward_iterator_tag iteratorCategory, _Nonscalar_ptr_iterator_tag iteratorTag, _Range_checked_iterator_tag checkedTag)
    {
        while (_First != _Last)
        {
            // Each element is assigned through AssignScanVector rather than by a raw memory copy.
            AssignScanVector(_Dest, _First);
            _Dest = (PointList*)((byte*)_Dest + 16);
            _First = (PointList*)((byte*)_First + 16);
        }

        PointList* result = _Dest;
        return result;
    }

    internal static unsafe CScanMeasurement** GetUncheckedBase(CScanMeasurement*** _It, _Unchanged_checked_iterator_base_type_tag tag)
    {
        // Reads the pointer stored at the start of the iterator; the tag argument is unused.
        CScanMeasurement** result = (CScanMeasurement**)*(int*)_It;
        return result;
    }

    /// <summary>
    /// Passes the category pointer through unchanged; it serves only for overload selection.
    /// </summary>
    internal static unsafe random_access_iterator_tag* GetRandomAccessTag(random_access_iterator_tag* category, CScanMeasurement*** iterator)
    {
        random_access_iterator_tag* result = category;
        return result;
    }

    /// <summary>
    /// Writes the pointer held in *_Val into _Count consecutive 4-byte slots starting at _First; a
    /// count of 0 writes nothing.
    /// </summary>
    internal static unsafe void FillPointerRange(CScanMeasurement** _First, uint _Count, CScanMeasurement** _Val, _Range_checked_iterator_tag checkedTag)
    {
        // The count is decremented inside the loop, so exactly _Count slots are filled.
        while (0U < _Count)
        {
            _Count -= 1U;
            *(int*)_First = *(int*)_Val;
            _First = (CScanMeasurement**)((byte*)_First + 4);
        }
    }

    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        // Forwards to the Win32 SendMessageW and returns whatever it returns.
        int result = SendMessageW(hWnd, Msg, wParam, lParam);
        return result;
    }

    internal static unsafe TargetInputGeometryType GetInputGeometryType(CTargetInputGeom* self)
    {
        // The geometry type is the 32-bit value at offset +4, cast straight to the enum without
        // range checks.
        TargetInputGeometryType result = (TargetInputGeometryType)(*(int*)((byte*)self + 4));
        return result;
    }

    /// <summary>
    /// Wraps the native target in a managed CTargetWorker and keeps a COM reference to it in the
    /// target's +8 field. BeginExecuteTarget and ResetTarget recover the worker from that field, so
    /// this must run before either.
    /// </summary>
    internal static unsafe CTarget* CreateTargetWorker(CTarget* self)
    {
        CTargetWorker worker = default;
        worker = new CTargetWorker(self);
        // GetIUnknownForObject returns an interface pointer with a reference taken, and that
        // reference keeps the managed worker reachable from native memory.
        IntPtr unknown = Marshal.GetIUnknownForObject(worker);
        *(int*)((byte*)self + 8) = (int)unknown.ToPointer();
        return self;
    }

    internal static unsafe void ReleaseTargetWorker(CTarget* self)
    {
        // A zero field means no worker reference is held, so Release is skipped.
        if (*(int*)((byte*)self + 8) != 0)
        {
            IntPtr unknown = new IntPtr(*(int*)((byte*)self + 8));
            // Releases the reference taken in CreateTargetWorker; the returned new reference count
            // is ignored.
            _ = Marshal.Release(unknown);
        }
    }

    /// <summary>
    /// Starts execution on the managed target behind this native target, passing in the managed
    /// controller.
    /// </summary>
    internal static unsafe void BeginExecuteTarget(CTarget* self, ClrController* pController)
    {
        Ralronix.CLR.Controller.ITarget target;
        CTargetWorker worker;
        Ralronix.CLR.Controller.ClrController controller = default;
        worker = null;
        target = null;
        // The controller is looked up from the worker pointer stored at offset +916 of the native
        // controller.
        controller = GetClrController((CWorker*)*(int*)((byte*)pController + 916));
        IntPtr unknown = new IntPtr(*(int*)((byte*)self + 8));
        // Recovers the same managed worker from the IUnknown pointer stored by CreateTargetWorker,
        // so a zero field here has no worker to find.
        worker = (CTargetWorker)Marshal.GetObjectForIUnknown(unknown);
        target = worker.GetTarget();
        target.BeginExecute(controller);
    }

    internal static unsafe void DisposeTarget(CTarget* self)
    {
    }

    /// <summary>
    /// Recovers the managed worker from the stored interface pointer and calls Reset on its target,
    /// in the same way as BeginExecuteTarget.
    /// </summary>
    internal static unsafe void ResetTarget(CTarget* self)
    {
        Ralronix.CLR.Controller.ITarget target;
        CTargetWorker worker = default;
        target = null;
        IntPtr unknown = new IntPtr(*(int*)((byte*)self + 8));
        worker = (CTargetWorker)Marshal.GetObjectForIUnknown(unknown);
        target = worker.GetTarget();
        target.Reset();
    }

    internal static unsafe void ClearAzElRanges(AzElRangeVector* self)
    {
        // Clearing here releases the storage as well as the elements, leaving all three pointers
        // null.
        FreeAzElRanges(self);
    }

    internal static unsafe CAzElRange* GetAzElRangeAt(AzElRangeVector* self, uint _Pos)
    {
        // Bounds check against aea(self); an out-of-range index calls _invalid_parameter_noinfo.
        if (_Pos >= aea(self))
        {
            _invalid_parameter_noinfo();
        }

        // Element address is first + pos*24, so index 2 lands 48 bytes past the first element.
        CAzElRange* result = (CAzElRange*)(*(int*)((byte*)self + 4) + (int)(_Pos * 24U));
        return result;
    }

    internal static unsafe uint GetPairCount(AzElRangePairVector* self)
    {
        int count;
        // A null first pointer means no storage, and counts as 0 without subtracting.
        if (*(int*)((byte*)self + 4) == 0)
            count = 0;
        else
            count = (*(int*)((byte*)self + 8) - *(int*)((byte*)self + 4)) / 48;
        uint result = (uint)count;
        return result;
    }

    internal static unsafe CAzElRangePair* GetPairAt(AzElRangePairVector* self, uint _Pos)
    {
        // Index must be below the used pair count from GetPairCount, or _invalid_parameter_noinfo
        // is called.
        if (_Pos >= GetPairCount(self))
        {
            _invalid_parameter_noinfo();
        }

        // Pair address is first + pos*48.
        CAzElRangePair* result = (CAzElRangePair*)(*(int*)((byte*)self + 4) + (int)(_Pos * 48U));
        return result;
    }

    internal static unsafe AzElRangeVector* GetRangeVectorAt(RangeVectorVector* self, uint _Pos)
    {
        // Bounds check against aec(self) before indexing the vector of range vectors.
        if (_Pos >= aec(self))
        {
            _invalid_parameter_noinfo();
        }

        // Each inner range vector takes 16 bytes, so index 3 lands 48 bytes past the first.
        AzElRangeVector* result = (AzElRangeVector*)(*(int*)((byte*)self + 4) + (int)(_Pos * 16U));
        return result;
    }

    internal static unsafe uint GetAzElRangeCount(AzElRangeVector* self)
    {
        int count;
        // Null storage yields 0.
        if (*(int*)((byte*)self + 4) == 0)
            count = 0;
        else
            count = (*(int*)((byte*)self + 12) - *(int*)((byte*)self + 4)) / 24;
        uint result = (uint)count;
        return result;
    }

    internal static unsafe AzElRangeIteratorWrapper* GetBeginIterator(AzElRangeVector* self, AzElRangeIteratorWrapper* iterator)
    {
        // The begin iterator wraps the +4 pointer and names self as its container, so later
        // comparisons can check that both iterators belong to this vector.
        InitAzElRangeIterator(iterator, (CAzElRange*)*(int*)((byte*)self + 4), (_Container_base*)self);
        AzElRangeIteratorWrapper* result = iterator;
        return result;
    }

    internal static unsafe AzElRangeIteratorWrapper* GetEndIterator(AzElRangeVector* self, AzElRangeIteratorWrapper* iterator)
    {
        // The end iterator wraps the +8 pointer, the position one past the last used element.
        InitAzElRangeIterator(iterator, (CAzElRange*)*(int*)((byte*)self + 8), (_Container_base*)self);
        AzElRangeIteratorWrapper* result = iterator;
        return result;
    }

    /// <summary>
    /// Allocates an empty block for _Capacity ranges and sets up all three pointers. Any previous
    /// storage is not freed here, so callers release it first, for example through FreeAzElRanges.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveAzElRanges(AzElRangeVector* self, uint _Capacity)
    {
        *(int*)((byte*)self + 4) = 0;
        *(int*)((byte*)self + 8) = 0;
        *(int*)((byte*)self + 12) = 0;
        bool result;
        // A capacity of 0 allocates nothing, leaves the pointers null, and returns false.
        if (_Capacity == 0U)
        {
            result = false;
        }
        else
        {
            // Requests above the maximum from GetAzElRangeMaxCount go to aou and allocate nothing;
            // the result on that path is still true.
            if (GetAzElRangeMaxSize(self) < _Capacity)
            {
                aou();
            }
            else
            {
                *(int*)((byte*)self + 4) = (int)AllocateAzElRanges((NativeValueTypeC*)self, _Capacity);
                *(int*)((byte*)self + 8) = *(int*)((byte*)self + 4);
                *(int*)((byte*)self + 12) = *(int*)((byte*)self + 4) + (int)_Capacity * 24;
            }

            result = true;
        }

        return result;
    }

    /// <summary>
    /// Destroys every live element, returns the block, and nulls all three pointers, so the vector
    /// reads as empty afterwards.
    /// </summary>
    internal static unsafe void FreeAzElRanges(AzElRangeVector* self)
    {
        if (*(int*)((byte*)self + 4) != 0)
        {
            // Elements are destroyed only over the used range [first, last).
            DestroyAzElRanges(self, (CAzElRange*)*(int*)((byte*)self + 4), (CAzElRange*)*(int*)((byte*)self + 8));
            // The deallocation count is the allocated slot count, (end - first)/24, not the used
            // count.
            DeallocateAzElRanges((NativeValueTypeC*)self, (CAzElRange*)*(int*)((byte*)self + 4), (uint)((*(int*)((byte*)self + 12) - *(int*)((byte*)self + 4)) / 24));
        }

        *(int*)((byte*)self + 4) = 0;
        *(int*)((byte*)self + 8) = 0;
        *(int*)((byte*)self + 12) = 0;
    }

    /// <summary>
    /// Fills _Count raw slots at _Ptr with copies of *_Val through aqs, and returns the slot just
    /// after them, _Ptr + _Count*24.
    /// </summary>
    internal static unsafe CAzElRange* UninitializedCopyAzElRanges(AzElRangeVector* self, CAzElRange* _Ptr, uint _Count, CAzElRange* _Val)
    {
        aqs(_Ptr, _Count, _Val, (NativeValueTypeC*)self);
        CAzElRange* result = (CAzElRange*)((byte*)_Ptr + (int)(_Count * 24U));
        return result;
    }

    internal static unsafe AllocatorHolder* WithAllocator(AllocatorHolder* self, NativeValueTypeC* _Al)
    {
        // The allocator assignment copies nothing, so this only returns self.
        AssignAllocator((NativeValueTypeC*)self, _Al);
        return self;
    }

    internal static unsafe NativeValueTypeC* GetAllocator(NativeValueTypeC* self)
    {
        // Returns the object itself as its own allocator.
        return self;
    }

    [SpecialName]
    internal static unsafe NativeValueTypeC* AssignAllocator(NativeValueTypeC* self, NativeValueTypeC* other)
    {
        // Copies no state from other and returns self.
        return self;
    }

    /// <summary>
    /// Same arithmetic as GetPairCount but measured to the end of storage (+12), giving the
    /// allocated pair slots.
    /// </summary>
    internal static unsafe uint GetPairSizeTotal(AzElRangePairVector* self)
    {
        int count;
        if (*(int*)((byte*)self + 4) == 0)
            count = 0;
        else
            count = (*(int*)((byte*)self + 12) - *(int*)((byte*)self + 4)) / 48;
        uint result = (uint)count;
        return result;
    }

    internal static unsafe AzElRangePairIteratorWrapper* GetPairBeginIterator(AzElRangePairVector* self, AzElRangePairIteratorWrapper* iterator)
    {
        // Begin iterator over the pair vector's +4 pointer, tied to self as its container.
        InitPairIterator(iterator, (CAzElRangePair*)*(int*)((byte*)self + 4), (_Container_base*)self);
        AzElRangePairIteratorWrapper* result = iterator;
        return result;
    }

    internal static unsafe AzElRangePairIteratorWrapper* GetPairEndIterator(AzElRangePairVector* self, AzElRangePairIteratorWrapper* iterator)
    {
        // End iterator over the +8 pointer.
        InitPairIterator(iterator, (CAzElRangePair*)*(int*)((byte*)self + 8), (_Container_base*)self);
        AzElRangePairIteratorWrapper* result = iterator;
        return result;
    }

    /// <summary>
    /// Fills _Count raw pair slots with copies of *_Val through aqu; the returned pointer is _Ptr +
    /// _Count*48.
    /// </summary>
    internal static unsafe CAzElRangePair* UninitializedCopyPairs(AzElRangePairVector* self, CAzElRangePair* _Ptr, uint _Count, CAzElRangePair* _Val)
    {
        aqu(_Ptr, _Count, _Val, (NativeValueTypeD*)self);
        CAzElRangePair* result = (CAzElRangePair*)((byte*)_Ptr + (int)(_Count * 48U));
        return result;
    }

    [SpecialName]
    internal static unsafe NativeValueTypeD* AssignPairAllocator(NativeValueTypeD* self, NativeValueTypeD* other)
    {
        return self;
    }

    /// <summary>
    /// Counts allocated inner-vector slots from +4 to +12, shifting by 4 because each slot is 16
    /// bytes; null storage yields 0.
    /// </summary>
    internal static unsafe uint CountRangeVectors(RangeVectorVector* self)
    {
        int count;
        if (*(int*)((byte*)self + 4) == 0)
            count = 0;
        else
            count = *(int*)((byte*)self + 12) - *(int*)((byte*)self + 4) >> 4;
        uint result = (uint)count;
        return result;
    }

    internal static unsafe RangeVectorIteratorWrapper* GetRangeVectorBeginIterator(RangeVectorVector* self, RangeVectorIteratorWrapper* iterator)
    {
        // Begin iterator for the outer vector, tied to self as its container.
        InitRangeVectorIterator(iterator, (AzElRangeVector*)*(int*)((byte*)self + 4), (_Container_base*)self);
        RangeVectorIteratorWrapper* result = iterator;
        return result;
    }

    internal static unsafe RangeVectorIteratorWrapper* GetRangeVectorEndIterator(RangeVectorVector* self, RangeVectorIteratorWrapper* iterator)
    {
        // End iterator at the outer vector's +8 pointer.
        InitRangeVectorIterator(iterator, (AzElRangeVector*)*(int*)((byte*)self + 8), (_Container_base*)self);
        RangeVectorIteratorWrapper* result = iterator;
        return result;
    }

    internal static unsafe AzElRangeVector* UninitializedCopyRangeVectors(RangeVectorVector* self, AzElRangeVector* _Ptr, uint _Count, AzElRangeVector* _Val)
    {
        // Fills _Count raw 16-byte slots with copies of *_Val through aqw and returns _Ptr +
        // _Count*16.
        aqw(_Ptr, _Count, _Val, (NativeValueTypeE*)self);
        AzElRangeVector* result = (AzElRangeVector*)((byte*)_Ptr + (int)(_Count * 16U));
        return result;
    }

    [SpecialName]
    internal static unsafe NativeValueTypeE* AssignRangeVectorAllocator(NativeValueTypeE* self, NativeValueTypeE* other)
    {
        // Copies nothing from other and returns self.
        return self;
    }

    [SpecialName]
    internal static unsafe NativeValueTypeF* AssignVectorAllocator(NativeValueTypeF* self, NativeValueTypeF* other)
    {
        // Copies nothing from other and returns self.
        return self;
    }

    [SpecialName]
    internal static unsafe PointerCell* AssignTagAllocator(PointerCell* self, PointerCell* other)
    {
        // Copies nothing from other and returns self.
        return self;
    }

    [SpecialName]
    internal static unsafe HandleCell* AssignIndexAllocator(HandleCell* self, HandleCell* other)
    {
        // Copies nothing from other and returns self.
        return self;
    }

    internal static unsafe uint GetAzElRangeMaxSize(AzElRangeVector* self)
    {
        // The limit comes from GetAzElRangeMaxCount, which ReserveAzElRanges checks before
        // allocating.
        uint result = GetAzElRangeMaxCount((NativeValueTypeC*)self);
        return result;
    }

    internal static unsafe void DestroyAzElRanges(AzElRangeVector* self, CAzElRange* _First, CAzElRange* _Last)
    {
        // Forwards to DestroyAzElRangeRange with self as the allocator.
        DestroyAzElRangeRange(_First, _Last, (NativeValueTypeC*)self);
    }

    internal static unsafe void DeallocateAzElRanges(NativeValueTypeC* self, CAzElRange* _Ptr, uint count)
    {
        // Frees the whole block at _Ptr with delete; count is not used.
        delete(_Ptr);
    }

    internal static unsafe CAzElRange* AllocateAzElRanges(NativeValueTypeC* self, uint _Count)
    {
        // Obtains raw storage for _Count ranges from arb; elements are constructed separately.
        CAzElRange* result = arb(_Count, null);
        return result;
    }

    internal static unsafe uint GetPairMaxSize(AzElRangePairVector* self)
    {
        // Upper bound on pair count, from GetPairMaxCount.
        uint result = GetPairMaxCount((NativeValueTypeD*)self);
        return result;
    }

    internal static unsafe void DestroyPairs(AzElRangePairVector* self, CAzElRangePair* _First, CAzElRangePair* _Last)
    {
        // Forwards to DestroyPairRange with self as the allocator.
        DestroyPairRange(_First, _Last, (NativeValueTypeD*)self);
    }

    internal static unsafe void DeallocatePairs(NativeValueTypeD* self, CAzElRangePair* _Ptr, uint count)
    {
        // Frees the block with delete, ignoring count.
        delete(_Ptr);
    }

    internal static unsafe CAzElRangePair* AllocatePairs(NativeValueTypeD* self, uint _Count)
    {
        // Raw storage for _Count pairs comes from arg.
        CAzElRangePair* result = arg(_Count, null);
        return result;
    }

    internal static unsafe uint GetRangeVectorMaxSize(RangeVectorVector* self)
    {
        // Upper bound on inner-vector count, from GetRangeVectorMaxCount.
        uint result = GetRangeVectorMaxCount((NativeValueTypeE*)self);
        return result;
    }

    internal static unsafe void DestroyRangeVectors(RangeVectorVector* self, AzElRangeVector* _First, AzElRangeVector* _Last)
    {
        // Forwards to DestroyRangeVectorRange with self as the allocator.
        DestroyRangeVectorRange(_First, _Last, (NativeValueTypeE*)self);
    }

    internal static unsafe void DeallocateRangeVectors(NativeValueTypeE* self, AzElRangeVector* _Ptr, uint count)
    {
        // Frees the block with delete, ignoring count.
        delete(_Ptr);
    }

    internal static unsafe AzElRangeVector* AllocateRangeVectors(NativeValueTypeE* self, uint _Count)
    {
        // Raw storage for _Count inner vectors comes from arl.
        AzElRangeVector* result = arl(_Count, null);
        return result;
    }

    internal static unsafe AzElRangeIteratorWrapper* InitAzElRangeIterator(AzElRangeIteratorWrapper* self, CAzElRange* _Ptr, _Container_base* _Pvector)
    {
        // The wrapper shares the iterator's layout, so it is initialized in place through the
        // bounds-checked routine.
        InitAzElRangeIteratorBounds((AzElRangeIterator*)self, _Ptr, _Pvector);
        return self;
    }

    internal static unsafe int GetAzElRangeIteratorDistance(AzElRangeIteratorWrapper* self, AzElRangeIterator* _Right)
    {
        // Reinterprets the wrapper as the base iterator to reuse its checked distance.
        int result = GetAzElRangeDistance((AzElRangeIterator*)self, _Right);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAzElRangeIteratorNotEqual(AzElRangeIterator* self, AzElRangeIterator* _Right)
    {
        // Negation of the checked equality, so a container mismatch is still reported.
        bool result = IsAzElRangeIteratorEqual(self, _Right) == false;
        return result;
    }

    internal static unsafe AzElRangePairIteratorWrapper* InitPairIterator(AzElRangePairIteratorWrapper* self, CAzElRangePair* _Ptr, _Container_base* _Pvector)
    {
        // Initializes the pair wrapper in place through the bounds-checked routine.
        InitPairIteratorBounds((AzElRangePairIterator*)self, _Ptr, _Pvector);
        return self;
    }

    internal static unsafe int GetPairIteratorDistance(AzElRangePairIteratorWrapper* self, AzElRangePairIterator* _Right)
    {
        // Checked distance in pair units.
        int result = GetPairDistance((AzElRangePairIterator*)self, _Right);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPairIteratorNotEqual(AzElRangePairIterator* self, AzElRangePairIterator* _Right)
    {
        // Negation of IsPairIteratorEqual.
        bool result = IsPairIteratorEqual(self, _Right) == false;
        return result;
    }

    internal static unsafe RangeVectorIteratorWrapper* InitRangeVectorIterator(RangeVectorIteratorWrapper* self, AzElRangeVector* _Ptr, _Container_base* _Pvector)
    {
        // Initializes the range-vector wrapper in place with bounds checking.
        InitRangeVectorIteratorBounds((RangeVectorIterator*)self, _Ptr, _Pvector);
        return self;
    }

    internal static unsafe int GetRangeVectorIteratorDistance(RangeVectorIteratorWrapper* self, RangeVectorIterator* _Right)
    {
        // Checked distance in inner-vector units.
        int result = GetRangeVectorDistance((RangeVectorIterator*)self, _Right);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRangeVectorIteratorNotEqual(RangeVectorIterator* self, RangeVectorIterator* _Right)
    {
        // Negation of IsRangeVectorIteratorEqual.
        bool result = IsRangeVectorIteratorEqual(self, _Right) == false;
        return result;
    }

    internal static unsafe uint GetAzElRangeMaxCount(NativeValueTypeC* self)
    {
        // 178956970 is 4294967295/24 rounded down, the largest count whose byte size, count*24,
        // still fits in 32 bits. The branch below always keeps this nonzero value.
        uint maxCount = 178956970U;
        uint clamped;
        if (0U < maxCount)
            clamped = maxCount;
        else
            clamped = 1U;
        uint result = clamped;
        return result;
    }

    internal static unsafe uint GetPairMaxCount(NativeValueTypeD* self)
    {
        // 89478485 is 4294967295/48 rounded down, the largest pair count whose byte size fits in
        // 32 bits.
        uint maxCount = 89478485U;
        uint clamped;
        if (0U < maxCount)
            clamped = maxCount;
        else
            clamped = 1U;
        uint result = clamped;
        return result;
    }

    internal static unsafe uint GetRangeVectorMaxCount(NativeValueTypeE* self)
    {
        // 268435455 is 4294967295/16 rounded down, for the 16-byte inner vectors.
        uint maxCount = 268435455U;
        uint clamped;
        if (0U < maxCount)
            clamped = maxCount;
        else
            clamped = 1U;
        uint result = clamped;
        return result;
    }

    internal static unsafe AzElRangeIteratorWrapper* AdvanceAzElRangeIterator(AzElRangeIteratorWrapper* self, int _Off)
    {
        // Moves the iterator by _Off elements through aqn and returns the same wrapper.
        aqn((AzElRangeIterator*)self, _Off);
        AzElRangeIteratorWrapper* result = self;
        return result;
    }

    internal static unsafe AzElRangeIterator* InitAzElRangeIteratorBounds(AzElRangeIterator* self, CAzElRange* _Ptr, _Container_base* _Pvector)
    {
        // The iterator base is reset before the new position is stored.
        ResetAzElRangeIteratorState((AzElRangeIteratorState*)self);
        // A null container, or a pointer outside [first, last) of that container, calls
        // _invalid_parameter_noinfo. The comparisons are unsigned and include last, so an end
        // iterator is accepted.
        if (_Pvector == null || (uint)(*(int*)((byte*)_Pvector + 4)) > (uint)_Ptr || (uint)_Ptr > (uint)(*(int*)((byte*)_Pvector + 8)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)self = (int)_Pvector;
        *(int*)((byte*)self + 4) = (int)_Ptr;
        return self;
    }

    internal static unsafe int GetAzElRangeDistance(AzElRangeIterator* self, AzElRangeIterator* _Right)
    {
        // Subtracting iterators needs both to name the same non-null container.
        if (*(int*)self == 0 || *(int*)self != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }

        // Byte difference over 24 gives elements; self 72 bytes past _Right gives 3, and the
        // result is negative when self comes first.
        int result = (*(int*)((byte*)self + 4) - *(int*)((byte*)_Right + 4)) / 24;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAzElRangeIteratorEqual(AzElRangeIterator* self, AzElRangeIterator* _Right)
    {
        // Same container check as for distances.
        if (*(int*)self == 0 || *(int*)self != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        int equal;
        // With matching containers, equality depends on the element pointer alone.
        if (*(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4))
            equal = 1;
        else
            equal = 0;
        bool result = equal != 0;
        return result;
    }

    internal static unsafe AzElRangePairIteratorWrapper* AdvancePairIterator(AzElRangePairIteratorWrapper* self, int _Off)
    {
        // Advances through aqo by _Off pairs.
        aqo((AzElRangePairIterator*)self, _Off);
        AzElRangePairIteratorWrapper* result = self;
        return result;
    }

    internal static unsafe AzElRangePairIterator* InitPairIteratorBounds(AzElRangePairIterator* self, CAzElRangePair* _Ptr, _Container_base* _Pvector)
    {
        // Resets the base, then validates and stores the position exactly as for range iterators.
        ResetPairIteratorState((AzElRangePairIteratorState*)self);
        // The pointer must lie within [first, last] of a non-null container.
        if (_Pvector == null || (uint)(*(int*)((byte*)_Pvector + 4)) > (uint)_Ptr || (uint)_Ptr > (uint)(*(int*)((byte*)_Pvector + 8)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)self = (int)_Pvector;
        *(int*)((byte*)self + 4) = (int)_Ptr;
        return self;
    }

    internal static unsafe int GetPairDistance(AzElRangePairIterator* self, AzElRangePairIterator* _Right)
    {
        // Both pair iterators must share a non-null container.
        if (*(int*)self == 0 || *(int*)self != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }

        // Divides the byte gap by 48; a 144-byte gap gives 3.
        int result = (*(int*)((byte*)self + 4) - *(int*)((byte*)_Right + 4)) / 48;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPairIteratorEqual(AzElRangePairIterator* self, AzElRangePairIterator* _Right)
    {
        // Container check before comparing positions.
        if (*(int*)self == 0 || *(int*)self != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }

        int equal;
        if (*(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4))
            equal = 1;
        else
            equal = 0;
        bool result = equal != 0;
        return result;
    }

    internal static unsafe RangeVectorIteratorWrapper* AdvanceRangeVectorIterator(RangeVectorIteratorWrapper* self, int _Off)
    {
        // Advances through aqp by _Off inner vectors.
        aqp((RangeVectorIterator*)self, _Off);
        RangeVectorIteratorWrapper* result = self;
        return result;
    }

    internal static unsafe RangeVectorIterator* InitRangeVectorIteratorBounds(RangeVectorIterator* self, AzElRangeVector* _Ptr, _Container_base* _Pvector)
    {
        // Same reset, bounds check and storage as the other iterator kinds.
        ResetRangeVectorIteratorState((RangeVectorIteratorState*)self);
        // Accepts positions from first up to and including last.
        if (_Pvector == null || (uint)(*(int*)((byte*)_Pvector + 4)) > (uint)_Ptr || (uint)_Ptr > (uint)(*(int*)((byte*)_Pvector + 8)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)self = (int)_Pvector;
        *(int*)((byte*)self + 4) = (int)_Ptr;
        return self;
    }

    internal static unsafe int GetRangeVectorDistance(RangeVectorIterator* self, RangeVectorIterator* _Right)
    {
        // Both iterators must refer to the same non-null outer vector.
        if (*(int*)self == 0 || *(int*)self != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }

        // Precedence makes this (a - b) >> 4. The arithmetic shift gives the exact quotient for
        // 16-byte multiples, so -32 bytes give -2.
        int result = *(int*)((byte*)self + 4) - *(int*)((byte*)_Right + 4) >> 4;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRangeVectorIteratorEqual(RangeVectorIterator* self, RangeVectorIterator* _Right)
    {
        // Container check before comparing positions.
        if (*(int*)self == 0 || *(int*)self != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }

        int equal;
        if (*(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4))
            equal = 1;
        else
            equal = 0;
        bool result = equal != 0;
        return result;
    }

    internal static unsafe AzElRangeIteratorState* ResetAzElRangeIteratorState(AzElRangeIteratorState* self)
    {
        // Every iterator kind clears its base through ResetIteratorBase before it gets a position.
        ResetIteratorBase((_Iterator_base*)self);
        return self;
    }

    internal static unsafe AzElRangePairIteratorState* ResetPairIteratorState(AzElRangePairIteratorState* self)
    {
        // Clears the pair iterator base.
        ResetIteratorBase((_Iterator_base*)self);
        return self;
    }

    internal static unsafe RangeVectorIteratorState* ResetRangeVectorIteratorState(RangeVectorIteratorState* self)
    {
        // Clears the range-vector iterator base.
        ResetIteratorBase((_Iterator_base*)self);
        return self;
    }

    internal static unsafe AzElRangeIterator* GetBeginAzElRangeIterator(AzElRangeVector* self, AzElRangeIterator* iterator)
    {
        // Like GetBeginIterator, but it fills a plain checked iterator instead of a wrapper.
        InitAzElRangeIteratorBounds(iterator, (CAzElRange*)*(int*)((byte*)self + 4), (_Container_base*)self);
        AzElRangeIterator* result = iterator;
        return result;
    }

    internal static unsafe AzElRangeIterator* GetEndAzElRangeIterator(AzElRangeVector* self, AzElRangeIterator* iterator)
    {
        // Plain checked iterator at the +8 last pointer.
        InitAzElRangeIteratorBounds(iterator, (CAzElRange*)*(int*)((byte*)self + 8), (_Container_base*)self);
        AzElRangeIterator* result = iterator;
        return result;
    }

    internal static unsafe CAzElRange* FindAzElRange(AzElRangeVector* self, CAzElRange* _First, CAzElRange* _Last, CAzElRange* _Ptr)
    {
        // Forwards the range, target pointer and self as allocator to asc and returns its result
        // unchanged.
        CAzElRange* result = asc(_First, _Last, _Ptr, (NativeValueTypeC*)self);
        return result;
    }

    internal static unsafe CAzElRangePair* FindPairRange(AzElRangePairVector* self, CAzElRangePair* _First, CAzElRangePair* _Last, CAzElRangePair* _Ptr)
    {
        // Forwards to asg with self as the pair allocator.
        CAzElRangePair* result = asg(_First, _Last, _Ptr, (NativeValueTypeD*)self);
        return result;
    }

    internal static unsafe AzElRangeVector* FindRangeVector(RangeVectorVector* self, AzElRangeVector* _First, AzElRangeVector* _Last, AzElRangeVector* _Ptr)
    {
        // Forwards to ask with self as the outer-vector allocator.
        AzElRangeVector* result = ask(_First, _Last, _Ptr, (NativeValueTypeE*)self);
        return result;
    }

    internal static unsafe CAzElRange* CopyAzElRanges(AzElRangeVector* self, AzElRangeIterator _First, AzElRangeIterator _Last, CAzElRange* _Ptr)
    {
        // The iterators are passed by value to aso along with the destination and self as
        // allocator.
        CAzElRange* result = aso(_First, _Last, _Ptr, (NativeValueTypeC*)self);
        return result;
    }

    internal static unsafe CAzElRange* GetUncheckedAzElRangeBase(CAzElRange** _It)
    {
        CAzElRange* result;
        _Unchanged_checked_iterator_base_type_tag tag = default;
        // Unwraps the raw range pointer through UnwrapRangeIterator, using a default tag to pick
        // the overload.
        result = UnwrapRangeIterator(_It, tag);
        return result;
    }

    internal static unsafe random_access_iterator_tag* GetAzElRangeRandomAccessTag(random_access_iterator_tag* category, CAzElRange** first, CAzElRange** last)
    {
        // Returns the category pointer unchanged, for overload dispatch only.
        random_access_iterator_tag* result = category;
        return result;
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag GetAzElRangeNonscalarTag(CAzElRange** first, CAzElRange** last)
    {
        // A default tag marks range records as non-scalar, so element-wise overloads are chosen.
        _Nonscalar_ptr_iterator_tag result, tag = default;
        result = tag;
        return result;
    }

    internal static unsafe CAzElRangePair* GetUncheckedPairBase(CAzElRangePair** _It)
    {
        CAzElRangePair* result;
        _Unchanged_checked_iterator_base_type_tag tag = default;
        // Unwraps the raw pair pointer through UnwrapRangePairIterator.
        result = UnwrapRangePairIterator(_It, tag);
        return result;
    }

    internal static unsafe random_access_iterator_tag* GetPairRandomAccessTag(random_access_iterator_tag* category, CAzElRangePair** first, CAzElRangePair** last)
    {
        // Returns the category pointer unchanged.
        random_access_iterator_tag* result = category;
        return result;
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag GetPairNonscalarTag(CAzElRangePair** first, CAzElRangePair** last)
    {
        // Marks pairs as non-scalar for overload selection.
        _Nonscalar_ptr_iterator_tag result, tag = default;
        result = tag;
        return result;
    }

    internal static unsafe AzElRangeVector* GetUncheckedRangeVectorBase(AzElRangeVector** _It)
    {
        AzElRangeVector* result;
        _Unchanged_checked_iterator_base_type_tag tag = default;
        // Unwraps the raw inner-vector pointer through UnwrapItemIterator.
        result = UnwrapItemIterator(_It, tag);
        return result;
    }

    internal static unsafe random_access_iterator_tag* GetRangeVectorRandomAccessTag(random_access_iterator_tag* category, AzElRangeVector** first, AzElRangeVector** last)
    {
        // Returns the category pointer unchanged.
        random_access_iterator_tag* result = category;
        return result;
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag GetRangeVectorNonscalarTag(AzElRangeVector** first, AzElRangeVector** last)
    {
        // Marks inner vectors as non-scalar for overload selection.
        _Nonscalar_ptr_iterator_tag result, tag = default;
        result = tag;
        return result;
    }

    internal static unsafe void DestroyAzElRangeRange(CAzElRange* _First, CAzElRange* _Last, NativeValueTypeC* _Al, _Nonscalar_ptr_iterator_tag iteratorTag)
    {
        // Destroys each 24-byte range in turn through DestroyRangeAt; an empty range does nothing
        // and the storage is not freed.
        while (_First != _Last)
        {
            DestroyRangeAt(_Al, _First);
            _First = (CAzElRange*)((byte*)_First + 24);
        }
    }

    internal static unsafe _Undefined_move_tag GetAzElRangeMoveTag(CAzElRange** iterator)
    {
        // A default move tag, used only to pick an overload.
        _Undefined_move_tag result, tag = default;
        result = tag;
        return result;
    }

    internal static unsafe void DestroyPairRange(CAzElRangePair* _First, CAzElRangePair* _Last, NativeValueTypeD* _Al, _Nonscalar_ptr_iterator_tag iteratorTag)
    {
        // Destroys each 48-byte pair through DestroyRangePairAt, stopping at _Last.
        while (_First != _Last)
        {
            DestroyRangePairAt(_Al, _First);
            _First = (CAzElRangePair*)((byte*)_First + 48);
        }
    }

    internal static unsafe _Undefined_move_tag GetPairMoveTag(CAzElRangePair** iterator)
    {
        // A default move tag for pairs, used only to pick an overload.
        _Undefined_move_tag result, tag = default;
        result = tag;
        return result;
    }

    internal static unsafe void DestroyRangeVectorRange(AzElRangeVector* _First, AzElRangeVector* _Last, NativeValueTypeE* _Al, _Nonscalar_ptr_iterator_tag iteratorTag)
    {
        // Destroys each 16-byte inner vector through DestroyItemAt, which can release that
        // vector's own storage.
        while (_First != _Last)
        {
            DestroyItemAt(_Al, _First);
            _First = (AzElRangeVector*)((byte*)_First + 16);
        }
    }

    /// <summary>
    /// Copy-assigns *_Val into every already-constructed inner vector in [_First, _Last); an empty
    /// range is left untouched.
    /// </summary>
    internal static unsafe void FillRangeVectors(AzElRangeVector* _First, AzElRangeVector* _Last, AzElRangeVector* _Val)
    {
        while (_First != _Last)
        {
            // Each slot gets its own copy through CopyAssignRange rather than sharing _Val's
            // storage.
            CopyAssignRange(_First, _Val);
            _First = (AzElRangeVector*)((byte*)_First + 16);
        }
    }
}
