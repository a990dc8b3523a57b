/*
 * Produces the figures of a financial statement and keeps the expense records behind them. Equity
 * methods write and total contributions or withdrawals selected by isContrib. NetSales,
 * ReceivableCredit and CostOfGoodsSold read Transactionx and TransactionItem rows with currentId 0
 * inside a date window. The expense methods keep Expense1 categories and the ExpenseEntry amounts
 * booked against them. Each method runs its SQL through the Datasource given to the constructor,
 * and the sums report 0 when no row matches.
 */
using System;
using System.Data;

namespace Lanrovo {
	public class FinancialStatement {
		private Datasource ds;
		private Utility u = new Utility();
		private string sql = string.Empty;

		public FinancialStatement(Datasource ds) {
			this.ds = ds;
		}

		public int NewEquityTransaction(double amt, int isContrib, string note) {
			// The date goes in as DateTime.Now's default string form rather than through
			// MysqlDateTime, and amt as its default double text.
			sql = "INSERT INTO Equity(trxDate, amount, isContrib, note1) VALUES('"+System.DateTime.Now+"', "+amt+", "+isContrib+", '"+u.SqlString(note)+"');";
			return ds.ExecSql(sql);
		}
		public DataTable LoadEquityTrxs(int isContrib) {
			sql = "SELECT trxDate, amount, note1 FROM Equity WHERE isContrib="+isContrib+" ORDER BY id DESC;";
			return ds.GetData(sql);
		}

		public double TotalEquity(int isContrib) {
			sql = "SELECT sum(amount) FROM Equity WHERE isContrib="+isContrib+";";
			object o = ds.ExecScalar(sql);
			// SUM over no rows gives NULL, returned here as 0.
			if (Convert.IsDBNull(o)) return 0;
			else return Convert.ToDouble(o);
		}

		public double NetSales(DateTime from, DateTime until) {
			double retAmt = 0.0;
			// Counts only transactions with a positive payment. The start is cut to midnight, but
			// the end is until plus one day with its time kept, so an until at three in the
			// afternoon stops at three in the afternoon of the following day.
			sql = "SELECT sum(TransactionItem.netAmount) FROM Transactionx, TransactionItem WHERE Transactionx.id = TransactionItem.transactionId AND Transactionx.payment>0 AND transactionDate >= CAST('"+
			u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
			"' AS DATETIME) AND transactionDate < CAST('"+u.MysqlDateTime(until.AddDays(1))+
			"' AS DATETIME) AND Transactionx.currentId=0;";
			
			object o = ds.ExecScalar(sql);

			if (!Convert.IsDBNull(o))
				retAmt = Convert.ToDouble(o);
			
			return retAmt;
		}

		public double ReceivableCredit(DateTime from, DateTime until) {
			double retAmt = 0.0;
			// Same window as NetSales, but only transactions with payment 0, that is, sales on
			// credit.
			sql = "SELECT sum(TransactionItem.netAmount) FROM Transactionx, TransactionItem WHERE Transactionx.id = TransactionItem.transactionId AND Transactionx.payment = 0 AND transactionDate >= CAST('"+
			u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
			"' AS DATETIME) AND transactionDate < CAST('"+u.MysqlDateTime(until.AddDays(1))+
			"' AS DATETIME) AND Transactionx.currentId=0;";
			
			object o = ds.ExecScalar(sql);

			if (!Convert.IsDBNull(o))
				retAmt = Convert.ToDouble(o);
			
			return retAmt;
		}

		public double CostOfGoodsSold(DateTime from, DateTime until) {
			double retAmt = 0.0;
			// payment >= 0 takes in both the paid rows of NetSales and the credit rows of
			// ReceivableCredit.
			sql = "SELECT TransactionItem.cost, TransactionItem.qty FROM Transactionx, TransactionItem WHERE Transactionx.id = TransactionItem.transactionId AND Transactionx.payment>=0 AND transactionDate >= CAST('"+
				u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
				"' AS DATETIME) AND transactionDate < CAST('"+u.MysqlDateTime(until.AddDays(1))+
				"' AS DATETIME) AND Transactionx.currentId=0;";
			
			DataTable dt = ds.GetData(sql);
			
			if (dt.Rows.Count > 0) {
				for (int x=0; x<dt.Rows.Count; x++) {
					// Cost is multiplied by quantity row by row in C#; rows of cost 2.5 with qty 4
					// and cost 10 with qty 1 give 20.
					retAmt += (Convert.ToDouble(dt.Rows[x][0])*Convert.ToDouble(dt.Rows[x][1]));
				}
			}

			return retAmt;
		}

		public void NewExpense(string expenseName) {
			// Names are escaped through SqlString before writing; ExpenseName passes stored text
			// through UiString before returning it.
			expenseName = u.SqlString(expenseName);
			string sql = "INSERT INTO Expense1(expense1) VALUES('"+expenseName+"');";
			ds.ExecSql(sql);
		}

		public string ExpenseName(int eid) {
			string sql = "SELECT expense1 FROM Expense1 WHERE id="+eid+";";
			object o = ds.ExecScalar(sql);
			if (Convert.IsDBNull(o))
				return string.Empty;
			else
				return u.UiString(Convert.ToString(o));
		}

		public int EditExpenseName(int eid, string newName) {
			newName = u.SqlString(newName);
			string sql = "UPDATE Expense1 SET expense1='"+newName+"' WHERE id ="+eid+";";
			return ds.ExecSql(sql);
		}

		public DataTable LoadDisbursements(DateTime from, DateTime until, int isVendorPayment) {
			string sql = "SELECT expense1Amount, note1, id, userId, expense1Date FROM ExpenseEntry WHERE expense1Date >= CAST('"+u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+"' AS DATETIME) AND expense1Date < CAST('"+u.MysqlDateTime(Convert.ToDateTime(until.AddDays(1).ToShortDateString()))+"' AS DATETIME)";
			// Any value of -1 or lower lists every entry; 0 or 1 keeps only that kind. Newest ids
			// come first.
			if (isVendorPayment > -1)
				sql += " AND isVendorPayment="+isVendorPayment;
			sql += " ORDER BY id DESC;";
			return ds.GetData(sql);
		}

		public void ExpenseAmount(int eid, double amt, DateTime d, string note1, int uid, int expId, int isVendorPayment) {
			note1 = u.SqlString(note1);
			string sql = string.Empty;
			
			// expId 0 inserts a new entry; any other value updates that entry but leaves its
			// userId and isVendorPayment untouched, so uid and isVendorPayment count only on
			// insert.
			if (expId == 0)
				sql = "INSERT INTO ExpenseEntry(expense1Id, userId, expense1Amount, expense1Date, note1, isVendorPayment) VALUES("+eid+", "+uid+", "+amt+", '"+d+"', '"+note1+"', "+isVendorPayment+");";
			else
				sql = "UPDATE ExpenseEntry SET expense1Amount="+amt+", expense1Date ='"+d+"', expense1Id ="+eid+", note1 ='"+note1+"'  WHERE id ="+expId+";";
			
			ds.ExecSql(sql);
		}

		public DataTable LoadExpenseAmount(DateTime from, DateTime until) {
			string sql = "SELECT expense1Amount FROM ExpenseEntry WHERE expense1Date >= CAST('"+
			u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
			"' AS DATETIME) AND expense1Date < CAST('"+
			u.MysqlDateTime(Convert.ToDateTime(until.AddDays(1).ToShortDateString()))+
			"' AS DATETIME);";
			
			return ds.GetData(sql);
		}

		public double TotalExpenses(DateTime from, DateTime until) {
			// Unlike LoadExpenseAmount over a range, this total leaves out vendor payments and
			// counts only isVendorPayment 0. Both ends are cut to whole days.
			string sql = "SELECT sum(expense1Amount) FROM ExpenseEntry WHERE expense1Date >= CAST('"+
			u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
			"' AS DATETIME) AND expense1Date < CAST('"+u.MysqlDateTime(Convert.ToDateTime(until.AddDays(1).ToShortDateString()))+
			"' AS DATETIME) AND isVendorPayment=0;";
			
			object o = ds.ExecScalar(sql);
			if (Convert.IsDBNull(o))
				return 0;
			else
				return Convert.ToDouble(o);
		}

		public DataTable LoadExpenseRecord(int eid, DateTime from, DateTime until) {
			// Entries of one category, matched by expense1Id, within the whole-day window.
			string sql = "SELECT expense1Date, expense1Amount, note1, id  FROM ExpenseEntry WHERE expense1Date >= CAST('"+
				u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+"' AS DATETIME) AND expense1Date < CAST('"+
				u.MysqlDateTime(Convert.ToDateTime(until.AddDays(1).ToShortDateString()))+"' AS DATETIME) AND expense1Id="+eid+";";
			
			return ds.GetData(sql);
		}

		/// <summary>
		/// This overload fetches a single entry by its id instead of by date range.
		/// </summary>
		public DataTable LoadExpenseAmount(int recId) {
			string sql = "SELECT expense1Date, expense1Amount, note1 FROM ExpenseEntry WHERE id="+recId+";";
			return ds.GetData(sql);
		}
	}
}
