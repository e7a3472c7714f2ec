/*
 * Register row with connection fields and status flags; DbConnect reads and writes only the first
 * row a query returns.
 */
namespace FP300Service.Data
{
    using System;
    
    public partial class Q_yazarkasa
    {
        public string KASA { get; set; }
        public Nullable<double> limit { get; set; }
        /// <summary>
        /// kasadurumdetay and kasaaktif are written together by YazarKasaDurum: empty and true on
        /// success, a failure text and false otherwise.
        /// </summary>
        public string kasadurumdetay { get; set; }
        public Nullable<bool> kasaaktif { get; set; }
        public Nullable<bool> urunadyaz { get; set; }
        public int id { get; set; }
        public Nullable<System.DateTime> zaman { get; set; }
        public string ip { get; set; }
        public string port { get; set; }
        public string fid { get; set; }
        public string kasayer { get; set; }
        public Nullable<bool> zrap { get; set; }
        public Nullable<bool> xrap { get; set; }
    }
}
