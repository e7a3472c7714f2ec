/*
 * Bank drives an external bank payment application through a Bank_Service link, sending packed ipc
 * commands and blocking until an answer arrives. Most requests first empty the incoming queue with
 * discard_mq, send one command, and throw the shared TimeoutException when GetAnswer returns null.
 * Pay stores the current sale request, and SaleRcpReq later reads it to ask for that sale's
 * receipt, so SaleRcpReq must follow a Pay. Receipt texts collect in rcp_buf and go to FormMain.fp
 * for printing. Init must run before any member that touches bank_serv.
 */
namespace ParkApp_demo
{
    using BankComm;
    using Serv;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public class Bank
    {
        private Bank_Service bank_serv;
        /// <summary>
        /// Receipt texts waiting to be printed or sent, one entry per slip; set_buf can replace the
        /// list, and it must not be null when RcpsClearBuf or the receipt requests run.
        /// </summary>
        private List<string> rcp_buf = new List<string>();
        /// <summary>
        /// This class only writes the flag: each print method clears it while printing and then
        /// restores whatever value it had before, even when printing fails.
        /// </summary>
        public bool TimerBankEnabled = true;
        /// <summary>
        /// Built once in Init, and this same instance is thrown on every timeout.
        /// </summary>
        private TimeoutException to_ex;
        /// <summary>
        /// Set by Pay; SaleRcpReq takes eku_no and receipt_no from it, so it is null until the
        /// first Pay.
        /// </summary>
        private sale_req SaleReqCurr;
        private sale_ans SaleAnsCurr;

        public int RcpsBufCount
        {
            get { return this.rcp_buf.Count; }
        }

        /// <summary>
        /// SetPort and SetKeys hand their argument straight to bank_serv, so they need Init first.
        /// </summary>
        public void SetPort(TCP_Serial port)
        {
            this.bank_serv.Port = port;
        }

        public void SetKeys(byte[][] keys)
        {
            this.bank_serv.Keys = keys;
        }

        /// <summary>
        /// Handlers are attached to and removed from bank_serv's own event, so subscribing needs
        /// Init first.
        /// </summary>
        public event Bank_Service.KeyExpiredDlgt KeyExpired
        {
            add
            {
                this.bank_serv.KeyExpired += value;
            }
            remove
            {
                this.bank_serv.KeyExpired -= value;
            }
        }

        /// <summary>
        /// The four LCD methods pass straight through to bank_serv.
        /// </summary>
        public void LCD_OFF()
        {
            this.bank_serv.LCD_OFF();
        }

        public void LCD_ON()
        {
            this.bank_serv.LCD_ON();
        }

        public void LCD_CLEAR()
        {
            this.bank_serv.LCD_CLEAR();
        }

        public void LCD_WRITE(string s)
        {
            this.bank_serv.LCD_WRITE(s);
        }

        /// <summary>
        /// Stores the caller's list by reference, so later Add and Clear calls change that same
        /// list.
        /// </summary>
        public void set_buf(List<string> n)
        {
            this.rcp_buf = n;
        }

        public void Init()
        {
            // A null QNames starts the service with two nulls; otherwise only the first two
            // entries are used, and an array with fewer than two throws IndexOutOfRangeException.
            string[] qNames = Param.QNames;
            this.bank_serv = new Bank_Service();
            if (qNames == null)
            {
                this.bank_serv.Init(null, null);
            }
            else
            {
                this.bank_serv.Init(qNames[0], qNames[1]);
            }
            this.to_ex = new TimeoutException("Bank app answer timeout");
        }

        /// <summary>
        /// Builds a sale request from the arguments, sends it, and returns the bank's response
        /// code; -1 means a maintenance word came back instead of a sale result. For example,
        /// inv_num null gives invoice_no "" and flag_invoice 0, "A12" gives flag_invoice 1, and
        /// ej_num 7 becomes eku_no "7".
        /// </summary>
        public int Pay(decimal amount, uint z_num, uint rec_num, uint ej_num, string inv_num, DateTime datetime)
        {
            this.discard_mq();
            this.SaleReqCurr = new sale_req();
            this.SaleReqCurr.amount = amount;
            this.SaleReqCurr.invoice_no = inv_num ?? "";
            this.SaleReqCurr.flag_invoice = (byte) (string.IsNullOrEmpty(inv_num) ? 0 : 1);
            this.SaleReqCurr.z_no = z_num;
            this.SaleReqCurr.receipt_no = rec_num;
            this.SaleReqCurr.eku_no = ej_num.ToString();
            this.SaleReqCurr.datetime = datetime;
            byte[] request = ipc.pack_cmd(ipc.CMD_SALE, 0, 0, this.SaleReqCurr.ToBinary());
            // Replaced before sending, so after a timeout or error it holds a fresh answer and not
            // the previous sale's.
            this.SaleAnsCurr = new sale_ans();
            this.bank_serv.SendRequest(request);
            // Thread.Sleep waits 1000 ms after each send before the answer is read.
            Thread.Sleep(1000);
            byte[] answer = this.bank_serv.GetAnswer();
            if (answer == null)
            {
                throw this.to_ex;
            }
            // Answers shorter than 20 bytes are read as ASCII command words, not as a sale
            // answer. Each known word runs its maintenance step and the sale returns -1, so the
            // caller must treat -1 as "not paid" and repeat the sale. Any other short text throws.
            if (answer.Length < 20)
            {
                string str = Encoding.ASCII.GetString(answer, 0, answer.Length);
                switch (str)
                {
                    case "force keyex":
                        this.KeyEx();
                        break;

                    case "force param":
                        this.Parameter();
                        break;

                    case "force acqsel":
                        this.AcqSel();
                        break;

                    case "force eod":
                        this.EOD_BatchClose();
                        break;

                    default:
                        throw new Exception("Unknown bank sale answer(type2):" + str);
                }
                return -1;
            }
            // Lets the Windows Forms message loop handle pending messages after the blocking wait,
            // before the answer is checked against CMD_SALE and parsed.
            Application.DoEvents();
            ipc.check_res(answer, ipc.CMD_SALE);
            try
            {
                this.SaleAnsCurr.Parse(answer);
            }
            catch (Exception exception)
            {
                throw new Exception("Bank sale answer error:" + exception.Message);
            }
            // A response code of 99 is raised as an exception instead of being returned.
            // Every other code goes back to the caller unchanged.
            if (this.SaleAnsCurr.response_code == 99)
            {
                throw new Exception("Bank server connection error " + this.SaleAnsCurr.response_code);
            }
            return this.SaleAnsCurr.response_code;
        }

        /// <summary>
        /// Hands the whole buffer to FormMain.fp.SendRcps with a 90000 timeout. Errors are shown in
        /// a message box and not rethrown, and the buffer is not cleared here. Nothing happens on a
        /// null or empty buffer.
        /// </summary>
        public void RcpsSendForLaterPrinting()
        {
            if ((this.rcp_buf != null) && (this.rcp_buf.Count != 0))
            {
                bool timerBankEnabled = this.TimerBankEnabled;
                this.TimerBankEnabled = false;
                try
                {
                    try
                    {
                        FormMain.fp.SendRcps(this.rcp_buf, 90000);
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show("send rcps err: " + exception.Message);
                    }
                }
                finally
                {
                    this.TimerBankEnabled = timerBankEnabled;
                }
            }
        }

        /// <summary>
        /// Joins all slips into one text, adding a newline to any slip that lacks one, and prints
        /// it in one call: "A" and "B\n" become "A\nB\n". Errors go to a message box and the buffer
        /// is kept.
        /// </summary>
        public void RcpsPrint()
        {
            if ((this.rcp_buf != null) && (this.rcp_buf.Count != 0))
            {
                bool timerBankEnabled = this.TimerBankEnabled;
                this.TimerBankEnabled = false;
                try
                {
                    string rcp = "";
                    foreach (string slip in this.rcp_buf)
                    {
                        rcp = rcp + slip + (slip.EndsWith("\n") ? "" : "\n");
                    }
                    FormMain.fp.PrintRcp(rcp, 90000);
                }
                catch (Exception exception)
                {
                    MessageBox.Show("print err: " + exception.Message);
                }
                finally
                {
                    this.TimerBankEnabled = timerBankEnabled;
                }
            }
        }

        /// <summary>
        /// Prints each non-empty entry as its own receipt; because the catch sits outside the loop,
        /// the first failure skips all remaining entries.
        /// </summary>
        public void RcpsPrintTest(string[] buffer)
        {
            bool timerBankEnabled = this.TimerBankEnabled;
            this.TimerBankEnabled = false;
            try
            {
                Debug.WriteLine("Length: " + buffer.Length, "BANK");
                for (int i = 0; i < buffer.Length; i++)
                {
                    Debug.WriteLine("Message rcp " + i, "BANK");
                    if ((buffer != null) && (buffer[i].Length > 0))
                    {
                        FormMain.fp.PrintRcp(buffer[i], 90000);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("prin err: " + exception.Message);
            }
            finally
            {
                Debug.WriteLine("EXIT", "RECEIPT");
                this.TimerBankEnabled = timerBankEnabled;
            }
        }

        /// <summary>
        /// Clears the incoming queue so an answer left over from an earlier exchange is not read as
        /// the answer to the next request.
        /// </summary>
        private void discard_mq()
        {
            this.bank_serv.Clear_q_in();
        }

        /// <summary>
        /// Sends nothing itself; it reads answers that follow an earlier command, such as Show or a
        /// maintenance step from Hallo. Each receipt is added, printed and cleared on its own, so
        /// the buffer never holds more than one slip. The finally block leaves the buffer empty
        /// even after a timeout or error.
        /// </summary>
        public void WaitRcpsAndPrint()
        {
            this.RcpsClearBuf();
            try
            {
                while (true)
                {
                    this.RcpsClearBuf();
                    print_rcpt_ans rcptAns = new print_rcpt_ans();
                    byte[] answer = this.bank_serv.GetAnswer();
                    if (answer == null)
                    {
                        throw this.to_ex;
                    }
                    // The loop ends only when byte 9 of an answer is 0x84. Every other answer, a
                    // short one too, must pass check_res for the print-receipt command and carries
                    // one receipt, which is printed at once.
                    if (answer.Length > 9 && answer[9] == 0x84)
                    {
                        break;
                    }
                    ipc.check_res(answer, ipc.CMD_PRINT_RECEIPT);
                    rcptAns.Parse(answer);
                    // Code 99 aborts the loop; any other code still has its receipt printed.
                    if (rcptAns.response_code == 99)
                    {
                        throw new Exception("Bank server connection error " + rcptAns.response_code);
                    }
                    this.rcp_buf.Add(rcptAns.print_receipt);
                    this.RcpsPrint();
                    this.RcpsClearBuf();
                }
            }
            finally
            {
                this.RcpsClearBuf();
            }
        }

        /// <summary>
        /// Show must finish before waiting, since the receipts come as answers after the show
        /// command.
        /// </summary>
        public void ShowAndWaitRcpsAndPrint()
        {
            this.Show();
            this.WaitRcpsAndPrint();
        }

        /// <summary>
        /// Checks that the bank application answers within 2500. Any answer other than the two
        /// force words counts as success and returns at once. For those two words it runs the
        /// matching step, then prints every receipt that follows until the end marker arrives.
        /// </summary>
        public void Hallo()
        {
            this.discard_mq();
            this.bank_serv.SendRequest(ipc.pack_cmd(ipc.CMD_HALLO, 0, 0, null));
            // Only this call uses the short timeout of 2500.
            byte[] answer = this.bank_serv.GetAnswer(2500);
            if (answer == null)
            {
                throw this.to_ex;
            }
            string str = Encoding.ASCII.GetString(answer, 0, answer.Length);
            if ((str != "force param") && (str != "force eod"))
            {
                return;
            }
            // No default branch is needed, since the check above lets only these two words
            // through.
            switch (str)
            {
                case "force param":
                    this.Parameter();
                    break;

                case "force eod":
                    this.EOD_BatchClose();
                    break;
            }
            this.WaitRcpsAndPrint();
        }

        /// <summary>
        /// Asks for the receipt of the last Pay, using its eku_no and receipt_no with receipt_type
        /// 3. The slip is only added to the buffer; RcpsPrint or RcpsSendForLaterPrinting must be
        /// called to output it.
        /// </summary>
        public void SaleRcpReq()
        {
            this.discard_mq();
            print_rcpt_req rcptReq = new print_rcpt_req();
            rcptReq.eku_no = this.SaleReqCurr.eku_no;
            rcptReq.receipt_no = this.SaleReqCurr.receipt_no;
            rcptReq.receipt_type = 3;
            byte[] buf = ipc.pack_cmd(ipc.CMD_PRINT_RECEIPT, 0, 0, rcptReq.ToBinary());
            print_rcpt_ans rcptAns = new print_rcpt_ans();
            this.bank_serv.SendRequest(buf);
            byte[] answer = this.bank_serv.GetAnswer();
            if (answer == null)
            {
                throw this.to_ex;
            }
            ipc.check_res(answer, ipc.CMD_PRINT_RECEIPT);
            rcptAns.Parse(answer);
            if (rcptAns.response_code == 99)
            {
                throw new Exception("Bank server response " + rcptAns.response_code);
            }
            this.rcp_buf.Add(rcptAns.print_receipt);
        }

        public void RcpsClearBuf()
        {
            this.rcp_buf.Clear();
        }

        /// <summary>
        /// Like the other maintenance commands, it sleeps 1000 ms after sending and then waits for
        /// the answer.
        /// </summary>
        public void Show()
        {
            this.discard_mq();
            this.bank_serv.SendRequest(ipc.pack_cmd(ipc.CMD_SHOW, 0, 0, null));
            Thread.Sleep(1000);
            // The timeout argument is 40000; the content of the answer is not checked.
            byte[] answer = this.bank_serv.GetAnswer(40000);
            if (answer == null)
            {
                throw this.to_ex;
            }
        }

        /// <summary>
        /// Unlike the other commands, it neither clears the queue nor waits for an answer, and it
        /// returns as soon as the request is sent.
        /// </summary>
        public void Die()
        {
            this.bank_serv.SendRequest(ipc.pack_cmd(ipc.CMD_DIE, 0, 0, null));
        }

        /// <summary>
        /// Waits up to 120000 for the key exchange; Pay calls this when the sale answer is "force
        /// keyex".
        /// </summary>
        public void KeyEx()
        {
            this.discard_mq();
            this.bank_serv.SendRequest(ipc.pack_cmd(ipc.CMD_KEYEX, 0, 0, null));
            Thread.Sleep(1000);
            byte[] answer = this.bank_serv.GetAnswer(120000);
            if (answer == null)
            {
                throw this.to_ex;
            }
        }

        /// <summary>
        /// Uses the parameterless GetAnswer, so the wait is Bank_Service's default; Pay calls this
        /// on "force acqsel".
        /// </summary>
        public void AcqSel()
        {
            this.discard_mq();
            this.bank_serv.SendRequest(ipc.pack_cmd(ipc.CMD_ACQSEL, 0, 0, null));
            Thread.Sleep(1000);
            byte[] answer = this.bank_serv.GetAnswer();
            if (answer == null)
            {
                throw this.to_ex;
            }
        }

        /// <summary>
        /// Private: reached only through Pay and Hallo on a "force param" answer.
        /// </summary>
        private void Parameter()
        {
            this.discard_mq();
            this.bank_serv.SendRequest(ipc.pack_cmd(ipc.CMD_PARAM, 0, 0, null));
            Thread.Sleep(1000);
            // The timeout argument is 240000, the longest apart from end of day.
            byte[] answer = this.bank_serv.GetAnswer(240000);
            if (answer == null)
            {
                throw this.to_ex;
            }
        }

        /// <summary>
        /// Uses the same 120000 wait as KeyEx; only a null answer is treated as failure.
        /// </summary>
        public void GeneralMenu()
        {
            this.discard_mq();
            this.bank_serv.SendRequest(ipc.pack_cmd(ipc.CMD_GENERAL_MENU, 0, 0, null));
            Thread.Sleep(1000);
            byte[] answer = this.bank_serv.GetAnswer(120000);
            if (answer == null)
            {
                throw this.to_ex;
            }
        }

        /// <summary>
        /// Sends CMD_ENCON when on is true and CMD_ENCOFF otherwise, and waits up to 40000.
        /// </summary>
        public void SetEncrypt(bool on)
        {
            this.discard_mq();
            byte[] buf = ipc.pack_cmd(on ? ipc.CMD_ENCON : ipc.CMD_ENCOFF, 0, 0, null);
            this.bank_serv.SendRequest(buf);
            Thread.Sleep(1000);
            byte[] answer = this.bank_serv.GetAnswer(40000);
            if (answer == null)
            {
                throw this.to_ex;
            }
        }

        public void WaitRady()
        {
        }

        /// <summary>
        /// Waits up to 600000, the longest wait in this class; Pay and Hallo call it on a "force
        /// eod" answer.
        /// </summary>
        public void EOD_BatchClose()
        {
            this.discard_mq();
            this.bank_serv.SendRequest(ipc.pack_cmd(ipc.CMD_EOD_BATCH_CLOSE, 0, 0, null));
            Thread.Sleep(1000);
            byte[] answer = this.bank_serv.GetAnswer(600000);
            if (answer == null)
            {
                throw this.to_ex;
            }
        }
    }
}
