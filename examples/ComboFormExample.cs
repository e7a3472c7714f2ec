using System;
using System.Collections.Generic;
using ParkApp_demo;

namespace Examples
{
    /// <summary>
    /// Shows ComboForm with three items and prints Selected after OK.
    /// </summary>
    static class ComboFormExample
    {
        public static void Run()
        {
            using (var form = new ComboForm { Items = new List<string> { "Cash", "Card", "Voucher" } })
            {
                form.ShowDialog();
                Console.WriteLine("Selected: " + (form.Selected ?? "(none)"));
            }
        }
    }
}
