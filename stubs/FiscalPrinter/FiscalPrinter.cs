// Stand-in for the fiscal printer behind FormMain.fp (a device): a text file stands for its paper roll.
namespace Stubs
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	public class FiscalPrinter
	{
		private readonly string rollFile;

		public FiscalPrinter(string rollFile)
		{
			this.rollFile = rollFile;
		}

		/// <summary>
		/// Prints a slip: appends it to the roll and shows it on the console.
		/// </summary>
		public void PrintRcp(string rcp, int timeout)
		{
			Roll("--- printed ---" + Environment.NewLine + rcp);
		}

		/// <summary>
		/// Keeps the slips as stored for later printing, marked so on the roll.
		/// </summary>
		public void SendRcps(List<string> rcps, int timeout)
		{
			foreach (string rcp in rcps)
			{
				Roll("--- stored for later printing ---" + Environment.NewLine + rcp);
			}
		}

		private void Roll(string text)
		{
			Console.WriteLine(text);
			File.AppendAllText(rollFile, text + Environment.NewLine);
		}
	}
}
