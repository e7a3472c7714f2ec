namespace Ixsazo.POS.CompactPrinter.FP300
{
    /// <summary>
    /// One item of a fiscal receipt, as FP300Service's kredikartli carries it.
    /// </summary>
    public class Fiscalitem
    {
    }
}
