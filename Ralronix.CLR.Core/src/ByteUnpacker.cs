/*
 * Reads values back from a byte array in the order they were written, mirroring BytePacker's Pack
 * methods. Each Unpack call checks the remaining bytes against a shared cursor, reads through a
 * pointer into the array pinned in the constructor, and advances the cursor. When a read leaves
 * the cursor exactly at the end, CloseIfDone releases the pin, and from then on any read of one or
 * more bytes throws IndexOutOfRangeException. Close ends reading early, and the finalizer frees a
 * pin that is still held.
 */
using System;
using System.Text;

namespace Ralronix.CLR.Core {
    public class ByteUnpacker
    {
        /// <summary>
        /// Length of the input array, taken once; no field holds the array itself, only the pinned
        /// handle and the pointer refer to it.
        /// </summary>
        private int _nLen;
        private int _nCur;
        private System.Runtime.InteropServices.GCHandle _gcFix;
        private unsafe byte* _pByteArr = null;

        public unsafe ByteUnpacker(byte[] bytes)
        {
            _gcFix = System.Runtime.InteropServices.GCHandle.Alloc(bytes, System.Runtime.InteropServices.GCHandleType.Pinned);
            _pByteArr = (byte*)_gcFix.AddrOfPinnedObject();
            _nLen = bytes.Length;
            _nCur = 0;
        }

        ~ByteUnpacker() {
            if (_gcFix.IsAllocated)
            {
                _gcFix.Free();
            }
        }

        public int Location {
            get {
                return _nCur;
            }
        }


        /// <summary>
        /// Skips bytes such as the zero tail that BytePacker.Close writes, without checking that
        /// the skipped bytes are zero.
        /// </summary>
        public void UnpackZeros(int qty)
        {
            if ((_nCur + qty) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            _nCur += qty;
            CloseIfDone();
        }
        public String UnpackString(int maxlen)
        {
            return this.UnpackString(maxlen, true);
        }

        public unsafe String UnpackString(int maxlen, bool nullterm)
        {
            if ((_nCur + maxlen) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            // Decodes maxlen bytes starting at the cursor as ASCII; under Encoding.ASCII bytes
            // above 127 become '?'.
            string str = new string((sbyte*)(_pByteArr), _nCur, maxlen, Encoding.ASCII);
            if (nullterm)
            {
                // Cuts the string at the first NUL so the zero padding written by
                // BytePacker.PackString is dropped: a 4-byte field 'a','b',0,0 yields "ab". The
                // cursor still advances by the full maxlen.
                int i = str.IndexOf('\0');
                if (i >= 0)
                {
                    str = str.Substring(0, i);
                }
            }
            _nCur += maxlen;
            CloseIfDone();
            return str;
        }

        public unsafe UInt32 UnpackUInt()
        {
            if ((_nCur + 4) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            // Reads in native byte order, matching BytePacker's pointer writes on the same
            // machine.
            UInt32* ptmp = (UInt32*)(_pByteArr + _nCur);
            UInt32 result = *ptmp;
            _nCur += 4;
            CloseIfDone();
            return result;
        }
        public unsafe byte UnpackByte()
        {
            if ((_nCur + 1) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            byte* ptmp = _pByteArr + _nCur;
            byte result = *ptmp;
            _nCur += 1;
            CloseIfDone();
            return result;
        }

        public unsafe Int32 UnpackInt()
        {
            if ((_nCur + 4) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            Int32* ptmp = (Int32*)(_pByteArr + _nCur);
            Int32 result = *ptmp;
            _nCur += 4;
            CloseIfDone();
            return result;
        }

        /// <summary>
        /// Returns the enum's 4 bytes as a uint while BytePacker.PackEnum writes an Int32, so a
        /// packed -1 comes back as 4294967295.
        /// </summary>
        public UInt32 UnpackEnum() {
            return UnpackUInt();
        }

        public unsafe Double UnpackDouble()
        {
            if ((_nCur + 8) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            Double* ptmp = (Double*)(_pByteArr + _nCur);
            Double result = *ptmp;
            _nCur += 8;
            CloseIfDone();
            return result;
        }

        public unsafe float UnpackFloat() {
            if ((_nCur + 4) > _nLen) {
                throw new IndexOutOfRangeException();
            }
            float* ptmp = (float*)(_pByteArr + _nCur);
            float result = *ptmp;
            _nCur += 4;
            CloseIfDone();
            return result;
        }


        public DateTime UnpackDateTimeAsDouble(){
            return DateTime.FromOADate(UnpackDouble());
        }

        public Boolean UnpackBOOL()
        {
            // Reads the 4 bytes written by PackBOOL; any nonzero value, not just 1, gives true.
            if (UnpackInt() == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// One-byte counterpart to UnpackBOOL, pairing with BytePacker.PackBool; mixing up the two
        /// shifts every later read by 3 bytes.
        /// </summary>
        public unsafe Boolean UnpackBool()
        {
            if ((_nCur + 1) > _nLen)
            {
                throw new IndexOutOfRangeException();
            }
            byte* ptmp = _pByteArr + _nCur;
            byte result = *ptmp;
            _nCur += 1;
            CloseIfDone();
            if (result == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Copies nCnt bytes into a new array so the result stays usable after the pin is released;
        /// nCnt 0 returns an empty array.
        /// </summary>
        public unsafe byte[] UnpackBytes(int nCnt) {
            if ((_nCur + nCnt) > _nLen) {
                throw new IndexOutOfRangeException();
            }
            byte[] bytes = new byte[nCnt];
            for (int i = 0; i < nCnt; i++) {
                bytes[i] = _pByteArr[_nCur + i];
            }
            _nCur += nCnt;
            CloseIfDone();
            return bytes;
        }

        public bool IsFull
        {
            get { return (_nCur == _nLen); }
        }
        public void Close()
        {
            // Moving the cursor to the end makes IsFull true, so later reads of one or more bytes
            // fail the bounds check before they reach the pointer.
            _nCur = _nLen;
            if (_gcFix.IsAllocated)
            {
                _gcFix.Free();
            }
        }
        /// <summary>
        /// Called after every read that succeeds; it frees the pin as soon as the last byte is
        /// consumed, so a caller who reads the buffer exactly to its end need not call Close.
        /// </summary>
        private void CloseIfDone()
        {
            if (IsFull)
            {
                this.Close();
            }
        }
    }
}
