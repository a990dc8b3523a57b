/*
 * Keeps the store's own records: the company profile row, invoice prefixes, open and close times,
 * a use counter and the last backup date. Every method writes its statement into the shared sql
 * field and runs it through one Datasource. Invoice work goes through a prefix's id. ResetInvoice
 * refuses a prefix that GetInvoicePrefixId already finds, then retires the current prefix before
 * inserting the new one. InvoiceNumberCount and StartingInvoice look up that id first and return 0
 * when the prefix is unknown.
 */
using System;
using System.Data;

namespace Lanrovo
{
    public class Company
    {
        /// <summary>
        /// Set by the constructor and used by every method; it is null until then.
        /// </summary>
        Datasource datasource = null;
        /// <summary>
        /// Each method overwrites this field, so it holds only the most recent statement.
        /// </summary>
        string sql = string.Empty;
        Utility u = new Utility();

        public Company(Datasource ds)
        {
            datasource = ds;
        }
        #region Company
        /// <summary>
        /// Only the row with id 1 is read, so the profile is a single fixed row.
        /// </summary>
        public DataTable CompanyDetails()
        {
            sql = "SELECT * FROM Company WHERE id=1;";
            return datasource.GetData(sql);
        }

        /// <summary>
        /// val needs at least nine entries, in the order of the SET list (businessName through
        /// foot3); a shorter array throws IndexOutOfRangeException before anything runs. Returns
        /// true when ExecSql returns nonzero.
        /// </summary>
        public bool UpdateCompany(String[] val)
        {
            sql = "UPDATE Company SET businessName='" + u.SqlString(val[0]) + "', operator='" + u.SqlString(val[1]) +
                "', businessAddr='" + u.SqlString(val[2]) + "', " + "emailAddr='" + u.SqlString(val[3]) + "', tin='" +
                u.SqlString(val[4]) + "', permitNum='" +
                u.SqlString(val[5]) + "', foot1='" + u.SqlString(val[6]) + "', foot2='" + u.SqlString(val[7]) +
                "', foot3='" + u.SqlString(val[8]) + "' WHERE id =1;";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        /// <summary>
        /// Returns a fixed two-element array without touching the database.
        /// </summary>
        public string[] CompanyName()
        {
            string[] str = { "____ Store", "Cebu, Philippines" };
            return str;
        }

        /// <summary>
        /// Returns false, with nothing written, when the prefix already has an id.
        /// </summary>
        public bool ResetInvoice(int uid, string invPrefix, int invStart)
        {
            // Check if the invPrefix aleady exist
            if (GetInvoicePrefixId(invPrefix) > 0)
                return false;

            // The very first prefix has no current one to switch from.
            sql = "UPDATE InvoiceNumber SET isCurrent= 0 WHERE isCurrent= 1;";
            // The || short-circuits: with no current prefix the UPDATE never runs. Otherwise it
            // must change at least one row, or the insert is skipped and false is returned.
            if (new Transaction(datasource).InvoicePrefix().Length == 0 || datasource.ExecSql(sql) > 0)
            {
                // The new prefix becomes the only row with isCurrent 1.
                sql = "INSERT INTO InvoiceNumber(dateSet, userId, invPrefix, startingInvoice, isCurrent) VALUES('"
                    + u.MysqlDateTime(DateTime.Now) + "', " + uid + ", '" + u.SqlString(invPrefix) + "'," + invStart + ", 1)";
                return Convert.ToBoolean(datasource.ExecSql(sql));
            }
            else
                return false;
        }

        public int GetInvoicePrefixId(string invPrefix)
        {
            sql = "SELECT id FROM InvoiceNumber WHERE invPrefix='" + u.SqlString(invPrefix) + "';";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return 0;
            else
                return Convert.ToInt32(o);
        }

        /// <summary>
        /// Returns {id, prefix} for the last row whose prefix appears inside inv, or {"0","x"} when
        /// none does. For example, with rows "A" (id 1) then "AB" (id 2), inv "AB0012" matches both
        /// and gives {"2","AB"}. The loop bound is the row count from the first query.
        /// </summary>
        public string[] GetInvoicePrefixId(string inv, bool isAll)
        {
            string[] val = { "0", "x" };
            sql = "SELECT count(*) FROM InvoiceNumber";
            int count = Convert.ToInt32(datasource.GetData(sql).Rows[0][0]);
            if (count > 0)
            {
                sql = "SELECT id, invPrefix FROM InvoiceNumber";
                DataTable d = datasource.GetData(sql);
                for (int i = 0; i < count; i++)
                {
                    if (inv.Contains(Convert.ToString(d.Rows[i][1])))
                    {
                        val[0] = Convert.ToString(d.Rows[i][0]);
                        val[1] = Convert.ToString(d.Rows[i][1]);
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Counts Transactionx rows filed under this prefix's id; an unknown prefix gives 0.
        /// </summary>
        public int InvoiceNumberCount(string invPrefix)
        {
            int i = 0;
            int j = GetInvoicePrefixId(invPrefix);
            if (j > 0)
            {
                sql = "SELECT id FROM Transactionx WHERE invoiceIdPrefix=" + j;
                i = datasource.GetData(sql).Rows.Count;
            }
            return i;
        }

        public int StartingInvoice(string invPrefix)
        {
            int j = 0;
            int k = GetInvoicePrefixId(invPrefix);
            if (k > 0)
            {
                sql = "SELECT startingInvoice FROM InvoiceNumber WHERE id=" + k;
                j = Convert.ToInt32(datasource.ExecScalar(sql));
            }
            return j;
        }

        /// <summary>
        /// Convert.ToString turns a missing value into an empty string.
        /// </summary>
        public string GetInvoicePrefix(int invId)
        {
            sql = "SELECT invPrefix FROM InvoiceNumber WHERE id=" + invId;
            return Convert.ToString(datasource.ExecScalar(sql));
        }

        public bool OpenStore()
        {
            sql = "INSERT INTO StoreActivity(openTime) VALUES('" + u.MysqlDateTime(DateTime.Now) +
                "');";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        /// <summary>
        /// Closes every row still marked open, not only the latest one.
        /// </summary>
        public bool CloseStore()
        {
            sql = "UPDATE StoreActivity SET isOpen= 0, closeTime='" + u.MysqlDateTime(DateTime.Now) +
                "' WHERE isOpen= 1;";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }



        /// <summary>
        /// Returns the new check-in count, or 0 when the write fails. The first call inserts 1.
        /// Later calls read the value and write it back plus one, so a stored 4 becomes 5 and 5 is
        /// returned.
        /// </summary>
        public int GetSoftwareUse()
        {
            int i = 0;
            sql = "SELECT checkInCount FROM SoftwareUse WHERE id =1;";
            DataTable d = datasource.GetData(sql);
            if (d.Rows.Count == 0)
            {
                sql = "INSERT INTO SoftwareUse(checkInCount) VALUES(1);";
                if (datasource.ExecSql(sql) > 0)
                    i = 1;
            }
            else
            {
                i = Convert.ToInt32(d.Rows[0][0]) + 1;
                sql = "UPDATE SoftwareUse SET checkInCount=" + i + " WHERE id=1;";
                if (!Convert.ToBoolean(datasource.ExecSql(sql)))
                    i = 0;
            }
            return i;
        }
        #endregion

        /// <summary>
        /// Removes only the items of transaction val; the Transactionx row itself stays.
        /// </summary>
        public int DeleteEntry(int val)
        {
            sql = "DELETE FROM TransactionItem WHERE transactionId=" + val;
            return datasource.ExecSql(sql);
        }

        /// <summary>
        /// Checks for any row but updates only id 1. DateTime.Now is concatenated in the current
        /// culture's format, not through MysqlDateTime.
        /// </summary>
        public void BackupNow()
        {
            sql = "SELECT id FROM BackupDate;";
            int i = datasource.GetData(sql).Rows.Count;
            if (i > 0)
                sql = "UPDATE BackupDate SET backupDate='" + DateTime.Now + "' WHERE id=1;";
            else
                sql = "INSERT INTO BackupDate(backupDate) VALUES('" + DateTime.Now + "');";
            datasource.ExecSql(sql);
        }

        /// <summary>
        /// Returns "_" when nothing is stored; otherwise the stored value is parsed and reformatted
        /// in the current culture.
        /// </summary>
        public string LastBackup()
        {
            sql = "SELECT backupDate FROM BackupDate WHERE id=1;";
            object o = datasource.ExecScalar(sql);
            if (Convert.ToString(o).Length == 0)
                return "_";
            else
                return Convert.ToDateTime(o).ToString();
        }

        public bool DataBackup()
        {
            return datasource.DataBackup();
        }

        public bool DataRestore()
        {
            return datasource.DataRestore();
        }
    }
}
