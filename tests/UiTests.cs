/*
 * Drives the WinForms screens end to end. Each test puts sales, items or declarations into the
 * shared datasource and opens FormMain. It then hands Screen.Run a list of per-form handlers that
 * fill fields and click buttons in the order the dialogs appear. Results are read back from grid
 * columns, from the message boxes gathered in Screen.Boxes, from labels on the main form and from
 * the database classes. Column and Select find grid rows by cell text, so each test looks for
 * values that only its own data holds.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Lanrovo;
using Ui;
using Xunit;

namespace Tests
{
    public class UiTests
    {
        /// <summary>
        /// Returns the chosen cell of every row as text; Convert.ToString turns a null cell into an
        /// empty string.
        /// </summary>
        static string[] Column(Form form, string grid, int column)
        {
            DataGridView g = Screen.Get<DataGridView>(form, grid);
            return g.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }

        /// <summary>
        /// Moves the grid's current cell to column 0 of the first row whose cell matches; First
        /// throws if no row matches, failing the test there.
        /// </summary>
        static void Select(Form form, string grid, int column, string value)
        {
            DataGridView g = Screen.Get<DataGridView>(form, grid);
            g.CurrentCell = g.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[column].Value) == value).Cells[0];
        }

        [Fact]
        public void PosCashAddsCashSalesOfTheRangeAndHandsTheFiguresBack()
        {
            Datasource ds = Db.Shared;
            DateTime day = new DateTime(2005, 3, 1, 9, 0, 0);
            // Sale a is paid 30 and sale b 20; the sale between them is paid 0.
            int a = Data.Sale(ds, 2, 1, 30, day, Data.Lines(Data.Line(1, 30, 1, 1, 10)));
            Data.Sale(ds, 2, 1, 0, day.AddMinutes(1), Data.Lines(Data.Line(1, 99, 1, 1, 10))); // credit: not cash
            int b = Data.Sale(ds, 2, 1, 20, day.AddMinutes(2), Data.Lines(Data.Line(1, 20, 1, 1, 10)));
            FormMain main = new FormMain(ds);
            // Clearing the boxes makes Boxes[0] the first message of this run.
            Screen.Boxes.Clear();
            Screen.Answer = DialogResult.Yes;
            Screen.Run(() => main.ShowDialog(),
                Screen.On("FormMain", m => Screen.Click(m, "btnPosCash")),
                Screen.On("FormPosCash", f =>
                {
                    // An empty start id is rejected with a message box, and the form stays open
                    // for the second handler.
                    Screen.Get<TextBox>(f, "txtStart").Text = "";
                    Screen.Click(f, "btnCompute");
                }),
                Screen.On("FormPosCash", f =>
                {
                    // The fund is typed with a comma and a space, and the result label still shows
                    // 1000.
                    Screen.Get<TextBox>(f, "txtInitFund").Text = "1, 000";
                    Screen.Get<TextBox>(f, "txtStart").Text = a.ToString();
                    Screen.Get<TextBox>(f, "txtEnd").Text = b.ToString();
                    Screen.Get<TextBox>(f, "txtCreditPmt").Text = "500";
                    Screen.Get<TextBox>(f, "txtDisbursement").Text = "200";
                    Screen.Click(f, "btnCompute");
                }),
                Screen.On("FormMain", m => m.Close()));
            Assert.Equal("Please enter valid values.", Screen.Boxes[0]);
            // Cash 1350 is the fund 1000 plus the cash sales 30 + 20 plus credit payments 500,
            // less disbursements 200; the unpaid sale in the range adds nothing.
            Assert.Equal("Fund 1000, credit payments 500, disbursements 200, cash 1350, transactions " + a + " - " + b,
                Screen.Get<Label>(main, "lblResult").Text);
        }

        [Fact]
        public void PurchaseOrderIsSubmittedWithoutTheRemovedLine()
        {
            Datasource ds = Db.Shared;
            int vendor = Data.Vendor(ds, "AAA Supplies");
            // Both items belong to the new vendor, so the order list opens with Tape and Wire as
            // lines.
            int tape = Data.Item(ds, vendor, "Tape", "roll", 10, 15);
            int wire = Data.Item(ds, vendor, "Wire", "coil", 50, 70);
            FormMain main = new FormMain(ds);
            string[] lines = null;
            Screen.Run(() => main.ShowDialog(),
                Screen.On("FormMain", m => Screen.Click(m, "btnPurchaseOrder")),
                Screen.On("FormPOList", f =>
                {
                    lines = Column(f, "grdPurchaseOrder", 1);
                    Select(f, "grdPurchaseOrder", 1, "Tape");
                    Screen.Click(f, "btnDelete");
                    Screen.Click(f, "btnSave");
                }),
                Screen.On("FormMain", m => m.Close()));
            Assert.Equal(new[] { "Tape", "Wire" }, lines);
            PurchaseOrder po = new PurchaseOrder(ds);
            // Exactly one undelivered order exists for this vendor, with its id in column 0. Its
            // single line has the item in column 3, quantity 1 in column 2 and the item's largest
            // unit in column 5.
            DataRow order = po.GetUndelivered().Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r[2]) == vendor);
            DataRow line = po.GetPOItems(Convert.ToInt32(order[0])).Rows.Cast<DataRow>().Single();
            Assert.Equal(wire, Convert.ToInt32(line[3]));
            Assert.Equal(1.0, Convert.ToDouble(line[2]));
            Assert.Equal(new Item(ds).GetMaxUnitId(wire), Convert.ToInt32(line[5]));

            // an emptied order is not submitted
            main = new FormMain(ds);
            Screen.Run(() => main.ShowDialog(),
                Screen.On("FormMain", m => Screen.Click(m, "btnPurchaseOrder")),
                Screen.On("FormPOList", f =>
                {
                    // Two deletes empty both proposed lines; after saving, the vendor still has
                    // only the first order, so a save without lines stores nothing.
                    Screen.Click(f, "btnDelete");
                    Screen.Click(f, "btnDelete");
                    Screen.Click(f, "btnSave");
                    lines = Column(f, "grdPurchaseOrder", 1);
                    Screen.Click(f, "btnCancel");
                }),
                Screen.On("FormMain", m => m.Close()));
            Assert.Empty(lines);
            Assert.Single(po.GetUndelivered().Rows.Cast<DataRow>(), r => Convert.ToInt32(r[2]) == vendor);

            // a vendor without items gives an order without lines
            FormPOList none = new FormPOList(ds);
            // The form is built directly, and four blank columns are added to its orderDetails
            // before showing it; the grid then opens empty.
            for (int c = 0; c < 4; c++) none.orderDetails.Columns.Add();
            lines = null;
            Screen.Run(() => none.ShowDialog(), Screen.On("FormPOList", f =>
            {
                lines = Column(f, "grdPurchaseOrder", 1);
                Screen.Click(f, "btnCancel");
            }));
            Assert.Empty(lines);
        }

        [Fact]
        public void ReturnsOfTheDayAndOfAPickedDayAreListedAndHandedBack()
        {
            Datasource ds = Db.Shared;
            int cust = Data.Person(ds, 0, "buyer-r");
            DateTime now = DateTime.Now;
            // One sale two seconds ago exchanged now, plus a past sale exchanged a minute later on
            // its own day.
            int today = Data.Sale(ds, 2, cust, 10, now.AddSeconds(-2), Data.Lines(Data.Line(1, 10, 1, 1, 5)));
            int todayNew = Data.Sale(ds, 2, cust, 10, now, Data.Lines(Data.Line(1, 10, 1, 1, 5)), today);
            DateTime past = new DateTime(2005, 4, 2, 15, 0, 0);
            int old = Data.Sale(ds, 2, cust, 10, past, Data.Lines(Data.Line(1, 10, 1, 1, 5)));
            Data.Sale(ds, 2, cust, 10, past.AddMinutes(1), Data.Lines(Data.Line(1, 10, 1, 1, 5)), old);
            FormMain main = new FormMain(ds);
            string[] todays = null, pasts = null;
            Screen.Run(() => main.ShowDialog(),
                Screen.On("FormMain", m => Screen.Click(m, "btnReturnExchange")),
                Screen.On("FormReturnExchange", f =>
                {
                    todays = Column(f, "grdItems", 0);
                    // The date button opens FormCalendar; picking the past day and pressing OK
                    // reloads the grid with that day's returns, which hold only old.
                    Screen.Click(f, "btnDate");
                }),
                Screen.On("FormCalendar", c =>
                {
                    Screen.Get<MonthCalendar>(c, "calDate").SetDate(past.Date);
                    Screen.Click(c, "btnOk");
                }),
                Screen.On("FormReturnExchange", f =>
                {
                    pasts = Column(f, "grdItems", 0);
                    Screen.Click(f, "btnCancel");
                }),
                Screen.On("FormMain", m => m.Close()));
            Assert.Contains(today.ToString(), todays);
            Assert.Equal(new[] { old.ToString() }, pasts);
            // Cancelling hands back zero for both transactions.
            Assert.Equal("Transaction 0, new transaction 0", Screen.Get<Label>(main, "lblResult").Text);

            main = new FormMain(ds);
            Screen.Run(() => main.ShowDialog(),
                Screen.On("FormMain", m => Screen.Click(m, "btnReturnExchange")),
                Screen.On("FormReturnExchange", f =>
                {
                    // Choosing today's returned sale and viewing it hands its id and its
                    // exchange's id to the main form's label.
                    Select(f, "grdItems", 0, today.ToString());
                    Screen.Click(f, "btnView");
                }),
                Screen.On("FormMain", m => m.Close()));
            Assert.Equal("Transaction " + today + ", new transaction " + todayNew, Screen.Get<Label>(main, "lblResult").Text);
        }
    
        [Fact]
        public void SalesDeclarationsAreListedNotedByTheirSubmitterOrAdminAndPrinted()
        {
            Datasource ds = Db.Shared;
            Transaction t = new Transaction(ds);
            int clerk = Data.Person(ds, 1, "clerk-sd"), other = Data.Person(ds, 1, "clerk-other");
            DateTime day = new DateTime(2005, 5, 5, 8, 0, 0);
            // Cash sales of 120 and 80 give the 200 declared, and 500 and 700 fill the other
            // amounts checked on the printout.
            int a = Data.Sale(ds, clerk, 1, 120, day, Data.Lines(Data.Line(1, 120, 1, 1, 60)));
            int b = Data.Sale(ds, clerk, 1, 80, day.AddMinutes(1), Data.Lines(Data.Line(1, 80, 1, 1, 40)));
            t.SalesDeclaration(clerk, DateTime.Now, 500, 0, 0, a, b, 200, 700, 0);
            string range = a + " - " + b;

            // the program's user is the seeded admin: may note any declaration
            FormMain main = new FormMain(ds);
            string[] ranges = null, cash = null, notes = null;
            // Marks a time a second before the run, which Screen.Printed receives when the
            // printout is read back.
            DateTime printed = DateTime.Now.AddSeconds(-1);
            Screen.Run(() => main.ShowDialog(),
                Screen.On("FormMain", m => Screen.Click(m, "btnSalesDeclaration")),
                Screen.On("FormReportSalesDeclaration", f =>
                {
                    // Column 2 shows the range as "a - b", column 3 the cash with two decimals,
                    // and column 10 the note.
                    ranges = Column(f, "grdTransaction", 2);
                    cash = Column(f, "grdTransaction", 3);
                    Select(f, "grdTransaction", 2, range);
                    Screen.Click(f, "btnNote");
                }),
                Screen.On("FormSdNote", n =>
                {
                    Screen.Get<TextBox>(n, "txtNote").Text = "counted twice";
                    Screen.Click(n, "btnSave");
                }),
                Screen.On("FormReportSalesDeclaration", f =>
                {
                    notes = Column(f, "grdTransaction", 10);
                    Screen.Click(f, "btnPrint");
                    f.Close();
                }),
                Screen.On("FormMain", m => m.Close()));
            Assert.Contains(range, ranges);
            Assert.Equal("200.00", cash[Array.IndexOf(ranges, range)]);
            Assert.Equal("counted twice", notes[Array.IndexOf(ranges, range)]);

            // another employee who is no admin is refused
            FormReportSalesDeclaration report = new FormReportSalesDeclaration(ds);
            // Setting uid and isAdmin directly makes the form act for a clerk who is not admin and
            // did not submit the declaration.
            report.uid = other;
            report.isAdmin = new Person(ds).IsAdmin(other);
            Screen.Boxes.Clear();
            Screen.Run(() => report.ShowDialog(),
                Screen.On("FormReportSalesDeclaration", f =>
                {
                    Select(f, "grdTransaction", 2, range);
                    Screen.Click(f, "btnNote");
                    f.Close();
                }));
            // The refusal is the only message box, and the stored note is still the admin's.
            Assert.Equal("Only admin or employee who submitted this data can create note.", Screen.Boxes.Single());
            Assert.Equal("counted twice", t.SalesDeclarationNote(Convert.ToInt32(
                t.LoadSalesDeclaration(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>().First(r => Convert.ToInt32(r[2]) == a)[11]), "", true));

            // the printout reached the PDF printer with its text
            string page = Screen.Printed(printed);
            // Spaces are stripped from both the expected text and the page, so spacing in the
            // printout's layout does not affect the match.
            foreach (string expected in new[] { "____ Store", "Cebu, Philippines", "From:", "Until:", "Submitted", range, "200.00", "500.00", "700.00", "clerk-sd", "Printed:" })
                Assert.Contains(expected.Replace(" ", ""), page.Replace(" ", ""));
        }
    }
}
