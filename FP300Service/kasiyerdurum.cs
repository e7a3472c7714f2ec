/*
 * Plain data holders with no logic of their own: a pair of static flags, line and payment records
 * gathered into a container of two lists, and a second set of public classes with arrays of the
 * FP300 library's Fiscalitem type plus payments and adjustments. Nothing here calls anything else;
 * the only shared state is the two static flags, which each construction of their class resets.
 */
using Ixsazo.POS.CompactPrinter.FP300;
using System;
using System.Collections.Generic;

namespace FP300Service
{
    class kasiyerdurum
    {
        public static bool satisbagli { get; set; }
        public static bool programbagli { get; set; }
        /// <summary>
        /// The constructor writes static properties, so creating any instance clears both flags for
        /// all code that reads them, not just for the new object.
        /// </summary>
        public kasiyerdurum()
        {
            satisbagli = false;
            programbagli = false;
        }
    }
    class satir
    {
        //Satır bilgileri
        public int pluno { get; set; }
        public string barkod { get; set; }
        public decimal adet { get; set; }
        public decimal fiyat { get; set; }
        public decimal tutar { get; set; }
        public string adi { get; set; }
        public int kisimno { get; set; }
        public satir()
        {
            pluno = 0;
            barkod = "";
            // Quantity defaults to 1 rather than 0, so a line built without setting it starts at
            // one unit.
            adet = 1;
            fiyat = 0;
            tutar = 0;
            adi = "";
            // Department number stays 0 unless set explicitly.
            kisimno = 0; //default olarak her zaman 0
        }
    }
    class odeme
    {
        public int odemetipi { get; set; }
        public int indeks { get; set; }
        public decimal odemesi { get; set; }

        public odeme()
        {
            odemetipi = 0;
            // Index starts at -1, a negative value distinct from every zero-based position, while
            // the other two fields start at 0.
            indeks = -1;
            odemesi = 0;
        }
    }
    class fiskes
    {
        public decimal toplamodeme { get; set; }
        /// <summary>
        /// Both lists are created with the object, so they start empty rather than null.
        /// </summary>
        public List<satir> satirlar = new List<satir>();
        public List<odeme> odemeler = new List<odeme>();
        public fiskes()
        {

        }
    }

    public class kredikartli
    {
        public Fiscalitem[] FiscalItems { get; set; }
        public Payment[] Payments { get; set; }
        public Adjustment[] Adjustments { get; set; }
        /// <summary>
        /// Totals here are double, unlike the decimal amounts in the classes above.
        /// </summary>
        public double toplamodeme { get; set; }
        public double karttoplam { get; set; }
        /// <summary>
        /// These strings start empty instead of null, while the arrays above stay null and the flag
        /// below stays false until set.
        /// </summary>
        public string gelenhandle { get; set; } = "";
        public string vkn { get; set; } = "";
        public bool yemekfisi { get; set; }
        public string sirano { get; set; } = "";
        public kredikartli()
        {

        }
    }
    public class Payment
    {
        public int Type { get; set; }
        public int Index { get; set; }
        public double PaidTotal { get; set; }
        public bool viaByEFT { get; set; }
        public int SequenceNo { get; set; }
        public Payment()
        {

        }
    }
    
    public class Adjustment
    {
        public int Type { get; set; }
        public double Amount { get; set; }
        public string NoteLine1 { get; set; }
        public Adjustment()
        {

        }
    }

   
}
