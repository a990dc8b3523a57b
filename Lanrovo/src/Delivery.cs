/*
 * Records goods received, either against a purchase order or as a stock transfer with poId 0, and
 * reads those records back for reports. NewDelivery writes a Delivery header, reads its id back
 * and then writes one DeliveryItem row per item. The Load methods select deliveries, transfers and
 * their items by whole-day date ranges or by id. Each method builds its query in the shared sql
 * field and runs it through the same Datasource.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Lanrovo {
	public class Delivery {
		private Datasource datasource;
		private Utility u = new Utility();
		private string sql = string.Empty;

		public Delivery(Datasource datasource) {
			this.datasource = datasource;
		}

		/// <summary>
		/// itemId, qty, uids and cost are parallel arrays indexed together, so each must be at
		/// least as long as itemId. Returns whether the header and each item were inserted.
		/// </summary>
		public bool NewDelivery(int empId, int poId, int[] itemId, double[] qty, int[] uids, double[] cost, string remStocksTransfer) {
			bool ret = false;

			sql = "INSERT INTO Delivery(empId, poId, dateDelivered, stocksTransferRemarks) VALUES("+empId+", "+poId+", '"+u.MysqlDateTime(System.DateTime.Now)+"', '"+u.SqlString(remStocksTransfer)+"');";
			// A nonzero result from ExecSql converts to true; zero leaves ret false and skips the
			// item inserts.
			ret = Convert.ToBoolean(datasource.ExecSql(sql));
			
			if (ret) {
				// For a purchase order the header is found by its poId. A stock transfer shares
				// poId 0 with every other transfer, so its header is the row this connection has
				// just inserted.
				int deliveryId = GetDeliveryId(poId);
				// A non-empty remark is what selects GetLastId, so a remark passed with a real
				// poId also switches to it.
				if (remStocksTransfer.Length > 0)
					deliveryId = GetLastId();

				// Zero means no header id could be read back, and the method returns false without
				// writing any items.
				if (deliveryId == 0)
					return false;

				// ret &= keeps the result false once any item insert returns zero, yet the loop
				// still tries the rest: for three items where only the second fails, items one and
				// three are written and the method returns false.
				for (int x=0; x<itemId.Length; x++) {
					// Item and unit ids are written into the text, while qty and cost are passed
					// as SqlParameter values.
					sql = "INSERT INTO DeliveryItem(deliveryId, itemId, qty, unitId, cost) VALUES("+deliveryId+", "+itemId[x]+", @qty, "+uids[x]+", @cost)";
					ret &= Convert.ToBoolean(datasource.ExecSql(sql, new SqlParameter("@qty", qty[x]), new SqlParameter("@cost", cost[x])));
				}
			}

			return ret;
		}

		private int GetDeliveryId(int poId) {
			sql = "SELECT id FROM Delivery WHERE poId="+poId+";";
			// A DBNull result maps to 0, which NewDelivery treats as failure. The query has no
			// ORDER BY, so when several deliveries share the poId, which id comes back is not
			// fixed.
			object o = datasource.ExecScalar(sql);
			if (Convert.IsDBNull(o))
				return 0;
			else
				return Convert.ToInt32(o);
		}

		/// <summary>
		/// Returns the id of the Delivery row this connection inserted last, not another client's.
		/// </summary>
		private int GetLastId() {
			sql = "SELECT @@IDENTITY;";
			DataTable dt = datasource.GetData(sql);
			if (dt.Rows.Count == 0)
				return 0;
			else
				return Convert.ToInt32(dt.Rows[0][0]);
		}

		public DataTable LoadDelivery(DateTime from, DateTime to) {
			// The ToShortDateString round trip drops the time of day, so the range runs from
			// midnight of from up to midnight after to, and a delivery at any hour of the last day
			// is included. The equality-or-greater pair acts as >=. The join keeps only deliveries
			// whose poId matches a purchase order, newest first.
			sql = "SELECT Delivery.id, Delivery.poId, Vendor.name FROM Delivery, Vendor, PurchaseOrder WHERE ((Delivery.dateDelivered= '"+
			u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
			"' OR Delivery.dateDelivered > '"+
			u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
			"') AND Delivery.dateDelivered < '"+
			u.MysqlDateTime(Convert.ToDateTime(to.AddDays(1).ToShortDateString()))+
			"') AND PurchaseOrder.id = Delivery.poId AND PurchaseOrder.vendorId = Vendor.id ORDER BY Delivery.id DESC";

			return datasource.GetData(sql);
		}

		public DataTable LoadDeliveryItems(int deliveryId, bool hasVendor, int itemId) {
			// Both branches return the same six columns; without a vendor the item name fills the
			// code column and only the given itemId is returned.
			if (hasVendor)
				sql = "SELECT Item.code, Item.name, DeliveryItem.qty, DeliveryItem.unitId, DeliveryItem.cost, Item.id FROM Item, DeliveryItem WHERE DeliveryItem.deliveryId="+deliveryId+" AND DeliveryItem.itemId= Item.id;";
			else
				sql = "SELECT Item.name, Item.name, DeliveryItem.qty, DeliveryItem.unitId, DeliveryItem.cost, Item.id FROM Item, DeliveryItem WHERE DeliveryItem.deliveryId="+deliveryId+" AND DeliveryItem.itemId= Item.id AND Item.id="+itemId+";";
			return datasource.GetData(sql);
		}

		public string GetPoVendor(int deliveryId) {
			// Two scalar queries, purchase order then vendor name; a DBNull vendorId returns an
			// empty string without the second query.
			sql = "SELECT PurchaseOrder.vendorId FROM PurchaseOrder, Delivery WHERE Delivery.id="+deliveryId+" AND Delivery.poId = PurchaseOrder.id;";
			object o = datasource.ExecScalar(sql);
			if (Convert.IsDBNull(o))
				return string.Empty;
			else {
				sql = "SELECT name FROM Vendor WHERE id="+Convert.ToInt32(o)+";";
				o = datasource.ExecScalar(sql);
				return Convert.ToString(o);
			}
		}

		public DataTable LoadStocksTransferDelivery(DateTime from, DateTime to) {
			sql = "SELECT dateDelivered, stocksTransferRemarks, id, empId FROM Delivery WHERE (dateDelivered >= '"+
				u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
				"' AND dateDelivered < '"+
				u.MysqlDateTime(Convert.ToDateTime(to.AddDays(1).ToShortDateString()))+
				"') AND  poid =0;";
			return datasource.GetData(sql);
		}

		public DataTable LoadStocksTransferTransaction(DateTime from, DateTime to) {
			// Outgoing stock transfers are the Transactionx rows with customerId 0, read over the
			// same whole-day window.
			sql = "SELECT transactionDate, stocksTransferRemarks, id, empId FROM Transactionx WHERE customerId = 0 AND ((transactionDate = '"+
				u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
				"' OR transactionDate > '"+
				u.MysqlDateTime(Convert.ToDateTime(from.ToShortDateString()))+
				"') AND transactionDate < '"+
				u.MysqlDateTime(Convert.ToDateTime(to.AddDays(1).ToShortDateString()))+
				"');";
			return datasource.GetData(sql);
		}

		/// <summary>
		/// Both branches return the same five columns, one row per item with the header date,
		/// remarks and empId repeated, so incoming and outgoing transfers read alike.
		/// </summary>
		public DataTable LoadStocksTransferItems(int id, bool isDelivery) {			
			DataTable dt = null;

			if (isDelivery) {
				sql = "SELECT Delivery.dateDelivered, DeliveryItem.qty, DeliveryItem.unitId, Delivery.stocksTransferRemarks, Delivery.empId FROM Delivery, DeliveryItem WHERE Delivery.id ="+id+" AND Delivery.id = DeliveryItem.deliveryId;";
				dt = datasource.GetData(sql);
			}
			else {
				sql = "SELECT Transactionx.transactionDate, TransactionItem.qty, TransactionItem.unitId, Transactionx.stocksTransferRemarks,Transactionx.empId FROM Transactionx, TransactionItem WHERE Transactionx.id ="+id+" AND Transactionx.id = TransactionItem.transactionId;";
				dt = datasource.GetData(sql);
			}
			return dt;
		}

		public int UpdateCost(int deliveryId, int itemId, double cost) {
			// Changes every DeliveryItem row with this deliveryId and itemId pair and returns the
			// Datasource result as is.
			sql = "UPDATE DeliveryItem SET cost=@cost WHERE deliveryId= "+deliveryId+" AND itemId="+itemId+";";
			return datasource.ExecSql(sql, new SqlParameter("@cost", cost));
		}
	}
}
