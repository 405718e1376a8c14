namespace Ralronix.CLR.Comm {
using System;

/// <summary>
/// A transaction the Session sent or received.
/// </summary>
public class TxnEventArgs : EventArgs {
  public TxnEventArgs(ClrTransaction txn) {
    _txn = txn;
  }

  public ClrTransaction Txn {
    get { return _txn; }
  }

  private ClrTransaction _txn;
}

/// <summary>
/// A received transaction as the controller publishes it. Error is never null: it is the
/// TxnError the scanner sent, or an empty one holding CLR_S_OK.
/// </summary>
public class ClrEventArgs : EventArgs {
  public ClrEventArgs(ClrTransaction txn) {
    _nTransID = txn.TransID;
    _bSuccess = txn.Success;
    _error = (txn.Payload as TxnError) ?? new TxnError();
  }

  public int TransID {
    get { return _nTransID; }
  }
  public bool Success {
    get { return _bSuccess; }
    set { _bSuccess = value; }
  }
  public TxnError Error {
    get { return _error; }
    set { _error = value; }
  }

  private int _nTransID;
  private bool _bSuccess;
  private TxnError _error;
}

/// <summary>
/// Also gives the payload as T; it is null when the reply carries another class, such as a
/// TxnError.
/// </summary>
public class ClrEventArgsTxn<T> : ClrEventArgs where T : Txn {
  public ClrEventArgsTxn(ClrTransaction txn)
    : base(txn) {
    _txn = txn.Payload as T;
  }

  public T Txn {
    get { return _txn; }
  }

  private T _txn;
}

/// <summary>
/// Every received transaction, as the controller passes it on.
/// </summary>
public class EventArgsClrTxn : EventArgs {
  public EventArgsClrTxn(ClrTransaction txn) {
    _txn = txn;
  }

  public ClrTransaction Txn {
    get { return _txn; }
  }

  private ClrTransaction _txn;
}
}
