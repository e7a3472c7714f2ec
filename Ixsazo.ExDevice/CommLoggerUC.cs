/*
 * Formats byte buffers as space-separated two-digit hex text and appends them to a text file. One
 * overload writes a time-stamped note line before the hex line. Both overloads feed AddLog, which
 * creates the file if it is missing and then appends.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Ixsazo.ExDevice {
    /// <summary>
    /// log communication bytes to a text file
    /// </summary>
    public class CommLoggerUC : UserControl {
        static CommLoggerUC commLogger;
        bool logOn;
        private IContainer components;
        private RichTextBox txtLog;

        public bool LogOn
        {
            get { return logOn; }
            set { logOn = value; }
        }
        bool scroolOn = true;
        public bool ScroolOn
        {
            get { return scroolOn; }
            set { scroolOn = value; }
        }
        /// <summary>
        /// This is a relative path, so the file is resolved against the process's current working
        /// directory.
        /// </summary>
        string logFileName = "logHS.txt";

        private CommLoggerUC() {
            InitializeComponent();
        }

        public static CommLoggerUC Instance() {
            // The control is created lazily on the first call, with no locking.
            if (commLogger == null) {
                commLogger = new CommLoggerUC();
            }
            return commLogger;
        }

        public void Log(byte[] buffer, string note) {
            string msg = "";
            for (int i = 0; i < buffer.Length; i++) {
                // Each byte becomes two uppercase hex digits and a space, so {10, 255} gives "0A
                // FF ", and an empty buffer gives an empty line.
                msg += buffer[i].ToString("X2") + " ";
            }
            // The time uses dots as separators, for example "14.05.09 note".
            AddLog(string.Format("{0:HH.mm.ss} {1}", DateTime.Now, note));
            AddLog(msg);
        }

        public void Log(byte[] buffer) {
            string msg = "";
            for (int i = 0; i < buffer.Length; i++) {
                msg += buffer[i].ToString("X2") + " ";
            }
            AddLog(msg);
        }

        delegate void AddLogDelegate(string log);

        private void AddLog(string log) {
            if (!File.Exists(logFileName)) {
                File.Create(logFileName).Close();
            }
            // Each call appends exactly one line, ended by the platform newline.
            File.AppendAllText(logFileName, log + Environment.NewLine);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.txtLog = new RichTextBox();
            this.SuspendLayout();
            // 
            // txtLog
            // 
            this.txtLog.Dock = DockStyle.Fill;
            this.txtLog.Location = new Point(0, 0);
            this.txtLog.Name = "txtLog";
            this.txtLog.Size = new Size(453, 387);
            this.txtLog.TabIndex = 0;
            this.txtLog.WordWrap = true;
            // 
            // CommLoggerUC
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtLog);
            this.Name = "CommLoggerUC";
            this.Size = new Size(453, 387);
            this.ResumeLayout(false);
        }
    }
}
