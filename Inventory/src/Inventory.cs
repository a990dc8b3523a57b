/*
 * Opens a Datasource from the given connection string and exposes it; Utilities is created only
 * when the connection succeeds, otherwise it stays null.
 */
using System.Windows.Forms;

namespace Inventory
{
	/// <summary>
	/// Summary description for Inventory.
	/// </summary>
	public class Inventory
	{
		private bool connected = false;
		private Datasource datasource;
		private Utilities utilities;

		public bool Connected
		{
			get { return connected; }
		}

		public Datasource Datasource
		{
			get { return datasource; }
		}

		public Utilities Utilities
		{
			get { return utilities; }
		}

		public Inventory(string dbq)
		{
			datasource = new Datasource(dbq);
			connected = datasource.Connected;

			if (connected)
			{
				utilities = new Utilities();
			}
		}
	}
}
