/*
 * Wraps two functions of an unmanaged library: one initializes its buffers, the other writes a
 * point array with a type flag and a name.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BrivaBex
{
     class Verisurf
    {
        // --- Verisurf utility functions to send point tracker data        
        [DllImport("GPS2VDI.dll", EntryPoint = "GPS2VDIInitBuffers")]
        internal static extern int GPS2VDIInitBuffers();

        [DllImport("GPS2VDI.dll", EntryPoint = "GPS2VDIWriteGPSPoint")]
        internal static extern int GPS2VDIWriteGPSPoint(
          int PointType,
          [MarshalAs(UnmanagedType.LPArray)] double[] fPoints,
          [MarshalAs(UnmanagedType.LPStr)] string szName);

        public void initVerisurf()
        {
            GPS2VDIInitBuffers();
        }
        /// <summary>
        /// Returns the native integer result unchanged; the array is passed as a pointer to its
        /// elements and the name as a null-terminated ANSI string.
        /// </summary>
        public int SendTrackingPoint(int iMoveFlag, double[] fPoints, string VDIStr)
        {
            return GPS2VDIWriteGPSPoint(iMoveFlag, fPoints, VDIStr);
        }
       
    }
}
