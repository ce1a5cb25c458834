/*
 * Starts the application by running the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace PodcastPlayer
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new mainForm());
		}
	}
}
