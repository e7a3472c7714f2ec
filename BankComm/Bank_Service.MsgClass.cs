namespace BankComm
{
public partial class Bank_Service
{
    /// <summary>
    /// Message classes the program sends to the terminal.
    /// </summary>
    private enum MsgClass : byte
    {
        MSG_CLASS_SEND_REQUEST = 1,
        MSG_CLASS_GET_MSG_SIZE = 2,
        MSG_CLASS_CLEAR_IN = 3,
        MSG_CLASS_LCD_ON = 4,
        MSG_CLASS_LCD_OFF = 5,
        MSG_CLASS_LCD_CLEAR = 6,
        MSG_CLASS_LCD_WRITE = 7
    }
}
}
