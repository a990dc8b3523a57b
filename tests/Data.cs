/*
 * Helpers that build test records and return their ids, so the tests need no SQL of their own.
 * Each id is found afterwards by scanning a loaded table for the row whose given column holds the
 * new name, so the name works as the key. A repeated name returns the first match, and a missing
 * one returns 0. Sale lines are ten untyped values in the order NewTransaction reads them.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using Lanrovo;

namespace Tests
{
    /// <summary>Makes test data through Lanrovo's own calls.</summary>
    static class Data
    {
        public static int IdOf(DataTable t, int column, string value)
        {
            // Cells are compared as text, and the id is always taken from column 0.
            foreach (DataRow r in t.Rows)
                if (Convert.ToString(r[column]) == value) return Convert.ToInt32(r[0]);
            return 0;
        }

        public static int Person(Datasource ds, int type, string nickname)
        {
            Person p = new Person(ds);
            p.NewPerson(type, nickname + "-last", nickname + "-first", "", nickname, new DateTime(1990, 1, 2), "", "", "", "");
            // Users (type 1) are looked up by nickname in column 2, every other type among
            // customers by column 1.
            return type == 1 ? IdOf(p.LoadUsers(), 2, nickname) : IdOf(p.LoadCustomers(), 1, nickname);
        }

        public static int Vendor(Datasource ds, string name)
        {
            // The vendor code is the name with a C- prefix, and the list is loaded again to find
            // the new id.
            new Vendor(ref ds).NewVendor("C-" + name, name, "", 0);
            return IdOf(new Vendor(ref ds).GetVendors(), 1, name);
        }

        /// <summary>An item of a vendor with one unit and its price; returns the item id.</summary>
        public static int Item(Datasource ds, int vendorId, string name, string unit, double cost, double price)
        {
            Item item = new Item(ds);
            item.NewItem(vendorId, "C-" + name, name, 0);
            int id = IdOf(item.GetItems(vendorId), 2, name);
            item.ItemUnit(id, unit);
            // The unit id is looked up only after ItemUnit has added the unit, because SetPrice
            // needs it.
            item.SetPrice(id, cost, item.GetUnitId(unit, id), price, 0, false);
            return id;
        }

        /// <summary>Sale lines as NewTransaction reads them.</summary>
        public static DataTable Lines(params object[][] lines)
        {
            DataTable t = new DataTable();
            // Ten columns, one for each value Line produces.
            for (int c = 0; c < 10; c++) t.Columns.Add();
            foreach (object[] l in lines) t.Rows.Add(l);
            return t;
        }

        public static object[] Line(int itemId, double price, double qty, int unitId, double cost)
        {
            // For example, price 10 and qty 1 put 10 in the fourth and sixth slots, while slots
            // five and nine stay 0 and the last holds empty text.
            return new object[] { itemId, price, qty, price * qty, 0, price * qty, unitId, cost, 0, "" };
        }

        /// <summary>A call made on a machine set to another culture; its error boxes are closed.</summary>
        public static T Under<T>(string culture, Func<T> call)
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            T result = default(T);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            // The result is captured inside the lambda, and the finally block restores the culture
            // even when the call throws.
            try { Screen.Run(() => result = call()); }
            finally { Thread.CurrentThread.CurrentCulture = old; }
            return result;
        }

        public static int Sale(Datasource ds, int empId, int custId, double payment, DateTime when, DataTable lines, int returned = 0)
        {
            Transaction t = new Transaction(ds);
            // Invoice prefix and number are passed as 0, and returned carries the id of an earlier
            // sale being returned, or 0 for a plain sale.
            t.NewTransaction(empId, custId, payment, when, lines, 0, 0, returned, "");
            return t.LastTransactionId();
        }
    }
}
