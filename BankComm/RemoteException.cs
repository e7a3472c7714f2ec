/// <summary>
/// Exception carrying a RemoteErr code. Every constructor ends in the (error, detail) one, which
/// also stores the code in the static LastError. LastError is shared across instances and threads
/// and reflects the last exception constructed, thrown or not. The base Exception receives no
/// message or inner exception, so the wrapped exception is reachable only through GetBaseException.
/// Message appends a per-code StringTable text to detail for all ten defined codes, and any other
/// value yields a fixed text without detail. Error is a public field, so changing it changes
/// Message.
/// </summary>
internal sealed class RemoteException : System.Exception
{
    private string detail = string.Empty;
    private System.Exception inner;
    public BankComm.RemoteErr Error;
    public static BankComm.RemoteErr LastError;

    public RemoteException(BankComm.RemoteErr error, string detail)
    {
        Error = LastError = error;
        this.detail = detail;
    }

    public RemoteException(BankComm.RemoteErr error, System.Exception inner, string detail) : this
        (error, detail)
    {
        this.inner = inner;
    }

    public RemoteException(BankComm.RemoteErr error) : this
        (error, string.Empty)
    {
    }

    public RemoteException(BankComm.RemoteErr error, System.Exception inner) : this
        (error, inner, string.Empty)
    {
    }

    /// <summary>
    /// Returns the wrapped exception, or this one when none of the constructors given an inner
    /// exception was used.
    /// </summary>
    public override System.Exception GetBaseException()
    {
        return inner ?? this;
    }

    public override string Message
    {
      get
      {
        switch (Error)
        {
        case BankComm.RemoteErr.WRONG_ENC_HASH:
          return detail + StringTable.Get(184175725);
        case BankComm.RemoteErr.BANK_NOT_SET:
          return detail + StringTable.Get(184175621);
        case BankComm.RemoteErr.DEC_ERROR:
          return detail + StringTable.Get(184175661);
        case BankComm.RemoteErr.ENC_ERROR:
          return detail + StringTable.Get(184176085);
        case BankComm.RemoteErr.MSGQ_READ_TO:
          return detail + StringTable.Get(184176125);
        case BankComm.RemoteErr.UNKNOWN:
          return detail + StringTable.Get(184176030);
        case BankComm.RemoteErr.UNKNOWN_CMD:
          return detail + StringTable.Get(184176058);
        case BankComm.RemoteErr.BAD_RESPONSE:
          return detail + StringTable.Get(184176036);
        case BankComm.RemoteErr.ENC_INIT_ERROR:
          return detail + StringTable.Get(184175950);
        case BankComm.RemoteErr.KEY_EXPIRED:
          return detail + StringTable.Get(184175977);
        }
        return StringTable.Get(184175882);
      }
    }
}
