/*
 * Reads and writes the item tables (Item, ItemUnit, ItemUnitPrice, UnitConverter, ResetInventory,
 * ItemHold, Category and Discount) by building SQL text and handing it to the Datasource's
 * ExecSql, ExecScalar or GetData. Text goes through SqlText and timestamps through
 * Utility.MysqlDateTime before being spliced in. Units link the tables: Item.unitId holds an
 * item's max unit, Item.baseUid its base unit, and UnitConverter rows give a factor between two
 * units. A stock reset logs a ResetInventory row whose id is then stored back on the Item. Write
 * methods turn ExecSql's integer into a bool, so any non-zero value counts as success.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Lanrovo
{
    /// <summary>
    /// Data access for items, units, prices, conversions, stock resets, holds and damage. Every
    /// query is built by string concatenation, but for the prices that SetPrice passes as
    /// parameters, and run through the shared datasource.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Set once by the constructor; every query in the class runs through it.
        /// </summary>
        private Datasource datasource;
        /// <summary>
        /// Holds the statement being built. Each method overwrites it before running, so nothing
        /// carries over from one call to the next.
        /// </summary>
        private string sql = string.Empty;
        /// <summary>
        /// Used here only for MysqlDateTime timestamps and SqlString.
        /// </summary>
        private Utility u = new Utility();

        public Item(Datasource datasource)
        {
            this.datasource = datasource;
        }

        // escapes text for use inside a quoted SQL literal
        private string SqlText(string s)
        {
            // A null value becomes an empty literal ('') rather than an error.
            if (s == null)
                return string.Empty;
            // Doubles each backslash and each single quote, so O'Brien is written into the literal
            // as O''Brien.
            return s.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// New items start active (isActive 1) with createdOn set to now. QohSet falls back to
        /// createdOn as the stock start date when the item has no reset.
        /// </summary>
        public bool NewItem(int vendorId, string code, string name, int cid)
        {
            sql = "INSERT INTO Item(catId, vendorId, code, name, createdOn, isActive) VALUES(" 
                + cid + ", " + vendorId + ",'" + SqlText(code) + "','" + SqlText(name) + "','"+u.MysqlDateTime(DateTime.Now)+"', 1)";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public bool UpdateItem(int id, string code, string name, int cid)
        {
            // Leaves vendorId and isActive untouched. The result is false when ExecSql returns 0.
            sql = "UPDATE Item SET code='" + SqlText(code) + "',name='" + SqlText(name) + "',  catId=" + cid + " WHERE id=" + id + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
       }
    
        public DataTable GetItems(int vendorId) 
        {
            sql = "SELECT id, code, name FROM Item WHERE vendorId=" + vendorId + " ORDER BY name;"; 
            return datasource.GetData(sql);
        }
        public DataTable GetItem(int itemId)
        {
            sql = "SELECT * FROM Item WHERE id=" + itemId + ";"; 
            return datasource.GetData(sql); 
        }
        public DataTable GetPrice(int itemId) 
        {
            // Inner join: there is one row per unit that has a price row, and units without a
            // price are absent.
            sql = "SELECT ItemUnitPrice.unitId, ItemUnitPrice.purchase, ItemUnitPrice.selling "
                + "FROM Item, ItemUnitPrice WHERE Item.id =" + itemId + " AND Item.id = ItemUnitPrice.itemId;";
            return datasource.GetData(sql);
        }
        public string GetUnitName(int id, bool isUnit)
        {
            // With isUnit true the id is an ItemUnit id. With false it is an item id, and an item
            // with several units matches several rows; the query has no ORDER BY.
            sql = "SELECT unitName FROM ItemUnit WHERE ";
            if (isUnit)
                sql += "id=" + id;
            else
                sql += "itemId= " + id;

            object o = datasource.ExecScalar(sql);
            // DBNull comes back as an empty string; a plain null does too, via Convert.ToString.
            if (Convert.IsDBNull(o))
                return string.Empty;
            else
                return Convert.ToString(o);
        }

        public bool SetPrice(int itemId,double purchase, int unitId, double selling, int personId, bool hasPrice)
        {
            // hasPrice picks INSERT or UPDATE and should agree with IsPriced(itemId, unitId). If
            // false is passed for a unit that is already priced, a second row is inserted for the
            // same item and unit.
            if (!hasPrice)
            {
                sql = "INSERT INTO ItemUnitPrice(itemId, purchase, unitId, selling, empId, datePriced, isCurrentPrice) VALUES("
                   + itemId + ", @purchase, " + unitId + ", @selling, " + personId + ", '" 
                   + u.MysqlDateTime(DateTime.Now) + "', 1)";
            }
            else
            {
                // The update leaves isCurrentPrice as it is; only the insert sets it to 1.
                sql = "UPDATE ItemUnitPrice SET purchase=@purchase, selling= @selling" 
                    + ", empId=" + personId + ", datePriced='" + u.MysqlDateTime(DateTime.Now) + "' WHERE itemId= "
                    + itemId + " AND unitId=" + unitId;
            }
              // Both prices go in as parameters for either statement. The ids and the date are
              // concatenated into the text.
              return Convert.ToBoolean(datasource.ExecSql(sql, new SqlParameter("@purchase", purchase), new SqlParameter("@selling", selling)));
        }

        public bool IsPriced(int itemId, int unitId)
        {
            // The join means the unit must exist in ItemUnit and also have a price row for this
            // item.
            sql = "SELECT ItemUnit.id FROM ItemUnit,ItemUnitPrice WHERE ItemUnitPrice.itemid=" + itemId 
                + " AND ItemUnitPrice.unitId = ItemUnit.id AND ItemUnit.id =" + unitId + ";";
            if(datasource.GetData(sql).Rows.Count > 0)
                return true;
            return false;
        }
        public double GetItemQuantity(int itemId)
        {
            sql = "SELECT qoh FROM Item WHERE id=" + itemId + ";";
            object val = datasource.ExecScalar(sql);
            // A missing or null stock figure reads as 0 on hand.
            if(Convert.IsDBNull(val))
                return 0;
            else
                return Convert.ToDouble(val);
        }
        public string GetItemName(int itemId)
        {
            sql = "SELECT name FROM Item WHERE id=" + itemId + ";";
            object val = datasource.ExecScalar(sql);
            if(Convert.IsDBNull(val))
                return string.Empty;
            else
                return Convert.ToString(val);
        }
        public string GetItemCode(int itemId)
        {
            sql = "SELECT code FROM Item WHERE id=" + itemId + ";";
            object val = datasource.ExecScalar(sql);
            if(Convert.IsDBNull(val))
                return string.Empty;
            else
                return Convert.ToString(val);
        }
        public DataTable GetItemListMain(int catId) 
        {
            // Lists only active items of the category, with each item's max unit id (unitId) and
            // base unit id (baseUid).
            sql = "SELECT id, code, name, unitId, baseUid FROM Item WHERE catId=" + catId +" AND isActive = 1 ORDER BY name;";
            return datasource.GetData(sql);
        }
        // get item and unitId if unit is loaded in combobox
        public DataTable GetItemList(int iid)
        {
            // Returns one row per unit of the item. An inactive item, or one with no units,
            // returns no rows.
            sql = "SELECT Item.code, Item.name, ItemUnit.id FROM Item, ItemUnit WHERE Item.id=" + iid +" AND Item.isActive= 1 AND Item.id= ItemUnit.itemId ORDER BY Item.name;";
            return datasource.GetData(sql);
        }

        public DataTable GetItemList(bool isPriced, int catId)
        {
            // When isPriced is true, only items with at least one price row appear, once per
            // priced unit. A catId of 0 or less means all categories.
            if (isPriced)
            {
                sql = "SELECT Item.id, Item.code, Item.name, ItemUnitPrice.selling, Item.isActive, ItemUnitPrice.unitId FROM Item, ItemUnitPrice WHERE ItemUnitPrice.itemId= Item.id";
                if(catId > 0)
                    sql += " AND Item.catId =" + catId;
                sql += " AND Item.isActive = 1 ORDER BY Item.name;";
            }
            else
                sql = "SELECT id, code, name, isActive, baseUid FROM Item;";
            return datasource.GetData(sql);
        }
        public DataTable GetItemListShort(int itemId)
        {
            sql = "SELECT id, code, name FROM Item";
            // An itemId of 0 or less lists every item.
            if (itemId > 0)
                sql += " WHERE id=" + itemId;
            sql += " ORDER BY name";
            return datasource.GetData(sql);
        }

        public DataTable GetVendorItems()
        {
            // Returns every item; no vendor filter is applied.
            sql = "SELECT id, code, name, baseUid FROM Item;";
            return datasource.GetData(sql);
        }
        public DataTable GetVendor(int itemId)
        {
            sql = "SELECT Vendor.id, Vendor.name FROM Item, Vendor WHERE Item.id=" + itemId + " AND Item.vendorId =Vendor.id;";
            return datasource.GetData(sql);
        }
        // returns item detail
        public DataTable GetItemData(int unitId)
        {
            // Looks the row up by unit id alone, through ItemUnitPrice, and returns both the
            // selling and the purchase price.
            sql = "SELECT Item.code, Item.name, ItemUnitPrice.selling, ItemUnitPrice.unitId, ItemUnitPrice.purchase " 
                + "FROM Item, ItemUnitPrice WHERE ItemUnitPrice.unitId=" + unitId + " AND Item.id = ItemUnitPrice.itemId;";
            return datasource.GetData(sql);        
        }

        // saved data
        public DataTable GetItemSavedData(int unitId)
        {
            // Returns one row per TransactionItem line for the unit, so a unit sold several times
            // gives several rows with the recorded prices.
            sql = "SELECT Item.code, Item.name, TransactionItem.price, TransactionItem.unitId FROM Item, TransactionItem WHERE TransactionItem.unitId=" + unitId + " AND Item.id = TransactionItem.itemId;";
            return datasource.GetData(sql);
        }

        public int GetItemId(int unitId)
        {
            sql = "SELECT itemId FROM ItemUnit WHERE id=" + unitId + ";";
            object val = datasource.ExecScalar(sql);
            // 0 means the unit id is unknown.
            if(Convert.IsDBNull(val))
                return 0;
            else
                return Convert.ToInt32(val);
        }

        public string GetCodeName(int unitId)
        {
            sql = "SELECT Item.code, Item.name FROM Item, ItemUnit WHERE ItemUnit.id=" + unitId +" AND ItemUnit.itemId = Item.id;";
            DataTable dt = datasource.GetData(sql);
            if(dt.Rows.Count == 0)
                return string.Empty;
            // Code and name are joined by one space: code A1 with name Rice gives "A1 Rice". An
            // unknown unit gives an empty string.
            return Convert.ToString(dt.Rows[0][0]) + " " + Convert.ToString(dt.Rows[0][1]);
        }
        public bool NewDiscount(double amount, string description)
        {
            sql = "INSERT INTO Discount(description, amount) VALUES('" + SqlText(description) + "', " + amount + ");";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public DataTable GetDiscount(int discountId)
        {
            sql = "SELECT * FROM Discount WHERE id=" + discountId + ";";
            return datasource.GetData(sql);
        }
        public DataTable GetDiscounts()
        {
            sql = "SELECT * FROM Discount ORDER BY Description;";
            return datasource.GetData(sql);
        }

        public DataTable LoadTransactionItem(int itemId, DateTime from, DateTime to)
        {
            // The upper bound is the day after `to`, exclusive, so the whole of the `to` day is
            // included. E-load lines are left out, and only rows with currentId 0 and customerId
            // above 0 are kept.
            sql = "SELECT Transactionx.transactionDate, TransactionItem.price, TransactionItem.qty, Transactionx.empId, TransactionItem.unitId FROM Transactionx, " +
                " TransactionItem WHERE TransactionItem.itemId =" + itemId +" AND Transactionx.id = TransactionItem.transactionId AND" +
                "(Transactionx.transactionDate >= '" + u.MysqlDateTime(from) + "' AND Transactionx.transactionDate < '" + u.MysqlDateTime(to.AddDays(1)) + "') AND " +
                "TransactionItem.isEload =0 AND Transactionx.currentId =0 AND Transactionx.customerId > 0 ORDER BY Transactionx.transactionDate;";
             return datasource.GetData(sql);
        }

        public bool SetQuantity(int empId, int itemId, double prevQty, double currQty, string reason, int uid, int uidPrev, double maxUnitQty)
        {
            DateTime dtReset = DateTime.Now;
            bool isOk = false;
            // The reason passes through SqlString (quotes become backticks) and then SqlText. The
            // log keeps the old and new quantity and unit.
            sql = "INSERT INTO ResetInventory(empId, itemId, prevQuantity, currQuantity,  reason, dateReset, unitId, prevUid) VALUES("
                + empId + ", " + itemId + ", " + prevQty + ", " + currQty + ", '" + SqlText(u.SqlString(reason)) + "', '" + u.MysqlDateTime(dtReset) 
                + "', " + uid + ", " + uidPrev +");";
            isOk = Convert.ToBoolean(datasource.ExecSql(sql));
            // If the log insert fails, the Item row is not touched.
            if (!isOk)
                return isOk;

            // Must run after the insert: the highest ResetInventory id for the item is taken as
            // the row just written. That row is then linked to the Item.
            sql = "SELECT id FROM ResetInventory WHERE itemId=" + itemId + " ORDER BY id DESC;";
            // Safe to read Rows[0] here, because the insert above succeeded for this item.
            int resetId = Convert.ToInt32(datasource.GetData(sql).Rows[0][0]);
            if (isOk)
            {
                // resetId and resetQty are what QohSet and GetResetValues later read as the stock
                // starting point.
                sql = "UPDATE Item SET resetId= " + resetId + ", resetQty=" + maxUnitQty + " WHERE id = " + itemId + ";";
                isOk = Convert.ToBoolean(datasource.ExecSql(sql));
            }
            return isOk;
        }
        // mark as active or inactive
        public bool SetStatus(int itemId, int stat)
        {
            // The list methods filter on isActive = 1, so any other value hides the item from
            // GetItemListMain and the GetItemList overloads.
            sql = "UPDATE Item SET isActive= " + stat + " WHERE id=" + itemId + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public int UnitExist(string uname, int itemId)
        {
            // Returns the id of the item's unit with this name, or 0 if there is none. This is the
            // same lookup as GetUnitId.
            sql = "SELECT id FROM ItemUnit WHERE unitName='" + SqlText(uname) + "' AND itemId=" + itemId + ";";
            object o = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(o))
                return 0;
            else
                return Convert.ToInt32(o);
        }
        public int UpdateUnitName(int uid, string unitName)
        {
            sql = "UPDATE ItemUnit SET unitName='" + SqlText(unitName) + "' WHERE id= " + uid + ";";
            // Unlike the other writers, this returns ExecSql's raw integer.
            return datasource.ExecSql(sql);
        }
        public bool ItemUnit(int itemId, string uname)
        {
            bool isOk = false;
            sql = "INSERT INTO ItemUnit(itemId, unitName) VALUES(" + itemId + ", '" + SqlText(uname) + "');" ;
            isOk = Convert.ToBoolean(datasource.ExecSql(sql));
            if(isOk)
            {
                // Item.unitId is the max unit. If it is still null or 0, this new unit becomes the
                // max. Otherwise the result is just the insert's success.
                sql = "SELECT unitId FROM Item WHERE id=" + itemId + ";";
                int maxUnitId = 0;
                object o = datasource.ExecScalar(sql);
                if(!Convert.IsDBNull(o))
                    maxUnitId = Convert.ToInt32(o);

                if (maxUnitId == 0) // means no other units are set, set this unit as max unit
                    isOk = SetMaxUnit(itemId, GetUnitId(uname, itemId));
            }
            return isOk;
        }

        public bool SetMaxUnit(int itemId, int unitId)
        {
             // Writes the max unit. GetMaxUnitId reads it, and GetBaseUnitId falls back to it.
             sql = "UPDATE Item SET unitId=" + unitId + " WHERE id=" + itemId + ";";
             return Convert.ToBoolean(datasource.ExecSql(sql));
        }
        // reset setting
        public DataTable GetResetValues(int itemId)
        {
            // An item that was never reset returns an empty table.
            sql = "SELECT unitId, resetQty, resetId FROM Item WHERE id=" + itemId + " AND resetId > 0;";
            return datasource.GetData(sql);
        }

        public bool UpdateResetQty(int itemId, double qty, int resetId, int unitId)
        {
            // Overwrites the item's stored reset quantity.
            sql = "UPDATE Item SET resetQty=" + qty + " WHERE id=" + itemId;
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }
        //load units, which include base unit
        public DataTable LoadUnits(int itemId)
        {
            sql = "SELECT id, itemId, unitName FROM ItemUnit WHERE itemId=" + itemId;
            sql += " ORDER BY unitName;";
            return datasource.GetData(sql);
        }

        // unit converter
        public DataTable UnitConverter(int itemId)
        {
            // Each row gives a factor for the directed pair unitIdFrom to unitIdTo. GetConversion
            // uses it as is, and inverts it for the opposite direction.
            sql = "SELECT unitIdFrom, unitIdTo, equalTo FROM UnitConverter WHERE itemId=" + itemId + ";";
            return datasource.GetData(sql);
        }

        public int GetUnitId(string uname, int itemId)
        {
            sql = "SELECT id FROM ItemUnit WHERE itemId=" + itemId + " AND unitName='" + SqlText(uname) + "';";
            object val = datasource.ExecScalar(sql);
            if(Convert.IsDBNull(val))
                return 0;
            else
                return Convert.ToInt32(val);
        }
        public int IsConverted(int iid, int uidFrom, int uidTo)
        {
            // Only the exact direction counts: a row stored as uidTo to uidFrom returns 0. Any
            // match returns 1.
            sql = "SELECT id FROM UnitConverter WHERE itemId=" + iid + " AND unitIdFrom=" + uidFrom + " AND unitIdTo=" + uidTo + ";";
            object val = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(val))
                return 0;
            int count = 0;
            if(Convert.ToInt32(val) > 0)
                count = 1;
            return count;
        }
        public bool SetConversion(int iid, int uidFrom, int uidTo, double val, int hasConversion)
        {
            // A hasConversion above 0 updates the existing directed row; anything else inserts a
            // new one.
            if (hasConversion > 0)
                sql = "UPDATE UnitConverter SET equalTo=" + val + " WHERE itemId=" + iid + " AND unitIdFrom=" + uidFrom + " AND unitIdTo=" + uidTo + ";";
            else
                sql = "INSERT INTO UnitConverter(itemId, unitIdFrom, unitIdTo, equalTo) VALUES(" + iid + ", " + uidFrom + ", " + uidTo + ", " + val + ");";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }
        public DataTable GetConversions(int itemId)
        {
            sql = "SELECT unitIdFrom, equalTo, unitIdTo FROM UnitConverter WHERE itemId=" + itemId + ";";
            return datasource.GetData(sql);
        }
        // item qty updating on inventory load
        public double GetConversion(int itemId, int uidFrom, int uidTo)
        {
            // Example: with a stored row box to piece equal to 12, (box, piece) gives 12. (piece,
            // box) finds no direct row, so it reads 12 in reverse and returns 1/12 ≈ 0.0833. If
            // neither direction is stored, it returns 0; no path through a third unit is tried.
            double conversion = 0;
            sql = "SELECT equalTo FROM UnitConverter WHERE itemId= " + itemId + " AND unitIdFrom= " + uidFrom + " AND unitIdTo= " + uidTo + ";";
            object val = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(val))
                conversion = 0;
            else
                conversion = Convert.ToDouble(val);
            
            //if 0 find reverse value and 1/val
            if (conversion == 0)
            {
                sql = "SELECT equalTo FROM UnitConverter WHERE itemId= " + itemId + " AND unitIdFrom= " + uidTo + " AND unitIdTo= " + uidFrom + ";";
                val = datasource.ExecScalar(sql);
                if (Convert.IsDBNull(val))
                    conversion = 0;
                else
                    conversion = Convert.ToDouble(val);
                // A reverse factor of 0 stays 0 instead of being divided.
                if (conversion > 0)
                    conversion = 1 / conversion;
            }
            
            return conversion;
        }
        //on reset qty, gets batch qty sale
        public DataTable GetDeliveries(int itemId, DateTime qohSet)
        {
            DataTable dt2;
            // Columns hold quantity, unit id and delivery date in that order. They have no names,
            // so callers must read them by position.
            DataTable dt = new DataTable();
            dt.Columns.Add();
            dt.Columns.Add();
            dt.Columns.Add();
            sql = "SELECT DeliveryItem.qty, DeliveryItem.unitId, Delivery.dateDelivered FROM Delivery, DeliveryItem WHERE DeliveryItem.itemId=" 
                + itemId +" AND DeliveryItem.deliveryId=Delivery.id AND Delivery.dateDelivered > '" 
                + u.MysqlDateTime(qohSet) + "';";
            dt2 = datasource.GetData(sql);
            // With no deliveries, the query's own table is returned instead of the unnamed copy.
            // The column order is the same.
            if(dt2.Rows.Count == 0)
                return dt2;
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                // Rows dated earlier than qohSet are skipped, comparing DateTime values in .NET. A
                // row at exactly qohSet is kept.
                if (qohSet.CompareTo(Convert.ToDateTime(dt2.Rows[i][2])) > 0)
                    continue;
                dt.Rows.Add();
                dt.Rows[dt.Rows.Count - 1][0] = dt2.Rows[i][0];
                dt.Rows[dt.Rows.Count-1][1] = dt2.Rows[i][1];
                dt.Rows[dt.Rows.Count - 1][2] = dt2.Rows[i][2];
            }
            return dt;
        }

        public int GetMaxUnitId(int iid)
        {
            sql = "SELECT unitId FROM Item WHERE id=" + iid + ";";
            object val = datasource.ExecScalar(sql);
            if(Convert.IsDBNull(val))
                return 0;
            return Convert.ToInt32(val);
        }

        public int GetBaseUnitId(int iid)
        {
            // Example: baseUid 3 returns 3; baseUid 0 with unitId 7 returns 7. An unknown item
            // returns 0.
            sql = "SELECT baseUid, unitId FROM Item WHERE id=" + iid + ";";
            DataTable dt = datasource.GetData(sql);
            if (dt.Rows.Count == 0)
                return 0;
            int curId = Convert.ToInt32(dt.Rows[0][0]);
            if (curId > 0)
                return curId;
            return Convert.ToInt32(dt.Rows[0][1]);
        }
        public DataTable QohSet(int itemId)
        {
            sql = "SELECT resetId FROM Item WHERE id=" + itemId + ";";
            int resetId = 0;
            object val = datasource.ExecScalar(sql);
            if (!Convert.IsDBNull(val))
                resetId = Convert.ToInt32(val);
            // Both branches return the start date, the max unit and resetQty in the same column
            // order. Without a reset, createdOn is the start date; after a reset, the linked
            // ResetInventory.dateReset is used.
            if (resetId == 0)
                sql = "SELECT createdOn, unitId, resetQty FROM Item WHERE id=" + itemId;
            else
                sql = "SELECT ResetInventory.dateReset, Item.unitId, Item.resetQty FROM ResetInventory, Item WHERE ResetInventory.id= " 
                    + resetId + " AND ResetInventory.id = Item.resetId AND Item.id = " + itemId + ";";
            return datasource.GetData(sql);
        }

        public DataTable LoadSetInventory(int iid)
        {
            // Newest reset first, by descending id.
            sql = "SELECT dateReset, prevQuantity, currQuantity, empId, reason, unitId, prevUid FROM ResetInventory WHERE itemId =" 
                + iid + " ORDER BY id DESC;";
            return datasource.GetData(sql);
        }

        public bool CategoryNew(int cid, string desc)
        {
            // A cid of 0 inserts a new category; any other cid renames that category.
            if(cid == 0)
                sql = "INSERT INTO Category(description) VALUES('"+SqlText(desc) +"');";
            else
                sql = "UPDATE Category SET description = '" + SqlText(desc) + "' WHERE id=" + cid + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }
        public DataTable CategoryLoad(int cid)
        {
            sql = "SELECT id, description FROM Category";
            // A cid of 0 or less lists every category.
            if(cid > 0)
                sql += " WHERE id=" + cid + ";";
            return datasource.GetData(sql);
        }
        //Transactions
        //converts qty to grid selected uid

        public double ConvertToItemGridQty(int grdUid, int uid)
        {
            double conversion;
            sql = "SELECT equalTo FROM UnitConverter WHERE unitIdFrom=" + uid + " AND unitIdTo=" + grdUid + ";";
            conversion = 0;
            object val = datasource.ExecScalar(sql);
            if (!Convert.IsDBNull(val))
                conversion = Convert.ToDouble(val);
            if (conversion == 0)// look in reverse
            {
                // Each row X to uid with factor e is combined with a row grdUid to X with factor
                // t, giving (1/t)/e. Example: rows pack to piece = 6 and box to pack = 4 convert
                // piece to box as (1/4)/6 = 1/24.
                sql = "SELECT unitIdFrom, equalTo FROM UnitConverter WHERE unitIdTo=" + uid + ";";
                int unitIdTo = 0;
                double toVal = 0;
                DataTable dt = datasource.GetData(sql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        unitIdTo = Convert.ToInt32(dt.Rows[i][0]);
                        sql = "SELECT equalTo FROM UnitConverter WHERE unitIdFrom=" + grdUid + " AND unitIdTo=" + unitIdTo + ";";
                        toVal = 0;
                        val = datasource.ExecScalar(sql);
                        if (!Convert.IsDBNull(val))
                            toVal = Convert.ToDouble(val);
                        if (unitIdTo == grdUid) // the stored row from grdUid to uid itself
                            toVal = 1;
                        if (toVal > 0)
                        {
                            conversion = 1 / toVal;
                            conversion = conversion / Convert.ToDouble(dt.Rows[i][1]);
                            // Only the first unit X that gives a positive factor is used.
                            break;
                        }
                    }
                }
            }
            return conversion;
        }
        public string GetUnitName(int uid)
        {
            // Same result as GetUnitName(uid, true).
            sql = "SELECT unitName FROM ItemUnit WHERE id=" + uid + ";";
            object val = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(val))
                return string.Empty;
            return Convert.ToString(val);
        }

        public bool SetDamage(int uid, double qty)
        {
            // The date is today at midnight. damageQty is replaced, not added to.
            sql = "UPDATE ItemUnit SET damageSetDate ='" + u.MysqlDateTime(DateTime.Today) + "',  damageQty=" + qty + " WHERE id=" + uid + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }
        //on-hold Items
        public DataTable LoadOnHoldItems()
        {
            // The fourth column is the hold id that DelOnHoldItem expects.
            sql = "SELECT qty, unitId, holdReason, id FROM ItemHold ORDER BY id DESC;";
            return datasource.GetData(sql);
        }
        public DataTable LoadOnHoldItems(int iid)
        {
            sql = "SELECT qty,unitId FROM ItemHold WHERE itemId=" + iid + ";";
            return datasource.GetData(sql);
        }
        public bool SetOnHoldItem(int uid, double qty, string details)
        {
            // The item id comes from the unit, so an unknown unit stores itemId 0. GetItemId
            // overwrites sql, which the next line rebuilds.
            int iid = GetItemId(uid);
            sql = "INSERT INTO ItemHold(unitId, qty, holdReason, itemId) VALUES("+uid +", " + qty + ", '"+SqlText(details) +"', "+iid +");";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }
        public bool DelOnHoldItem(int id)
        {
            sql = "DELETE FROM ItemHold WHERE id=" + id + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public bool SetBaseUnit(int iid, int uid)
        {
            // GetBaseUnitId returns this value in preference to the max unit.
            sql = "UPDATE Item SET baseUid=" + uid + " WHERE id=" + iid + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        public double GetItemCost(int uid)
        {
            // Looked up by unit id alone. An unpriced unit gives 0.
            sql = "SELECT purchase FROM ItemUnitPrice WHERE unitId=" + uid + ";";
            object val = datasource.ExecScalar(sql);
            if(Convert.IsDBNull(val))
                return 0;
            else
                return Convert.ToDouble(val);
        }
        public double GetItemPrice(int uid)
        {
            // The selling price for the unit, or 0 when the unit has no price row.
            sql = "SELECT selling FROM ItemUnitPrice WHERE unitId=" + uid + ";";
            object val = datasource.ExecScalar(sql);
            if (Convert.IsDBNull(val))
                return 0;
            else
                return Convert.ToDouble(val);
        }

    }
}
