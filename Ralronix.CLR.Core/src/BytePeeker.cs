/*
 * Reads 32-bit values from a byte array at offsets the caller gives, with no cursor, so the same
 * bytes can be read any number of times. Each read pins the array only for the length of its fixed
 * block and interprets four bytes in the machine's native byte order.
 */
using System;

namespace Ralronix.CLR.Core {
    public class BytePeeker {
        private byte[] _bytes;

        public BytePeeker(byte[] bytes) {
            _bytes = bytes;
        }

        /// <summary>
        /// Returns the enum field as its raw uint, the same 4 bytes PeekUInt reads.
        /// </summary>
        public uint PeekEnum(int nOffset) {
            return PeekUInt(nOffset);
        }

        public unsafe uint PeekUInt(int nOffset) {
            // Bounds check: on a 12-byte array offset 8 passes (8 + 4 = 12) and offset 9 throws.
            if ((nOffset + 4) > _bytes.Length) {
                throw new IndexOutOfRangeException();
            }
            fixed (byte* p = _bytes) {
                uint* ptmp = (uint*)(p + nOffset);
                return *ptmp;
            }
        }

        public unsafe int PeekInt(int nOffset) {
            if ((nOffset + 4) > _bytes.Length) {
                throw new IndexOutOfRangeException();
            }
            fixed (byte* p = _bytes) {
                int* ptmp = (int*)(p + nOffset);
                return *ptmp;
            }
        }
    }
}
