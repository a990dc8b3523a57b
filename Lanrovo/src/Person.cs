/*
 * Stores staff and customers in one Person table; staff queries filter on personType 1 and
 * customer queries on 0. Staff are identified by a code together with their id: CheckCode and
 * GetUser both require code1, id and personType 1 to match. Login opens a Timekeeping row with
 * isLogin 1, and Logout closes every open row for that employee. LoadTimekeeping then lists only
 * closed sessions.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Lanrovo
{
    public class Person
    {
        Datasource datasource = null;
        string sql = String.Empty;
        Utility u = new Utility();

        public Person(Datasource datasource)
        {
            this.datasource = datasource;
        }

        /// <summary>
        /// Returns the employee's id when code and id match a staff row, otherwise 0.
        /// </summary>
        public int CheckCode(string code, int empId)
        {
            sql = " SELECT id FROM PERSON WHERE code1='" + u.SqlString(code) +
                "' AND id=" + empId + " AND personType= 1;";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return 0;
            else
                return Convert.ToInt32(o);
        }

        /// <summary>
        /// Non-staff rows get an empty code1. isSc starts at 0 until SetCustomerExtra sets it.
        /// Returns true when ExecSql returns nonzero.
        /// </summary>
        public bool NewPerson(int type, string lastname, string firstname, string middlename, string nickname,
            DateTime birthdate, string address, string email, string telephone, string mobile)
        {
            string code = String.Empty;

            if (type == 1) // staff: a code no one knows, until ChangeCode sets theirs
                code = Guid.NewGuid().ToString("N");
            
            sql = "INSERT INTO Person(personType, code1, lastname, firstname, middlename, nickname, birthDate, " +
                "address, email, telephone, mobile, isSc) VALUES(" +
                type + ", '" +code + "', '" + u.SqlString(lastname) + "', '" + u.SqlString(firstname) + "', '" +
                u.SqlString(middlename) + "', '" + u.SqlString(nickname)
                + "', '" + u.MysqlDateTime(birthdate) + "', '" + u.SqlString(address) + "', '" + u.SqlString(email) + "', '" +
                u.SqlString(telephone) + "', '" + u.SqlString(mobile) + "', 0);";

            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public DataTable GetPerson(int id)
        {
            sql = "SELECT * FROM Person WHERE id=" + id;
            return datasource.GetData(sql);
        }

        /// <summary>
        /// Returns an empty string when the person has no nickname value or does not exist.
        /// </summary>
        public string GetNickname(int id)
        {
            sql = "SELECT nickname FROM Person WHERE id=" + id;
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return string.Empty;
            else
                return Convert.ToString(o);
        }

        /// <summary>
        /// An empty table means the code and id did not match a staff row.
        /// </summary>
        public DataTable GetUser(string code, int empId)
        {
            sql = "SELECT id, nickname FROM Person WHERE code1='" + u.SqlString(code) + "' AND id=" + empId +
                " AND personType=1";
            return datasource.GetData(sql);
        }

        public DataTable LoadUsers()
        {
            sql = "SELECT id, code1, nickname, isAdmin, lastname, firstname FROM Person WHERE personType=1 ORDER BY nickname;";
            return datasource.GetData(sql);
        }

        public DataTable LoadCustomers()
        {
            sql = "SELECT id, nickname, lastname, firstname FROM Person WHERE personType=0 ORDER BY nickname;";
            return datasource.GetData(sql);
        }

        /// <summary>
        /// The id is passed as a parameter rather than concatenated.
        /// </summary>
        public DataTable LoadCustomerCreditInfo(int custId)
        {
            sql = "SELECT lastname, firstname, creditLimit FROM Person WHERE id=@id;";
            return datasource.GetData(sql, new SqlParameter("@id", custId));
        }

        /// <summary>
        /// Changes personal details only; type, code, admin flag and credit limit are set by other
        /// methods.
        /// </summary>
        public bool UpdatePerson (int id, string lastname, string firstname, string middlename, string nickname, 
            DateTime birthDate, string address, string email, string telephone, string mobile)
        {
            sql = "UPDATE Person SET lastname='" + u.SqlString(lastname) + "', firstname='" + u.SqlString(firstname) +
                "', middlename='"+ u.SqlString(middlename) + "',nickname='" + u.SqlString(nickname) +
                "', birthDate='" +u.MysqlDateTime (birthDate) + "', address='" + u.SqlString(address) +
                "', email='" + u.SqlString(email) + "', telephone='" + u.SqlString(telephone) + "', mobile='" +
                u.SqlString(mobile) + "' WHERE id=" + id;
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public bool Login(int id)
        {
            sql = "INSERT INTO Timekeeping(empId,login, isLogin) VALUES(" + id + ", '" +
                u.MysqlDateTime(DateTime.Now) + "', 1);";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        /// <summary>
        /// Closes every open session for eid at once, stamping each with the same logout time.
        /// </summary>
        public bool Logout(int eid)
        {
            sql = "UPDATE Timekeeping SET logout='" + u.MysqlDateTime(DateTime.Now) + "', isLogin= 0 WHERE empId=" + eid +
                " AND isLogin=1;";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        /// <summary>
        /// from is cut to midnight by round-tripping through its short date string. to gets one day
        /// added but keeps its time of day, so a to of 5 March 14:00 selects logins before 6 March
        /// 14:00. Open sessions are excluded; newest first.
        /// </summary>
        public DataTable LoadTimekeeping(int empId, DateTime from, DateTime to)
        {
            from = Convert.ToDateTime(from.ToShortDateString());
            sql = "SELECT login, logout, id FROM Timekeeping WHERE empId=" + empId +
                " AND isLogin= 0 AND (login >= '" + u.MysqlDateTime(from) + "' AND login < '" + 
                u.MysqlDateTime(to.AddDays(1))+ "') ORDER BY id DESC;";
            return datasource.GetData(sql);
        }

        public DataTable LoadTimekeeping(int id)
        {
            sql = "SELECT login, logout FROM Timekeeping WHERE id=" + id + ";";
            return datasource.GetData(sql);
        }

        /// <summary>
        /// Rewrites only the logout time; isLogin is left as it is.
        /// </summary>
        public int NewLogout(int id, DateTime d)
        {
            sql = "UPDATE Timekeeping SET logout='" + u.MysqlDateTime(d) + "' WHERE id= " + id + ";";
            return datasource.ExecSql(sql);
        }

        /// <summary>
        /// Returns early when no session is open. The first Logout call closes every open row, so
        /// later iterations match none.
        /// </summary>
        public void IsLoggedIn(int empId)
        {
            sql = "SELECT id FROM Timekeeping WHERE empId= " + empId + " AND isLogin=1;";
            DataTable t = datasource.GetData(sql);
            if (t.Rows.Count == 0)
                return;
            // Auto Logout
            for (int i = 0; i < t.Rows.Count; i++)
            {
                Logout(empId);
            }
        }

        public bool SetEmployeeExtra(int personId, int isAdmin, double creditLimit)
        {
            sql = "UPDATE Person SET creditLimit= " + creditLimit + ", isAdmin=" + isAdmin + " WHERE id= " +
                personId;
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        /// <summary>
        /// dateIssued is parsed with Convert.ToDateTime, which throws FormatException on text it
        /// cannot read, before any SQL runs.
        /// </summary>
        public bool SetCustomerExtra(int personId, int isSenior, string cardId, 
            string dateIssued, string placeIssued, double creditLimit)
        {
            sql = "UPDATE Person SET isSc=" + isSenior + ", cardId='" + u.SqlString(cardId) + "', dateIssued='" +
                u.MysqlDateTime(Convert.ToDateTime(dateIssued)) + "', issuedAt= '"+ 
                u.SqlString(placeIssued) +"', creditLimit=" + 
                creditLimit + " WHERE id=" + personId;
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        /// <summary>
        /// false when no value is found; otherwise any nonzero isAdmin counts as admin.
        /// </summary>
        public bool IsAdmin(int empId)
        {
            sql = "SELECT isAdmin FROM Person WHERE id=" + empId;
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return false;
            else
                return Convert.ToBoolean(o);
        }

        /// <summary>
        /// This is how a staff member gets a usable code after NewPerson's random one.
        /// </summary>
        public bool ChangeCode(string code, int pId)
        {
            sql = "UPDATE Person Set code1='" + u.SqlString(code) + "' WHERE id= " + pId;
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        /// <summary>
        /// Returns 0 when the person or the limit is missing.
        /// </summary>
        public double GetCreditLimit(int pid)
        {
            sql = "SELECT creditLimit FROM Person WHERE id=" + pid + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return 0;
            else
                return Convert.ToDouble(o);
        }
    }
}
