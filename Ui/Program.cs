using System;
using System.Windows.Forms;

namespace Ui
{
	static class Program
	{
		/// <summary>
		/// Opens the database, creating it on a new server, then runs the main window.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Lanrovo.Datasource datasource = new Lanrovo.Datasource();
			if (!datasource.isConnected) return;
			if (!datasource.ConnectToDatabase())
			{
				datasource.CreateNewDb();
				datasource.CreateTables();
			}
			Application.Run(new FormMain(datasource));
			datasource.CloseDatabase();
		}
	}
}
