/*
 * Saves and reads vendor rows through a Datasource handed in at construction, holding no state of
 * its own beyond the last SQL text. NewVendor inserts when id is 0 and updates otherwise, passing
 * the text values as parameters. The lookups build their SQL with the integer id appended.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Lanrovo
{
    public class Vendor
    {
        // vars
        Datasource datasource;
        string sql = string.Empty;

        public Vendor(ref Datasource datasource)
        {
            this.datasource = datasource; // will be passed as reference
        }

        public bool NewVendor(string code, string name, string contactInfo, int id)
        {
            // An id of 0 means a new vendor. Any other value, such as 7, becomes "UPDATE ... WHERE
            // id =7;".
            if (id == 0)
            {
                sql = "INSERT INTO Vendor(code, name, contactInfo) VALUES(@code, @name, @contactInfo);";
            }
            else
            {
                sql = "UPDATE Vendor SET Code=@code, Name=@name, ContactInfo=@contactInfo WHERE id =" + id + ";";
            }
            datasource.ExecSql(sql,
                new SqlParameter("@code", code ?? string.Empty),
                new SqlParameter("@name", name ?? string.Empty),
                new SqlParameter("@contactInfo", contactInfo ?? string.Empty));
            // Returns true whatever ExecSql reports; failures show only in ExecSql's message box.
            return true;
        }

        public DataTable GetVendors()
        {
            sql = "SELECT id, name, code  FROM Vendor ORDER BY name ASC;";
            return this.datasource.GetData(sql);
        }

        public DataTable GetVendorInfo(int id)
        {
            sql = "SELECT * FROM Vendor WHERE id=" + id +";";
            return this.datasource.GetData(sql);
        }

        public string GetVendorCode(int vendorId)
        {
            sql = "SELECT code FROM Vendor WHERE id=" + vendorId + ";";
            object objReturn = datasource.ExecScalar(sql);

            // When no vendor matches, ExecScalar returns null, and Convert.ToString(null) is an
            // empty string, so a missing row and a NULL code both come back as "".
            if (Convert.IsDBNull(objReturn)) return string.Empty;
            else return Convert.ToString(objReturn);
        }

        public string GetVendorName(int vendorId)
        {
            sql = "SELECT name FROM Vendor WHERE id=" + vendorId + ";";
            object objReturn = datasource.ExecScalar(sql);

            if (Convert.IsDBNull(objReturn)) return string.Empty;
            else return Convert.ToString(objReturn);
        }
    }
}
