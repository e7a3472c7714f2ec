/*
 * Error codes that follow a Nak byte; they also label local failures.
 */
namespace BankComm
{
    public enum RemoteErr : byte
{
    UNKNOWN = 0,
    UNKNOWN_CMD = 1,
    BAD_RESPONSE = 2,
    BANK_NOT_SET = 3,
    MSGQ_READ_TO = 4,
    ENC_ERROR = 5,
    DEC_ERROR = 6,
    WRONG_ENC_HASH = 7,
    KEY_EXPIRED = 8,
    ENC_INIT_ERROR = 9
}
}
