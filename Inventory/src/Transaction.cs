/*
 * Records inventory transactions as a header row in Transactions plus item lines in
 * TransactionItems, all through the shared Datasource. When lines or whole transactions are
 * deleted, it undoes their effect on the ItemInventory counters. Ids and counts are concatenated
 * into the SQL text; only the note is bound as a parameter. After NewTransaction, TransactionId
 * reads back the highest Id so lines can be attached to it. The delete paths call
 * UpdateTransactionItems, which reads an item's counters and writes them back adjusted by the
 * transaction type.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace Inventory
{
	/// <summary>
	/// Summary description for Transaction.
	/// </summary>
	public class Transaction
	{
		private Datasource datasource;
		public Transaction(Datasource d)
		{
			datasource = d;
		}

		public bool NewTransaction(DateTime d, int typeId, string note)
		{
			string strSQL = "INSERT INTO Transactions(TransactionDate, TypeId, Notee) VALUES('" +  
						d.ToString() +"', " + typeId + ", ?)";
			return datasource.ExecSQL(strSQL, note);
		}

		public int TransactionId()
		{
			string strSQL = "SELECT Id FROM Transactions ORDER BY Id DESC";

			DataTable dataTable = datasource.GetData(strSQL);
			// The newest transaction is taken to be the one with the highest Id. An empty result,
			// from an empty table or a failed read, throws at Rows[0].
			return Convert.ToInt32(dataTable.Rows[0][0]);
		}

		public bool TransactionItems(int tid, int iid, int units)
		{
			string strSQL = "INSERT INTO TransactionItems(TransactionId, ItemId, Units) VALUES(" + tid + ", " + iid + ", " +
					units + ")";
			return datasource.ExecSQL(strSQL);
		}

		public DataTable Transactions(DateTime d)
		{
			// The two DateValue bounds select one calendar day. For d on 5 March at 14:30, it
			// keeps rows from 5 March 00:00 up to, but not including, 6 March 00:00.
			string strSQL = "SELECT Id, TypeId, Notee FROM Transactions WHERE (TransactionDate = DateValue('" + d.ToShortDateString() + "') OR TransactionDate > DateValue('" + d.ToShortDateString() + "')) AND TransactionDate < DateValue('" + d.AddDays(1).ToShortDateString() + "') ORDER BY Id DESC";
			
			return datasource.GetData(strSQL);
		}

		public DataTable TransactionItems(int tid)
		{
			string strSQL = "SELECT Items.ItemId, Items.ItemName, TransactionItems.Units FROM TransactionItems, Items WHERE TransactionItems.TransactionId =" + tid + " AND Items.Id = TransactionItems.ItemId";
			return datasource.GetData(strSQL);
		}

		public DataTable TransactionItem(int iid)
		{
			string strSQL = "SELECT Transactions.TransactionDate, Transactions.TypeId, TransactionItems.Units, Transactions.Id" +
			" FROM Transactions, TransactionItems WHERE TransactionItems.ItemId =" + iid + " AND Transactions.Id = TransactionItems.TransactionId" + 
			" ORDER BY Transactions.TransactionDate DESC"; 

			return datasource.GetData(strSQL);
		}

		public int TransactionItem(int iid, int tid)
		{
			string strSQL = "SELECT Units FROM TransactionItems WHERE TransactionId =" + tid + " AND ItemId =" + iid;

			// ExecScalar yields null when the item has no line in that transaction, and
			// Convert.ToInt32 turns that into 0 units.
			return Convert.ToInt32(datasource.ExecScalar(strSQL));
		}

		/// <summary>
		/// Edits transaction and Updates records on the ItemInventory table for deleted items using the
		/// UpdateTransactionItems function.
		/// </summary>
		public bool EditTransaction(int tid)
		{
			string strSQL = "SELECT * FROM TransactionItems WHERE TransactionId =" + tid;
			DataTable dt = datasource.GetData(strSQL);

			if (dt.Rows.Count == 0)
			{
				strSQL = "DELETE FROM Transactions WHERE Id =" + tid;
				return datasource.ExecSQL(strSQL);
			}
			else
			{
				strSQL = "SELECT TypeId FROM Transactions WHERE Id =" + tid;
				int typeId = Convert.ToInt32(datasource.ExecScalar(strSQL));

				for (int i = 0; i < dt.Rows.Count; i++)
				{
					// Columns 2 and 3 of each SELECT * row are passed as the item id and the
					// units. Each line's effect on ItemInventory is reversed before the lines
					// themselves are deleted.
					UpdateTransactionItems(Convert.ToInt32(dt.Rows[i][2]), typeId, Convert.ToInt32(dt.Rows[i][3]));
				}
				
				strSQL = "DELETE FROM TransactionItems WHERE TransactionId =" + tid;
				if (datasource.ExecSQL(strSQL))	
				{
					strSQL = "DELETE FROM Transactions WHERE Id =" + tid;
					return datasource.ExecSQL(strSQL);
				}
				else
					return false;
			}
		}

		public bool DelItemTransaction(int tid, int iid, int typeId, int val)
		{
			string strSQL = "SELECT Id FROM TransactionItems WHERE TransactionId =" + tid + " AND NOT ItemId =" + iid;

			// ExecScalar returns the Id of some other line in this transaction. It returns null,
			// read as 0, when this item is the only line, and in that case the header is deleted
			// too.
			if (Convert.ToInt32(datasource.ExecScalar(strSQL)) > 0)
			{
				strSQL = "DELETE FROM TransactionItems WHERE TransactionId =" + tid + " AND ItemId =" + iid;

				if (datasource.ExecSQL(strSQL))
					return UpdateTransactionItems(iid, typeId, val);
				else
					return false;
			}
			else
			{
				strSQL = "DELETE FROM TransactionItems WHERE TransactionId =" + tid;
				
				if (datasource.ExecSQL(strSQL))
				{
					strSQL = "DELETE FROM Transactions WHERE Id =" + tid;
					
					if (datasource.ExecSQL(strSQL))
						return UpdateTransactionItems(iid, typeId, val);
					else
						return false;
				}
				else
				{
					return false;
				}
			}
		}

	private bool UpdateTransactionItems(int iid, int typeId, int val)
	{
		string strSQL = "SELECT * FROM ItemInventory WHERE ItemId =" + iid;
		DataTable dataTable = datasource.GetData(strSQL);

		// The item must have exactly one inventory row. With none or several, it returns false
		// without writing.
		if (dataTable.Rows.Count != 1)
			return false;
				
		strSQL = "UPDATE ItemInventory SET";

		// Each typeId adjusts counters read by column position: 2 AvailableOnStock, 3
		// TotalOnStock, 4 Reserved, 5 Ordered, 6 Damaged, 7 Released. For typeId 4 with 10
		// available, 3 reserved and val 2, the row becomes 12 and 1. Any other typeId adds no SET
		// clause, so the statement fails in the driver and ExecSQL returns false.
		switch(typeId)
		{
			case 0:
				strSQL = strSQL + " AvailableOnStock =" + (Convert.ToInt32(dataTable.Rows[0][2]) + val) +
					", Damaged =" + (Convert.ToInt32(dataTable.Rows[0][6]) - val);
				break;
			case 1:
				strSQL = strSQL + " Ordered =" + (Convert.ToInt32(dataTable.Rows[0][5]) - val);
				break;
			case 2:
				strSQL = strSQL + " AvailableOnStock =" + (Convert.ToInt32(dataTable.Rows[0][2]) - val) +
					", TotalOnStock =" + (Convert.ToInt32(dataTable.Rows[0][3]) - val);
				break;
			case 3:
				strSQL = strSQL + " AvailableOnStock =" + (Convert.ToInt32(dataTable.Rows[0][2]) + val) +
						", TotalOnStock =" + (Convert.ToInt32(dataTable.Rows[0][3]) + val) +
					", Released =" + (Convert.ToInt32(dataTable.Rows[0][7]) - val);
				break;
			case 4:
				strSQL = strSQL + " AvailableOnStock =" + (Convert.ToInt32(dataTable.Rows[0][2]) + val) +
					", Reserved =" + (Convert.ToInt32(dataTable.Rows[0][4]) - val);
				break;
		}

		strSQL += " WHERE ItemId =" + iid;

		return datasource.ExecSQL(strSQL);
	}

		public bool ReplaceDamaged(int iid, int tid, int val)
		{
			// Units is overwritten with val, and then val units move from Damaged back to
			// AvailableOnStock. For example, 8 available and 4 damaged with val 3 become 11 and 1.
			string strSQL = "UPDATE TransactionItems SET Units =" + val + " WHERE TransactionId =" + tid + 
						" AND ItemId =" + iid;

			if (datasource.ExecSQL(strSQL))
			{
				strSQL = "SELECT AvailableOnStock, Damaged FROM ItemInventory WHERE ItemId =" + iid;
				DataTable d = datasource.GetData(strSQL);

				if (d.Rows.Count == 1)
				{
					strSQL = "UPDATE ItemInventory SET AvailableOnStock =" + (Convert.ToInt32(d.Rows[0][0]) + val) +
					 ", Damaged ="+ (Convert.ToInt32(d.Rows[0][1]) - val) + " WHERE ItemId =" + iid;
					return datasource.ExecSQL(strSQL);
				}
				else
					return false;
			}
			else
				return false;
		}
	}
}
