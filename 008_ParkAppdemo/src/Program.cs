namespace ParkApp_demo
{
	using System;
	using System.Windows.Forms;

	static class Program
	{
		/// <summary>
		/// The UI thread runs in a multithreaded apartment, not the usual STA.
		/// </summary>
		[MTAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new FormMain());
		}
	}
}
