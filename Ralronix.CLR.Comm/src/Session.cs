namespace Ralronix.CLR.Comm {
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Ralronix.CLR.Core;

/// <summary>
/// A TCP connection that carries transactions both ways: Send writes one, and a reader thread
/// raises OnTransaction for each one that arrives. The scanner's end uses it as well.
/// </summary>
public class ClrConnection {
  public event EventHandler OnConnect;
  public event EventHandler<TxnEventArgs> OnTransaction;
  /// <summary>
  /// Raised when the other end closes or the connection fails, not after Close.
  /// </summary>
  public event EventHandler OnLost;

  public bool Connected {
    get { return _client != null; }
  }

  public void Open(TcpClient client) {
    Close();
    client.NoDelay = true;
    lock (_lockWrite) {
      _client = client;
      _stream = client.GetStream();
    }
    Thread reader = new Thread(ReadLoop);
    reader.IsBackground = true;
    reader.Name = "ClrConnection reader";
    reader.Start(client);
    if (OnConnect != null)
      OnConnect(this, EventArgs.Empty);
  }

  public void Close() {
    TcpClient client;
    lock (_lockWrite) {
      client = _client;
      _client = null;
      _stream = null;
    }
    if (client != null)
      client.Close();
  }

  /// <summary>
  /// Throws IOException when the connection is closed or fails.
  /// </summary>
  public void Send(ClrTransaction txn) {
    byte[] frame = txn.ToBytes();
    lock (_lockWrite) {
      if (_stream == null)
        throw new IOException("Not connected");
      _stream.Write(frame, 0, frame.Length);
    }
  }

  private void ReadLoop(object o) {
    TcpClient client = (TcpClient)o;
    try {
      NetworkStream stream = client.GetStream();
      byte[] len = new byte[4];
      while (ReadAll(stream, len)) {
        int nLen = new BytePeeker(len).PeekInt(0);
        if (nLen < ClrTransaction.c_nHeaderSize || nLen > c_nMaxFrame)
          break;
        byte[] frame = new byte[nLen];
        Array.Copy(len, frame, 4);
        if (!ReadAll(stream, frame, 4))
          break;
        ClrTransaction txn;
        try {
          txn = ClrTransaction.FromBytes(frame);
        }
        catch (IndexOutOfRangeException) {
          // A payload shorter than its class reads is dropped; the frame length keeps the
          // stream in step.
          continue;
        }
        if (OnTransaction != null)
          OnTransaction(this, new TxnEventArgs(txn));
      }
    }
    catch (IOException) {
    }
    catch (ObjectDisposedException) {
    }
    catch (InvalidOperationException) {
    }
    // Only a connection that was not closed on purpose is reported as lost.
    bool bLost;
    lock (_lockWrite) {
      bLost = (_client == client);
      if (bLost) {
        _client = null;
        _stream = null;
      }
    }
    client.Close();
    if (bLost && OnLost != null)
      OnLost(this, EventArgs.Empty);
  }

  private static bool ReadAll(NetworkStream stream, byte[] buf, int nStart = 0) {
    for (int n = nStart; n < buf.Length; ) {
      int nRead = stream.Read(buf, n, buf.Length - n);
      if (nRead <= 0)
        return false;
      n += nRead;
    }
    return true;
  }

  private const int c_nMaxFrame = 64 * 1024 * 1024;
  private readonly object _lockWrite = new object();
  private TcpClient _client;
  private NetworkStream _stream;
}

/// <summary>
/// The client's session with one scanner. SendTxn gives each request a new TransID; the scanner
/// answers under that ID. A request is outstanding until its final reply arrives (the notify
/// codes in between do not end it), and while one is outstanding the session is busy and
/// refuses further requests, unless a group is open (GROUPBEGIN sent, GROUPEND not yet
/// answered) or the request stops or closes something.
/// </summary>
public class Session {
  public Session() {
    _conn.OnTransaction += new EventHandler<TxnEventArgs>(Connection_OnTransaction);
    _conn.OnLost += new EventHandler(Connection_OnLost);
  }

  public event EventHandler<TxnEventArgs> OnReceivedTransaction;
  public event EventHandler<TxnEventArgs> OnSentTransaction;

  public Preferences Prefs {
    get { return _prefs; }
  }
  public ClrHost Host {
    get { return _host; }
  }
  public ClrConnection Connection {
    get { return _conn; }
  }
  public DateTime LastSelfTestTime {
    get { return _lastSelfTestTime; }
    set { _lastSelfTestTime = value; }
  }

  public bool IsBusy {
    get { lock (_lock) { return _outstanding.Count > 0; } }
  }
  public bool InGroup {
    get { lock (_lock) { return _bInGroup; } }
  }

  /// <summary>
  /// Connects to the scanner at strHost on Prefs.Port. Transaction IDs start again at 1.
  /// </summary>
  public ClrError Connect(string strHost) {
    Disconnect();
    TcpClient client = new TcpClient();
    try {
      client.Connect(strHost, _prefs.Port);
    }
    catch (SocketException) {
      client.Close();
      return ClrError.CLR_E_NOCONNECTION;
    }
    lock (_lock) {
      _ids.Reset();
      _host = new ClrHost(strHost, _prefs.Port);
    }
    _conn.Open(client);
    return ClrError.CLR_S_OK;
  }

  public void Disconnect() {
    _conn.Close();
    EndAll();
  }

  /// <summary>
  /// Returns the TransID of the request, or a negative ClrError when it is not sent.
  /// </summary>
  public int SendTxn(ClrTransaction txn) {
    return Send(txn, true, null);
  }

  /// <summary>
  /// Sends and waits up to Prefs.BlockTimeout for the final reply. Returns the reply, a
  /// TxnError transaction when the request is refused, or null when no reply came in time.
  /// </summary>
  public ClrTransaction SendTxnBlock(ClrTransaction txn) {
    Waiter w = new Waiter();
    int nTid = Send(txn, true, w);
    if (nTid < 0) {
      ClrTransaction<TxnError> err = new ClrTransaction<TxnError>(txn.ClrCode, new TxnError((ClrError)nTid, ""));
      err.Success = false;
      return err;
    }
    if (!w.Done.WaitOne(_prefs.BlockTimeout)) {
      // The request is given up, so it no longer keeps the session busy.
      lock (_lock) {
        _waiters.Remove(nTid);
        _outstanding.Remove(nTid);
      }
      return null;
    }
    return w.Reply;
  }

  /// <summary>
  /// Stops everything the scanner is running: a STOP naming no request.
  /// </summary>
  public int StopAll() {
    ClrTransaction<TxnStop> t = new ClrTransaction<TxnStop>(ClrCode.CLR_TD_STOP);
    t.Transaction.StopTID = 0;
    return Send(t, false, null);
  }

  /// <summary>
  /// Returns a new folder below Prefs.LogDirectory named after the host and the time, ending
  /// in a separator; it is created when bCreate is set.
  /// </summary>
  public string GenerateLogDirectory(bool bCreate, DateTime time) {
    string strHost = (_host == null) ? "NoHost" : _host.HostName;
    string strDir = Path.Combine(_prefs.LogDirectory, strHost, time.ToString("yyyyMMdd_HHmmss"));
    if (bCreate)
      Directory.CreateDirectory(strDir);
    return strDir + Path.DirectorySeparatorChar;
  }

  private int Send(ClrTransaction txn, bool bCheckBusy, Waiter w) {
    if (!_conn.Connected)
      return (int)ClrError.CLR_E_NOCONNECTION;
    lock (_lock) {
      if (bCheckBusy && _outstanding.Count > 0 && !_bInGroup && !IsStopOrEnd(txn.ClrCode))
        return (int)ClrError.CLR_E_ALREADY_BUSY;
      txn.TransID = _ids.Next;
      _outstanding.Add(txn.TransID);
      if (w != null)
        _waiters[txn.TransID] = w;
      if (txn.ClrCode == ClrCode.CLR_TD_GROUPBEGIN)
        _bInGroup = true;
    }
    if (OnSentTransaction != null)
      OnSentTransaction(this, new TxnEventArgs(txn));
    try {
      _conn.Send(txn);
    }
    catch (IOException) {
      lock (_lock) {
        _outstanding.Remove(txn.TransID);
        _waiters.Remove(txn.TransID);
      }
      return (int)ClrError.CLR_E_NOCONNECTION;
    }
    return txn.TransID;
  }

  private static bool IsStopOrEnd(ClrCode code) {
    return code == ClrCode.CLR_TD_STOP || code == ClrCode.CLR_TD_STOPLINEARIZATION || code == ClrCode.CLR_TD_GROUPEND;
  }

  /// <summary>
  /// The intermediate codes: they report on a request without ending it.
  /// </summary>
  public static bool IsNotify(ClrCode code) {
    switch (code) {
      case ClrCode.CLR_TD_POSNOTIFY:
      case ClrCode.CLR_TD_SCANDATANOTIFY:
      case ClrCode.CLR_TD_STARESCANDATA:
      case ClrCode.CLR_TD_LINEARIZEDATA:
      case ClrCode.CLR_TD_ENVIRONMENTNOTIFY:
      case ClrCode.CLR_TD_EXTERNALPROBESNOTIFY:
      case ClrCode.CLR_TD_CHART:
        return true;
      default:
        return false;
    }
  }

  private void Connection_OnTransaction(object sender, TxnEventArgs e) {
    ClrTransaction txn = e.Txn;
    Waiter w = null;
    if (!IsNotify(txn.ClrCode)) {
      lock (_lock) {
        _outstanding.Remove(txn.TransID);
        if (txn.ClrCode == ClrCode.CLR_TD_GROUPEND)
          _bInGroup = false;
        if (_waiters.TryGetValue(txn.TransID, out w))
          _waiters.Remove(txn.TransID);
      }
    }
    if (OnReceivedTransaction != null)
      OnReceivedTransaction(this, new TxnEventArgs(txn));
    if (w != null) {
      w.Reply = txn;
      w.Done.Set();
    }
  }

  /// <summary>
  /// A lost connection ends every request and is reported as a received ConnectionTimedOut
  /// carrying CLR_E_NOCONNECTION.
  /// </summary>
  private void Connection_OnLost(object sender, EventArgs e) {
    EndAll();
    ClrTransaction<TxnError> lost = new ClrTransaction<TxnError>(ClrCode.ConnectionTimedOut,
      new TxnError(ClrError.CLR_E_NOCONNECTION, "The connection to the scanner was lost"));
    lost.Success = false;
    if (OnReceivedTransaction != null)
      OnReceivedTransaction(this, new TxnEventArgs(lost));
  }

  private void EndAll() {
    List<Waiter> waiters;
    lock (_lock) {
      _outstanding.Clear();
      _bInGroup = false;
      waiters = new List<Waiter>(_waiters.Values);
      _waiters.Clear();
    }
    // A blocked sender gets no reply, as after a timeout.
    foreach (Waiter w in waiters)
      w.Done.Set();
  }

  private class Waiter {
    public readonly ManualResetEvent Done = new ManualResetEvent(false);
    public ClrTransaction Reply;
  }

  private readonly object _lock = new object();
  private readonly Preferences _prefs = new Preferences();
  private readonly ClrConnection _conn = new ClrConnection();
  private readonly TransIdFactory _ids = new TransIdFactory();
  private readonly HashSet<int> _outstanding = new HashSet<int>();
  private readonly Dictionary<int, Waiter> _waiters = new Dictionary<int, Waiter>();
  private ClrHost _host;
  private bool _bInGroup;
  private DateTime _lastSelfTestTime;
}
}
