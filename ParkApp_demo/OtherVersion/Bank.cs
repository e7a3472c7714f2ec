/*
 * Wraps a bank service object that sends commands to a separate bank application and reads its
 * answers. Most commands follow the same steps: clear the inbound queue, pack a command with
 * ipc.pack_cmd, send it, often sleep one second, then wait for an answer and throw the shared
 * to_ex if none arrives. Init must run before any other member, because it creates bank_serv.
 * Receipt texts from the bank are collected in rcp_buf and printed through FormMain.fp, and
 * TimerBankEnabled is turned off while printing.
 */
namespace ParkApp_demo
{
	using System;
	using System.Collections.Generic;
	using System.Security.Cryptography;
	using System.Text;
	using System.Windows.Forms;
	using System.Threading;

	public class Bank
	{
		private BankComm.Bank_Service bank_serv;
		/// <summary>
		/// One TimeoutException instance is created in Init and rethrown by every wait that returns
		/// null.
		/// </summary>
		private TimeoutException to_ex;

		private BankComm.sale_req SaleReqCurr;
		private BankComm.sale_ans SaleAnsCurr;

		/// <summary>
		/// Holds receipt texts waiting to be printed. set_buf replaces this list object entirely.
		/// </summary>
		private List<string> rcp_buf = new List<string>();
		/// <summary>
		/// The print and send methods clear this flag and restore its previous value in finally,
		/// even if the call fails.
		/// </summary>
		public bool TimerBankEnabled = true;
		public int RcpsBufCount { get { return rcp_buf.Count; }}

		public void SetPort(Serv.TCP_Serial port)
		{
			this.bank_serv.Port = port;
		}
		
		public void SetKeys(byte[][] keys)
		{
			this.bank_serv.Keys = keys;
		}
		
		public event BankComm.Bank_Service.KeyExpiredDlgt KeyExpired
		{
		  add   { this.bank_serv.KeyExpired += value; }
		  remove{ this.bank_serv.KeyExpired -= value; }
		}

		public void LCD_OFF() { this.bank_serv.LCD_OFF(); }
		public void LCD_ON() { this.bank_serv.LCD_ON(); }
		public void LCD_CLEAR() { this.bank_serv.LCD_CLEAR(); }
        public void LCD_WRITE(string s) { this.bank_serv.LCD_WRITE(s);}
        public void set_buf(List<string> n) { rcp_buf = n; }
        
		/// <summary>
		/// Param.QNames supplies two names for the service; if it is null, both names are passed as
		/// null. Calling Init again replaces bank_serv, which drops any port, keys or KeyExpired
		/// handlers set earlier.
		/// </summary>
		public void Init()
		{
			string[] names = Param.QNames;
			this.bank_serv = new BankComm.Bank_Service();
			if (names == null)
				this.bank_serv.Init(null, null);
			else
				this.bank_serv.Init(names[0], names[1]);
             
			this.to_ex = new TimeoutException("Bank app answer timeout");
		}
		
		/// <summary>
		/// Returns the bank response code; code 99 is raised as a connection error instead of being
		/// returned. Returns -1 when the bank answers with a short force request instead of a sale
		/// record. For example, a 9-byte answer "force eod" runs EOD_BatchClose, and no sale is
		/// parsed.
		/// </summary>
		public int Pay(decimal amount, uint z_num, uint rec_num, uint ej_num, string inv_num, DateTime datetime)
		{
			this.discard_mq();
            			
			this.SaleReqCurr = new BankComm.sale_req();
			this.SaleReqCurr.amount = amount;
			// invoice_no is never null, and flag_invoice is 1 only for a non-empty invoice number.
			this.SaleReqCurr.invoice_no = inv_num == null ? "" : inv_num;
			this.SaleReqCurr.flag_invoice = (byte)(string.IsNullOrEmpty(inv_num) ? 0 : 1);
			this.SaleReqCurr.z_no = z_num;
			this.SaleReqCurr.receipt_no = rec_num;
			this.SaleReqCurr.eku_no = ej_num.ToString();
			this.SaleReqCurr.datetime = datetime;
			
			// The request is kept in SaleReqCurr so that SaleRcpReq can later ask for the receipt
			// with the same eku_no and receipt_no.
			byte[] ser_bin = BankComm.ipc.pack_cmd((byte)BankComm.bnp.cmds.sale, 0, 0, this.SaleReqCurr.ToBinary());
			this.SaleAnsCurr = new BankComm.sale_ans();
			this.bank_serv.SendRequest(ser_bin);
			System.Threading.Thread.Sleep(1000);
			byte[] res = this.bank_serv.GetAnswer();
			if (res == null)
				throw this.to_ex;
            
			// Answers shorter than 20 bytes are read as ASCII control text, not as a sale record.
			if (res.Length < 20)
			{
				string s = System.Text.Encoding.ASCII.GetString(res, 0, res.Length);
				switch (s)
				{
					case "force keyex":	this.KeyEx(); break;
					case "force param":	this.Parameter(); break;
					case "force acqsel": this.AcqSel(); break;
					case "force eod": this.EOD_BatchClose(); break;
					default: throw new Exception("Unknown bank sale answer(type2):" + s);
				}
				return -1;
			}
		
			System.Windows.Forms.Application.DoEvents();
			BankComm.ipc.check_res(res, (byte)BankComm.bnp.cmds.sale);
			
			try { this.SaleAnsCurr.Parse(res); }
			catch (Exception e) { throw new Exception("Bank sale answer error:" + e.Message); }
			if (this.SaleAnsCurr.response_code == 99)
				throw new Exception("Bank server connection error "+this.SaleAnsCurr.response_code);

			return this.SaleAnsCurr.response_code;
		}

		/// <summary>
		/// The whole buffer goes to SendRcps as one call. Errors are shown in a message box, not
		/// rethrown, and the buffer is not cleared here.
		/// </summary>
		public void RcpsSendForLaterPrinting()
		{
            if (rcp_buf == null || rcp_buf.Count == 0)
				return;

			bool old = TimerBankEnabled;
			TimerBankEnabled = false;
			try
			{
					try 
					{
						FormMain.fp.SendRcps(rcp_buf, 90000);
					}
					catch (Exception e) { System.Windows.Forms.MessageBox.Show("send rcps err: "+e.Message); }
			}
			finally { TimerBankEnabled = old; }
		}
		
		public void RcpsPrint()
		{
            if (rcp_buf == null || rcp_buf.Count == 0)
				return;
			
			bool old = TimerBankEnabled;
			TimerBankEnabled = false;
			try
			{
					try 
					{
						string s = "";
						foreach(string t in rcp_buf)
							s += t + (t.EndsWith("\n") ? "" : "\n");
						FormMain.fp.PrintRcp(s, 90000);
					}
					catch (Exception e) { System.Windows.Forms.MessageBox.Show("print err: "+e.Message); }
			}
			finally { TimerBankEnabled = old; }
		}

        /// <summary>
        /// Prints each non-empty entry as its own receipt. The first failure skips the remaining
        /// entries.
        /// </summary>
        public void RcpsPrintTest(string[] buffer)
        {
           
            bool old = TimerBankEnabled;
            TimerBankEnabled = false;

            try
            {
                try
                {
                    for(int i = 0; i < buffer.Length; i++)
                    {
                       if(buffer[i] != null && buffer[i].Length >0)
                           FormMain.fp.PrintRcp(buffer[i], 90000);
                    }
                    
                }
                catch (Exception e) { System.Windows.Forms.MessageBox.Show("prin err: " + e.Message); }
            }
            finally { TimerBankEnabled = old; }
        }
        
		private void discard_mq()
		{
			this.bank_serv.Clear_q_in();
		}
		
		/// <summary>
		/// Reads answers until one has the p_r_fin_opt value at offset 9. Each receipt answer is
		/// printed on its own and then removed, so the buffer is empty on exit, including when an
		/// exception is thrown.
		/// </summary>
		public void WaitRcpsAndPrint()
		{	
			this.RcpsClearBuf();
			try
			{
				for(;;)
				{
					this.RcpsClearBuf();
					BankComm.print_rcpt_ans ans = new BankComm.print_rcpt_ans();
					byte[] res = this.bank_serv.GetAnswer();
					if (res == null)
						throw this.to_ex;
					
					// The length check keeps the offset 9 read inside the array.
					if (res.Length > 9 && res[9] == (byte)BankComm.bnp.cmds.p_r_fin_opt)
						break;
					
					BankComm.ipc.check_res(res, (byte)BankComm.bnp.cmds.p_r);
					ans.Parse(res);
					if (ans.response_code == 99)
						throw new Exception("Bank server connection error "+ans.response_code);
					this.rcp_buf.Add(ans.print_receipt);
					this.RcpsPrint();
					this.RcpsClearBuf();
				}
			}
			finally
			{
				this.RcpsClearBuf();			
			}
		}
		
		public void ShowAndWaitRcpsAndPrint()
		{
			this.Show();
			this.WaitRcpsAndPrint();
		}

		/// <summary>
		/// Waits 2500 for an answer. Any answer other than "force param" or "force eod" returns at
		/// once; after handling one of those two, it collects and prints receipts.
		/// </summary>
		public void Hallo()
		{
			this.discard_mq();
			this.bank_serv.SendRequest(BankComm.ipc.pack_cmd(BankComm.ipc.CMD_HALLO, 0, 0, null));
			byte[] res = this.bank_serv.GetAnswer(2500);
			if (res == null)
				throw this.to_ex;
			string s = System.Text.Encoding.ASCII.GetString(res, 0, res.Length);
			switch (s)
			{
				case "force param":	Parameter(); break;
				case "force eod": EOD_BatchClose(); break;
				default: return;
			}
			this.WaitRcpsAndPrint();
		}
		
		/// <summary>
		/// Pay must have run before this, because the request is built from SaleReqCurr. The
		/// receipt is only appended to rcp_buf, not printed.
		/// </summary>
		public void SaleRcpReq()
		{
			this.discard_mq();
            
			BankComm.print_rcpt_req rr = new BankComm.print_rcpt_req();
			rr.eku_no = SaleReqCurr.eku_no;
			rr.receipt_no = SaleReqCurr.receipt_no;
			rr.receipt_type = 3;
			byte[] req = BankComm.ipc.pack_cmd((byte)BankComm.bnp.cmds.p_r, 0, 0, rr.ToBinary());
			BankComm.print_rcpt_ans ans = new BankComm.print_rcpt_ans();
			this.bank_serv.SendRequest(req);
			byte[] res = this.bank_serv.GetAnswer();
			if (res == null)
				throw this.to_ex;
			BankComm.ipc.check_res(res, (byte)BankComm.bnp.cmds.p_r);
			ans.Parse(res);
			if (ans.response_code == 99)
				throw new Exception("Bank server response "+ans.response_code);
			this.rcp_buf.Add(ans.print_receipt);
		}
		
		public void RcpsClearBuf()
		{
			this.rcp_buf.Clear();
		}

		public void Show()
		{
			this.discard_mq();
			this.bank_serv.SendRequest(BankComm.ipc.pack_cmd(BankComm.ipc.CMD_SHOW, 0, 0, null));
			System.Threading.Thread.Sleep(1000);

			// Only the arrival of an answer matters; its content is ignored. Each command passes
			// its own wait limit to GetAnswer, from 40000 here up to 600000 for end of day.
			byte[] res = this.bank_serv.GetAnswer(40000);
			if (res == null)
				throw this.to_ex;
		}
		
		/// <summary>
		/// Sends without clearing the queue and without waiting for an answer.
		/// </summary>
		public void Die()
		{
			this.bank_serv.SendRequest(BankComm.ipc.pack_cmd(BankComm.ipc.CMD_DIE, 0, 0, null));
		}
		
		public void KeyEx()
		{
			this.discard_mq();
			this.bank_serv.SendRequest(BankComm.ipc.pack_cmd(BankComm.ipc.CMD_KEYEX, 0, 0, null));
			System.Threading.Thread.Sleep(1000);
			byte[] res = this.bank_serv.GetAnswer(120000);
			if (res == null)
				throw this.to_ex;		
		}
		
		public void AcqSel()
		{
			this.discard_mq();
			this.bank_serv.SendRequest(BankComm.ipc.pack_cmd(BankComm.ipc.CMD_ACQSEL, 0, 0, null));
			System.Threading.Thread.Sleep(1000);
			byte[] res = this.bank_serv.GetAnswer();
			if (res == null)
				throw this.to_ex;		
		}

		/// <summary>
		/// Called from Pay and Hallo when the bank sends "force param".
		/// </summary>
		private void Parameter()
		{
			this.discard_mq();
			this.bank_serv.SendRequest(BankComm.ipc.pack_cmd(BankComm.ipc.CMD_PARAM, 0, 0, null));
			System.Threading.Thread.Sleep(1000);
			byte[] res = this.bank_serv.GetAnswer(240000);
			if (res == null)
				throw this.to_ex;		
		}
		
		public void GeneralMenu()
		{
			this.discard_mq();
			this.bank_serv.SendRequest(BankComm.ipc.pack_cmd(BankComm.ipc.CMD_GENERAL_MENU, 0, 0, null));
			System.Threading.Thread.Sleep(1000);
			byte[] res = this.bank_serv.GetAnswer(120000);
			if (res == null)
				throw this.to_ex;
		}
		
		public void SetEncrypt(bool on)
		{
			this.discard_mq();
			byte[] req = BankComm.ipc.pack_cmd(on ? BankComm.ipc.CMD_ENCON : BankComm.ipc.CMD_ENCOFF, 0, 0, null);
			this.bank_serv.SendRequest(req);
			System.Threading.Thread.Sleep(1000);
			byte[] res = this.bank_serv.GetAnswer(40000);
			if (res == null)
				throw this.to_ex;
		}

		public void WaitRady()
		{
		}

		/// <summary>
		/// Uses the longest wait limit in this class, 600000.
		/// </summary>
		public void EOD_BatchClose()
		{
			this.discard_mq();
	
			this.bank_serv.SendRequest(BankComm.ipc.pack_cmd((byte)BankComm.bnp.cmds.eod, 0, 0, null));
			System.Threading.Thread.Sleep(1000);
			byte[] res = this.bank_serv.GetAnswer(600000);
			if (res == null)
				throw this.to_ex;		
		}
	}
}
