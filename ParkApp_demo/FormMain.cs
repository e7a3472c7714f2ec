/*
 * Builds a demo window that drives a bank terminal. The constructor creates the fiscal printer
 * from the PrinterRoll setting and, when Param.UseBank is set, connects the Bank over TCP using
 * hex keys from the app settings. Every button handler and the timer pass a lambda to RunBank.
 * RunBank refuses a new call while bankBusy is set, logs the returned text or the exception
 * message, and then clears the flag. Pay and EOD also advance the receipt and Z counters that
 * later payments pass on.
 */
namespace ParkApp_demo
{
	using System;
	using System.Configuration;
	using System.Linq;
	using System.Windows.Forms;
	using Serv;
	using Stubs;

	/// <summary>
	/// The main window: one button for each bank operation, the amount or text box, and the log.
	/// </summary>
	public class FormMain : Form
	{
		/// <summary>
		/// The fiscal printer that Bank prints on.
		/// </summary>
		public static FiscalPrinter fp;

		private System.ComponentModel.IContainer components;
		private TextBox textBoxAmount;
		private ListBox listBoxLog;
		private Timer timerBank;
		private Button buttonPay;
		private Button buttonHallo;
		private Button buttonShow;
		private Button buttonKeyEx;
		private Button buttonAcqSel;
		private Button buttonGeneralMenu;
		private Button buttonSetEncrypt;
		private Button buttonEOD;
		private Button buttonLCD;
		private Button buttonPrintLater;
		private Button buttonPrintTest;
		private Button buttonDie;
		private Button buttonLCDOff;

		/// <summary>
		/// bank stays null until the Connect call runs, and receiptNo starts at 0, so the first Pay
		/// sends 1.
		/// </summary>
		private Bank bank;
		private bool bankBusy;
		private uint receiptNo;
		private uint zNo = 1;
		private uint ejNo = 1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.textBoxAmount = new System.Windows.Forms.TextBox();
			this.listBoxLog = new System.Windows.Forms.ListBox();
			this.timerBank = new System.Windows.Forms.Timer(this.components);
			this.buttonPay = new System.Windows.Forms.Button();
			this.buttonHallo = new System.Windows.Forms.Button();
			this.buttonShow = new System.Windows.Forms.Button();
			this.buttonKeyEx = new System.Windows.Forms.Button();
			this.buttonAcqSel = new System.Windows.Forms.Button();
			this.buttonGeneralMenu = new System.Windows.Forms.Button();
			this.buttonSetEncrypt = new System.Windows.Forms.Button();
			this.buttonEOD = new System.Windows.Forms.Button();
			this.buttonLCD = new System.Windows.Forms.Button();
			this.buttonPrintLater = new System.Windows.Forms.Button();
			this.buttonPrintTest = new System.Windows.Forms.Button();
			this.buttonDie = new System.Windows.Forms.Button();
			this.buttonLCDOff = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBoxAmount
			// 
			this.textBoxAmount.Location = new System.Drawing.Point(12, 12);
			this.textBoxAmount.Name = "textBoxAmount";
			this.textBoxAmount.Size = new System.Drawing.Size(462, 20);
			this.textBoxAmount.TabIndex = 0;
			this.textBoxAmount.Text = "10";
			// 
			// buttonPay
			// 
			this.buttonPay.Location = new System.Drawing.Point(12, 40);
			this.buttonPay.Name = "buttonPay";
			this.buttonPay.Size = new System.Drawing.Size(111, 32);
			this.buttonPay.TabIndex = 2;
			this.buttonPay.Text = "Pay";
			this.buttonPay.Click += new System.EventHandler(this.buttonPay_Click);
			// 
			// buttonHallo
			// 
			this.buttonHallo.Location = new System.Drawing.Point(129, 40);
			this.buttonHallo.Name = "buttonHallo";
			this.buttonHallo.Size = new System.Drawing.Size(111, 32);
			this.buttonHallo.TabIndex = 3;
			this.buttonHallo.Text = "Hallo";
			this.buttonHallo.Click += new System.EventHandler(this.buttonHallo_Click);
			// 
			// buttonShow
			// 
			this.buttonShow.Location = new System.Drawing.Point(246, 40);
			this.buttonShow.Name = "buttonShow";
			this.buttonShow.Size = new System.Drawing.Size(111, 32);
			this.buttonShow.TabIndex = 4;
			this.buttonShow.Text = "Show";
			this.buttonShow.Click += new System.EventHandler(this.buttonShow_Click);
			// 
			// buttonKeyEx
			// 
			this.buttonKeyEx.Location = new System.Drawing.Point(363, 40);
			this.buttonKeyEx.Name = "buttonKeyEx";
			this.buttonKeyEx.Size = new System.Drawing.Size(111, 32);
			this.buttonKeyEx.TabIndex = 5;
			this.buttonKeyEx.Text = "KeyEx";
			this.buttonKeyEx.Click += new System.EventHandler(this.buttonKeyEx_Click);
			// 
			// buttonAcqSel
			// 
			this.buttonAcqSel.Location = new System.Drawing.Point(12, 78);
			this.buttonAcqSel.Name = "buttonAcqSel";
			this.buttonAcqSel.Size = new System.Drawing.Size(111, 32);
			this.buttonAcqSel.TabIndex = 6;
			this.buttonAcqSel.Text = "AcqSel";
			this.buttonAcqSel.Click += new System.EventHandler(this.buttonAcqSel_Click);
			// 
			// buttonGeneralMenu
			// 
			this.buttonGeneralMenu.Location = new System.Drawing.Point(129, 78);
			this.buttonGeneralMenu.Name = "buttonGeneralMenu";
			this.buttonGeneralMenu.Size = new System.Drawing.Size(111, 32);
			this.buttonGeneralMenu.TabIndex = 7;
			this.buttonGeneralMenu.Text = "General menu";
			this.buttonGeneralMenu.Click += new System.EventHandler(this.buttonGeneralMenu_Click);
			// 
			// buttonSetEncrypt
			// 
			this.buttonSetEncrypt.Location = new System.Drawing.Point(246, 78);
			this.buttonSetEncrypt.Name = "buttonSetEncrypt";
			this.buttonSetEncrypt.Size = new System.Drawing.Size(111, 32);
			this.buttonSetEncrypt.TabIndex = 8;
			this.buttonSetEncrypt.Text = "SetEncrypt";
			this.buttonSetEncrypt.Click += new System.EventHandler(this.buttonSetEncrypt_Click);
			// 
			// buttonEOD
			// 
			this.buttonEOD.Location = new System.Drawing.Point(363, 78);
			this.buttonEOD.Name = "buttonEOD";
			this.buttonEOD.Size = new System.Drawing.Size(111, 32);
			this.buttonEOD.TabIndex = 9;
			this.buttonEOD.Text = "EOD";
			this.buttonEOD.Click += new System.EventHandler(this.buttonEOD_Click);
			// 
			// buttonLCD
			// 
			this.buttonLCD.Location = new System.Drawing.Point(12, 116);
			this.buttonLCD.Name = "buttonLCD";
			this.buttonLCD.Size = new System.Drawing.Size(111, 32);
			this.buttonLCD.TabIndex = 10;
			this.buttonLCD.Text = "LCD";
			this.buttonLCD.Click += new System.EventHandler(this.buttonLCD_Click);
			// 
			// buttonPrintLater
			// 
			this.buttonPrintLater.Location = new System.Drawing.Point(129, 116);
			this.buttonPrintLater.Name = "buttonPrintLater";
			this.buttonPrintLater.Size = new System.Drawing.Size(111, 32);
			this.buttonPrintLater.TabIndex = 11;
			this.buttonPrintLater.Text = "Print later";
			this.buttonPrintLater.Click += new System.EventHandler(this.buttonPrintLater_Click);
			// 
			// buttonPrintTest
			// 
			this.buttonPrintTest.Location = new System.Drawing.Point(246, 116);
			this.buttonPrintTest.Name = "buttonPrintTest";
			this.buttonPrintTest.Size = new System.Drawing.Size(111, 32);
			this.buttonPrintTest.TabIndex = 12;
			this.buttonPrintTest.Text = "Print test";
			this.buttonPrintTest.Click += new System.EventHandler(this.buttonPrintTest_Click);
			// 
			// buttonDie
			// 
			this.buttonDie.Location = new System.Drawing.Point(363, 116);
			this.buttonDie.Name = "buttonDie";
			this.buttonDie.Size = new System.Drawing.Size(111, 32);
			this.buttonDie.TabIndex = 13;
			this.buttonDie.Text = "Die";
			this.buttonDie.Click += new System.EventHandler(this.buttonDie_Click);
			// 
			// buttonLCDOff
			// 
			this.buttonLCDOff.Location = new System.Drawing.Point(12, 154);
			this.buttonLCDOff.Name = "buttonLCDOff";
			this.buttonLCDOff.Size = new System.Drawing.Size(111, 32);
			this.buttonLCDOff.TabIndex = 14;
			this.buttonLCDOff.Text = "LCD off";
			this.buttonLCDOff.Click += new System.EventHandler(this.buttonLCDOff_Click);
			// 
			// listBoxLog
			// 
			this.listBoxLog.HorizontalScrollbar = true;
			this.listBoxLog.Location = new System.Drawing.Point(12, 198);
			this.listBoxLog.Name = "listBoxLog";
			this.listBoxLog.Size = new System.Drawing.Size(462, 238);
			this.listBoxLog.TabIndex = 1;
			// 
			// timerBank
			// 
			this.timerBank.Interval = 30000;
			this.timerBank.Tick += new System.EventHandler(this.timerBank_Tick);
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(486, 448);
			this.Controls.Add(this.buttonPay);
			this.Controls.Add(this.buttonHallo);
			this.Controls.Add(this.buttonShow);
			this.Controls.Add(this.buttonKeyEx);
			this.Controls.Add(this.buttonAcqSel);
			this.Controls.Add(this.buttonGeneralMenu);
			this.Controls.Add(this.buttonSetEncrypt);
			this.Controls.Add(this.buttonEOD);
			this.Controls.Add(this.buttonLCD);
			this.Controls.Add(this.buttonPrintLater);
			this.Controls.Add(this.buttonPrintTest);
			this.Controls.Add(this.buttonDie);
			this.Controls.Add(this.buttonLCDOff);
			this.Controls.Add(this.listBoxLog);
			this.Controls.Add(this.textBoxAmount);
			this.Name = "FormMain";
			this.Text = "ParkApp demo";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public FormMain()
		{
			InitializeComponent();
			fp = new FiscalPrinter(ConfigurationManager.AppSettings["PrinterRoll"]);
			if (Param.UseBank)
			{
				// Connect goes through RunBank, so a bad setting or a failed connection is logged
				// rather than stopping the window. The timer is started last, so ticks only arrive
				// once Init, SetPort and SetKeys have all returned.
				RunBank("Connect", () =>
				{
					bank = new Bank();
					bank.Init();
					bank.SetPort(new TCP_Serial(ConfigurationManager.AppSettings["BankHost"], int.Parse(ConfigurationManager.AppSettings["BankPort"])));
					// Keys go to SetKeys as one array in the order BankKey, BankIv, BankMacKey.
					bank.SetKeys(new[] { "BankKey", "BankIv", "BankMacKey" }.Select(k => Hex(ConfigurationManager.AppSettings[k])).ToArray());
					bank.KeyExpired += bank_KeyExpired;
					timerBank.Start();
					return "ok";
				});
			}
		}

		private static byte[] Hex(string hex)
		{
			// Takes two hex digits per byte, so "0A1B" gives 0x0A, 0x1B. With an odd length the
			// last digit is dropped, because five characters give Length / 2 = 2 bytes.
			return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
		}

		private void Log(string line)
		{
			listBoxLog.Items.Add(DateTime.Now.ToString("HH:mm:ss ") + line);
			listBoxLog.TopIndex = listBoxLog.Items.Count - 1;
		}

		/// <summary>
		/// Runs one bank call at a time and logs its result or its exception's message.
		/// </summary>
		private void RunBank(string name, Func<string> call)
		{
			if (bankBusy)
			{
				Log(name + ": busy");
				return;
			}
			bankBusy = true;
			try
			{
				Log(name + ": " + call());
			}
			catch (Exception exception)
			{
				Log(name + ": " + exception.Message);
			}
			finally
			{
				// Cleared in finally so that a call which throws does not leave every later call
				// logged as busy.
				bankBusy = false;
			}
		}

		private void bank_KeyExpired()
		{
			Log("Bank keys expired");
		}

		private void timerBank_Tick(object sender, EventArgs e)
		{
			// The tick skips silently while another call runs, instead of logging busy as RunBank
			// would.
			if (bank.TimerBankEnabled && !bankBusy)
			{
				RunBank("Hallo (timer)", () => { bank.Hallo(); return "ok"; });
			}
		}

		private void buttonPay_Click(object sender, EventArgs e)
		{
			RunBank("Pay", () =>
			{
				// Arguments are evaluated left to right, so a non-numeric amount throws in
				// decimal.Parse before receiptNo is incremented. Once Pay is reached, the number
				// is used up whatever the response.
				int result = bank.Pay(decimal.Parse(textBoxAmount.Text), zNo, ++receiptNo, ejNo, null, DateTime.Now);
				if (result == 0)
				{
					bank.RcpsClearBuf();
					bank.SaleRcpReq();
					bank.RcpsPrint();
				}
				return "response " + result;
			});
		}

		private void buttonHallo_Click(object sender, EventArgs e)
		{
			RunBank("Hallo", () => { bank.Hallo(); return "ok"; });
		}

		private void buttonShow_Click(object sender, EventArgs e)
		{
			RunBank("Show", () => { bank.ShowAndWaitRcpsAndPrint(); return "ok"; });
		}

		private void buttonKeyEx_Click(object sender, EventArgs e)
		{
			RunBank("KeyEx", () => { bank.KeyEx(); return "ok"; });
		}

		private void buttonAcqSel_Click(object sender, EventArgs e)
		{
			RunBank("AcqSel", () => { bank.AcqSel(); return "ok"; });
		}

		private void buttonGeneralMenu_Click(object sender, EventArgs e)
		{
			RunBank("General menu", () => { bank.GeneralMenu(); return "ok"; });
		}

		private void buttonSetEncrypt_Click(object sender, EventArgs e)
		{
			RunBank("SetEncrypt", () => { bank.SetEncrypt(true); return "ok"; });
		}

		private void buttonEOD_Click(object sender, EventArgs e)
		{
			// zNo goes up only when both the batch close and the printing return without throwing.
			RunBank("EOD", () => { bank.EOD_BatchClose(); bank.WaitRcpsAndPrint(); zNo++; return "ok"; });
		}

		private void buttonLCD_Click(object sender, EventArgs e)
		{
			RunBank("LCD", () => { bank.LCD_ON(); bank.LCD_CLEAR(); bank.LCD_WRITE(textBoxAmount.Text); return "ok"; });
		}

		private void buttonLCDOff_Click(object sender, EventArgs e)
		{
			RunBank("LCD off", () => { bank.LCD_OFF(); return "ok"; });
		}

		private void buttonPrintLater_Click(object sender, EventArgs e)
		{
			RunBank("Print later", () =>
			{
				bank.RcpsClearBuf();
				bank.SaleRcpReq();
				bank.RcpsSendForLaterPrinting();
				return bank.RcpsBufCount + " slip(s) sent";
			});
		}

		private void buttonPrintTest_Click(object sender, EventArgs e)
		{
			RunBank("Print test", () => { bank.RcpsPrintTest(new[] { textBoxAmount.Text }); return "ok"; });
		}

		private void buttonDie_Click(object sender, EventArgs e)
		{
			RunBank("Die", () => { bank.Die(); return "ok"; });
		}
	}
}
