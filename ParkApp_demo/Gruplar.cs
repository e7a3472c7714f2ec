/*
 * Maps a KDV rate to a group code. Ekle appends rate/code pairs to the grup list, and GrupVer
 * scans that list to turn a rate into its code.
 */
using System.Collections.Generic;

namespace ParkApp_demo
{
    class kdvgrup
    {
        public int kdvoran { get; set; }
        public string grupkodu { get; set; }
        public kdvgrup()
        { kdvoran = 18; grupkodu = "1111";          
        }
    }

    class gruplar
    {
        public List<kdvgrup> grup = new List<kdvgrup>();
        public void Ekle(int _kdv, string _grup)
        {
            kdvgrup tmp = new kdvgrup();
            tmp.kdvoran = _kdv;
            tmp.grupkodu = _grup;
            grup.Add(tmp);
        }
        public string GrupVer(int kdv)
        {
            // GrupVer returns the code of the first entry whose rate equals kdv. On no match, or
            // an empty list, it returns "1111", which is also a new kdvgrup's default code.
            string tmp = "1111";
            for (int i=0;i<grup.Count;i++)
            {
                if (grup[i].kdvoran == kdv)
                {
                    tmp = grup[i].grupkodu;
                    return tmp;
                }
            }
            return tmp;
        }
    }
}
