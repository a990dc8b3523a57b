/*
 * Stores and looks up values in simple lookup tables through a shared Datasource. Each method
 * builds its SQL from a caller-supplied table name, column name and integer Id, and passes the
 * text value as the single ? parameter. An id above zero makes NewInfo update that row rather than
 * insert one, and InfoExists uses the same id to skip the row being edited.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Inventory
{
	/// <summary>
	/// Summary description for Info.
	/// </summary>
	public class Infos
	{
		private Datasource datasource;

		public Infos(Datasource d)
		{
			datasource = d;
		}

		public bool NewInfo(string table, string column, string val, int id)
		{
			string s = string.Empty;
			if (id > 0)
				s = "UPDATE " + table + " SET " + column + " =? WHERE Id =" + id;
			else
				s = "INSERT INTO " + table + " (" + column + ") VALUES (?)";
		
			return datasource.ExecSQL(s, val);
		}

		public bool InfoExists(string table, string column, string val, int id)
		{
			// Excluding the caller's own Id lets a record be saved under its current value; with
			// id 0 every matching row counts.
			string strSQL = "SELECT Id FROM "+ table +" WHERE "+ column +"= ? AND NOT Id ="+ id;
		
			if(datasource.GetData(strSQL, val).Rows.Count > 0)
				return true;
			else
				return false;
		}

		public DataTable InfoList(string table, string column)
		{
			string strSQL = "SELECT * FROM "+ table +" ORDER BY "+ column;

			return datasource.GetData(strSQL);
		}

		public int InfoId(string table, string column, string val)
		{
			string strSQL = "SELECT Id FROM "+ table +" WHERE "+ column +"= ?";
		
			return Convert.ToInt32(datasource.ExecScalar(strSQL, val));
		}

		public string InfoName(string table, string column, int id)
		{
			string strSQL = "SELECT "+ column +" FROM "+ table +" WHERE Id="+ id;

			return Convert.ToString(datasource.ExecScalar(strSQL));
		}

		public bool DeleteInfo(string table, int id)
		{
			string strSQL = "DELETE FROM "+ table +" WHERE Id ="+ id;
		
			return datasource.ExecSQL(strSQL);
		}
	}
}
