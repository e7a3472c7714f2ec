/*
 * One line of a receipt in Q_Yazarkasa_total. DbConnect finds pending lines by onay false and
 * PC_NAME, groups them by adsno and compares their sums with fistutar.
 */
namespace FP300Service.Data
{
    using System;
    
    public partial class Q_Yazarkasa_total
    {
        public long K_ID { get; set; }
        public string DEPARTMENT { get; set; }
        /// <summary>
        /// Summed as a decimal string, but only for lines whose DEPARTMENT is the empty string.
        /// </summary>
        public string TUTAR { get; set; }
        public string PC_NAME { get; set; }
        public string PC_USER { get; set; }
        public string PC_TARIHI { get; set; }
        public Nullable<double> adsno { get; set; }
        public Nullable<System.DateTime> tarih { get; set; }
        public string Saat { get; set; }
        public Nullable<bool> onay { get; set; }
        public Nullable<double> fistutar { get; set; }
        public string StokKodu { get; set; }
        public string StokAdi { get; set; }
        public Nullable<double> Adet { get; set; }
        public Nullable<double> Fiyat { get; set; }
        public string odemetipi { get; set; }
        /// <summary>
        /// Set to "OK" or a failure text at the moment onay is set true.
        /// </summary>
        public string hatakodu { get; set; }
        public string HESADI { get; set; }
        public string Verda { get; set; }
        public string Verno { get; set; }
        public string Barkod { get; set; }
        public Nullable<int> TaksitSayisi { get; set; }
        public Nullable<int> BankaIndex { get; set; }
    }
}
