/*
 * Manages catalogue items in Items and their stock counters in ItemInventory, which is keyed by
 * item Id, with TransactionItems linking items to transactions. Text and money values go to the
 * Datasource as ? parameters in statement order, while integer ids are written into the SQL text.
 * ItemInventory creates a missing stock row on demand, and UpdateItem depends on that because it
 * only runs when exactly one stock row exists. DeleteItem removes the item's transaction lines,
 * then transactions left with no lines, then the item and its stock row.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;

namespace Inventory
{
	/// <summary>
	/// Summary description for Items.
	/// </summary>
	public class Items
	{
		private Datasource datasource;

		public Items(Datasource d)
		{
			datasource = d;
		}

		/// <summary>
		/// The four parameters id, name, cost and price must match the four ? placeholders in this
		/// order in both statements.
		/// </summary>
		public bool NewItem(string id, string name, int category, int loc, int manufac, int vendor, double cost, double price, int iid)
		{
			string strSQL;

			if(iid > 0)
			{
				strSQL = "UPDATE Items SET ItemId =?, ItemName =?, CategoryId ="+ category +", LocationId ="+ loc +", ManufacturerId =" + manufac + ", VendorId ="+ vendor +", PurchasedPrice =?, SellingPrice =? WHERE Id =" + iid;
			}
			else
			{
				strSQL = "INSERT INTO Items(ItemId, ItemName, CategoryId, LocationId, ManufacturerId, VendorId, PurchasedPrice, SellingPrice) VALUES (?, ?, "+ category +", "+ loc +", "+ manufac +", "+ vendor +", ?, ?)";
			}
			return datasource.ExecSQL(strSQL, id, name, cost, price);
		}
		
		/// <summary>
		/// A categoryId of zero or less lists every item.
		/// </summary>
		public DataTable ItemList(int categoryId)
		{
			string strSQL = "SELECT * FROM Items";

			if (categoryId > 0)
				strSQL += " WHERE CategoryId=" + categoryId;
			strSQL += " ORDER BY ItemName";

			return datasource.GetData(strSQL);
		}

		public int AvailableItems(int iid)
		{
			string strSQL = "SELECT AvailableOnStock FROM ItemInventory WHERE ItemId =" + iid;
			return Convert.ToInt32(datasource.ExecScalar(strSQL));
		}

		public int ItemId(string item)
		{
			string strSql = "SELECT Id FROM Items WHERE ItemName=?";
		
			return Convert.ToInt32(datasource.ExecScalar(strSql, item));
		}

		public bool ItemExists(string item, int id)
		{
			string strSQL = "SELECT Id FROM Items WHERE ItemName =? AND NOT Id=" + id;
			// If the lookup yields null, Convert.ToInt32 gives 0 and the method returns false.
			int n = Convert.ToInt32(datasource.ExecScalar(strSQL, item));
			if (n > 0)
				return true;
			else
				return false;
		}

		public string ItemName(int id)
		{
			string strSQL = "SELECT ItemName FROM Items WHERE Id=" + id;

			return Convert.ToString(datasource.ExecScalar(strSQL));
		}

		public double ItemValue(string item)
		{
			string strSQL = "SELECT SellingPrice FROM Items WHERE ItemName =?";

			return Convert.ToDouble(datasource.ExecScalar(strSQL, item));
		}

		/// <summary>
		/// Returns the units and unit price of this item within one transaction.
		/// </summary>
		public DataTable ItemValue(int tid, int iid)
		{
			string strSQL = "SELECT Units, UnitPrice FROM TransactionItems WHERE TransactionId =" + tid + " AND ItemId =" + iid;

			return datasource.GetData(strSQL);
		}

		public DataTable LoadItem(int id)
		{
			string strSQL = "SELECT * FROM Items WHERE Id =" + id;

			return datasource.GetData(strSQL);
		}

		/// <summary>
		/// Returns the stock row, first inserting one with only ItemId set when none exists;
		/// returns null if that insert fails.
		/// </summary>
		public DataTable ItemInventory(int iid)
		{
			string strSQL = "SELECT * FROM ItemInventory WHERE ItemId =" + iid;
			DataTable dt = datasource.GetData(strSQL);

			if (dt.Rows.Count == 0)
			{
				strSQL = "INSERT INTO ItemInventory(ItemId) VALUES(" + iid + ")";

				if (datasource.ExecSQL(strSQL))
				{
					strSQL = "SELECT * FROM ItemInventory WHERE ItemId =" + iid;
					return datasource.GetData(strSQL);
				}
				else
					return null;
			}
			else
				return dt;
		}

		/// <summary>
		/// Updates the stock records for a given item depending on the transaction type:
		/// 0 - Reduce the available on stock column & add to the damaged column
		/// 1 - Add to the ordered column
		/// 2 - Add to the available on stock and to the total on stock columns
		/// 3 - Reduce the stock values & add to the released column
		/// 4 - Reduce the available on stock column & add to the reserved column
		/// </summary>
		public bool UpdateItem(int iid, int typeId, int val)
		{
			// Counters are read by column position: 2 AvailableOnStock, 3 TotalOnStock, 4
			// Reserved, 5 Ordered, 6 Damaged, 7 Released. For example, with Available 10, Total 10
			// and Released 0, type 3 with val 4 writes Available 6, Total 6 and Released 4.
			string strSQL = "SELECT * FROM ItemInventory WHERE ItemId =" + iid;
			DataTable dataTable = datasource.GetData(strSQL);

			// The stock row must already exist exactly once; call ItemInventory first to create
			// it.
			if (dataTable.Rows.Count != 1)
				return false;
			
			strSQL = "UPDATE ItemInventory SET";

			switch(typeId)
			{
				case 0:
					strSQL = strSQL + " AvailableOnStock =" + (Convert.ToInt32(dataTable.Rows[0][2]) - val) +
						", Damaged =" + (Convert.ToInt32(dataTable.Rows[0][6]) + val);
					break;
				case 1:
					strSQL = strSQL + " Ordered =" + (Convert.ToInt32(dataTable.Rows[0][5]) + val);
					break;
				case 2:
					strSQL = strSQL + " AvailableOnStock =" + (Convert.ToInt32(dataTable.Rows[0][2]) + val) +
							", TotalOnStock =" + (Convert.ToInt32(dataTable.Rows[0][3]) + val);
					break;
				case 3:
					strSQL = strSQL + " AvailableOnStock =" + (Convert.ToInt32(dataTable.Rows[0][2]) - val) + 
							", TotalOnStock =" + (Convert.ToInt32(dataTable.Rows[0][3]) - val) + 
							", Released =" + (Convert.ToInt32(dataTable.Rows[0][7]) + val);
					break;
				case 4:
					strSQL = strSQL + " AvailableOnStock =" + (Convert.ToInt32(dataTable.Rows[0][2]) - val) +
						", Reserved =" + (Convert.ToInt32(dataTable.Rows[0][4]) + val);
					break;
			}

			strSQL += " WHERE ItemId =" + iid;

			return datasource.ExecSQL(strSQL);
		}
		
		public bool DeleteItem(int iid)
		{
			// Transaction ids are captured before the lines are deleted, so UpdateTransactions can
			// then tell which transactions lost their last line.
			string strSQL = "SELECT TransactionId FROM TransactionItems WHERE ItemId =" + iid;
			
			DataTable dataTable = datasource.GetData(strSQL);

			strSQL = "DELETE FROM TransactionItems WHERE ItemId =" + iid;
			datasource.ExecSQL(strSQL);

			UpdateTransactions(dataTable);

			// The stock row is deleted only after the item delete succeeds, and the result
			// reflects that last delete.
			strSQL = "DELETE FROM Items WHERE Id=" + iid;
			if (datasource.ExecSQL(strSQL))
			{
				strSQL = "DELETE FROM ItemInventory WHERE ItemId =" + iid;
				return datasource.ExecSQL(strSQL);
			}
			else
				return false;
		}

		/// <summary>
		/// For each captured transaction, deletes the Transactions row when no TransactionItems
		/// rows still refer to it.
		/// </summary>
		private void UpdateTransactions(DataTable t)
		{
			string strSQL = string.Empty;

			for (int i = 0; i < t.Rows.Count; i++)
			{
				strSQL = "SELECT TransactionId FROM TransactionItems WHERE TransactionId =" + Convert.ToInt32(t.Rows[i][0]);
				if (datasource.GetData(strSQL).Rows.Count == 0)
				{
					strSQL = "DELETE FROM Transactions WHERE Id =" + Convert.ToInt32(t.Rows[i][0]);
					datasource.ExecSQL(strSQL);
				}
			}	
		}

		public DataTable ItemInfo(int id)
		{
			// This inner join returns no row for an item that has no ItemInventory row.
			string strSQL = "SELECT Items.ItemName, Items.SellingPrice, ItemInventory.AvailableOnStock FROM Items, ItemInventory" +
			" WHERE Items.Id =" + id + " AND ItemInventory.ItemId = Items.Id";

			return datasource.GetData(strSQL);
		}
	}
}
