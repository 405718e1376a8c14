/*
 * Close passes the native writer pointer to Module1.yt. If that call returns false, Close throws
 * through MError.Throw, attaching the text from GetLastErrorString under the key "error".
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Ralronix.CLR.Common;

namespace Ralronix.CLR.CabinetLib
{
    /// <summary>
    /// Handles Cabinet Creation
    /// </summary>
    public partial class CabOut : IDisposable
    {
        #region Member Functions

        public void Close()
        {
            unsafe
            {
                if (!Module1.yt(m_cabout))
                {
                    MError.Throw("CloseCabFile", "error", this.GetLastErrorString());
                }
            }
        }
        #endregion Member Functions

        #region Private Member Fields

        unsafe CCabOut* m_cabout;

        #endregion Private Member Fields

        #region Dispose
        public void Dispose()
        {
            // Resources are released by the Dispose(bool) overload. The finalizer is then
            // suppressed because there is nothing left for it to do.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion Dispose
    }
}
