/*
 * Records point-of-sale transactions and answers the queries built on them. Each method composes a
 * SQL string and runs it through the Datasource: ExecSql for writes, GetData or ExecScalar for
 * reads. NewTransaction is the one multi-step write. It inserts the header row, finds its id again
 * by employee and time, then adds credit, item, eload-dispense and exchange rows in that order. A
 * header whose currentId is above zero has been returned and replaced by the invoice with that id,
 * so most sales and credit totals keep only currentId=0 rows while the return reports keep the
 * others. Most scalar reads map a DBNull result to 0, false or an empty string.
 */
using System;
using System.Data;

namespace Lanrovo
{
    public class Transaction
    {
        /// <summary>
        /// Every query runs through this. ExecSql's result is read as a count of affected rows,
        /// compared with zero or turned into a bool where nonzero means success.
        /// </summary>
        Datasource datasource;
        Utility u = new Utility();
        /// <summary>
        /// Shared by all methods, and each call overwrites it before running. NewTransaction calls
        /// UpdateEloadBalance, which replaces it mid-loop, so a query string must be built and run
        /// within the same step.
        /// </summary>
        string sql = string.Empty;

        public Transaction(Datasource datasource)
        {
            this.datasource = datasource;
        }

        /// <summary>
        /// Item columns are: 0 itemId (also used as the eload type id), 1 price, 2 qty, 3
        /// totalAmount, 4 discount, 5 netAmount, 6 unitId, 7 cost, 8 isEload flag, 9 eload
        /// description (read only for eload rows). returnedInv is the id of the invoice being
        /// exchanged, or 0. Returns false when the header insert fails or cannot be found again, or
        /// when an item or the exchange update fails. The method does not undo rows it wrote before
        /// a failure.
        /// </summary>
        public bool NewTransaction(int empId, int custId, double payment, DateTime transactionDate, DataTable item, int invPrefixId, 
            int invoiceNumb, int returnedInv, string remStocksTransfer)
        {
            bool isSaved = true;
            // payment is the amount paid, and 0 marks a credit sale, which the CustCredit step
            // below and the credit totals rely on.
            sql = "INSERT INTO Transactionx(empId, customerId, payment, transactionDate, invoiceIdPrefix, stocksTransferRemarks) VALUES(" + empId +
                ", " + custId + ", " + payment + ", '" + u.MysqlDateTime(transactionDate) + "', " + invPrefixId + ", '" + u.SqlString(remStocksTransfer) + "');";

            // A header insert that changes no row ends the method with false before anything else
            // is written.
            if (datasource.ExecSql(sql) > 0)
            {
                // The insert gives back no id, so the header is found again among this employee's
                // rows from transactionDate up to one day later. The time-of-day check below
                // narrows it down.
                sql = "SELECT id, transactionDate FROM Transactionx WHERE empId= " + empId + " AND (transactionDate >= CAST('" + u.MysqlDateTime(transactionDate) + "' AS DATETIME) AND transactionDate <= CAST('" + u.MysqlDateTime(transactionDate.AddDays(1)) + "' AS DATETIME));";
                DataTable dt = datasource.GetData(sql);
                // If the header cannot be found again, false is returned and nothing further is
                // written, though the header row stays.
                if (dt.Rows.Count == 0) return false;
                else
                {
                    string t = transactionDate.ToLongTimeString();
                    int trxId = 0;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // A row matches when its long time string contains the one from
                        // transactionDate, so the seconds must survive the round trip through the
                        // database. The loop keeps the last match, and trxId stays 0 if none
                        // match.
                        if (Convert.ToDateTime(dt.Rows[i][1]).ToLongTimeString().Contains(t)) trxId = Convert.ToInt32(dt.Rows[i][0]);
                    }

                    // A credit sale either gets a new CustCredit row or, in an exchange, takes
                    // over the returned invoice's CustCredit row by moving its transactionId to
                    // the new id.
                    if (payment == 0)
                    {
                        if (returnedInv == 0)
                        {
                            sql = "INSERT INTO CustCredit(custId, transactionId) VALUES(" + custId + ", " + trxId + ");";
                            datasource.ExecSql(sql);
                        }
                        else
                        {
                            sql = "UPDATE CustCredit SET transactionId=" + trxId + " WHERE transactionId= " + returnedInv + ";";
                            datasource.ExecSql(sql);
                        }
                    }

                    if (item.Rows.Count > 0)
                    {
                        for (int i = 0; i < item.Rows.Count; i++)
                        {
                            // Every line carries invoiceNumb, so the invoice number lives on item
                            // rows, and GetSavedInvoiceNumber and LoadInvoice read it back from
                            // there.
                            sql = "INSERT INTO TransactionItem(transactionId, itemId, price, qty, totalAmount, discount, netAmount, unitId, invoiceNumb, cost, isEload) VALUES(" +
                                trxId + "," + Convert.ToInt32(item.Rows[i][0]) + "," + Convert.ToDouble(item.Rows[i][1]) + "," + Convert.ToDouble(item.Rows[i][2]) + "," +
                                Convert.ToDouble(item.Rows[i][3]) + "," + Convert.ToDouble(item.Rows[i][4]) + ","  + Convert.ToDouble(item.Rows[i][5]) + ", " + 
                                Convert.ToInt32(item.Rows[i][6]) + ", " + invoiceNumb + ", " + Convert.ToDouble(item.Rows[i][7]) + ", " + Convert.ToInt32(item.Rows[i][8]) + ");";

                            // A failed item leaves isSaved false, and the return-handling step
                            // below is skipped.
                            bool itemSaved = Convert.ToBoolean(datasource.ExecSql(sql));
                            isSaved &= itemSaved;

                            // Only eload lines whose row was saved reach this. The highest
                            // TransactionItem id is taken as the row just inserted.
                            if (Convert.ToInt32(item.Rows[i][8]) > 0 & itemSaved)
                            {
                                sql = "SELECT id FROM TransactionItem ORDER BY id DESC;";
                                object o = datasource.ExecScalar(sql);
                                if (!Convert.IsDBNull(o))
                                {
                                    //insert to eload transaction
                                    sql = "INSERT INTO EloadDispense(transactionItemId, eloadTypeId, eloadDescription) VALUES(" + o + ", "
                                    + item.Rows[i][0] + ", '" + u.SqlString(Convert.ToString(item.Rows[i][9])) + "');";

                                    // The network balance is charged with the line's cost only
                                    // after the dispense row is written. The result of that charge
                                    // does not affect isSaved.
                                    if (datasource.ExecSql(sql) > 0)
                                       UpdateEloadBalance(Convert.ToInt32(item.Rows[i][0]), Convert.ToDouble(item.Rows[i][7]));   
                                }
                            }
                        }
                    }

                    // The exchange step runs only if every item saved. The old invoice points
                    // at the new one through currentId, which makes currentId > 0 the "returned"
                    // marker used throughout this class.
                    if (isSaved & returnedInv > 0)
                    {
                        // isSaved now takes this update's result alone, since every item already
                        // saved to get here.
                        sql = "UPDATE Transactionx SET currentId =" + trxId + " WHERE id =" + returnedInv + ";";
                        isSaved = Convert.ToBoolean(datasource.ExecSql(sql));

                        // Only the returned invoice's eload lines are reversed; its ordinary item
                        // rows are left as they are.
                        sql = "SELECT itemId, cost FROM TransactionItem WHERE transactionId= " + returnedInv + " AND isEload=1;";
                        dt = datasource.GetData(sql);
                        // The negated cost is passed, so UpdateEloadBalance adds the returned
                        // invoice's eload cost back to the network balance. For example, cost 50
                        // turns balance 200 into 250.
                        for (int i = 0; i < dt.Rows.Count; i++)
                            UpdateEloadBalance(Convert.ToInt32(dt.Rows[i][0]), -Convert.ToDouble(dt.Rows[i][1]));
                    }
                }
            }
            else
                isSaved = false;

            return isSaved;
        }

       
        //===================================Eload Network Balance=========================
        private bool UpdateEloadBalance(int typeId, double cost)
        {
           
            // typeId is an EloadType id, and the join finds its network and that network's current
            // balance.
            sql = "SELECT EloadType.networkId, EloadNetwork.networkBalance FROM EloadType, EloadNetwork WHERE EloadType.id=" + typeId
            + " AND EloadNetwork.id = EloadType.networkId;";
            DataTable dt = datasource.GetData(sql);
            // An unknown type changes nothing and returns false.
            if (dt.Rows.Count == 0) return false;
            else
            {
                // The cost is subtracted, so a sale lowers the balance: balance 200 and cost 30
                // write 170.
                double b = Convert.ToDouble(dt.Rows[0][1]) - cost;
                sql = "UPDATE EloadNetwork SET networkBalance =" + b + " WHERE id=" + Convert.ToInt32(dt.Rows[0][0]);
                return Convert.ToBoolean(datasource.ExecSql(sql));
            }
        }

        //Returns the Referring Invoice of Inventory Exchange
        //(the invoice number of items returned by the customer)
        public int GetReferredId(int trxId)
        {
            // This is the reverse of the currentId link: it finds the old invoice that trxId
            // replaced. A DBNull or null result both give 0.
            sql = "SELECT id FROM Transactionx WHERE currentId=" + trxId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToInt32(o);
        }

        public DataTable LoadTransaction(int personId, DateTime from, DateTime to, bool isCustomer, int currentId)
        {
            // personId is an employee id by default, or a customer id when isCustomer is set.
            string s = "Transactionx.empId = " + personId ;
            if (isCustomer) s = "Transactionx.customerId = " + personId;

             // Dates run from `from`, its time included, up to but not including midnight after
             // `to`. Eload lines, returned invoices and rows with customerId 0 are left out, and
             // each item line is one row.
             sql = "SELECT Transactionx.id, TransactionItem.itemId, TransactionItem.price, TransactionItem.qty, TransactionItem.totalAmount, TransactionItem.discount, TransactionItem.netAmount, TransactionItem.unitId FROM Transactionx, TransactionItem WHERE " + s + 
                " AND Transactionx.transactionDate >= '" + u.MysqlDateTime(from) + "' AND Transactionx.transactionDate < '" + u.MysqlDateTime(to.AddDays(1).Date) + 
                "' AND TransactionItem.isEload =0 AND Transactionx.id = TransactionItem.transactionId AND Transactionx.currentId =0 AND Transactionx.customerId > 0 ORDER BY Transactionx.id DESC;";

            return datasource.GetData(sql);
        }

        public DataTable LoadTransaction(int startId, int lastId)
        {
            // "= OR >" and "= OR <" make both ends inclusive: startId 10 and lastId 12 give ids
            // 10, 11 and 12.
            sql = "SELECT id, currentId, transactionDate, customerId, payment FROM Transactionx WHERE (id=" + startId + " OR id>" + startId +
                ") AND (id=" + lastId + " OR id<" + lastId + ") AND customerId > 0 ORDER BY id ASC;";

            return datasource.GetData(sql);
        }

        public int NewInvoice()
        {
            // The next invoice id is the highest existing id plus one, so an empty table gives 1.
            sql = "SELECT id FROM Transactionx ORDER BY id DESC;";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 1;
            else return Convert.ToInt32(o) + 1;
        }

        public string InvoicePrefix()
        {
            // Only the row flagged isCurrent=1 is read; with none, the result is an empty string.
            sql = "SELECT invPrefix FROM InvoiceNumber WHERE isCurrent=1;";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return string.Empty;
            else return Convert.ToString(o);
        }

        private string InvoicePrefix(int invId)
        {
            // Looks a prefix up by InvoiceNumber id, as stored in Transactionx.invoiceIdPrefix.
            sql = "SELECT invPrefix FROM InvoiceNumber WHERE id=" + invId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return string.Empty;
            else return Convert.ToString(o);
        }

        public string GetSavedInvoiceNumber(int trxId)
        {
            // The invoice number is kept on every item row, so the join yields one row per line
            // and only the first is read. invoiceIdPrefix holds an InvoiceNumber id that
            // InvoicePrefix(int) turns into text.
            sql = "SELECT Transactionx.invoiceIdPrefix, TransactionItem.invoiceNumb FROM Transactionx INNER JOIN TransactionItem ON Transactionx.id = TransactionItem.transactionId WHERE Transactionx.id =" + trxId + ";";
            DataTable dt = datasource.GetData(sql);
            // An id with no items has no number. The number is zero-padded to five digits, so
            // prefix "A" and 42 give "A 00042".
            if (dt.Rows.Count == 0) return string.Empty;
            return InvoicePrefix(Convert.ToInt32(dt.Rows[0][0])) + " " + (Convert.ToString(dt.Rows[0][1])).PadLeft(5, '0');
        }

        public string GetTransactionDate(int trxId)
        {
            sql = "SELECT transactionDate From Transactionx WHERE id= " + trxId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return string.Empty;
            else return Convert.ToString(o);
        }

        public DataTable LoadInvoice(int invId)
        {
            sql = "SELECT customerId, payment, transactionDate FROM Transactionx WHERE id=" + invId + ";";           
            return datasource.GetData(sql);
        }

        public DataTable LoadInvoiceItems(int invoiceId)
        {
            DataTable dt = new DataTable();
            // Ids are fetched first so the second query can list them. With no lines, the empty
            // first result is returned as it is.
            sql = "SELECT id FROM TransactionItem WHERE transactionId=" + invoiceId + ";";
            dt = datasource.GetData(sql);
            if (dt.Rows.Count == 0) return dt;
            else
            {
                // The column order here differs from the item table NewTransaction takes: unitId,
                // price, qty, totalAmount, discount, netAmount, itemId, cost, isEload, id.
                sql = "SELECT TransactionItem.unitId, TransactionItem.price, TransactionItem.qty, TransactionItem.totalAmount, TransactionItem.discount, TransactionItem.netAmount, TransactionItem.itemId, TransactionItem.cost, TransactionItem.isEload, TransactionItem.id FROM TransactionItem WHERE TransactionItem.id=";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sql += Convert.ToInt32(dt.Rows[i][0]) + " OR TransactionItem.id=";
                }
                // Trim strips any of the characters in that string from both ends, not the phrase
                // itself. It stops at the last id's digits, and the leading 'S' is not in the set.
                // Ids 5 and 9 give "...WHERE TransactionItem.id=5 OR TransactionItem.id=9;".
                sql = sql.Trim(" OR TransactionItem.id=".ToCharArray()) + ";";

                return datasource.GetData(sql);
            }
        }

        public bool IsReturned(int invId)
        {
            sql = "SELECT currentId FROM Transactionx WHERE id=" + invId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return false;
            // A nonzero currentId means the invoice was replaced, so it reads as true, and 0 reads
            // as false.
            return Convert.ToBoolean(o);

        }

        public double GetTransactionPayment(int trxId)
        {
            sql = "SELECT payment FROM Transactionx WHERE id=" + trxId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToDouble(o);
        }

        public DataTable LoadInvoice(int startId, int endId, int prefId)
        {
            // The bounds startId - 1 and endId + 1 make the range inclusive: 5 and 7 take numbers
            // 5, 6 and 7 under the given prefix id. One row comes back per item line, newest
            // transaction first.
            sql = "SELECT TransactionItem.invoiceNumb, Transactionx.currentId, Transactionx.id, TransactionItem.id FROM Transactionx INNER JOIN TransactionItem ON Transactionx.id = TransactionItem.transactionId WHERE Transactionx.invoiceIdPrefix= " + prefId + " AND TransactionItem.invoiceNumb >" + (startId - 1) + " AND TransactionItem.invoiceNumb <" + (endId + 1) + " ORDER BY Transactionx.id DESC;";
            return datasource.GetData(sql);
        }

        public double LoadInvoiceAmount(int invItemId)
        {
            // Reads one line's net amount by TransactionItem id, or 0 when the line is absent.
            sql = "SELECT netAmount FROM TransactionItem WHERE id=" + invItemId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToDouble(o);
        }

        public double LoadTransactionAmount(int trxId)
        {
            // The lines are summed here rather than in SQL: lines of 120 and 80 give 200, and an
            // id with no lines gives 0.
            sql = "SELECT netAmount FROM TransactionItem WHERE transactionId=" + trxId + ";";
            DataTable dt = datasource.GetData(sql);
            if (dt.Rows.Count == 0) return 0;
            else
            {
                double d = 0;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    d += Convert.ToDouble(dt.Rows[i][0]);
                }
                return d;
            }          
            
        }

        public double LoadTransactionPayment(int invoiceId)
        {
            // Same query as GetTransactionPayment; an unknown id gives 0.
            sql = "SELECT payment FROM Transactionx WHERE id=" + invoiceId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToDouble(o);
        }

        //===================================General Sales Report=========================
        public DataTable LoadTransaction(DateTime from, DateTime to)
        {
            // Both ends are rebuilt as midnight by reparsing the short date string. BETWEEN
            // includes both, so the span runs from midnight of `from` through midnight after `to`,
            // that instant included. Returned invoices are kept, and currentId is selected so they
            // can be told apart.
            sql = "SELECT id, currentId FROM Transactionx WHERE transactionDate BETWEEN CAST('" + u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString() + " 12:00:00 AM")) + "' AS DATETIME) AND CAST('" + u.MysqlDateTime(Convert.ToDateTime(to.AddDays(1).ToShortDateString() + " 12:00:00 AM")) + "' AS DATETIME);";   
            return datasource.GetData(sql);
        }

        public DataTable LoadReturnedTransaction(DateTime from, DateTime to)
        {
            // "= OR >" on midnight of `from` makes an inclusive start, while the end, midnight
            // after `to`, is excluded. The Person join supplies the customer's nickname.
            sql = "SELECT Transactionx.id, Person.nickname, Person.id, Transactionx.currentId FROM Transactionx, Person WHERE " + 
                 " Transactionx.currentId > 0 AND (Transactionx.transactionDate = CAST('" + u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString())) + "' AS DATETIME) " + 
                 "OR Transactionx.transactionDate > CAST('" + u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString())) + "' AS DATETIME)) AND " +
                 "Transactionx.transactionDate < CAST('" + u.MysqlDateTime(Convert.ToDateTime(to.AddDays(1).ToShortDateString())) + "' AS DATETIME) AND " +
                 "Person.id = Transactionx.customerId ORDER BY Transactionx.id DESC;";

            return datasource.GetData(sql);
        }

        public int LastTransactionId()
        {
            // Same query as NewInvoice, but an empty table gives 0 rather than 1.
            sql = "SELECT id FROM Transactionx ORDER BY id DESC;";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToInt32(o);
        }

        public int ReturnedInvoice(int id)
        {
            // Same lookup as GetReferredId.
            sql = "SELECT id FROM Transactionx WHERE currentId=" + id + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToInt32(o);
        }

        public double ExchangedSales(int currentId, double amount)
        {
            // The net amounts of all lines of currentId are taken off. For example, amount 500 with
            // lines of 300 and 100 gives 100.
            sql = "SELECT COALESCE(sum(netAmount), 0) FROM TransactionItem WHERE transactionId=" + currentId + ";";
            // COALESCE turns a transaction without lines into 0, so amount comes back unchanged.
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            double d = Convert.ToDouble(o);
            return amount - d;
        }

        public DataTable ReleasedInventory(int itemId, DateTime d)
        {
            // Takes every non-eload line of the item from d onward, returned invoices included.
            // ReturnedInventory runs the same filter limited to currentId > 0.
            sql = "SELECT TransactionItem.qty, TransactionItem.unitId FROM Transactionx, TransactionItem WHERE Transactionx.id = TransactionItem.transactionId " +
                "AND TransactionItem.itemId =" + itemId + " AND Transactionx.transactionDate >= CAST('" + u.MysqlDateTime(d) + "' AS DATETIME) AND TransactionItem.isEload =0;";
            return datasource.GetData(sql);
        }

        public DataTable ReturnedInventory(int itemId, DateTime d)
        {
            sql = "SELECT TransactionItem.qty, TransactionItem.unitId FROM Transactionx, TransactionItem WHERE TransactionItem.itemId = " + itemId + 
                " AND Transactionx.id = TransactionItem.transactionId AND Transactionx.transactionDate >= CAST('" + u.MysqlDateTime(d) + 
                "' AS DATETIME) AND Transactionx.currentId > 0 AND TransactionItem.isEload=0;";
            return datasource.GetData(sql);
        }

        public DataTable LoadInvoice(DateTime d)
        {
            // The window opens just after midnight of d and closes at d plus one day with its time
            // of day kept, so a d at midnight gives one calendar day. DISTINCT folds item rows
            // that repeat the same header and invoice number into one.
            sql = "SELECT DISTINCT Transactionx.transactionDate, Transactionx.invoiceIdPrefix, TransactionItem.invoiceNumb, Transactionx.customerId, Transactionx.id FROM Transactionx INNER JOIN TransactionItem ON Transactionx.id = TransactionItem.transactionId WHERE Transactionx.transactionDate > CAST('" + u.MysqlDateTime(Convert.ToDateTime(d.ToShortDateString())) + "' AS DATETIME) AND Transactionx.transactionDate < CAST('" + u.MysqlDateTime(Convert.ToDateTime(d.AddDays(1))) + "' AS DATETIME) ORDER BY Transactionx.id DESC;";
            return datasource.GetData(sql);
        }

        public DataTable LoadTransaction(DateTime d)
        {
            // Same window as LoadInvoice(DateTime), but over headers only, keeping unreturned
            // transactions that have a customerId above 0.
            sql = "SELECT transactionDate, customerId, id FROM Transactionx WHERE transactionDate > CAST('" + u.MysqlDateTime(Convert.ToDateTime(d.ToShortDateString())) + "' AS DATETIME) AND transactionDate < CAST('" + u.MysqlDateTime(d.AddDays(1)) + "' AS DATETIME) AND currentId=0 AND customerId > 0 ORDER BY id DESC;";
            return datasource.GetData(sql);            
        }


        public DataTable LoadReturnExchange(DateTime d)
        {
            // The counterpart of LoadTransaction(DateTime) for returned invoices, with currentId
            // naming the replacing invoice.
            sql = "SELECT transactionDate, customerId, id, currentId FROM Transactionx WHERE transactionDate > CAST('" + u.MysqlDateTime(Convert.ToDateTime(d.ToShortDateString())) + "' AS DATETIME) AND transactionDate < CAST('" + u.MysqlDateTime(Convert.ToDateTime(d.AddDays(1))) + "' AS DATETIME) AND currentId > 0 AND customerId > 0 ORDER BY id DESC;";
            return datasource.GetData(sql);
        }

        public DataTable LoadOnHoldTrx()
        {
            // isCheckedOut=0 marks a held transaction. SetHoldTrx writes the flag, with true
            // writing 1.
            sql = "SELECT id, transactionDate, customerId FROM Transactionx WHERE isCheckedOut=0 ORDER BY id DESC;";
            return datasource.GetData(sql);
        }

        public bool SetHoldTrx(int trxId, bool stat)
        {
            // The bool is written as the bit literal 1 or 0.
            sql = "UPDATE Transactionx SET isCheckedOut=" + (stat ? 1 : 0) + " WHERE id=" + trxId + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public int GetTransactionEmployee(int trxId)
        {
            sql = "SELECT empId FROM Transactionx WHERE id= " + trxId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToInt32(o);
        }

        public bool SetTransactionCustomer(int trxId, int custId)
        {
            sql = "UPDATE Transactionx SET customerId=" + custId + " WHERE id=" + trxId + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public bool IsCredit(int trxId)
        {
            // Matches only if the id exists with payment 0, and a nonzero id found converts to
            // true.
            sql = "SELECT id FROM Transactionx WHERE id= " + trxId + " AND payment = 0;";
            object o = datasource.ExecScalar(sql);
            return Convert.ToBoolean(o);
        }

        public bool NewCustCredit(int custId, int trxId)
        {
            // Same insert that NewTransaction makes for a credit sale.
            sql = "INSERT INTO CustCredit(custId, transactionId) VALUES(" + custId + ", " + trxId + ");";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public double TotalCustCredit(int custId)
        {
            // Credit owed is the net of every line on the customer's unreturned invoices with
            // payment 0. The SQL sum of no rows is NULL, which is read as 0.
            sql = "SELECT sum(TransactionItem.netAmount) FROM Transactionx, TransactionItem WHERE Transactionx.customerId=" + custId + " AND Transactionx.id = TransactionItem.transactionId AND Transactionx.payment=0 AND Transactionx.currentId=0;";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToDouble(o);
        }

        public double CustPayment(int custId)
        {
            // Payments are summed over all dates; GetTotalCustPayment runs the same query.
            sql = "SELECT sum(pmtAmount) FROM CustPayment WHERE custId =" + custId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToDouble(o);
        }

        public bool NewCustPayment(int empId, int custId, double amt, int pmtId)
        {
            // pmtId 0 adds a payment stamped with the current time. Any other id rewrites that
            // payment's employee and amount and leaves its date.
            if (pmtId == 0)
                sql = "INSERT INTO CustPayment(empId, custId, pmtDate, pmtAmount) VALUES(" + empId + ", " + custId + ", '" + u.MysqlDateTime(DateTime.Now) + "', " + amt + ");";
            else 
                sql = "UPDATE CustPayment SET empId= " + empId + ", pmtAmount=" + amt + " WHERE id= " + pmtId + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public DataTable LoadCustPayment(int custId)
        {
            sql = "SELECT pmtDate, pmtAmount, empId, id FROM CustPayment WHERE custId= " + custId + " ORDER BY id DESC;";
            return datasource.GetData(sql);
        }

        public double GetTotalCredit(int pid, DateTime from, DateTime until, bool isEmp)
        {
            double d = 0;

            object o;
            // isEmp picks filtering by employee id or by customer id. Both branches count only the
            // lines of unreturned credit sales (payment 0).
            if (isEmp)
            {
                // `from` is cut to midnight and excluded by the strict >, and the end is until
                // plus one day with its time kept.
                sql = "SELECT sum(TransactionItem.netAmount) FROM Transactionx, TransactionItem WHERE Transactionx.id = TransactionItem.transactionId " +
                "AND transactionDate > CAST('" + u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString())) +
                "' AS DATETIME) AND transactionDate < CAST('" + u.MysqlDateTime(until.AddDays(1)) +
                "' AS DATETIME) AND Transactionx.currentId=0 AND Transactionx.payment=0 AND empId=" + pid + ";";

            }
            else
            {
                sql = "SELECT sum(TransactionItem.netAmount) FROM Transactionx, TransactionItem WHERE Transactionx.id = TransactionItem.transactionId " +
                "AND transactionDate > CAST('" + u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString())) +
                "' AS DATETIME) AND transactionDate < CAST('" + u.MysqlDateTime(until.AddDays(1)) +
                "' AS DATETIME) AND Transactionx.currentId=0 AND Transactionx.payment=0 AND Transactionx.customerId= " + pid + " ;";

            }
            o = datasource.ExecScalar(sql);
            if (!Convert.IsDBNull(o)) d = Convert.ToDouble(o);
            return d;
        }

        public double GetTotalCredit(int idFrom, int idUntil)
        {
            double d =0;

            // Same credit total as the date overload, but over an inclusive id range.
            sql = "SELECT sum(TransactionItem.netAmount) FROM Transactionx, TransactionItem WHERE Transactionx.id = TransactionItem.transactionId " +
                        "AND Transactionx.currentId=0 AND Transactionx.payment=0 AND Transactionx.id >=" + idFrom +
                        " AND Transactionx.id <=" + idUntil + ";";
            object o = datasource.ExecScalar(sql);
            if (!Convert.IsDBNull(o)) d = Convert.ToDouble(o);
            return d;
        }

        public double GetTotalSales(DateTime d)
        {
            double b = 0;
            // Cash and credit lines are both counted; only returned invoices are left out.
            sql = "SELECT sum(TransactionItem.netAmount) FROM Transactionx, TransactionItem WHERE Transactionx.id = TransactionItem.transactionId " +
                        "AND transactionDate > CAST('" + u.MysqlDateTime(Convert.ToDateTime(d.ToShortDateString())) +
                        "' AS DATETIME) AND transactionDate < CAST('" + u.MysqlDateTime(d.AddDays(1)) +
                        "' AS DATETIME) AND Transactionx.currentId=0;";
            object o = datasource.ExecScalar(sql);
            if (!Convert.IsDBNull(o)) b = Convert.ToDouble(o);
            return b;
        }

        public double GetTotalCashSales(int trxStart, int trxEnd)
        {
            // payment > 0 keeps cash sales only, over an inclusive id range.
            sql = "SELECT sum(TransactionItem.netAmount) FROM Transactionx, TransactionItem WHERE Transactionx.id =TransactionItem.transactionId " +
                  "AND Transactionx.id >= " + trxStart + " AND Transactionx.id <=" + trxEnd + " AND Transactionx.currentId =0 AND Transactionx.payment > 0;";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            else return Convert.ToDouble(o);
        }

        public double GetTotalCost(DateTime d)
        {
            double totalCost = 0;
            sql = "SELECT TransactionItem.qty, TransactionItem.cost FROM Transactionx, TransactionItem WHERE Transactionx.id = TransactionItem.transactionId " +
                        "AND transactionDate > CAST('" + u.MysqlDateTime(Convert.ToDateTime(d.ToShortDateString())) +
                        "' AS DATETIME) AND transactionDate < CAST('" + u.MysqlDateTime(d.AddDays(1)) +
                        "' AS DATETIME) AND Transactionx.currentId=0;";
            DataTable dt = datasource.GetData(sql);
            if (dt.Rows.Count == 0) return totalCost;
            else
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Cost is per unit, so each line adds qty times cost: lines (2, 10) and (3, 5)
                    // give 35.
                    totalCost += Convert.ToDouble(dt.Rows[i][0]) * Convert.ToDouble(dt.Rows[i][1]);
                }
                return totalCost;
            }

        }
         
        public double GetTotalCustPayment(int custId)
        {
            sql = "SELECT sum(pmtAmount) FROM CustPayment WHERE custId=" + custId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o)) return 0;
            return Convert.ToDouble(o);
        }

        public int SalesDeclaration(int empId, DateTime submitDate, double initFund, double creditPmt, double disbursement, int trxStart, int trxEnd, double posCash, double coh, double variance)
        {
            // note1 starts empty, and SalesDeclarationNote edits it later.
            sql = "INSERT INTO SalesDeclaration(empId, submitDate, trxStart, trxEnd, initFund, creditPayment, disbursement, posCash, cashOnHand, variance, note1) VALUES(" +
                 empId + ", '" + u.MysqlDateTime(submitDate) + "', " + trxStart + ", " + trxEnd + ", " + initFund + ", " + creditPmt + ", " + disbursement + ", " + posCash + ", " + coh + ", " + variance + ", '');";
            // The insert's row count is returned as it is.
            return datasource.ExecSql(sql);
        }

        public DataTable LoadSalesDeclaration(DateTime startDate, DateTime endDate)
        {
            // Rows run from midnight of startDate up to endDate plus one day, with endDate's time
            // kept.
            sql = "SELECT empId, submitDate, trxStart, trxEnd, initFund, creditPayment, disbursement, posCash, cashOnHand, variance, note1, id FROM SalesDeclaration WHERE submitDate>= '" + u.MysqlDateTime(startDate.Date) + "' AND submitDate< '" + u.MysqlDateTime(endDate.AddDays(1)) + "' ORDER BY id DESC;";
            return datasource.GetData(sql);
        }

        public string SalesDeclarationNote(int sdId, string note, bool isRead)
        {
            string s = string.Empty;
            // isRead true returns note1 and ignores note. false writes note and returns an empty
            // string.
            if (isRead)
            {
                sql = "SELECT note1 FROM SalesDeclaration WHERE id=" + sdId + ";";
                s = Convert.ToString(datasource.ExecScalar(sql));
            }
            else
            {
                sql = "UPDATE SalesDeclaration SET note1='" + u.SqlString(note) + "' WHERE id=" + sdId + ";";
                datasource.ExecSql(sql);
            }
            return s;
        }



    }
}
