internal partial class Module1
{
	/// <summary>
	/// Native handler called by the checked iterator routines below whenever an iterator has a null
	/// or mismatched container, or an element pointer outside its container's [first, last] span.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	public static extern void _invalid_parameter_noinfo();

	/// <summary>
	/// Native release of a heap block. DeallocateItems, DeallocateTarget, FreeTargetStorage and
	/// FreeSettingStorage call it only when bit 0 of their flags is set; the two description
	/// deallocators call it every time.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	public unsafe static extern void delete(void* p0);

	/// <summary>
	/// StdCall import that returns the string manager; GetStringManager is its only caller here.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
	[global::System.Security.SuppressUnmanagedCodeSecurity]
	[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	public unsafe static extern global::ATL.IAtlStringMgr* AfxGetStringManager();

	/// <summary>
	/// The result exists only as a dispatch tag for picking an overload, so the iterator argument
	/// is never read and the returned value carries no data.
	/// </summary>
	internal unsafe static std._Swap_move_tag CopySwapTag(global::AzElRangeVector** iterator)
	{
		std._Swap_move_tag tag = default(std._Swap_move_tag);
		return tag;
	}

	/// <summary>
	/// Assigns the CAzElRange contents of _Right to vector and returns vector. Both vectors hold
	/// 32-bit pointers: first at +4, last at +8, end of capacity at +12, with 24-byte elements. The
	/// branch taken depends on how the source size compares with the destination's size and
	/// capacity.
	/// </summary>
	internal unsafe static global::AzElRangeVector* CopyAssignRange(global::AzElRangeVector* vector, global::AzElRangeVector* @_Right)
	{
		// Skipping self-assignment matters: the last branch would otherwise destroy and free the
		// source's own storage before copying from it.
		if (vector != @_Right)
		{
			// An empty source only erases the destination's elements, and its allocated capacity
			// is left alone.
			if (global::Module1.GetAzElRangeSize(@_Right) == 0)
			{
				global::Module1.EraseAzElRanges(vector);
			}
			else if (global::Module1.GetAzElRangeSize(@_Right) <= global::Module1.GetAzElRangeSize(vector))
			{
				// Source fits within the live elements: assign over the first n slots, then
				// destroy the surplus tail [ptr, last). For example, with 5 live elements and a
				// 3-element source, 3 are assigned, 2 destroyed, and last becomes first + 72.
				ClrInterfaceCPP.CAzElRange* ptr = global::Module1.CopyAzElRanges((ClrInterfaceCPP.CAzElRange*)(*(int*)((long)@_Right + 4L)), (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)@_Right + 8L)), (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)vector + 4L)));
				// ptr is one past the last assigned slot, so only the leftover old elements are
				// destroyed before last is pulled back to first + size * 24.
				global::Module1.DestroyAzElRanges(vector, ptr, (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)vector + 8L)));
				*(int*)((long)vector + 8L) = *(int*)((long)vector + 4L) + checked((int)unchecked(global::Module1.GetAzElRangeSize(@_Right) * 24u));
			}
			else if (global::Module1.GetAzElRangeSize(@_Right) <= global::Module1.GetAzElRangeCount(vector))
			{
				// Source exceeds the live size but fits the capacity. It is split at middle =
				// source first + destSize * 24. Example: dest size 2, capacity 6, source size 4
				// gives middle = source first + 48. Two elements are assigned over live slots, two
				// are constructed into raw space, and last ends at first + 96.
				ClrInterfaceCPP.CAzElRange* middle = (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)@_Right + 4L) + checked((int)unchecked(global::Module1.GetAzElRangeSize(vector) * 24u)));
				// Assignment covers only the slots that already hold objects; the rest are built
				// by CopyRangesWithAllocator starting at the old last, and its returned end
				// becomes the new last.
				global::Module1.CopyAzElRanges((ClrInterfaceCPP.CAzElRange*)(*(int*)((long)@_Right + 4L)), middle, (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)vector + 4L)));
				*(int*)((long)vector + 8L) = (int)global::Module1.CopyRangesWithAllocator(vector, middle, (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)@_Right + 8L)), (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)vector + 8L)));
			}
			else
			{
				// Source exceeds capacity, so the old buffer is torn down completely. The check
				// skips this when no buffer was ever allocated.
				if (*(int*)((long)vector + 4L) != 0)
				{
					global::Module1.DestroyAzElRanges(vector, (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)vector + 4L)), (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)vector + 8L)));
					// The count handed to the deallocator is the full capacity, (end - first) /
					// 24, not the live size, because the whole original block is released.
					global::Module1.DeallocateAzElRanges((global::NativeValueTypeC*)vector, (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)vector + 4L)), checked((uint)unchecked(((*(int*)((long)vector + 12L)) - *(int*)((long)vector + 4L)) / 24)));
				}
				// ReserveAzElRanges allocates room for exactly the source's size; the copy runs
				// only when it reports success, and the end of the copied elements becomes last.
				if (global::Module1.ReserveAzElRanges(vector, global::Module1.GetAzElRangeSize(@_Right)))
				{
					*(int*)((long)vector + 8L) = (int)global::Module1.CopyRangesWithAllocator(vector, (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)@_Right + 4L)), (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)@_Right + 8L)), (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)vector + 4L)));
				}
			}
		}
		// Returning the destination lets calls chain the way an assignment operator does.
		global::AzElRangeVector* result = vector;
		return result;
	}

	/// <summary>
	/// Allocator-style hook: the allocator argument is ignored, and the value is constructed in
	/// place at _Ptr from _Val.
	/// </summary>
	internal unsafe static void ConstructRangeAt(global::NativeValueTypeC* allocator, ClrInterfaceCPP.CAzElRange* @_Ptr, ClrInterfaceCPP.CAzElRange* @_Val)
	{
		global::Module1.ConstructAzElRange(@_Ptr, @_Val);
	}

	/// <summary>
	/// Allocator-style destroy that forwards to DestroyRange, which has no effect, so destroying a
	/// CAzElRange needs no cleanup.
	/// </summary>
	internal unsafe static void DestroyRangeAt(global::NativeValueTypeC* allocator, ClrInterfaceCPP.CAzElRange* @_Ptr)
	{
		global::Module1.DestroyRange(@_Ptr);
	}

	/// <summary>
	/// Constructs a CAzElRangePair in place from _Val; the allocator argument is not used.
	/// </summary>
	internal unsafe static void ConstructRangePairAt(global::NativeValueTypeD* allocator, ClrInterfaceCPP.CAzElRangePair* @_Ptr, ClrInterfaceCPP.CAzElRangePair* @_Val)
	{
		global::Module1.ConstructAzElRangePair(@_Ptr, @_Val);
	}

	/// <summary>
	/// Forwards to DestroyRangePair, whose body is empty.
	/// </summary>
	internal unsafe static void DestroyRangePairAt(global::NativeValueTypeD* allocator, ClrInterfaceCPP.CAzElRangePair* @_Ptr)
	{
		global::Module1.DestroyRangePair(@_Ptr);
	}

	/// <summary>
	/// Copy-constructs a whole AzElRangeVector at _Ptr from _Val; the allocator argument is not
	/// used.
	/// </summary>
	internal unsafe static void ConstructItemAt(global::NativeValueTypeE* allocator, global::AzElRangeVector* @_Ptr, global::AzElRangeVector* @_Val)
	{
		global::Module1.ConstructAzElRangeVector(@_Ptr, @_Val);
	}

	/// <summary>
	/// Destroying an item clears its elements through DestroyItem but leaves the 16-byte vector
	/// object itself in place.
	/// </summary>
	internal unsafe static void DestroyItemAt(global::NativeValueTypeE* allocator, global::AzElRangeVector* @_Ptr)
	{
		global::Module1.DestroyItem(@_Ptr);
	}

	/// <summary>
	/// A raw pointer iterator is its own base: the function just reads the 32-bit pointer stored at
	/// _It.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRange* UnwrapRangeIterator(ClrInterfaceCPP.CAzElRange** @_It, std._Unchanged_checked_iterator_base_type_tag tag)
	{
		ClrInterfaceCPP.CAzElRange* result = (ClrInterfaceCPP.CAzElRange*)(*(int*)@_It);
		return result;
	}

	internal unsafe static ClrInterfaceCPP.CAzElRangePair* UnwrapRangePairIterator(ClrInterfaceCPP.CAzElRangePair** @_It, std._Unchanged_checked_iterator_base_type_tag tag)
	{
		ClrInterfaceCPP.CAzElRangePair* result = (ClrInterfaceCPP.CAzElRangePair*)(*(int*)@_It);
		return result;
	}

	internal unsafe static global::AzElRangeVector* UnwrapItemIterator(global::AzElRangeVector** @_It, std._Unchanged_checked_iterator_base_type_tag tag)
	{
		global::AzElRangeVector* result = (global::AzElRangeVector*)(*(int*)@_It);
		return result;
	}

	/// <summary>
	/// Assigns each 16-byte AzElRangeVector from [_First, _Last) onto _Dest in ascending order
	/// using CopyAssignRange, and returns one past the last written slot. Forward order suits
	/// overlapping ranges where the destination starts below the source.
	/// </summary>
	internal unsafe static global::AzElRangeVector* CopyItemsForward(global::AzElRangeVector* @_First, global::AzElRangeVector* @_Last, global::AzElRangeVector* @_Dest, global::std.forward_iterator_tag category, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		while (@_First != @_Last)
		{
			global::Module1.CopyAssignRange(@_Dest, @_First);
			@_Dest = (global::AzElRangeVector*)((long)@_Dest + 16L);
			@_First = (global::AzElRangeVector*)((long)@_First + 16L);
		}
		global::AzElRangeVector* result = @_Dest;
		return result;
	}

	/// <summary>
	/// Constructs copies into uninitialized memory at _Dest and returns the end of the constructed
	/// run; the tag arguments only select this overload.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRange* CopyRangesForward(ClrInterfaceCPP.CAzElRange* @_First, ClrInterfaceCPP.CAzElRange* @_Last, ClrInterfaceCPP.CAzElRange* @_Dest, global::NativeValueTypeC* allocator, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		ClrInterfaceCPP.CAzElRange* result = global::Module1.UninitializedCopyAzElRanges(@_First, @_Last, @_Dest, allocator);
		return result;
	}

	/// <summary>
	/// Same as CopyRangesForward, for CAzElRangePair elements.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRangePair* CopyRangePairsForward(ClrInterfaceCPP.CAzElRangePair* @_First, ClrInterfaceCPP.CAzElRangePair* @_Last, ClrInterfaceCPP.CAzElRangePair* @_Dest, global::NativeValueTypeD* allocator, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		ClrInterfaceCPP.CAzElRangePair* result = global::Module1.UninitializedCopyAzElRangePairs(@_First, @_Last, @_Dest, allocator);
		return result;
	}

	/// <summary>
	/// Walks from the end toward the start, swapping each item into its destination through
	/// MoveAssignItem, so each source slot takes the destination's former contents. Example: three
	/// items at A, A+16, A+32 with _Dest = A+64 shift up one slot. The first swap is A+32 into
	/// A+48, and the function returns A+16.
	/// </summary>
	internal unsafe static global::AzElRangeVector* CopyItemsBackward(global::AzElRangeVector* @_First, global::AzElRangeVector* @_Last, global::AzElRangeVector* @_Dest, global::std.forward_iterator_tag category, std._Swap_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		while (@_First != @_Last)
		{
			@_Last = (global::AzElRangeVector*)((long)@_Last - 16L);
			@_Dest = (global::AzElRangeVector*)((long)@_Dest - 16L);
			global::Module1.MoveAssignItem(@_Dest, @_Last);
		}
		global::AzElRangeVector* result = @_Dest;
		return result;
	}

	/// <summary>
	/// Extracts the raw element pointer from a checked iterator by dispatching through
	/// UnwrapIterator with the different-base tag.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRange* GetChainBeginIterator(global::AzElRangeIterator* iterator)
	{
		std._Different_checked_iterator_base_type_tag parameter = default(std._Different_checked_iterator_base_type_tag);
		ClrInterfaceCPP.CAzElRange* result = global::Module1.UnwrapIterator(iterator, parameter);
		return result;
	}

	/// <summary>
	/// Returns an empty category tag; neither argument is read.
	/// </summary>
	internal unsafe static std._Nonscalar_ptr_iterator_tag GetIteratorTag(global::AzElRangeIterator* iterator, ClrInterfaceCPP.CAzElRange** range)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// The vector pointer doubles as the allocator argument. Elements from [_First, _Last) are
	/// constructed in raw memory at _Ptr, and the returned pointer, one past the last built
	/// element, is what callers store as the new last.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRange* CopyRangesWithAllocator(global::AzElRangeVector* vector, ClrInterfaceCPP.CAzElRange* @_First, ClrInterfaceCPP.CAzElRange* @_Last, ClrInterfaceCPP.CAzElRange* @_Ptr)
	{
		ClrInterfaceCPP.CAzElRange* result = global::Module1.UninitializedCopyAzElRanges(@_First, @_Last, @_Ptr, (global::NativeValueTypeC*)vector);
		return result;
	}

	/// <summary>
	/// Empty body: a CAzElRange needs no destruction step.
	/// </summary>
	internal unsafe static void DestroyRange(ClrInterfaceCPP.CAzElRange* @_Ptr)
	{
	}

	/// <summary>
	/// Empty body: a CAzElRangePair needs no destruction step.
	/// </summary>
	internal unsafe static void DestroyRangePair(ClrInterfaceCPP.CAzElRangePair* @_Ptr)
	{
	}

	/// <summary>
	/// Flags 0 means clear only: the vector's elements are released, but the vector's own memory is
	/// not deleted.
	/// </summary>
	internal unsafe static void DestroyItem(global::AzElRangeVector* @_Ptr)
	{
		global::Module1.DeallocateItems(@_Ptr, 0u);
	}

	/// <summary>
	/// Clears the vector's elements, then deletes the vector object only when bit 0 of flags is
	/// set. The pointer is returned either way, and after a delete it no longer refers to live
	/// memory.
	/// </summary>
	internal unsafe static void* DeallocateItems(global::AzElRangeVector* vector, uint flags)
	{
		global::Module1.ClearAzElRanges(vector);
		if ((flags & 1u) != 0)
		{
			global::Module1.delete((void*)vector);
		}
		void* result = (void*)vector;
		return result;
	}

	/// <summary>
	/// Move assignment is a swap, so it costs the same regardless of size, and _Right ends up
	/// holding what _Left held.
	/// </summary>
	internal unsafe static void MoveAssignItem(global::AzElRangeVector* @_Left, global::AzElRangeVector* @_Right)
	{
		global::Module1.SwapAzElRangeVectors(@_Left, @_Right);
	}

	/// <summary>
	/// Reads the current element pointer from a checked iterator.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRange* UnwrapIterator(global::AzElRangeIterator* @_It, std._Different_checked_iterator_base_type_tag tag)
	{
		ClrInterfaceCPP.CAzElRange* result = global::Module1.GetIteratorCurrent(@_It);
		return result;
	}

	/// <summary>
	/// A checked iterator keeps its container pointer at offset 0 and its element pointer at offset
	/// 4; only the latter is read.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CAzElRange* GetIteratorCurrent(global::AzElRangeIterator* iterator)
	{
		ClrInterfaceCPP.CAzElRange* result = (ClrInterfaceCPP.CAzElRange*)(*(int*)((long)iterator + 4L));
		return result;
	}

	/// <summary>
	/// Every pair of allocators compares equal, so callers that branch on this always take the
	/// equal-allocator path.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsAllocatorEqual(global::NativeValueTypeC* left, global::NativeValueTypeC* right)
	{
		bool result = true;
		return result;
	}

	/// <summary>
	/// Swaps two 32-bit element pointers in place through a saved copy of the left value.
	/// </summary>
	internal unsafe static void SwapRangePointers(ClrInterfaceCPP.CAzElRange** @_Left, ClrInterfaceCPP.CAzElRange** @_Right)
	{
		ClrInterfaceCPP.CAzElRange* previous = (ClrInterfaceCPP.CAzElRange*)(*(int*)@_Left);
		*(int*)@_Left = *(int*)@_Right;
		*(int*)@_Right = (int)previous;
	}

	/// <summary>
	/// Thin wrapper that returns whatever AfxGetStringManager yields.
	/// </summary>
	internal unsafe static ATL.IAtlStringMgr* GetStringManager()
	{
		ATL.IAtlStringMgr* result = global::Module1.AfxGetStringManager();
		return result;
	}

	/// <summary>
	/// Writes the worker pointer into the first 4 bytes of the catalog and returns the catalog, so
	/// the call can be chained.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CTargetCatalog* AssignWorkerPointer(ClrInterfaceCPP.CTargetCatalog* catalog, ClrInterfaceCPP.CWorker* pWorker)
	{
		*(int*)catalog = (int)pWorker;
		return catalog;
	}

	/// <summary>
	/// A null target is ignored. Otherwise DeallocateTarget is called with flags 1, which both
	/// tears the target down and deletes it; its return value is not kept.
	/// </summary>
	internal unsafe static void ReleaseTarget(ClrInterfaceCPP.CTarget* pTarget)
	{
		if (pTarget != null)
		{
			ClrInterfaceCPP.CTarget* ptr = pTarget;
			void* result;
			if (ptr != null)
			{
				result = global::Module1.DeallocateTarget(ptr, 1u);
			}
			else
			{
				result = null;
			}
		}
	}

	/// <summary>
	/// Releases the target's worker first and only then deletes the target when bit 0 is set, so
	/// the worker is never reached through freed memory.
	/// </summary>
	internal unsafe static void* DeallocateTarget(ClrInterfaceCPP.CTarget* target, uint flags)
	{
		global::Module1.ReleaseTargetWorker(target);
		if ((flags & 1u) != 0)
		{
			global::Module1.delete((void*)target);
		}
		void* result = (void*)target;
		return result;
	}

	/// <summary>
	/// Capacity in elements, (end - first) / 56, or 0 when no buffer exists. Example: first 0x1000
	/// and end 0x10E0 span 224 bytes, giving 4.
	/// </summary>
	internal unsafe static uint GetTargetDescriptionCount(global::std.TargetDescriptionVector* vector)
	{
		uint result = (uint)checked(((*(int*)((long)vector + 4L)) == 0) ? 0 : (unchecked((*(int*)((long)vector + 12L)) - *(int*)((long)vector + 4L)) / 56));
		return result;
	}

	/// <summary>
	/// Builds a checked iterator at first, tied to this vector so later comparisons can confirm
	/// both iterators share a container.
	/// </summary>
	internal unsafe static global::std.TargetDescriptionIterator* BeginTargetDescriptions(global::std.TargetDescriptionVector* vector, global::std.TargetDescriptionIterator* iterator)
	{
		global::Module1.MakeTargetDescriptionIterator(iterator, (ClrInterfaceCPP.CTargetDescription*)(*(int*)((long)vector + 4L)), (global::std._Container_base*)vector);
		return iterator;
	}

	/// <summary>
	/// Builds the end iterator from last (+8). InitTargetIterator accepts last as a position, since
	/// its bound is inclusive.
	/// </summary>
	internal unsafe static global::std.TargetDescriptionIterator* EndTargetDescriptions(global::std.TargetDescriptionVector* vector, global::std.TargetDescriptionIterator* iterator)
	{
		global::Module1.MakeTargetDescriptionIterator(iterator, (ClrInterfaceCPP.CTargetDescription*)(*(int*)((long)vector + 8L)), (global::std._Container_base*)vector);
		return iterator;
	}

	/// <summary>
	/// Live element count, (last - first) / 56, unlike GetTargetDescriptionCount, which measures to
	/// the capacity end at +12.
	/// </summary>
	internal unsafe static uint GetTargetDescriptionSize(global::std.TargetDescriptionVector* vector)
	{
		uint result = (uint)checked(((*(int*)((long)vector + 4L)) == 0) ? 0 : (unchecked((*(int*)((long)vector + 8L)) - *(int*)((long)vector + 4L)) / 56));
		return result;
	}

	/// <summary>
	/// Constructs _Count copies of _Val in raw memory at _Ptr and returns the address just past
	/// them. For example, a count of 3 returns _Ptr + 168.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CTargetDescription* FillTargetDescriptions(global::std.TargetDescriptionVector* vector, ClrInterfaceCPP.CTargetDescription* @_Ptr, uint @_Count, ClrInterfaceCPP.CTargetDescription* @_Val)
	{
		global::Module1.UninitializedFillTargetDescriptions(@_Ptr, @_Count, @_Val, (global::std.TargetDescriptionAllocator*)vector);
		ClrInterfaceCPP.CTargetDescription* result = (ClrInterfaceCPP.CTargetDescription*)((long)@_Ptr + (int)(@_Count * 56u));
		return result;
	}

	/// <summary>
	/// Capacity in 56-byte CSettingDescription elements, 0 when first is null.
	/// </summary>
	internal unsafe static uint GetSettingDescriptionCount(global::std.SettingDescriptionVector* vector)
	{
		uint result = (uint)checked(((*(int*)((long)vector + 4L)) == 0) ? 0 : (unchecked((*(int*)((long)vector + 12L)) - *(int*)((long)vector + 4L)) / 56));
		return result;
	}

	/// <summary>
	/// Begin iterator for the setting vector, bound to that vector for later checks.
	/// </summary>
	internal unsafe static global::std.SettingDescriptionIterator* BeginSettingDescriptions(global::std.SettingDescriptionVector* vector, global::std.SettingDescriptionIterator* iterator)
	{
		global::Module1.MakeSettingDescriptionIterator(iterator, (ClrInterfaceCPP.CSettingDescription*)(*(int*)((long)vector + 4L)), (global::std._Container_base*)vector);
		return iterator;
	}

	/// <summary>
	/// End iterator built from the vector's last pointer.
	/// </summary>
	internal unsafe static global::std.SettingDescriptionIterator* EndSettingDescriptions(global::std.SettingDescriptionVector* vector, global::std.SettingDescriptionIterator* iterator)
	{
		global::Module1.MakeSettingDescriptionIterator(iterator, (ClrInterfaceCPP.CSettingDescription*)(*(int*)((long)vector + 8L)), (global::std._Container_base*)vector);
		return iterator;
	}

	/// <summary>
	/// Live setting count, (last - first) / 56.
	/// </summary>
	internal unsafe static uint GetSettingDescriptionSize(global::std.SettingDescriptionVector* vector)
	{
		uint result = (uint)checked(((*(int*)((long)vector + 4L)) == 0) ? 0 : (unchecked((*(int*)((long)vector + 8L)) - *(int*)((long)vector + 4L)) / 56));
		return result;
	}

	/// <summary>
	/// Constructs _Count copies of _Val starting at _Ptr and returns _Ptr + _Count * 56.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CSettingDescription* FillSettingDescriptions(global::std.SettingDescriptionVector* vector, ClrInterfaceCPP.CSettingDescription* @_Ptr, uint @_Count, ClrInterfaceCPP.CSettingDescription* @_Val)
	{
		global::Module1.UninitializedFillSettingDescriptions(@_Ptr, @_Count, @_Val, (global::std.SettingDescriptionAllocator*)vector);
		ClrInterfaceCPP.CSettingDescription* result = (ClrInterfaceCPP.CSettingDescription*)((long)@_Ptr + (int)(@_Count * 56u));
		return result;
	}

	/// <summary>
	/// Destroys each target description in [_First, _Last), passing the vector as its allocator.
	/// </summary>
	internal unsafe static void DestroyTargetDescriptionRange(global::std.TargetDescriptionVector* vector, ClrInterfaceCPP.CTargetDescription* @_First, ClrInterfaceCPP.CTargetDescription* @_Last)
	{
		global::Module1.DestroyTargetRange(@_First, @_Last, (global::std.TargetDescriptionAllocator*)vector);
	}

	/// <summary>
	/// Destroys each setting description in [_First, _Last), passing the vector as its allocator.
	/// </summary>
	internal unsafe static void DestroySettingDescriptionRange(global::std.SettingDescriptionVector* vector, ClrInterfaceCPP.CSettingDescription* @_First, ClrInterfaceCPP.CSettingDescription* @_Last)
	{
		global::Module1.DestroySettingRange(@_First, @_Last, (global::std.SettingDescriptionAllocator*)vector);
	}

	/// <summary>
	/// Initialises the iterator through the const-iterator path, which performs the range check,
	/// and returns it for chaining.
	/// </summary>
	internal unsafe static global::std.TargetDescriptionIterator* MakeTargetDescriptionIterator(global::std.TargetDescriptionIterator* iterator, ClrInterfaceCPP.CTargetDescription* @_Ptr, global::std._Container_base* @_Pvector)
	{
		global::Module1.InitTargetIterator((global::std.TargetDescriptionConstIterator*)iterator, @_Ptr, @_Pvector);
		return iterator;
	}

	/// <summary>
	/// Signed element distance between two target iterators; both must belong to the same non-null
	/// container.
	/// </summary>
	internal unsafe static int GetTargetIteratorDistance(global::std.TargetDescriptionIterator* iterator, global::std.TargetDescriptionConstIterator* @_Right)
	{
		int result = global::Module1.GetTargetIteratorDifference((global::std.TargetDescriptionConstIterator*)iterator, @_Right);
		return result;
	}

	/// <summary>
	/// Negates TargetIteratorsEqual, so the same container check applies before the comparison.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool AreTargetIteratorsNotEqual(global::std.TargetDescriptionConstIterator* iterator, global::std.TargetDescriptionConstIterator* @_Right)
	{
		bool result = !global::Module1.TargetIteratorsEqual(iterator, @_Right);
		return result;
	}

	/// <summary>
	/// Setting counterpart of MakeTargetDescriptionIterator.
	/// </summary>
	internal unsafe static global::std.SettingDescriptionIterator* MakeSettingDescriptionIterator(global::std.SettingDescriptionIterator* iterator, ClrInterfaceCPP.CSettingDescription* @_Ptr, global::std._Container_base* @_Pvector)
	{
		global::Module1.InitSettingIterator((global::std.SettingDescriptionConstIterator*)iterator, @_Ptr, @_Pvector);
		return iterator;
	}

	/// <summary>
	/// Signed element distance between two setting iterators.
	/// </summary>
	internal unsafe static int GetSettingIteratorDistance(global::std.SettingDescriptionIterator* iterator, global::std.SettingDescriptionConstIterator* @_Right)
	{
		int result = global::Module1.GetSettingIteratorDifference((global::std.SettingDescriptionConstIterator*)iterator, @_Right);
		return result;
	}

	/// <summary>
	/// Negates SettingIteratorsEqual, including its container check.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool AreSettingIteratorsNotEqual(global::std.SettingDescriptionConstIterator* iterator, global::std.SettingDescriptionConstIterator* @_Right)
	{
		bool result = !global::Module1.SettingIteratorsEqual(iterator, @_Right);
		return result;
	}

	/// <summary>
	/// The vector is reinterpreted as its allocator to get the largest element count.
	/// </summary>
	internal unsafe static uint GetTargetDescriptionMaxSize(global::std.TargetDescriptionVector* vector)
	{
		uint result = global::Module1.GetTargetMaxSize((global::std.TargetDescriptionAllocator*)vector);
		return result;
	}

	/// <summary>
	/// Frees the block; the count is not needed because delete releases the whole allocation.
	/// </summary>
	internal unsafe static void DeallocateTargetDescriptions(global::std.TargetDescriptionAllocator* allocator, ClrInterfaceCPP.CTargetDescription* @_Ptr, uint count)
	{
		global::Module1.delete((void*)@_Ptr);
	}

	/// <summary>
	/// Requests a buffer of _Count elements; the null second argument acts only as a type hint.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CTargetDescription* AllocateTargetDescriptions(global::std.TargetDescriptionAllocator* allocator, uint @_Count)
	{
		ClrInterfaceCPP.CTargetDescription* result = global::Module1.AllocateTargetDescriptionBuffer(@_Count, (ClrInterfaceCPP.CTargetDescription*)null);
		return result;
	}

	/// <summary>
	/// Largest setting element count, taken from the allocator view of the vector.
	/// </summary>
	internal unsafe static uint GetSettingDescriptionMaxSize(global::std.SettingDescriptionVector* vector)
	{
		uint result = global::Module1.GetSettingMaxSize((global::std.SettingDescriptionAllocator*)vector);
		return result;
	}

	/// <summary>
	/// Frees the setting buffer; the count is ignored.
	/// </summary>
	internal unsafe static void DeallocateSettingDescriptions(global::std.SettingDescriptionAllocator* allocator, ClrInterfaceCPP.CSettingDescription* @_Ptr, uint count)
	{
		global::Module1.delete((void*)@_Ptr);
	}

	/// <summary>
	/// Allocates room for _Count setting descriptions.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CSettingDescription* AllocateSettingDescriptions(global::std.SettingDescriptionAllocator* allocator, uint @_Count)
	{
		ClrInterfaceCPP.CSettingDescription* result = global::Module1.AllocateSettingDescriptionBuffer(@_Count, (ClrInterfaceCPP.CSettingDescription*)null);
		return result;
	}

	/// <summary>
	/// Moves the iterator by _Off elements (negative moves back) through the const-iterator routine
	/// and returns the same iterator.
	/// </summary>
	internal unsafe static global::std.TargetDescriptionIterator* OffsetTargetIterator(global::std.TargetDescriptionIterator* iterator, int @_Off)
	{
		global::Module1.AdvanceTargetIterator((global::std.TargetDescriptionConstIterator*)iterator, @_Off);
		global::std.TargetDescriptionIterator* result = iterator;
		return result;
	}

	/// <summary>
	/// Resets the iterator base, then requires a non-null container with first &lt;= _Ptr &lt;=
	/// last. The inclusive upper bound lets the end iterator pass, and unsigned comparison treats
	/// addresses as 32-bit values. On failure the invalid-parameter handler is called, and then the
	/// container goes to offset 0 and the pointer to offset 4.
	/// </summary>
	internal unsafe static global::std.TargetDescriptionConstIterator* InitTargetIterator(global::std.TargetDescriptionConstIterator* iterator, ClrInterfaceCPP.CTargetDescription* @_Ptr, global::std._Container_base* @_Pvector)
	{
		global::Module1.ResetTargetIterator((global::std.TargetDescriptionIteratorBase*)iterator);
		if (@_Pvector == null || (uint)(*(int*)((long)@_Pvector + 4L)) > (uint)@_Ptr || !((uint)@_Ptr <= (uint)(*(int*)((long)@_Pvector + 8L))))
		{
			global::Module1._invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)@_Pvector;
		*(int*)((long)iterator + 4L) = (int)@_Ptr;
		return iterator;
	}

	/// <summary>
	/// Both iterators must name the same non-null container at offset 0. The byte difference of
	/// their element pointers is divided by 56; for example, 112 bytes apart gives 2.
	/// </summary>
	internal unsafe static int GetTargetIteratorDifference(global::std.TargetDescriptionConstIterator* iterator, global::std.TargetDescriptionConstIterator* @_Right)
	{
		if (*(int*)iterator == 0 || *(int*)iterator != *(int*)@_Right)
		{
			global::Module1._invalid_parameter_noinfo();
		}
		int result = (*(int*)((long)iterator + 4L) - *(int*)((long)@_Right + 4L)) / 56;
		return result;
	}

	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool TargetIteratorsEqual(global::std.TargetDescriptionConstIterator* iterator, global::std.TargetDescriptionConstIterator* @_Right)
	{
		if (*(int*)iterator == 0 || *(int*)iterator != *(int*)@_Right)
		{
			global::Module1._invalid_parameter_noinfo();
		}
		bool result = (*(int*)((long)iterator + 4L)) == *(int*)((long)@_Right + 4L);
		return result;
	}

	internal unsafe static global::std.SettingDescriptionIterator* OffsetSettingIterator(global::std.SettingDescriptionIterator* iterator, int @_Off)
	{
		global::Module1.AdvanceSettingIterator((global::std.SettingDescriptionConstIterator*)iterator, @_Off);
		global::std.SettingDescriptionIterator* result = iterator;
		return result;
	}

	/// <summary>
	/// Setting counterpart of InitTargetIterator: same inclusive [first, last] bound and the same
	/// layout of container at offset 0 and pointer at offset 4.
	/// </summary>
	internal unsafe static global::std.SettingDescriptionConstIterator* InitSettingIterator(global::std.SettingDescriptionConstIterator* iterator, ClrInterfaceCPP.CSettingDescription* @_Ptr, global::std._Container_base* @_Pvector)
	{
		global::Module1.ResetSettingIterator((global::std.SettingDescriptionIteratorBase*)iterator);
		if (@_Pvector == null || (uint)(*(int*)((long)@_Pvector + 4L)) > (uint)@_Ptr || !((uint)@_Ptr <= (uint)(*(int*)((long)@_Pvector + 8L))))
		{
			global::Module1._invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)@_Pvector;
		*(int*)((long)iterator + 4L) = (int)@_Ptr;
		return iterator;
	}

	/// <summary>
	/// Requires the same non-null container, then returns the pointer difference divided by the
	/// 56-byte element size.
	/// </summary>
	internal unsafe static int GetSettingIteratorDifference(global::std.SettingDescriptionConstIterator* iterator, global::std.SettingDescriptionConstIterator* @_Right)
	{
		if (*(int*)iterator == 0 || *(int*)iterator != *(int*)@_Right)
		{
			global::Module1._invalid_parameter_noinfo();
		}
		int result = (*(int*)((long)iterator + 4L) - *(int*)((long)@_Right + 4L)) / 56;
		return result;
	}

	/// <summary>
	/// Checks that both iterators share a container, then compares the element pointers.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool SettingIteratorsEqual(global::std.SettingDescriptionConstIterator* iterator, global::std.SettingDescriptionConstIterator* @_Right)
	{
		if (*(int*)iterator == 0 || *(int*)iterator != *(int*)@_Right)
		{
			global::Module1._invalid_parameter_noinfo();
		}
		bool result = (*(int*)((long)iterator + 4L)) == *(int*)((long)@_Right + 4L);
		return result;
	}

	/// <summary>
	/// Clears the shared iterator base before InitTargetIterator fills in the container and the
	/// pointer.
	/// </summary>
	internal unsafe static global::std.TargetDescriptionIteratorBase* ResetTargetIterator(global::std.TargetDescriptionIteratorBase* iterator)
	{
		global::std._Iterator_base* iteratorBase = (global::std._Iterator_base*)iterator;
		global::Module1.ResetIteratorBase(iteratorBase);
		return iterator;
	}

	/// <summary>
	/// Clears the shared iterator base of a setting iterator.
	/// </summary>
	internal unsafe static global::std.SettingDescriptionIteratorBase* ResetSettingIterator(global::std.SettingDescriptionIteratorBase* iterator)
	{
		global::std._Iterator_base* iteratorBase = (global::std._Iterator_base*)iterator;
		global::Module1.ResetIteratorBase(iteratorBase);
		return iterator;
	}

	/// <summary>
	/// 4294967295 / 56 = 76695844 elements. The at-least-one guard only matters for elements larger
	/// than the address range, so here the quotient is always returned.
	/// </summary>
	internal unsafe static uint GetTargetMaxSize(global::std.TargetDescriptionAllocator* allocator)
	{
		uint num = uint.MaxValue / 56u;
		uint result = ((num >= 1u) ? num : 1u);
		return result;
	}

	/// <summary>
	/// Same limit, 76695844, for 56-byte setting descriptions.
	/// </summary>
	internal unsafe static uint GetSettingMaxSize(global::std.SettingDescriptionAllocator* allocator)
	{
		uint num = uint.MaxValue / 56u;
		uint result = ((num >= 1u) ? num : 1u);
		return result;
	}

	/// <summary>
	/// Despite the move wording, elements are copy-constructed into raw memory at _Ptr, and the end
	/// of the new run is returned.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CTargetDescription* MoveTargetDescriptions(global::std.TargetDescriptionVector* vector, ClrInterfaceCPP.CTargetDescription* @_First, ClrInterfaceCPP.CTargetDescription* @_Last, ClrInterfaceCPP.CTargetDescription* @_Ptr)
	{
		ClrInterfaceCPP.CTargetDescription* result = global::Module1.UninitializedCopyTargetDescriptions(@_First, @_Last, @_Ptr, (global::std.TargetDescriptionAllocator*)vector);
		return result;
	}

	/// <summary>
	/// Copy-constructs setting descriptions into raw memory and returns the end of the run.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CSettingDescription* MoveSettingDescriptions(global::std.SettingDescriptionVector* vector, ClrInterfaceCPP.CSettingDescription* @_First, ClrInterfaceCPP.CSettingDescription* @_Last, ClrInterfaceCPP.CSettingDescription* @_Ptr)
	{
		ClrInterfaceCPP.CSettingDescription* result = global::Module1.UninitializedCopySettingDescriptions(@_First, @_Last, @_Ptr, (global::std.SettingDescriptionAllocator*)vector);
		return result;
	}

	/// <summary>
	/// Unwraps a raw target pointer iterator by dispatching with the unchanged-base tag.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CTargetDescription* UnwrapTargetIterator(ClrInterfaceCPP.CTargetDescription** @_It)
	{
		std._Unchanged_checked_iterator_base_type_tag parameter = default(std._Unchanged_checked_iterator_base_type_tag);
		ClrInterfaceCPP.CTargetDescription* result = global::Module1.UnwrapTargetIteratorChecked(@_It, parameter);
		return result;
	}

	/// <summary>
	/// Returns the category tag unchanged; the iterators only steer overload choice.
	/// </summary>
	internal unsafe static global::std.random_access_iterator_tag* PassThroughTargetIteratorTag(global::std.random_access_iterator_tag* tag, ClrInterfaceCPP.CTargetDescription** first, ClrInterfaceCPP.CTargetDescription** second)
	{
		return tag;
	}

	/// <summary>
	/// Returns an empty tag; neither argument is read.
	/// </summary>
	internal unsafe static std._Nonscalar_ptr_iterator_tag GetTargetIteratorTag(ClrInterfaceCPP.CTargetDescription** first, ClrInterfaceCPP.CTargetDescription** second)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Unwraps a raw setting pointer iterator with the unchanged-base tag.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CSettingDescription* UnwrapSettingIterator(ClrInterfaceCPP.CSettingDescription** @_It)
	{
		std._Unchanged_checked_iterator_base_type_tag parameter = default(std._Unchanged_checked_iterator_base_type_tag);
		ClrInterfaceCPP.CSettingDescription* result = global::Module1.UnwrapSettingIteratorChecked(@_It, parameter);
		return result;
	}

	/// <summary>
	/// Returns the given category tag unchanged.
	/// </summary>
	internal unsafe static global::std.random_access_iterator_tag* PassThroughSettingIteratorTag(global::std.random_access_iterator_tag* tag, ClrInterfaceCPP.CSettingDescription** first, ClrInterfaceCPP.CSettingDescription** second)
	{
		return tag;
	}

	/// <summary>
	/// Returns an empty tag for setting pointer iterators.
	/// </summary>
	internal unsafe static std._Nonscalar_ptr_iterator_tag GetSettingIteratorTag(ClrInterfaceCPP.CSettingDescription** first, ClrInterfaceCPP.CSettingDescription** second)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Destroys each 56-byte element from _First up to _Last in ascending order; an empty range
	/// does nothing.
	/// </summary>
	internal unsafe static void DestroyTargetRange(ClrInterfaceCPP.CTargetDescription* @_First, ClrInterfaceCPP.CTargetDescription* @_Last, global::std.TargetDescriptionAllocator* allocator, std._Nonscalar_ptr_iterator_tag pointerCategory)
	{
		while (@_First != @_Last)
		{
			global::Module1.DestroyTargetAt(allocator, @_First);
			@_First = (ClrInterfaceCPP.CTargetDescription*)((long)@_First + 56L);
		}
	}

	/// <summary>
	/// Assigns _Val over every existing element in the range. These slots must already hold
	/// constructed objects, unlike the uninitialized fill used by FillTargetDescriptions.
	/// </summary>
	internal unsafe static void FillTargetRange(ClrInterfaceCPP.CTargetDescription* @_First, ClrInterfaceCPP.CTargetDescription* @_Last, ClrInterfaceCPP.CTargetDescription* @_Val)
	{
		while (@_First != @_Last)
		{
			global::Module1.CopyTargetDescription(@_First, @_Val);
			@_First = (ClrInterfaceCPP.CTargetDescription*)((long)@_First + 56L);
		}
	}

	/// <summary>
	/// Produces an empty move-category tag for overload selection.
	/// </summary>
	internal unsafe static std._Undefined_move_tag GetTargetUndefinedMoveTag(ClrInterfaceCPP.CTargetDescription** iterator)
	{
		std._Undefined_move_tag tag = default(std._Undefined_move_tag);
		return tag;
	}

	/// <summary>
	/// Destroys each setting description from _First up to _Last.
	/// </summary>
	internal unsafe static void DestroySettingRange(ClrInterfaceCPP.CSettingDescription* @_First, ClrInterfaceCPP.CSettingDescription* @_Last, global::std.SettingDescriptionAllocator* allocator, std._Nonscalar_ptr_iterator_tag pointerCategory)
	{
		while (@_First != @_Last)
		{
			global::Module1.DestroySettingAt(allocator, @_First);
			@_First = (ClrInterfaceCPP.CSettingDescription*)((long)@_First + 56L);
		}
	}

	/// <summary>
	/// Assigns _Val into each already constructed setting slot in the range.
	/// </summary>
	internal unsafe static void FillSettingRange(ClrInterfaceCPP.CSettingDescription* @_First, ClrInterfaceCPP.CSettingDescription* @_Last, ClrInterfaceCPP.CSettingDescription* @_Val)
	{
		while (@_First != @_Last)
		{
			global::Module1.CopySettingDescription(@_First, @_Val);
			@_First = (ClrInterfaceCPP.CSettingDescription*)((long)@_First + 56L);
		}
	}

	/// <summary>
	/// Empty move-category tag for setting iterators.
	/// </summary>
	internal unsafe static std._Undefined_move_tag GetSettingUndefinedMoveTag(ClrInterfaceCPP.CSettingDescription** iterator)
	{
		std._Undefined_move_tag tag = default(std._Undefined_move_tag);
		return tag;
	}

	/// <summary>
	/// Copy-constructs a target description in place; the allocator argument is not used.
	/// </summary>
	internal unsafe static void ConstructTargetAt(global::std.TargetDescriptionAllocator* allocator, ClrInterfaceCPP.CTargetDescription* @_Ptr, ClrInterfaceCPP.CTargetDescription* @_Val)
	{
		global::Module1.ConstructTargetDescription(@_Ptr, @_Val);
	}

	/// <summary>
	/// Destroys the element in place without releasing its memory.
	/// </summary>
	internal unsafe static void DestroyTargetAt(global::std.TargetDescriptionAllocator* allocator, ClrInterfaceCPP.CTargetDescription* @_Ptr)
	{
		global::Module1.DestroyTargetStorage(@_Ptr);
	}

	/// <summary>
	/// Copy-constructs a setting description in place.
	/// </summary>
	internal unsafe static void ConstructSettingAt(global::std.SettingDescriptionAllocator* allocator, ClrInterfaceCPP.CSettingDescription* @_Ptr, ClrInterfaceCPP.CSettingDescription* @_Val)
	{
		global::Module1.ConstructSettingDescription(@_Ptr, @_Val);
	}

	/// <summary>
	/// Destroys a setting description in place, leaving its memory allocated.
	/// </summary>
	internal unsafe static void DestroySettingAt(global::std.SettingDescriptionAllocator* allocator, ClrInterfaceCPP.CSettingDescription* @_Ptr)
	{
		global::Module1.DestroySettingStorage(@_Ptr);
	}

	/// <summary>
	/// Reads the 32-bit element pointer stored at _It.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CTargetDescription* UnwrapTargetIteratorChecked(ClrInterfaceCPP.CTargetDescription** @_It, std._Unchanged_checked_iterator_base_type_tag tag)
	{
		ClrInterfaceCPP.CTargetDescription* result = (ClrInterfaceCPP.CTargetDescription*)(*(int*)@_It);
		return result;
	}

	/// <summary>
	/// Assigns each source element onto the destination in ascending order and returns one past the
	/// last written slot.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CTargetDescription* CopyTargetsForward(ClrInterfaceCPP.CTargetDescription* @_First, ClrInterfaceCPP.CTargetDescription* @_Last, ClrInterfaceCPP.CTargetDescription* @_Dest, global::std.forward_iterator_tag category, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		while (@_First != @_Last)
		{
			global::Module1.CopyTargetDescription(@_Dest, @_First);
			@_Dest = (ClrInterfaceCPP.CTargetDescription*)((long)@_Dest + 56L);
			@_First = (ClrInterfaceCPP.CTargetDescription*)((long)@_First + 56L);
		}
		ClrInterfaceCPP.CTargetDescription* result = @_Dest;
		return result;
	}

	/// <summary>
	/// Reads the raw setting pointer stored at _It.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CSettingDescription* UnwrapSettingIteratorChecked(ClrInterfaceCPP.CSettingDescription** @_It, std._Unchanged_checked_iterator_base_type_tag tag)
	{
		ClrInterfaceCPP.CSettingDescription* result = (ClrInterfaceCPP.CSettingDescription*)(*(int*)@_It);
		return result;
	}

	/// <summary>
	/// Forward assignment copy of setting descriptions, returning the destination end.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CSettingDescription* CopySettingsForward(ClrInterfaceCPP.CSettingDescription* @_First, ClrInterfaceCPP.CSettingDescription* @_Last, ClrInterfaceCPP.CSettingDescription* @_Dest, global::std.forward_iterator_tag category, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		while (@_First != @_Last)
		{
			global::Module1.CopySettingDescription(@_Dest, @_First);
			@_Dest = (ClrInterfaceCPP.CSettingDescription*)((long)@_Dest + 56L);
			@_First = (ClrInterfaceCPP.CSettingDescription*)((long)@_First + 56L);
		}
		ClrInterfaceCPP.CSettingDescription* result = @_Dest;
		return result;
	}

	/// <summary>
	/// Builds the elements in raw destination memory via the uninitialized move routine and returns
	/// the end of the new run.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CTargetDescription* MoveTargetsForward(ClrInterfaceCPP.CTargetDescription* @_First, ClrInterfaceCPP.CTargetDescription* @_Last, ClrInterfaceCPP.CTargetDescription* @_Dest, global::std.TargetDescriptionAllocator* allocator, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		ClrInterfaceCPP.CTargetDescription* result = global::Module1.UninitializedMoveTargetDescriptions(@_First, @_Last, @_Dest, allocator);
		return result;
	}

	/// <summary>
	/// Setting counterpart of MoveTargetsForward.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CSettingDescription* MoveSettingsForward(ClrInterfaceCPP.CSettingDescription* @_First, ClrInterfaceCPP.CSettingDescription* @_Last, ClrInterfaceCPP.CSettingDescription* @_Dest, global::std.SettingDescriptionAllocator* allocator, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		ClrInterfaceCPP.CSettingDescription* result = global::Module1.UninitializedMoveSettingDescriptions(@_First, @_Last, @_Dest, allocator);
		return result;
	}

	/// <summary>
	/// Flags 0 runs the destructor but keeps the block, which belongs to the containing buffer.
	/// </summary>
	internal unsafe static void DestroyTargetStorage(ClrInterfaceCPP.CTargetDescription* @_Ptr)
	{
		global::Module1.FreeTargetStorage(@_Ptr, 0u);
	}

	/// <summary>
	/// Destroys in place with flags 0, so no delete occurs.
	/// </summary>
	internal unsafe static void DestroySettingStorage(ClrInterfaceCPP.CSettingDescription* @_Ptr)
	{
		global::Module1.FreeSettingStorage(@_Ptr, 0u);
	}

	/// <summary>
	/// Runs the destructor, then deletes the block only if bit 0 is set. The returned pointer is
	/// dangling after a delete.
	/// </summary>
	internal unsafe static void* FreeTargetStorage(ClrInterfaceCPP.CTargetDescription* description, uint flags)
	{
		global::Module1.DestructTargetDescription(description);
		if ((flags & 1u) != 0)
		{
			global::Module1.delete((void*)description);
		}
		void* result = (void*)description;
		return result;
	}

	/// <summary>
	/// Same destroy-then-optional-delete sequence for a setting description.
	/// </summary>
	internal unsafe static void* FreeSettingStorage(ClrInterfaceCPP.CSettingDescription* description, uint flags)
	{
		global::Module1.DestructSettingDescription(description);
		if ((flags & 1u) != 0)
		{
			global::Module1.delete((void*)description);
		}
		void* result = (void*)description;
		return result;
	}

	/// <summary>
	/// Copies from the end toward the start so that a destination overlapping the source at higher
	/// addresses does not overwrite unread elements. It returns the new start of the destination.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CTargetDescription* CopyTargetsBackward(ClrInterfaceCPP.CTargetDescription* @_First, ClrInterfaceCPP.CTargetDescription* @_Last, ClrInterfaceCPP.CTargetDescription* @_Dest, global::std.forward_iterator_tag category, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		while (@_First != @_Last)
		{
			@_Last = (ClrInterfaceCPP.CTargetDescription*)((long)@_Last - 56L);
			@_Dest = (ClrInterfaceCPP.CTargetDescription*)((long)@_Dest - 56L);
			global::Module1.CopyTargetDescription(@_Dest, @_Last);
		}
		ClrInterfaceCPP.CTargetDescription* result = @_Dest;
		return result;
	}

	/// <summary>
	/// Backward assignment copy for setting descriptions, returning the destination start.
	/// </summary>
	internal unsafe static ClrInterfaceCPP.CSettingDescription* CopySettingsBackward(ClrInterfaceCPP.CSettingDescription* @_First, ClrInterfaceCPP.CSettingDescription* @_Last, ClrInterfaceCPP.CSettingDescription* @_Dest, global::std.forward_iterator_tag category, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		while (@_First != @_Last)
		{
			@_Last = (ClrInterfaceCPP.CSettingDescription*)((long)@_Last - 56L);
			@_Dest = (ClrInterfaceCPP.CSettingDescription*)((long)@_Dest - 56L);
			global::Module1.CopySettingDescription(@_Dest, @_Last);
		}
		ClrInterfaceCPP.CSettingDescription* result = @_Dest;
		return result;
	}

	/// <summary>
	/// Each output type is cast directly to CTargetOutputData, so a single destructor serves all
	/// three.
	/// </summary>
	internal unsafe static void DisposeSinglePointOutput(ClrInterfaceCPP.CSinglePointOutputData* output)
	{
		global::Module1.DestructTargetOutputData((ClrInterfaceCPP.CTargetOutputData*)output);
	}

	/// <summary>
	/// Shares the CTargetOutputData teardown with the other output types.
	/// </summary>
	internal unsafe static void DisposeSingleVectorOutput(ClrInterfaceCPP.CSingleVectorOutputData* output)
	{
		global::Module1.DestructTargetOutputData((ClrInterfaceCPP.CTargetOutputData*)output);
	}

	/// <summary>
	/// Circle output is torn down through the same CTargetOutputData destructor.
	/// </summary>
	internal unsafe static void DisposeCircleOutput(ClrInterfaceCPP.CCircleOutputData* output)
	{
		global::Module1.DestructTargetOutputData((ClrInterfaceCPP.CTargetOutputData*)output);
	}

	/// <summary>
	/// Frees the buffer's storage and resets it to empty.
	/// </summary>
	internal unsafe static void ClearResultBuffer(global::std.ResultBuffer* buffer)
	{
		global::Module1.FreeStorageAndReset(buffer);
	}

	/// <summary>
	/// Releases the list's vector storage.
	/// </summary>
	internal unsafe static void ClearResultList(global::std.ResultList* list)
	{
		global::Module1.FreeVector(list);
	}

	/// <summary>
	/// Releases the frames held by the map.
	/// </summary>
	internal unsafe static void ClearResultMap(global::std.ResultMap* map)
	{
		global::Module1.FreeFrames(map);
	}

	/// <summary>
	/// Capacity in 32-byte elements, computed as (end - first) &gt;&gt; 5. For example, 96 bytes
	/// gives 3, and a null first gives 0.
	/// </summary>
	internal unsafe static uint GetResultCount(global::std.ResultBuffer* buffer)
	{
		uint result = (uint)checked(((*(int*)((long)buffer + 4L)) == 0) ? 0 : (unchecked((*(int*)((long)buffer + 12L)) - *(int*)((long)buffer + 4L)) >> 5));
		return result;
	}

	/// <summary>
	/// Begin iterator over the buffer's CAzElRangeQuality elements, tied to the buffer as its
	/// container.
	/// </summary>
	internal unsafe static global::std.ResultBufferIterator* GetResultBeginIterator(global::std.ResultBuffer* buffer, global::std.ResultBufferIterator* iterator)
	{
		global::Module1.InitRangeIterator(iterator, (ClrInterfaceCPP.CAzElRangeQuality*)(*(int*)((long)buffer + 4L)), (global::std._Container_base*)buffer);
		return iterator;
	}

	/// <summary>
	/// Live element count, (last - first) &gt;&gt; 5.
	/// </summary>
	internal unsafe static uint GetResultSize(global::std.ResultBuffer* buffer)
	{
		uint result = (uint)checked(((*(int*)((long)buffer + 4L)) == 0) ? 0 : (unchecked((*(int*)((long)buffer + 8L)) - *(int*)((long)buffer + 4L)) >> 5));
		return result;
	}

	/// <summary>
	/// Clears all three pointers first, so the buffer is empty even when nothing is allocated. A
	/// zero capacity returns false without allocating. Otherwise it allocates _Capacity 32-byte
	/// elements, sets last equal to first, and sets end to first + _Capacity * 32; for example, a
	/// capacity of 4 puts end at first + 128.
	/// </summary>
	[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool ReserveResults(global::std.ResultBuffer* buffer, uint @_Capacity)
	{
		*(int*)((long)buffer + 4L) = 0;
		*(int*)((long)buffer + 8L) = 0;
		*(int*)((long)buffer + 12L) = 0;
		bool result;
		// Zero capacity leaves all three pointers null and reports that no storage exists.
		if (@_Capacity == 0)
		{
			result = false;
		}
		else
		{
			// Requests above the allocator's maximum element count go to ThrowLengthError instead
			// of allocating.
			if (global::Module1.GetRangeMaxSize(buffer) < @_Capacity)
			{
				global::Module1.ThrowLengthError();
			}
			else
			{
				*(int*)((long)buffer + 4L) = (int)global::Module1.AllocateRange((global::NativeValueTypeF*)buffer, @_Capacity);
				*(int*)((long)buffer + 8L) = *(int*)((long)buffer + 4L);
				*(int*)((long)buffer + 12L) = *(int*)((long)buffer + 4L) + (int)@_Capacity * 32;
			}
			// True tells the caller storage was requested, so it can construct elements from first
			// onward.
			result = true;
		}
		return result;
	}
}
