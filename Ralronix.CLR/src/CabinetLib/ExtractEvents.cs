/*
 * These are the event-argument types and events used during cabinet extraction. The argument types
 * build on each other: error args hold an optional Exception, close args add a file name and a
 * store name, and open args add a size. CabIn exposes ExtractOpen and ExtractClose events and
 * raises them through its OnExtract helpers. Its callback methods take unmanaged string pointers,
 * convert them to managed strings, and raise the managed event. If a handler sets an Exception on
 * the arguments, the callback records it in m_extractException. _ExtractClose also turns that
 * exception into a numeric result: 1 when no handler reported a failure, -1 when one did.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ralronix.CLR.CabinetLib
{
    /// <summary>
    /// A handler reports a failure back to the code that raised the event by setting the Exception
    /// property.
    /// </summary>
    public class ExtractErrorHandlerEventArgs
    {
        Exception m_exc;

        public ExtractErrorHandlerEventArgs()
        {
            m_exc = null;
        }

        public ExtractErrorHandlerEventArgs(Exception err)
        {
            this.m_exc = err;
        }

        public ExtractErrorHandlerEventArgs(string err)
        {
            this.m_exc = new Exception(err);
        }

        public string Error
        {
            // When there is no exception, Error returns an empty string rather than null, so
            // callers can read it without checking.
            get { return m_exc == null ? string.Empty : m_exc.Message; }
        }

        public Exception Exception
        {
            get { return m_exc; }
            set { m_exc = value; }
        }
    }

    public delegate void ExtractErrorHandler(object sender, ExtractErrorHandlerEventArgs strErrMsg);

    /// <summary>
    /// Because these args inherit Exception, a close handler can report a failure. The constructor
    /// calls the parameterless base constructor, so the exception starts out null.
    /// </summary>
    public class ExtractCloseHandlerEventArgs : ExtractErrorHandlerEventArgs
    {
        string m_strFileName;
        string m_strStoreName;

        public ExtractCloseHandlerEventArgs(string fileName, string storeName)
        {
            this.m_strFileName = fileName;
            this.m_strStoreName = storeName;
        }

        public string FileName
        {
            get { return m_strFileName; }
            set { m_strFileName = value; }
        }

        public string StoreName
        {
            get { return m_strStoreName; }
            set { m_strStoreName = value;}
        }
    }

    public delegate void ExtractCloseHandler(object sender, ExtractCloseHandlerEventArgs args);

    public partial class ExtractOpenHandlerEventArgs : ExtractCloseHandlerEventArgs
    {
        public int Size
        {
            get { return m_nSize; }
            set { m_nSize = value; }
        }

        int m_nSize;
    }

    public delegate void ExtractOpenHandler(object sender, ExtractOpenHandlerEventArgs args);

    /// <summary>
    /// Handles Cabinet Extraction
    /// </summary>
    public partial class CabIn : IDisposable
    {
        #region Event Handler Members

        ExtractOpenHandler m_eExtOpen;

        public event ExtractOpenHandler ExtractOpen
        {
            // Synchronized locks the CabIn instance for each add and remove. This stops two
            // concurrent subscriptions from overwriting each other's delegate combination.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_eExtOpen += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_eExtOpen -= value; }
        }

        void OnExtractOpen(ExtractOpenHandlerEventArgs args)
        {
            // The delegate is copied to a local first. A concurrent unsubscribe between the null
            // check and the call therefore cannot leave a null to invoke.
            ExtractOpenHandler handler = m_eExtOpen;
            if (handler != null) handler(this, args);
        }

        ExtractCloseHandler m_eExtClose;

        public event ExtractCloseHandler ExtractClose
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_eExtClose += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_eExtClose -= value; }
        }

        void OnExtractClose(ExtractCloseHandlerEventArgs args)
        {
            ExtractCloseHandler handler = m_eExtClose;
            if (handler != null) handler(this, args);
        }

        #endregion Event Handler Members

        #region Member Functions

        public int GetNumFiles()
        {
            unsafe
            {
                // When On is zero, this returns -1 without calling into the native GetNumFiles.
                // Otherwise it casts the native count to int.
                return m_cabIn->On != 0 ? (int)m_cabIn->GetNumFiles() : -1;
            }
        }

        #endregion Member Functions

        #region Private Member Fields

        unsafe CCabIn* m_cabIn;
        Exception m_extractException;
        /// <summary>
        /// Because this field is static, one value is shared by every CabIn instance rather than
        /// held per object.
        /// </summary>
        static CabIn s_pCur;

        #endregion Private Member Fields

        #region CallBack Functions

        /// <summary>
        /// These signatures match callbacks that receive unmanaged string pointers, not managed
        /// strings.
        /// </summary>
        delegate void _ExtractErrorHandler(IntPtr strErrMsg);
        delegate int _ExtractCloseHandler(IntPtr strFileName, IntPtr strStoredName);
        delegate void _ExtractOpenHandler(IntPtr pStrStoredName, int size, IntPtr pStrFileNameOut);

        int _ExtractClose(IntPtr strFileName, IntPtr strStoredName)
        {
            ExtractCloseHandlerEventArgs args = new ExtractCloseHandlerEventArgs(
                Marshal.PtrToStringAuto(strFileName),
                Marshal.PtrToStringAuto(strStoredName));

            OnExtractClose(args);
            
            // The handler's exception is kept for later and written to debug output; it is not
            // thrown here.
            if (args.Exception != null)
            {
                this.m_extractException = args.Exception;
                Debug.WriteLine(String.Concat("Error closing file during extract: ", args.Exception.ToString()));
            }

            // Example: returnVal starts at -1 and is negated to 1 only when no handler set an
            // exception. So success returns 1 and a reported failure returns -1.
            int returnVal = -1;

            if (args.Exception == null)
            {
                returnVal = -returnVal;
            }

            return returnVal;
        }

        void _ExtractError(IntPtr strErrMsg)
        {
            // PtrToStringAuto reads a null-terminated string using the platform's default
            // character set.
            string err = Marshal.PtrToStringAuto(strErrMsg);

            // The message is a fixed key, and the native text goes into Data["error"]. The
            // exception is only stored, not thrown, so this callback returns normally.
            Exception newEx = new Exception("ErrorOpeningTempFile");
            this.m_extractException = newEx;
            newEx.Data.Add("error", err);
        }

        #endregion CallBack Functions

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion Dispose
    }
}
