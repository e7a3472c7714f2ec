/*
 * Static settings shared by the program: QNames starts null, UseBank starts true.
 */
namespace ParkApp_demo
{
    public static class Param
    {
         
        
        public static string[] QNames = null;

        public static bool UseBank = true;        
    }
}
