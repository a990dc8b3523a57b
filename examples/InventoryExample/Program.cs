using System;
using System.Windows.Forms;

namespace InventoryExample
{
	/// <summary>
	/// Opens the earlier version's inventory data and shows its item editor; its ". . ." buttons
	/// keep the pick lists.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Inventory.Inventory inventory = new Inventory.Inventory(args.Length > 0 ? args[0] : @"C:\Stocks\stocks.mdb");
			if (!inventory.Connected)
			{
				MessageBox.Show("The inventory data could not be opened.", "Inventory");
				return;
			}
			Application.Run(new InventoryUI.FormItem(inventory.Datasource));
		}
	}
}
