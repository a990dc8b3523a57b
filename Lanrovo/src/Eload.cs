/*
 * Manages eload networks and their load types, each type with a cost and a price. It also tracks
 * each network's balance. PurchaseEload and SetEloadCredits first write a log row (EloadPurchase
 * or EloadReset), and they change networkBalance only when that insert succeeds. Sales are read
 * back from transaction items flagged isEload. Lookups return 0 or an empty string when the value
 * comes back as DBNull.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Lanrovo
{
    public class Eload
    {
        /// <summary>
        /// Shared by every method; statements are built in the sql field below.
        /// </summary>
        Datasource ds = null;
        string sql = String.Empty;
        Utility u = new Utility();

        public Eload(Datasource ds)
        {
            this.ds = ds;
        }

        /// <summary>
        /// A positive id renames that network; zero or a negative id inserts a new network. Returns
        /// ExecSql's result.
        /// </summary>
        public int EloadNetwork(int id, string networkName)
        {
            if (id > 0)
                sql = "UPDATE EloadNetwork SET networkName= '" + u.SqlString(networkName) + "' WHERE id= " + id + ";";
            else
                sql = "INSERT INTO EloadNetwork(networkName) VALUES('" + u.SqlString(networkName) + "');";
            return ds.ExecSql(sql);
        }

        public DataTable LoadNetworks()
        {
            sql = "SELECT id, networkName, networkBalance FROM EloadNetwork ORDER BY networkName;";
            return ds.GetData(sql);
        }

        /// <summary>
        /// An id of 0 inserts under network nid. Any other id updates name, cost and price only, so
        /// nid has no effect there. The doubles are concatenated using the current culture's number
        /// format.
        /// </summary>
        public int EloadType(int id, int nid, string typeName, double cost, double price)
        {
            if (id == 0)
                sql = "INSERT INTO EloadType(networkId, typeName, typeCost, typePrice) VALUES(" +
                    nid + ", '" + u.SqlString(typeName) + "', " + cost + ", " + price + ");";
            else
                sql = "UPDATE EloadType SET typeName='" + u.SqlString(typeName) + "', typeCost=" + cost + ", typePrice=" + price +
                    " WHERE id=" + id + ";";
            return ds.ExecSql(sql);
        }

        /// <summary>
        /// A typeId of 0 or less returns every type. The column order differs from LoadEloadTypes,
        /// so callers index by position accordingly.
        /// </summary>
        public DataTable LoadEloadType(int typeId)
        {
            sql = "SELECT networkId, typeName, typeCost, typePrice, isActive, id FROM EloadType";
            if (typeId > 0)
                sql += " WHERE id=" + typeId;
            sql += ";";
            return ds.GetData(sql);
        }

        /// <summary>
        /// With isActive false, both active and inactive types of the network are returned.
        /// </summary>
        public DataTable LoadEloadTypes(int nid, bool isActive)
        {
            sql = "SELECT typeName, typePrice, id, typeCost, isActive FROM EloadType WHERE networkId=" + nid;
            if (isActive)
                sql += " AND isActive= 1";
            sql += " ORDER BY typeName;";
            return ds.GetData(sql);
        }

        public string GetNetwork(int id)
        {
            sql = "SELECT networkName FROM EloadNetwork WHERE id=" + id + ";";
            object o = ds.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return string.Empty;
            else
                return Convert.ToString(o);
        }

        public int GetNetworkId(int typeId)
        {
            sql = "SELECT networkId FROM EloadType WHERE id=" + typeId + ";";
            object o = ds.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return 0;
            else
                return Convert.ToInt32(o);
        }

        /// <summary>
        /// stat is stored in isActive unchanged.
        /// </summary>
        public int SetTypeStatus(int typeId, int stat)
        {
            sql = "UPDATE EloadType SET isActive=" + stat + " WHERE id=" + typeId + ";";
            return ds.ExecSql(sql);
        }

        /// <summary>
        /// Returns 0 when the purchase log insert fails, leaving the balance untouched.
        /// </summary>
        public int PurchaseEload(int vid, int nid, double amt, int empId)
        {
            sql = "INSERT INTO EloadPurchase(networkId, vendorId, purchaseDate, purchaseAmount, empId) VALUES(" +
                nid + ", " + vid + ", '" + DateTime.Now + "', " + amt + ", " + empId + ");";

            if (ds.ExecSql(sql) < 1)
                return 0;


            // The balance is read and then rewritten as a separate statement. For example, a
            // balance of 500 and amt 1000 writes 1500. An unknown network reads as 0 and the
            // UPDATE matches no row.
            double prevBal = GetNetworkBalance(nid);
            sql = "UPDATE EloadNetwork SET networkBalance=" + (prevBal + amt) +
                " WHERE id=" + nid + ";";

            return ds.ExecSql(sql);
        }

        public double GetNetworkBalance(int nid)
        {
            sql = "SELECT networkBalance FROM EloadNetwork WHERE id=" + nid + ";";
            object o = ds.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return 0;
            else
                return Convert.ToDouble(o);
        }

        public string GetEloadSavedDescription(int transactionItemId)
        {
            sql = "SELECT eloadDescription FROM EloadDispense WHERE transactionItemId=" + transactionItemId + ";";
            object o = ds.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return string.Empty;
            else
                return Convert.ToString(o);
        }

        /// <summary>
        /// Both dates count as whole days: rows from the start of from up to, but not including,
        /// the day after until. For example, 3 to 5 March selects up to before 6 March. Dates are
        /// sent as short date strings in the current culture. Purchases whose empId has no Person
        /// row drop out of the join.
        /// </summary>
        public DataTable LoadPurchases(DateTime from, DateTime until)
        {
            sql = "SELECT EloadPurchase.purchaseDate, Person.nickname, EloadPurchase.vendorId, EloadPurchase.networkId, " +
                "EloadPurchase.purchaseAmount FROM EloadPurchase, Person WHERE EloadPurchase.purchaseDate >='" +
                from.ToShortDateString() + "' AND EloadPurchase.purchaseDate <'" + until.AddDays(1).ToShortDateString() +
                "' AND Person.id = EloadPurchase.empId;";
            return ds.GetData(sql);
        }

        public DataTable LoadSales(int networkId, DateTime from, DateTime until)
        {
            // Only transactions with currentId 0 are included. The range runs from midnight of
            // from to midnight after until, exclusive.
            sql = "SELECT Transactionx.id, Transactionx.transactionDate, TransactionItem.id, TransactionItem.netAmount, " +
                "TransactionItem.unitId FROM Transactionx, TransactionItem WHERE TransactionItem.isEload = 1 AND " +
                "Transactionx.id = TransactionItem.transactionId AND Transactionx.currentId = 0 " +
                "AND TransactionItem.itemId IN (SELECT id FROM EloadType WHERE networkId=@networkId) " +
                "AND Transactionx.transactionDate >='" +
                u.MysqlDateTime(from.Date) + "' AND Transactionx.transactionDate <'" + u.MysqlDateTime(until.AddDays(1).Date) +
                "';";
            // An eload line's itemId is its eload type, as NewTransaction writes it.
            return ds.GetData(sql, new SqlParameter("@networkId", networkId));
        }

        /// <summary>
        /// prevBal is only logged; it is not compared with the stored balance. The balance is
        /// overwritten with newBal only after the log row is inserted; otherwise 0 is returned.
        /// </summary>
        public int SetEloadCredits(int empId, int networkId, double prevBal, double newBal, string details)
        {
            sql = "INSERT INTO EloadReset(resetDate, empId, networkId, prevBalance, newBalance, resetDetails) VALUES('"
                + DateTime.Now + "', " + empId + ", " + networkId + ", " + prevBal + ", " + newBal + ", '" +
                u.SqlString(details) + "');";
            if (ds.ExecSql(sql) > 0)
            {
                sql = "UPDATE EloadNetwork SET networkBalance =" + newBal + " WHERE id=" + networkId + ";";
                return ds.ExecSql(sql);
            }
            else
                return 0;
        }

        /// <summary>
        /// Newest reset first, ordered by id.
        /// </summary>
        public DataTable EloadCreditsSet(int networkId)
        {
            sql = "SELECT EloadReset.resetDate, EloadReset.prevBalance, EloadReset.newBalance, EloadReset.resetDetails, " +
                "Person.nickname FROM EloadReset, Person WHERE Person.id = EloadReset.empId AND " +
                "EloadReset.networkId =" + networkId + " ORDER BY EloadReset.id DESC;";
            return ds.GetData(sql);
        }
    }
}
