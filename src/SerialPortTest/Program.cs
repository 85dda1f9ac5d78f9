/*
 * Entry point that runs the message loop for MainForm on an MTA thread until the form closes.
 */
#region Using Directives

using System;
using System.Windows.Forms;

#endregion

namespace SerialPortTest
{
	#region Program

	static class Program
	{
		#region Methods

		[MTAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}

		#endregion
	}

	#endregion
}
