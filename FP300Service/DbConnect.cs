/*
 * Reads and updates the register tables using settings from ayar.ini: ConnectionRead builds the
 * connection string that each method applies to a fresh context. Connect and YazarKasaDurum use
 * the first Q_yazarkasa row, and YazarKasaDurum sets that row's active flag and detail from a
 * status string. kasaDetay returns all lines of one unconfirmed receipt for this machine once
 * their sums match fistutar. updateTekKasa and updateKasa then mark rows confirmed with a result
 * code, by adsno or by K_ID.
 */
using FP300Service.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace FP300Service
{
    /// <summary>
    /// Each public method builds its own context, disposed when it returns, and points it at the
    /// connection string from ConnectionRead, so every call rereads the settings file.
    /// </summary>
    class DbConnect
    {
        /// <summary>
        /// Returns the first register row the query yields, or null when the table is empty.
        /// </summary>
        public Q_yazarkasa Connect()
        {
            using soldelioEntities db = new soldelioEntities();
            db.Database.Connection.ConnectionString = ConnectionRead();
            var yazarkasa = db.Q_yazarkasa.FirstOrDefault();

            return yazarkasa;
        }
        /// <summary>
        /// Only the two exact failure strings deactivate the register. Any other value, including
        /// null, reactivates it and clears the detail: "OK" gives kasaaktif true and kasadurumdetay
        /// "". A first row must exist, since it is written without a null check.
        /// </summary>
        public void YazarKasaDurum(string durum)
        {
            using soldelioEntities db = new soldelioEntities();
           
            db.Database.Connection.ConnectionString = ConnectionRead();

            var yazarkasa = db.Q_yazarkasa.FirstOrDefault();

            if (durum == "İŞLEM BAŞARISIZ")
            {
                yazarkasa.kasadurumdetay = "DIGER";
                yazarkasa.kasaaktif = false;
            }
            else if (durum == "İŞLEM BAŞARISIZ1")
            {
                yazarkasa.kasaaktif = false;
                yazarkasa.kasadurumdetay = "YAZMA HATASI";
              
            }
            else
            {
                yazarkasa.kasadurumdetay =  "";
                yazarkasa.kasaaktif = true;
            }

            db.SaveChanges();
        }
        public List<Q_Yazarkasa_total> kasaDetay(int deneme = 0)
        {
            // fistoplam sums Fiyat over lines with a department, and fisadetoplam sums TUTAR over
            // lines whose DEPARTMENT is the empty string. A null DEPARTMENT counts as a department
            // line.
            decimal fistoplam, fisadetoplam;
            fistoplam = fisadetoplam = 0;
            using soldelioEntities db = new soldelioEntities();
            db.Database.Connection.ConnectionString = ConnectionRead();
            String pc_name = Environment.MachineName;
            // Finds one unconfirmed line of this machine only to learn its adsno; with none, an
            // empty list is returned.
            var yazarKasaDetay = db.Q_Yazarkasa_total.Where(x => x.onay == false && x.PC_NAME == pc_name).FirstOrDefault();
            List<Q_Yazarkasa_total> yazarkasalar = new List<Q_Yazarkasa_total>();



            if (yazarKasaDetay != null)
            {
                // Collects every line with that adsno in K_ID order, whatever its PC_NAME or onay.
                yazarkasalar = db.Q_Yazarkasa_total.Where(x => x.adsno == yazarKasaDetay.adsno).OrderBy(x => x.K_ID).ToList();
                foreach (var y in yazarkasalar)
                {
                    if (y.DEPARTMENT == "")
                    {
                        // TUTAR is parsed with the current culture. Null gives 0, and an empty or
                        // non-numeric string throws, which is not caught here.
                        fisadetoplam = fisadetoplam + Convert.ToDecimal(y.TUTAR);
                    }
                    else
                    {
                        fistoplam = fistoplam + Convert.ToDecimal(y.Fiyat);
                    }
                }
                // Both sums must equal fistutar, e.g. items 10 + 5 and one payment of 15 against a
                // total of 15. On mismatch it waits 400 ms and retries, up to 25 times (10 s), until
                // the rows agree or change; then it returns no lines, as when no receipt waits.
                if(Convert.ToDecimal(yazarKasaDetay.fistutar) != fistoplam || Convert.ToDecimal(yazarKasaDetay.fistutar) != fisadetoplam)
                {
                    Thread.Sleep(400);

                   return  deneme < 25 ? kasaDetay(deneme + 1) : new List<Q_Yazarkasa_total>();
                }
            }

            return yazarkasalar;
        }
        /// <summary>
        /// Marks every row whose adsno equals id as confirmed. It writes the failure text when hata
        /// is "1" and "OK" for any other value. Each row is saved separately, and "ok" is returned
        /// even when nothing matched.
        /// </summary>
        public string updateTekKasa(int id,string hata)
        {
            using soldelioEntities db = new soldelioEntities();
            db.Database.Connection.ConnectionString = ConnectionRead();
            var kasaDetayUpdate = db.Q_Yazarkasa_total.Where(x => x.adsno == id).ToList();
            foreach (var y in kasaDetayUpdate)
            {
                if(hata=="1")
                {
                    y.hatakodu = "Ödeme Alınamadı";
                }
                else
                {
                    y.hatakodu = "OK";
                }
                y.onay = true;
                
                db.SaveChanges();
            }
            
            
            string donus = "ok";
  

            return donus;
        }
        /// <summary>
        /// Does the same for the rows whose K_ID equals id, so a single line can be confirmed
        /// instead of a whole receipt.
        /// </summary>
        public string updateKasa(int id, string hata)
        {
            using soldelioEntities db = new soldelioEntities();
            db.Database.Connection.ConnectionString = ConnectionRead();
            var kasaDetayUpdate = db.Q_Yazarkasa_total.Where(x => x.K_ID == id).ToList();
            foreach (var y in kasaDetayUpdate)
            {
                if(hata=="1")
                {
                    y.hatakodu = "Ödeme Alınamadı";
                }
                else
                {
                    y.hatakodu = "OK";
                }
                y.onay = true;

                db.SaveChanges();
            }


            string donus = "ok";


            return donus;
        }
        /// <summary>
        /// Line one of ayar.ini next to the executable gives the server and line two the database;
        /// later lines are ignored. Empty values fall back to defaults, so a file holding only
        /// "SRV1" yields data source=SRV1 with catalog soldelio. Any exception, such as a missing
        /// file, returns the fixed localhost string.
        /// </summary>
        public string ConnectionRead()
        {
            string data_source = "";
            try
            {
                StreamReader okunan = new StreamReader(Application.StartupPath + "\\ayar.ini");
                string satir = "";
                string server = "";
                string database = "";
                int sayac = 0;
                while ((satir = okunan.ReadLine()) != null)
                {
                    if (sayac == 0)
                    {
                        server = satir;
                        server = KarakterTemizle(server);
                        sayac++;

                    }
                    else if (sayac == 1)
                    {
                        database = satir;
                        database = KarakterTemizle(database);
                        sayac++;
                    }

                }

                okunan.Close();
                if (server == "") { server = "server"; }
                if (database == "") { database = "soldelio"; }
                data_source = "data source=" + server + ";initial catalog=" + database + ";user id=via;password=<password>;MultipleActiveResultSets=True;App=EntityFramework&quot;";
            }
            catch (Exception)
            {
                data_source = "data source=localhost\\sqlexpress;initial catalog=soldelio;user id=via;password=<password>;MultipleActiveResultSets=True;App=EntityFramework&quot;";

            }
            return data_source;
        }

        /// <summary>
        /// Removes %, *, =, ? and +, and turns single and double quotes into spaces, so "db=1'x"
        /// becomes "db1 x". On null input the exception is swallowed and null is returned.
        /// </summary>
        public string KarakterTemizle(string kelime)
        {
            try
            {
                kelime = kelime.Replace("%", "");
                kelime = kelime.Replace("*", "");
                kelime = kelime.Replace("=", "");
                kelime = kelime.Replace("?", "");
                kelime = kelime.Replace("+", "");
                kelime = kelime.Replace("'", " ");
                kelime = kelime.Replace('"', ' ');
            }
            catch (Exception)
            {

            }
            return kelime;
        }
    }
}
