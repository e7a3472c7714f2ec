namespace ParkApp_demo
{
	using System;
	using System.Windows.Forms;

	static class Program
	{
		/// <summary>
		/// The UI thread runs in a single-threaded apartment, as Windows Forms needs.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new FormMain());
		}
	}
}
