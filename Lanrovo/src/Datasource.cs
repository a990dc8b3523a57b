/*
 * Wraps one SqlConnection to a SQL Server instance and runs the SQL the rest of the program hands
 * it. The constructor opens the connection against the server named by the "ConnectionString" app
 * setting, or a LocalDB default. ConnectToDatabase then switches the session to SiDb. The query
 * helpers each build a new command on that shared connection, show any error in a message box and
 * return an empty or zero result instead of throwing. For setup, CreateNewDb drops and recreates
 * SiDb under a fixed folder, and CreateTables then creates each table. DataBackup and DataRestore
 * write and read one fixed backup file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;

namespace Lanrovo
{
    public class Datasource
    {
        // variables
        private SqlConnection conn = null;
        /// <summary>
        /// Shared by every method: each one replaces it with a new command before running, so it
        /// only ever holds the last command built.
        /// </summary>
        private SqlCommand cmd = null;
        /// <summary>
        /// Set only by ConnectToServer. The constructor never throws on a failed connection, so
        /// callers must read this flag to know whether the server was reached.
        /// </summary>
        public bool isConnected = false;

        public Datasource()
        {
            // On failure the connection object still exists but stays closed, and every later
            // command on it fails inside the helpers' catch blocks.
            this.ConnectToServer();     // attempt to connect to sql server
        }

        private void ConnectToServer()
        {
            // The default names no database, so after Open the session sits in the login's default
            // database until ChangeDatabase moves it to SiDb.
            string cs = @"Server=(localDb)\v11.0;Integrated Security=true;";
            // The program's config file may name another server.
            cs = System.Configuration.ConfigurationManager.AppSettings["ConnectionString"] ?? cs;

            this.conn = new SqlConnection(cs);
            try //check for connection
            {
                this.conn.Open();
            }
            catch (Exception e)
            {
                // The error reaches the user only through this message box; the caller sees
                // nothing but isConnected staying false.
                MessageBox.Show(e.Message, "Database Server Authentication Failed");
                isConnected = false;
                return;
            }
            isConnected = true;
        }

        // connect to database file
        public bool ConnectToDatabase()
        {
            try
            {
                // This needs an open connection and an existing SiDb; either missing throws, and
                // the method returns false after the message.
                conn.ChangeDatabase("SiDb");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Database File Authentication Failed");
                return false;
            }
            return true;
        }

        // return results from scalar query
        public object ExecScalar(string sql)
        {
            // Three outcomes reach the caller: null when the query fails or returns no rows,
            // DBNull.Value when the first column of the first row is NULL, or the value itself.
            object objReturn = null;

            try
            {
                cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                objReturn = cmd.ExecuteScalar();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return objReturn;
        }

        // method is used to fetch data from db
        public DataTable GetData(string sql, params SqlParameter[] parameters)
        {
            // The table gets one unnamed column per result field, with default names (Column1,
            // Column2, ...) and the default string type. Callers therefore read values by
            // position, not by SQL column name.
            DataTable dtr = new DataTable();
            SqlDataReader dr = null;

            try
            {
                cmd = this.conn.CreateCommand();
                cmd.CommandText = sql; // set sql
                // A SqlParameter can belong to only one command's collection, so passing the same
                // parameter object to a second call throws here and ends in the message box.
                if (parameters != null)
                    cmd.Parameters.AddRange(parameters);

                dr = cmd.ExecuteReader();

                // One buffer is reused for every row; GetValues fills it and returns how many
                // fields it copied.
                Object[] v = new object[dr.FieldCount];
                for (int c = 0; c < dr.FieldCount; c++)
                    dtr.Columns.Add();

                // r tracks the index of the row just added, so the values go into that row. For
                // example, two rows read give r = 0 then r = 1, and after the loop Rows.Count is
                // 2.
                int r = 0;
                while (dr.Read())
                {
                    dtr.Rows.Add();

                    int a = dr.GetValues(v);
                    for (int c = 0; c < a; c++)
                    {
                        dtr.Rows[r][c] = v[c];
                    }
                    r++;
                }
                dr.Close();
            }
            catch (Exception e)
            {
                // The caller gets an empty table, or only the rows read before the error.
                MessageBox.Show(e.Message);
            }
            finally
            {
                // A reader left open would refuse every later command on the shared connection.
                if (dr != null) dr.Close();
            }
            // For instance, "SELECT id, name FROM Vendor" with three vendors returns three rows,
            // and dtr.Rows[2][0] holds the third vendor's id.
            return dtr;
        }

        // method is used to update db
        public Int32 ExecSql(string sql)
        {
            // Stays 0 when the command fails, so a failure can't be told apart from an UPDATE that
            // matched no rows. ExecuteNonQuery returns -1 for statements such as CREATE TABLE.
            Int32 result = 0;

            try
            {
                cmd = this.conn.CreateCommand();
                cmd.CommandText = sql;
                result = cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Exec Sql");
            }
            return result;
        }

        // method is used to update db with parameter values
        public Int32 ExecSql(string sql, params SqlParameter[] parameters)
        {
            // Same as the overload above, except that the values travel as SqlParameter objects; a
            // null array skips AddRange.
            Int32 result = 0;

            try
            {
                cmd = this.conn.CreateCommand();
                cmd.CommandText = sql;
                if (parameters != null)
                    cmd.Parameters.AddRange(parameters);
                result = cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Exec Sql");
            }
            return result;
        }

        public void CloseDatabase()
        {
            this.conn.Close();
        }

        public void CreateNewDb()
        {
            // CreateDirectory does nothing when the folder already exists; the CREATE DATABASE
            // below names files inside it.
            Directory.CreateDirectory(@"C:\DradarixData");
            string sql = string.Empty;

            // try to delete database file
            try
            {
                // Closing and reopening puts the session back in the server's default database
                // rather than inside SiDb, since a database can't be dropped while this session is
                // using it.
                conn.Close();
                conn.Open();

                sql = "DROP DATABASE SiDb;";

                cmd = this.conn.CreateCommand();
                cmd.CommandText = sql; // set sql
                try
                {
                    // A failed DROP, such as on a first run when SiDb doesn't exist yet, is
                    // ignored so the CREATE still runs.
                    cmd.ExecuteNonQuery();
                }
                catch { /* do nothing */ }
            }
            catch
            {
                // If the reopen itself fails, nothing is created and no message is shown.
                return;
            }

            // continue
            // try to create new database file
            sql = "CREATE DATABASE SiDb On Primary (Name='SiDb', Filename='C:\\DradarixData\\SiDb.mdf') Log On(Name='SiDb_log', Filename='C:\\DradarixData\\SiDb_log.ldf');";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                // The CREATE runs with the session still outside SiDb. Callers must go through
                // CreateTables or ConnectToDatabase before using the new database.
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // show error message
                MessageBox.Show(e.Message, "Create Database");
            }
        }

        public void CreateTables()
        {
            // Every CREATE below runs in whichever database the session is in, so the switch to
            // SiDb has to succeed first or nothing is created.
            if (false == OpenDatabase())
                return;

            // Order here matters only for seeding: Company and Person insert default rows right
            // after their own CREATE. No foreign keys tie the tables together.
            Category();

            this.Company();

            this.Delivery();

            DeliveryItem();

            Discount();

            this.Item();

            ItemHold();

            ItemUnit();

            ItemUnitPrice();

            this.Person();

            this.PurchaseOrder();

            PurchaseOrderItem();

            ResetInventory();

            Timekeeping();

            // Creates the table named Transactionx, not Transaction.
            this.Transaction();

            TransactionItem();

            UnitConverter();

            this.Vendor();

            CustCredit();

            CustPayment();

            Equity();

            // Creates the table named Expense1.
            Expense();

            ExpenseEntry();

            BackupDate();
            
            SalesDeclaration();

            InvoiceNumber();

            StoreActivity();

            SoftwareUse();

            // The Eload tables go through ExecSql, so on a rerun each table that already exists
            // shows a message box instead of being skipped silently.
            this.Eload();
        }

        /// <summary>
        /// Same switch as ConnectToDatabase, but with a fixed message in place of the server's
        /// error text.
        /// </summary>
        private bool OpenDatabase()
        {
            bool result = true;

            try
            {
                conn.ChangeDatabase("SiDb");
            }
            catch
            {
                MessageBox.Show("Unable to open the database.", "Error: Database");
                result = false;
            }
            return result;
        }       

        /// <summary>
        /// Each table helper follows this pattern: a new command on the shared connection, one
        /// CREATE TABLE and any failure swallowed. Running CreateTables against an existing SiDb
        /// therefore leaves existing tables and their rows as they are.
        /// </summary>
        private void Category()
        {
            // create category table
            string sql = "CREATE TABLE Category(id int identity, primary key(id), description varchar(500));";

            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Company()
        {
            string sql = "CREATE TABLE Company(id int identity, primary key(id), businessName varchar(150), operator varchar(150), businessAddr varchar(150),emailAddr varchar(150), tin varchar(70), permitNum varchar(70), foot1 varchar(100),foot2 varchar(100), foot3 varchar(100));";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
                // Reached only when the CREATE above succeeded, because a throw skips straight to
                // the catch. Seeding happens once, on a fresh table.
                SetCompany();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void SetCompany()
        {
            string sql = "SELECT id FROM Company;";
            DataTable dt = this.GetData(sql);

            // Any existing row stops the seed, so this path adds at most one Company row.
            if (dt.Rows.Count > 0) return;  // do not proceed

            // continue
            sql = "INSERT INTO Company(businessname, operator, businessAddr, emailAddr, tin, permitNum, foot1, foot2, foot3) VALUES('', 'Operator: Jane Sample', '', 'Email:owner@shop.example', 'TIN:1234', 'Note: This is not an official receipt', 'Return/Exchange is valid only', ' on the date the transaction is made.', 'Have a nice day!');";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Delivery()
        {
            string sql = "CREATE TABLE Delivery(id int identity, primary key(id), empId int, poId int, dateDelivered datetime, stocksTransferRemarks varchar(500));";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void DeliveryItem()
        {
            string sql = "CREATE TABLE DeliveryItem(id int identity, primary key(id), deliveryId int, itemId int, qty float, unitId int, cost float);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Discount()
        {
            string sql = "CREATE TABLE Discount(id int identity, primary key(id), description varchar(150), amount float);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Item()
        {
            // Rows inserted without unitId, resetId, resetQty or baseUid get 0, and isActive
            // defaults to 1.
            string sql = "CREATE TABLE Item(id int identity, primary key(id), vendorId int, code varchar(100), name varchar(150), unitId int default 0, createdOn datetime, isActive bit default 1, catId int, resetId int default 0, resetQty float default 0.0, baseUid int default 0);";

            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void ItemHold()
        {
            string sql = "CREATE TABLE ItemHold(id int identity, primary key(id), unitId int, qty float, holdReason varchar(500), itemId int);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void ItemUnit()
        {
            string sql = "CREATE TABLE ItemUnit(id int identity, primary key(id), itemId int, unitName varchar(100), damageSetDate datetime, damageQty float);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void ItemUnitPrice()
        {
            // isCurrentPrice defaults to 0, so a new price row isn't current unless the insert
            // sets the flag.
            string sql = "CREATE TABLE ItemUnitPrice(id int identity, primary key(id), itemId int, purchase float, unitId int, selling float, empId int, datePriced datetime, isCurrentPrice bit default 0);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Person()
        {
            // for personType, 0=customer, 1=employee
            // 0 customers / 1 employees
            string sql = "CREATE TABLE Person(id int identity, primary key(id), personType int, code1 varchar(150), lastname varchar(100), firstname varchar(100), middlename varchar(100), nickname varchar(100), birthdate datetime, address varchar(300), email varchar(150), telephone varchar(150), mobile varchar(150), isSc bit default 0, cardId varchar(100), dateIssued datetime, issuedAt varchar(150), isAdmin bit default 0, creditLimit float);";

            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                // Both seeds run only when the table was just created. On a fresh table, DefCust
                // sees 0 rows and inserts the walk-in customer; DefUser then sees 1 row, which is
                // not more than 1, so it inserts the admin user.
                cmd.ExecuteNonQuery(); // set predefined guys
                this.DefCust();
                this.DefUser();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void DefCust()
        {
            string sql = "SELECT id FROM Person;";
            DataTable dt = this.GetData(sql);

            // The limit is more than 1 row, not more than 0, so DefUser can still insert after
            // DefCust has added its row. Once both rows exist, neither seed inserts again.
            if (dt.Rows.Count > 1) return;  // do not proceed

            // continue
            sql = "INSERT INTO Person(personType, code1, lastname, firstname, middlename, nickname, birthdate)VALUES(0,'', 'Def-Cust', '...', '', 'Walk-in', '2016-01-04');";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }

        }

        private void DefUser()
        {
            string sql = "SELECT id FROM Person;";
            DataTable dt = this.GetData(sql);

            if (dt.Rows.Count > 1) return;  // do not proceed

            // continue
            // define hashed password
            sql = "INSERT INTO Person(personType, code1, lastname, firstname, middlename, nickname, birthdate, isAdmin)VALUES(1,'ADMIN_PASSWORD_HASH_PLACEHOLDER', 'sample', 'user', '','admin', '2016-01-04', 1);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void PurchaseOrder()
        {
            // isDelivered defaults to 0, so every new order starts as not delivered.
            string sql = "CREATE TABLE PurchaseOrder(id int identity, primary key(id), empId int, vendorId int, poDate datetime, isDelivered bit default 0);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void PurchaseOrderItem()
        {
            string sql = "CREATE TABLE PurchaseOrderItem(id int identity, primary key(id), poId int, itemId int, unitId int, qty float default 0.0);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void ResetInventory()
        {
            string sql = "CREATE TABLE ResetInventory(id int identity, primary key(id), empId int, itemId int, prevQuantity float, currQuantity float, reason varchar(500), dateReset datetime, unitId int default 0, prevUid int);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Timekeeping()
        {
            // isLogin defaults to 0 for any Timekeeping row inserted without it.
            string sql = "CREATE TABLE Timekeeping(id int identity, primary key(id), empId int, login datetime, loginDate datetime, logout datetime, logoutDate datetime, isLogin bit default 0);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void TransactionItem()
        {
            // invoiceNumb and isEload default to 0 when an insert leaves them out.
            string sql = "CREATE TABLE TransactionItem(id int identity, primary key(id), transactionId int, itemId int, price float, qty float, totalAmount float, discount float, netAmount float, unitId int, invoiceNumb int default 0, cost float, isEload bit default 0);";

            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Transaction()
        {
            // is checked out 0=false, 1=true
            string sql = "CREATE TABLE Transactionx(id int identity, primary key(id), empId int, customerId int, currentId int default 0, payment float default 0, transactionDate datetime, invoiceIdPrefix int, isCheckedOut bit default 0, stocksTransferRemarks varchar(300));";

            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void UnitConverter()
        {
            string sql = "CREATE TABLE UnitConverter(id int identity, primary key(id), itemId int, unitIdFrom int, unitIdTo int, equalTo float);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Vendor()
        {
            string sql = "CREATE TABLE Vendor(id int identity, primary key(id), code varchar(50), name varchar(150), contactInfo varchar(150));";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void CustCredit()
        {
            string sql = "CREATE TABLE CustCredit(id int identity, primary key(id), custId int, transactionId int);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void CustPayment()
        {
            string sql = "CREATE TABLE CustPayment(id int identity, primary key(id), empId int, custId int, pmtDate datetime, pmtAmount float);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Equity()
        {
            string sql = "CREATE TABLE Equity(id int identity, primary key(id), trxDate datetime, amount float, isContrib bit, note1 varchar(200));";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void Expense()
        {
            // The table and its text column are both named expense1; ExpenseEntry points at it
            // through expense1Id.
            string sql = "CREATE TABLE Expense1(id int identity, primary key(id), expense1 varchar(200));";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void ExpenseEntry()
        {
            string sql = "CREATE TABLE ExpenseEntry(id int identity, primary key(id), expense1Id int, userId int, expense1Amount float, expense1Date datetime, note1 varchar(500), isVendorPayment bit default 0);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void BackupDate()
        {
            string sql = "CREATE TABLE BackupDate(id int identity, primary key(id), backupDate datetime);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        internal bool DataBackup()
        {
            // Never changes; it serves only as the false return on failure.
            bool result = false;

            // The backup always goes to the same fixed file. INIT overwrites the set it holds, as
            // DataRestore reads the file's first set.
            string sp = @"C:\DradarixData\SiDb.bkp";
            string sql = "BACKUP DATABASE SiDb TO DISK = '" + sp + "' WITH INIT;";
            
            try
            {
                cmd = conn.CreateCommand();
                cmd.CommandText = sql; // set sql
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Data Backup");
                // A failed backup, such as a missing folder or no rights on the file, returns
                // false after the message.
                return result;
            }
            return true;
        }

        internal bool DataRestore()
        {
            bool result = false;

            string sp = @"C:\DradarixData\SiDb.bkp";
            string sdd = @"C:\DradarixData\";

            string sql = "RESTORE FILELISTONLY FROM DISK = '" + sp + "';";
            // FILELISTONLY returns one row per file in the backup, with the logical file name in
            // the first column. If the file is missing, GetData shows the error and returns an
            // empty table.
            DataTable dtr = GetData(sql);

            // With no file list there is nothing to restore, so this returns false without a
            // second message.
            if (dtr.Rows.Count == 0) return result;

            // continue
            string dataName = Convert.ToString(dtr.Rows[0][0]);
            string logName = Convert.ToString(dtr.Rows[1][0]);
            
            // MOVE places the restored files at the same paths CreateNewDb uses, and REPLACE lets
            // the restore overwrite an existing SiDb.
            sql = "RESTORE DATABASE SiDb FROM DISK = '" + sp + "' WITH MOVE '" + dataName + "' TO '" + sdd + "SiDb.mdf', MOVE '" + logName + "' TO '" + sdd + "SiDb_log.ldf', REPLACE;";

            try
            {
                cmd = conn.CreateCommand();
                cmd.CommandText = sql; // set sql
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Data Restore");
                return result;
            }
            return true;
        }

        private void SalesDeclaration()
        {
            // trxStart and trxEnd are plain int columns with no default; the insert has to supply
            // the transaction range.
            string sql = "CREATE TABLE SalesDeclaration(id int identity, primary key(id), empId int, submitDate datetime, trxStart int, trxEnd int, initFund float, creditPayment float, disbursement float, posCash float, cashOnHand float, variance float, note1 varchar(500));";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void InvoiceNumber()
        {
            // isCurrent defaults to 0, so a new invoice setting isn't current unless the insert
            // sets the flag.
            string sql = "CREATE TABLE InvoiceNumber(id int identity, primary key(id), dateSet datetime, userId int, invPrefix varchar(50), startingInvoice int, isCurrent bit default 0);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void StoreActivity()
        {
            // isOpen defaults to 1, so a new activity row counts as open until it is changed.
            string sql = "CREATE TABLE StoreActivity(id int identity, primary key(id), openTime datetime, closeTime datetime, isOpen bit default 1);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        private void SoftwareUse()
        {
            // A single-column table; callers must supply checkInCount, since it has no default.
            string sql = "CREATE TABLE SoftwareUse(id int identity, primary key(id), checkInCount int);";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql; // set sql
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { /* table already exists? yes move on */ }
        }

        /// <summary>
        /// Unlike the other helpers, these five CREATEs report failures through ExecSql's message
        /// box instead of swallowing them.
        /// </summary>
        private void Eload()
        {
            string sql = string.Empty;

            // create network table
            sql = "CREATE TABLE EloadNetwork(id int identity, primary key(id), networkName varchar(50), networkBalance float default 0);";
            ExecSql(sql);

            // create eload type table
            sql = "CREATE TABLE EloadType(id int identity, primary key(id), networkId int, typeName varchar(50), typeCost float, typePrice float, isActive bit default 1);";
            ExecSql(sql);

            // create eload purchase table
            sql = "CREATE TABLE EloadPurchase(id int identity, primary key(id), networkId int, vendorId int, empId int, purchaseDate datetime, purchaseAmount float);";
            ExecSql(sql);

            // create eload dispense table
            sql = "CREATE TABLE EloadDispense(id int identity, primary key(id), transactionItemId int, eloadTypeId int, eloadDescription varchar(80));";
            ExecSql(sql);

            // create eload reset
            sql = "CREATE TABLE EloadReset(id int identity, primary key(id), resetDate datetime, empId int, networkId int, prevBalance float,  newBalance float, resetDetails varchar(200));";
            ExecSql(sql);
        }
    }

}
