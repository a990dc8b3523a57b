/*
 * Wraps one ODBC connection to an Access .mdb file. The connection is opened in the constructor
 * and shared by every query until CloseDatabase. Reads come back as DataTables, writes as a bool
 * and single values as an object. Database errors are shown in a message box instead of being
 * thrown, so callers only see an empty table, false or 0. The overloads that take values go
 * through CreateCommand, which binds them to the ? markers in the SQL by position.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;

namespace Inventory
{
	/// <summary>
	/// Summary description for Datasource.
	/// </summary>
	public class Datasource
	{
		/// <summary>
		/// Every command this class builds uses this connection. If OpenConnection failed, it stays
		/// closed, and Connected reports that.
		/// </summary>
		private OdbcConnection odbcc = new OdbcConnection();
		private bool connected;

        public DataTable GetData(string sql)
		{
			DataTable dataTable = new DataTable();

			try
			{
				OdbcDataAdapter odbcda = new OdbcDataAdapter(sql, odbcc);
				odbcda.Fill(dataTable);
			}
			catch (Exception ex)
			{
				// On error the caller still gets a table, either empty or holding only the rows
				// read before the failure.
				MessageBox.Show("" + ex.Message + "\n\nContact support@helpdesk.example to correct this error.", "Inventory 2 - Read Data Error");
			}

			return dataTable;
		}

		public DataTable GetData(string sql, params object[] values)
		{
			DataTable dataTable = new DataTable();

			try
			{
				OdbcDataAdapter odbcda = new OdbcDataAdapter(CreateCommand(sql, values));
				odbcda.Fill(dataTable);
			}
			catch (Exception ex)
			{
				MessageBox.Show("" + ex.Message + "\n\nContact support@helpdesk.example to correct this error.", "Inventory 2 - Read Data Error");
			}

			return dataTable;
		}

		public bool ExecSQL(string sql)
		{
			OdbcCommand odbcCommand = new OdbcCommand();
			odbcCommand.Connection = odbcc;
			odbcCommand.CommandType = CommandType.Text;
			odbcCommand.CommandText = sql;

            try
            {
                int N = odbcCommand.ExecuteNonQuery();
                // Zero affected rows counts as failure, so an UPDATE or DELETE that matches
                // nothing returns false, the same as a driver error. Only OdbcException is caught.
                if (N == 0)
                    return false;
            }
            catch (OdbcException odbce)
            {
                MessageBox.Show("" + odbce.Message + "\n\nContact support@helpdesk.example to correct this error.", "Inventory 2 - Write Data Error");
                return false;
            }

            return true;
		}

		public bool ExecSQL(string sql, params object[] values)
		{
			OdbcCommand odbcCommand = CreateCommand(sql, values);

            try
            {
                int N = odbcCommand.ExecuteNonQuery();
                if (N == 0)
                    return false;
            }
            catch (OdbcException odbce)
            {
                MessageBox.Show("" + odbce.Message + "\n\nContact support@helpdesk.example to correct this error.", "Inventory 2 - Write Data Error");
                return false;
            }

            return true;
		}

		public object ExecScalar(string sql)
		{
			OdbcCommand odbcCommand = new OdbcCommand();
			odbcCommand.Connection = odbcc;
			odbcCommand.CommandType = CommandType.Text;
			odbcCommand.CommandText = sql;
			object o;
            try
            {
                o = odbcCommand.ExecuteScalar();
            }
            catch (OdbcException odbce)
            {
                MessageBox.Show("" + odbce.ToString(), "Reading Data!");
                // A driver error returns a boxed 0, and Convert.ToInt32 in callers reads that the
                // same as a query that found no row (null).
                return 0;
            }

            return o;
		}

		public object ExecScalar(string sql, params object[] values)
		{
			OdbcCommand odbcCommand = CreateCommand(sql, values);
			object o;
            try
            {
                o = odbcCommand.ExecuteScalar();
            }
            catch (OdbcException odbce)
            {
                MessageBox.Show("" + odbce.ToString(), "Reading Data!");
                return 0;
            }

            return o;
		}

		private OdbcCommand CreateCommand(string sql, object[] values)
		{
			OdbcCommand odbcCommand = new OdbcCommand();
			odbcCommand.Connection = odbcc;
			odbcCommand.CommandType = CommandType.Text;
			odbcCommand.CommandText = sql;

			if (values != null)
			{
				// ODBC parameters are positional: the "?" name is ignored and each value fills the
				// next ? marker, so values must follow the markers' order. A null value is sent as
				// an empty string.
				foreach (object value in values)
					odbcCommand.Parameters.AddWithValue("?", value ?? string.Empty);
			}

			return odbcCommand;
		}

		public bool Connected
		{
			get { return connected; }
		}

		public Datasource(string dbq)
		{
			OpenConnection(ref dbq);
		}

		private void OpenConnection(ref string dbq)
		{
			string conn;
			conn = "DRIVER={Microsoft Access Driver (*.mdb)};DBQ=" + dbq + ";PWD=YOUR_DB_PASSWORD;";

			odbcc.ConnectionString = conn;

			try
			{
				odbcc.Open();
				// The constructor never throws. A failed open only leaves connected false, so
				// callers must check Connected.
				connected = true;
			}
			catch
			{
				connected = false;
			}
		}

		public void CloseDatabase()
		{
			odbcc.Close();
		}
	}
}
