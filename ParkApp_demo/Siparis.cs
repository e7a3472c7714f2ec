/*
 * Models a receipt. fiskes holds hareket line items and odeme payments, plus discount, total,
 * cancel, invoice and tax-number fields.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;
namespace ParkApp_demo
{
    class hareket
    {
        public string komut { get; set; }
        public int sirano { get; set; }
        public string adi { get; set; }
        public string barkod { get; set; }
        public string birim { get; set; }
        public decimal miktar { get; set; }
        public decimal birimfiyat{ get; set; }
        public decimal tutar { get; set; }
        public decimal nettutar { get; set; }
        public int kdv { get; set; }

        public hareket()
        {
            // Line defaults: command kEkle, unit ADET, rate 18, and quantity, unit price, amount
            // and net amount all 1.
            komut = "kEkle"; birim = "ADET"; kdv = 18; miktar = 1; birimfiyat = 1; tutar = 1; nettutar = 1;
        }
    }

    class odeme
    {
        public string tip { get; set; }
        public decimal tutar { get; set; }
        public odeme()
        {
            // A new payment is of type oNakit with amount 0.
            tip = "oNakit"; tutar = 0;
        }
    }
    class fiskes
    {
        public List<hareket> satirlar = new List<hareket>();
        public List<odeme> odemeler = new List<odeme>();
        public decimal indirim { get; set; }
        public decimal toplam { get; set; }
        public int iptal { get; set; }
        public int fatura { get; set; }
        public string FaturaNo{ get; set; }
        public string VergiNo { get; set; }
        public int FaturaTipi { get; set; }
        public int MusteriTipi { get; set; }
        public decimal KDVTutar { get; set; }

        public fiskes()
        {
            // indirim, toplam, iptal and fatura keep their numeric default of 0, while both type
            // codes start at 1.
            KDVTutar = 0; MusteriTipi = 1; FaturaTipi = 1;
        }
        public void Ekle(string _adi, string _birim, decimal _mik,decimal _birimfiyat)
        {
            // Only name, unit, quantity and unit price are set here, so tutar, nettutar and kdv
            // keep the constructor values 1, 1 and 18. For example, 3 units at 5 still carry tutar
            // 1.
            hareket tmp = new hareket();
            tmp.adi = _adi;
            tmp.birim = _birim;
            tmp.birimfiyat = _birimfiyat;
            tmp.miktar = _mik;
            satirlar.Add(tmp);

        }

       
    }
}
