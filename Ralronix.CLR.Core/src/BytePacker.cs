/*
 * Serializes values into a fixed-size byte array in call order, writing each one through a pointer
 * into the array pinned at construction, so multi-byte values land in the machine's native byte
 * order. Every Pack method checks the remaining room against the shared cursor before writing and
 * then advances it. Bytes, or Close, pads the unused tail with zeros and releases the pin, so
 * either one ends the packing.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralronix.CLR.Core {
    /// <summary>
    /// Writes values in order into a pinned buffer of fixed size; every Pack call moves the cursor
    /// forward and throws IndexOutOfRangeException rather than write past the end. Close or Bytes
    /// unpins the buffer; a packer collected without either is unpinned by its finalizer.
    /// </summary>
    public class BytePacker
    {
        /// <summary>
        /// Backing array that Bytes returns; its length is fixed by the constructor and never
        /// grows.
        /// </summary>
        private byte[] _bytes;
        private int _nLen;
        /// <summary>
        /// Cursor: offset of the next byte to write; every Pack method advances it by exactly the
        /// number of bytes it writes.
        /// </summary>
        private int _nCur;
        private GCHandle _gcFix;
        /// <summary>
        /// Address of _bytes[0], valid only while _gcFix holds the pin.
        /// </summary>
        private unsafe byte* _pByteArr = null;

        public unsafe BytePacker(int nSize)
        {
            _bytes = new byte[nSize];
            // Pinning keeps the array from moving, so the raw pointer taken on the next line stays
            // valid across garbage collections.
            _gcFix = GCHandle.Alloc(_bytes, GCHandleType.Pinned);
            _pByteArr = (byte*)_gcFix.AddrOfPinnedObject();
            _nLen = nSize;
            _nCur = 0;
        }

        ~BytePacker() {
            if (_gcFix.IsAllocated)
            {
                // Close was never called; release the pin here so the buffer can be collected.
                _gcFix.Free();
            }
        }

        public int Location {
            get {
                return _nCur;
            }
        }

        public unsafe void PackZeros(int qty)
        {
            if ((_nCur + qty) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            for (int i = 0; i < qty; i++)
            {
                _pByteArr[_nCur++] = 0;
            }
        }
        public unsafe void PackByte(byte val)
        {
            if ((_nCur + 1) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            byte* tmpbyte = _pByteArr + _nCur;
            *tmpbyte = val;
            _nCur++;
        }

        public unsafe void PackString(string str, int maxlen)
        {
            if ((_nCur + maxlen) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            for (int i = 0; i < maxlen; i++)
            {
                // Copies at most maxlen - 1 characters, so a field with maxlen > 0 always ends in
                // at least one zero byte; the rest of the field, or all of it for a null string,
                // is zero. For example "abcdef" with maxlen 4 writes 'a','b','c',0, and maxlen 0
                // writes nothing.
                if ((str != null) && (i < str.Length) && (i < (maxlen - 1)))
                {
                    // The cast keeps only the low 8 bits of each UTF-16 char, so characters above
                    // 255 are not kept intact.
                    _pByteArr[_nCur++] = (byte)(str[i]);
                }
                else
                {
                    _pByteArr[_nCur++] = 0;
                }
            }
        }

        public unsafe void PackUInt(UInt32 val)
        {
            if ((_nCur + 4) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            // Reinterprets the current position as a UInt32 slot, so the 4 bytes are stored in
            // native byte order, the same order ByteUnpacker.UnpackUInt reads back.
            UInt32* ptmp = (UInt32*)(_pByteArr + _nCur);
            *ptmp = val;
            _nCur += 4;
        }

        public unsafe void PackInt(Int32 val)
        {
            if ((_nCur + 4) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            Int32* ptmp = (Int32*)(_pByteArr + _nCur);
            *ptmp = val;
            _nCur += 4;
        }

        /// <summary>
        /// Enums are written as a 4-byte Int32, the same 4 bytes ByteUnpacker.UnpackEnum reads.
        /// </summary>
        public void PackEnum(Int32 val) {
            PackInt(val);
        }

        public unsafe void PackBytes(byte[] bytes) {
            // A null array packs nothing and leaves the cursor unchanged; an empty array also
            // writes nothing.
            if (bytes == null) {
                return;
            }
            if ((_nCur + bytes.Length) > _nLen) {
                throw new IndexOutOfRangeException();
            }
            for (int i = 0; i < bytes.Length; i++) {
                _pByteArr[_nCur + i] = bytes[i];
            }
            _nCur += bytes.Length;
        }

        /// <summary>
        /// Inlines the message's serialized bytes at the cursor with no length prefix, so the
        /// reader must know how many bytes they take.
        /// </summary>
        public void PackMsg(IBinaryMsg msg) {
            PackBytes(msg.ToBytes());
        }

        public unsafe void PackDouble(Double r)
        {
            if ((_nCur + 8) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            Double* ptmp = (Double*)(_pByteArr + _nCur);
            *ptmp = r;
            _nCur += 8;
        }
        public unsafe void PackFloat(float f)
        {
            if ((_nCur + 4) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            float* ptmp = (float*)(_pByteArr + _nCur);
            *ptmp = f;
            _nCur += 4;
        }

        /// <summary>
        /// PackBOOL takes 4 bytes (Int32 1 or 0) while PackBool below takes 1 byte; the reader must
        /// use the matching Unpack method or every later field is read from the wrong offset.
        /// </summary>
        public void PackBOOL(Boolean b)
        {
            PackInt(b ? 1 : 0);
        }
        public unsafe void PackBool(Boolean b)
        {
            if ((_nCur + 1) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            byte* ptmp = _pByteArr + _nCur;
            *ptmp = b ? (byte)1 : (byte)0;
            _nCur += 1;
        }
        public void PackDateTimeAsDouble(DateTime tm){
            // Stored as an OLE Automation date double, which ByteUnpacker.UnpackDateTimeAsDouble
            // turns back into a DateTime with DateTime.FromOADate.
            PackDouble(tm.ToOADate());
        }

        public bool IsFull
        {
            get { return (_nCur == _nLen); }
        }
        public void Close()
        {
            // Pads the remaining space with zeros so the returned array has no unwritten tail; for
            // example length 10 with the cursor at 6 writes 4 zeros and leaves the cursor at 10.
            if (!IsFull)
            {
                this.PackZeros(_nLen - _nCur);
            }
            // The IsAllocated check lets a second Close, or the finalizer afterwards, skip freeing
            // the handle again.
            if (_gcFix.IsAllocated)
            {
                _gcFix.Free();
            }
        }
        /// <summary>
        /// Ends packing the same way Close does, so call it only once all values are written; it
        /// returns the packer's own buffer, not a copy.
        /// </summary>
        public byte[] Bytes()
        {
            Close();
            return _bytes;
        }
    }
}
