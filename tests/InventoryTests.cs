/*
 * Tests the Inventory library and its InventoryUI forms on one data file that the whole class
 * shares. Names get a counter suffix seeded from the tick count, so repeated runs on the same file
 * do not trip the duplicate-name checks. Dialogs are driven through Screen helpers that find
 * controls by name and press buttons. Message-box texts are collected in Screen.Boxes, which is
 * cleared before each dialog. The stock test moves one item through five movement types, undoes
 * three of them, and checks all six stock counters after each stage. The print tests count the
 * pages of a grid printout and search the printed text.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Inventory;
using InventoryUI;
using Xunit;

namespace Tests
{
    /// <summary>The earlier version's inventory, over its Access data file's stand-in.</summary>
    public class InventoryTests
    {
        /// <summary>
        /// The field is static, so every test in the class uses this one connection.
        /// </summary>
        static readonly Datasource ds = new Inventory.Inventory(@"C:\Stocks\stocks.mdb").Datasource;
        /// <summary>
        /// Starts from the tick count modulo 100000, so names differ from one run to the next.
        /// </summary>
        static int n = Environment.TickCount % 100000;

        static string Unique(string s)
        {
            // Pre-increment gives each call a new number; with n at 41, "Tools" becomes "Tools
            // 42".
            return s + " " + (++n);
        }

        [Fact]
        public void ItemEditorSavesANewItemWithItsPicksAndRefusesBadEntries()
        {
            Infos infos = new Infos(ds);
            Items items = new Items(ds);
            string category = Unique("Tools"), vendor = Unique("Ace"), name = Unique("Hammer");
            infos.NewInfo("Categories", "Category", category, 0);
            infos.NewInfo("Vendors", "Vendor", vendor, 0);
            string taken = Unique("Saw");
            // An item is saved under this name first so that the form's duplicate-name check has
            // something to refuse.
            items.NewItem("S-1", taken, 0, 0, 0, 0, 1, 2, 0);

            FormItem form = new FormItem(ds);
            Control focused = null, nameFocus = null, costFocus = null;
            // Cleared so that only boxes raised by this dialog are compared.
            Screen.Boxes.Clear();
            Screen.Run(() => form.ShowDialog(),
                Screen.On("FormItem", f =>
                {
                    Screen.Click(f, "btnSave"); // empty name
                    // The empty name raises no box, since only one box text is expected; focus
                    // moves to the name field instead.
                    nameFocus = f.ActiveControl;
                    Screen.Get<TextBox>(f, "txtName").Text = taken;
                    Screen.Click(f, "btnSave"); // same name
                    Screen.Get<TextBox>(f, "txtName").Text = name;
                    // A cost that is not a number is refused the same way, with no box and focus
                    // on the cost field.
                    Screen.Get<TextBox>(f, "txtCost").Text = "twelve";
                    Screen.Click(f, "btnSave");
                    costFocus = f.ActiveControl;
                    Screen.Get<TextBox>(f, "txtId").Text = "H-1";
                    // Cost and price written with thousands commas are accepted and stored as
                    // 1250.5 and 1500.
                    Screen.Get<TextBox>(f, "txtCost").Text = "1,250.50";
                    Screen.Get<TextBox>(f, "txtPrice").Text = "1,500";
                    Screen.Get<ComboBox>(f, "cboCategory").SelectedItem = category;
                    Screen.Get<ComboBox>(f, "cboVendor").SelectedItem = vendor;
                    focused = f.ActiveControl;
                    Screen.Click(f, "btnSave");
                }));
            Assert.Equal("txtName", nameFocus.Name);
            Assert.Equal(new[] { "Item already exists." }, Screen.Boxes);
            Assert.Equal("txtCost", costFocus.Name);
            // The item is found again by its unique name. Columns 3 and 6 hold the category and
            // vendor ids resolved from the picked names, and column 7 holds the cost.
            DataRow item = items.LoadItem(items.ItemId(name)).Rows[0];
            Assert.Equal("H-1", item[1]);
            Assert.Equal(infos.InfoId("Categories", "Category", category), Convert.ToInt32(item[3]));
            Assert.Equal(infos.InfoId("Vendors", "Vendor", vendor), Convert.ToInt32(item[6]));
            Assert.Equal(1250.5, Convert.ToDouble(item[7]));
            // ItemValue gives the price, not the cost.
            Assert.Equal(1500.0, items.ItemValue(name));
        }

        [Fact]
        public void PickListDialogAddsRenamesAndDeletes()
        {
            Infos infos = new Infos(ds);
            string first = Unique("Shelf"), second = Unique("Bin");
            FormInfos form = new FormInfos(ds);
            // The title is the only setting given to the form, and the entries end up under
            // Locations/Location, as the checks after the dialog show.
            form.Text = "Locations";
            string[] listed = null;
            Screen.Boxes.Clear();
            Screen.Run(() => form.ShowDialog(),
                Screen.On("FormInfos", f =>
                {
                    Screen.Get<TextBox>(f, "txtInfo").Text = first;
                    Screen.Click(f, "btnAdd");
                    Screen.Get<TextBox>(f, "txtInfo").Text = second;
                    Screen.Click(f, "btnAdd");
                    ListBox list = Screen.Get<ListBox>(f, "lstInfo");
                    list.SelectedItem = second;
                    Screen.Get<TextBox>(f, "txtInfo").Text = first;
                    Screen.Click(f, "btnRename"); // refused: the name is taken
                    list.SelectedItem = second;
                    Screen.Get<TextBox>(f, "txtInfo").Text = second + "b";
                    Screen.Click(f, "btnRename");
                    list.SelectedItem = first;
                    Screen.Click(f, "btnDelete");
                    // Read before Close, while the list is still on the form.
                    listed = list.Items.Cast<string>().ToArray();
                    f.Close();
                }));
            Assert.Equal(new[] { "Location already exists." }, Screen.Boxes);
            Assert.Contains(second + "b", listed);
            Assert.DoesNotContain(first, listed);
            // The deleted entry is gone from the table as well as from the list.
            Assert.False(infos.InfoExists("Locations", "Location", first, 0));
            // The renamed entry can be looked up from name to id and back.
            int id = infos.InfoId("Locations", "Location", second + "b");
            Assert.Equal(second + "b", infos.InfoName("Locations", "Location", id));
            Assert.True(infos.InfoList("Locations", "Location").Rows.Count > 0);
        }

        [Fact]
        public void StockMovementsAndTheirUndoing()
        {
            Items items = new Items(ds);
            Inventory.Transaction t = new Inventory.Transaction(ds);
            string name = Unique("Drill");
            // Cost 100 and price 150; the id is then read back by name.
            items.NewItem("D-1", name, 0, 0, 0, 0, 100, 150, 0);
            int iid = items.ItemId(name);
            // Passing the id as the last argument updates the item. Under German culture, where
            // the decimal separator is a comma, 100.5 and 150.25 must still be stored exactly.
            Assert.True(Data.Under("de-DE", () => items.NewItem("D-1", name, 0, 0, 0, 0, 100.5, 150.25, iid)));
            Assert.Equal(150.25, items.ItemValue(name));
            Assert.Equal(0, Convert.ToInt32(items.ItemInventory(iid).Rows[0][2])); // made on first look

            // Skips the first two columns and returns the six counters as ints.
            Func<int[]> stock = () => items.ItemInventory(iid).Rows[0].ItemArray.Skip(2).Select(Convert.ToInt32).ToArray();
            int[] types = { 2, 1, 3, 4, 0 }; // delivered, ordered, released, reserved, damaged
            int[] units = { 10, 5, 3, 2, 1 };
            int[] tids = new int[5];
            for (int i = 0; i < 5; i++)
            {
                // Each movement writes a transaction header, its item line and the item's counter
                // update, in that order. TransactionId reads the id of the header just made.
                Assert.True(t.NewTransaction(DateTime.Now, types[i], "move " + i));
                tids[i] = t.TransactionId();
                Assert.True(t.TransactionItems(tids[i], iid, units[i]));
                Assert.True(items.UpdateItem(iid, types[i], units[i]));
            }
            // available, total, reserved, ordered, damaged, released
            Assert.Equal(new[] { 4, 7, 2, 5, 1, 3 }, stock());
            // Delivered 10 minus released 3 gives a total of 7, and 7 minus reserved 2 minus
            // damaged 1 leaves 4 available; the 5 ordered stay out of stock.
            Assert.Equal(4, items.AvailableItems(iid));
            // With a transaction id, TransactionItem returns that line's units: 3 for the release.
            Assert.Equal(3, t.TransactionItem(iid, tids[2]));
            // Without one, it lists every line of the item, five here.
            Assert.Equal(5, t.TransactionItem(iid).Rows.Count);
            Assert.Equal(name, t.TransactionItems(tids[0]).Rows[0][1]);
            // Column 2 of ItemInfo holds the available count.
            Assert.Equal(4, Convert.ToInt32(items.ItemInfo(iid).Rows[0][2]));

            Assert.True(t.ReplaceDamaged(iid, tids[4], 1)); // the damaged unit is back on stock
            Assert.Equal(new[] { 5, 7, 2, 5, 0, 3 }, stock());
            // Takes only the transaction id and reverses the whole release, so the total goes back
            // to 10 and available rises by 3.
            Assert.True(t.EditTransaction(tids[2])); // undo the release
            // 4 is the reserved type and 2 the units, so available becomes 5 + 3 + 2 = 10.
            Assert.True(t.DelItemTransaction(tids[3], iid, 4, 2)); // undo the reservation
            Assert.Equal(new[] { 10, 10, 0, 5, 0, 0 }, stock());
            // After two movements are undone, three lines of the item remain.
            Assert.Equal(3, t.TransactionItem(iid).Rows.Count);

            Assert.True(items.DeleteItem(iid));
            // A deleted item's name reads as empty text, and its lines are removed with it.
            Assert.Equal("", items.ItemName(iid));
            Assert.Equal(0, t.TransactionItem(iid).Rows.Count);
        }

        [Fact]
        public void TransactionsOfADay()
        {
            Inventory.Transaction t = new Inventory.Transaction(ds);
            DateTime day = new DateTime(2001, 2, 3, 14, 5, 6);
            string note = Unique("count");
            t.NewTransaction(day, 1, note);
            int id = t.TransactionId();
            // The same note a day later must not be listed for the first day.
            t.NewTransaction(day.AddDays(1), 1, note);
            DataTable found = t.Transactions(day);
            // Column 2 of the listed row holds the note.
            Assert.Equal(note, found.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r[0]) == id)[2]);
            Assert.DoesNotContain(found.Rows.Cast<DataRow>(), r => Convert.ToInt32(r[0]) == id + 1);
        }

        [Fact]
        public void GridPrintoutHas35RowsAPage()
        {
            // No new-row line, so the row count is exactly the number of rows added.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false, ColumnCount = 5 };
            Assert.Equal(1, PagesOf(grid));
            // 35 rows fill one page, and the 36th opens a second.
            grid.Rows.Add(35);
            Assert.Equal(1, PagesOf(grid));
            grid.Rows.Add(1);
            Assert.Equal(2, PagesOf(grid));

            // 40 rows printed: headers, cells of both pages and the page number reach the PDF
            grid.Rows.Add(4);
            grid.Columns[1].HeaderText = "Item Name";
            grid[1, 0].Value = "Rake";
            // Row 39 is the last of 40 and falls on the second page, so finding its text shows
            // both pages were printed.
            grid[3, 39].Value = "Garden hoe";
            // One second before now, used as the lower time bound for Screen.Printed.
            DateTime printed = DateTime.Now.AddSeconds(-1);
            new PrntDocument().PrntData(new[] { "Garden Stocks", "Stock list", "December", "40 items" }, grid).Print();
            // Spaces are stripped from the page text and from each expected phrase, so the match
            // ignores spacing.
            string page = Screen.Printed(printed).Replace(" ", "");
            foreach (string expected in new[] { "Garden Stocks", "Item Name", "Rake", "Garden hoe", "1 of 2", "2 of 2", "Printed:" })
                Assert.Contains(expected.Replace(" ", ""), page);
        }

        static int PagesOf(DataGridView grid)
        {
            PrntDocument doc = new PrntDocument();
            doc.PrntData(new[] { "a", "b", "c", "d" }, grid);
            // The page count is read after PrntData, without printing.
            return doc.PgCount;
        }

        [Fact]
        public void DataFileOpensAndHelpersFormat()
        {
            // A second Inventory over the same file, to check that it reports a connection.
            Inventory.Inventory inventory = new Inventory.Inventory(@"C:\Stocks\stocks.mdb");
            Assert.True(inventory.Connected);
            Utilities u = inventory.Utilities;
            Assert.Equal("1, 234, 567.50", u.Comma("1234567.50"));
            Assert.Equal("1234567.50", u.Uncomma("1, 234, 567.50"));
            Assert.Equal(0.0, u.ToDouble("n/a"));
            // Here the apostrophe is swapped for an acute accent rather than a backquote.
            Assert.Equal("O´Neil", u.SQLString("O'Neil"));
            Assert.Equal("O'Neil", u.DisplayString("O´Neil"));
        }
    }
}
