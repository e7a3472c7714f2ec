/*
 * Entity for the Q_YazarkasaBankalar table, exposed as a set on soldelioEntities.
 */
namespace FP300Service.Data
{
    using System;
    
    public partial class Q_YazarkasaBankalar
    {
        public string Banka_Parametre { get; set; }
        public Nullable<int> Banka_Index { get; set; }
        public long Id { get; set; }
    }
}
