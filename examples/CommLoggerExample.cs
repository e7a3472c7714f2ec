using System;
using System.Windows.Forms;
using Ixsazo.ExDevice;

namespace Examples
{
    /// <summary>
    /// Shows CommLoggerUC on a form and logs two buffers to logHS.txt in the current folder.
    /// </summary>
    static class CommLoggerExample
    {
        public static void Run()
        {
            var form = new Form { Text = "CommLoggerUC", Width = 480, Height = 420 };
            var logger = CommLoggerUC.Instance();
            logger.Dock = DockStyle.Fill;
            form.Controls.Add(logger);
            form.Shown += (s, e) =>
            {
                logger.Log(new byte[] { 0x02, 0x10, 0xA5, 0xFF }, "sent");
                logger.Log(new byte[] { 0x06, 0x00 });
                Console.WriteLine(System.IO.File.ReadAllText("logHS.txt"));
            };
            Application.Run(form);
        }
    }
}
