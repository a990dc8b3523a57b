/*
 * Records purchase orders and their item lines, marks them delivered and reports on orders and
 * deliveries. NewPO inserts the header, takes the newest order id for that vendor as the header's
 * id, and then inserts one PurchaseOrderItem per ordered row. Undelivered orders (isDelivered 0)
 * feed GetUndelivered and OnOrder. Delivered sets the flag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace Lanrovo
{
    public class PurchaseOrder
    {
        Datasource datasource = null;
        Utility u = new Utility();
        string sql = string.Empty;
        /// <summary>
        /// Holds the header lookup from the last NewPO call.
        /// </summary>
        DataTable t = null;

        public PurchaseOrder(Datasource datasource)
        {
            this.datasource = datasource;
        }

        /// <summary>
        /// orderedItems is read by position: column 0 itemId, 2 quantity, 3 unitId; column 1 is not
        /// read. Returns false when the header insert fails or its lookup is empty. An empty
        /// orderedItems returns true after the header alone.
        /// </summary>
        public bool NewPO(int empId, int vendorId, DateTime poDate, DataTable orderedItems)
        {
            bool b = false;
            sql = "INSERT INTO PurchaseOrder(empId, vendorId, poDate, isDelivered) VALUES(" +
                empId + ", " + vendorId + ", '" + u.MysqlDateTime(poDate) + "', 0)";
            if (datasource.ExecSql(sql) > 0)
            {
                // The highest id for this vendor is taken as the header just inserted.
                sql = "SELECT id FROM PurchaseOrder WHERE vendorId=" + vendorId + " ORDER BY id DESC";
                t = datasource.GetData(sql);
                if (t.Rows.Count > 0)
                {
                    // The order is saved when its header and each of its lines are.
                    b = true;
                    for (int i = 0; i < orderedItems.Rows.Count; i++)
                    {
                        sql = "INSERT INTO PurchaseOrderItem(poId, itemId, unitId, qty) VALUES(" +
                            Convert.ToInt32(t.Rows[0][0]) + ", " + Convert.ToInt32(orderedItems.Rows[i][0]) +
                            ", " + Convert.ToInt32(orderedItems.Rows[i][3]) + ",  " +
                            "@qty)";
                        // b stays true only while every line insert returns nonzero. Lines already
                        // inserted remain if a later one fails.
                        b &= Convert.ToBoolean(datasource.ExecSql(sql, new SqlParameter("@qty", Convert.ToDouble(orderedItems.Rows[i][2]))));
                    }
                }
            }
            return b;
        }

        public DataTable GetUndelivered()
        {
            sql = "SELECT * FROM PurchaseOrder WHERE isDelivered= 0;";
            return datasource.GetData(sql);
        }

        /// <summary>
        /// Lines come back in insertion order because they are sorted by line id.
        /// </summary>
        public DataTable GetPOItems(int poId)
        {
            sql = "SELECT Item.code, Item.name,PurchaseOrderItem.qty, PurchaseOrderItem.itemId, PurchaseOrderItem.poId, " +
                "PurchaseOrderItem.unitId FROM Item, PurchaseOrderItem WHERE PurchaseOrderItem.poId =" + poId +
                " AND PurchaseOrderItem.itemId=Item.id ORDER BY PurchaseOrderItem.id";
            return datasource.GetData(sql);
        }

        public bool Delivered(int poId)
        {
            sql = "UPDATE PurchaseOrder SET isDelivered= 1 WHERE id=" + poId + ";";
            return Convert.ToBoolean(datasource.ExecSql(sql));
        }

        /// <summary>
        /// AND binds tighter than OR, so this selects poDate exactly at midnight of from, or poDate
        /// after from and before to plus one day.
        /// </summary>
        public DataTable LoadPurchaseOrder(DateTime from, DateTime to)
        {
            sql = "SELECT id, vendorId FROM PurchaseOrder WHERE poDate= '" +
                u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString())) + "' OR poDate > '" +
                u.MysqlDateTime(from) + "' AND poDate < '" + u.MysqlDateTime(to.AddDays(1)) + "' ORDER BY id DESC;";
            return datasource.GetData(sql);
        }

        public DataTable LoadPurchaseOrder(int poId)
        {
            sql = "SELECT empId, vendorId, poDate FROM PurchaseOrder WHERE id=" + poId + ";";
            return datasource.GetData(sql);
        }

        public DataTable LoadPurchaseOrderItems(int poId)
        {
            sql = "SELECT Item.code, Item.name, PurchaseOrderItem.qty FROM Item, PurchaseOrderItem WHERE " +
                "PurchaseOrderItem.poId= " + poId + " AND Item.id = PurchaseOrderItem.itemId;";
            return datasource.GetData(sql);
        }

        public DataTable PurchasesByVendor(int vid, DateTime from, DateTime to)
        {
            // Deliveries against any order from vendor vid, from midnight of from to before the
            // day after to.
            sql = "SELECT Delivery.dateDelivered, Delivery.id FROM Delivery, PurchaseOrder WHERE PurchaseOrder.vendorId=" + vid +
                " AND PurchaseOrder.id = Delivery.poId AND (Delivery.dateDelivered >= '" + u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString())) +
                "' AND Delivery.dateDelivered < '" + u.MysqlDateTime(Convert.ToDateTime(to.AddDays(1))) + "');";
            return datasource.GetData(sql);
        }

        /// <summary>
        /// Delivery.poId &gt; 0 leaves out deliveries with no order. A delivery listing the item on
        /// several lines appears once per line.
        /// </summary>
        public DataTable PurchasesByItem(int iid, DateTime from, DateTime to)
        {
            sql = "SELECT Delivery.dateDelivered, Delivery.id FROM Delivery, DeliveryItem WHERE Delivery.id = DeliveryItem.deliveryId AND DeliveryItem.itemId=" + iid +
                " AND (Delivery.dateDelivered >= '" + u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString())) +
                "' AND Delivery.dateDelivered < '" + u.MysqlDateTime(to.AddDays(1)) + "') AND Delivery.poId > 0;";
            return datasource.GetData(sql);
        }

        /// <summary>
        /// Takes two lookups, delivery to vendor id and then vendor id to name. Returns an empty
        /// string when either step finds nothing.
        /// </summary>
        public string VendorOnDelivery(int deliveryId)
        {
            sql = "SELECT PurchaseOrder.vendorId FROM PurchaseOrder, Delivery WHERE Delivery.id=" +
                deliveryId + " AND PurchaseOrder.id = Delivery.poId;";
            object o = datasource.ExecScalar(sql);
            int i = 0;
            if (!Convert.IsDBNull(o))
                i = Convert.ToInt32(o);
            if (i == 0)
                return string.Empty;
            else
            {
                sql = "SELECT name FROM Vendor WHERE id=" + i + ";";
                o = datasource.ExecScalar(sql);
                if (Convert.IsDBNull(o))
                    return string.Empty;
                else
                    return Convert.ToString(o);
            }
        }

        /// <summary>
        /// Returns one row per undelivered order line for the item. Quantities stay in their own
        /// units, for the caller to combine.
        /// </summary>
        public DataTable OnOrder(int iid)
        {
            sql = "SELECT PurchaseOrderItem.qty, PurchaseOrderItem.unitId FROM PurchaseOrder, PurchaseOrderItem WHERE " +
                "PurchaseOrder.id = PurchaseOrderItem.poId AND PurchaseOrderItem.itemId=" + iid + 
                " AND PurchaseOrder.isDelivered =0;";
            return datasource.GetData(sql);
        }
    }
}
