using System;
using System.Drawing;
using System.Windows.Forms;

namespace CWOutlookShare
{
	/// <summary>
	/// Holds what the program's dialogs share, and starts the program.
	/// </summary>
	public class CWOSForm
	{
		/// <summary>
		/// The background bitmap of every dialog, loaded once from the assembly (a blank placeholder).
		/// </summary>
		public static Bitmap bmpBack = new Bitmap(typeof(CWOSForm), "Back.bmp");

		[STAThread]
		static void Main()
		{
			new Administer().ShowDialog();
		}
	}
}
